/*
 * Stores one row of user data per island, keyed by IslandMasterId, with five int columns, in the
 * table registered under ROOT_KEY, and wraps the connector's table operations as static helpers.
 * Initializer must run first: it puts the connector and the column map in static fields that every
 * other member reads, and it registers IslandMasterId as the key. Instances read and write columns
 * by name through getData and setData. The overridden RootIdentifier, DBConnector and Fields tell
 * the base Model which table, connector and column types to use. Get, Create, ElementAt and
 * UpdateAll return null or 0 when no connector is set; the other static members use the connector
 * directly.
 */
using Jalsato.Ville;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Service.Eden
{
    // モデル
    public class UserIslandModel : Model
    {
        /// <summary>
        /// Shared by every instance and every static helper. Only Initializer sets it, so it is
        /// null until that call, and a second call replaces it for all callers.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;
        /// <summary>
        /// Maps each column name to its CLR type and reaches the base Model through Fields. The
        /// same names are the strings passed to getData and setData below, so renaming a column
        /// means changing both places.
        /// </summary>
        private static Dictionary<string, Type> sFields;

        /// <summary>
        /// 島
        /// </summary>
        /// <value>The RootIdentifier</value>
        public static readonly string ROOT_KEY       = "UserIsland";
        /// <summary>イニチャライザ メタ情報を登録
        /// </summary>
        /// <param name="pConnector">メタ情報を登録するDBコネクター</param>
        public static void Initializer(AnimalDatabaseConnector pConnector) {
            sConnector = pConnector;
            sFields = new Dictionary<string,Type> {
                { "IslandMasterId", typeof(int) },
                { "ExpandNum", typeof(int) },
                { "PlantMax", typeof(int) },
                { "AnimalMax", typeof(int) },
                { "BreedingMax", typeof(int) },
            };

            // The key column list must agree with PrimaryIdentifier. Get and Create pass a
            // one-element object array whose single value lines up with this column.
            sConnector.RegisterModel<UserIslandModel>(
                ROOT_KEY, 
                new string[] { "IslandMasterId" }
            );
        }

        /// <value>The RootIdentifier</value>
        public override string RootIdentifier {
            get {
                return ROOT_KEY;
            }
        }
        /// <summary>
        /// A new array is built on each read, so a caller that changes the returned array does not
        /// touch the registration made in Initializer.
        /// </summary>
        public override string[] PrimaryIdentifier { 
            get {
                return new string[] { "IslandMasterId" };
            } 
        }
        
        /// <summary>
        /// キーリストの取得
        /// </summary>
        public static ICollection Keys {
            get {
                // This getter has no null check, so calling it before Initializer throws a
                // NullReferenceException.
                return sConnector.GetKeys(ROOT_KEY);
            }
        }
        public void Clear(bool pNotify) {
            // Removes this row through the shared connector. pNotify is passed on as given and
            // decides whether listeners hear of the removal.
            sConnector.Remove(this, pNotify);
        }


        
        /// <summary>IslandMasterIdを取得
        /// 
        /// </summary>
        /// <returns>IslandMasterIdのリスト</returns>
        public static List<int> GetAllIslandMasterId() {
            // Reads the IslandMasterId column of every row. UserIslandTempModel.SaveUserModel
            // walks this list to copy each island into the temp table.
            return sConnector.GetAll<int>(typeof(UserIslandModel), "IslandMasterId");
        }
        /// <summary>テーブルの存在を取得
        /// </summary>
        /// <returns>The Table info</returns>
        public static bool TableExists {
            get {
                return sConnector.TableExists<UserIslandModel>();
            }
        }
        /// <summary>
        /// 全てのデータを通知する
        /// </summary>
        public static void NotifyAll() {
            sConnector.NotifyAll<UserIslandModel>();
        }
        /// <summary>データ全削除
        /// </summary>
        /// <param name="pNotify">通知の有無</param>
        public static void Truncate(bool pNotify) {
            sConnector.Truncate<UserIslandModel>(pNotify);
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
        
        
        /// <summary>IslandMasterIdを取得・設定
        /// 
        /// 島ID
        /// </summary>
        /// <value>IslandMasterId</value>
        public int IslandMasterId {
            // Stored by the column name "IslandMasterId", which must match a key in sFields. The
            // other properties follow the same rule with their own names.
            get {
                return getData<int>("IslandMasterId");
            }
            set {
                setData("IslandMasterId", value);
            }
        }
        /// <summary>ExpandNumを取得・設定
        /// 
        /// 開拓回数
        /// </summary>
        /// <value>ExpandNum</value>
        public int ExpandNum {
            get {
                return getData<int>("ExpandNum");
            }
            set {
                setData("ExpandNum", value);
            }
        }
        /// <summary>PlantMaxを取得・設定
        /// 
        /// 植物最大数
        /// </summary>
        /// <value>PlantMax</value>
        public int PlantMax {
            get {
                return getData<int>("PlantMax");
            }
            set {
                setData("PlantMax", value);
            }
        }
        /// <summary>AnimalMaxを取得・設定
        /// 
        /// 幼獣最大数
        /// </summary>
        /// <value>AnimalMax</value>
        public int AnimalMax {
            get {
                return getData<int>("AnimalMax");
            }
            set {
                setData("AnimalMax", value);
            }
        }
        /// <summary>BreedingMaxを取得・設定
        /// 
        /// 成獣最大数
        /// </summary>
        /// <value>BreedingMax</value>
        public int BreedingMax {
            get {
                return getData<int>("BreedingMax");
            }
            set {
                setData("BreedingMax", value);
            }
        }
        /// <summary>データ取得
        /// </summary>
        /// <param name="pIslandMasterId">IslandMasterId</param>
        /// <param name="pCreateIfNotExisting">true:データがない時は追加する false:データがない時はnullを返す</param>
        /// <returns>UserIslandModel</returns>
        public static UserIslandModel Get(int pIslandMasterId, bool pCreateIfNotExisting = true) {
            // Returns null when Initializer has not run, rather than throwing. Callers must
            // therefore handle null even when pCreateIfNotExisting is true.
            if (sConnector == null) {
                return null;
            }
            // The object array holds key values in the order of the registered key columns; here
            // that is the single IslandMasterId.
            return sConnector.Get<UserIslandModel>(new object[]{
            pIslandMasterId
            }, pCreateIfNotExisting);
        }
        /// <summary>データ作成
        /// </summary>
        /// <param name="pIslandMasterId">IslandMasterId</param>
        /// <returns>UserIslandModel</returns>
        public static UserIslandModel Create(int pIslandMasterId) {
            if (sConnector == null) {
                return null;
            }
            return sConnector.Create<UserIslandModel>(new object[]{
            pIslandMasterId
            });
        }
        /// <summary>総数取得
        /// </summary>
        /// <value>総数</value>
        public static int Count {
            // No connector check here either, so a count requested before Initializer throws
            // instead of returning 0.
            get {
                return sConnector.Count<UserIslandModel>();
            }
        }
        /// <summary>件数の確認取得
        /// </summary>
        /// <value>true:存在しない</value>
        public static bool IsEmpty {
            get {
                return sConnector.IsEmpty<UserIslandModel>();
            }
        }
        /// <summary>Find
        /// </summary>
        /// <returns>UserIslandModelリスト</returns>
        public static System.Collections.Generic.IEnumerable<UserIslandModel> Find() {
            System.Collections.Generic.IEnumerable<UserIslandModel> ret = sConnector.Find<UserIslandModel>();
            return ret;
        }
        /// <summary>ElementAt
        /// </summary>
        /// <param name="pIndex">index</param>
        /// <param name="pOrderByAttr">ソート項目（null指定可）</param>
        /// <param name="pAscending">昇順，降順</param>
        /// <returns>UserIslandModel</returns>
        public static UserIslandModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) {
            if (sConnector == null) {
                return null;
            }
            // pOrderByAttr and pAscending are passed through unchanged; a null pOrderByAttr is
            // allowed by the parameter note.
            return sConnector.ElementAt<UserIslandModel>(pIndex, pOrderByAttr, pAscending);
        }
        /// <summary>UpdateAll
        /// </summary>
        /// <param name="pUpdateField">変更する列名</param>
        /// <param name="pUpdateValue">変更値</param>
        /// <param name="pConditionField">条件の列名</param>
        /// <param name="pConditionValue">条件値</param>
        /// <returns>行数</returns>
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) {
            // Returns 0 when there is no connector. That is the same value an update matching no
            // rows would give, so a 0 result alone does not show that the connector was set.
            if (sConnector == null) {
                return 0;
            }
            return sConnector.UpdateAll<UserIslandModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }
    }
}
