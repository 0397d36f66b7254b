/*
 * Maps Master.Decoration rows onto model objects, each row holding a Name, a TypeMasterId and a
 * SalePrice. Initializer must run before use: it stores the shared connector and the field-type
 * map in static fields and registers Id as the primary key. The static members then pass every
 * table query to that connector for this type. The instance properties read columns through
 * getData by field name. MasterConcentrationIncentiveModel.ItemName reads Name from rows fetched
 * with Get.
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
	public class MasterDecorationModel : Model
	{
		/// <summary>
		/// DEFAULT is 0 and FLIPPED follows as 1.
		/// </summary>
		public enum DirectionType
		{
			DEFAULT = 0,
			FLIPPED,
		}
		/// <summary>
		/// Null until Initializer assigns it; shared by every instance.
		/// </summary>
		private static AnimalDatabaseConnector sConnector;
		/// <summary>
		/// Maps each column name to its type; the getters below read by these names.
		/// </summary>
		private static Dictionary<string, Type> sFields;
		
		public static readonly string ROOT_KEY = "Master.Decoration";
		
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>
			{
				{ "Id", typeof(int) },
				{ "Name", typeof(string) },
				{ "TypeMasterId", typeof(int) },
				{ "SalePrice", typeof(int) },
			};
			// Registers Id as the key, matching PrimaryIdentifier and the parameter of Get.
			sConnector.RegisterModel<MasterDecorationModel>(ROOT_KEY, new string[] { "Id" });
		}
		
		public override string RootIdentifier
		{
			// Holds the same text as ROOT_KEY.
			get { return "Master.Decoration"; }
		}
		
		public override string[] PrimaryIdentifier
		{
			// Returns a new array on every call.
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
			// Removes this row through the connector with pNotify forwarded.
			sConnector.Remove(this, pNotify);
		}
		
		/// <summary>
		/// テーブルが存在するかどうかを返す。
		/// </summary>
		public static bool TableExists
		{
			get { return sConnector.TableExists<MasterDecorationModel>(); }
		}
		
		/// <summary>
		/// Del_Flg=0の全インスタンスのバインドを更新する。
		/// </summary>
		public static void NotifyAll()
		{
			sConnector.NotifyAll<MasterDecorationModel>();
		}
		
		/// <summary>
		/// テーブルの全てのレコードを削除する。
		/// </summary>
		/// <param name="pNotify">削除したレコードの数をリスナーに通知するかどうか</param>
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<MasterDecorationModel>(pNotify);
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
			return sConnector.GetAll<int>(typeof(MasterDecorationModel), "Id");
		}
		
		/// <summary>
		/// フィールド Name を返す。
		/// <summary>
		public string Name
		{
			get { return getData<string>("Name"); }
		}
		
		/// <summary>
		/// フィールド TypeMasterId を返す。
		/// <summary>
		public int TypeMasterId
		{
			get { return getData<int>("TypeMasterId"); }
		}
		
		/// <summary>
		/// フィールド TypeMasterId を取得する
		/// </summary>
		/// <returns>Idのリスト</returns>
		public static List<int> GetAllTypeMasterId()
		{
			// Returns the TypeMasterId values that the connector reads for this table.
			return sConnector.GetAll<int>(typeof(MasterDecorationModel), "TypeMasterId");
		}
		
		/// <summary>
		/// フィールド SalePrice を返す。
		/// <summary>
		public int SalePrice
		{
			get { return getData<int>("SalePrice"); }
		}
		
		/// <summary>
		/// プライマリキーによって、DBからインスタンスを取得する。
		/// </summary>
		/// <param name="pId">Id</param>
		/// <returns>見つかったインスタンス。ただし見つからない場合はnull</returns>
		public static MasterDecorationModel Get(int pId)
		{
			// Returns null before Initializer runs, the same result as an Id with no row.
			if (sConnector == null) return null;
			return sConnector.Get<MasterDecorationModel>(new object[]{pId}, false);
		}
		
		/// <summary>
		/// Del_Flgが0であるインスタンスの数を取得する
		/// </summary>
		/// <returns>Del_Flg=0のインスタンスの数</returns>
		public static int Count
		{
			get { return sConnector.Count<MasterDecorationModel>(); }
		}
		
		/// <summary>
		/// インスタンスの数が0であるかどうかを取得する
		/// </summary>
		/// <returns>Del_Flgが0のインスタンスが存在しなければtrue</returns>
		public static bool IsEmpty
		{
			// IsEmpty and Count both go to the connector with no null check, so Initializer must
			// have run first.
			get { return sConnector.IsEmpty<MasterDecorationModel>(); }
		}
		
		/// <summary>
		/// Del_Flgが0であるインスタンスを抽出する
		/// </summary>
		/// <returns>Where句によって検索されたインスタンス</returns>
		public static IEnumerable<MasterDecorationModel> Find()
		{
			IEnumerable<MasterDecorationModel> values = sConnector.Find<MasterDecorationModel>();
			// Returns the connector's sequence as it is, without filtering here.
			return values;
		}
		
		/// <summary>
		/// Del_Flagが0であるインスタンスを、始めのインスタンスからpIndex番目のものを返す。
		/// </summary>
		/// <returns>インスタンス</returns>
		/// <param name="pIndex">インデックス</param>
		/// <param name="pOrderByAttr">pIndexのインスタンスを取得するために参照したい属性</param>
		/// <param name="pAscending">昇順であるかどうか</param>
		public static MasterDecorationModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if (sConnector == null) return null;
			// The index and ordering options reach the connector unchanged, including a null
			// pOrderByAttr.
			return sConnector.ElementAt<MasterDecorationModel>(pIndex, pOrderByAttr, pAscending);
		}
		
		/// <summary>
		/// pConditionField のValue が pConditionValueであるインスタンスを一度に更新する。
		/// </summary>
		/// <returns>Where句によって検索され更新されたインスタンスの数</returns>
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
		{
			// Returns 0 without updating anything when no connector is set.
			if (sConnector == null) return 0;
			return sConnector.UpdateAll<MasterDecorationModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
