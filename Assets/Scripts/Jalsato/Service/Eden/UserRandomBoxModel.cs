/*
 * Stores random-box item rows in the "UserRandomBox" table. Each row has item type, value,
 * quantity, text key, gotten and deletable flags, receive status, date text and CTime. It uses the
 * same connector pattern as the other models, with Initializer required before use. Registration
 * and PrimaryIdentifier both use UserId as the key, while Id is an ordinary stored column, so Get
 * and Create take a user id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class UserRandomBoxModel : Model {
		public static readonly string ROOT_KEY = "UserRandomBox";

		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>() {
				{"UserId", typeof(long)},
				{"Id", typeof(long)},
				{"ItemType", typeof(int)},
				{"ItemValue", typeof(int)},
				{"Quantity", typeof(int)},
				{"TextMasterName", typeof(string)},
				{"IsGotten", typeof(bool)},
				{"IsDeletable", typeof(int)},
				{"ReceivedStatus", typeof(int)},
				{"DateText", typeof(string)},
				{"CTime", typeof(string)}
			};
			// Keyed on "UserId", not "Id", so lookups go by UserId.
			sConnector.RegisterModel<UserRandomBoxModel>(UserRandomBoxModel.ROOT_KEY, new String[]{"UserId"});
		}
		
		public override string RootIdentifier 
		{
			get {return "UserRandomBox";}
		}
		
		public override string[] PrimaryIdentifier 
		{
			get {return new String[]{"UserId"};}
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
			get { return sConnector.TableExists<UserRandomBoxModel>(); }
		}
		
		public static void NotifyAll() 
		{
			sConnector.NotifyAll<UserRandomBoxModel>();
		}
		
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<UserRandomBoxModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector
		{
			get { return sConnector; }
		}
		
		public override Dictionary<string, Type> Fields
		{
			get { return sFields; }
		}
				




	
		public long UserId
		{
          get { return getData<long>("UserId"); } 
		  set { setData("UserId", value); }
		}
		/// <summary>
		/// Collects the key column, UserId, from every row.
		/// </summary>
		public static List<long> GetAllUserId() 
		{
			return sConnector.GetAll<long>(typeof(UserRandomBoxModel), "UserId");
		}
		public long Id
		{
          get { return getData<long>("Id"); } 
		  set { setData("Id", value); }
		}
		/// <summary>
		/// Id is not the key here; this just collects that column from every row.
		/// </summary>
		public static List<long> GetAllId() 
		{
			return sConnector.GetAll<long>(typeof(UserRandomBoxModel), "Id");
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
		/// <summary>
		/// IsGotten is stored as a bool, while IsDeletable below is an int.
		/// </summary>
		public bool IsGotten
		{
          get { return getData<bool>("IsGotten"); } 
		  set { setData("IsGotten", value); }
		}
		public int IsDeletable
		{
          get { return getData<int>("IsDeletable"); } 
		  set { setData("IsDeletable", value); }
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
		/// Spelled "CTime", unlike UserQuestModel's "Ctime"; it must match its sFields key exactly.
		/// </summary>
		public string CTime
		{
          get { return getData<string>("CTime"); } 
		  set { setData("CTime", value); }
		}
		
		/// <summary>
		/// The argument is the UserId key, not the Id column. The row is created when missing
		/// unless pCreateIfNotExisting is false, and null is returned before Initializer has run.
		/// </summary>
		public static UserRandomBoxModel Get(long pUserId, bool pCreateIfNotExisting = true)
		{
			if (sConnector == null) {return null;}
			return sConnector.Get<UserRandomBoxModel>(new object[]{pUserId},pCreateIfNotExisting);
		}
		
		/// <summary>
		/// Creates a row with the given UserId as its key; returns null before Initializer has run.
		/// </summary>
		public static UserRandomBoxModel Create(long pUserId)
		{
			if (sConnector == null) {return null;}
			return sConnector.Create<UserRandomBoxModel>(new object[]{pUserId});
		}
		
		public static int Count
		{
			get { return sConnector.Count<UserRandomBoxModel>(); }
		}
		
		public static bool IsEmpty
		{
			get { return sConnector.IsEmpty<UserRandomBoxModel>(); }
		}
		
		public static IEnumerable<UserRandomBoxModel> Find()
		{
			IEnumerable<UserRandomBoxModel> __list = sConnector.Find<UserRandomBoxModel>();
			return __list;

		}
		
		/// <summary>
		/// Picks a row by position after ordering on pOrderByAttr, ascending by default; returns
		/// null without a connector.
		/// </summary>
		public static UserRandomBoxModel ElementAt(int pIndex, string pOrderByAttr=null, bool pAscending=true)
		{
            if (sConnector == null) { return null; }
			return sConnector.ElementAt<UserRandomBoxModel>(pIndex,pOrderByAttr,pAscending);
		}
		
		/// <summary>
		/// Passes the field, value and optional condition pair straight to the connector and
		/// returns its result, or 0 when there is no connector.
		/// </summary>
		public static int UpdateAll(string pUpdateField, object pUpdateValue,string pConditionField=null, object pConditionValue=null)
		{
			if (sConnector == null) { return 0; }
			return sConnector.UpdateAll<UserRandomBoxModel>(pUpdateField,pUpdateValue,pConditionField,pConditionValue);
		}
	}
}
