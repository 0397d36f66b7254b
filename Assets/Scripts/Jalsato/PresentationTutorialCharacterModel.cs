/*
 * Holds the single tutorial-character presentation record, made of two string fields, Character
 * and Mc. The values are kept in the shared connector under ROOT_KEY and are read or written by
 * name through getData and setData. Get caches the record in sInstance, and calling Initializer
 * again with a connector clears that cache.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Jalsato.Ville;

namespace Jalsato { namespace Service { namespace Eden {

public class PresentationTutorialCharacterModel : Model {
	private static AnimalDatabaseConnector sConnector;
	private static Dictionary<string,Type> sFields;
	/// <summary>
	/// Filled by Get and reset only in Initializer; Clear and Create do not touch it.
	/// </summary>
	private static PresentationTutorialCharacterModel sInstance;
	public static readonly string ROOT_KEY = "Presentation.TutorialCharacter";
	public static void Initializer(AnimalDatabaseConnector pConnector)
	{
		sInstance = null;
		sConnector = pConnector;
		var d = new Dictionary<string,Type>();
		d.Add("Character", typeof(string));
		d.Add("Mc", typeof(string));
		sFields = d;
		// Registered with a one-element key array whose only entry is null, and no
		// PrimaryIdentifier override is given.
		sConnector.RegisterModel<PresentationTutorialCharacterModel>(ROOT_KEY, new string[1]);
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
			return sConnector.TableExists<PresentationTutorialCharacterModel>();
		}
	}
	public static void NotifyAll()
	{
		sConnector.NotifyAll<PresentationTutorialCharacterModel>();
	}
	public static void Truncate(bool pNotify)
	{
		sConnector.Truncate<PresentationTutorialCharacterModel>(pNotify);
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
	public string Character {
		get { return getData<string>("Character"); }
		set { setData("Character",value); }
	}
	public string Mc {
		get { return getData<string>("Mc"); }
		set { setData("Mc",value); }
	}
	/// <summary>
	/// The first Get() fetches and caches the record, and later Get() calls reuse the cache.
	/// Get(false) queries the connector each time and replaces the cache with the result.
	/// </summary>
	public static PresentationTutorialCharacterModel Get(bool pCreateIfNotExisting = true)
	{
		if(sConnector != null) {
			if(sInstance == null || !pCreateIfNotExisting) {
				sInstance = sConnector.Get<PresentationTutorialCharacterModel>(pCreateIfNotExisting); 
			}
		}
		return sInstance;
	}
	/// <summary>
	/// The result is not cached, so a following Get() can still hand back the earlier sInstance.
	/// </summary>
	public static PresentationTutorialCharacterModel Create()
	{
		if(sConnector == null) {
			return null;
		}
		return sConnector.Create<PresentationTutorialCharacterModel>();
	}
}
}}}
