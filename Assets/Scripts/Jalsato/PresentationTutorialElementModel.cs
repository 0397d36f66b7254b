/*
 * Holds keyed tutorial-element presentation records, keyed by a long Id, with a frame name, a type
 * and an X/Y position. Initializer must be called first to store the connector, build the
 * five-field schema and register Id as the key. Properties read or write by name through getData
 * and setData, and the static members query, order, update or clear every record through the same
 * connector.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Jalsato.Ville;

namespace Jalsato { namespace Service { namespace Eden {

public class PresentationTutorialElementModel : Model {
	private static AnimalDatabaseConnector sConnector;
	private static Dictionary<string,Type> sFields;
	public static readonly string ROOT_KEY = "Presentation.TutorialElement";
	public static void Initializer(AnimalDatabaseConnector pConnector)
	{
		sConnector = pConnector;
		var d = new Dictionary<string,Type>();
		// Because Id is a long, GetAllId returns List<long>, and Get and Create take a long.
		d.Add("Id", typeof(long));
		d.Add("Frame", typeof(string));
		d.Add("Type", typeof(int));
		d.Add("PositionX", typeof(float));
		d.Add("PositionY", typeof(float));
		sFields = d;
		// Id is named as the key here, in line with PrimaryIdentifier and the key array built by
		// Get and Create.
		sConnector.RegisterModel<PresentationTutorialElementModel>(ROOT_KEY, "Id");
	}
	public override string RootIdentifier{
		get{
			return ROOT_KEY;
		}
	}
	public override string[] PrimaryIdentifier{
		get{
		// Returns a newly built array on each call.
		return new string[]{"Id"};}
	}
	/// <summary>
	/// sConnector is used without a null check, as in TableExists, NotifyAll, Truncate, Count,
	/// IsEmpty and Find, so these throw NullReferenceException before Initializer has run.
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
			return sConnector.TableExists<PresentationTutorialElementModel>();
		}
	}
	public static void NotifyAll()
	{
		sConnector.NotifyAll<PresentationTutorialElementModel>();
	}
	public static void Truncate(bool pNotify)
	{
		sConnector.Truncate<PresentationTutorialElementModel>(pNotify);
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
		return sConnector.GetAll<long>(typeof(PresentationTutorialElementModel), "Id");
	}
	public string Frame {
		get { return getData<string>("Frame"); }
		set { setData("Frame",value); }
	}
	public int Type {
		get { return getData<int>("Type"); }
		set { setData("Type",value); }
	}
	/// <summary>
	/// Only X and Y are stored here, and unlike the random box neighbor model there is no combined
	/// Position property.
	/// </summary>
	public float PositionX {
		get { return getData<float>("PositionX"); }
		set { setData("PositionX",value); }
	}
	public float PositionY {
		get { return getData<float>("PositionY"); }
		set { setData("PositionY",value); }
	}
	/// <summary>
	/// Boxes pId into a one-slot key array; returns null when no connector is set.
	/// </summary>
	public static PresentationTutorialElementModel Get(long pId, bool pCreateIfNotExisting = true)
	{
		if(sConnector == null) {
			return null;
		}
		return sConnector.Get<PresentationTutorialElementModel>(new object[]{pId}, pCreateIfNotExisting);
	}
	public static PresentationTutorialElementModel Create(long pId)
	{
		if(sConnector == null) {
			return null;
		}
		return sConnector.Create<PresentationTutorialElementModel>(new object[]{pId});
	}
	public static int Count {
		get {
			return sConnector.Count<PresentationTutorialElementModel>();
		}
	}
	public static bool IsEmpty {
		get {
			return sConnector.IsEmpty<PresentationTutorialElementModel>();
		}
	}
	/// <summary>
	/// Returns the connector's sequence as is.
	/// </summary>
	public static IEnumerable<PresentationTutorialElementModel> Find()
	{
		var ret = sConnector.Find<PresentationTutorialElementModel>();
		return ret;
	}
	/// <summary>
	/// The ordering field is given by name, as in ElementAt(0, "Frame"), and must match a schema
	/// entry. Returns null without a connector.
	/// </summary>
	public static PresentationTutorialElementModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
	{
		if(sConnector == null) {
			return null;
		}
		return sConnector.ElementAt<PresentationTutorialElementModel>(pIndex, pOrderByAttr, pAscending);
	}
	/// <summary>
	/// Returns the connector's result, or 0 when Initializer has not run.
	/// </summary>
	public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField=null, object pConditionValue=null)
	{
		if(sConnector == null) {
			return 0;
		}
		return sConnector.UpdateAll<PresentationTutorialElementModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
	}
}
}}}
