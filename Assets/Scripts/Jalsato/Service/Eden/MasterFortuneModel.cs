using System;
using System.Collections.Generic;
using System.Collections;
using Jalsato.Ville;
using Mono.Data.Sqlite;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// <para>マスタ占いModel</para>
	/// </summary>
	/// <seealso cref="Jalsato.Ville.Model"/>
	public class MasterFortuneModel : Jalsato.Ville.Model
	{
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
		public MasterFortuneModel()
		{
		}
		
		// ----------------------------------------------------------
		// static
		// ----------------------------------------------------------
		/// <summary>
		/// <para>rt用キー.</para>
		/// </summary>
		/// <returns>rtキー文字列</returns>
		public static readonly string ROOT_KEY = "Master.Fortune";
		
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
			// These names must match the strings passed to getData and the key list given to
			// RegisterModel. The mapped type is the column type the accessors read, so Id is read
			// as int and the other columns as string.
			fields.Add("Id", typeof(int));
			fields.Add("LangCode", typeof(string));
			fields.Add("Title", typeof(string));
			fields.Add("Content", typeof(string));
			fields.Add("RedirectUrlTwitter", typeof(string));
			fields.Add("RedirectUrlFacebook", typeof(string));
			// The map is assigned only once it is complete. Every instance's Fields returns this
			// one shared dictionary, so a change to it affects all instances.
			sFields = fields;
			
			// モデル登録
			sConnector.RegisterModel<MasterFortuneModel>(ROOT_KEY, new string[] { "Id", "LangCode" });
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
				// This literal must stay equal to ROOT_KEY. Instance operations identify the table
				// by this value and the static ones by ROOT_KEY, so a mismatch would split them.
				return "Master.Fortune";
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
				// This must list the same columns, in the same order, as the key array passed to
				// RegisterModel. A new array is built on each call, so a caller that changes it
				// affects no one else.
				return new string[] { "Id", "LangCode" };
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
				// Unlike Get, ElementAt and UpdateAll, this and the other static members here use
				// sConnector with no null check. Calling them before Initializer throws
				// NullReferenceException.
				return sConnector.GetKeys(MasterFortuneModel.ROOT_KEY);
			}
		}
		/// <summary>
		/// <para>モデル情報を削除する.</para>
		/// </summary>
		/// <param name="pNotify">通知フラグ</param>
		/// <returns>void</returns>
		public void Clear(bool pNotify)
		{
			// The row is removed through the shared connector. pNotify is passed through
			// unchanged.
			sConnector.Remove(this, pNotify);
		}
		
		/// <summary>
		/// <para>テーブルの存在を確認</para>
		/// </summary>
		public static bool TableExists
		{
			get
			{
				return sConnector.TableExists<MasterFortuneModel>();
			}
		}		

		/// <summary>
		/// <para>全登録モデルへ通知を行います.</para>
		/// </summary>
		/// <returns>void</returns>
		public static void NotifyAll()
		{
			sConnector.NotifyAll<MasterFortuneModel>();
		}

		/// <summary>
		/// <para>モデル内のデータを全て削除します.</para>
		/// </summary>
		/// <param name="pNotify">通知フラグ</param>
		/// <returns>void</returns>
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<MasterFortuneModel>(pNotify);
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
				// The name must be a key registered in Initializer, or the read does not find the
				// column.
				return this.getData<int>("Id");
			}
		}
		
		/// <summary>
		/// カラム「ID」全要素
		///
		/// </summary>
		public static List<int> GetAllId()
		{
			// Only Id has a bulk column getter. The string columns can be read only per instance.
			return sConnector.GetAll<int>( typeof( MasterFortuneModel ), "Id" );
		}
		
	    /// <summary>
	    /// 言語コード
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string LangCode
		{
			get
			{
				return this.getData<string>("LangCode");
			}
		}
		
	    /// <summary>
	    /// タイトル
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string Title
		{
			get
			{
				return this.getData<string>("Title");
			}
		}
		
	    /// <summary>
	    /// コンテンツ
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string Content
		{
			get
			{
				return this.getData<string>("Content");
			}
		}
		
	    /// <summary>
	    /// TWITTERリダイレクトURL
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string RedirectUrlTwitter
		{
			get
			{
				return this.getData<string>("RedirectUrlTwitter");
			}
		}
		
	    /// <summary>
	    /// FACEBOOKリダイレクトURL
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: string
	    /// </value>
	    public string RedirectUrlFacebook
		{
			get
			{
				return this.getData<string>("RedirectUrlFacebook");
			}
		}
		

		// ----------------------------------------------------------
		// staticメソッド
		// ----------------------------------------------------------
	    /// <summary>
	    /// 主キー属性値指定モデルオブジェクト取得メソッド
	    /// </summary>
	    /// <param name="pId">ID</param>
	    /// <param name="pLangCode">言語コード</param>
	    public static MasterFortuneModel Get(int pId, string pLangCode)
		{
			// Before Initializer runs, this returns null instead of throwing. A null result can
			// therefore also mean the model was never initialized.
			if (sConnector == null)
			{
				return null;
			}
			
			// The key values follow PrimaryIdentifier order, Id then LangCode. For example, Get(3,
			// "ja") asks for the row with Id 3 and LangCode "ja".
			return sConnector.Get<MasterFortuneModel>(new object[] { pId, pLangCode }, false);
		}
		
		/// <summary>
		/// <para>モデル数を取得する.</para>
		/// </summary>
		public static int Count
		{
			get
			{
				return sConnector.Count<MasterFortuneModel>();
			}
		}

		/// <summary>
		/// <para>モデルが０であるかどうかを取得する.</para>
		/// </summary>
		public static bool IsEmpty
		{
			get
			{
				return sConnector.IsEmpty<MasterFortuneModel>();
			}
		}


	    /// <summary>
	    /// 主キー属性指定モデルオブジェクト一括取得メソッド
	    /// </summary>
		public static IEnumerable<MasterFortuneModel> Find()
		{
			IEnumerable<MasterFortuneModel> result = sConnector.Find<MasterFortuneModel>();
			return result;
		}
		
		/// <summary>
		/// <para>モデルを取得する(インデックス指定).</para>
		/// </summary>
		/// <param name="pIndex">インデックス</param>
		/// <param name="pOrderByAttr">ソートカラム</param>
		/// <param name="pAscending">昇順降順(true=昇順(デフォルト), false=降順)</param>
		/// <returns>MasterFortuneModelインスタンス</returns>
		public static MasterFortuneModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if (sConnector == null)
			{
				return null;
			}

			// A null pOrderByAttr and the pAscending default of true are passed to the connector
			// as they are.
			return sConnector.ElementAt<MasterFortuneModel>(pIndex, pOrderByAttr, pAscending);
		}

		/// <summary>
		/// 指定カラムの値を一括更新する
		///
		/// </summary>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			if (sConnector == null)
			{
				return 0;
			}
			
			// This returns 0 when Initializer has not run. The null condition defaults are passed
			// through to the connector as given.
			return sConnector.UpdateAll<MasterFortuneModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
