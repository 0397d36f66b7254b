/*
 * Stores notification rows about animal collection progress. Each row is keyed by the pair of an
 * animal master id and a step and carries a last-update string. Initializer records the connector,
 * defines the three column types and registers the two key columns; Get and Create then pass key
 * values in that same order. The remaining static members forward counts, searches, bulk updates
 * and truncation to the connector, and this class caches no record.
 */
namespace Jalsato.Service.Eden
{
	// 動物コレクション関連の通知を行う
	public class NotificationAnimalCollectionModel : Jalsato.Ville.Model
	{
		// データベースを参照するコネクタインスタンス
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector;

		// 動物コレクション関連の通知を行う格納領域
		private static System.Collections.Generic.Dictionary<string, System.Type> sFields;


		// テーブル名
		public static readonly string ROOT_KEY = "NotificationAnimalCollection";

		/**
		 コネクタを初期化する
		 @param pConnector SQLiteへのコネクタ
		 */
		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;

			System.Collections.Generic.Dictionary<string, System.Type> _fields = new System.Collections.Generic.Dictionary<string, System.Type>();

			// MasterId and Step form the key only together, so one MasterId can sit on several
			// rows, such as (12, 1) and (12, 2).
			_fields.Add("MasterId", typeof(int));		// 動物のマスターID
			_fields.Add("Step", typeof(int));		// 動物のコレクション状況
			_fields.Add("LastUpdate", typeof(string));		// 最終更新日時

			sFields = _fields;

			// The key order is MasterId then Step. It must be the same here, in PrimaryIdentifier
			// and in the arrays that Get and Create build, so that each value lines up with its
			// column.
			sConnector.RegisterModel<NotificationAnimalCollectionModel>(ROOT_KEY,
				"MasterId",		// 動物のマスターID
				"Step"		// プライマリーキー
			);
		}


		/** 親キー */
		public override string RootIdentifier
		{
			get{ return ROOT_KEY; }
		}
		
		/** プライマリーキーの一覧 */
		public override string[] PrimaryIdentifier
		{
			get{ return new string[]{
				"MasterId",		// 動物のマスターID
				"Step"		// プライマリーキー
			}; }
		}

		/** キーの一覧 */
		public static System.Collections.ICollection Keys
		{
			get{ return sConnector.GetKeys(ROOT_KEY); }
		}
		
		
		/** 動物コレクション関連の通知を行うをクリアする */
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		
		/** テーブルが存在するかどうか */
		public static bool TableExists
		{
			get{ return sConnector.TableExists<NotificationAnimalCollectionModel>(); }
		}

		/** 通知する */
		public static void NotifyAll()
		{
			sConnector.NotifyAll<NotificationAnimalCollectionModel>();
		}

		/** テーブルを初期化する */
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<NotificationAnimalCollectionModel>(pNotify);
		}


		/** RDBへのコネクタ */
		protected override Jalsato.Ville.DatabaseConnector DBConnector
		{
			get{ return sConnector; }
		}
		
		/** 全フィールド */
		public override System.Collections.Generic.Dictionary<string, System.Type> Fields
		{
			get{ return sFields; }
		}
		/** 動物のマスターID */
		public int MasterId
		{
			get
			{
				return this.getData<int>("MasterId");
			}

			set
			{
				setData("MasterId", value);
			}
		}
		/** 動物のマスターID一覧を取得する */
		public static System.Collections.Generic.List<int> GetAllMasterId()
		{
			// Collects the MasterId column as ints through the connector. Because MasterId alone
			// is not the key, the rows (12, 1) and (12, 2) both carry 12. This call also needs
			// Initializer to have run, as sConnector is not null-checked here.
			return sConnector.GetAll<int>(typeof(NotificationAnimalCollectionModel), "MasterId");
		}
		/** 動物のコレクション状況 */
		public int Step
		{
			get
			{
				return this.getData<int>("Step");
			}

			set
			{
				setData("Step", value);
			}
		}
		/** 最終更新日時 */
		public string LastUpdate
		{
			get
			{
				return this.getData<string>("LastUpdate");
			}

			set
			{
				setData("LastUpdate", value);
			}
		}

		/** レコードの取得 */
		public static NotificationAnimalCollectionModel Get(int pMasterId, int pStep, bool pCreateIfNotExisting = true)
		{
			if ( sConnector == null )
			{
				return null;
			}

			// Wraps both keys in key order. For example, Get(12, 3, false) asks the connector for
			// the row with MasterId 12 and Step 3, passing false as pCreateIfNotExisting.
			return sConnector.Get<NotificationAnimalCollectionModel>(new object[]{
										pMasterId
										, pStep
										}, pCreateIfNotExisting);
		}
		
		/** レコードの作成 */
		public static NotificationAnimalCollectionModel Create(int pMasterId, int pStep)
		{
			if ( sConnector == null )
			{
				return null;
			}
			
			// Returns null with no connector. Otherwise the two key values go to the connector in
			// the same MasterId, Step order that was registered.
			return sConnector.Create<NotificationAnimalCollectionModel>(new object[]{
										pMasterId
										, pStep
										});
		}


		/** COUNT */
		public static int Count
		{
			// Count and IsEmpty use sConnector without a null check, unlike Get, Create, ElementAt
			// and UpdateAll.
			get{ return sConnector.Count<NotificationAnimalCollectionModel>(); }
		}
		
		/** 空かどうか */
		public static bool IsEmpty
		{
			get{ return sConnector.IsEmpty<NotificationAnimalCollectionModel>(); }
		}
		
		
		/** すべてのレコードの検索 */
		public static System.Collections.Generic.IEnumerable<NotificationAnimalCollectionModel> Find()
		{
			System.Collections.Generic.IEnumerable<NotificationAnimalCollectionModel> _result = sConnector.Find<NotificationAnimalCollectionModel>();

			return _result;
		}
		
		/** インデックスから１件検索 */
		public static NotificationAnimalCollectionModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if ( sConnector == null )
			{
				return null;
			}
			
			// When pOrderByAttr is null no ordering column is passed, so the row picked by pIndex
			// depends on the connector's default order.
			return sConnector.ElementAt<NotificationAnimalCollectionModel>(pIndex, pOrderByAttr, pAscending);
		}
		
		
		/** 指定カラム値を指定検索値に変更.
			pConditionField未指定はすべてのレコードが対象になります. */
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			// Returns 0 when Initializer has not run. Otherwise the four arguments go to the
			// connector unchanged; for example, UpdateAll("Step", 2, "MasterId", 12) names Step as
			// the column to set and MasterId 12 as the condition.
			if ( sConnector == null )
			{
				return 0;
			}
			
			return sConnector.UpdateAll<NotificationAnimalCollectionModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
		

	}
}
