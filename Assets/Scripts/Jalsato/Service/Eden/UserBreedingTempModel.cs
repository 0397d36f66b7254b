/*
 * Keeps a second copy of breeding rows, keyed by Id, under its own root key. It uses a static
 * connector that Initializer sets. SaveUserModel copies rows from UserBreedingModel into this
 * table without notifying. LoadUserModel copies them back, notifies only for rows on the active
 * island, and queues an animal icon for those rows. The parameterless LoadUserModel then empties
 * this table. Initializer must run first: Get, Create, ElementAt and UpdateAll return null or 0
 * without it, and the other static members dereference the connector directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class UserBreedingTempModel : UserBreedingModel
	{
		/// <summary>
		/// Set only by Initializer and shared by every instance and static member of this class.
		/// </summary>
		private static AnimalDatabaseConnector sConnector;
		/// <summary>
		/// Maps each stored field name to its CLR type; the property accessors below read and write
		/// values by these exact names.
		/// </summary>
		private static Dictionary<string,Type> sFields;

		public static readonly string ROOT_KEY = "UserBreedingTemp";

		public static void Initializer(AnimalDatabaseConnector pConnector) {
			sConnector = pConnector;
			Dictionary<String, Type> lBuildingFields = new Dictionary<String, Type>();
			lBuildingFields.Add("Id", typeof(Int64));
			lBuildingFields.Add("IslandMasterId", typeof(Int32));
			lBuildingFields.Add("X", typeof(Int32));
			lBuildingFields.Add("Y", typeof(Int32));
			lBuildingFields.Add("BreedingMasterId", typeof(Int32));
			lBuildingFields.Add("Ptime", typeof(String));
			lBuildingFields.Add("Reduction", typeof(Int32));
			lBuildingFields.Add("Step", typeof(Int32));
			sFields = lBuildingFields;
			// Registers after sFields is filled, with "Id" as the key; this matches
			// PrimaryIdentifier.
			sConnector.RegisterModel<UserBreedingTempModel>(ROOT_KEY, "Id");
		}
		public override string RootIdentifier { get { return ROOT_KEY; } }
		/// <summary>
		/// Returns a new array on each call, so callers may change it freely.
		/// </summary>
		public override string[] PrimaryIdentifier { get { return new String[] { ("Id") }; } }
		public static ICollection Keys {get{return sConnector.GetKeys(ROOT_KEY);}}
		public void Clear(bool pNotify) { sConnector.Remove(this, pNotify); }
		public static bool TableExists { get{return sConnector.TableExists<UserBreedingTempModel>();} }
		public static void NotifyAll() { sConnector.NotifyAll<UserBreedingTempModel>(); }
		public static void Truncate(bool pNotify) { sConnector.Truncate<UserBreedingTempModel>(pNotify); }
		protected override DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<String, Type> Fields { get { return sFields; } }
		public Int64 Id { 
			get { return getData<Int64>("Id"); } 
			set { setData("Id", value); }
		}
		public static List<Int64> GetAllId() { return sConnector.GetAll<Int64>(typeof(UserBreedingTempModel), "Id"); }
		public Int32 IslandMasterId { 
			get { return getData<Int32>("IslandMasterId"); } 
			set { setData("IslandMasterId", value); }
		}
		public static List<Int32> GetAllIslandMasterId() { return sConnector.GetAll<Int32>(typeof(UserBreedingTempModel), "IslandMasterId"); }
		public Int32 X { 
			get { return getData<Int32>("X"); } 
			set { setData("X", value); }
		}
		public Int32 Y { 
			get { return getData<Int32>("Y"); } 
			set { setData("Y", value); }
		}
		public Int32 BreedingMasterId { 
			get { return getData<Int32>("BreedingMasterId"); } 
			set { setData("BreedingMasterId", value); }
		}
		public static List<Int32> GetAllBreedingMasterId() { return sConnector.GetAll<Int32>(typeof(UserBreedingTempModel), "BreedingMasterId"); }
		public String Ptime { 
			get { return getData<String>("Ptime"); } 
			set { setData("Ptime", value); }
		}
		public Int32 Reduction { 
			get { return getData<Int32>("Reduction"); } 
			set { setData("Reduction", value); }
		}
		public Int32 Step { 
			get { return getData<Int32>("Step"); } 
			set { setData("Step", value); }
		}
		
		/// <summary>
		/// SaveUserModel and LoadUserModel pass false here and treat a null result as a missing
		/// row.
		/// </summary>
		public static UserBreedingTempModel Get(Int64 pId, bool pCreateIfNotExisting = true) { return sConnector==null ? null : sConnector.Get<UserBreedingTempModel>(new object[]{pId}, pCreateIfNotExisting); }
		public static UserBreedingTempModel Create(Int64 pId) { return sConnector==null ? null : sConnector.Create<UserBreedingTempModel>(new object[]{pId}); }
		public static int Count { get { return sConnector.Count<UserBreedingTempModel>(); } }
		public static bool IsEmpty { get { return sConnector.IsEmpty<UserBreedingTempModel>(); } }
		public static IEnumerable<UserBreedingTempModel> Find() { 
			IEnumerable<UserBreedingTempModel> ret = sConnector.Find<UserBreedingTempModel>();
			return ret;
		}
		public static UserBreedingTempModel ElementAt(int pIndex, String pOrderByAttr = null, bool pAscending = true) { return sConnector==null ? null : sConnector.ElementAt<UserBreedingTempModel>(pIndex, pOrderByAttr, pAscending); }
		/// <summary>
		/// Returns 0 without calling the connector when Initializer has not run.
		/// </summary>
		public static int UpdateAll(String pUpdateField, object pUpdateValue, String pConditionField = null, object pConditionValue = null) {
			return sConnector==null ? 0 : sConnector.UpdateAll<UserBreedingTempModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
		
		/// <summary>
		/// Copies one live breeding row into this table. It does nothing if the live row is absent,
		/// and it reuses or creates the temp row with the same Id. Save(false) stores the copy
		/// without notifications.
		/// </summary>
		public static void SaveUserModel (long id)
		{
			UserBreedingModel lTarget = UserBreedingModel.Get ((Int64)id, false);
			if (lTarget == null) {
				return;
			}
			UserBreedingTempModel lNewTarget = Get ((Int64)id, true);

			lNewTarget.Id = lTarget.Id;
			lNewTarget.IslandMasterId = lTarget.IslandMasterId;
			lNewTarget.X = lTarget.X;
			lNewTarget.Y = lTarget.Y;
			lNewTarget.BreedingMasterId = lTarget.BreedingMasterId;
			lNewTarget.Ptime = lTarget.Ptime;
			lNewTarget.Reduction = lTarget.Reduction;
			lNewTarget.Step = lTarget.Step;
			
			//set
			lNewTarget.Save (false);
		}

		public static void LoadUserModel (long id)
		{
			UserBreedingTempModel lTarget = Get ((Int64)id, false);
			if (lTarget == null) {
				return;
			}
			// A row counts as active when its island is the user's active island; Get(true) may
			// create the user record.
			bool lIsActive = (lTarget.IslandMasterId == EdenUserModel.Get (true).ActiveIslandId ? true : false);
			UserBreedingModel lNewTarget = UserBreedingModel.Get ((Int64)id, true);

			//set
			lNewTarget.Id = lTarget.Id;
			lNewTarget.IslandMasterId = lTarget.IslandMasterId;
			lNewTarget.X = lTarget.X;
			lNewTarget.Y = lTarget.Y;
			lNewTarget.BreedingMasterId = lTarget.BreedingMasterId;
			lNewTarget.Ptime = lTarget.Ptime;
			lNewTarget.Reduction = lTarget.Reduction;
			lNewTarget.Step = lTarget.Step;
			
			// Only rows on the active island are saved with notification; rows on other islands
			// are stored silently.
			lNewTarget.Save (lIsActive);

			//ソートの為追加
			if (lIsActive) {
				// Runs after Save, so the icon action sees the stored row. It runs only for the
				// active island.
				new AnimalBreedingModule ().CheckAndAddAnimalIconAction (lNewTarget.Id);
			}
		}

		/// <summary>
		/// Copies every live row. Temp rows whose Id has no live row are kept: with live ids {1,2}
		/// and temp ids {3}, temp ends with {1,2,3}.
		/// </summary>
		public static  void	SaveUserModel ()
		{
			List<long> ids = UserBreedingModel.GetAllId ();
			foreach (long id in ids) {
				SaveUserModel (id);
			}
		}

		/// <summary>
		/// Copies every temp row back into the live table. Live rows with no temp copy stay
		/// unchanged.
		/// </summary>
		public static void LoadUserModel ()
		{
			List<long> ids = GetAllId ();
			foreach (long id in ids) {
				LoadUserModel (id);
			}
			// Runs after the loop, whose id list was taken first. This leaves the temp table empty
			// without notifications.
			Truncate (false);

		}
	}
}
