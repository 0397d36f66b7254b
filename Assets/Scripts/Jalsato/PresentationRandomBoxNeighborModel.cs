/*
 * Holds keyed presentation records for random box neighbors, keyed by a long Id, each with a type,
 * a position, a visibility flag and a colour setting. Initializer must run first: it stores the
 * connector, builds the schema and registers Id as the key. The position is stored as three
 * separate float fields, and Position joins them into a Vector3. All other properties read or
 * write by name through getData and setData, and the static members work on the whole table
 * through the shared connector.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Jalsato.Ville;

namespace Jalsato { namespace Service { namespace Eden {

public class PresentationRandomBoxNeighborModel : Model {
	private static AnimalDatabaseConnector sConnector;
	private static Dictionary<string,Type> sFields;
	public static readonly string ROOT_KEY = "Presentation.RandomBoxNeighbor";
	/// <summary>
	/// Position is not in the schema and is rebuilt from the three stored floats on each read.
	/// Setting Position = new Vector3(1, 2, 3) makes three separate setData calls, storing
	/// PositionX 1, PositionY 2 and PositionZ 3. Because Vector3 is a struct, changing a component
	/// of the returned value stores nothing.
	/// </summary>
	public Vector3 Position {
		get { return new Vector3(PositionX, PositionY, PositionZ); }
		set {
			PositionX = value.x;
			PositionY = value.y;
			PositionZ = value.z;
		}
	}
	public static void Initializer(AnimalDatabaseConnector pConnector)
	{
		sConnector = pConnector;
		var d = new Dictionary<string,Type>();
		// Id is a long here, so GetAllId returns List<long>, and Get and Create take a long key.
		d.Add("Id", typeof(long));
		d.Add("Type", typeof(int));
		d.Add("PositionX", typeof(float));
		d.Add("PositionY", typeof(float));
		d.Add("PositionZ", typeof(float));
		d.Add("Visible", typeof(bool));
		d.Add("ColorConfig", typeof(string));
		sFields = d;
		// The key name passed here has to agree with PrimaryIdentifier and with the single slot
		// Get fills.
		sConnector.RegisterModel<PresentationRandomBoxNeighborModel>(ROOT_KEY, "Id");
	}
	public override string RootIdentifier{
		get{
			return ROOT_KEY;
		}
	}
	public override string[] PrimaryIdentifier{
		get{
		// A new array on each call, so a caller that edits it affects only its own copy.
		return new string[]{"Id"};}
	}
	/// <summary>
	/// Used without a null check, as are TableExists, NotifyAll, Truncate, Count, IsEmpty and Find,
	/// so each throws NullReferenceException before Initializer runs.
	/// </summary>
	public static ICollection Keys {
		get {
			return sConnector.GetKeys(ROOT_KEY);
		}
	}
	public void Clear(bool pNotify)
	{
		sConnector.Remove(this, pNotify);
	}
	public static bool TableExists {
		get {
			return sConnector.TableExists<PresentationRandomBoxNeighborModel>();
		}
	}
	public static void NotifyAll()
	{
		sConnector.NotifyAll<PresentationRandomBoxNeighborModel>();
	}
	public static void Truncate(bool pNotify)
	{
		sConnector.Truncate<PresentationRandomBoxNeighborModel>(pNotify);
	}
	protected override DatabaseConnector DBConnector {
		get {
			return sConnector;
		}
	}
	public override Dictionary<string,Type> Fields {
		get {
			return sFields;
		}
	}
	public long Id {
		get { return getData<long>("Id"); }
		set { setData("Id",value); }
	}
	public static List<long> GetAllId() {
		return sConnector.GetAll<long>(typeof(PresentationRandomBoxNeighborModel), "Id");
	}
	public int Type {
		get { return getData<int>("Type"); }
		set { setData("Type",value); }
	}
	public float PositionX {
		get { return getData<float>("PositionX"); }
		set { setData("PositionX",value); }
	}
	public float PositionY {
		get { return getData<float>("PositionY"); }
		set { setData("PositionY",value); }
	}
	public float PositionZ {
		get { return getData<float>("PositionZ"); }
		set { setData("PositionZ",value); }
	}
	public bool Visible {
		get { return getData<bool>("Visible"); }
		set { setData("Visible",value); }
	}
	public string ColorConfig {
		get { return getData<string>("ColorConfig"); }
		set { setData("ColorConfig",value); }
	}
	/// <summary>
	/// An int argument such as Get(5) converts implicitly to long before it is boxed into the key
	/// array. Returns null when no connector is set.
	/// </summary>
	public static PresentationRandomBoxNeighborModel Get(long pId, bool pCreateIfNotExisting = true)
	{
		if(sConnector == null) {
			return null;
		}
		return sConnector.Get<PresentationRandomBoxNeighborModel>(new object[]{pId}, pCreateIfNotExisting);
	}
	public static PresentationRandomBoxNeighborModel Create(long pId)
	{
		if(sConnector == null) {
			return null;
		}
		return sConnector.Create<PresentationRandomBoxNeighborModel>(new object[]{pId});
	}
	public static int Count {
		get {
			return sConnector.Count<PresentationRandomBoxNeighborModel>();
		}
	}
	public static bool IsEmpty {
		get {
			return sConnector.IsEmpty<PresentationRandomBoxNeighborModel>();
		}
	}
	public static IEnumerable<PresentationRandomBoxNeighborModel> Find()
	{
		var ret = sConnector.Find<PresentationRandomBoxNeighborModel>();
		return ret;
	}
	/// <summary>
	/// The ordering field name is null by default and, like the index and direction, is forwarded
	/// unchanged; returns null without a connector.
	/// </summary>
	public static PresentationRandomBoxNeighborModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
	{
		if(sConnector == null) {
			return null;
		}
		return sConnector.ElementAt<PresentationRandomBoxNeighborModel>(pIndex, pOrderByAttr, pAscending);
	}
	/// <summary>
	/// pUpdateValue is passed as object, so for PositionX a float such as 1f matches the schema
	/// type, whereas a literal 1 would arrive as a boxed int. Returns 0 without a connector.
	/// </summary>
	public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField=null, object pConditionValue=null)
	{
		if(sConnector == null) {
			return 0;
		}
		return sConnector.UpdateAll<PresentationRandomBoxNeighborModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
	}
}
}}}
