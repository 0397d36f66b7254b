/*
 * Holds keyed presentation records for LP shop list entries in the shared AnimalDatabaseConnector,
 * keyed by an int Id. Initializer has to be called before anything else: it stores the connector,
 * lists the six field names with their types, and registers the model under ROOT_KEY with Id as
 * its key. Properties pass their own name to getData and setData, so those names must stay in step
 * with the schema. The static helpers count, list, order, update or clear the whole table through
 * the same connector.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Jalsato.Ville;

namespace Jalsato { namespace Service { namespace Eden {

public class PresentationPopupshopLpListModel : Model {
	private static AnimalDatabaseConnector sConnector;
	/// <summary>
	/// One schema dictionary serves every instance, and Fields hands out this same object rather
	/// than a copy.
	/// </summary>
	private static Dictionary<string,Type> sFields;
	public static readonly string ROOT_KEY = "Presentation.PopupshopLpList";
	public static void Initializer(AnimalDatabaseConnector pConnector)
	{
		sConnector = pConnector;
		var d = new Dictionary<string,Type>();
		d.Add("Id", typeof(int));
		d.Add("Name", typeof(string));
		d.Add("Price", typeof(int));
		d.Add("Quantity", typeof(string));
		d.Add("SaleIcon", typeof(bool));
		d.Add("ThumbnailImage", typeof(UIEdenImageData));
		sFields = d;
		// Registers Id as the key, matching PrimaryIdentifier and the object array that Get and
		// Create build.
		sConnector.RegisterModel<PresentationPopupshopLpListModel>(ROOT_KEY, "Id");
	}
	public override string RootIdentifier{
		get{
			return ROOT_KEY;
		}
	}
	public override string[] PrimaryIdentifier{
		get{
		// Each call returns a fresh array, so changing the result does not alter the key other
		// callers see.
		return new string[]{"Id"};}
	}
	/// <summary>
	/// There is no null check here, nor in TableExists, NotifyAll, Truncate, Count, IsEmpty or
	/// Find, so these throw NullReferenceException until Initializer has set sConnector.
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
			return sConnector.TableExists<PresentationPopupshopLpListModel>();
		}
	}
	public static void NotifyAll()
	{
		sConnector.NotifyAll<PresentationPopupshopLpListModel>();
	}
	public static void Truncate(bool pNotify)
	{
		sConnector.Truncate<PresentationPopupshopLpListModel>(pNotify);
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
		return sConnector.GetAll<int>(typeof(PresentationPopupshopLpListModel), "Id");
	}
	public string Name {
		get { return getData<string>("Name"); }
		set { setData("Name",value); }
	}
	/// <summary>
	/// Price is a plain int here, while the gem list model stores Price as DigitNum.
	/// </summary>
	public int Price {
		get { return getData<int>("Price"); }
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
	/// <summary>
	/// pId fills the single key slot; pCreateIfNotExisting is forwarded as is, and null comes back
	/// when Initializer has not run.
	/// </summary>
	public static PresentationPopupshopLpListModel Get(int pId, bool pCreateIfNotExisting = true)
	{
		if(sConnector == null) {
			return null;
		}
		return sConnector.Get<PresentationPopupshopLpListModel>(new object[]{pId}, pCreateIfNotExisting);
	}
	public static PresentationPopupshopLpListModel Create(int pId)
	{
		if(sConnector == null) {
			return null;
		}
		return sConnector.Create<PresentationPopupshopLpListModel>(new object[]{pId});
	}
	public static int Count {
		get {
			return sConnector.Count<PresentationPopupshopLpListModel>();
		}
	}
	public static bool IsEmpty {
		get {
			return sConnector.IsEmpty<PresentationPopupshopLpListModel>();
		}
	}
	/// <summary>
	/// Returns the connector's sequence directly, without a null check on sConnector.
	/// </summary>
	public static IEnumerable<PresentationPopupshopLpListModel> Find()
	{
		var ret = sConnector.Find<PresentationPopupshopLpListModel>();
		return ret;
	}
	/// <summary>
	/// The index, optional ordering field name and direction are forwarded unchanged; the result is
	/// null without a connector.
	/// </summary>
	public static PresentationPopupshopLpListModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
	{
		if(sConnector == null) {
			return null;
		}
		return sConnector.ElementAt<PresentationPopupshopLpListModel>(pIndex, pOrderByAttr, pAscending);
	}
	/// <summary>
	/// For example, UpdateAll("SaleIcon", false) forwards null for both the condition field and the
	/// condition value. The method returns 0 when no connector is set.
	/// </summary>
	public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField=null, object pConditionValue=null)
	{
		if(sConnector == null) {
			return 0;
		}
		return sConnector.UpdateAll<PresentationPopupshopLpListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
	}
}
}}}
