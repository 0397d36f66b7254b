/*
 * Stores notification rows for small in-island windows, one per integer island id, each with a
 * last-update string. Initializer sets the connector and column types and registers TargetId as
 * the only key. Get and Create then wrap a single TargetId in the key array. The static members
 * pass lookups, counts, bulk updates and truncation straight to the connector, and no record is
 * cached in this class.
 */
namespace Jalsato.Service.Eden
{
	// 島内小窓の通知を行う
	public class NotificationIslandModel : Jalsato.Ville.Model
	{
		// データベースを参照するコネクタインスタンス
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector;

		// 島内小窓の通知を行う格納領域
		private static System.Collections.Generic.Dictionary<string, System.Type> sFields;


		// テーブル名
		public static readonly string ROOT_KEY = "NotificationIsland";

		/**
		 コネクタを初期化する
		 @param pConnector SQLiteへのコネクタ
		 */
		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;

			System.Collections.Generic.Dictionary<string, System.Type> _fields = new System.Collections.Generic.Dictionary<string, System.Type>();

			// TargetId is the whole key, so each island id has at most one row. LastUpdate is
			// stored as a string and nothing here parses it.
			_fields.Add("TargetId", typeof(int));		// 島ID
			_fields.Add("LastUpdate", typeof(string));		// 最終更新日時

			sFields = _fields;

			// The key column named here must match PrimaryIdentifier and the arrays built in Get
			// and Create.
			sConnector.RegisterModel<NotificationIslandModel>(ROOT_KEY,
				"TargetId"		// 島ID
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
			// A fresh array is returned on every read, so edits made by a caller do not reach the
			// key list of this class.
			get{ return new string[]{
				"TargetId"		// 島ID
			}; }
		}

		/** キーの一覧 */
		public static System.Collections.ICollection Keys
		{
			get{ return sConnector.GetKeys(ROOT_KEY); }
		}
		
		
		/** 島内小窓の通知を行うをクリアする */
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		
		/** テーブルが存在するかどうか */
		public static bool TableExists
		{
			get{ return sConnector.TableExists<NotificationIslandModel>(); }
		}

		/** 通知する */
		public static void NotifyAll()
		{
			sConnector.NotifyAll<NotificationIslandModel>();
		}

		/** テーブルを初期化する */
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<NotificationIslandModel>(pNotify);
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
		/** 島ID */
		public int TargetId
		{
			get
			{
				return this.getData<int>("TargetId");
			}

			set
			{
				setData("TargetId", value);
			}
		}
		/** 島ID一覧を取得する */
		public static System.Collections.Generic.List<int> GetAllTargetId()
		{
			// Reads the TargetId column as ints. Because TargetId is the single key, each stored
			// row contributes its own island id. This call needs Initializer to have run, because
			// sConnector is not null-checked.
			return sConnector.GetAll<int>(typeof(NotificationIslandModel), "TargetId");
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
		public static NotificationIslandModel Get(int pTargetId, bool pCreateIfNotExisting = true)
		{
			if ( sConnector == null )
			{
				return null;
			}

			// The island id is placed in a one-element object array to match the single key
			// column. For example, Get(5) asks the connector for the row with TargetId 5, with
			// pCreateIfNotExisting left at true.
			return sConnector.Get<NotificationIslandModel>(new object[]{
										pTargetId
										}, pCreateIfNotExisting);
		}
		
		/** レコードの作成 */
		public static NotificationIslandModel Create(int pTargetId)
		{
			if ( sConnector == null )
			{
				return null;
			}
			
			return sConnector.Create<NotificationIslandModel>(new object[]{
										pTargetId
										});
		}


		/** COUNT */
		public static int Count
		{
			// Count and IsEmpty use sConnector directly, so they need Initializer to have run,
			// unlike the null-checked Get and Create.
			get{ return sConnector.Count<NotificationIslandModel>(); }
		}
		
		/** 空かどうか */
		public static bool IsEmpty
		{
			get{ return sConnector.IsEmpty<NotificationIslandModel>(); }
		}
		
		
		/** すべてのレコードの検索 */
		public static System.Collections.Generic.IEnumerable<NotificationIslandModel> Find()
		{
			System.Collections.Generic.IEnumerable<NotificationIslandModel> _result = sConnector.Find<NotificationIslandModel>();

			return _result;
		}
		
		/** インデックスから１件検索 */
		public static NotificationIslandModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if ( sConnector == null )
			{
				return null;
			}
			
			// With a null pOrderByAttr no ordering column is passed, so the row picked by pIndex
			// follows the connector's default order.
			return sConnector.ElementAt<NotificationIslandModel>(pIndex, pOrderByAttr, pAscending);
		}
		
		
		/** 指定カラム値を指定検索値に変更.
			pConditionField未指定はすべてのレコードが対象になります. */
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			if ( sConnector == null )
			{
				return 0;
			}
			
			// Returns 0 when no connector is set. Otherwise the arguments are forwarded unchanged,
			// for example UpdateAll("LastUpdate", value, "TargetId", 5).
			return sConnector.UpdateAll<NotificationIslandModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
		

	}
}
