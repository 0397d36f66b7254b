/*
 * Read-only record class for the Master.AnimalAction table, keyed by Id and holding three
 * MoveSpeed and three MoveRate columns, one of each per step. Initializer stores the shared
 * connector and the column map. Static lookups and queries then go through that connector, and
 * GetSpeed and GetRate turn a UserAnimalModel.StepType into the matching numbered column. Get
 * never asks for a missing record to be created. Only Get, ElementAt and UpdateAll check for an
 * unset connector.
 */
namespace Jalsato.Service.Eden
{
  public class MasterAnimalActionModel : Jalsato.Ville.Model
  {
    public MasterAnimalActionModel(){}

    public static readonly string ROOT_KEY = "Master.AnimalAction";

    /// <summary>
    /// Shared by all instances and static members; only Initializer assigns it.
    /// </summary>
    private static Jalsato.Ville.AnimalDatabaseConnector sConnector = null;
    private static System.Collections.Generic.Dictionary<string, System.Type> sFields = null;

    /// <summary>テーブルを初期化・固有情報設定します。</summary>
    public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector) {
      sConnector = pConnector;
      // There are six int columns after Id. The property getters and the step switches below read
      // these exact names, so a rename must change both places.
      sFields = new System.Collections.Generic.Dictionary<string, System.Type>(){ {"Id", typeof(int)}, {"MoveSpeed1", typeof(int)}, {"MoveSpeed2", typeof(int)}, {"MoveSpeed3", typeof(int)}, {"MoveRate1", typeof(int)}, {"MoveRate2", typeof(int)}, {"MoveRate3", typeof(int)} };
      // Registers the table under the same string as ROOT_KEY with Id as key; keep it consistent
      // with PrimaryIdentifier.
      sConnector.RegisterModel<MasterAnimalActionModel>("Master.AnimalAction", "Id");
    }

    public override string RootIdentifier { get { return ROOT_KEY; } }
    /// <summary>
    /// A fresh array is returned on each call.
    /// </summary>
    public override string[] PrimaryIdentifier { get { return new string[]{"Id"}; } }
    /// <summary>現在保存されているレコードのキー一覧を返します</summary>
    public static System.Collections.ICollection Keys { get {
      // There is no null check, so this throws NullReferenceException if Initializer has not run.
      return sConnector.GetKeys(ROOT_KEY);
    } }
    /// <summary>値をクリアします。</summary>
    /// <param name="pNotify">NotifyAll() をするかどうか|</param>
    public void Clear(bool pNotify) {
      // Removes this record through the connector; pNotify is forwarded as given.
      sConnector.Remove(this, pNotify);
    }
    /// <summary>テーブルの有無を返します。</summary>
    /// <returns>テーブルがあるなら true, 無ければ false</returns>
    public static bool TableExists { get {
        return sConnector.TableExists<MasterAnimalActionModel>();
    } }
    /// <summary>すべてのレコードに対して通知します。</summary>
    public static void NotifyAll() {
      sConnector.NotifyAll<MasterAnimalActionModel>();
    }
    /// <summary>すべてのレコードを削除します</summary>
    public static void Truncate(bool pNotify) {
      sConnector.Truncate<MasterAnimalActionModel>(pNotify);
    }

    protected override Jalsato.Ville.DatabaseConnector DBConnector { get {
      return sConnector;
    } }
    public override System.Collections.Generic.Dictionary<string, System.Type> Fields { get {
      return sFields;
    } }

    /// <summary>Primary key<summary>
    /// <returns>MasterAnimalActionModel唯一のidを返します。</returns>
    public int Id { get {
      // Getter only: master rows are not edited through this class, though UpdateAll can still
      // change column values in bulk.
      return getData<int>("Id");
    } }

    /// <summary>全ての Id を返します</summary>
    public static System.Collections.Generic.List<int> GetAllId() {
      return sConnector.GetAll<int>(typeof(MasterAnimalActionModel), "Id");
    }

