/*
 * Stores received-gift records keyed by Id in the "UserPresent" table, each with an item type and
 * value, quantity, text key, gotten flag, receive status and date text. It uses the same connector
 * pattern as the other models: Initializer registers the field map and key before any static
 * helper is used. CanGetAll, CanTryToReceive and IsErrorStatus read only ReceivedStatus, comparing
 * it with the int values of PresentStatus, to decide whether any present can still be claimed and
 * whether a given row failed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class UserPresentModel : Model {
		public static readonly string ROOT_KEY = "UserPresent";

		public enum PresentType : int
		{
			PLANT = 1,      // 植物
			DECORATION = 2, // デコ
			GEM = 3,        // パズタン
			LOCAL_POINT = 4,// ローカルポイント
			ANIMAL = 5,     // アニマル
			MEDAL = 6,      // メダル
		}

		/// <summary>
		/// Per-present result, compared with ReceivedStatus as an int.
		/// </summary>
		public enum PresentStatus : int
		{
			UNRECEIVED = 0,
			SUCCESS = 1,
			INVALID = 2,
			ANIMAL_OVER_LIMIT = 3,
			NO_SPACE = 4,
			ITEM_OVER_LIMIT = 5
		}

		/// <summary>
		/// Its numbers do not line up with PresentStatus: INVALID is 3 here but 2 there, and the
		/// other error codes are shifted by one as well, so the two enums cannot be cast into each
		/// other.
		/// </summary>
		public enum PresentsGettingStatus : int
		{
			UNRECEIVED = 0,
			ALL_SUCCESS = 1,
			PARTIAL_SUCCESS = 2,
			INVALID = 3,
			ANIMAL_OVER_LIMIT = 4,
			NO_SPACE = 5,
			ITEM_OVER_LIMIT = 6,
		}

		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>() {
				{"Id", typeof(long)},
				{"ItemType", typeof(int)},
				{"ItemValue", typeof(int)},
				{"Quantity", typeof(int)},
				{"TextMasterName", typeof(string)},
				{"IsGotten", typeof(bool)},
				{"ReceivedStatus", typeof(int)},
				{"DateText", typeof(string)}
			};
			// Keyed on "Id", matching PrimaryIdentifier.
			sConnector.RegisterModel<UserPresentModel>(UserPresentModel.ROOT_KEY, new String[]{"Id"});
		}
		
		public override string RootIdentifier 
		{
			get {return "UserPresent";}
		}
		
		public override string[] PrimaryIdentifier 
		{
			get {return new String[]{"Id"};}
		}
		
		
		public static ICollection Keys 
		{
			get {return sConnector.GetKeys(ROOT_KEY);}
		}
		
		public void Clear(bool pNotify)
		{
			sConnector.Remove(this, pNotify);
		}
		
		public static bool TableExists
		{
			get { return sConnector.TableExists<UserPresentModel>(); }
		}
		
		public static void NotifyAll() 
		{
			sConnector.NotifyAll<UserPresentModel>();
		}
		
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<UserPresentModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector
		{
			get { return sConnector; }
		}
		
		public override Dictionary<string, Type> Fields
		{
			get { return sFields; }
		}
				




	
		public long Id
		{
          get { return getData<long>("Id"); } 
		  set { setData("Id", value); }
		}
		/// <summary>
		/// Collects the Id column from every stored present.
		/// </summary>
		public static List<long> GetAllId() 
		{
			return sConnector.GetAll<long>(typeof(UserPresentModel), "Id");
		}
		public int ItemType
		{
          get { return getData<int>("ItemType"); } 
		  set { setData("ItemType", value); }
		}
		public int ItemValue
		{
          get { return getData<int>("ItemValue"); } 
		  set { setData("ItemValue", value); }
		}
		public int Quantity
		{
          get { return getData<int>("Quantity"); } 
		  set { setData("Quantity", value); }
		}
		public string TextMasterName
		{
          get { return getData<string>("TextMasterName"); } 
		  set { setData("TextMasterName", value); }
		}
		public bool IsGotten
		{
          get { return getData<bool>("IsGotten"); } 
		  set { setData("IsGotten", value); }
		}
		public int ReceivedStatus
		{
          get { return getData<int>("ReceivedStatus"); } 
		  set { setData("ReceivedStatus", value); }
		}
		public string DateText
		{
          get { return getData<string>("DateText"); } 
		  set { setData("DateText", value); }
		}
		
		/// <summary>
		/// Creates the row when it is missing unless pCreateIfNotExisting is false; returns null
		/// before Initializer has run.
		/// </summary>
		public static UserPresentModel Get(long pId, bool pCreateIfNotExisting = true)
		{
			if (sConnector == null) {return null;}
			return sConnector.Get<UserPresentModel>(new object[]{pId},pCreateIfNotExisting);
		}
		
		public static UserPresentModel Create(long pId)
		{
			if (sConnector == null) {return null;}
			return sConnector.Create<UserPresentModel>(new object[]{pId});
		}
		
		public static int Count
		{
			get { return sConnector.Count<UserPresentModel>(); }
		}
		
		public static bool IsEmpty
		{
			get { return sConnector.IsEmpty<UserPresentModel>(); }
		}
		
		public static IEnumerable<UserPresentModel> Find()
		{
			IEnumerable<UserPresentModel> __list = sConnector.Find<UserPresentModel>();
			return __list;

		}
		
		public static UserPresentModel ElementAt(int pIndex, string pOrderByAttr=null, bool pAscending=true)
		{
            if (sConnector == null) { return null; }
			return sConnector.ElementAt<UserPresentModel>(pIndex,pOrderByAttr,pAscending);
		}
		
		public static int UpdateAll(string pUpdateField, object pUpdateValue,string pConditionField=null, object pConditionValue=null)
		{
			if (sConnector == null) { return 0; }
			return sConnector.UpdateAll<UserPresentModel>(pUpdateField,pUpdateValue,pConditionField,pConditionValue);
		}

		/// <summary>
		/// Starts as false, is public and static so any caller can set or clear it, and is not
		/// reset by Initializer.
		/// </summary>
		public static bool IsUpdated = false;

		/// <summary>
		/// Walks every stored Id and returns true at the first present that CanTryToReceive allows.
		/// An empty table returns false.
		/// </summary>
		public static bool CanGetAll()
		{
			List<long> ids = GetAllId();
			for (int i = 0; i < ids.Count; i++)
			{
				UserPresentModel present = Get(ids[i]);
				if (present.CanTryToReceive())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true for every status except SUCCESS, so a row that failed with, for example,
		/// NO_SPACE (4) counts as receivable again, and so does any value outside the enum.
		/// </summary>
		public bool CanTryToReceive()
		{
			if (this.ReceivedStatus == (int)PresentStatus.SUCCESS)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// True for every status other than 0 (UNRECEIVED) and 1 (SUCCESS). For example,
		/// ReceivedStatus 3 (ANIMAL_OVER_LIMIT) gives true, and so does an unknown value such as 9.
		/// </summary>
		public bool IsErrorStatus()
		{
			if (this.ReceivedStatus != (int)PresentStatus.UNRECEIVED &&
			    this.ReceivedStatus != (int)PresentStatus.SUCCESS)
			{
				return true;
			}
			return false;
		}
	}
}
