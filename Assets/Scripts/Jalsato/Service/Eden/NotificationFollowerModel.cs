/*
 * Stores follower notification rows keyed by a single long user id, with no other column.
 * Initializer saves the connector, defines the column and registers UserId as the key. Get and
 * Create wrap a user id in a one-element key array, and GetAllUserId reads that key column across
 * the table. The other static members forward counts, searches, bulk updates and truncation, and
 * nothing is cached in this class.
 */
namespace Jalsato.Service.Eden
{
	// フォロワー関連の通知を行う
	public class NotificationFollowerModel : Jalsato.Ville.Model
	{
		// データベースを参照するコネクタインスタンス
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector;

		// フォロワー関連の通知を行う格納領域
		private static System.Collections.Generic.Dictionary<string, System.Type> sFields;


		// テーブル名
		public static readonly string ROOT_KEY = "NotificationFollower";

		/**
		 コネクタを初期化する
		 @param pConnector SQLiteへのコネクタ
		 */
		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;

			System.Collections.Generic.Dictionary<string, System.Type> _fields = new System.Collections.Generic.Dictionary<string, System.Type>();

			// The column type is long, so each key passed to Get or Create is a long. An int
			// argument is widened at the call and names the same key.
			_fields.Add("UserId", typeof(long));		// フォロワーのユーザーID

			sFields = _fields;

			// The key column registered here must match PrimaryIdentifier and the one-element
			// arrays built in Get and Create.
			sConnector.RegisterModel<NotificationFollowerModel>(ROOT_KEY,
				"UserId"		// フォロワーのユーザーID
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
				"UserId"		// フォロワーのユーザーID
			}; }
		}

		/** キーの一覧 */
		public static System.Collections.ICollection Keys
		{
			get{ return sConnector.GetKeys(ROOT_KEY); }
		}
		
		
		/** フォロワー関連の通知を行うをクリアする */
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		
		/** テーブルが存在するかどうか */
		public static bool TableExists
		{
			get{ return sConnector.TableExists<NotificationFollowerModel>(); }
		}

		/** 通知する */
		public static void NotifyAll()
		{
			sConnector.NotifyAll<NotificationFollowerModel>();
		}

		/** テーブルを初期化する */
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<NotificationFollowerModel>(pNotify);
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
		/** フォロワーのユーザーID */
		public long UserId
		{
			get
			{
				return this.getData<long>("UserId");
			}

			set
			{
				setData("UserId", value);
			}
		}
		/** フォロワーのユーザーID一覧を取得する */
		public static System.Collections.Generic.List<long> GetAllUserId()
		{
			// Reads the key column as longs through the connector. This needs Initializer to have
			// run, since sConnector is not null-checked here.
			return sConnector.GetAll<long>(typeof(NotificationFollowerModel), "UserId");
		}

		/** レコードの取得 */
		public static NotificationFollowerModel Get(long pUserId, bool pCreateIfNotExisting = true)
		{
			if ( sConnector == null )
			{
				return null;
			}

			// The user id is boxed into a one-element object array that matches the single
			// registered key column. When there is no connector, null is returned before this
			// point.
			return sConnector.Get<NotificationFollowerModel>(new object[]{
										pUserId
										}, pCreateIfNotExisting);
		}
		
		/** レコードの作成 */
		public static NotificationFollowerModel Create(long pUserId)
		{
			if ( sConnector == null )
			{
				return null;
			}
			
			return sConnector.Create<NotificationFollowerModel>(new object[]{
										pUserId
										});
		}


		/** COUNT */
		public static int Count
		{
			// Count, IsEmpty, Keys, TableExists and Find need Initializer to have run, because
			// they use sConnector without a null check.
			get{ return sConnector.Count<NotificationFollowerModel>(); }
		}
		
		/** 空かどうか */
		public static bool IsEmpty
		{
			get{ return sConnector.IsEmpty<NotificationFollowerModel>(); }
		}
		
		
		/** すべてのレコードの検索 */
		public static System.Collections.Generic.IEnumerable<NotificationFollowerModel> Find()
		{
			System.Collections.Generic.IEnumerable<NotificationFollowerModel> _result = sConnector.Find<NotificationFollowerModel>();

			return _result;
		}
		
		/** インデックスから１件検索 */
		public static NotificationFollowerModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if ( sConnector == null )
			{
				return null;
			}
			
			// A null pOrderByAttr leaves the ordering, and so which row pIndex selects, to the
			// connector.
			return sConnector.ElementAt<NotificationFollowerModel>(pIndex, pOrderByAttr, pAscending);
		}
		
		
		/** 指定カラム値を指定検索値に変更.
			pConditionField未指定はすべてのレコードが対象になります. */
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			if ( sConnector == null )
			{
				return 0;
			}
			
			// The arguments are forwarded unchanged. When no connector is set, this method returns
			// 0 before reaching this line.
			return sConnector.UpdateAll<NotificationFollowerModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
		

	}
}
