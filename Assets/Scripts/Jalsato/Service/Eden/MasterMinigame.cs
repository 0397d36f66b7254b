using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// このクラスは自動生成されました。編集しても再生成時に上書きされます。
	/// </summary>
	public partial class MasterMinigameModel : Model
	{
		/// <summary>
		/// These statics are shared by every instance and are set only by Initializer. Until it
		/// runs, both are null.
		/// </summary>
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		
		public static readonly string ROOT_KEY = "Master.Minigame";
		
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			// Each key must match a name passed to getData below, and the Type must match that
			// getter's type argument. A duplicate key makes the initializer throw
			// ArgumentException.
			sFields = new Dictionary<string, Type>
			{
				{ "Id", typeof(int) },
				{ "IslandMasterId", typeof(int) },
				{ "Type", typeof(int) },
				{ "TypeAttr", typeof(int) },
				{ "RelatedMinigameId", typeof(int) },
				{ "AnimalMasterId", typeof(int) },
				{ "RequiredHeart", typeof(int) },
				{ "GameType", typeof(int) },
				{ "PlayTime", typeof(int) },
				{ "PlantAppearanceInterval", typeof(int) },
				{ "GemAppearanceRate", typeof(int) },
				{ "RequestPlantScoreRate", typeof(int) },
				{ "ScoreS", typeof(int) },
				{ "ScoreA", typeof(int) },
				{ "ScoreB", typeof(int) },
				{ "Name", typeof(string) },
				{ "StoryText1", typeof(string) },
				{ "StoryText2", typeof(string) },
				{ "StoryText3", typeof(string) },
				{ "StoryText4", typeof(string) },
				{ "StoryText5", typeof(string) },
				{ "StoryText6", typeof(string) },
			};
			// Registration comes after sFields is set, so Fields is non-null once the model is
			// registered.
			sConnector.RegisterModel<MasterMinigameModel>(ROOT_KEY, new string[] { "Id" });
		}
		
		public override string RootIdentifier
		{
			// This literal must stay equal to ROOT_KEY, because Keys looks rows up under ROOT_KEY.
			get { return "Master.Minigame"; }
		}
		
		public override string[] PrimaryIdentifier
		{
			// This must match the key list passed to RegisterModel. A new array is built on every
			// call.
			get { return new string[] { "Id" }; }
		}
		
		/// <summary>
		/// DBに保存されているすべてのインスタンスのキーを返す。
		/// </summary>
		public static ICollection Keys
		{
			// Keys, TableExists, NotifyAll, Truncate, Count, IsEmpty, Find and the GetAll methods
			// use sConnector unchecked and throw NullReferenceException before Initializer runs.
			// Get, ElementAt and UpdateAll check it first.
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
			get { return sConnector.TableExists<MasterMinigameModel>(); }
		}
		
		/// <summary>
		/// Del_Flg=0の全インスタンスのバインドを更新する。
		/// </summary>
		public static void NotifyAll()
		{
			sConnector.NotifyAll<MasterMinigameModel>();
		}
		
		/// <summary>
		/// テーブルの全てのレコードを削除する。
		/// </summary>
		/// <param name="pNotify">削除したレコードの数をリスナーに通知するかどうか</param>
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<MasterMinigameModel>(pNotify);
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
			// The type argument must match the Type registered for this column in sFields.
			get { return getData<int>("Id"); }
		}
		
		/// <summary>
		/// フィールド Id を取得する
		/// </summary>
		/// <returns>Idのリスト</returns>
		public static List<int> GetAllId()
		{
			// Only Id, IslandMasterId and AnimalMasterId have bulk getters. Other columns must be
			// read per instance.
			return sConnector.GetAll<int>(typeof(MasterMinigameModel), "Id");
		}
		
		/// <summary>
		/// フィールド IslandMasterId を返す。
		/// <summary>
		public int IslandMasterId
		{
			get { return getData<int>("IslandMasterId"); }
		}
		
		/// <summary>
		/// フィールド IslandMasterId を取得する
		/// </summary>
		/// <returns>IslandMasterIdのリスト</returns>
		public static List<int> GetAllIslandMasterId()
		{
			return sConnector.GetAll<int>(typeof(MasterMinigameModel), "IslandMasterId");
		}
		
		/// <summary>
		/// フィールド Type を返す。
		/// <summary>
		public int Type
		{
			// Type and TypeAttr are returned as raw ints with no enum mapping in this class.
			get { return getData<int>("Type"); }
		}
		
		/// <summary>
		/// フィールド TypeAttr を返す。
		/// <summary>
		public int TypeAttr
		{
			get { return getData<int>("TypeAttr"); }
		}
		
		/// <summary>
		/// フィールド RelatedMinigameId を返す。
		/// <summary>
		public int RelatedMinigameId
		{
			get { return getData<int>("RelatedMinigameId"); }
		}
		
		/// <summary>
		/// フィールド AnimalMasterId を返す。
		/// <summary>
		public int AnimalMasterId
		{
			get { return getData<int>("AnimalMasterId"); }
		}
		
		/// <summary>
		/// フィールド AnimalMasterId を取得する
		/// </summary>
		/// <returns>AnimalMasterIdのリスト</returns>
		public static List<int> GetAllAnimalMasterId()
		{
			return sConnector.GetAll<int>(typeof(MasterMinigameModel), "AnimalMasterId");
		}
		
		/// <summary>
		/// フィールド RequiredHeart を返す。
		/// <summary>
		public int RequiredHeart
		{
			get { return getData<int>("RequiredHeart"); }
		}
		
		/// <summary>
		/// フィールド GameType を返す。
		/// <summary>
		public int GameType
		{
			get { return getData<int>("GameType"); }
		}
		
		/// <summary>
		/// フィールド PlayTime を返す。
		/// <summary>
		public int PlayTime
		{
			get { return getData<int>("PlayTime"); }
		}
		
		/// <summary>
		/// フィールド PlantAppearanceInterval を返す。
		/// <summary>
		public int PlantAppearanceInterval
		{
			get { return getData<int>("PlantAppearanceInterval"); }
		}
		
		/// <summary>
		/// フィールド GemAppearanceRate を返す。
		/// <summary>
		public int GemAppearanceRate
		{
			get { return getData<int>("GemAppearanceRate"); }
		}
		
		/// <summary>
		/// フィールド RequestPlantScoreRate を返す。
		/// <summary>
		public int RequestPlantScoreRate
		{
			get { return getData<int>("RequestPlantScoreRate"); }
		}
		
		/// <summary>
		/// フィールド ScoreS を返す。
		/// <summary>
		public int ScoreS
		{
			get { return getData<int>("ScoreS"); }
		}
		
		/// <summary>
		/// フィールド ScoreA を返す。
		/// <summary>
		public int ScoreA
		{
			get { return getData<int>("ScoreA"); }
		}
		
		/// <summary>
		/// フィールド ScoreB を返す。
		/// <summary>
		public int ScoreB
		{
			get { return getData<int>("ScoreB"); }
		}
		
		/// <summary>
		/// フィールド Name を返す。
		/// <summary>
		public string Name
		{
			get { return getData<string>("Name"); }
		}
		
		/// <summary>
		/// フィールド StoryText1 を返す。
		/// <summary>
		public string StoryText1
		{
			get { return getData<string>("StoryText1"); }
		}
		
		/// <summary>
		/// フィールド StoryText2 を返す。
		/// <summary>
		public string StoryText2
		{
			get { return getData<string>("StoryText2"); }
		}
		
		/// <summary>
		/// フィールド StoryText3 を返す。
		/// <summary>
		public string StoryText3
		{
			get { return getData<string>("StoryText3"); }
		}
		
		/// <summary>
		/// フィールド StoryText4 を返す。
		/// <summary>
		public string StoryText4
		{
			get { return getData<string>("StoryText4"); }
		}
		
		/// <summary>
		/// フィールド StoryText5 を返す。
		/// <summary>
		public string StoryText5
		{
			get { return getData<string>("StoryText5"); }
		}
		
		/// <summary>
		/// フィールド StoryText6 を返す。
		/// <summary>
		public string StoryText6
		{
			get { return getData<string>("StoryText6"); }
		}
		
		/// <summary>
		/// プライマリキーによって、DBからインスタンスを取得する。
		/// </summary>
		/// <param name="pId">Id</param>
		/// <returns>見つかったインスタンス。ただし見つからない場合はnull</returns>
		public static MasterMinigameModel Get(int pId)
		{
			// This returns null instead of throwing when Initializer has not run.
			if (sConnector == null) return null;
			// Key values must follow the order of PrimaryIdentifier, which here is only Id.
			return sConnector.Get<MasterMinigameModel>(new object[]{pId}, false);
		}
		
		/// <summary>
		/// Del_Flgが0であるインスタンスの数を取得する
		/// </summary>
		/// <returns>Del_Flg=0のインスタンスの数</returns>
		public static int Count
		{
			get { return sConnector.Count<MasterMinigameModel>(); }
		}
		
		/// <summary>
		/// インスタンスの数が0であるかどうかを取得する
		/// </summary>
		/// <returns>Del_Flgが0のインスタンスが存在しなければtrue</returns>
		public static bool IsEmpty
		{
			get { return sConnector.IsEmpty<MasterMinigameModel>(); }
		}
		
		/// <summary>
		/// Del_Flgが0であるインスタンスを抽出する
		/// </summary>
		/// <returns>Where句によって検索されたインスタンス</returns>
		public static IEnumerable<MasterMinigameModel> Find()
		{
			IEnumerable<MasterMinigameModel> values = sConnector.Find<MasterMinigameModel>();
			return values;
		}
		
		/// <summary>
		/// Del_Flagが0であるインスタンスを、始めのインスタンスからpIndex番目のものを返す。
		/// </summary>
		/// <returns>インスタンス</returns>
		/// <param name="pIndex">インデックス</param>
		/// <param name="pOrderByAttr">pIndexのインスタンスを取得するために参照したい属性</param>
		/// <param name="pAscending">昇順であるかどうか</param>
		public static MasterMinigameModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if (sConnector == null) return null;
			// When pOrderByAttr is null, it is passed through unchanged, so the ordering is left
			// to the connector.
			return sConnector.ElementAt<MasterMinigameModel>(pIndex, pOrderByAttr, pAscending);
		}
		
		/// <summary>
		/// pConditionField のValue が pConditionValueであるインスタンスを一度に更新する。
		/// </summary>
		/// <returns>Where句によって検索され更新されたインスタンスの数</returns>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			// A return of 0 here means not initialized, which looks the same as no rows matching
			// the condition.
			if (sConnector == null) return 0;
			return sConnector.UpdateAll<MasterMinigameModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
