/*
 * Holds a single row of minigame event data, a master id and a point total, in the table under
 * ROOT_KEY, and caches that row in sInstance. Initializer sets the connector and the column map,
 * clears the cache, and registers the model with a key array holding one null entry rather than a
 * column name; this class has no PrimaryIdentifier override. Get serves the cached row and asks
 * the connector only when the cache is empty or the caller turns creation off.
 */
using Jalsato.Ville;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Service.Eden
{
    // モデル
    public class UserMinigameEventModel : Model
    {
        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;

        /// <summary>
        /// ミニゲームイベント
        /// </summary>
        /// <value>The RootIdentifier</value>
        public static readonly string ROOT_KEY       = "UserMinigameEvent";
        /// <summary>イニチャライザ メタ情報を登録
        /// </summary>
        /// <param name="pConnector">メタ情報を登録するDBコネクター</param>
        public static void Initializer(AnimalDatabaseConnector pConnector) {
            // The cache is cleared first, so a row fetched through an earlier connector is not
            // handed out after re-initialisation.
            sInstance = null;
            sConnector = pConnector;
            sFields = new Dictionary<string,Type> {
                { "MinigameMasterId", typeof(int) },
                { "EventPoint", typeof(int) },
            };

            // new string[1] is an array with one null element, unlike the keyed models that pass a
            // column name here.
            sConnector.RegisterModel<UserMinigameEventModel>(
                ROOT_KEY, 
                new string[1]
            );
        }

        /// <value>The RootIdentifier</value>
        public override string RootIdentifier {
            get {
                return ROOT_KEY;
            }
        }
        
        /// <summary>
        /// キーリストの取得
        /// </summary>
        public static ICollection Keys {
            get {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }
        public void Clear(bool pNotify) {
            sConnector.Remove(this, pNotify);
        }


        /// <summary>テーブルの存在を取得
        /// </summary>
        /// <returns>The Table info</returns>
        public static bool TableExists {
            get {
                return sConnector.TableExists<UserMinigameEventModel>();
            }
        }
        /// <summary>
        /// 全てのデータを通知する
        /// </summary>
        public static void NotifyAll() {
            sConnector.NotifyAll<UserMinigameEventModel>();
        }
        /// <summary>データ全削除
        /// </summary>
        /// <param name="pNotify">通知の有無</param>
        public static void Truncate(bool pNotify) {
            sConnector.Truncate<UserMinigameEventModel>(pNotify);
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
        /// <summary>EventPointを取得・設定
        /// 
        /// ミニゲームポイント
        /// </summary>
        /// <value>EventPoint</value>
        public int EventPoint {
            get {
                return getData<int>("EventPoint");
            }
            set {
                setData("EventPoint", value);
            }
        }
        /// <summary>
        /// Cache used by Get. Create does not write to it.
        /// </summary>
        static UserMinigameEventModel sInstance;
        /// <summary>データ取得
        /// </summary>
        /// <param name="pCreateIfNotExisting">true:データがない時は追加する false:データがない時はnullを返す</param>
        /// <returns>UserMinigameEventModel</returns>
        public static UserMinigameEventModel Get(bool pCreateIfNotExisting = true) {
            if (sConnector != null) {
                // Get() reuses the cached row, while Get(false) always queries and overwrites the
                // cache, possibly with null. Trace: Get() fetches row A and caches it; a second
                // Get() returns A without a query; Get(false) on an empty table sets the cache to
                // null; the next Get() queries again.
                if (sInstance == null || ! pCreateIfNotExisting) {
                    sInstance = sConnector.Get<UserMinigameEventModel>(pCreateIfNotExisting);
                }
            }
            // With no connector, this returns whatever is cached, which is null after Initializer
            // has reset it.
            return sInstance;
        }
        /// <summary>データ作成
        /// </summary>
        /// <returns>UserMinigameEventModel</returns>
        public static UserMinigameEventModel Create() {
            if (sConnector == null) {
                return null;
            }
            // Calls the Create overload that takes no key values, matching the keyless
            // registration.
            return sConnector.Create<UserMinigameEventModel>();
        }
    }
}
