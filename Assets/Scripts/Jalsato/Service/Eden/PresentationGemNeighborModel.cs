/*
 * Keeps one record per gem neighbor, keyed by a long Id, with a type code, a 3D position and a
 * Visible flag. Properties go through the base Model's getData and setData by field name, and the
 * static helpers delegate to the shared sConnector. Initializer sets the connector and field table
 * and registers the class under ROOT_KEY with Id as key. It must run before any helper that lacks
 * a null check, or those helpers throw a NullReferenceException.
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
	public class PresentationGemNeighborModel : Model
	{
		public static readonly int MAX_MAGIC_BERRY_COLOR = 5;

		
		public PresentationGemNeighborModel()
		{
		}
		


#region Constants

		public static readonly string ROOT_KEY = "Presentation.GemNeighbor";
#endregion
		

		/// <summary>
		/// Null until Initializer runs. Get, Create, ElementAt and UpdateAll check it; the other
		/// static members and Clear use it directly.
		/// </summary>
		private static AnimalDatabaseConnector sConnector = null;
		private static Dictionary<string, Type> sFields = null;

		/// <summary>
		/// Composes a Vector3 from the three stored floats on read. On write it stores x, y and z
		/// as three separate field writes, so assigning (4, 0, -2) leaves PositionX 4, PositionY 0
		/// and PositionZ -2.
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

		/// <summary>
		/// Called when the model framework initializes
		/// </summary>
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;

			// The six entries here must stay in step with the property names and types below.
			// Visible is a bool and has no GetAll helper.
			sFields = new Dictionary<string, Type>()
			{
				{"Id", typeof(long)},
				{"Type", typeof(int)},
				{"PositionX", typeof(float)},
				{"PositionY", typeof(float)},
				{"PositionZ", typeof(float)},
				{"Visible", typeof(bool)}
			};

			// Id is the registered key field, matching PrimaryIdentifier and the one-element key
			// arrays built in Get and Create.
			sConnector.RegisterModel<PresentationGemNeighborModel>(ROOT_KEY, "Id");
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
		/// Deletes this record via the connector, passing pNotify through unchanged.
		/// </summary>
		public void Clear(bool pNotify) 
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists { 
			get {
				return sConnector.TableExists<PresentationGemNeighborModel>();
			}
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationGemNeighborModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationGemNeighborModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<string, Type> Fields { get { return sFields; } }

public long Id {
			get { return getData<long>("Id"); }
			set { setData("Id", value); }
		}
	
		/// <summary>
		/// Asks the connector for the Id column of every stored gem neighbor.
		/// </summary>
		public static List<long> GetAllId()
		{
			return sConnector.GetAll<long>(typeof(PresentationGemNeighborModel), "Id");
		}
		
		public int Type {
			get { return getData<int>("Type"); }
			set { setData("Type", value); }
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
	
public bool Visible {
			get { return getData<bool>("Visible"); }
			set { setData("Visible", value); }
		}
	/// <summary>
	/// Returns null when uninitialized. Otherwise the id is wrapped as the single key value, and by
	/// default the connector is told to create the record when it is absent.
	/// </summary>
	public static PresentationGemNeighborModel Get(long pId, bool pCreateIfNotExisting = true)
		{
			if (sConnector == null) {
				return null;
			}
			
			return sConnector.Get<PresentationGemNeighborModel>(new object[] { pId }, pCreateIfNotExisting);
		}

		/// <summary>
		/// Unlike Get, this always goes to the connector's Create path with the given id.
		/// </summary>
		public static PresentationGemNeighborModel Create(long pId)
		{
			if (sConnector == null) {
				return null;
			}
			
			return sConnector.Create<PresentationGemNeighborModel>(new object[] { pId });
		}

		public static int Count { 
			get {
				return sConnector.Count<PresentationGemNeighborModel>();
			}
		}

		public static bool IsEmpty { 
			get {
				return sConnector.IsEmpty<PresentationGemNeighborModel>();
			}
		}

		public static IEnumerable<PresentationGemNeighborModel> Find()
		{
			IEnumerable<PresentationGemNeighborModel> res = sConnector.Find<PresentationGemNeighborModel>();
			return res;
		}

		/// <summary>
		/// Returns null without a connector. Otherwise the index, optional order attribute and
		/// direction are passed through unchanged.
		/// </summary>
		public static PresentationGemNeighborModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if (sConnector == null) {
				return null;
			}
			
			return sConnector.ElementAt<PresentationGemNeighborModel>(pIndex, pOrderByAttr, pAscending);
		}

		/// <summary>
		/// Returns 0 when uninitialized. Otherwise it hands the field/value pair and the optional
		/// condition pair to the connector and returns its result.
		/// </summary>
		public static int UpdateAll(string pUpdateField, System.Object pUpdateValue, string pConditionField = null, System.Object pConditionValue = null) 
		{
			if (sConnector == null) {
				return 0;
			}

			return sConnector.UpdateAll<PresentationGemNeighborModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
	}
}
