using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Jalsato.Ville;

namespace Jalsato { namespace Service { namespace Eden {

/// <summary>
/// Single-row table with no key column, so one instance stands for the whole table.
/// </summary>
public class PresentationPopupshopGemModel : Model {
	private static AnimalDatabaseConnector sConnector;
	private static Dictionary<string,Type> sFields;
	private static PresentationPopupshopGemModel sInstance;
	public static readonly string ROOT_KEY = "Presentation.PopupshopGem";
	/// <summary>
	/// Clears the cached instance so Get cannot hand back a row from a previous connector.
	/// </summary>
	public static void Initializer(AnimalDatabaseConnector pConnector)
	{
		sInstance = null;
		sConnector = pConnector;
		var d = new Dictionary<string,Type>();
		d.Add("Magicberry", typeof(int));
		d.Add("Coin", typeof(int));
		d.Add("Description", typeof(string));
		d.Add("HCSaleButton", typeof(bool));
		d.Add("Reward1Button", typeof(string));
		d.Add("Reward2Button", typeof(string));
		d.Add("Reward3Button", typeof(string));
		d.Add("Reward4Button", typeof(string));
		sFields = d;
		// Registered with a one-element array holding null in place of a key column name. This
		// matches the absence of a PrimaryIdentifier override.
		sConnector.RegisterModel<PresentationPopupshopGemModel>(ROOT_KEY, new string[1]);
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
			return sConnector.TableExists<PresentationPopupshopGemModel>();
		}
	}
	public static void NotifyAll()
	{
		sConnector.NotifyAll<PresentationPopupshopGemModel>();
	}
	public static void Truncate(bool pNotify)
	{
		sConnector.Truncate<PresentationPopupshopGemModel>(pNotify);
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
	public int Magicberry {
		get { return getData<int>("Magicberry"); }
		set { setData("Magicberry",value); }
	}
	public int Coin {
		get { return getData<int>("Coin"); }
		set { setData("Coin",value); }
	}
	public string Description {
		get { return getData<string>("Description"); }
		set { setData("Description",value); }
	}
	public bool HCSaleButton {
		get { return getData<bool>("HCSaleButton"); }
		set { setData("HCSaleButton",value); }
	}
	public string Reward1Button {
		get { return getData<string>("Reward1Button"); }
		set { setData("Reward1Button",value); }
	}
	public string Reward2Button {
		get { return getData<string>("Reward2Button"); }
		set { setData("Reward2Button",value); }
	}
	public string Reward3Button {
		get { return getData<string>("Reward3Button"); }
		set { setData("Reward3Button",value); }
	}
	public string Reward4Button {
		get { return getData<string>("Reward4Button"); }
		set { setData("Reward4Button",value); }
	}
	/// <summary>
	/// When pCreateIfNotExisting is true and an instance is cached, it is returned without asking
	/// the connector. When it is false, the connector is always queried and its result replaces the
	/// cache.
	/// </summary>
	public static PresentationPopupshopGemModel Get(bool pCreateIfNotExisting = true)
	{
		if(sConnector != null) {
			if(sInstance == null || !pCreateIfNotExisting) {
				sInstance = sConnector.Get<PresentationPopupshopGemModel>(pCreateIfNotExisting); 
			}
		}
		return sInstance;
	}
	/// <summary>
	/// Does not update sInstance, so a later Get(true) still returns any instance cached before
	/// this call.
	/// </summary>
	public static PresentationPopupshopGemModel Create()
	{
		if(sConnector == null) {
			return null;
		}
		return sConnector.Create<PresentationPopupshopGemModel>();
	}
}
}}}
