/*
 * Read-only record class for the Master.AnimalCollection table, keyed by AnimalMasterId, so each
 * animal has at most one CollectionMasterId. Initializer stores the shared connector and column
 * map that the static queries use. GetTotal adds up, across a list of collection ids, how many
 * animal rows belong to each one, querying the table once per id through Find. As in the sibling
 * models, only Get, ElementAt and UpdateAll check for an unset connector.
 */
namespace Jalsato.Service.Eden
{
  using System.Linq;
  public class MasterAnimalCollectionModel : Jalsato.Ville.Model
  {
    public MasterAnimalCollectionModel(){}

    public static readonly string ROOT_KEY = "Master.AnimalCollection";

    /// <summary>
    /// Shared by all instances and static members; only Initializer assigns it.
    /// </summary>
    private static Jalsato.Ville.AnimalDatabaseConnector sConnector = null;
    private static System.Collections.Generic.Dictionary<string, System.Type> sFields = null;

    /// <summary>テーブルを初期化・固有情報設定します。</summary>
    public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector) {
      sConnector = pConnector;
      // There are two int columns. The key is AnimalMasterId, not Id, which is why many animals
      // can share a CollectionMasterId but one animal cannot have two.
      sFields = new System.Collections.Generic.Dictionary<string, System.Type>(){ {"AnimalMasterId", typeof(int)}, {"CollectionMasterId", typeof(int)} };
      // Must match ROOT_KEY and PrimaryIdentifier.
      sConnector.RegisterModel<MasterAnimalCollectionModel>("Master.AnimalCollection", "AnimalMasterId");
    }

    public override string RootIdentifier { get { return ROOT_KEY; } }
    public override string[] PrimaryIdentifier { get { return new string[]{"AnimalMasterId"}; } }
    /// <summary>現在保存されているレコードのキー一覧を返します</summary>
    public static System.Collections.ICollection Keys { get {
      // There is no null check, so this throws if Initializer has not run.
      return sConnector.GetKeys(ROOT_KEY);
    } }
    /// <summary>値をクリアします。</summary>
    /// <param name="pNotify">NotifyAll() をするかどうか|</param>
    public void Clear(bool pNotify) {
      // Removes this record through the connector, forwarding pNotify.
      sConnector.Remove(this, pNotify);
    }
    /// <summary>テーブルの有無を返します。</summary>
    /// <returns>テーブルがあるなら true, 無ければ false</returns>
    public static bool TableExists { get {
        return sConnector.TableExists<MasterAnimalCollectionModel>();
    } }
    /// <summary>すべてのレコードに対して通知します。</summary>
    public static void NotifyAll() {
      sConnector.NotifyAll<MasterAnimalCollectionModel>();
    }
    /// <summary>すべてのレコードを削除します</summary>
    public static void Truncate(bool pNotify) {
      sConnector.Truncate<MasterAnimalCollectionModel>(pNotify);
    }

    protected override Jalsato.Ville.DatabaseConnector DBConnector { get {
      return sConnector;
    } }
    public override System.Collections.Generic.Dictionary<string, System.Type> Fields { get {
      return sFields;
    } }

    /// <summary>Primary key<summary>
    /// <returns>MasterAnimalCollectionModel唯一のanimalMasterIdを返します。</returns>
    public int AnimalMasterId { get {
      return getData<int>("AnimalMasterId");
    } }

    /// <summary>全ての AnimalMasterId を返します</summary>
    public static System.Collections.Generic.List<int> GetAllAnimalMasterId() {
      // Reads the key column across all rows.
      return sConnector.GetAll<int>(typeof(MasterAnimalCollectionModel), "AnimalMasterId");
    }

    public int CollectionMasterId { get {
      return getData<int>("CollectionMasterId");
    } }

    /// <summary>全ての CollectionMasterId を返します</summary>
    public static System.Collections.Generic.List<int> GetAllCollectionMasterId() {
      // Reads CollectionMasterId across all rows, so the same collection id can appear many times.
      return sConnector.GetAll<int>(typeof(MasterAnimalCollectionModel), "CollectionMasterId");
    }

    /// <summary>引数に合致する MasterAnimalCollectionModel をフェッチします。</summary>
    /// <param name="pAnimalMasterId">MasterAnimalCollectionModel__PrimaryKey_1</param>
    public static MasterAnimalCollectionModel Get(int pAnimalMasterId) {
      if (sConnector == null) {
        return null;
      }
      // false means an animal without a row is not created.
      return sConnector.Get<MasterAnimalCollectionModel>(new object[]{pAnimalMasterId}, false);
    }
    /// <summary>保存されているModelの数を返します。</summary>
    /// <returns>現在保存されているモデル数</returns>
    public static int Count { get {
      return sConnector.Count<MasterAnimalCollectionModel>();
    } }
    /// <summary>編集しているDBにレコードが保存されているかを返します</summary>
    /// <returns>保存されているレコードがない場合 true, 何れかのレコードがある場合 false</returns>
    public static bool IsEmpty { get {
      return sConnector.IsEmpty<MasterAnimalCollectionModel>();
    } }
    /// <summary>DBに保存されているデータの内容の上から順に取得</summary>
    /// <returns>取得結果</returns>
    public static System.Collections.Generic.IEnumerable<MasterAnimalCollectionModel> Find() {
      System.Collections.Generic.IEnumerable<MasterAnimalCollectionModel> entities = sConnector.Find<MasterAnimalCollectionModel>();

      return entities;
    }

    /// <summary>引数に合致するレコードを返します。</summary>
    /// <param name="pIndex">インデックス番号 0, 1, 2, .....</param>
    public static MasterAnimalCollectionModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) {
      if (sConnector == null) {
        return null;
      }
      // Ordering arguments pass through unchanged.
      return sConnector.ElementAt<MasterAnimalCollectionModel>(pIndex, pOrderByAttr, pAscending);
    }
    /// <summary>引数に合致するレコードを更新します。</summary>
    /// <param name="pUpdateField">アップデートする対象となるフィールド名を指定します</param>
    /// <param name="pUpdateValue">アップデート値を指定します</param>
    /// <param name="pConditionField">指定フィールドをフィルタ条件とします</param>
    /// <param name="pConditionValue">フィルタ条件値を指定します</param>
    public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) {
      if (sConnector == null) {
        return 0;
      }
      // Returns 0 when the connector is unset.
      return sConnector.UpdateAll<MasterAnimalCollectionModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
    }
	
        /// <summary>
        /// Returns the sum of per-collection animal counts. An empty list gives 0, and a repeated
        /// id is counted each time it appears: [3, 3] with two animals in collection 3 gives 4.
        /// Cost grows with list length times table size.
        /// </summary>
        public static int GetTotal(System.Collections.Generic.List<int> collectionIdList)
        {
            int total = 0;
            foreach(var collectionId in collectionIdList)
            {
				// The lambda captures the loop variable, but Count() runs at once, so each pass
				// counts only its own collectionId.
				total += Find().Where(m => m.CollectionMasterId == collectionId).Count();            	
			}
			
			return total;
        }
  }
}
