/*
 * Records which plants the user has found, one row per PlantMasterId with a find count and three
 * gimmick animal columns, in the table under ROOT_KEY. It also answers questions about plant
 * collections from that data. Initializer sets the static connector and the column map and
 * registers PlantMasterId as the key, and the static helpers forward to the connector. The
 * collection queries expand collection ids into plant ids through MasterPlantCollectionModel, take
 * the distinct plant ids present in this table, and count or filter by membership in both lists.
 * HasLimitedPlant checks each stored row against MasterPlantModel.
 */
using Jalsato.Ville;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Jalsato.Service.Eden
{
    // モデル
    public class UserPlantCollectionModel : Model
    {
        /// <summary>
        /// Set only by Initializer. Find, Keys and the collection queries use it without a null
        /// check, so they throw before initialisation.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;

        /// <summary>
        /// プランツ図鑑
        /// </summary>
        /// <value>The RootIdentifier</value>
        public static readonly string ROOT_KEY       = "UserPlantCollection";
        /// <summary>イニチャライザ メタ情報を登録
        /// </summary>
        /// <param name="pConnector">メタ情報を登録するDBコネクター</param>
        public static void Initializer(AnimalDatabaseConnector pConnector) {
            sConnector = pConnector;
            sFields = new Dictionary<string,Type> {
                { "PlantMasterId", typeof(int) },
                { "TotalCount", typeof(int) },
                { "GimmickAnimal1", typeof(int) },
                { "GimmickAnimal2", typeof(int) },
                { "GimmickAnimal3", typeof(int) },
            };

            // Registers PlantMasterId as the only key column, so at most one row can exist per
            // plant id.
            sConnector.RegisterModel<UserPlantCollectionModel>(
                ROOT_KEY, 
                new string[] { "PlantMasterId" }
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
                return new string[] { "PlantMasterId" };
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


        
        /// <summary>PlantMasterIdを取得
        /// 
        /// </summary>
        /// <returns>PlantMasterIdのリスト</returns>
        public static List<int> GetAllPlantMasterId() {
            // Reads the PlantMasterId column from every row, giving the ids of the plants that
            // have a record.
            return sConnector.GetAll<int>(typeof(UserPlantCollectionModel), "PlantMasterId");
        }
        /// <summary>テーブルの存在を取得
        /// </summary>
        /// <returns>The Table info</returns>
        public static bool TableExists {
            get {
                return sConnector.TableExists<UserPlantCollectionModel>();
            }
        }
        /// <summary>
        /// 全てのデータを通知する
        /// </summary>
        public static void NotifyAll() {
            sConnector.NotifyAll<UserPlantCollectionModel>();
        }
        /// <summary>データ全削除
        /// </summary>
        /// <param name="pNotify">通知の有無</param>
        public static void Truncate(bool pNotify) {
            sConnector.Truncate<UserPlantCollectionModel>(pNotify);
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
        
        /// <summary>PlantMasterIdを取得・設定
        /// 
        /// 植物ID
        /// </summary>
        /// <value>PlantMasterId</value>
        public int PlantMasterId {
            get {
                return getData<int>("PlantMasterId");
            }
            set {
                setData("PlantMasterId", value);
            }
        }
        /// <summary>TotalCountを取得・設定
        /// 
        /// 発見回数
        /// </summary>
        /// <value>TotalCount</value>
        public int TotalCount {
            // Backed by the "TotalCount" column; the setter overwrites the stored value, so
            // counting up is left to the caller.
            get {
                return getData<int>("TotalCount");
            }
            set {
                setData("TotalCount", value);
            }
        }
        /// <summary>GimmickAnimal1を取得・設定
        /// 
        /// ギミック獣1
        /// </summary>
        /// <value>GimmickAnimal1</value>
        public int GimmickAnimal1 {
            get {
                return getData<int>("GimmickAnimal1");
            }
            set {
                setData("GimmickAnimal1", value);
            }
        }
        /// <summary>GimmickAnimal2を取得・設定
        /// 
        /// ギミック獣2
        /// </summary>
        /// <value>GimmickAnimal2</value>
        public int GimmickAnimal2 {
            get {
                return getData<int>("GimmickAnimal2");
            }
            set {
                setData("GimmickAnimal2", value);
            }
        }
        /// <summary>GimmickAnimal3を取得・設定
        /// 
        /// ギミック獣3
        /// </summary>
        /// <value>GimmickAnimal3</value>
        public int GimmickAnimal3 {
            get {
                return getData<int>("GimmickAnimal3");
            }
            set {
                setData("GimmickAnimal3", value);
            }
        }
        /// <summary>データ取得
        /// </summary>
        /// <param name="pPlantMasterId">PlantMasterId</param>
        /// <param name="pCreateIfNotExisting">true:データがない時は追加する false:データがない時はnullを返す</param>
        /// <returns>UserPlantCollectionModel</returns>
        public static UserPlantCollectionModel Get(int pPlantMasterId, bool pCreateIfNotExisting = true) {
            // Returns null without a connector even when creation is requested.
            if (sConnector == null) {
                return null;
            }
            return sConnector.Get<UserPlantCollectionModel>(new object[]{
            pPlantMasterId
            }, pCreateIfNotExisting);
        }
        /// <summary>データ作成
        /// </summary>
        /// <param name="pPlantMasterId">PlantMasterId</param>
        /// <returns>UserPlantCollectionModel</returns>
        public static UserPlantCollectionModel Create(int pPlantMasterId) {
            if (sConnector == null) {
                return null;
            }
            return sConnector.Create<UserPlantCollectionModel>(new object[]{
            pPlantMasterId
            });
        }
        /// <summary>総数取得
        /// </summary>
        /// <value>総数</value>
        public static int Count {
            get {
                return sConnector.Count<UserPlantCollectionModel>();
            }
        }
        /// <summary>件数の確認取得
        /// </summary>
        /// <value>true:存在しない</value>
        public static bool IsEmpty {
            get {
                return sConnector.IsEmpty<UserPlantCollectionModel>();
            }
        }
        /// <summary>Find
        /// </summary>
        /// <returns>UserPlantCollectionModelリスト</returns>
        public static System.Collections.Generic.IEnumerable<UserPlantCollectionModel> Find() {
            // Every collection query below calls this and projects PlantMasterId, so each query
            // reads the whole table.
            System.Collections.Generic.IEnumerable<UserPlantCollectionModel> ret = sConnector.Find<UserPlantCollectionModel>();
            return ret;
        }
        /// <summary>ElementAt
        /// </summary>
        /// <param name="pIndex">index</param>
        /// <param name="pOrderByAttr">ソート項目（null指定可）</param>
        /// <param name="pAscending">昇順，降順</param>
        /// <returns>UserPlantCollectionModel</returns>
        public static UserPlantCollectionModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) {
            if (sConnector == null) {
                return null;
            }
            return sConnector.ElementAt<UserPlantCollectionModel>(pIndex, pOrderByAttr, pAscending);
        }
        /// <summary>UpdateAll
        /// </summary>
        /// <param name="pUpdateField">変更する列名</param>
        /// <param name="pUpdateValue">変更値</param>
        /// <param name="pConditionField">条件の列名</param>
        /// <param name="pConditionValue">条件値</param>
        /// <returns>行数</returns>
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) {
            if (sConnector == null) {
                return 0;
            }
            return sConnector.UpdateAll<UserPlantCollectionModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }
        
        
        /// <summary>
        /// Expands collection ids into plant ids by scanning every MasterPlantCollectionModel row
        /// for each collection id. A plant listed in two requested collections appears twice, and
        /// an empty or unmatched input gives an empty list.
        /// </summary>
        private static List<int> getPlantCollectionList(List<int> collectionIdList)
		{
			List<int> retList = new List<int>();
				
			foreach(var collectionId in collectionIdList)
			{
				
				// Find runs again on every pass, so the cost grows with the number of collection
				// ids times the number of master rows.
				List<int> ids = MasterPlantCollectionModel.Find().Where(m => m.CollectionMasterId == collectionId).Select(m => m.PlantMasterId).ToList();
				retList.AddRange(ids);
			}
			return retList;
		}
	    
	    
	    /// <summary>
	    /// Counts the stored plants that belong to any requested collection. Example: collection 1
	    /// maps to plants 10, 11 and 12, and this table holds plants 10, 12 and 20, so the result
	    /// is 2. Distinct counts each stored plant once, and duplicates in the expanded list do not
	    /// matter because only Contains is used.
	    /// </summary>
	    public static int GetCount (List<int> collectionIdList)
	    {
	        int getCount = 0;
	        
			List<int> collectionIds = getPlantCollectionList(collectionIdList);
			var acquires = Find().Select(m => m.PlantMasterId).Distinct().ToList();
			foreach(int id in acquires) {
				if (collectionIds.Contains(id)) getCount++;
			}

	        return getCount;
		}
		
		/// <summary>
		/// Returns true as soon as one id in plantIdList both has a row in this table and belongs
		/// to a requested collection. An empty plantIdList or empty collections give false.
		/// </summary>
		public static bool IsNewPlantInCollection (List<int> collectionIdList, List<int> plantIdList)
	    {
	        List<int> collectionIds = getPlantCollectionList(collectionIdList);
			var acquires = Find().Select(m => m.PlantMasterId).Distinct().ToList();
			
			foreach(int plantId in plantIdList) {
				if (acquires.Contains(plantId) && collectionIds.Contains(plantId)) return true;
			}
			return false;
		}
	    
	    /// <summary>
	    /// Applies the same two-part test as IsNewPlantInCollection, but keeps every passing id in
	    /// plantIdList order. Duplicate ids in the input stay duplicated in the result.
	    /// </summary>
	    public static List<int> GetNewPlantsIdsInCollection (List<int> collectionIdList, List<int> plantIdList)
	    {
	        List<int> collectionIds = getPlantCollectionList(collectionIdList);
			var acquires = Find().Select(m => m.PlantMasterId).Distinct().ToList();
			
			var newPlants = new List<int>();
			foreach(int plantId in plantIdList) {
				if (acquires.Contains(plantId) && collectionIds.Contains(plantId)) newPlants.Add(plantId);
			}
			return newPlants;
		}

        /// <summary>
        /// Where is lazy and Any stops at the first row whose master plant reports IsLimited.
        /// MasterPlantModel.Get therefore runs only for rows up to that match, and an empty table
        /// gives false.
        /// </summary>
        public static bool HasLimitedPlant()
        {
            if (UserPlantCollectionModel.Find().Where(m => MasterPlantModel.Get(m.PlantMasterId).IsLimited()).Any()) return true;
            return false;
        }
    }
}
