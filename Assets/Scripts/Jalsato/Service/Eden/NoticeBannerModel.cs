/*
 * Records which notice banners apply, one row per integer NoticeType, in a connector-backed table
 * keyed by that single column. TypeCategory names the known type values; callers cast them to int
 * before passing them to Get or Create. The static members forward lookups, counts, bulk updates
 * and truncation to the connector that Initializer stores. Nothing is cached, so every Get goes to
 * the connector.
 */
namespace Jalsato.Service.Eden
{
	// ガチャのお知らせバナーの表示情報を保持する
	public class NoticeBannerModel : Jalsato.Ville.Model
	{
		// タイプ種別
		public enum TypeCategory {

			/// <summary>
			/// The values are explicit and start at 1. For example, (int)TypeCategory.ExpandPlant
			/// is 2, and Get(2) looks up that banner's row.
			/// </summary>
			ExpandAnimal = 1,	// 動物拡張中
			ExpandPlant = 2,	// 植物拡張中
			ExpandStored = 3,	// (動物|植物)拡張中のみ有効
			MinigameEnd = 4,	// ミニゲーム終了後

		}

		// データベースを参照するコネクタインスタンス
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector;

		// ガチャのお知らせバナーの表示情報を保持する格納領域
		private static System.Collections.Generic.Dictionary<string, System.Type> sFields;


		// テーブル名
		public static readonly string ROOT_KEY = "NoticeBanner";

		/**
		 コネクタを初期化する
		 @param pConnector SQLiteへのコネクタ
		 */
		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;

			System.Collections.Generic.Dictionary<string, System.Type> _fields = new System.Collections.Generic.Dictionary<string, System.Type>();

			_fields.Add("NoticeType", typeof(int));		// 取得タイプ

			sFields = _fields;

			// The key column named here must match both PrimaryIdentifier and the one-element
			// object arrays built in Get and Create.
			sConnector.RegisterModel<NoticeBannerModel>(ROOT_KEY,
				"NoticeType"		// 取得タイプ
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
			// A new array is built on every read, so a caller that edits the returned array cannot
			// change the key list held by this class.
			get{ return new string[]{
				"NoticeType"		// 取得タイプ
			}; }
		}

		/** キーの一覧 */
		public static System.Collections.ICollection Keys
		{
			get{ return sConnector.GetKeys(ROOT_KEY); }
		}
		
		
		/** ガチャのお知らせバナーの表示情報を保持するをクリアする */
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}

		
		/** テーブルが存在するかどうか */
		public static bool TableExists
		{
			get{ return sConnector.TableExists<NoticeBannerModel>(); }
		}

		/** 通知する */
		public static void NotifyAll()
		{
			sConnector.NotifyAll<NoticeBannerModel>();
		}

		/** テーブルを初期化する */
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<NoticeBannerModel>(pNotify);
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
		/** 取得タイプ */
		public int NoticeType
		{
			get
			{
				return this.getData<int>("NoticeType");
			}

			set
			{
				setData("NoticeType", value);
			}
		}

		/** レコードの取得 */
		public static NoticeBannerModel Get(int pNoticeType, bool pCreateIfNotExisting = true)
		{
			// Returns null when Initializer has not run. Otherwise the single key value is wrapped
			// in an object array, in key-column order.
			if ( sConnector == null )
			{
				return null;
			}

			return sConnector.Get<NoticeBannerModel>(new object[]{
										pNoticeType
										}, pCreateIfNotExisting);
		}
		
		/** レコードの作成 */
		public static NoticeBannerModel Create(int pNoticeType)
		{
			if ( sConnector == null )
			{
				return null;
			}
			
			return sConnector.Create<NoticeBannerModel>(new object[]{
										pNoticeType
										});
		}


		/** COUNT */
		public static int Count
		{
			// Count, IsEmpty, Keys, TableExists and Find use sConnector without a null check, so
			// they need Initializer to have run.
			get{ return sConnector.Count<NoticeBannerModel>(); }
		}
		
		/** 空かどうか */
		public static bool IsEmpty
		{
			get{ return sConnector.IsEmpty<NoticeBannerModel>(); }
		}
		
		
		/** すべてのレコードの検索 */
		public static System.Collections.Generic.IEnumerable<NoticeBannerModel> Find()
		{
			System.Collections.Generic.IEnumerable<NoticeBannerModel> _result = sConnector.Find<NoticeBannerModel>();

			return _result;
		}
		
		/** インデックスから１件検索 */
		public static NoticeBannerModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if ( sConnector == null )
			{
				return null;
			}
			
			// A null pOrderByAttr passes no ordering column to the connector. pIndex is then
			// applied to whatever order the connector uses.
			return sConnector.ElementAt<NoticeBannerModel>(pIndex, pOrderByAttr, pAscending);
		}
		
		
		/** 指定カラム値を指定検索値に変更.
			pConditionField未指定はすべてのレコードが対象になります. */
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			// Returns 0 when no connector is set. A caller cannot tell that case apart from a 0
			// returned by the connector itself.
			if ( sConnector == null )
			{
				return 0;
			}
			
			return sConnector.UpdateAll<NoticeBannerModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
		

	}
}
