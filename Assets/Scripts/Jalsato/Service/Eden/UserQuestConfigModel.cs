/*
 * Holds one config row with TutorialLimitTime in the "UserQuestConfig" table and caches it in the
 * static sInstance. Initializer clears the cache, stores the connector and registers the model
 * with no key names; the class has no PrimaryIdentifier override, and its Get and Create take no
 * id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class UserQuestConfigModel : Model {
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		/// <summary>
		/// Cleared by Initializer, so a new connector never hands back an object from the previous
		/// one.
		/// </summary>
		private static UserQuestConfigModel sInstance = null;
		
		public static readonly string ROOT_KEY = "UserQuestConfig";

		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sInstance = null;
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>() {
				{"TutorialLimitTime", typeof(int)}
			};
			// new String[1] is a one-element array whose only entry is null; it is not a list of
			// key names.
			sConnector.RegisterModel<UserQuestConfigModel>(UserQuestConfigModel.ROOT_KEY, new String[1]);
		}
		
		
		public override string RootIdentifier 
		{
			get {return "UserQuestConfig";}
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
			get { return sConnector.TableExists<UserQuestConfigModel>(); }
		}
		
		public static void NotifyAll() 
		{
			sConnector.NotifyAll<UserQuestConfigModel>();
		}
		
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<UserQuestConfigModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector
		{
			get { return sConnector; }
		}
		
		public override Dictionary<string, Type> Fields
		{
			get { return sFields; }
		}
				

		public int TutorialLimitTime
		{
          get { return getData<int>("TutorialLimitTime"); } 
		  set { setData("TutorialLimitTime", value); }
		}
		
		/// <summary>
		/// With the default true, the connector is queried only while sInstance is null, and later
		/// calls return the cached object. Passing false always queries again and replaces the
		/// cache with the result. Without a connector, whatever is already cached is returned.
		/// </summary>
		public static UserQuestConfigModel Get(bool pCreateIfNotExisting = true)
		{
			if (sConnector != null)
			{ if (sInstance == null || !pCreateIfNotExisting)
				{ sInstance = sConnector.Get<UserQuestConfigModel>(pCreateIfNotExisting);}}
			return sInstance;
		}
		
		/// <summary>
		/// Does not update sInstance, so a later Get can keep returning an object that was cached
		/// earlier.
		/// </summary>
		public static UserQuestConfigModel Create()
		{
			if (sConnector == null) {return null;}
			return sConnector.Create<UserQuestConfigModel>();
		}
	}
}
