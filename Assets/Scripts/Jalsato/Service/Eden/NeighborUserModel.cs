/*
 * Keeps one record of neighbor-user display data in a connector-backed table that has no named key
 * columns. Initializer must run first: it stores the connector, clears the cached record, defines
 * the column types and registers the table. The instance properties read and write their columns
 * through the base class getData and setData. The static Get hands out a cached instance, which
 * Initializer and Truncate reset to null.
 */
namespace Jalsato.Service.Eden
{
	// 隣人管理画面用のユーザー情報を格納する
	public class NeighborUserModel : Jalsato.Ville.Model
	{
		// データベースを参照するコネクタインスタンス
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector;

		// ユーザー情報の格納領域
		private static System.Collections.Generic.Dictionary<string, System.Type> sFields;

		// インスタンス
		private static NeighborUserModel sInstance;


		// テーブル名
		public static readonly string ROOT_KEY = "NeighborUser";

		/**
		 コネクタを初期化する
		 @param pConnector SQLiteへのコネクタ
		 */
		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			// Dropping the cached record here means a second initialization cannot return an
			// object that was read through the previous connector.
			sInstance = null;
			sConnector = pConnector;

			System.Collections.Generic.Dictionary<string, System.Type> _fields = new System.Collections.Generic.Dictionary<string, System.Type>();

			// Each column name must match the string used in that property's getData and setData
			// calls, and each type must match the property's type. For example, UserId is long in
			// this map and in the property.
			_fields.Add("UserId", typeof(long));		// ユーザーID
			_fields.Add("Level", typeof(int));		// レベル
			_fields.Add("Nickname", typeof(string));		// ニックネーム
			_fields.Add("ActiveIslandId", typeof(int));		// アクティブ島ID
			_fields.Add("LeaderAnimalMasterId", typeof(int));		// 隊長ハンターのマスターID
			_fields.Add("LeaderAnimalStep", typeof(int));		// 隊長ハンターのステップ
			_fields.Add("LeaderAnimalCharmMasterId", typeof(int));		// 隊長ハンターのチャーム情報
			_fields.Add("IsFollow", typeof(bool));		// フォローしている隣人かどうか
			_fields.Add("IsAnimalTap", typeof(bool));	// アニマルをタップして平和な農園へ旅立ったか

			sFields = _fields;

			// The key list passed here is a one-element array holding null, not named key columns.
			// This class also has no PrimaryIdentifier override. As a result the table is reached
			// through the parameterless Get and Create.
			sConnector.RegisterModel<NeighborUserModel>(ROOT_KEY, new string[1]);
		}


		/** 親キー */
		public override string RootIdentifier
		{
			get{ return ROOT_KEY; }
		}
		
		/** キーの一覧 */
		public static System.Collections.ICollection Keys
		{
			// This needs Initializer to have run first, because sConnector is used here without
			// the null check that Get and Create make.
			get{ return sConnector.GetKeys(ROOT_KEY); }
		}
		
		
		/** 隣人管理画面用のユーザー情報を格納するをクリアする */
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		
		/** テーブルが存在するかどうか */
		public static bool TableExists
		{
			get{ return sConnector.TableExists<NeighborUserModel>(); }
		}

		/** 通知する */
		public static void NotifyAll()
		{
			sConnector.NotifyAll<NeighborUserModel>();
		}

		/** テーブルを初期化する */
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<NeighborUserModel>(pNotify);
			// Clearing the cache after truncating makes the next Get(true) ask the connector
			// again, instead of returning the object for the removed row.
			sInstance = null;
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
		/** ユーザーID */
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
		/** レベル */
		public int Level
		{
			get
			{
				return this.getData<int>("Level");
			}

			set
			{
				setData("Level", value);
			}
		}
		/** ニックネーム */
		public string Nickname
		{
			get
			{
				return this.getData<string>("Nickname");

			}

			set
			{
				setData("Nickname", value);

			}
		}
		/** アクティブ島ID */
		public int ActiveIslandId
		{
			get
			{
				return this.getData<int>("ActiveIslandId");
			}

			set
			{
				setData("ActiveIslandId", value);
			}
		}
		/** 隊長ハンターのマスターID */
		public int LeaderAnimalMasterId
		{
			get
			{
				return this.getData<int>("LeaderAnimalMasterId");
			}

			set
			{
				setData("LeaderAnimalMasterId", value);
			}
		}
		/** 隊長ハンターのステップ */
		public int LeaderAnimalStep
		{
			get
			{
				return this.getData<int>("LeaderAnimalStep");
			}

			set
			{
				setData("LeaderAnimalStep", value);
			}
		}
		/** 隊長ハンターのチャーム情報 */
		public int LeaderAnimalCharmMasterId
		{
			get
			{
				return this.getData<int>("LeaderAnimalCharmMasterId");
			}

			set
			{
				setData("LeaderAnimalCharmMasterId", value);
			}
		}
		/**フォローしている隣人かどうか */
		public bool IsFollow
		{
			get
			{
				return this.getData<bool>("IsFollow");
			}

			set
			{
				setData("IsFollow", value);
			}
		}
		/**アニマルをタップして平和な農園へ旅立ったか */
		public bool IsAnimalTap
		{
			get
			{
				return this.getData<bool>("IsAnimalTap");
			}

			set
			{
				setData("IsAnimalTap", value);
			}
		}

		/** レコードの取得 */
		public static NeighborUserModel Get(bool pCreateIfNotExisting = true)
		{
			// Fetches from the connector when nothing is cached or when the caller passes false;
			// with the default true, the cached object is returned as is. For example, Get()
			// fetches and caches, a second Get() returns that same object with no connector call,
			// and Get(false) fetches again and replaces the cache with whatever comes back. If
			// Initializer never ran, sConnector is null and this returns the still-null sInstance.
			if ( sConnector != null
			&&   ( sInstance == null
				|| pCreateIfNotExisting == false ) )
			{
				sInstance = sConnector.Get<NeighborUserModel>(pCreateIfNotExisting);

			}

			return sInstance;
		}
		/** レコードの作成 */
		public static NeighborUserModel Create()
		{
			if ( sConnector == null )
			{
				return null;
			}
			
			// Unlike Get, the record created here is not stored in sInstance. A later Get(true)
			// therefore still returns the earlier cached object if there is one.
			return sConnector.Create<NeighborUserModel>();
		}

	}
}
