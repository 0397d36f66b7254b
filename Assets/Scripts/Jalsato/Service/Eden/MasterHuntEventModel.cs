/*
 * Holds hunt-event master rows keyed by a single Id, whose start and end times are stored as
 * strings. The connector plumbing matches the other models: Initializer stores the connector and
 * column map and registers under ROOT_KEY, and the static members delegate to that shared
 * connector, so Initializer must be called first. On top of this, OpenedTime and ClosedTime parse
 * the stored strings with getDateTime, and IsOpen compares both against the current time from
 * TimeModule. A string that does not fit the expected pattern becomes DateTime(0), and this
 * changes how IsOpen answers.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Jalsato.Ville;
using Mono.Data.Sqlite;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// <para>マスタ追加狩りイベントModel</para>
	/// </summary>
	/// <seealso cref="Jalsato.Ville.Model"/>
	public class MasterHuntEventModel : Jalsato.Ville.Model
	{
		
		/// <summary>
		/// <para>イベント期間終了時に変化する抽選タイプ</para>
		/// </summary>
		public enum TargetType
		{
			/// <summary>
			/// Numbering starts at 1, so SELECTED is 2; a stored value of 0 matches neither member.
			/// </summary>
			ALL = 1,
			SELECTED
		}

		/// <summary>
		/// <para>イベントの開始時間をGMTにて取得します.</para>
		/// <para>開始時間が不正な形式の場合、0でのDateTimeオブジェクトとして返却されます.</para>
		/// </summary>
		/// <returns>イベント開始時間</returns>
		public DateTime OpenedTime {
			get {
				// The string is parsed on every read and nothing is cached, so a changed OpenedAt
				// shows up on the next call.
				return getDateTime(OpenedAt);
			}
		}
		
		/// <summary>
		/// <para>イベントの終了時間をGMTにて取得します.</para>
		/// <para>終了時間が不正な形式の場合、0でのDateTimeオブジェクトとして返却されます.</para>
		/// </summary>
		/// <returns>イベント終了時間</returns>
		public DateTime ClosedTime {
			get {
				// Same parsing as OpenedTime, applied to ClosedAt.
				return getDateTime(ClosedAt);
			}
		}
		
		
		/// <summary>
		/// <para>イベントが開始しているかを判定します.</para>
		/// <para>時刻はGMTにて行われます.</para>
		/// </summary>
		public bool IsOpen()
		{
			// A new TimeModule is created on each call. Its GetCurrentTime decides which clock and
			// zone "now" is compared in.
			TimeModule timeLib = new TimeModule();
			DateTime now = timeLib.GetCurrentTime();
			DateTime startTime =OpenedTime;
			DateTime endTime = ClosedTime;
			
			// Both bounds count as inside: now equal to the start or to the end returns true. If
			// ClosedAt fails to parse, endTime is DateTime(0), so any later now gives false. If
			// OpenedAt fails, startTime is DateTime(0) and only the end bound matters.
			if (DateTime.Compare(now, startTime) >= 0 && DateTime.Compare(now, endTime) <= 0)
			{
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// <para>指定された時刻をDataTime型に変換します.</para>
		/// <para>パース出来ない場合、0でのDateTimeが返却されます.</para>
		/// </summary>
		/// <returns>パース後のDataTime型オブジェクト</returns>
		private DateTime getDateTime(string time)
		{
			try {
				// Every hyphen becomes a slash, so dash-separated and slash-separated date strings
				// both fit the one pattern below.
				string str = time.Replace("-", "/");
				// With the invariant culture, "/" and ":" are read as fixed separators whatever
				// the device locale is. Because the match is exact, a string with missing seconds
				// or a one-digit month or hour throws FormatException.
				DateTime result = DateTime.ParseExact(str, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
				return result;
			} catch (FormatException) {
				// DateTime(0) equals DateTime.MinValue. It is earlier than any real time, which is
				// what IsOpen's comparisons then see.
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
		public MasterHuntEventModel()
		{
		}
		
		// ----------------------------------------------------------
		// static
		// ----------------------------------------------------------
		/// <summary>
		/// <para>rt用キー.</para>
		/// </summary>
		/// <returns>rtキー文字列</returns>
		public static readonly string ROOT_KEY = "Master.HuntEvent";
		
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
			fields.Add("Id", typeof(int));
			fields.Add("EventType", typeof(int));
			fields.Add("TargetAnimalType", typeof(int));
			// Both times are stored as text and only become DateTime through getDateTime; they
			// must stay in the year-month-day hour:minute:second form.
			fields.Add("OpenedAt", typeof(string));
			fields.Add("ClosedAt", typeof(string));
			// Replaces any earlier map as a whole; Fields hands this same dictionary to every
			// instance.
			sFields = fields;
			
			// モデル登録
			sConnector.RegisterModel<MasterHuntEventModel>(ROOT_KEY, new string[] { "Id" });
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
				// Same text as ROOT_KEY; keep the two equal.
				return "Master.HuntEvent";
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
				// A single-column key; Get therefore packs one value.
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
				// No null guard; this needs Initializer to have run.
				return sConnector.GetKeys(MasterHuntEventModel.ROOT_KEY);
			}
		}
		/// <summary>
		/// <para>モデル情報を削除する.</para>
		/// </summary>
		/// <param name="pNotify">通知フラグ</param>
		/// <returns>void</returns>
		public void Clear(bool pNotify)
		{
			// Removes this row through the shared connector, passing pNotify through.
			sConnector.Remove(this, pNotify);
		}
		
		/// <summary>
		/// <para>テーブルの存在を確認</para>
		/// </summary>
		public static bool TableExists
		{
			get
			{
				return sConnector.TableExists<MasterHuntEventModel>();
			}
		}		

		/// <summary>
		/// <para>全登録モデルへ通知を行います.</para>
		/// </summary>
		/// <returns>void</returns>
		public static void NotifyAll()
		{
			sConnector.NotifyAll<MasterHuntEventModel>();
		}

		/// <summary>
		/// <para>モデル内のデータを全て削除します.</para>
		/// </summary>
		/// <param name="pNotify">通知フラグ</param>
		/// <returns>void</returns>
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<MasterHuntEventModel>(pNotify);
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
			// Reads the Id column across the stored rows; because Id is the only key column, each
			// row has its own Id.
			return sConnector.GetAll<int>( typeof( MasterHuntEventModel ), "Id" );
		}
		
	    /// <summary>
	    /// イベントタイプ
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: int
	    /// </value>
	    public int EventType
		{
			get
			{
				return this.getData<int>("EventType");
			}
		}
		
	    /// <summary>
	    /// 抽選対象アニマルタイプ
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: int
	    /// </value>
	    public int TargetAnimalType
		{
			get
			{
				// A plain int; no shown code maps it onto TargetType, so its values are whatever
				// the table stores.
				return this.getData<int>("TargetAnimalType");
			}
		}
		
	    /// <summary>
	    /// 開始時刻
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
	    /// 終了時刻
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string ClosedAt
		{
			get
			{
				return this.getData<string>("ClosedAt");
			}
		}
		

		// ----------------------------------------------------------
		// staticメソッド
		// ----------------------------------------------------------
	    /// <summary>
	    /// 主キー属性値指定モデルオブジェクト取得メソッド
	    /// </summary>
	    /// <param name="pId">ID</param>
	    public static MasterHuntEventModel Get(int pId)
		{
			if (sConnector == null)
			{
				// Returns null before Initializer rather than throwing.
				return null;
			}
			
			// A one-element key array that matches the single registered key column.
			return sConnector.Get<MasterHuntEventModel>(new object[] { pId }, false);
		}
		
		/// <summary>
		/// <para>モデル数を取得する.</para>
		/// </summary>
		public static int Count
		{
			get
			{
				// No null guard here, unlike Get.
				return sConnector.Count<MasterHuntEventModel>();
			}
		}

		/// <summary>
		/// <para>モデルが０であるかどうかを取得する.</para>
		/// </summary>
		public static bool IsEmpty
		{
			get
			{
				return sConnector.IsEmpty<MasterHuntEventModel>();
			}
		}


	    /// <summary>
	    /// 主キー属性指定モデルオブジェクト一括取得メソッド
	    /// </summary>
		public static IEnumerable<MasterHuntEventModel> Find()
		{
			IEnumerable<MasterHuntEventModel> result = sConnector.Find<MasterHuntEventModel>();
			return result;
		}
		
		/// <summary>
		/// <para>モデルを取得する(インデックス指定).</para>
		/// </summary>
		/// <param name="pIndex">インデックス</param>
		/// <param name="pOrderByAttr">ソートカラム</param>
		/// <param name="pAscending">昇順降順(true=昇順(デフォルト), false=降順)</param>
		/// <returns>MasterHuntEventModelインスタンス</returns>
		public static MasterHuntEventModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if (sConnector == null)
			{
				return null;
			}

			// A null pOrderByAttr leaves the ordering to the connector; pAscending defaults to
			// true.
			return sConnector.ElementAt<MasterHuntEventModel>(pIndex, pOrderByAttr, pAscending);
		}

		/// <summary>
		/// 指定カラムの値を一括更新する
		///
		/// </summary>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			if (sConnector == null)
			{
				// A return of 0 here cannot tell "not initialized" apart from "no rows updated".
				return 0;
			}
			
			// Field names are passed as strings and are not checked against Fields in this class.
			return sConnector.UpdateAll<MasterHuntEventModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
