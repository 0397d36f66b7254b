/*
 * Keeps a second copy of animal rows under the "UserAnimalTemp" root, so live UserAnimalModel data
 * can be snapshotted and restored later. Initializer must run first: it stores the connector that
 * every static member and the inherited persistence use, fills the shared field schema, and
 * registers the model keyed by Id. SaveUserModel copies live animals into this table, one row per
 * id. LoadUserModel copies each stored row back into the live model, saves it, and after the bulk
 * restore empties this table. The typed properties read and write through getData and setData,
 * using the same field names registered in the schema.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// UserAnimalTempModel Model class.
	/// </summary>
	public class UserAnimalTempModel : UserAnimalModel
	{
		public static readonly string ROOT_KEY = "UserAnimalTemp";

		/// <summary>
		/// Shared by every instance and static member, and null until Initializer runs. Get,
		/// Create, ElementAt and UpdateAll check for null and return null or zero. Keys,
		/// TableExists, Count, IsEmpty, Find, NotifyAll, Truncate and the GetAll methods
		/// dereference it directly.
		/// </summary>
		private static AnimalDatabaseConnector sConnector;
		public static void Initializer(AnimalDatabaseConnector pConnector){
			sConnector = pConnector;
			// Each field name must match the string used by its property getter and setter below,
			// since each property looks its value up by that name.
			Dictionary<string, Type> fields = new Dictionary<string, Type>();
			fields.Add( "Id", typeof(long) );
			fields.Add( "IslandMasterId", typeof(int) );
			fields.Add( "X", typeof(int) );
			fields.Add( "Y", typeof(int) );
			fields.Add( "AnimalMasterId", typeof(int) );
			fields.Add( "Direction", typeof(int) );
			fields.Add( "Step", typeof(int) );
			fields.Add( "CharmMasterId", typeof(int) );
			sFields = fields;
			
			// Registers under the same root name as ROOT_KEY and RootIdentifier, with Id as the
			// only key column, matching PrimaryIdentifier.
			sConnector.RegisterModel<UserAnimalTempModel>( "UserAnimalTemp", new string[] {
				"Id"
			});
		}
		

		public override string RootIdentifier {
			get {return "UserAnimalTemp";}
		}

		
		public override string[] PrimaryIdentifier {
			get {return new string[] {"Id",};}
		}

		public static ICollection Keys {
			get {return sConnector.GetKeys(ROOT_KEY);}
		}
			
		public void Clear(bool pNotify){
			sConnector.Remove(this, pNotify);
		}
		
		public static bool TableExists{
			get{ return sConnector.TableExists<UserAnimalTempModel>();}
		}

		public static void NotifyAll(){
			sConnector.NotifyAll<UserAnimalTempModel>();
		}

		public static void Truncate(bool pNotify){
			sConnector.Truncate<UserAnimalTempModel>(pNotify);
		}
		
		protected override DatabaseConnector DBConnector {
			get {return sConnector;}
		}
		
		/// <summary>
		/// Built once by Initializer and returned by Fields for all instances, so changing it
		/// affects every model of this type.
		/// </summary>
		private static Dictionary<string, Type> sFields;
		public override Dictionary<string,Type> Fields {
			get {return sFields;}
		}
		
		
		/// <summary>
		/// Id
		/// </summary>
		public long Id {
			get { return this.getData<long>("Id");}
			set	{ setData("Id", value); }
		}

		/// <summary>
		/// Returns the Id column of all rows in this temp table, not of the live animal table;
		/// LoadUserModel() uses it to find what to restore.
		/// </summary>
		public static List<long> GetAllId(){
			return sConnector.GetAll<long>(typeof(UserAnimalTempModel), "Id");
		}
		
		/// <summary>
		/// IslandMasterId
		/// </summary>
		public int IslandMasterId {
			get { return this.getData<int>("IslandMasterId");}
			set	{ setData("IslandMasterId", value); }
		}

		public static List<int> GetAllIslandMasterId(){
			return sConnector.GetAll<int>(typeof(UserAnimalTempModel), "IslandMasterId");
		}
		
		/// <summary>
		/// X
		/// </summary>
		public int X {
			get { return this.getData<int>("X");}
			set	{ setData("X", value); }
		}
		
		/// <summary>
		/// Y
		/// </summary>
		public int Y {
			get { return this.getData<int>("Y");}
			set	{ setData("Y", value); }
		}
		
		/// <summary>
		/// AnimalMasterId
		/// </summary>
		public int AnimalMasterId {
			get { return this.getData<int>("AnimalMasterId");}
			set	{ setData("AnimalMasterId", value); }
		}

		public static List<int> GetAllAnimalMasterId(){
			return sConnector.GetAll<int>(typeof(UserAnimalTempModel), "AnimalMasterId");
		}
		
		/// <summary>
		/// Direction
		/// </summary>
		public int Direction {
			get { return this.getData<int>("Direction");}
			set	{ setData("Direction", value); }
		}
		
		/// <summary>
		/// Step
		/// </summary>
		public int Step {
			get { return this.getData<int>("Step");}
			set	{ setData("Step", value); }
		}
		
		/// <summary>
		/// CharmMasterId
		/// </summary>
		public int CharmMasterId {
			get { return this.getData<int>("CharmMasterId");}
			set	{ setData("CharmMasterId", value); }
		}

		public static List<int> GetAllCharmMasterId(){
			return sConnector.GetAll<int>(typeof(UserAnimalTempModel), "CharmMasterId");
		}
		
		
		/// <summary>
		/// Get or Create new when record not found.
		/// </summary>
		/// <returns>Created or retrieved model.</returns>
		/// <param name="pId">Id.</param>
		/// <param name="pCreateIfNotExisting">Create Empty model if not found.</param>
		public static UserAnimalTempModel Get(long pId, bool pCreateIfNotExisting=true){
			if(sConnector == null){ return null;	}
			// The id is wrapped in a one-element array, in the same order as the key columns
			// registered in Initializer.
			return sConnector.Get<UserAnimalTempModel>(new object[] {pId}, pCreateIfNotExisting);
		}
		
		/// <summary>
		/// Create new model
		/// </summary>
		/// <returns>Created model.</returns>
		/// <param name="pId">Id.</param>
		public static UserAnimalTempModel Create(long pId){
			if(sConnector == null){ return null;	}
			return sConnector.Create<UserAnimalTempModel>(new object[] {pId});
		}
		
		
		/// <summary>
		/// return row count
		/// </summary>
		/// <value>Count.</value>
		public static int Count{
			get { return sConnector.Count<UserAnimalTempModel>();}
		}
		
		/// <summary>
		/// is table empty
		/// </summary>
		/// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
		public static bool IsEmpty{
			get { return sConnector.IsEmpty<UserAnimalTempModel>();}
		}
		
		public static IEnumerable<UserAnimalTempModel> Find(){
			IEnumerable<UserAnimalTempModel> models = sConnector.Find<UserAnimalTempModel>();
			return models;
		}
		
		
		public static UserAnimalTempModel ElementAt(int pIndex, string pOrderByAttr=null, bool pAscending=true){
			if(sConnector == null){ return null;	}
			return sConnector.ElementAt<UserAnimalTempModel>(pIndex, pOrderByAttr, pAscending);
		}
		
		public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField=null, object pConditionValue=null){
			if(sConnector == null){ return 0;	}
			return sConnector.UpdateAll<UserAnimalTempModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}

		public static void SaveUserModel(long id)
		{
			// Passing false means a missing live animal yields null, so nothing is written for an
			// id with no live record.
			UserAnimalModel anim = UserAnimalModel.Get(id, false);
			if(anim == null){ return;}

			// Uses the default create flag, so a temp row is made for this id when none exists
			// yet, and an existing one is overwritten field by field.
			UserAnimalTempModel tempAnim = UserAnimalTempModel.Get(id);

			tempAnim.Id = anim.Id;
			tempAnim.IslandMasterId = anim.IslandMasterId;
			tempAnim.X = anim.X;
			tempAnim.Y = anim.Y;
			tempAnim.AnimalMasterId = anim.AnimalMasterId;
			tempAnim.Direction = anim.Direction;
			tempAnim.Step = anim.Step;
			tempAnim.CharmMasterId = anim.CharmMasterId;

			tempAnim.Save();
		}

		public static void LoadUserModel(long id)
		{
			// Only ids already present in the temp table are restored; an id that was never saved
			// returns here without touching the live model.
			UserAnimalTempModel tempAnim = UserAnimalTempModel.Get(id, false);
			if(tempAnim == null){ return;}

			// Computed before the copy by comparing the stored island id with the current user's
			// active island; the result is passed to Save below.
			bool isOwnerIsland = tempAnim.IslandMasterId == EdenUserModel.Get().ActiveIslandId ? true : false;
			// Uses the default create flag, so a live record removed since the snapshot is created
			// again and filled from the temp row.
			UserAnimalModel anim = UserAnimalModel.Get(id);
			
			anim.Id = tempAnim.Id;
			anim.IslandMasterId = tempAnim.IslandMasterId;
			anim.X = tempAnim.X;
			anim.Y = tempAnim.Y;
			anim.AnimalMasterId = tempAnim.AnimalMasterId;
			anim.Direction = tempAnim.Direction;
			anim.Step = tempAnim.Step;
			anim.CharmMasterId = tempAnim.CharmMasterId;
			
			anim.Save(isOwnerIsland);
		}

		public static void SaveUserModel()
		{
			// Driven by the live table's ids; temp rows whose id is no longer live are neither
			// updated nor removed here.
			List<long> ids = UserAnimalModel.GetAllId();
			foreach(long id in ids)
			{
				SaveUserModel(id);
			}
		}

				
		public static void LoadUserModel()
		{
			// The id list is read before the loop. Truncate(false) afterwards empties the temp
			// table without notifying, so a second call restores nothing.
			List<long> ids = GetAllId();
			foreach(long id in ids)
			{
				LoadUserModel(id);
			}
			Truncate(false);
		}

	}
}
