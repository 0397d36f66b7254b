/*
 * Typed, read-only view of the minigame plant master table, whose rows are keyed by the pair
 * MinigameMasterId and PlantMasterId. Initializer must run first: it stores the shared connector
 * and column-type map and registers that two-column key under ROOT_KEY. Instance getters read
 * single int columns through getData, and static members forward lookups, counts, ordered access,
 * truncation and bulk updates to the connector for this model type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// このクラスは自動生成されました。編集しても再生成時に上書きされます。
	/// </summary>
	public partial class MasterMinigamePlantModel : Model
	{
		/// <summary>
		/// Shared by all instances. Members without a null check throw before Initializer runs,
		/// while Get, ElementAt and UpdateAll return null or 0 instead.
		/// </summary>
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		
		public static readonly string ROOT_KEY = "Master.MinigamePlant";
		
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			// Every column is an int; each getter below reads one of these names, so renaming a
			// column means changing both places.
			sFields = new Dictionary<string, Type>
			{
				{ "MinigameMasterId", typeof(int) },
				{ "PlantMasterId", typeof(int) },
				{ "Type", typeof(int) },
				{ "NormalOdds", typeof(int) },
				{ "MegaOdds", typeof(int) },
				{ "DisplayTime", typeof(int) },
				{ "Stamina", typeof(int) },
				{ "AcquireScore", typeof(int) },
			};
			// The key order, MinigameMasterId then PlantMasterId, must be the same here, in
			// PrimaryIdentifier and in the array Get builds; swapping it in one place pairs the
			// ids with the wrong columns.
			sConnector.RegisterModel<MasterMinigamePlantModel>(ROOT_KEY, new string[] { "MinigameMasterId", "PlantMasterId" });
		}
		
		public override string RootIdentifier
		{
			get { return "Master.MinigamePlant"; }
		}
		
		public override string[] PrimaryIdentifier
		{
			// Builds a new array on each read, so callers cannot alter the key list the other
			// getters see.
			get { return new string[] { "MinigameMasterId", "PlantMasterId" }; }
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
			// Removes this record through the shared connector; pNotify is passed straight
			// through.
			sConnector.Remove(this, pNotify);
		}
		
		/// <summary>
		/// テーブルが存在するかどうかを返す。
		/// </summary>
		public static bool TableExists
		{
			get { return sConnector.TableExists<MasterMinigamePlantModel>(); }
		}
		
		/// <summary>
		/// Del_Flg=0の全インスタンスのバインドを更新する。
		/// </summary>
		public static void NotifyAll()
		{
			sConnector.NotifyAll<MasterMinigamePlantModel>();
		}
		
		/// <summary>
		/// テーブルの全てのレコードを削除する。
		/// </summary>
		/// <param name="pNotify">削除したレコードの数をリスナーに通知するかどうか</param>
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<MasterMinigamePlantModel>(pNotify);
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
		/// フィールド MinigameMasterId を返す。
		/// <summary>
		public int MinigameMasterId
		{
			get { return getData<int>("MinigameMasterId"); }
		}
		
		/// <summary>
		/// フィールド MinigameMasterId を取得する
		/// </summary>
		/// <returns>MinigameMasterIdのリスト</returns>
		public static List<int> GetAllMinigameMasterId()
		{
			// A minigame id appears once for each of its plants; for example, three plants under
			// minigame 5 put 5 in the list three times.
			return sConnector.GetAll<int>(typeof(MasterMinigamePlantModel), "MinigameMasterId");
		}
		
		/// <summary>
		/// フィールド PlantMasterId を返す。
		/// <summary>
		public int PlantMasterId
		{
			get { return getData<int>("PlantMasterId"); }
		}
		
		/// <summary>
		/// フィールド PlantMasterId を取得する
		/// </summary>
		/// <returns>PlantMasterIdのリスト</returns>
		public static List<int> GetAllPlantMasterId()
		{
			// Likewise, a plant id repeats once for each minigame it belongs to.
			return sConnector.GetAll<int>(typeof(MasterMinigamePlantModel), "PlantMasterId");
		}
		
		/// <summary>
		/// フィールド Type を返す。
		/// <summary>
		public int Type
		{
			// Exposed as a plain int; nothing here maps it to an enum.
			get { return getData<int>("Type"); }
		}
		
		/// <summary>
		/// フィールド NormalOdds を返す。
		/// <summary>
		public int NormalOdds
		{
			get { return getData<int>("NormalOdds"); }
		}
		
		/// <summary>
		/// フィールド MegaOdds を返す。
		/// <summary>
		public int MegaOdds
		{
			get { return getData<int>("MegaOdds"); }
		}
		
		/// <summary>
		/// フィールド DisplayTime を返す。
		/// <summary>
		public int DisplayTime
		{
			get { return getData<int>("DisplayTime"); }
		}
		
		/// <summary>
		/// フィールド Stamina を返す。
		/// <summary>
		public int Stamina
		{
			get { return getData<int>("Stamina"); }
		}
		
		/// <summary>
		/// フィールド AcquireScore を返す。
		/// <summary>
		public int AcquireScore
		{
			get { return getData<int>("AcquireScore"); }
		}
		
		/// <summary>
		/// プライマリキーによって、DBからインスタンスを取得する。
		/// </summary>
		/// <param name="pMinigameMasterId">MinigameMasterId</param>
		/// <param name="pPlantMasterId">PlantMasterId</param>
		/// <returns>見つかったインスタンス。ただし見つからない場合はnull</returns>
		public static MasterMinigamePlantModel Get(int pMinigameMasterId, int pPlantMasterId)
		{
			if (sConnector == null) return null;
			// Example: Get(5, 12) looks up the row whose MinigameMasterId is 5 and PlantMasterId
			// is 12.
			return sConnector.Get<MasterMinigamePlantModel>(new object[]{pMinigameMasterId, pPlantMasterId}, false);
		}
		
		/// <summary>
		/// Del_Flgが0であるインスタンスの数を取得する
		/// </summary>
		/// <returns>Del_Flg=0のインスタンスの数</returns>
		public static int Count
		{
			get { return sConnector.Count<MasterMinigamePlantModel>(); }
		}
		
		/// <summary>
		/// インスタンスの数が0であるかどうかを取得する
		/// </summary>
		/// <returns>Del_Flgが0のインスタンスが存在しなければtrue</returns>
		public static bool IsEmpty
		{
			get { return sConnector.IsEmpty<MasterMinigamePlantModel>(); }
		}
		
		/// <summary>
		/// Del_Flgが0であるインスタンスを抽出する
		/// </summary>
		/// <returns>Where句によって検索されたインスタンス</returns>
		public static IEnumerable<MasterMinigamePlantModel> Find()
		{
			// No condition is passed, so the query is made for the model type alone.
			IEnumerable<MasterMinigamePlantModel> values = sConnector.Find<MasterMinigamePlantModel>();
			return values;
		}
		
		/// <summary>
		/// Del_Flagが0であるインスタンスを、始めのインスタンスからpIndex番目のものを返す。
		/// </summary>
		/// <returns>インスタンス</returns>
		/// <param name="pIndex">インデックス</param>
		/// <param name="pOrderByAttr">pIndexのインスタンスを取得するために参照したい属性</param>
		/// <param name="pAscending">昇順であるかどうか</param>
		public static MasterMinigamePlantModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if (sConnector == null) return null;
			// With no sort column given, which record sits at pIndex depends on the connector's
			// default order.
			return sConnector.ElementAt<MasterMinigamePlantModel>(pIndex, pOrderByAttr, pAscending);
		}
		
		/// <summary>
		/// pConditionField のValue が pConditionValueであるインスタンスを一度に更新する。
		/// </summary>
		/// <returns>Where句によって検索され更新されたインスタンスの数</returns>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			// Returns 0 before Initializer runs, which looks the same as a call that matched no
			// rows.
			if (sConnector == null) return 0;
			return sConnector.UpdateAll<MasterMinigamePlantModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
