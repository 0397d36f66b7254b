/*
 * Keeps a second copy of the island rows in its own table, under the key "UserIslandTemp", and
 * moves data between it and the live UserIslandModel table. It derives from UserIslandModel but
 * has its own static connector and column map, so each static member is redeclared with new to act
 * on the temp table. The overridden RootIdentifier, DBConnector and Fields make an instance use
 * the temp table even when it is held as a UserIslandModel. The parameterless SaveUserModel copies
 * every live island and its disable-object rows into temp storage; the parameterless LoadUserModel
 * copies them back and then empties both temp tables. Both Initializers must have run before
 * either call.
 */
using Jalsato.Ville;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Service.Eden
{
    // モデル
    public class UserIslandTempModel : UserIslandModel
    {
        /// <summary>
        /// This is a separate field from the base class's private one, so the temp table can sit on
        /// its own connector. Initializer here never sets the base field.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;

        /// <summary>
        /// 島
        /// </summary>
        /// <value>The RootIdentifier</value>
        public static readonly string ROOT_KEY       = "UserIslandTemp";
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

            // Registers under this type and its own ROOT_KEY, so its rows stay apart from
            // UserIslandModel's table although the columns are the same.
            sConnector.RegisterModel<UserIslandTempModel>(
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
        public override string[] PrimaryIdentifier { 
            get {
                return new string[] { "IslandMasterId" };
            } 
        }
        
        /// <summary>
        /// キーリストの取得
        /// </summary>
        public static new ICollection Keys {
            get {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }
        /// <summary>
        /// The base Clear is not virtual. A temp row held in a UserIslandModel variable therefore
        /// runs the base Clear, which goes through the base class's connector.
        /// </summary>
        public new void Clear(bool pNotify) {
            sConnector.Remove(this, pNotify);
        }


        
        /// <summary>IslandMasterIdを取得
        /// 
        /// </summary>
        /// <returns>IslandMasterIdのリスト</returns>
        public new static List<int> GetAllIslandMasterId() {
            // Reads ids from the temp table only. LoadUserModel() relies on this when it calls
            // GetAllIslandMasterId without a class prefix.
            return sConnector.GetAll<int>(typeof(UserIslandTempModel), "IslandMasterId");
        }
        /// <summary>テーブルの存在を取得
        /// </summary>
        /// <returns>The Table info</returns>
        public new static bool TableExists {
            get {
                return sConnector.TableExists<UserIslandTempModel>();
            }
        }
        /// <summary>
        /// 全てのデータを通知する
        /// </summary>
        public new static void NotifyAll() {
            sConnector.NotifyAll<UserIslandTempModel>();
        }
        /// <summary>データ全削除
        /// </summary>
        /// <param name="pNotify">通知の有無</param>
        public new static void Truncate(bool pNotify) {
            sConnector.Truncate<UserIslandTempModel>(pNotify);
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
        public new int IslandMasterId {
            // Hiding the property does not change what is read: both versions call getData with
            // the same column name on the same instance.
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
        public new int ExpandNum {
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
        public new int PlantMax {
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
        public new int AnimalMax {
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
        public new int BreedingMax {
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
        /// <returns>UserIslandTempModel</returns>
        public new static UserIslandTempModel Get(int pIslandMasterId, bool pCreateIfNotExisting = true) {
            if (sConnector == null) {
                return null;
            }
            return sConnector.Get<UserIslandTempModel>(new object[]{
            pIslandMasterId
            }, pCreateIfNotExisting);
        }
        /// <summary>データ作成
        /// </summary>
        /// <param name="pIslandMasterId">IslandMasterId</param>
        /// <returns>UserIslandTempModel</returns>
        public new static UserIslandTempModel Create(int pIslandMasterId) {
            if (sConnector == null) {
                return null;
            }
            return sConnector.Create<UserIslandTempModel>(new object[]{
            pIslandMasterId
            });
        }
        /// <summary>総数取得
        /// </summary>
        /// <value>総数</value>
        public new static int Count {
            get {
                return sConnector.Count<UserIslandTempModel>();
            }
        }
        /// <summary>件数の確認取得
        /// </summary>
        /// <value>true:存在しない</value>
        public new static bool IsEmpty {
            get {
                return sConnector.IsEmpty<UserIslandTempModel>();
            }
        }
        /// <summary>Find
        /// </summary>
        /// <returns>UserIslandTempModelリスト</returns>
        public new static System.Collections.Generic.IEnumerable<UserIslandTempModel> Find() {
            System.Collections.Generic.IEnumerable<UserIslandTempModel> ret = sConnector.Find<UserIslandTempModel>();
            return ret;
        }
        /// <summary>ElementAt
        /// </summary>
        /// <param name="pIndex">index</param>
        /// <param name="pOrderByAttr">ソート項目（null指定可）</param>
        /// <param name="pAscending">昇順，降順</param>
        /// <returns>UserIslandTempModel</returns>
        public new static UserIslandTempModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) {
            if (sConnector == null) {
                return null;
            }
            return sConnector.ElementAt<UserIslandTempModel>(pIndex, pOrderByAttr, pAscending);
        }
        /// <summary>UpdateAll
        /// </summary>
        /// <param name="pUpdateField">変更する列名</param>
        /// <param name="pUpdateValue">変更値</param>
        /// <param name="pConditionField">条件の列名</param>
        /// <param name="pConditionValue">条件値</param>
        /// <returns>行数</returns>
        public new static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) {
            if (sConnector == null) {
                return 0;
            }
            return sConnector.UpdateAll<UserIslandTempModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }

        public static void SaveUserModel(int id)
        {
            // Looks up the live row without creating one. An id with no live row leaves the temp
            // table untouched.
            UserIslandModel islandModel = UserIslandModel.Get(id, false);
            if (islandModel == null) return;

            // Uses the default pCreateIfNotExisting of true, so the first save of an island
            // creates its temp row.
            UserIslandTempModel islandTempModel = UserIslandTempModel.Get(id);
            // The five columns are copied one at a time. A column added to sFields has to be added
            // here and in LoadUserModel, or it will not survive a save and load.
            islandTempModel.IslandMasterId = islandModel.IslandMasterId;
            islandTempModel.ExpandNum = islandModel.ExpandNum;
            islandTempModel.AnimalMax = islandModel.AnimalMax;
            islandTempModel.PlantMax = islandModel.PlantMax;
            islandTempModel.BreedingMax = islandModel.BreedingMax;
            // Saved with notification off, so listeners of the temp table get no event.
            islandTempModel.Save(false);
        }
        
        public static void LoadUserModel(int id, bool isNotify)
        {
            // Reads the temp row without creating one. An id missing from temp storage leaves the
            // live row as it is.
            UserIslandTempModel islandTempModel = UserIslandTempModel.Get(id, false);
            if (islandTempModel == null) return;

            // Creates the live row if it is missing, so an island present only in temp storage is
            // recreated in the live table.
            UserIslandModel islandModel = UserIslandModel.Get(id);
            islandModel.IslandMasterId = islandTempModel.IslandMasterId;
            islandModel.ExpandNum = islandTempModel.ExpandNum;
            islandModel.AnimalMax = islandTempModel.AnimalMax;
            islandModel.PlantMax = islandTempModel.PlantMax;
            islandModel.BreedingMax = islandTempModel.BreedingMax;
            // isNotify decides whether listeners of the live table hear about this row;
            // LoadUserModel() turns it on only for the active island.
            islandModel.Save(isNotify);
        }

        public static void SaveUserModel()
        {
            // The base class is named explicitly, so the ids come from the live table and only
            // islands that exist there now are copied.
            List<int> islandIdList = UserIslandModel.GetAllIslandMasterId();
            foreach (var id in islandIdList)
            {
                SaveUserModel(id);
                // The island's disable objects are copied in the same pass, which keeps the two
                // temp tables in step for each id.
                IslandDisableObjectTempModel.SaveUserModel(id);
            }
            
            // savedata領域に移動するためdisableObjectは消す.
            IslandDisableObjectModel.Truncate(true);
        }

        /// <summary>
        /// Order matters here. Live disable objects are cleared before the loop so the restored
        /// rows do not mix with leftovers. The temp tables are emptied only after the loop, because
        /// the loop reads from them.
        /// </summary>
        public static void LoadUserModel()
        {
            // savedata領域に戻すのでdisableObjectは一度クリアしておく.
            IslandDisableObjectModel.Truncate(false);
            // With no class prefix this resolves to the hidden temp version, so the loop walks the
            // ids saved in temp storage, not the live ones.
            List<int> islandIdList = GetAllIslandMasterId();
            foreach (var id in islandIdList)
            {
                // Only the island matching EdenUserModel's ActiveIslandId notifies. Example: with
                // temp ids 1, 2 and 3 and active island 2, only id 2 is written with notification
                // on.
                bool isNotify = EdenUserModel.Get().ActiveIslandId == id ? true : false;
                LoadUserModel(id, isNotify);
                IslandDisableObjectTempModel.LoadUserModel(id, isNotify);
            }
            // Temp disable objects are dropped without notification, while truncating the temp
            // islands on the next line does notify.
            IslandDisableObjectTempModel.Truncate(false);
            UserIslandTempModel.Truncate(true);
        }
    }
}
