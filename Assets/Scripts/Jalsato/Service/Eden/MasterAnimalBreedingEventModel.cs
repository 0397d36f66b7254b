/*
 * Read-only record class for the Master.AnimalBreedingEvent table, keyed by BreedingMasterId, with
 * OpenedAt and ClosedAt stored as strings. OpenedTime and ClosedTime parse those strings into
 * DateTime values. The instance IsOpen compares them with the current time from TimeModule to
 * decide whether now falls inside the event window. The static IsOpen looks a record up by id and
 * counts a missing record as open. As in the sibling models, Initializer must store the connector
 * before the static members are used.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using System.Globalization;
  public class MasterAnimalBreedingEventModel : Jalsato.Ville.Model
  {
    public MasterAnimalBreedingEventModel(){}

    public static readonly string ROOT_KEY = "Master.AnimalBreedingEvent";

    private static Jalsato.Ville.AnimalDatabaseConnector sConnector = null;
    private static System.Collections.Generic.Dictionary<string, System.Type> sFields = null;

	/// <summary>
	/// The string is parsed again on every read and never cached; an unparsable value yields new
	/// DateTime(0).
	/// </summary>
	public DateTime OpenedTime
	{
		get
		{
			return getDateTime(OpenedAt);
		}
	}
	public DateTime ClosedTime
	{
		get
		{
			return getDateTime(ClosedAt);
		}
	
	}

	/// <summary>
	/// Returns true when Get finds no record, including when Initializer has not run and Get
	/// returns null, so only ids that have an event row can ever report closed.
	/// </summary>
	public static bool IsOpen(int breedingMasterId)
	{
		var model = Get(breedingMasterId);
		if(model == null) {
			return true;
		}
		return model.IsOpen() ;
	}

	public bool IsOpen()
	{
		// A new TimeModule is built on each call, and its GetCurrentTime supplies the instant
		// being tested.
		var currentdatetime = new TimeModule().GetCurrentTime();

		var openedDatetime = OpenedTime;
		var closedDatetime = ClosedTime;

		// Both bounds are inclusive: a current time equal to OpenedTime or ClosedTime counts as
		// open, and one tick past ClosedTime does not. If ClosedAt failed to parse, its bound is
		// DateTime(0), and every later time counts as closed.
		if(DateTime.Compare(currentdatetime,openedDatetime) >= 0 && DateTime.Compare(currentdatetime, closedDatetime) <= 0)
			return true;
		return false;
	}
	
	private DateTime getDateTime(string time)
	{
		try {
			// Dashes are turned into slashes so that values written with either separator match
			// the single slash pattern below.
			var convertedTime  = time.Replace("-","/");
			// InvariantCulture fixes '/' as the date separator whatever the device locale is. Any
			// other layout, such as one without seconds, throws FormatException, and the catch
			// returns new DateTime(0), which equals DateTime.MinValue.
			var returnDateTime = DateTime.ParseExact(convertedTime, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
			return returnDateTime;
		} catch (FormatException) {
			//DateTime型でゼロを取得したい場合、DateTime.MinValueを使用する
			return new DateTime(0);
		}
	}
	
    /// <summary>テーブルを初期化・固有情報設定します。</summary>
    public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector) {
      sConnector = pConnector;
      // OpenedAt and ClosedAt are declared as strings, so getDateTime is the only place they
      // become times.
      sFields = new System.Collections.Generic.Dictionary<string, System.Type>(){ {"BreedingMasterId", typeof(int)}, {"OpenedAt", typeof(string)}, {"ClosedAt", typeof(string)} };
      // The key column here is BreedingMasterId rather than Id and must match PrimaryIdentifier.
      sConnector.RegisterModel<MasterAnimalBreedingEventModel>("Master.AnimalBreedingEvent", "BreedingMasterId");
    }

    public override string RootIdentifier { get { return ROOT_KEY; } }
    public override string[] PrimaryIdentifier { get { return new string[]{"BreedingMasterId"}; } }
    /// <summary>現在保存されているレコードのキー一覧を返します</summary>
    public static System.Collections.ICollection Keys { get {
      // There is no null check, so this throws if Initializer has not run.
      return sConnector.GetKeys(ROOT_KEY);
    } }
    /// <summary>値をクリアします。</summary>
    /// <param name="pNotify">NotifyAll() をするかどうか|</param>
    public void Clear(bool pNotify) {
      // Removes this record through the connector; pNotify is forwarded.
      sConnector.Remove(this, pNotify);
    }
    /// <summary>テーブルの有無を返します。</summary>
    /// <returns>テーブルがあるなら true, 無ければ false</returns>
    public static bool TableExists { get {
        return sConnector.TableExists<MasterAnimalBreedingEventModel>();
    } }
    /// <summary>すべてのレコードに対して通知します。</summary>
    public static void NotifyAll() {
      sConnector.NotifyAll<MasterAnimalBreedingEventModel>();
    }
    /// <summary>すべてのレコードを削除します</summary>
    public static void Truncate(bool pNotify) {
      sConnector.Truncate<MasterAnimalBreedingEventModel>(pNotify);
    }

    protected override Jalsato.Ville.DatabaseConnector DBConnector { get {
      return sConnector;
    } }
    public override System.Collections.Generic.Dictionary<string, System.Type> Fields { get {
      return sFields;
    } }

    /// <summary>Primary key<summary>
    /// <returns>MasterAnimalBreedingEventModel唯一のbreedingMasterIdを返します。</returns>
    public int BreedingMasterId { get {
      return getData<int>("BreedingMasterId");
    } }

    /// <summary>全ての BreedingMasterId を返します</summary>
    public static System.Collections.Generic.List<int> GetAllBreedingMasterId() {
      // Reads the BreedingMasterId column across the whole table.
      return sConnector.GetAll<int>(typeof(MasterAnimalBreedingEventModel), "BreedingMasterId");
    }

    public string OpenedAt { get {
      return getData<string>("OpenedAt");
    } }

    public string ClosedAt { get {
      return getData<string>("ClosedAt");
    } }

    /// <summary>引数に合致する MasterAnimalBreedingEventModel をフェッチします。</summary>
    /// <param name="pBreedingMasterId">MasterAnimalBreedingEventModel__PrimaryKey_1</param>
    public static MasterAnimalBreedingEventModel Get(int pBreedingMasterId) {
      if (sConnector == null) {
        return null;
      }
      // Does not create a missing row, which lets the static IsOpen tell an absent event apart
      // from a closed one.
      return sConnector.Get<MasterAnimalBreedingEventModel>(new object[]{pBreedingMasterId}, false);
    }
    /// <summary>保存されているModelの数を返します。</summary>
    /// <returns>現在保存されているモデル数</returns>
    public static int Count { get {
      return sConnector.Count<MasterAnimalBreedingEventModel>();
    } }
    /// <summary>編集しているDBにレコードが保存されているかを返します</summary>
    /// <returns>保存されているレコードがない場合 true, 何れかのレコードがある場合 false</returns>
    public static bool IsEmpty { get {
      return sConnector.IsEmpty<MasterAnimalBreedingEventModel>();
    } }
    /// <summary>DBに保存されているデータの内容の上から順に取得</summary>
    /// <returns>取得結果</returns>
    public static System.Collections.Generic.IEnumerable<MasterAnimalBreedingEventModel> Find() {
      System.Collections.Generic.IEnumerable<MasterAnimalBreedingEventModel> entities = sConnector.Find<MasterAnimalBreedingEventModel>();

      return entities;
    }

    /// <summary>引数に合致するレコードを返します。</summary>
    /// <param name="pIndex">インデックス番号 0, 1, 2, .....</param>
    public static MasterAnimalBreedingEventModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) {
      if (sConnector == null) {
        return null;
      }
      // Ordering arguments pass through unchanged.
      return sConnector.ElementAt<MasterAnimalBreedingEventModel>(pIndex, pOrderByAttr, pAscending);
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
      return sConnector.UpdateAll<MasterAnimalBreedingEventModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
    }
  }
}
