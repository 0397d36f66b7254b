/*
 * Stores placed decorations, keyed by Int64 Id, through a static connector that Initializer sets.
 * Each row holds an island id, grid X and Y, a decoration master id and a Direction. Instances
 * read and write each value by field name through getData and setData; these names must match the
 * ones registered in sFields. GridPosition reads or writes X and Y together.
 * UserDecorationTempModel uses Get and GetAllId here to copy rows to and from its own table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class UserDecorationModel : Model
	{
		/// <summary>
		/// Assigned only by Initializer. Count, IsEmpty, Find, Keys and the GetAll methods
		/// dereference it without a null check.
		/// </summary>
		private static AnimalDatabaseConnector sConnector;
		private static Dictionary<string,Type> sFields;

		public static readonly string ROOT_KEY = "UserDecoration";

		/// <summary>
		/// Fills the field map before registering. Calling it again replaces both the connector and
		/// the map.
		/// </summary>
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
			// "Id" is the registered key and matches PrimaryIdentifier; Get and Create wrap it in
			// a one-element key array.
			sConnector.RegisterModel<UserDecorationModel>(ROOT_KEY, "Id");
		}
		public override string RootIdentifier { get { return ROOT_KEY; } }
		public override string[] PrimaryIdentifier { get { return new String[] { ("Id") }; } }
		public static ICollection Keys {get{return sConnector.GetKeys(ROOT_KEY);}}
		public void Clear(bool pNotify) { sConnector.Remove(this, pNotify); }
		public static bool TableExists { get{return sConnector.TableExists<UserDecorationModel>();} }
		public static void NotifyAll() { sConnector.NotifyAll<UserDecorationModel>(); }
		public static void Truncate(bool pNotify) { sConnector.Truncate<UserDecorationModel>(pNotify); }
		protected override DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<String, Type> Fields { get { return sFields; } }
		public Int64 Id { 
			get { return getData<Int64>("Id"); } 
			set { setData("Id", value); }
		}
		/// <summary>
		/// UserDecorationTempModel.SaveUserModel walks this list to copy every row.
		/// </summary>
		public static List<Int64> GetAllId() { return sConnector.GetAll<Int64>(typeof(UserDecorationModel), "Id"); }
		public Int32 IslandMasterId { 
			get { return getData<Int32>("IslandMasterId"); } 
			set { setData("IslandMasterId", value); }
		}
		public static List<Int32> GetAllIslandMasterId() { return sConnector.GetAll<Int32>(typeof(UserDecorationModel), "IslandMasterId"); }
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
		public static List<Int32> GetAllDecorationMasterId() { return sConnector.GetAll<Int32>(typeof(UserDecorationModel), "DecorationMasterId"); }
		public Int32 Direction { 
			get { return getData<Int32>("Direction"); } 
			set { setData("Direction", value); }
		}
		
		/// <summary>
		/// With pCreateIfNotExisting false, callers here test the result for null to detect a
		/// missing row.
		/// </summary>
		public static UserDecorationModel Get(Int64 pId, bool pCreateIfNotExisting = true) { return sConnector==null ? null : sConnector.Get<UserDecorationModel>(new object[]{pId}, pCreateIfNotExisting); }
		public static UserDecorationModel Create(Int64 pId) { return sConnector==null ? null : sConnector.Create<UserDecorationModel>(new object[]{pId}); }
		public static int Count { get { return sConnector.Count<UserDecorationModel>(); } }
		public static bool IsEmpty { get { return sConnector.IsEmpty<UserDecorationModel>(); } }
		public static IEnumerable<UserDecorationModel> Find() { 
			IEnumerable<UserDecorationModel> ret = sConnector.Find<UserDecorationModel>();
			return ret;
		}
		public static UserDecorationModel ElementAt(int pIndex, String pOrderByAttr = null, bool pAscending = true) { return sConnector==null ? null : sConnector.ElementAt<UserDecorationModel>(pIndex, pOrderByAttr, pAscending); }
		/// <summary>
		/// Returns 0 without a query when Initializer has not run; otherwise it returns the
		/// connector's result unchanged.
		/// </summary>
		public static int UpdateAll(String pUpdateField, object pUpdateValue, String pConditionField = null, object pConditionValue = null) {
			return sConnector==null ? 0 : sConnector.UpdateAll<UserDecorationModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
		/// <summary>
		/// The getter builds a new GridPosition from X and Y on each read. Changing the returned
		/// object does not update the row; assign the property instead. The setter writes X, then
		/// Y, as two separate setData calls.
		/// </summary>
		public GridPosition GridPosition
		{
			get
			{
				return new GridPosition(this.X, this.Y);
			}
			set
			{
				this.X = value.x;
				this.Y = value.y;
			}
		}

	}
}