    public int MoveSpeed1 { get {
      return getData<int>("MoveSpeed1");
    } }

    public int MoveSpeed2 { get {
      return getData<int>("MoveSpeed2");
    } }

    public int MoveSpeed3 { get {
      return getData<int>("MoveSpeed3");
    } }

    public int MoveRate1 { get {
      return getData<int>("MoveRate1");
    } }

    public int MoveRate2 { get {
      return getData<int>("MoveRate2");
    } }

    public int MoveRate3 { get {
      return getData<int>("MoveRate3");
    } }

    /// <summary>引数に合致する MasterAnimalActionModel をフェッチします。</summary>
    /// <param name="pId">MasterAnimalActionModel__PrimaryKey_1</param>
    public static MasterAnimalActionModel Get(int pId) {
      if (sConnector == null) {
        return null;
      }
      // false tells the connector not to create a record for an unknown Id, so callers should be
      // ready for the connector's not-found result.
      return sConnector.Get<MasterAnimalActionModel>(new object[]{pId}, false);
    }
    /// <summary>保存されているModelの数を返します。</summary>
    /// <returns>現在保存されているモデル数</returns>
    public static int Count { get {
      return sConnector.Count<MasterAnimalActionModel>();
    } }
    /// <summary>編集しているDBにレコードが保存されているかを返します</summary>
    /// <returns>保存されているレコードがない場合 true, 何れかのレコードがある場合 false</returns>
    public static bool IsEmpty { get {
      return sConnector.IsEmpty<MasterAnimalActionModel>();
    } }
    /// <summary>DBに保存されているデータの内容の上から順に取得</summary>
    /// <returns>取得結果</returns>
    public static System.Collections.Generic.IEnumerable<MasterAnimalActionModel> Find() {
      System.Collections.Generic.IEnumerable<MasterAnimalActionModel> entities = sConnector.Find<MasterAnimalActionModel>();

      return entities;
    }

    /// <summary>引数に合致するレコードを返します。</summary>
    /// <param name="pIndex">インデックス番号 0, 1, 2, .....</param>
    public static MasterAnimalActionModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) {
      if (sConnector == null) {
        return null;
      }
      // The index, ordering column and direction all pass through unchanged.
      return sConnector.ElementAt<MasterAnimalActionModel>(pIndex, pOrderByAttr, pAscending);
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
      // Returns 0 without touching anything when the connector is unset.
      return sConnector.UpdateAll<MasterAnimalActionModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
    }
    /// <summary>指定したステップ用のMoveSpeedを返す</summary>
    public int GetSpeed(UserAnimalModel.StepType step)
    {
      // Maps each step to its own column; for example Step2 reads MoveSpeed2, and the record's
      // other two speeds are ignored.
      switch (step)
      {
        case UserAnimalModel.StepType.Step1:
          return MoveSpeed1;
		
        case UserAnimalModel.StepType.Step2:
          return MoveSpeed2;

        case UserAnimalModel.StepType.Step3:
          return MoveSpeed3;

        default:
          // Any other StepType value, such as an integer cast to the enum, is logged as an error
          // and falls back to a speed of 1000 so the caller still gets a number.
          Jalsato.Ville.ErrorEngine.LogError("unknown step");
          return 1000;
      }
    }

    /// <summary>指定したステップ用のMoveRateを返す</summary>
    public int GetRate(UserAnimalModel.StepType step)
    {
      // Uses the same step mapping as GetSpeed but over the MoveRate columns; Step3 reads
      // MoveRate3.
      switch (step)
      {
        case UserAnimalModel.StepType.Step1:
          return MoveRate1;
		
        case UserAnimalModel.StepType.Step2:
          return MoveRate2;

        case UserAnimalModel.StepType.Step3:
          return MoveRate3;

        default:
          // The fallback rate is 50, not GetSpeed's 1000, so a change to one default does not
          // carry over to the other.
          Jalsato.Ville.ErrorEngine.LogError("unknown step");
          return 50;
      }
    }
  }
}
