/*
 * Maps Master.ConcentrationIncentive rows onto model objects; each row ties a MedalMasterId to an
 * item given as an ItemType code and an ItemValue. Initializer stores the shared connector and the
 * field-type map in statics and registers Id as the primary key. The static members forward
 * queries to that connector for this type, and the properties read columns through getData. The
 * class is partial, so the separate ItemName helper reads the same ItemType and ItemValue getters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// このクラスは自動生成されました。編集しても再生成時に上書きされます。
	/// </summary>
	public partial class MasterConcentrationIncentiveModel : Model
	{
		/// <summary>
		/// Null until Initializer runs; Get, ElementAt and UpdateAll guard against null, while the
		/// other static members call it directly.
		/// </summary>
		private static AnimalDatabaseConnector sConnector;
		/// <summary>
		/// Maps field names to types and is returned by Fields; its keys must match the names used
		/// in the getters.
		/// </summary>
		private static Dictionary<string, Type> sFields;
		
		public static readonly string ROOT_KEY = "Master.ConcentrationIncentive";
		
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>
			{
				{ "Id", typeof(int) },
				{ "MedalMasterId", typeof(int) },
				{ "ItemType", typeof(int) },
				{ "ItemValue", typeof(int) },
			};
			// Id is the only key column, matching PrimaryIdentifier.
			sConnector.RegisterModel<MasterConcentrationIncentiveModel>(ROOT_KEY, new string[] { "Id" });
		}
		
		public override string RootIdentifier
		{
			// Holds the same text as ROOT_KEY.
			get { return "Master.ConcentrationIncentive"; }
		}
		
		public override string[] PrimaryIdentifier
		{
			get { return new string[] { "Id" }; }
		}
		
		/// <summary>
		/// DBに保存されているすべてのインスタンスのキーを返す。
		/// </summary>
		public static ICollection Keys
		{
			get { return sConnector.GetKeys(ROOT_KEY); }
		}
		
		/// <summary>
		/// このインスタンスをクリアする。
		/// </summary>
		/// <param name="pNotify">クリアした結果をリスナーに通知するかどうか</param>
		public void Clear(bool pNotify)
		{
			// Removes this row through the connector; pNotify is forwarded as given.
			sConnector.Remove(this, pNotify);
		}
		
		/// <summary>
		/// テーブルが存在するかどうかを返す。
		/// </summary>
		public static bool TableExists
		{
			get { return sConnector.TableExists<MasterConcentrationIncentiveModel>(); }
		}
		
		/// <summary>
		/// Del_Flg=0の全インスタンスのバインドを更新する。
		/// </summary>
		public static void NotifyAll()
		{
			sConnector.NotifyAll<MasterConcentrationIncentiveModel>();
		}
		
		/// <summary>
		/// テーブルの全てのレコードを削除する。
		/// </summary>
		/// <param name="pNotify">削除したレコードの数をリスナーに通知するかどうか</param>
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<MasterConcentrationIncentiveModel>(pNotify);
		}
		
		protected override DatabaseConnector DBConnector
		{
			get { return sConnector; }
		}
		
		public override Dictionary<string, Type> Fields
		{
			get { return sFields; }
		}
		
		/// <summary>
		/// フィールド Id を返す。
		/// <summary>
		public int Id
		{
			get { return getData<int>("Id"); }
		}
		
		/// <summary>
		/// フィールド Id を取得する
		/// </summary>
		/// <returns>Idのリスト</returns>
		public static List<int> GetAllId()
		{
			return sConnector.GetAll<int>(typeof(MasterConcentrationIncentiveModel), "Id");
		}
		
		/// <summary>
		/// フィールド MedalMasterId を返す。
		/// <summary>
		public int MedalMasterId
		{
			get { return getData<int>("MedalMasterId"); }
		}
		
		/// <summary>
		/// フィールド MedalMasterId を取得する
		/// </summary>
		/// <returns>Idのリスト</returns>
		public static List<int> GetAllMedalMasterId()
		{
			// Returns the MedalMasterId column of the table as a list, as the connector reads it.
			return sConnector.GetAll<int>(typeof(MasterConcentrationIncentiveModel), "MedalMasterId");
		}
		
		/// <summary>
		/// フィールド ItemType を返す。
		/// <summary>
		public int ItemType
		{
			// A code for the kind of item; ItemName switches on it to choose how ItemValue is
			// read.
			get { return getData<int>("ItemType"); }
		}
		
		/// <summary>
		/// フィールド ItemValue を返す。
		/// <summary>
		public int ItemValue
		{
			// For plants and decorations this is the master Id that ItemName looks up.
			get { return getData<int>("ItemValue"); }
		}
		
		/// <summary>
		/// プライマリキーによって、DBからインスタンスを取得する。
		/// </summary>
		/// <param name="pId">Id</param>
		/// <returns>見つかったインスタンス。ただし見つからない場合はnull</returns>
		public static MasterConcentrationIncentiveModel Get(int pId)
		{
			// Returns null without a connector, the same result as a missing Id.
			if (sConnector == null) return null;
			// The Id goes into a one-element key array in PrimaryIdentifier order.
			return sConnector.Get<MasterConcentrationIncentiveModel>(new object[]{pId}, false);
		}
		
		/// <summary>
		/// Del_Flgが0であるインスタンスの数を取得する
		/// </summary>
		/// <returns>Del_Flg=0のインスタンスの数</returns>
		public static int Count
		{
			get { return sConnector.Count<MasterConcentrationIncentiveModel>(); }
		}
		
		/// <summary>
		/// インスタンスの数が0であるかどうかを取得する
		/// </summary>
		/// <returns>Del_Flgが0のインスタンスが存在しなければtrue</returns>
		public static bool IsEmpty
		{
			get { return sConnector.IsEmpty<MasterConcentrationIncentiveModel>(); }
		}
		
		/// <summary>
		/// Del_Flgが0であるインスタンスを抽出する
		/// </summary>
		/// <returns>Where句によって検索されたインスタンス</returns>
		public static IEnumerable<MasterConcentrationIncentiveModel> Find()
		{
			IEnumerable<MasterConcentrationIncentiveModel> values = sConnector.Find<MasterConcentrationIncentiveModel>();
			return values;
		}
		
		/// <summary>
		/// Del_Flagが0であるインスタンスを、始めのインスタンスからpIndex番目のものを返す。
		/// </summary>
		/// <returns>インスタンス</returns>
		/// <param name="pIndex">インデックス</param>
		/// <param name="pOrderByAttr">pIndexのインスタンスを取得するために参照したい属性</param>
		/// <param name="pAscending">昇順であるかどうか</param>
		public static MasterConcentrationIncentiveModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if (sConnector == null) return null;
			// The index and ordering arguments pass to the connector unchanged.
			return sConnector.ElementAt<MasterConcentrationIncentiveModel>(pIndex, pOrderByAttr, pAscending);
		}
		
		/// <summary>
		/// pConditionField のValue が pConditionValueであるインスタンスを一度に更新する。
		/// </summary>
		/// <returns>Where句によって検索され更新されたインスタンスの数</returns>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			// Returns 0 and updates nothing when no connector is set.
			if (sConnector == null) return 0;
			return sConnector.UpdateAll<MasterConcentrationIncentiveModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
