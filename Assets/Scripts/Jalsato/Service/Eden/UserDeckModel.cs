/*
 * Stores one deck record with five Int64 slots, where 0 marks an empty slot. Get caches the record
 * in sInstance. GetSlotIds, AddSlotId and RemoveSlotId all work on the record returned by
 * Get(true), not on the object they are called on. AddSlotId and RemoveSlotId save without
 * notifying. Initializer clears the cache, so it must run before Get.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class UserDeckModel : Model
	{
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string,Type> sFields;
		/// <summary>
		/// The cached record from Get; reset to null by Initializer so a new connector is queried
		/// again.
		/// </summary>
		private static UserDeckModel sInstance;

		public static readonly string ROOT_KEY = "UserDeck";

		public static void Initializer(AnimalDatabaseConnector pConnector) {
			sInstance = null;
			sConnector = pConnector;
			Dictionary<String, Type> lBuildingFields = new Dictionary<String, Type>();
			lBuildingFields.Add("Slot1", typeof(Int64));
			lBuildingFields.Add("Slot2", typeof(Int64));
			lBuildingFields.Add("Slot3", typeof(Int64));
			lBuildingFields.Add("Slot4", typeof(Int64));
			lBuildingFields.Add("Slot5", typeof(Int64));
			sFields = lBuildingFields;
			// The model has no named key field; the key array has one element that is null.
			sConnector.RegisterModel<UserDeckModel>(ROOT_KEY, new String[1]);
		}
		public override string RootIdentifier { get { return ROOT_KEY; } }
		public static ICollection Keys {get{return sConnector.GetKeys(ROOT_KEY);}}
		public void Clear(bool pNotify) { sConnector.Remove(this, pNotify); }
		public static bool TableExists { get{return sConnector.TableExists<UserDeckModel>();} }
		public static void NotifyAll() { sConnector.NotifyAll<UserDeckModel>(); }
		public static void Truncate(bool pNotify) { sConnector.Truncate<UserDeckModel>(pNotify); }
		protected override DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<String, Type> Fields { get { return sFields; } }
		public Int64 Slot1 { 
			get { return getData<Int64>("Slot1"); } 
			set { setData("Slot1", value); }
		}
		public Int64 Slot2 { 
			get { return getData<Int64>("Slot2"); } 
			set { setData("Slot2", value); }
		}
		public Int64 Slot3 { 
			get { return getData<Int64>("Slot3"); } 
			set { setData("Slot3", value); }
		}
		public Int64 Slot4 { 
			get { return getData<Int64>("Slot4"); } 
			set { setData("Slot4", value); }
		}
		public Int64 Slot5 { 
			get { return getData<Int64>("Slot5"); } 
			set { setData("Slot5", value); }
		}
		
		/// <summary>
		/// With true, the connector is queried only while the cache is empty. With false, it is
		/// always queried and its result, even null, replaces the cache. Without a connector, the
		/// cached value is returned.
		/// </summary>
		public static UserDeckModel Get(bool pCreateIfNotExisting = true) {
			if (sConnector != null) {
				if (sInstance == null || !pCreateIfNotExisting) {
					sInstance = sConnector.Get<UserDeckModel>(pCreateIfNotExisting);
				}
			}
			return sInstance;
		}

		/// <summary>
		/// Does not update sInstance, so Get(true) may keep returning an older cached record.
		/// </summary>
		public static UserDeckModel Create() { return sConnector==null ? null : sConnector.Create<UserDeckModel>(); }
		
		/// <summary>
		/// Collects the non-zero slots in order Slot1 to Slot5 and keeps duplicates: slots
		/// {5,0,7,0,0} give [5,7].
		/// </summary>
		public List<long> GetSlotIds () {
			List<long> lIds = new List<long> ();
			UserDeckModel model = Get (true);
			if (model.Slot1 != 0) {
				lIds.Add (model.Slot1);
			}
			if (model.Slot2 != 0) {
				lIds.Add (model.Slot2);
			}
			if (model.Slot3 != 0) {
				lIds.Add (model.Slot3);
			}
			if (model.Slot4 != 0) {
				lIds.Add (model.Slot4);
			}
			if (model.Slot5 != 0) {
				lIds.Add (model.Slot5);
			}
			return lIds;
		}
		
		/***
		* 指定されたIDを空いているSlotに登録する
		***/
		public
		void	AddSlotId (long id)
		{
			// Fills only the first empty slot: slots {5,0,7,0,0} plus 9 become {5,9,7,0,0}. With
			// all five full, the id is not stored, but Save still runs. Ids already present are
			// not checked.
			UserDeckModel model = Get (true);
			if (model.Slot1 == 0) {
				model.Slot1 = id;
			} else if (model.Slot2 == 0) {
				model.Slot2 = id;
			} else if (model.Slot3 == 0) {
				model.Slot3 = id;
			} else if (model.Slot4 == 0) {
				model.Slot4 = id;
			} else if (model.Slot5 == 0) {
				model.Slot5 = id;
			}
			model.Save (false);
		}

		/***
		* 指定されたIDのSlotを0にする
		***/
		public
		void	RemoveSlotId (long id)
		{
			
			// Clears only the first slot holding the id. If the id sits in two slots, the later
			// one remains. If no slot matches, nothing changes, but Save still runs.
			UserDeckModel model = Get (true);
			if (model.Slot1 == id) {
				model.Slot1 = 0;
			} else if (model.Slot2 == id) {
				model.Slot2 = 0;
			} else if (model.Slot3 == id) {
				model.Slot3 = 0;
			} else if (model.Slot4 == id) {
				model.Slot4 = 0;
			} else if (model.Slot5 == id) {
				model.Slot5 = 0;
			}
			model.Save (false);
		}
}
}
