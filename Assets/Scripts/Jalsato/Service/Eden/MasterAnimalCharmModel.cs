/*
 * Read-only record class for the Master.AnimalCharm table, keyed by Id. Each row ties an
 * AnimalMasterId to Power, Speed, SalePrice and RequiredPiece integers and a Name string.
 * Initializer stores the shared connector and column map. After that, the static lookups, counts
 * and bulk updates go through the connector, while instance getters read columns by name from the
 * base Model. Only Get, ElementAt and UpdateAll guard against the connector being unset.
 */
namespace Jalsato.Service.Eden
{
  public class MasterAnimalCharmModel : Jalsato.Ville.Model
  {
    public MasterAnimalCharmModel(){}

    public static readonly string ROOT_KEY = "Master.AnimalCharm";

    /// <summary>
    /// Shared by all instances and static members; only Initializer assigns it.
    /// </summary>
    private static Jalsato.Ville.AnimalDatabaseConnector sConnector = null;
    private static System.Collections.Generic.Dictionary<string, System.Type> sFields = null;

    /// <summary>テーブルを初期化・固有情報設定します。</summary>
    public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector) {
      sConnector = pConnector;
      // Name is the only string column; every other entry is an int. The getters below use these
      // exact keys.
      sFields = new System.Collections.Generic.Dictionary<string, System.Type>(){ {"Id", typeof(int)}, {"AnimalMasterId", typeof(int)}, {"Power", typeof(int)}, {"Speed", typeof(int)}, {"SalePrice", typeof(int)}, {"RequiredPiece", typeof(int)}, {"Name", typeof(string)} };
      // Must use the same table string as ROOT_KEY and the same key as PrimaryIdentifier.
      sConnector.RegisterModel<MasterAnimalCharmModel>("Master.AnimalCharm", "Id");
    }

    public override string RootIdentifier { get { return ROOT_KEY; } }
    /// <summary>
    /// A fresh array is returned each call.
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
      // Removes this record through the connector and forwards pNotify.
      sConnector.Remove(this, pNotify);
    }
    /// <summary>テーブルの有無を返します。</summary>
    /// <returns>テーブルがあるなら true, 無ければ false</returns>
    public static bool TableExists { get {
        return sConnector.TableExists<MasterAnimalCharmModel>();
    } }
    /// <summary>すべてのレコードに対して通知します。</summary>
    public static void NotifyAll() {
      sConnector.NotifyAll<MasterAnimalCharmModel>();
    }
    /// <summary>すべてのレコードを削除します</summary>
    public static void Truncate(bool pNotify) {
      sConnector.Truncate<MasterAnimalCharmModel>(pNotify);
    }

    protected override Jalsato.Ville.DatabaseConnector DBConnector { get {
      return sConnector;
    } }
    public override System.Collections.Generic.Dictionary<string, System.Type> Fields { get {
      return sFields;
    } }

    /// <summary>Primary key<summary>
    /// <returns>MasterAnimalCharmModel唯一のidを返します。</returns>
    public int Id { get {
      return getData<int>("Id");
    } }

    /// <summary>全ての Id を返します</summary>
    public static System.Collections.Generic.List<int> GetAllId() {
      // Reads the Id column across the whole table.
      return sConnector.GetAll<int>(typeof(MasterAnimalCharmModel), "Id");
    }

    public int AnimalMasterId { get {
      return getData<int>("AnimalMasterId");
    } }

    /// <summary>全ての AnimalMasterId を返します</summary>
    public static System.Collections.Generic.List<int> GetAllAnimalMasterId() {
      // Reads AnimalMasterId across all rows; it is not the key, so an animal id may appear in
      // more than one row.
      return sConnector.GetAll<int>(typeof(MasterAnimalCharmModel), "AnimalMasterId");
    }

    public int Power { get {
      return getData<int>("Power");
    } }

    public int Speed { get {
      return getData<int>("Speed");
    } }

    public int SalePrice { get {
      return getData<int>("SalePrice");
    } }

    public int RequiredPiece { get {
      return getData<int>("RequiredPiece");
    } }

    public string Name { get {
      // Read as a string, matching its typeof(string) entry in the column map.
      return getData<string>("Name");
    } }

    /// <summary>引数に合致する MasterAnimalCharmModel をフェッチします。</summary>
    /// <param name="pId">MasterAnimalCharmModel__PrimaryKey_1</param>
    public static MasterAnimalCharmModel Get(int pId) {
      if (sConnector == null) {
        return null;
      }
      // false stops the connector from creating a row for an unknown Id.
      return sConnector.Get<MasterAnimalCharmModel>(new object[]{pId}, false);
    }
    /// <summary>保存されているModelの数を返します。</summary>
    /// <returns>現在保存されているモデル数</returns>
    public static int Count { get {
      // There is no null check here, unlike Get.
      return sConnector.Count<MasterAnimalCharmModel>();
    } }
    /// <summary>編集しているDBにレコードが保存されているかを返します</summary>
    /// <returns>保存されているレコードがない場合 true, 何れかのレコードがある場合 false</returns>
    public static bool IsEmpty { get {
      return sConnector.IsEmpty<MasterAnimalCharmModel>();
    } }
    /// <summary>DBに保存されているデータの内容の上から順に取得</summary>
    /// <returns>取得結果</returns>
    public static System.Collections.Generic.IEnumerable<MasterAnimalCharmModel> Find() {
      System.Collections.Generic.IEnumerable<MasterAnimalCharmModel> entities = sConnector.Find<MasterAnimalCharmModel>();

      return entities;
    }

    /// <summary>引数に合致するレコードを返します。</summary>
    /// <param name="pIndex">インデックス番号 0, 1, 2, .....</param>
    public static MasterAnimalCharmModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) {
      if (sConnector == null) {
        return null;
      }
      // Ordering arguments are forwarded unchanged.
      return sConnector.ElementAt<MasterAnimalCharmModel>(pIndex, pOrderByAttr, pAscending);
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
      // Returns 0 without touching the table when the connector is unset.
      return sConnector.UpdateAll<MasterAnimalCharmModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
    }
  }
}
