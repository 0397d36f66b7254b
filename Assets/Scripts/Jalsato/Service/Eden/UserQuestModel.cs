/*
 * Stores one progress row per quest in the "UserQuest" table, keyed by QuestMasterId, with
 * progress, clear and incentive values held as ints and a creation time held as a string. It uses
 * the same connector pattern as the other models, with Initializer required before use.
 * GetCreatedTime turns the stored Ctime text into a DateTime and falls back to tick 0 when the
 * text does not parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class UserQuestModel : Model {
		public static readonly string ROOT_KEY = "UserQuest"; 
		/// <summary>
		/// IsClear is an int, not a bool; this constant gives the int value 1 a name.
		/// </summary>
		public const int CLEARED = 1;

		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>() {
				{"QuestMasterId", typeof(int)},
				{"Progress", typeof(int)},
				{"IsClear", typeof(int)},
				{"ReceiveIncentive", typeof(int)},
				{"Ctime", typeof(string)}
			};
			// The key is QuestMasterId, so Get and Create look rows up by the quest master id, not
			// by a separate row id.
			sConnector.RegisterModel<UserQuestModel>(UserQuestModel.ROOT_KEY, new String[]{"QuestMasterId"});
		}
		
		public override string RootIdentifier 
		{
			get {return "UserQuest";}
		}
		
		public override string[] PrimaryIdentifier 
		{
			get {return new String[]{"QuestMasterId"};}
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
			get { return sConnector.TableExists<UserQuestModel>(); }
		}
		
		public static void NotifyAll() 
		{
			sConnector.NotifyAll<UserQuestModel>();
		}
		
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<UserQuestModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector
		{
			get { return sConnector; }
		}
		
		public override Dictionary<string, Type> Fields
		{
			get { return sFields; }
		}
				




	
		public int QuestMasterId
		{
          get { return getData<int>("QuestMasterId"); } 
		  set { setData("QuestMasterId", value); }
		}
		/// <summary>
		/// Collects the QuestMasterId of every stored quest row.
		/// </summary>
		public static List<int> GetAllQuestMasterId() 
		{
			return sConnector.GetAll<int>(typeof(UserQuestModel), "QuestMasterId");
		}
		public int Progress
		{
          get { return getData<int>("Progress"); } 
		  set { setData("Progress", value); }
		}
		public int IsClear
		{
          get { return getData<int>("IsClear"); } 
		  set { setData("IsClear", value); }
		}
		public int ReceiveIncentive
		{
          get { return getData<int>("ReceiveIncentive"); } 
		  set { setData("ReceiveIncentive", value); }
		}
		public string Ctime
		{
          get { return getData<string>("Ctime"); } 
		  set { setData("Ctime", value); }
		}
		
		/// <summary>
		/// Creates the row when it is missing unless pCreateIfNotExisting is false; returns null
		/// before Initializer has run.
		/// </summary>
		public static UserQuestModel Get(int pQuestMasterId, bool pCreateIfNotExisting = true)
		{
			if (sConnector == null) {return null;}
			return sConnector.Get<UserQuestModel>(new object[]{pQuestMasterId},pCreateIfNotExisting);
		}
		
		public static UserQuestModel Create(int pQuestMasterId)
		{
			if (sConnector == null) {return null;}
			return sConnector.Create<UserQuestModel>(new object[]{pQuestMasterId});
		}
		
		public static int Count
		{
			get { return sConnector.Count<UserQuestModel>(); }
		}
		
		public static bool IsEmpty
		{
			get { return sConnector.IsEmpty<UserQuestModel>(); }
		}
		
		public static IEnumerable<UserQuestModel> Find()
		{
			IEnumerable<UserQuestModel> __list = sConnector.Find<UserQuestModel>();
			return __list;

		}
		
		public static UserQuestModel ElementAt(int pIndex, string pOrderByAttr=null, bool pAscending=true)
		{
            if (sConnector == null) { return null; }
			return sConnector.ElementAt<UserQuestModel>(pIndex,pOrderByAttr,pAscending);
		}
		
		public static int UpdateAll(string pUpdateField, object pUpdateValue,string pConditionField=null, object pConditionValue=null)
		{
			if (sConnector == null) { return 0; }
			return sConnector.UpdateAll<UserQuestModel>(pUpdateField,pUpdateValue,pConditionField,pConditionValue);
		}

		/// <summary>
		/// Every '-' is replaced with '/' first, so text in the form yyyy-MM-dd HH:mm:ss and text
		/// already in the form yyyy/MM/dd HH:mm:ss both parse. Seconds are required, and hours are
		/// on a 24-hour clock.
		/// </summary>
		public DateTime GetCreatedTime ()
		{
			try
			{
				string dateString = this.Ctime.Replace("-", "/");
				// The invariant culture makes '/' and ':' match literally, whatever the device's
				// regional settings.
				DateTime createdTime = DateTime.ParseExact(dateString, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
				return createdTime;
			}
			catch (FormatException)
			{
				// new DateTime(0) is tick zero, the same value as DateTime.MinValue. Only
				// FormatException is caught; other exceptions still propagate.
				return new DateTime (0);
			}
		}
	}
}
