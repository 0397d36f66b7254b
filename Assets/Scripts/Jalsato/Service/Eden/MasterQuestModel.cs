namespace Jalsato.Service.Eden
{
	using System;
	using Jalsato;
	using Jalsato.Ville;
	using System.Linq;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class MasterQuestModel : Jalsato.Ville.Model
	{
		/// <summary>
		/// Stays null until Initializer runs. The unguarded static members throw
		/// NullReferenceException before then.
		/// </summary>
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		
		public static readonly string ROOT_KEY = "Master.Quest";

		/// <summary>
		/// The numbers are the stored values of the IncentiveType1 and IncentiveType2 columns,
		/// which are plain ints, so compare them after a cast.
		/// </summary>
		public enum IncentiveType
		{
			POINT = 1,
			EXP = 2,
			PLANT = 3,
			DECORATION = 4,
			GEM = 5,
			ANIMAL = 6,
			MEDAL = 7,
		}

		/// <summary>
		/// The numbers are stored ConditionType values. There is no member for 6, so keep the
		/// numbers explicit when adding members.
		/// </summary>
		public enum Condition
		{
			HARVEST_PLANT = 1,
			PUT_DECORATION = 2,
			PLANT_COLLECTION = 3,
			PLANT_GROWTH = 4,
			GET_ANIMAL_BABY = 5,
			PLANT_MASTER_COLLECTION = 7,
			LEVEL_UP = 8,
			GET_ANIMAL_CHILD = 9,
			GET_ANIMAL_ADULT = 10,
			INVITE_ACCEPT = 11,
			TUTORIAL_INVITE_ACCEPT = 12,
			CHARM_PIECE = 13,
		}
	
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			// The names and types must match the getData calls in the getters below.
			sFields = new Dictionary<string, Type>() {
				{ "Id", typeof(int) },
				{ "Description", typeof(string) },
				{ "Hint", typeof(string) },
				{ "Title", typeof(string) },
				{ "RewardDescription", typeof(string) },
				{ "ConditionType", typeof(int) },
				{ "ConditionValue", typeof(int) },
				{ "ConditionCount", typeof(int) },
				{ "IncentiveType1", typeof(int) },
				{ "IncentiveValue1", typeof(int) },
				{ "IncentiveType2", typeof(int) },
				{ "IncentiveValue2", typeof(int) },
				{ "Priority", typeof(int) },
				{ "ClosedAt", typeof(string) },
			};
			
			// The table name and key here must match ROOT_KEY, RootIdentifier and
			// PrimaryIdentifier.
			sConnector.RegisterModel<MasterQuestModel>(
				"Master.Quest",
				"Id"
			);
		}
		
		public override string RootIdentifier
		{
			// Literal copy of ROOT_KEY.
			get { return "Master.Quest"; }
		}
		
		public override string[] PrimaryIdentifier
		{
			get {
				// A new array per call, so callers cannot alter the key list.
				return new[] {
					"Id",
				};
			}
		}
		
		public static ICollection Keys
		{
			get {
				return sConnector.GetKeys(ROOT_KEY);
			}
		}
		
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists
		{
			get { return sConnector.TableExists<MasterQuestModel>(); }
		}
		
		public static void NotifyAll()
		{
			sConnector.NotifyAll<MasterQuestModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<MasterQuestModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector
		{
			get { return sConnector; }
		}
		
		public override Dictionary<string, Type> Fields
		{
			get { return sFields; }
		}
		
		/// <summary>
		/// クエストID カラムの値を取得
		/// Primary
		/// Readonly
		/// </summary>
		/// <returns>クエストID に格納する int の値</returns>
		public int Id {
			get { return getData<int>("Id"); }
		}
		
		public static List<int> GetAllId()
		{
			// Collects the Id of every quest row.
			return sConnector.GetAll<int>(typeof(MasterQuestModel), "Id");
		}
		
		/// <summary>
		/// クエスト説明文 カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>クエスト説明文 に格納する string の値</returns>
		public string Description {
			get { return getData<string>("Description"); }
		}
		
		/// <summary>
		/// ヒント カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>ヒント に格納する string の値</returns>
		public string Hint {
			get { return getData<string>("Hint"); }
		}
		
		/// <summary>
		/// クエスト名 カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>クエスト名 に格納する string の値</returns>
		public string Title {
			get { return getData<string>("Title"); }
		}
		
		/// <summary>
		/// 報酬説明文 カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>報酬説明文 に格納する string の値</returns>
		public string RewardDescription {
			get { return getData<string>("RewardDescription"); }
		}
		
		/// <summary>
		/// クリア条件 カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>クリア条件 に格納する int の値</returns>
		public int ConditionType {
			get { return getData<int>("ConditionType"); }
		}
		
		/// <summary>
		/// クリア条件(条件値) カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>クリア条件(条件値) に格納する int の値</returns>
		public int ConditionValue {
			get { return getData<int>("ConditionValue"); }
		}
		
		/// <summary>
		/// クリア条件(条件値･個数) カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>クリア条件(条件値･個数) に格納する int の値</returns>
		public int ConditionCount {
			get { return getData<int>("ConditionCount"); }
		}
		
		/// <summary>
		/// 報酬タイプ1 カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>報酬タイプ1 に格納する int の値</returns>
		public int IncentiveType1 {
			get { return getData<int>("IncentiveType1"); }
		}
		
		/// <summary>
		/// 報酬値1 カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>報酬値1 に格納する int の値</returns>
		public int IncentiveValue1 {
			get { return getData<int>("IncentiveValue1"); }
		}
		
		/// <summary>
		/// 報酬タイプ2 カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>報酬タイプ2 に格納する int の値</returns>
		public int IncentiveType2 {
			get { return getData<int>("IncentiveType2"); }
		}
		
		/// <summary>
		/// 報酬値2 カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>報酬値2 に格納する int の値</returns>
		public int IncentiveValue2 {
			get { return getData<int>("IncentiveValue2"); }
		}
		
		/// <summary>
		/// 表示優先度 カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>表示優先度 に格納する int の値</returns>
		public int Priority {
			get { return getData<int>("Priority"); }
		}
		
		/// <summary>
		/// 終了時間 カラムの値を取得
		/// Readonly
		/// </summary>
		/// <returns>終了時間 に格納する string の値</returns>
		public string ClosedAt {
			get { return getData<string>("ClosedAt"); }
		}

		public static MasterQuestModel Get(int pId)
		{
			if (sConnector == null) {
				return null;
			}
			// Looks up by the single Id key.
			return sConnector.Get<MasterQuestModel>(new object[] { pId }, false);
		}

		public static int Count
		{
			get {
				return sConnector.Count<MasterQuestModel>();
			}
		}

		public static bool IsEmpty
		{
			get {
				return sConnector.IsEmpty<MasterQuestModel>();
			}
		}

		public static IEnumerable<MasterQuestModel> Find()
		{
			// Returned without filtering or sorting.
			var ie = sConnector.Find<MasterQuestModel>();
			return ie;
		}

		public static MasterQuestModel ElementAt(int pIndex, string pOrderByAttr=null, bool pAscending=true)
		{
			// Returns null before Initializer has run.
			if (sConnector == null) {
				return null;
			}
			return sConnector.ElementAt<MasterQuestModel>(pIndex, pOrderByAttr, pAscending);
		}

		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField=null, object pConditionValue=null)
		{
			// Returns zero updated rows before initialization.
			if (sConnector == null) {
				return 0;
			}
			return sConnector.UpdateAll<MasterQuestModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}

		public DateTime GetClosedAtTime()
		{
			try {
				// Hyphens become slashes so that both date styles fit the one format string.
				var text = ClosedAt.Replace("-", "/");
				var date = DateTime.ParseExact(text, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
				return date;
			} catch (FormatException) {
				// new DateTime() equals DateTime.MinValue. IsLimited relies on this to mean "no
				// close time".
				return new DateTime();
			}
		}

		public bool IsLimited()
		{
			// A quest is limited when its close time parsed, or when it is the tutorial invite
			// quest, whatever its ClosedAt says.
			return (GetClosedAtTime() != DateTime.MinValue || ConditionType == (int)Condition.TUTORIAL_INVITE_ACCEPT);
		}
	}
}
