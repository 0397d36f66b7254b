using System;
using System.Collections.Generic;
using System.Collections;
using Jalsato.Ville;
using Mono.Data.Sqlite;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// <para>マスタログ転送Model</para>
	/// </summary>
	/// <seealso cref="Jalsato.Ville.Model"/>
	public class MasterLogClientModel : Jalsato.Ville.Model
	{
		/// <summary>
		/// <para>ファイルサイズを取得</para>
		/// </summary>
		/// <returns>ファイルサイズ</returns>
		public static int GetSize(int id) {
			// Get is defined further down the class, so its position here does not matter.
			MasterLogClientModel model = null;
			try {
				// Get returns null when Initializer has not run. Exceptions thrown during the
				// lookup are caught below.
				model = Get(id);
			} catch (KeyNotFoundException) {
				// NoAction
			} catch (NullReferenceException) {
				// NoAction
			}
			// Every failure, whether not initialized, key not found, or a null dereference in the
			// lookup, ends as -1. Callers must treat -1 as "no row", and a stored Size of -1 could
			// not be told apart from that.
			if(model==null){
				return -1;
			}
			
			return model.Size;
		}
		
		// ----------------------------------------------------------
		// フィールド
		// ----------------------------------------------------------
		private static AnimalDatabaseConnector sConnector;

		// カラム情報
		private static Dictionary<string, Type> sFields;
		
		// ----------------------------------------------------------
		// コンストラクタ
		// ----------------------------------------------------------
		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public MasterLogClientModel()
		{
		}
		
		// ----------------------------------------------------------
		// static
		// ----------------------------------------------------------
		/// <summary>
		/// <para>rt用キー.</para>
		/// </summary>
		/// <returns>rtキー文字列</returns>
		public static readonly string ROOT_KEY = "Master.LogClient";
		
		/// <summary>
		/// <para>管理情報・各カラムの初期化を行います.</para>
		/// </summary>
		/// <param name="pConnector">DBコネクタ</param>
		/// <returns>void</returns>
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			// DBコネクタを保管
			sConnector = pConnector;
			
			// カラム情報登録
			Dictionary<string, Type> fields = new Dictionary<string, Type>();
			// These names must match the getData calls and the "Id" key registered below. Size and
			// Threshold are read as int, and Type and Name as string.
			fields.Add("Id", typeof(int));
			fields.Add("Type", typeof(string));
			fields.Add("Name", typeof(string));
			fields.Add("Size", typeof(int));
			fields.Add("Threshold", typeof(int));
			// The map is assigned only once it is complete. All instances read this one dictionary
			// through Fields.
			sFields = fields;
			
			// モデル登録
			sConnector.RegisterModel<MasterLogClientModel>(ROOT_KEY, new string[] { "Id" });
		}
		
	
		// ----------------------------------------------------------
		// Instance
		// ----------------------------------------------------------
		/// <summary>
		/// <para>親Keyを取得する.</para>
		/// </summary>
		/// <returns>親Key文字列</returns>
		public override string RootIdentifier
		{
			get
			{
				// This must stay equal to ROOT_KEY, or instance operations and static lookups
				// would address different tables.
				return "Master.LogClient";
			}
		}
		
		/// <summary>
		/// <para>主Keyを取得する.</para>
		/// </summary>
		/// <returns>主Key配列</returns>
		public override string[] PrimaryIdentifier
		{
			get
			{
				// This is a single-column key and must match the array passed to RegisterModel.
				return new string[] { "Id" };
			}
		}

		/// <summary>
		/// <para>キーリストを取得する.</para>
		/// </summary>
		/// <returns>キーリスト</returns>
		public static ICollection Keys
		{
			get
			{
				// There is no null check here. Calling this before Initializer throws
				// NullReferenceException, as do Count, IsEmpty, TableExists, NotifyAll, Truncate
				// and Clear.
				return sConnector.GetKeys(MasterLogClientModel.ROOT_KEY);
			}
		}
		/// <summary>
		/// <para>モデル情報を削除する.</para>
		/// </summary>
		/// <param name="pNotify">通知フラグ</param>
		/// <returns>void</returns>
		public void Clear(bool pNotify)
		{
			// This removes the row with this instance's Id through the shared connector.
			sConnector.Remove(this, pNotify);
		}
		
		/// <summary>
		/// <para>テーブルの存在を確認</para>
		/// </summary>
		public static bool TableExists
		{
			get
			{
				return sConnector.TableExists<MasterLogClientModel>();
			}
		}		

		/// <summary>
		/// <para>全登録モデルへ通知を行います.</para>
		/// </summary>
		/// <returns>void</returns>
		public static void NotifyAll()
		{
			sConnector.NotifyAll<MasterLogClientModel>();
		}

		/// <summary>
		/// <para>モデル内のデータを全て削除します.</para>
		/// </summary>
		/// <param name="pNotify">通知フラグ</param>
		/// <returns>void</returns>
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<MasterLogClientModel>(pNotify);
		}
		
		// ----------------------------------------------------------
		// オーバーライドメソッド
		// ----------------------------------------------------------
		/// <summary>
		/// <para>DBコネクタを取得する.</para>
		/// </summary>
		/// <returns>Dbコネクタ</returns>
		protected override DatabaseConnector DBConnector
		{
			get
			{
				return sConnector;
			}
		}
		/// <summary>
		/// <para>カラムの設定情報を取得する</para>
		/// </summary>
		/// <returns>カラム設定Dictionary</returns>
		public override Dictionary<string, Type> Fields
		{
			get
			{
				return sFields;
			}
		}
		
		// ----------------------------------------------------------
		// カラムアクセスメソッド
		// ----------------------------------------------------------
	    /// <summary>
	    /// ID
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: int
	    /// </value>
	    public int Id
		{
			get
			{
				return this.getData<int>("Id");
			}
		}
		
		/// <summary>
		/// カラム「ID」全要素
		///
		/// </summary>
		public static List<int> GetAllId()
		{
			return sConnector.GetAll<int>( typeof( MasterLogClientModel ), "Id" );
		}
		
	    /// <summary>
	    /// 種類
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string Type
		{
			get
			{
				return this.getData<string>("Type");
			}
		}
		
	    /// <summary>
	    /// 名前
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string Name
		{
			get
			{
				return this.getData<string>("Name");
			}
		}
		
	    /// <summary>
	    /// サイズ
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: int
	    /// </value>
	    public int Size
		{
			get
			{
				// GetSize returns this value directly when a row is found.
				return this.getData<int>("Size");
			}
		}
		
	    /// <summary>
	    /// 実行上限
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: int
	    /// </value>
	    public int Threshold
		{
			get
			{
				return this.getData<int>("Threshold");
			}
		}
		

		// ----------------------------------------------------------
		// staticメソッド
		// ----------------------------------------------------------
	    /// <summary>
	    /// 主キー属性値指定モデルオブジェクト取得メソッド
	    /// </summary>
	    /// <param name="pId">ID</param>
	    public static MasterLogClientModel Get(int pId)
		{
			if (sConnector == null)
			{
				return null;
			}
			
			// The single key value corresponds to Id.
			return sConnector.Get<MasterLogClientModel>(new object[] { pId }, false);
		}
		
		/// <summary>
		/// <para>モデル数を取得する.</para>
		/// </summary>
		public static int Count
		{
			get
			{
				return sConnector.Count<MasterLogClientModel>();
			}
		}

		/// <summary>
		/// <para>モデルが０であるかどうかを取得する.</para>
		/// </summary>
		public static bool IsEmpty
		{
			get
			{
				return sConnector.IsEmpty<MasterLogClientModel>();
			}
		}


	    /// <summary>
	    /// 主キー属性指定モデルオブジェクト一括取得メソッド
	    /// </summary>
		public static IEnumerable<MasterLogClientModel> Find()
		{
			IEnumerable<MasterLogClientModel> result = sConnector.Find<MasterLogClientModel>();
			return result;
		}
		
		/// <summary>
		/// <para>モデルを取得する(インデックス指定).</para>
		/// </summary>
		/// <param name="pIndex">インデックス</param>
		/// <param name="pOrderByAttr">ソートカラム</param>
		/// <param name="pAscending">昇順降順(true=昇順(デフォルト), false=降順)</param>
		/// <returns>MasterLogClientModelインスタンス</returns>
		public static MasterLogClientModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			// This returns null before Initializer runs, instead of throwing like Count or Find.
			if (sConnector == null)
			{
				return null;
			}

			return sConnector.ElementAt<MasterLogClientModel>(pIndex, pOrderByAttr, pAscending);
		}

		/// <summary>
		/// 指定カラムの値を一括更新する
		///
		/// </summary>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			if (sConnector == null)
			{
				// This returns 0 when the connector is not set.
				return 0;
			}
			
			return sConnector.UpdateAll<MasterLogClientModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
