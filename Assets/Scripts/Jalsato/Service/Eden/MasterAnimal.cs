using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// このクラスは自動生成されました。編集しても再生成時に上書きされます。
	/// </summary>
	public partial class MasterAnimalModel : Model
	{
		/// <summary>
		/// Set only by Initializer and shared by every instance. Until then it is null, and any
		/// member that dereferences it without a check throws NullReferenceException.
		/// </summary>
		private static AnimalDatabaseConnector sConnector;
		/// <summary>
		/// Maps each column name to its type. Every entry must match the literal and the type
		/// argument used in the matching getData call below, or reads will not line up with the
		/// stored columns.
		/// </summary>
		private static Dictionary<string, Type> sFields;
		
		public static readonly string ROOT_KEY = "Master.Animal";
		
		/// <summary>
		/// Must run before any other static member or instance of this class is used. Calling it
		/// again replaces both the connector and the field map for every instance.
		/// </summary>
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>
			{
				{ "Id", typeof(int) },
				{ "Name", typeof(string) },
				{ "Rarity", typeof(int) },
				{ "Category", typeof(int) },
				{ "TypeMasterId", typeof(int) },
				{ "ActionMasterId", typeof(int) },
				{ "GrowthType", typeof(int) },
				{ "LevelMax", typeof(int) },
				{ "PowerBase", typeof(int) },
				{ "PowerMax", typeof(int) },
				{ "SpeedBase", typeof(int) },
				{ "SpeedMax", typeof(int) },
				{ "GrowthLpBase", typeof(int) },
				{ "PriceBase", typeof(int) },
				{ "RequiredGem", typeof(int) },
				{ "RequiredCount", typeof(int) },
				{ "FavoritePlant1", typeof(int) },
				{ "FavoritePlant2", typeof(int) },
				{ "FavoritePlant3", typeof(int) },
				{ "BreedingCategory", typeof(int) },
				{ "SortPriority", typeof(int) },
			};
			// Registers "Id" as the only key column. This array must stay in step with
			// PrimaryIdentifier and with the single value that Get passes.
			sConnector.RegisterModel<MasterAnimalModel>(ROOT_KEY, new string[] { "Id" });
		}
		
		/// <summary>
		/// Repeats the ROOT_KEY literal, so the two strings must stay identical.
		/// </summary>
		public override string RootIdentifier
		{
			get { return "Master.Animal"; }
		}
		
		public override string[] PrimaryIdentifier
		{
			// A new array is built on each call, so a caller that changes it affects nothing else.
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
			get { return sConnector.TableExists<MasterAnimalModel>(); }
		}
		
		/// <summary>
		/// Del_Flg=0の全インスタンスのバインドを更新する。
		/// </summary>
		public static void NotifyAll()
		{
			sConnector.NotifyAll<MasterAnimalModel>();
		}
		
		/// <summary>
		/// テーブルの全てのレコードを削除する。
		/// </summary>
		/// <param name="pNotify">削除したレコードの数をリスナーに通知するかどうか</param>
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<MasterAnimalModel>(pNotify);
		}
		
		protected override DatabaseConnector DBConnector
		{
			get { return sConnector; }
		}
		
		public override Dictionary<string, Type> Fields
		{
			// Returns the shared map itself, so a change made through it is seen by every
			// instance.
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
			return sConnector.GetAll<int>(typeof(MasterAnimalModel), "Id");
		}
		
		/// <summary>
		/// フィールド Name を返す。
		/// <summary>
		public string Name
		{
			get { return getData<string>("Name"); }
		}
		
		/// <summary>
		/// フィールド Rarity を返す。
		/// <summary>
		public int Rarity
		{
			get { return getData<int>("Rarity"); }
		}
		
		/// <summary>
		/// フィールド Category を返す。
		/// <summary>
		public int Category
		{
			get { return getData<int>("Category"); }
		}
		
		/// <summary>
		/// フィールド TypeMasterId を返す。
		/// <summary>
		public int TypeMasterId
		{
			get { return getData<int>("TypeMasterId"); }
		}
		
		/// <summary>
		/// フィールド TypeMasterId を取得する
		/// </summary>
		/// <returns>Idのリスト</returns>
		public static List<int> GetAllTypeMasterId()
		{
			return sConnector.GetAll<int>(typeof(MasterAnimalModel), "TypeMasterId");
		}
		
		/// <summary>
		/// フィールド ActionMasterId を返す。
		/// <summary>
		public int ActionMasterId
		{
			get { return getData<int>("ActionMasterId"); }
		}
		
		/// <summary>
		/// フィールド ActionMasterId を取得する
		/// </summary>
		/// <returns>Idのリスト</returns>
		public static List<int> GetAllActionMasterId()
		{
			return sConnector.GetAll<int>(typeof(MasterAnimalModel), "ActionMasterId");
		}
		
		/// <summary>
		/// フィールド GrowthType を返す。
		/// <summary>
		public int GrowthType
		{
			get { return getData<int>("GrowthType"); }
		}
		
		/// <summary>
		/// フィールド LevelMax を返す。
		/// <summary>
		public int LevelMax
		{
			get { return getData<int>("LevelMax"); }
		}
		
		/// <summary>
		/// フィールド PowerBase を返す。
		/// <summary>
		public int PowerBase
		{
			get { return getData<int>("PowerBase"); }
		}
		
		/// <summary>
		/// フィールド PowerMax を返す。
		/// <summary>
		public int PowerMax
		{
			get { return getData<int>("PowerMax"); }
		}
		
		/// <summary>
		/// フィールド SpeedBase を返す。
		/// <summary>
		public int SpeedBase
		{
			get { return getData<int>("SpeedBase"); }
		}
		
		/// <summary>
		/// フィールド SpeedMax を返す。
		/// <summary>
		public int SpeedMax
		{
			get { return getData<int>("SpeedMax"); }
		}
		
		/// <summary>
		/// フィールド GrowthLpBase を返す。
		/// <summary>
		public int GrowthLpBase
		{
			get { return getData<int>("GrowthLpBase"); }
		}
		
		/// <summary>
		/// フィールド PriceBase を返す。
		/// <summary>
		public int PriceBase
		{
			get { return getData<int>("PriceBase"); }
		}
		
		/// <summary>
		/// フィールド RequiredGem を返す。
		/// <summary>
		public int RequiredGem
		{
			get { return getData<int>("RequiredGem"); }
		}
		
		/// <summary>
		/// フィールド RequiredCount を返す。
		/// <summary>
		public int RequiredCount
		{
			get { return getData<int>("RequiredCount"); }
		}
		
		/// <summary>
		/// フィールド FavoritePlant1 を返す。
		/// <summary>
		public int FavoritePlant1
		{
			get { return getData<int>("FavoritePlant1"); }
		}
		
		/// <summary>
		/// フィールド FavoritePlant2 を返す。
		/// <summary>
		public int FavoritePlant2
		{
			get { return getData<int>("FavoritePlant2"); }
		}
		
		/// <summary>
		/// フィールド FavoritePlant3 を返す。
		/// <summary>
		public int FavoritePlant3
		{
			get { return getData<int>("FavoritePlant3"); }
		}
		
		/// <summary>
		/// フィールド BreedingCategory を返す。
		/// <summary>
		public int BreedingCategory
		{
			get { return getData<int>("BreedingCategory"); }
		}
		
		/// <summary>
		/// フィールド SortPriority を返す。
		/// <summary>
		public int SortPriority
		{
			get { return getData<int>("SortPriority"); }
		}
		
		/// <summary>
		/// プライマリキーによって、DBからインスタンスを取得する。
		/// </summary>
		/// <param name="pId">Id</param>
		/// <returns>見つかったインスタンス。ただし見つからない場合はnull</returns>
		public static MasterAnimalModel Get(int pId)
		{
			// Without a connector this returns null, the same result as an Id with no record, so
			// callers cannot tell the two cases apart.
			if (sConnector == null) return null;
			// Key values go in PrimaryIdentifier order, which here is only Id.
			return sConnector.Get<MasterAnimalModel>(new object[]{pId}, false);
		}
		
		/// <summary>
		/// Del_Flgが0であるインスタンスの数を取得する
		/// </summary>
		/// <returns>Del_Flg=0のインスタンスの数</returns>
		public static int Count
		{
			// Count, IsEmpty, Find, Keys and Truncate have no null check, unlike Get, and throw
			// before Initializer has run.
			get { return sConnector.Count<MasterAnimalModel>(); }
		}
		
		/// <summary>
		/// インスタンスの数が0であるかどうかを取得する
		/// </summary>
		/// <returns>Del_Flgが0のインスタンスが存在しなければtrue</returns>
		public static bool IsEmpty
		{
			get { return sConnector.IsEmpty<MasterAnimalModel>(); }
		}
		
		/// <summary>
		/// Del_Flgが0であるインスタンスを抽出する
		/// </summary>
		/// <returns>Where句によって検索されたインスタンス</returns>
		public static IEnumerable<MasterAnimalModel> Find()
		{
			IEnumerable<MasterAnimalModel> values = sConnector.Find<MasterAnimalModel>();
			return values;
		}
		
		/// <summary>
		/// Del_Flagが0であるインスタンスを、始めのインスタンスからpIndex番目のものを返す。
		/// </summary>
		/// <returns>インスタンス</returns>
		/// <param name="pIndex">インデックス</param>
		/// <param name="pOrderByAttr">pIndexのインスタンスを取得するために参照したい属性</param>
		/// <param name="pAscending">昇順であるかどうか</param>
		public static MasterAnimalModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			// Returns null before Initializer has run, whatever the index.
			if (sConnector == null) return null;
			return sConnector.ElementAt<MasterAnimalModel>(pIndex, pOrderByAttr, pAscending);
		}
		
		/// <summary>
		/// pConditionField のValue が pConditionValueであるインスタンスを一度に更新する。
		/// </summary>
		/// <returns>Where句によって検索され更新されたインスタンスの数</returns>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			// Before Initializer has run this returns 0 and updates nothing, the same value as a
			// condition that matches no record.
			if (sConnector == null) return 0;
			return sConnector.UpdateAll<MasterAnimalModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
