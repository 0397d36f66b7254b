using System;
using System.Collections.Generic;
using System.Collections;
using Jalsato.Ville;
using Mono.Data.Sqlite;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// <para>マスタ島Model</para>
	/// </summary>
	/// <seealso cref="Jalsato.Ville.Model"/>
	public class MasterIslandModel : Jalsato.Ville.Model
	{

		/// <summary>
		/// <para>開始時間をGMTにて取得します.</para>
		/// <para>開始時間が不正な形式の場合、0でのDateTimeオブジェクトとして返却されます.</para>
		/// </summary>
		/// <returns>開始時間</returns>
		public DateTime OpenedTime {
			get {
				// An OpenedAt that fails to parse yields tick zero.
				return getDateTime(OpenedAt);
			}
		}
		
		
		/// <summary>
		/// <para>島が開始しているかを判定します.</para>
		/// <para>時刻はGMTにて行われます.</para>
		/// </summary>
		public bool IsOpen()
		{
			TimeModule timeLib = new TimeModule();
			DateTime now = timeLib.GetCurrentTime();
			// Parsing OpenedAt directly gives the same value as OpenedTime.
			DateTime startTime = getDateTime(OpenedAt);
			// The island opens strictly after OpenedAt, so at exactly that instant it still reads
			// as closed. There is no closing time, so once open it stays open. An unparseable
			// OpenedAt gives tick zero, so the island reads as open.
			if(DateTime.Compare(now, startTime) <= 0)
				return false;
			
			return true;
		}
		
		/// <summary>
		/// <para>指定された時刻をDataTime型に変換します.</para>
		/// <para>パース出来ない場合、0でのDateTimeが返却されます.</para>
		/// </summary>
		/// <returns>パース後のDataTime型オブジェクト</returns>
		private DateTime getDateTime(string time)
		{
			try {
				// Dashes become slashes so that either date separator matches the single format
				// below.
				string str = time.Replace("-", "/");
				// InvariantCulture keeps the '/' separator and 24-hour HH independent of the
				// device locale. Any other layout throws FormatException.
				DateTime result = DateTime.ParseExact(str, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
				return result;
			} catch (FormatException) {
				// Tick zero is DateTime.MinValue. Only FormatException is caught, so a null string
				// is not handled here.
				return new DateTime( 0 );
			}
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
		public MasterIslandModel()
		{
		}
		
		// ----------------------------------------------------------
		// static
		// ----------------------------------------------------------
		/// <summary>
		/// <para>rt用キー.</para>
		/// </summary>
		/// <returns>rtキー文字列</returns>
		public static readonly string ROOT_KEY = "Master.Island";
		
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
			// Each key must match a name passed to getData below, and its Type sets how that
			// column is read.
			fields.Add("Id", typeof(int));
			fields.Add("Name", typeof(string));
			fields.Add("SizeX", typeof(int));
			fields.Add("SizeY", typeof(int));
			fields.Add("ExpandMax", typeof(int));
			fields.Add("LocationX", typeof(int));
			fields.Add("LocationY", typeof(int));
			// OpenedAt is stored as a string and parsed by getDateTime when it is read.
			fields.Add("OpenedAt", typeof(string));
			fields.Add("Description", typeof(string));
			// Message1 to Message10 are ten separate columns, one per popup line. Code that builds
			// the popup must use these exact names.
			fields.Add("Message1", typeof(string));
			fields.Add("Message2", typeof(string));
			fields.Add("Message3", typeof(string));
			fields.Add("Message4", typeof(string));
			fields.Add("Message5", typeof(string));
			fields.Add("Message6", typeof(string));
			fields.Add("Message7", typeof(string));
			fields.Add("Message8", typeof(string));
			fields.Add("Message9", typeof(string));
			fields.Add("Message10", typeof(string));
			// sFields is assigned before RegisterModel, so Fields is non-null when the model is
			// registered.
			sFields = fields;
			
			// モデル登録
			sConnector.RegisterModel<MasterIslandModel>(ROOT_KEY, new string[] { "Id" });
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
				// This literal must stay equal to ROOT_KEY, because Keys looks rows up under
				// ROOT_KEY.
				return "Master.Island";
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
				// This must match the key columns given to RegisterModel. A new array is built on
				// every call.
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
				// Keys, TableExists, NotifyAll, Truncate, Count, IsEmpty, Find and GetAllId use
				// sConnector unchecked and throw NullReferenceException if called before
				// Initializer.
				return sConnector.GetKeys(MasterIslandModel.ROOT_KEY);
			}
		}
		/// <summary>
		/// <para>モデル情報を削除する.</para>
		/// </summary>
		/// <param name="pNotify">通知フラグ</param>
		/// <returns>void</returns>
		public void Clear(bool pNotify)
		{
			// The row is removed through the shared static connector, not an instance-level one.
			sConnector.Remove(this, pNotify);
		}
		
		/// <summary>
		/// <para>テーブルの存在を確認</para>
		/// </summary>
		public static bool TableExists
		{
			get
			{
				return sConnector.TableExists<MasterIslandModel>();
			}
		}		

		/// <summary>
		/// <para>全登録モデルへ通知を行います.</para>
		/// </summary>
		/// <returns>void</returns>
		public static void NotifyAll()
		{
			sConnector.NotifyAll<MasterIslandModel>();
		}

		/// <summary>
		/// <para>モデル内のデータを全て削除します.</para>
		/// </summary>
		/// <param name="pNotify">通知フラグ</param>
		/// <returns>void</returns>
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<MasterIslandModel>(pNotify);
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
			// This returns the Id values of every row in one list. Only Id has such a bulk getter
			// here.
			return sConnector.GetAll<int>( typeof( MasterIslandModel ), "Id" );
		}
		
	    /// <summary>
	    /// 管理名称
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
	    /// グリッド化したX幅
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: int
	    /// </value>
	    public int SizeX
		{
			get
			{
				return this.getData<int>("SizeX");
			}
		}
		
	    /// <summary>
	    /// グリッド化したY幅
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: int
	    /// </value>
	    public int SizeY
		{
			get
			{
				return this.getData<int>("SizeY");
			}
		}
		
	    /// <summary>
	    /// 拡張可能なX・Y方向（4方向）の最大数設定
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: int
	    /// </value>
	    public int ExpandMax
		{
			get
			{
				return this.getData<int>("ExpandMax");
			}
		}
		
	    /// <summary>
	    /// ロケーションX
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: int
	    /// </value>
	    public int LocationX
		{
			get
			{
				return this.getData<int>("LocationX");
			}
		}
		
	    /// <summary>
	    /// ロケーションY
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: int
	    /// </value>
	    public int LocationY
		{
			get
			{
				return this.getData<int>("LocationY");
			}
		}
		
	    /// <summary>
	    /// オープン日時
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string OpenedAt
		{
			get
			{
				return this.getData<string>("OpenedAt");
			}
		}
		
	    /// <summary>
	    /// ツアー一覧
	    /// でのメッセージ
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string Description
		{
			get
			{
				return this.getData<string>("Description");
			}
		}
		
	    /// <summary>
	    /// 島に初めて上陸した時のポップアップメッセージ
	    /// 1行目
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string Message1
		{
			get
			{
				return this.getData<string>("Message1");
			}
		}
		
	    /// <summary>
	    /// 島に初めて上陸した時のポップアップメッセージ
	    /// 2行目
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string Message2
		{
			get
			{
				return this.getData<string>("Message2");
			}
		}
		
	    /// <summary>
	    /// 島に初めて上陸した時のポップアップメッセージ
	    /// 3行目
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string Message3
		{
			get
			{
				return this.getData<string>("Message3");
			}
		}
		
	    /// <summary>
	    /// 島に初めて上陸した時のポップアップメッセージ
	    /// 4行目
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string Message4
		{
			get
			{
				return this.getData<string>("Message4");
			}
		}
		
	    /// <summary>
	    /// 島に初めて上陸した時のポップアップメッセージ
	    /// 5行目
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string Message5
		{
			get
			{
				return this.getData<string>("Message5");
			}
		}
		
	    /// <summary>
	    /// 島に初めて上陸した時のポップアップメッセージ
	    /// 6行目
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string Message6
		{
			get
			{
				return this.getData<string>("Message6");
			}
		}
		
	    /// <summary>
	    /// 島に初めて上陸した時のポップアップメッセージ
	    /// 7行目
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string Message7
		{
			get
			{
				return this.getData<string>("Message7");
			}
		}
		
	    /// <summary>
	    /// 島に初めて上陸した時のポップアップメッセージ
	    /// 8行目
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string Message8
		{
			get
			{
				return this.getData<string>("Message8");
			}
		}
		
	    /// <summary>
	    /// 島に初めて上陸した時のポップアップメッセージ
	    /// 9行目
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string Message9
		{
			get
			{
				return this.getData<string>("Message9");
			}
		}
		
	    /// <summary>
	    /// 島に初めて上陸した時のポップアップメッセージ
	    /// 10行目
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string Message10
		{
			get
			{
				return this.getData<string>("Message10");
			}
		}
		

		// ----------------------------------------------------------
		// staticメソッド
		// ----------------------------------------------------------
	    /// <summary>
	    /// 主キー属性値指定モデルオブジェクト取得メソッド
	    /// </summary>
	    /// <param name="pId">ID</param>
	    public static MasterIslandModel Get(int pId)
		{
			// This returns null instead of throwing when Initializer has not run.
			if (sConnector == null)
			{
				return null;
			}
			
			// Key values must follow the order of PrimaryIdentifier, which here is only Id.
			return sConnector.Get<MasterIslandModel>(new object[] { pId }, false);
		}
		
		/// <summary>
		/// <para>モデル数を取得する.</para>
		/// </summary>
		public static int Count
		{
			get
			{
				return sConnector.Count<MasterIslandModel>();
			}
		}

		/// <summary>
		/// <para>モデルが０であるかどうかを取得する.</para>
		/// </summary>
		public static bool IsEmpty
		{
			get
			{
				return sConnector.IsEmpty<MasterIslandModel>();
			}
		}


	    /// <summary>
	    /// 主キー属性指定モデルオブジェクト一括取得メソッド
	    /// </summary>
		public static IEnumerable<MasterIslandModel> Find()
		{
			IEnumerable<MasterIslandModel> result = sConnector.Find<MasterIslandModel>();
			return result;
		}
		
		/// <summary>
		/// <para>モデルを取得する(インデックス指定).</para>
		/// </summary>
		/// <param name="pIndex">インデックス</param>
		/// <param name="pOrderByAttr">ソートカラム</param>
		/// <param name="pAscending">昇順降順(true=昇順(デフォルト), false=降順)</param>
		/// <returns>MasterIslandModelインスタンス</returns>
		public static MasterIslandModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if (sConnector == null)
			{
				// This returns null instead of throwing when Initializer has not run.
				return null;
			}

			return sConnector.ElementAt<MasterIslandModel>(pIndex, pOrderByAttr, pAscending);
		}

		/// <summary>
		/// 指定カラムの値を一括更新する
		///
		/// </summary>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			if (sConnector == null)
			{
				// A return of 0 here means not initialized, which looks the same as no rows
				// matching.
				return 0;
			}
			
			return sConnector.UpdateAll<MasterIslandModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
