/*
 * Stores one row per minigame, keyed by MinigameMasterId, with play count, clear count and best
 * score, in the table under ROOT_KEY. Initializer must run first: it sets the static connector and
 * the column map and registers MinigameMasterId as the key. The instance properties read and write
 * those columns by name through the base Model. The static helpers forward to the connector typed
 * to this class. Get, Create, ElementAt and UpdateAll return null or 0 when no connector is set,
 * while Keys, GetAllMinigameMasterId, TableExists, NotifyAll, Truncate, Count, IsEmpty and Find
 * use the connector directly.
 */
using Jalsato.Ville;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Service.Eden
{
    // モデル
    public class UserMinigameModel : Model
    {
        /// <summary>
        /// Set only by Initializer and shared by every instance and static helper of this model; it
        /// stays null until Initializer runs.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;
        /// <summary>
        /// Column names and types given to the base Model through Fields. The property getters and
        /// setters below use the same strings.
        /// </summary>
        private static Dictionary<string, Type> sFields;

        /// <summary>
        /// ミニゲーム
        /// </summary>
        /// <value>The RootIdentifier</value>
        public static readonly string ROOT_KEY       = "UserMinigame";
        /// <summary>イニチャライザ メタ情報を登録
        /// </summary>
        /// <param name="pConnector">メタ情報を登録するDBコネクター</param>
        public static void Initializer(AnimalDatabaseConnector pConnector) {
            sConnector = pConnector;
            sFields = new Dictionary<string,Type> {
                { "MinigameMasterId", typeof(int) },
                { "PlayCount", typeof(int) },
                { "ClearCount", typeof(int) },
                { "MaxScore", typeof(int) },
            };

            // The key list here and PrimaryIdentifier both name MinigameMasterId alone, so a key
            // value array passed to the connector has one element.
            sConnector.RegisterModel<UserMinigameModel>(
                ROOT_KEY, 
                new string[] { "MinigameMasterId" }
            );
        }

        /// <value>The RootIdentifier</value>
        public override string RootIdentifier {
            get {
                return ROOT_KEY;
            }
        }
        /// <summary>
        /// Returns a new array on each read, so changing the result does not affect the
        /// registration.
        /// </summary>
        public override string[] PrimaryIdentifier { 
            get {
                return new string[] { "MinigameMasterId" };
            } 
        }
        
        /// <summary>
        /// キーリストの取得
        /// </summary>
        public static ICollection Keys {
            get {
                // No null check, so this throws a NullReferenceException if Initializer has not
                // run.
                return sConnector.GetKeys(ROOT_KEY);
            }
        }
        public void Clear(bool pNotify) {
            // Removes this row through the static connector; pNotify controls whether listeners
            // are told.
            sConnector.Remove(this, pNotify);
        }


        
        /// <summary>MinigameMasterIdを取得
        /// 
        /// </summary>
        /// <returns>MinigameMasterIdのリスト</returns>
        public static List<int> GetAllMinigameMasterId() {
            // Reads the MinigameMasterId column of every stored row, which gives one id per
            // minigame that has a row.
            return sConnector.GetAll<int>(typeof(UserMinigameModel), "MinigameMasterId");
        }
        /// <summary>テーブルの存在を取得
        /// </summary>
        /// <returns>The Table info</returns>
        public static bool TableExists {
            get {
                return sConnector.TableExists<UserMinigameModel>();
            }
        }
        /// <summary>
        /// 全てのデータを通知する
        /// </summary>
        public static void NotifyAll() {
            sConnector.NotifyAll<UserMinigameModel>();
        }
        /// <summary>データ全削除
        /// </summary>
        /// <param name="pNotify">通知の有無</param>
        public static void Truncate(bool pNotify) {
            sConnector.Truncate<UserMinigameModel>(pNotify);
        }
        
        /// <summary>コネクター取得
        /// </summary>
        /// <value>The DBConnector</value>
        protected override DatabaseConnector DBConnector {
            get {
                return sConnector;
            }
        }
        /// <summary>フィールド取得
        /// </summary>
        /// <value>フィールド</value>
        public override Dictionary<string,Type> Fields {
            get {
                return sFields;
            }
        }
        
        /// <summary>MinigameMasterIdを取得・設定
        /// 
        /// ミニゲームマスタID
        /// </summary>
        /// <value>MinigameMasterId</value>
        public int MinigameMasterId {
            get {
                return getData<int>("MinigameMasterId");
            }
            set {
                setData("MinigameMasterId", value);
            }
        }
        /// <summary>PlayCountを取得・設定
        /// 
        /// プレイ回数
        /// </summary>
        /// <value>PlayCount</value>
        public int PlayCount {
            // Backed by the "PlayCount" column. The value is stored as given, with no check that
            // it is not negative or that it is at least ClearCount.
            get {
                return getData<int>("PlayCount");
            }
            set {
                setData("PlayCount", value);
            }
        }
        /// <summary>ClearCountを取得・設定
        /// 
        /// クリア回数
        /// </summary>
        /// <value>ClearCount</value>
        public int ClearCount {
            get {
                return getData<int>("ClearCount");
            }
            set {
                setData("ClearCount", value);
            }
        }
        /// <summary>MaxScoreを取得・設定
        /// 
        /// ハイスコア
        /// </summary>
        /// <value>MaxScore</value>
        public int MaxScore {
            // Stored as given; keeping only the highest score is up to the caller, since the
            // setter overwrites whatever was there.
            get {
                return getData<int>("MaxScore");
            }
            set {
                setData("MaxScore", value);
            }
        }
        /// <summary>データ取得
        /// </summary>
        /// <param name="pMinigameMasterId">MinigameMasterId</param>
        /// <param name="pCreateIfNotExisting">true:データがない時は追加する false:データがない時はnullを返す</param>
        /// <returns>UserMinigameModel</returns>
        public static UserMinigameModel Get(int pMinigameMasterId, bool pCreateIfNotExisting = true) {
            // A missing connector yields null even when creation is requested, so callers should
            // check the result.
            if (sConnector == null) {
                return null;
            }
            // Wraps the single key value in an object array, in the order of the registered key
            // columns.
            return sConnector.Get<UserMinigameModel>(new object[]{
            pMinigameMasterId
            }, pCreateIfNotExisting);
        }
        /// <summary>データ作成
        /// </summary>
        /// <param name="pMinigameMasterId">MinigameMasterId</param>
        /// <returns>UserMinigameModel</returns>
        public static UserMinigameModel Create(int pMinigameMasterId) {
            if (sConnector == null) {
                return null;
            }
            // Creates a row keyed by pMinigameMasterId through the connector, with a null return
            // when no connector is set.
            return sConnector.Create<UserMinigameModel>(new object[]{
            pMinigameMasterId
            });
        }
        /// <summary>総数取得
        /// </summary>
        /// <value>総数</value>
        public static int Count {
            // Counts all rows of this model; it throws rather than returning 0 before Initializer.
            get {
                return sConnector.Count<UserMinigameModel>();
            }
        }
        /// <summary>件数の確認取得
        /// </summary>
        /// <value>true:存在しない</value>
        public static bool IsEmpty {
            get {
                return sConnector.IsEmpty<UserMinigameModel>();
            }
        }
        /// <summary>Find
        /// </summary>
        /// <returns>UserMinigameModelリスト</returns>
        public static System.Collections.Generic.IEnumerable<UserMinigameModel> Find() {
            // Returns whatever sequence the connector gives, typed to this model; callers such as
            // LINQ queries enumerate it directly.
            System.Collections.Generic.IEnumerable<UserMinigameModel> ret = sConnector.Find<UserMinigameModel>();
            return ret;
        }
        /// <summary>ElementAt
        /// </summary>
        /// <param name="pIndex">index</param>
        /// <param name="pOrderByAttr">ソート項目（null指定可）</param>
        /// <param name="pAscending">昇順，降順</param>
        /// <returns>UserMinigameModel</returns>
        public static UserMinigameModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) {
            if (sConnector == null) {
                return null;
            }
            // pIndex selects a position after optional ordering by pOrderByAttr; null leaves the
            // order to the connector.
            return sConnector.ElementAt<UserMinigameModel>(pIndex, pOrderByAttr, pAscending);
        }
        /// <summary>UpdateAll
        /// </summary>
        /// <param name="pUpdateField">変更する列名</param>
        /// <param name="pUpdateValue">変更値</param>
        /// <param name="pConditionField">条件の列名</param>
        /// <param name="pConditionValue">条件値</param>
        /// <returns>行数</returns>
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) {
            // Returns 0 without a connector, the same value as an update that matched no rows.
            if (sConnector == null) {
                return 0;
            }
            return sConnector.UpdateAll<UserMinigameModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }
    }
}
