/*
 * Keeps one record per island, keyed by a long Id, with a master id, an expansion count, a
 * two-float size and a 3D position. Each property maps to one named field read and written through
 * the base Model. Each static helper delegates to the shared sConnector, which Initializer sets
 * together with the field table before registering the class under ROOT_KEY with Id as key.
 * Position is the only member that combines fields, joining the three position floats into a
 * Vector3.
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
	public class PresentationIslandModel : Model
	{

		
		public PresentationIslandModel()
		{
		}
		


#region Constants

		public static readonly string ROOT_KEY = "Presentation.Island";
#endregion
		

		/// <summary>
		/// Null until Initializer assigns it. Keys, Clear, TableExists, NotifyAll, Truncate, Count,
		/// IsEmpty, Find and the GetAll helpers then throw a NullReferenceException, whereas Get,
		/// Create, ElementAt and UpdateAll return null or 0.
		/// </summary>
		private static AnimalDatabaseConnector sConnector = null;
		private static Dictionary<string, Type> sFields = null;

		/// <summary>
		/// Called when the model framework initializes
		/// </summary>
		public static void Initializer(AnimalDatabaseConnector pConnector)
		{
			sConnector = pConnector;

			// SizeX and SizeY are floats while ExpandNum is an int. The matching properties must
			// use the same generic types or their getData calls no longer agree with this table.
			sFields = new Dictionary<string, Type>()
			{
				{"Id", typeof(long)},
				{"MasterId", typeof(int)},
				{"ExpandNum", typeof(int)},
				{"SizeX", typeof(float)},
				{"SizeY", typeof(float)},
				{"PositionX", typeof(float)},
				{"PositionY", typeof(float)},
				{"PositionZ", typeof(float)}
			};

			// Id is the only key field, the same one PrimaryIdentifier names and the one wrapped
			// into the key array by Get and Create.
			sConnector.RegisterModel<PresentationIslandModel>(ROOT_KEY, "Id");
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
		/// Removes this island record via the connector, forwarding pNotify.
		/// </summary>
		public void Clear(bool pNotify) 
		{
			sConnector.Remove(this, pNotify);
		}

		public static bool TableExists { 
			get {
				return sConnector.TableExists<PresentationIslandModel>();
			}
		}

		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationIslandModel>();
		}

		public static void Truncate(bool pNotify)
		{
			sConnector.Truncate<PresentationIslandModel>(pNotify);
		}

		protected override DatabaseConnector DBConnector { get { return sConnector; } }
		public override Dictionary<string, Type> Fields { get { return sFields; } }

public long Id {
			get { return getData<long>("Id"); }
			set { setData("Id", value); }
		}
	
		/// <summary>
		/// Returns the Id column of every stored island, as reported by the connector for this
		/// type.
		/// </summary>
		public static List<long> GetAllId()
		{
			return sConnector.GetAll<long>(typeof(PresentationIslandModel), "Id");
		}
		
public int MasterId {
			get { return getData<int>("MasterId"); }
			set { setData("MasterId", value); }
		}
	
		/// <summary>
		/// Returns the MasterId column across all stored islands, so it may contain repeats when
		/// several islands share a master id.
		/// </summary>
		public static List<int> GetAllMasterId()
		{
			return sConnector.GetAll<int>(typeof(PresentationIslandModel), "MasterId");
		}
		
		public int ExpandNum {
			get { return getData<int>("ExpandNum"); }
			set { setData("ExpandNum", value); }
		}
	
public float SizeX {
			get { return getData<float>("SizeX"); }
			set { setData("SizeX", value); }
		}
	
public float SizeY {
			get { return getData<float>("SizeY"); }
			set { setData("SizeY", value); }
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
	/// <summary>
	/// Returns null when uninitialized. Otherwise the id becomes a one-element key array, and
	/// pCreateIfNotExisting (true unless stated) tells the connector whether to add a missing
	/// record.
	/// </summary>
	public static PresentationIslandModel Get(long pId, bool pCreateIfNotExisting = true)
		{
			if (sConnector == null) {
				return null;
			}
			
			return sConnector.Get<PresentationIslandModel>(new object[] { pId }, pCreateIfNotExisting);
		}

		/// <summary>
		/// Always uses the connector's Create path for the given id, without the lookup flag that
		/// Get passes.
		/// </summary>
		public static PresentationIslandModel Create(long pId)
		{
			if (sConnector == null) {
				return null;
			}
			
			return sConnector.Create<PresentationIslandModel>(new object[] { pId });
		}

		public static int Count { 
			get {
				return sConnector.Count<PresentationIslandModel>();
			}
		}

		public static bool IsEmpty { 
			get {
				return sConnector.IsEmpty<PresentationIslandModel>();
			}
		}

		public static IEnumerable<PresentationIslandModel> Find()
		{
			IEnumerable<PresentationIslandModel> res = sConnector.Find<PresentationIslandModel>();
			return res;
		}

		/// <summary>
		/// Returns null without a connector. Otherwise it passes the index, optional ordering
		/// attribute (null by default) and ascending flag (true by default) straight through.
		/// </summary>
		public static PresentationIslandModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
		{
			if (sConnector == null) {
				return null;
			}
			
			return sConnector.ElementAt<PresentationIslandModel>(pIndex, pOrderByAttr, pAscending);
		}

		/// <summary>
		/// Without a connector, returns 0 and changes nothing. Otherwise it forwards the update
		/// pair and the optional condition pair and returns the connector's result.
		/// </summary>
		public static int UpdateAll(string pUpdateField, System.Object pUpdateValue, string pConditionField = null, System.Object pConditionValue = null) 
		{
			if (sConnector == null) {
				return 0;
			}

			return sConnector.UpdateAll<PresentationIslandModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
		}
		/// <summary>
		/// The getter makes a new Vector3 from three getData reads. The setter writes x, y, z in
		/// that order as three separate fields, so assigning (10, 0, 5) stores PositionX 10,
		/// PositionY 0, PositionZ 5.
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
