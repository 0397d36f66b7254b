/*
 * Holds master rows that link a hunt event to an animal, keyed by the pair EventMasterId and
 * AnimalMasterId. Initializer stores the AnimalDatabaseConnector in a static field, builds the
 * column-to-type map and registers the model under ROOT_KEY with that two-column key. Every static
 * query and the instance Clear then go through this one shared connector, so Initializer must run
 * first. Get, ElementAt and UpdateAll check for a missing connector and return null or 0. The
 * other statics call it directly and would throw NullReferenceException before initialization.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Jalsato.Ville;
using Mono.Data.Sqlite;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// <para>マスタ追加狩りイベントアニマルModel</para>
	/// </summary>
	/// <seealso cref="Jalsato.Ville.Model"/>
	public class MasterHuntEventAnimalModel : Jalsato.Ville.Model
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
		public MasterHuntEventAnimalModel()
		{
		}
		
		// ----------------------------------------------------------
		// static
		// ----------------------------------------------------------
		/// <summary>
		/// <para>rt用キー.</para>
		/// </summary>
		/// <returns>rtキー文字列</returns>
		public static readonly string ROOT_KEY = "Master.HuntEventAnimal";
		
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
			// The getters below pass these same column names to getData, so a name changed here
			// must also change there and in the key array used at registration.
			fields.Add("EventMasterId", typeof(int));
			fields.Add("AnimalMasterId", typeof(int));
			// The whole map replaces any earlier one on each Initializer call. It is shared by
			// every instance through Fields. Registration then lists the key as EventMasterId
			// followed by AnimalMasterId, the order Get uses for its arguments.
			sFields = fields;
			
			// モデル登録
			sConnector.RegisterModel<MasterHuntEventAnimalModel>(ROOT_KEY, new string[] { "EventMasterId", "AnimalMasterId" });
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
				// Same text as ROOT_KEY; if the two differed, instances would report a root other
				// than the one they were registered under.
				return "Master.HuntEventAnimal";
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
				// A new array is built on each read, so a caller that edits it cannot alter the
				// key. The order matches the registered key.
				return new string[] { "EventMasterId", "AnimalMasterId" };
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
				// Returns the key collection the connector holds for ROOT_KEY; there is no null
				// guard, so this needs Initializer to have run.
				return sConnector.GetKeys(MasterHuntEventAnimalModel.ROOT_KEY);
			}
		}
		/// <summary>
		/// <para>モデル情報を削除する.</para>
		/// </summary>
		/// <param name="pNotify">通知フラグ</param>
		/// <returns>void</returns>
		public void Clear(bool pNotify)
		{
			// Removes this row through the shared connector; pNotify is passed on unchanged.
			sConnector.Remove(this, pNotify);
		}
		
		/// <summary>
		/// <para>テーブルの存在を確認</para>
		/// </summary>
		public static bool TableExists
		{
			get
			{
				return sConnector.TableExists<MasterHuntEventAnimalModel>();
			}
		}		

		/// <summary>
		/// <para>全登録モデルへ通知を行います.</para>
		/// </summary>
		/// <returns>void</returns>
		public static void NotifyAll()
		{
			sConnector.NotifyAll<MasterHuntEventAnimalModel>();
		}

		/// <summary>
		/// <para>モデル内のデータを全て削除します.</para>
		/// </summary>
		/// <param name="pNotify">通知フラグ</param>
		/// <returns>void</returns>
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<MasterHuntEventAnimalModel>(pNotify);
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
	    /// イベントマスタID
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: int
	    /// </value>
	    public int EventMasterId
		{
			get
			{
				return this.getData<int>("EventMasterId");
			}
		}
		
		/// <summary>
		/// カラム「イベントマスタID」全要素
		///
		/// </summary>
		public static List<int> GetAllEventMasterId()
		{
			// Reads one column across the stored rows. Because the key is the pair, one
			// EventMasterId can belong to several rows, one for each linked animal.
			return sConnector.GetAll<int>( typeof( MasterHuntEventAnimalModel ), "EventMasterId" );
		}
		
	    /// <summary>
	    /// アニマルマスタID
	    ///
	    /// </summary>
	    /// <value>
	    /// カラムの型: int
	    /// </value>
	    public int AnimalMasterId
		{
			get
			{
				return this.getData<int>("AnimalMasterId");
			}
		}
		
		/// <summary>
		/// カラム「アニマルマスタID」全要素
		///
		/// </summary>
		public static List<int> GetAllAnimalMasterId()
		{
			// Same as GetAllEventMasterId but for the animal column; one animal id can likewise be
			// linked to several events.
			return sConnector.GetAll<int>( typeof( MasterHuntEventAnimalModel ), "AnimalMasterId" );
		}
		

		// ----------------------------------------------------------
		// staticメソッド
		// ----------------------------------------------------------
	    /// <summary>
	    /// 主キー属性値指定モデルオブジェクト取得メソッド
	    /// </summary>
	    /// <param name="pEventMasterId">イベントマスタID</param>
	    /// <param name="pAnimalMasterId">アニマルマスタID</param>
	    public static MasterHuntEventAnimalModel Get(int pEventMasterId, int pAnimalMasterId)
		{
			// Before Initializer this returns null instead of throwing, so a null result may mean
			// "not initialized" as well as "nothing returned".
			if (sConnector == null)
			{
				return null;
			}
			
			// Values are packed in registered key order. For example, Get(3, 12) asks for event 3
			// with animal 12, and Get(12, 3) asks for a different pair.
			return sConnector.Get<MasterHuntEventAnimalModel>(new object[] { pEventMasterId, pAnimalMasterId }, false);
		}
		
		/// <summary>
		/// <para>モデル数を取得する.</para>
		/// </summary>
		public static int Count
		{
			get
			{
				// No null guard here, unlike Get.
				return sConnector.Count<MasterHuntEventAnimalModel>();
			}
		}

		/// <summary>
		/// <para>モデルが０であるかどうかを取得する.</para>
		/// </summary>
		public static bool IsEmpty
		{
			get
			{
				return sConnector.IsEmpty<MasterHuntEventAnimalModel>();
			}
		}


	    /// <summary>
	    /// 主キー属性指定モデルオブジェクト一括取得メソッド
	    /// </summary>
		public static IEnumerable<MasterHuntEventAnimalModel> Find()
		{
			// Returns the connector's result as is; when it is enumerated is up to the connector.
			IEnumerable<MasterHuntEventAnimalModel> result = sConnector.Find<MasterHuntEventAnimalModel>();
			return result;
		}
		
		/// <summary>
		/// <para>モデルを取得する(インデックス指定).</para>
		/// </summary>
		/// <param name="pIndex">インデックス</param>
		/// <param name="pOrderByAttr">ソートカラム</param>
		/// <param name="pAscending">昇順降順(true=昇順(デフォルト), false=降順)</param>
		/// <returns>MasterHuntEventAnimalModelインスタンス</returns>
		public static MasterHuntEventAnimalModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if (sConnector == null)
			{
				return null;
			}

			// A null pOrderByAttr leaves the ordering to the connector; pAscending defaults to
			// true.
			return sConnector.ElementAt<MasterHuntEventAnimalModel>(pIndex, pOrderByAttr, pAscending);
		}

		/// <summary>
		/// 指定カラムの値を一括更新する
		///
		/// </summary>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			if (sConnector == null)
			{
				// A return of 0 cannot tell "not initialized" apart from "no rows updated".
				return 0;
			}
			
			// The condition pair is passed through even when null; the connector decides what a
			// null condition means.
			return sConnector.UpdateAll<MasterHuntEventAnimalModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
