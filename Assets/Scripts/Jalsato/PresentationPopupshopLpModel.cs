/*
 * Holds the single presentation record for the LP shop popup, with an int Lp, an int Magicberry
 * and a string Description. The record has no key field, and values are read and written by name
 * through getData and setData in the shared connector. Get caches the fetched record in sInstance,
 * and Initializer empties that cache along with setting the connector and schema.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Jalsato.Ville;

namespace Jalsato { namespace Service { namespace Eden {

public class PresentationPopupshopLpModel : Model {
	private static AnimalDatabaseConnector sConnector;
	private static Dictionary<string,Type> sFields;
	/// <summary>
	/// Cache used by Get; it is cleared only by Initializer, so Clear and Create leave it as it is.
	/// </summary>
	private static PresentationPopupshopLpModel sInstance;
	public static readonly string ROOT_KEY = "Presentation.PopupshopLp";
	public static void Initializer(AnimalDatabaseConnector pConnector)
	{
		sInstance = null;
		sConnector = pConnector;
		var d = new Dictionary<string,Type>();
		d.Add("Lp", typeof(int));
		d.Add("Magicberry", typeof(int));
		d.Add("Description", typeof(string));
		sFields = d;
		// The key array holds one null entry rather than a field name, and the class does not
		// override PrimaryIdentifier.
		sConnector.RegisterModel<PresentationPopupshopLpModel>(ROOT_KEY, new string[1]);
	}
	public override string RootIdentifier{
		get{
			return ROOT_KEY;
		}
	}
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
			return sConnector.TableExists<PresentationPopupshopLpModel>();
		}
	}
	public static void NotifyAll()
	{
		sConnector.NotifyAll<PresentationPopupshopLpModel>();
	}
	public static void Truncate(bool pNotify)
	{
		sConnector.Truncate<PresentationPopupshopLpModel>(pNotify);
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
	public int Lp {
		get { return getData<int>("Lp"); }
		set { setData("Lp",value); }
	}
	public int Magicberry {
		get { return getData<int>("Magicberry"); }
		set { setData("Magicberry",value); }
	}
	public string Description {
		get { return getData<string>("Description"); }
		set { setData("Description",value); }
	}
	/// <summary>
	/// The first Get() fetches with creation allowed and caches the result, and later Get() calls
	/// return that cache without asking the connector. Get(false) always asks again and overwrites
	/// the cache with whatever comes back.
	/// </summary>
	public static PresentationPopupshopLpModel Get(bool pCreateIfNotExisting = true)
	{
		if(sConnector != null) {
			if(sInstance == null || !pCreateIfNotExisting) {
				sInstance = sConnector.Get<PresentationPopupshopLpModel>(pCreateIfNotExisting); 
			}
		}
		return sInstance;
	}
	/// <summary>
	/// The new record is not stored in sInstance, so Get() may still return an older cached object.
	/// </summary>
	public static PresentationPopupshopLpModel Create()
	{
		if(sConnector == null) {
			return null;
		}
		return sConnector.Create<PresentationPopupshopLpModel>();
	}
}
}}}
