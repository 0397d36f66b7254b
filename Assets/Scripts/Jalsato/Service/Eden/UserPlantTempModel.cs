/*
 * Keeps a snapshot copy of plant rows in a separate "UserPlantTemp" table that has the same ten
 * fields as UserPlantModel. SaveUserModel copies live rows into it. LoadUserModel copies them
 * back, refreshes the animal icon for plants on the active island, and then empties the table, so
 * a snapshot can be restored only once. The type derives from UserPlantModel but replaces its
 * statics and properties with same-named ones tied to its own connector and field map, so its own
 * Initializer has to be called separately.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// RootIdentifier, PrimaryIdentifier, DBConnector and Fields are overrides, so even a
	/// UserPlantModel reference to a temp instance reads and saves against the temp table.
	/// </summary>
	public class UserPlantTempModel : UserPlantModel {
		public static readonly string ROOT_KEY = "UserPlantTemp"; 
		/// <summary>
		/// Separate from the base class's sConnector of the same name.
		/// </summary>
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string, Type> sFields;
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;
			sFields = new Dictionary<string, Type>() {
				{"Id", typeof(long)},
				{"IslandMasterId", typeof(int)},
				{"X", typeof(int)},
				{"Y", typeof(int)},
				{"PlantMasterId", typeof(int)},
				{"BonusExp", typeof(int)},
				{"BonusLp", typeof(int)},
				{"Ptime", typeof(string)},
				{"Reduction", typeof(int)},
				{"Step", typeof(int)}
			};
			// Keyed on the same "Id" as the live table, so a snapshot row and its live row share
			// an Id.
			sConnector.RegisterModel<UserPlantTempModel>(UserPlantTempModel.ROOT_KEY, new String[]{"Id"});
		}
		
		public override string RootIdentifier 
		{
			get {return "UserPlantTemp";}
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
			get { return sConnector.TableExists<UserPlantTempModel>(); }
		}
		
		public static void NotifyAll() 
		{
			sConnector.NotifyAll<UserPlantTempModel>();
		}
		
		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<UserPlantTempModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector
		{
			get { return sConnector; }
		}
		
		/// <summary>
		/// Base Model code that asks an instance for Fields gets this map, not the base class's.
		/// </summary>
		public override Dictionary<string, Type> Fields
		{
			get { return sFields; }
		}
				




	
		public long Id
		{
          get { return getData<long>("Id"); } 
		  set { setData("Id", value); }
		}
		public static List<long> GetAllId() 
		{
			return sConnector.GetAll<long>(typeof(UserPlantTempModel), "Id");
		}
		public int IslandMasterId
		{
          get { return getData<int>("IslandMasterId"); } 
		  set { setData("IslandMasterId", value); }
		}
		public static List<int> GetAllIslandMasterId() 
		{
			return sConnector.GetAll<int>(typeof(UserPlantTempModel), "IslandMasterId");
		}
		public int X
		{
          get { return getData<int>("X"); } 
		  set { setData("X", value); }
		}
		public int Y
		{
          get { return getData<int>("Y"); } 
		  set { setData("Y", value); }
		}
		public int PlantMasterId
		{
          get { return getData<int>("PlantMasterId"); } 
		  set { setData("PlantMasterId", value); }
		}
		public static List<int> GetAllPlantMasterId() 
		{
			return sConnector.GetAll<int>(typeof(UserPlantTempModel), "PlantMasterId");
		}
		public int BonusExp
		{
          get { return getData<int>("BonusExp"); } 
		  set { setData("BonusExp", value); }
		}
		public int BonusLp
		{
          get { return getData<int>("BonusLp"); } 
		  set { setData("BonusLp", value); }
		}
		public string Ptime
		{
          get { return getData<string>("Ptime"); } 
		  set { setData("Ptime", value); }
		}
		public int Reduction
		{
          get { return getData<int>("Reduction"); } 
		  set { setData("Reduction", value); }
		}
		public int Step
		{
          get { return getData<int>("Step"); } 
		  set { setData("Step", value); }
		}
		
		public static UserPlantTempModel Get(long pId, bool pCreateIfNotExisting = true)
		{
			if (sConnector == null) {return null;}
			return sConnector.Get<UserPlantTempModel>(new object[]{pId},pCreateIfNotExisting);
		}
		
		public static UserPlantTempModel Create(long pId)
		{
			if (sConnector == null) {return null;}
			return sConnector.Create<UserPlantTempModel>(new object[]{pId});
		}
		
		public static int Count
		{
			get { return sConnector.Count<UserPlantTempModel>(); }
		}
		
		public static bool IsEmpty
		{
			get { return sConnector.IsEmpty<UserPlantTempModel>(); }
		}
		
		public static IEnumerable<UserPlantTempModel> Find()
		{
			IEnumerable<UserPlantTempModel> __list = sConnector.Find<UserPlantTempModel>();
			return __list;

		}
		
		public static UserPlantTempModel ElementAt(int pIndex, string pOrderByAttr=null, bool pAscending=true)
		{
            if (sConnector == null) { return null; }
			return sConnector.ElementAt<UserPlantTempModel>(pIndex,pOrderByAttr,pAscending);
		}
		
		public static int UpdateAll(string pUpdateField, object pUpdateValue,string pConditionField=null, object pConditionValue=null)
		{
			if (sConnector == null) { return 0; }
			return sConnector.UpdateAll<UserPlantTempModel>(pUpdateField,pUpdateValue,pConditionField,pConditionValue);
		}
		
		/// <summary>
		/// Does nothing when the live row is absent. Otherwise it gets or creates the temp row with
		/// the same Id, copies all ten fields across, and saves with false, the same argument
		/// LoadUserModel uses for a plant that is off the active island.
		/// </summary>
		public static void SaveUserModel (long id)
		{
			UserPlantModel trueModel = UserPlantModel.Get(id, false);
			if (trueModel == null) {return;}
			UserPlantTempModel tempModel = UserPlantTempModel.Get(id, true);
			tempModel.Id = trueModel.Id;
			tempModel.IslandMasterId = trueModel.IslandMasterId;
			tempModel.X = trueModel.X;
			tempModel.Y = trueModel.Y;
			tempModel.PlantMasterId = trueModel.PlantMasterId;
			tempModel.BonusExp = trueModel.BonusExp;
			tempModel.BonusLp = trueModel.BonusLp;
			tempModel.Ptime = trueModel.Ptime;
			tempModel.Reduction = trueModel.Reduction;
			tempModel.Step = trueModel.Step;
			tempModel.Save(false);
		}

		/// <summary>
		/// Does nothing when no snapshot row exists. Otherwise it gets or creates the live row, so
		/// a plant removed after the snapshot comes back, and copies all ten fields into it. For
		/// example, with a saved IslandMasterId of 3 and an active island of 3, shouldShow is true,
		/// Save(true) runs, and the icon is added if an animal is coming; with an active island of
		/// 5, Save(false) runs and no icon is added.
		/// </summary>
		public static void LoadUserModel (long id)
		{
			UserPlantTempModel tempModel = UserPlantTempModel.Get(id, false);
			if (tempModel == null) {return;}
			// Compares against the active island held by EdenUserModel; this flag controls both
			// the Save argument and the icon step.
			bool shouldShow = (tempModel.IslandMasterId == EdenUserModel.Get().ActiveIslandId) ? true : false;
			UserPlantModel trueModel = UserPlantModel.Get(id, true);
			trueModel.Id = tempModel.Id;
			trueModel.IslandMasterId = tempModel.IslandMasterId;
			trueModel.X = tempModel.X;
			trueModel.Y = tempModel.Y;
			trueModel.PlantMasterId = tempModel.PlantMasterId;
			trueModel.BonusExp = tempModel.BonusExp;
			trueModel.BonusLp = tempModel.BonusLp;
			trueModel.Ptime = tempModel.Ptime;
			trueModel.Reduction = tempModel.Reduction;
			trueModel.Step = tempModel.Step;
			trueModel.Save(shouldShow);

			// A new PlantModule is built on each call; the icon is added only when an animal is
			// coming for this Id and the plant is on the active island.
			PlantModule plantModule = new PlantModule();
			if (plantModule.IsAnimalComing(trueModel.Id) && shouldShow)
			{
				plantModule.AddAnimalIconAction(trueModel.Id);
			}

		}

		/// <summary>
		/// Snapshots every live row by Id. Temp rows whose Id no longer exists in the live table
		/// are left as they are.
		/// </summary>
		public static void SaveUserModel ()
		{
			List<long> keys = UserPlantModel.GetAllId();
			foreach (long key in keys)
			{
				SaveUserModel(key);
			}
		}

		/// <summary>
		/// Restores every snapshot row and then truncates the temp table without notification. Live
		/// rows that have no snapshot row are not touched.
		/// </summary>
		public static void LoadUserModel ()
		{
			// Inside this class, GetAllId means UserPlantTempModel's own method, so it lists
			// snapshot Ids, unlike the UserPlantModel.GetAllId call in the other overload.
			List<long> keys = GetAllId();
			foreach (long key in keys)
			{
				LoadUserModel(key);
			}
			UserPlantTempModel.Truncate(false);
		}
	}
}
