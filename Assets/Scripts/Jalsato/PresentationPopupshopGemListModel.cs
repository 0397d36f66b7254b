/*
 * Holds keyed presentation records for gem shop list entries, with every value stored in a shared
 * AnimalDatabaseConnector rather than in instance fields. Initializer must run first: it keeps the
 * connector, builds the schema that maps field names to types, and registers the model under
 * ROOT_KEY with Id as its key. Each property reads or writes its value by name through getData and
 * setData, so the schema names, the property bodies and any field name given to UpdateAll or
 * ElementAt must match exactly. The static members then query or change the whole table through
 * that same connector.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Jalsato.Ville;

namespace Jalsato { namespace Service { namespace Eden {

public class PresentationPopupshopGemListModel : Model {
	private static AnimalDatabaseConnector sConnector;
	/// <summary>
	/// Schema shared by every instance; Fields returns this same dictionary object rather than a
	/// copy, so a change made through one instance is seen by all of them.
	/// </summary>
	private static Dictionary<string,Type> sFields;
	public static readonly string ROOT_KEY = "Presentation.PopupshopGemList";
	public static void Initializer(AnimalDatabaseConnector pConnector)
	{
		sConnector = pConnector;
		var d = new Dictionary<string,Type>();
		d.Add("Id", typeof(int));
		d.Add("ShopMasterId", typeof(int));
		d.Add("Name", typeof(string));
		d.Add("Price", typeof(DigitNum));
		d.Add("Quantity", typeof(string));
		d.Add("SaleIcon", typeof(bool));
		d.Add("ThumbnailImage", typeof(UIEdenImageData));
		d.Add("Profitable", typeof(string));
		d.Add("Discount", typeof(DigitNum));
		d.Add("SalePrice", typeof(DigitNum));
		sFields = d;
		// The key name registered here matches PrimaryIdentifier and the one-slot key array that
		// Get and Create build from pId.
		sConnector.RegisterModel<PresentationPopupshopGemListModel>(ROOT_KEY, "Id");
	}
	public override string RootIdentifier{
		get{
			return ROOT_KEY;
		}
	}
	public override string[] PrimaryIdentifier{
		get{
		// A new array is built on each call, so a caller that changes it leaves the key seen by
		// other callers as it was.
		return new string[]{"Id"};}
	}
	/// <summary>
	/// Keys, TableExists, NotifyAll, Truncate, Count, IsEmpty and Find use sConnector with no null
	/// check, so calling them before Initializer throws NullReferenceException. Get, Create and
	/// ElementAt return null in that case, and UpdateAll returns 0.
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
			return sConnector.TableExists<PresentationPopupshopGemListModel>();
		}
	}
	public static void NotifyAll()
	{
		sConnector.NotifyAll<PresentationPopupshopGemListModel>();
	}
	public static void Truncate(bool pNotify)
	{
		sConnector.Truncate<PresentationPopupshopGemListModel>(pNotify);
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
	public int Id {
		get { return getData<int>("Id"); }
		set { setData("Id",value); }
	}
	public static List<int> GetAllId() {
		return sConnector.GetAll<int>(typeof(PresentationPopupshopGemListModel), "Id");
	}
	public int ShopMasterId {
		get { return getData<int>("ShopMasterId"); }
		set { setData("ShopMasterId",value); }
	}
	public static List<int> GetAllShopMasterId() {
		return sConnector.GetAll<int>(typeof(PresentationPopupshopGemListModel), "ShopMasterId");
	}
	public string Name {
		get { return getData<string>("Name"); }
		set { setData("Name",value); }
	}
	/// <summary>
	/// Price, Discount and SalePrice are DigitNum here, unlike the int Price of the LP list model;
	/// the type argument given to getData matches the schema entry of the same name.
	/// </summary>
	public DigitNum Price {
		get { return getData<DigitNum>("Price"); }
		set { setData("Price",value); }
	}
	public string Quantity {
		get { return getData<string>("Quantity"); }
		set { setData("Quantity",value); }
	}
	public bool SaleIcon {
		get { return getData<bool>("SaleIcon"); }
		set { setData("SaleIcon",value); }
	}
	public UIEdenImageData ThumbnailImage {
		get { return getData<UIEdenImageData>("ThumbnailImage"); }
		set { setData("ThumbnailImage",value); }
	}
	public string Profitable {
		get { return getData<string>("Profitable"); }
		set { setData("Profitable",value); }
	}
	public DigitNum Discount {
		get { return getData<DigitNum>("Discount"); }
		set { setData("Discount",value); }
	}
	public DigitNum SalePrice {
		get { return getData<DigitNum>("SalePrice"); }
		set { setData("SalePrice",value); }
	}
	/// <summary>
	/// The id is wrapped in a one-element object array, one slot for the single registered key
	/// field. The flag is passed on unchanged, so the connector decides what a missing id yields.
	/// </summary>
	public static PresentationPopupshopGemListModel Get(int pId, bool pCreateIfNotExisting = true)
	{
		if(sConnector == null) {
			return null;
		}
		return sConnector.Get<PresentationPopupshopGemListModel>(new object[]{pId}, pCreateIfNotExisting);
	}
	public static PresentationPopupshopGemListModel Create(int pId)
	{
		if(sConnector == null) {
			return null;
		}
		return sConnector.Create<PresentationPopupshopGemListModel>(new object[]{pId});
	}
	public static int Count {
		get {
			return sConnector.Count<PresentationPopupshopGemListModel>();
		}
	}
	public static bool IsEmpty {
		get {
			return sConnector.IsEmpty<PresentationPopupshopGemListModel>();
		}
	}
	public static IEnumerable<PresentationPopupshopGemListModel> Find()
	{
		var ret = sConnector.Find<PresentationPopupshopGemListModel>();
		return ret;
	}
	/// <summary>
	/// Forwards the index, an optional ordering field name (null by default) and the direction to
	/// the connector; returns null when Initializer has not run.
	/// </summary>
	public static PresentationPopupshopGemListModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
	{
		if(sConnector == null) {
			return null;
		}
		return sConnector.ElementAt<PresentationPopupshopGemListModel>(pIndex, pOrderByAttr, pAscending);
	}
	/// <summary>
	/// With no condition field and value, both are forwarded as null. The result is the connector's
	/// return value, or 0 when no connector is set.
	/// </summary>
	public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField=null, object pConditionValue=null)
	{
		if(sConnector == null) {
			return 0;
		}
		return sConnector.UpdateAll<PresentationPopupshopGemListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
	}
}
}}}
