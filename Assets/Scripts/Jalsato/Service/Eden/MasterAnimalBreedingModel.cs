/*
 * Read-only record class for the Master.AnimalBreeding table. Each Id row pairs a BaseAnimalId and
 * a MaterialAnimalId with a BreedAnimalId and the Odds, BreedTime, BreedLp and BreedGem values.
 * Static members query the shared connector that Initializer stores, and the GetAll helpers read
 * one column across the whole table. GetSameCombinationCount goes through Find over every row to
 * count the rows that share this row's base and material pair.
 */
namespace Jalsato.Service.Eden
{
  using System.Linq;
  public class MasterAnimalBreedingModel : Jalsato.Ville.Model
  {
    public MasterAnimalBreedingModel(){}

    public static readonly string ROOT_KEY = "Master.AnimalBreeding";

    /// <summary>
    /// Shared by all instances and static members; only Initializer assigns it.
    /// </summary>
    private static Jalsato.Ville.AnimalDatabaseConnector sConnector = null;
    private static System.Collections.Generic.Dictionary<string, System.Type> sFields = null;

    /// <summary>テーブルを初期化・固有情報設定します。</summary>
    public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector) {
      sConnector = pConnector;
      // There are eight int columns, all read by name through getData below, so a rename here must
      // be matched in the getters.
      sFields = new System.Collections.Generic.Dictionary<string, System.Type>(){ {"Id", typeof(int)}, {"BaseAnimalId", typeof(int)}, {"MaterialAnimalId", typeof(int)}, {"BreedAnimalId", typeof(int)}, {"Odds", typeof(int)}, {"BreedTime", typeof(int)}, {"BreedLp", typeof(int)}, {"BreedGem", typeof(int)} };
      // Table name and key must match ROOT_KEY and PrimaryIdentifier.
      sConnector.RegisterModel<MasterAnimalBreedingModel>("Master.AnimalBreeding", "Id");
    }

    public override string RootIdentifier { get { return ROOT_KEY; } }
    /// <summary>
    /// A new array is returned each call.
    /// </summary>
    public override string[] PrimaryIdentifier { get { return new string[]{"Id"}; } }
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
        return sConnector.TableExists<MasterAnimalBreedingModel>();
    } }
    /// <summary>すべてのレコードに対して通知します。</summary>
    public static void NotifyAll() {
      sConnector.NotifyAll<MasterAnimalBreedingModel>();
    }
    /// <summary>すべてのレコードを削除します</summary>
    public static void Truncate(bool pNotify) {
      sConnector.Truncate<MasterAnimalBreedingModel>(pNotify);
    }

    protected override Jalsato.Ville.DatabaseConnector DBConnector { get {
      return sConnector;
    } }
    public override System.Collections.Generic.Dictionary<string, System.Type> Fields { get {
      return sFields;
    } }

    /// <summary>Primary key<summary>
    /// <returns>MasterAnimalBreedingModel唯一のidを返します。</returns>
    public int Id { get {
      return getData<int>("Id");
    } }

    /// <summary>全ての Id を返します</summary>
    public static System.Collections.Generic.List<int> GetAllId() {
      return sConnector.GetAll<int>(typeof(MasterAnimalBreedingModel), "Id");
    }

    public int BaseAnimalId { get {
      return getData<int>("BaseAnimalId");
    } }

    /// <summary>全ての BaseAnimalId を返します</summary>
    public static System.Collections.Generic.List<int> GetAllBaseAnimalId() {
      // Reads the BaseAnimalId column across all rows through the connector.
      return sConnector.GetAll<int>(typeof(MasterAnimalBreedingModel), "BaseAnimalId");
    }

    public int MaterialAnimalId { get {
      return getData<int>("MaterialAnimalId");
    } }

    /// <summary>全ての MaterialAnimalId を返します</summary>
    public static System.Collections.Generic.List<int> GetAllMaterialAnimalId() {
      // Reads the MaterialAnimalId column across all rows.
      return sConnector.GetAll<int>(typeof(MasterAnimalBreedingModel), "MaterialAnimalId");
    }

    public int BreedAnimalId { get {
      return getData<int>("BreedAnimalId");
    } }

    /// <summary>全ての BreedAnimalId を返します</summary>
    public static System.Collections.Generic.List<int> GetAllBreedAnimalId() {
      // Reads the BreedAnimalId column across all rows.
      return sConnector.GetAll<int>(typeof(MasterAnimalBreedingModel), "BreedAnimalId");
    }

    public int Odds { get {
      return getData<int>("Odds");
    } }

    public int BreedTime { get {
      return getData<int>("BreedTime");
    } }

    public int BreedLp { get {
      return getData<int>("BreedLp");
    } }

    public int BreedGem { get {
      return getData<int>("BreedGem");
    } }

    /// <summary>引数に合致する MasterAnimalBreedingModel をフェッチします。</summary>
    /// <param name="pId">MasterAnimalBreedingModel__PrimaryKey_1</param>
    public static MasterAnimalBreedingModel Get(int pId) {
      if (sConnector == null) {
        return null;
      }
      // false means an unknown Id is not created.
      return sConnector.Get<MasterAnimalBreedingModel>(new object[]{pId}, false);
    }
    /// <summary>保存されているModelの数を返します。</summary>
    /// <returns>現在保存されているモデル数</returns>
    public static int Count { get {
      return sConnector.Count<MasterAnimalBreedingModel>();
    } }
    /// <summary>編集しているDBにレコードが保存されているかを返します</summary>
    /// <returns>保存されているレコードがない場合 true, 何れかのレコードがある場合 false</returns>
    public static bool IsEmpty { get {
      return sConnector.IsEmpty<MasterAnimalBreedingModel>();
    } }
    /// <summary>DBに保存されているデータの内容の上から順に取得</summary>
    /// <returns>取得結果</returns>
    public static System.Collections.Generic.IEnumerable<MasterAnimalBreedingModel> Find() {
      System.Collections.Generic.IEnumerable<MasterAnimalBreedingModel> entities = sConnector.Find<MasterAnimalBreedingModel>();

      return entities;
    }

    /// <summary>引数に合致するレコードを返します。</summary>
    /// <param name="pIndex">インデックス番号 0, 1, 2, .....</param>
    public static MasterAnimalBreedingModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) {
      if (sConnector == null) {
        return null;
      }
      // The index and ordering arguments pass straight through.
      return sConnector.ElementAt<MasterAnimalBreedingModel>(pIndex, pOrderByAttr, pAscending);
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
      return sConnector.UpdateAll<MasterAnimalBreedingModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
    }
	
      public int GetSameCombinationCount()
	  {
		 // Counts every stored row whose base and material ids both equal this row's, including
		 // this row if it is stored. Order within the pair matters: with rows (1,2), (1,2) and
		 // (2,1), a (1,2) row gets 2. Each call goes through the full table via Find, and Find
		 // itself is not guarded against an unset connector.
		 return Find().Where(m => m.BaseAnimalId == this.BaseAnimalId && m.MaterialAnimalId == this.MaterialAnimalId).Count();
      }
  }
}
