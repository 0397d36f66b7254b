/*
 * Keeps a second copy of decoration rows, keyed by Id, under its own root key, with the same six
 * fields as UserDecorationModel. It uses its own static connector, set by Initializer, which must
 * run first. SaveUserModel copies live rows in without notifying. LoadUserModel copies them back,
 * notifying only for rows on the active island. The parameterless LoadUserModel then empties this
 * table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class UserDecorationTempModel : UserDecorationModel
	{
		/// <summary>
		/// Separate from the base class's connector and set only by this class's Initializer.
		/// </summary>
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string,Type> sFields;

		public static readonly string ROOT_KEY = "UserDecorationTemp";

		public static void Initializer(AnimalDatabaseConnector pConnector) {
			sConnector = pConnector;
			Dictionary<String, Type> lBuildingFields = new Dictionary<String, Type>();
			lBuildingFields.Add("Id", typeof(Int64));
			lBuildingFields.Add("IslandMasterId", typeof(Int32));
			lBuildingFields.Add("X", typeof(Int32));
			lBuildingFields.Add("Y", typeof(Int32));
			lBuildingFields.Add("DecorationMasterId", typeof(Int32));
			lBuildingFields.Add("Direction", typeof(Int32));
			sFields = lBuildingFields;
			// Registers under its own root key, so temp rows never mix with live rows that share
			// an Id.
			sConnector.RegisterModel<UserDecorationTempModel>(ROOT_KEY, "Id");
		}
		public override string RootIdentifier { get { return ROOT_KEY; } }
		public override string[] PrimaryIdentifier { get { return new String[] { ("Id") }; } }
		public static ICollection Keys {get{return sConnector.GetKeys(ROOT_KEY);}}
		public void Clear(bool pNotify) { sConnector.Remove(this, pNotify); }
		public static bool TableExists { get{return sConnector.TableExists<UserDecorationTempModel>();} }
		public static void NotifyAll() { sConnector.NotifyAll<UserDecorationTempModel>(); }
		public static void Truncate(bool pNotify) { sConnector.Truncate<UserDecorationTempModel>(pNotify); }
		protected override DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<String, Type> Fields { get { return sFields; } }
		public Int64 Id { 
			get { return getData<Int64>("Id"); } 
			set { setData("Id", value); }
		}
		public static List<Int64> GetAllId() { return sConnector.GetAll<Int64>(typeof(UserDecorationTempModel), "Id"); }
		public Int32 IslandMasterId { 
			get { return getData<Int32>("IslandMasterId"); } 
			set { setData("IslandMasterId", value); }
		}
		public static List<Int32> GetAllIslandMasterId() { return sConnector.GetAll<Int32>(typeof(UserDecorationTempModel), "IslandMasterId"); }
		public Int32 X { 
			get { return getData<Int32>("X"); } 
			set { setData("X", value); }
		}
		public Int32 Y { 
			get { return getData<Int32>("Y"); } 
			set { setData("Y", value); }
		}
		public Int32 DecorationMasterId { 
			get { return getData<Int32>("DecorationMasterId"); } 
			set { setData("DecorationMasterId", value); }
		}
		public static List<Int32> GetAllDecorationMasterId() { return sConnector.GetAll<Int32>(typeof(UserDecorationTempModel), "DecorationMasterId"); }
		public Int32 Direction { 
			get { return getData<Int32>("Direction"); } 
			set { setData("Direction", value); }
		}
		
		/// <summary>
		/// Returns null without a connector; the copy methods treat null as a missing row.
		/// </summary>
		public static UserDecorationTempModel Get(Int64 pId, bool pCreateIfNotExisting = true) { return sConnector==null ? null : sConnector.Get<UserDecorationTempModel>(new object[]{pId}, pCreateIfNotExisting); }
		public static UserDecorationTempModel Create(Int64 pId) { return sConnector==null ? null : sConnector.Create<UserDecorationTempModel>(new object[]{pId}); }
		public static int Count { get { return sConnector.Count<UserDecorationTempModel>(); } }
		public static bool IsEmpty { get { return sConnector.IsEmpty<UserDecorationTempModel>(); } }
		public static IEnumerable<UserDecorationTempModel> Find() { 
			IEnumerable<UserDecorationTempModel> ret = sConnector.Find<UserDecorationTempModel>();
			return ret;
		}
		public static UserDecorationTempModel ElementAt(int pIndex, String pOrderByAttr = null, bool pAscending = true) { return sConnector==null ? null : sConnector.ElementAt<UserDecorationTempModel>(pIndex, pOrderByAttr, pAscending); }
		public static int UpdateAll(String pUpdateField, object pUpdateValue, String pConditionField = null, object pConditionValue = null) {
			return sConnector==null ? 0 : sConnector.UpdateAll<UserDecorationTempModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}

		/// <summary>
		/// Copies one live decoration row here. It returns early if the live row is absent, and it
		/// reuses or creates the temp row with the same Id.
		/// </summary>
		public static void SaveUserModel (long id)
		{
			UserDecorationModel lTarget = UserDecorationModel.Get ((Int64)id, false);
			if (lTarget == null) {
				return;
			}
			UserDecorationTempModel lNewTarget = Get ((Int64)id, true);
			lNewTarget.Id = lTarget.Id;
			lNewTarget.IslandMasterId = lTarget.IslandMasterId;
			lNewTarget.X = lTarget.X;
			lNewTarget.Y = lTarget.Y;
			lNewTarget.DecorationMasterId = lTarget.DecorationMasterId;
			lNewTarget.Direction = lTarget.Direction;

			// Saves with false, so the copy raises no notifications.
			lNewTarget.Save (false);//set
		}

		public static void LoadUserModel (long id)
		{
			UserDecorationTempModel lTarget = Get ((Int64)id, false);
			if (lTarget == null) {
				return;
			}
			// Compares the row's island with the user's active island; Get(true) may create the
			// user record.
			bool lIsActive = (lTarget.IslandMasterId == EdenUserModel.Get (true).ActiveIslandId ? true : false);
			UserDecorationModel lNewTarget = UserDecorationModel.Get ((Int64)id, true);

			//set
			lNewTarget.Id = lTarget.Id;
			lNewTarget.IslandMasterId = lTarget.IslandMasterId;
			lNewTarget.X = lTarget.X;
			lNewTarget.Y = lTarget.Y;
			lNewTarget.DecorationMasterId = lTarget.DecorationMasterId;
			lNewTarget.Direction = lTarget.Direction;
			// Notifies only for rows on the active island; other rows are stored silently.
			lNewTarget.Save (lIsActive);
		}

		/// <summary>
		/// Copies every live row. Temp rows with no matching live Id are kept: with live ids {4}
		/// and temp ids {8}, temp ends with {4,8}.
		/// </summary>
		public static void SaveUserModel ()
		{
			List<long> ids = UserDecorationModel.GetAllId ();
			foreach (long id in ids) {
				SaveUserModel (id);
			}
		}

		/// <summary>
		/// Restores every temp row into the live table. Live rows with no temp copy stay unchanged.
		/// </summary>
		public static void LoadUserModel ()
		{
			List<long> ids = GetAllId ();
			foreach (long id in ids) {
				LoadUserModel (id);
			}
			// Runs only after every row is copied back, and empties the temp table without
			// notifications.
			Truncate (false);
		}
}
}
