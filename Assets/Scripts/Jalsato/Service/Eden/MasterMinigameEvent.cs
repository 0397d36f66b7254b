using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// このクラスは自動生成されました。編集しても再生成時に上書きされます。
	/// </summary>
	public partial class MasterMinigameEventModel : Model
	{
		/// <summary>
		/// Every instance and static member uses this shared connector. It stays null until
		/// Initializer runs, so the unguarded static members throw NullReferenceException before
		/// then.
		/// </summary>
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		
		public static readonly string ROOT_KEY = "Master.MinigameEvent";
		
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			// These keys must match the names the property getters pass to getData, and each type
			// must match the getter's type argument.
			sFields = new Dictionary<string, Type>
			{
				{ "Id", typeof(int) },
				{ "EventType", typeof(int) },
				{ "AssetId", typeof(int) },
				{ "ScheduleId1", typeof(int) },
				{ "ScheduleId2", typeof(int) },
				{ "OpenedAt", typeof(string) },
				{ "ClosedAt", typeof(string) },
			};
			// Registers the table under ROOT_KEY with Id as the primary key. RootIdentifier and
			// PrimaryIdentifier must return the same values.
			sConnector.RegisterModel<MasterMinigameEventModel>(ROOT_KEY, new string[] { "Id" });
		}
		
		public override string RootIdentifier
		{
			// This repeats ROOT_KEY as a literal, so both must change together.
			get { return "Master.MinigameEvent"; }
		}
		
		public override string[] PrimaryIdentifier
		{
			// A fresh array is returned on each call, so a caller that edits it cannot change the
			// key used by other instances.
			get { return new string[] { "Id" }; }
		}
		
		/// <summary>
		/// DBに保存されているすべてのインスタンスのキーを返す。
		/// </summary>
		public static ICollection Keys
		{
			get { return sConnector.GetKeys(ROOT_KEY); }
		}
		
		/// <summary>
		/// このインスタンスをクリアする。
		/// </summary>
		/// <param name="pNotify">クリアした結果をリスナーに通知するかどうか</param>
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}
		
		/// <summary>
		/// テーブルが存在するかどうかを返す。
		/// </summary>
		public static bool TableExists
		{
			get { return sConnector.TableExists<MasterMinigameEventModel>(); }
		}
		
		/// <summary>
		/// Del_Flg=0の全インスタンスのバインドを更新する。
		/// </summary>
		public static void NotifyAll()
		{
			sConnector.NotifyAll<MasterMinigameEventModel>();
		}
		
		/// <summary>
		/// テーブルの全てのレコードを削除する。
		/// </summary>
		/// <param name="pNotify">削除したレコードの数をリスナーに通知するかどうか</param>
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<MasterMinigameEventModel>(pNotify);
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
		/// フィールド Id を返す。
		/// <summary>
		public int Id
		{
			get { return getData<int>("Id"); }
		}
		
		/// <summary>
		/// フィールド Id を取得する
		/// </summary>
		/// <returns>Idのリスト</returns>
		public static List<int> GetAllId()
		{
			// Collects the Id value of every row into a new list.
			return sConnector.GetAll<int>(typeof(MasterMinigameEventModel), "Id");
		}
		
		/// <summary>
		/// フィールド EventType を返す。
		/// <summary>
		public int EventType
		{
			get { return getData<int>("EventType"); }
		}
		
		/// <summary>
		/// フィールド AssetId を返す。
		/// <summary>
		public int AssetId
		{
			get { return getData<int>("AssetId"); }
		}
		
		/// <summary>
		/// フィールド ScheduleId1 を返す。
		/// <summary>
		public int ScheduleId1
		{
			get { return getData<int>("ScheduleId1"); }
		}
		
		/// <summary>
		/// フィールド ScheduleId2 を返す。
		/// <summary>
		public int ScheduleId2
		{
			get { return getData<int>("ScheduleId2"); }
		}
		
		/// <summary>
		/// フィールド OpenedAt を返す。
		/// <summary>
		public string OpenedAt
		{
			// This is the raw text. OpenedTime turns it into a DateTime.
			get { return getData<string>("OpenedAt"); }
		}
		
		/// <summary>
		/// フィールド ClosedAt を返す。
		/// <summary>
		public string ClosedAt
		{
			get { return getData<string>("ClosedAt"); }
		}
		
		/// <summary>
		/// プライマリキーによって、DBからインスタンスを取得する。
		/// </summary>
		/// <param name="pId">Id</param>
		/// <returns>見つかったインスタンス。ただし見つからない場合はnull</returns>
		public static MasterMinigameEventModel Get(int pId)
		{
			// Returns null rather than throwing when Initializer has not run yet.
			if (sConnector == null) return null;
			return sConnector.Get<MasterMinigameEventModel>(new object[]{pId}, false);
		}
		
		/// <summary>
		/// Del_Flgが0であるインスタンスの数を取得する
		/// </summary>
		/// <returns>Del_Flg=0のインスタンスの数</returns>
		public static int Count
		{
			get { return sConnector.Count<MasterMinigameEventModel>(); }
		}
		
		/// <summary>
		/// インスタンスの数が0であるかどうかを取得する
		/// </summary>
		/// <returns>Del_Flgが0のインスタンスが存在しなければtrue</returns>
		public static bool IsEmpty
		{
			get { return sConnector.IsEmpty<MasterMinigameEventModel>(); }
		}
		
		/// <summary>
		/// Del_Flgが0であるインスタンスを抽出する
		/// </summary>
		/// <returns>Where句によって検索されたインスタンス</returns>
		public static IEnumerable<MasterMinigameEventModel> Find()
		{
			// The sequence comes straight from the connector, with no filtering or ordering added
			// here.
			IEnumerable<MasterMinigameEventModel> values = sConnector.Find<MasterMinigameEventModel>();
			return values;
		}
		
		/// <summary>
		/// Del_Flagが0であるインスタンスを、始めのインスタンスからpIndex番目のものを返す。
		/// </summary>
		/// <returns>インスタンス</returns>
		/// <param name="pIndex">インデックス</param>
		/// <param name="pOrderByAttr">pIndexのインスタンスを取得するために参照したい属性</param>
		/// <param name="pAscending">昇順であるかどうか</param>
		public static MasterMinigameEventModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			// Returns null before initialization, just as Get does.
			if (sConnector == null) return null;
			return sConnector.ElementAt<MasterMinigameEventModel>(pIndex, pOrderByAttr, pAscending);
		}
		
		/// <summary>
		/// pConditionField のValue が pConditionValueであるインスタンスを一度に更新する。
		/// </summary>
		/// <returns>Where句によって検索され更新されたインスタンスの数</returns>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			// Reports zero updated rows when the connector is not set.
			if (sConnector == null) return 0;
			return sConnector.UpdateAll<MasterMinigameEventModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
