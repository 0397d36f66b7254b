/*
 * Stores one record per decoration, keyed by a long Id, holding a master id, a type code, a 3D
 * position, a width and height, a direction and two flags. Each property reads or writes its value
 * through the base Model's getData and setData under a string key. Each static helper forwards to
 * the shared sConnector. Initializer must run first: it stores the connector, builds the
 * field-to-type table that Fields exposes, and registers the class under ROOT_KEY with Id as its
 * key. Position packs the three float fields into a Vector3 for Unity code.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Jalsato.Ville;
using Jalsato;
using Jalsato.Service.Eden;
using UnityEngine;

namespace Jalsato.Service.Eden
{
	public class PresentationDecorationModel : Model
	{
		/// <summary>
		/// Shared by every instance and every static helper, and null until Initializer runs. Keys,
		/// Clear, TableExists, NotifyAll, Truncate, Count, IsEmpty, Find and the GetAll helpers use
		/// it without a null check, so before Initializer they throw a NullReferenceException.
		/// </summary>
		private static AnimalDatabaseConnector sConnector = null;
		/// <summary>
		/// Name-to-type table returned by Fields. Each key must match the string and generic type
		/// used by the property of the same name below, or that property reads and writes a field
		/// the table does not describe.
		/// </summary>
		private static Dictionary<string, Type> sFields = null;

		public static readonly string ROOT_KEY = "Presentation.Decoration";

		
		public PresentationDecorationModel()
		{
		}
		


		/// <summary>
		/// Called when the model framework initializes
		/// </summary>
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;

			sFields = new Dictionary<string, Type>()
			{
				{"Id", typeof(long)},
				{"Type", typeof(int)},
				{"MasterId", typeof(int)},
				{"PositionX", typeof(float)},
				{"PositionY", typeof(float)},
				{"PositionZ", typeof(float)},
				{"Width", typeof(int)},
				{"Height", typeof(int)},
				{"Direction", typeof(int)},
				{"Active", typeof(bool)},
				{"IsDragging", typeof(bool)}
			};

			// Registers Id as the single key field, the same name PrimaryIdentifier returns. This
			// is why Get and Create wrap the id in a one-element object array.
			sConnector.RegisterModel<PresentationDecorationModel>(ROOT_KEY, "Id");
		}

		
		/// <summary>
		/// The model's root key
		/// </summary>
		public override string RootIdentifier { get { return ROOT_KEY; } }
		/// <summary>
		/// The model's primary identifier
		/// </summary>
		public override string[] PrimaryIdentifier { get { return (new string[] { "Id" }); } }

		public static System.Collections.ICollection Keys { 
			get { 
				return sConnector.GetKeys(ROOT_KEY);
			}
		}

		
		/// <summary>
		/// Removes this record through the connector; pNotify is passed on unchanged.
		/// </summary>
		public void Clear(bool pNotify) 
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists { 
			get {
				return sConnector.TableExists<PresentationDecorationModel>();
			}
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationDecorationModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationDecorationModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<string, Type> Fields { get { return sFields; } }

public long Id {
			get { return getData<long>("Id"); }
			set { setData("Id", value); }
		}
	
		/// <summary>
		/// Collects the Id of every stored decoration by asking the connector for that one column
		/// of this type.
		/// </summary>
		public static List<long> GetAllId()
		{
			return sConnector.GetAll<long>(typeof(PresentationDecorationModel), "Id");
		}
		
		public int Type {
			get { return getData<int>("Type"); }
			set { setData("Type", value); }
		}
	
public int MasterId {
			get { return getData<int>("MasterId"); }
			set { setData("MasterId", value); }
		}
	
		/// <summary>
		/// Same column lookup as GetAllId, but typed as int for MasterId.
		/// </summary>
		public static List<int> GetAllMasterId()
		{
			return sConnector.GetAll<int>(typeof(PresentationDecorationModel), "MasterId");
		}
		
		public float PositionX {
			get { return getData<float>("PositionX"); }
			set { setData("PositionX", value); }
		}
	
public float PositionY {
			get { return getData<float>("PositionY"); }
			set { setData("PositionY", value); }
		}
	
public float PositionZ {
			get { return getData<float>("PositionZ"); }
			set { setData("PositionZ", value); }
		}
	
public int Width {
			get { return getData<int>("Width"); }
			set { setData("Width", value); }
		}
	
public int Height {
			get { return getData<int>("Height"); }
			set { setData("Height", value); }
		}
	
public int Direction {
			get { return getData<int>("Direction"); }
			set { setData("Direction", value); }
		}
	
public bool Active {
			get { return getData<bool>("Active"); }
			set { setData("Active", value); }
		}
	
public bool IsDragging {
			get { return getData<bool>("IsDragging"); }
			set { setData("IsDragging", value); }
		}
	/// <summary>
	/// Returns null instead of throwing when Initializer has not run. Otherwise the id goes to the
	/// connector as a one-element key array, and pCreateIfNotExisting (true by default) goes with
	/// it.
	/// </summary>
	public static PresentationDecorationModel Get(long pId, bool pCreateIfNotExisting = true)
		{
			if (sConnector == null) {
				return null;
			}
			
			return sConnector.Get<PresentationDecorationModel>(new object[] { pId }, pCreateIfNotExisting);
		}

		public static PresentationDecorationModel Create(long pId)
		{
			if (sConnector == null) {
				return null;
			}
			
			return sConnector.Create<PresentationDecorationModel>(new object[] { pId });
		}

		public static int Count { 
			get {
				return sConnector.Count<PresentationDecorationModel>();
			}
		}

		public static bool IsEmpty { 
			get {
				return sConnector.IsEmpty<PresentationDecorationModel>();
			}
		}

		public static IEnumerable<PresentationDecorationModel> Find()
		{
			IEnumerable<PresentationDecorationModel> res = sConnector.Find<PresentationDecorationModel>();
			return res;
		}

		/// <summary>
		/// Returns null when uninitialized. Otherwise pIndex, the optional order attribute (null by
		/// default) and the direction (ascending by default) go to the connector unchanged.
		/// </summary>
		public static PresentationDecorationModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if (sConnector == null) {
				return null;
			}
			
			return sConnector.ElementAt<PresentationDecorationModel>(pIndex, pOrderByAttr, pAscending);
		}

		/// <summary>
		/// Returns 0 without touching any data when the connector is missing. Otherwise it returns
		/// the connector's count; the condition pair defaults to null, and the connector decides
		/// how that is read.
		/// </summary>
		public static int UpdateAll(string pUpdateField, System.Object pUpdateValue, string pConditionField = null, System.Object pConditionValue = null) 
		{
			if (sConnector == null) {
				return 0;
			}

			return sConnector.UpdateAll<PresentationDecorationModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
		/// <summary>
		/// Reading builds a new Vector3 from three separate getData calls. Writing makes three
		/// separate setData calls in X, Y, Z order, so assigning (1, 2, 3) stores PositionX 1, then
		/// PositionY 2, then PositionZ 3 as distinct field writes.
		/// </summary>
		public Vector3 Position
		{
			get {
				return new Vector3(PositionX, PositionY, PositionZ);
			}
			set {
				PositionX = value.x;
				PositionY = value.y;
				PositionZ = value.z;
			}
		}

	}
}
