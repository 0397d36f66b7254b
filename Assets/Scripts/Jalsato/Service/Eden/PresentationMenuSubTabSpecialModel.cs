/*
 * Keeps the two string values Mc and Tab as one shared record stored through an
 * AnimalDatabaseConnector. Initializer must run first. It stores the connector, builds the table
 * of field names and types, and registers the model under its root key with a key array of length
 * one whose only entry is null. After that, Get hands out a cached instance and Create asks the
 * connector for a new one, while the properties read and write values by field name through
 * getData and setData.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Jalsato.Ville;
	
	public class PresentationMenuSubTabSpecialModel : Jalsato.Ville.Model
	{
	    private static AnimalDatabaseConnector sConnector;
	    private static Dictionary<string, Type> sFields;
	    private static PresentationMenuSubTabSpecialModel sInstance;

	    public static readonly string ROOT_KEY = "Presentation.MenuSubTabSpecial";
	
	    /// <summary>
	    /// Clearing sInstance makes the next Get fetch from the new connector rather than return an
	    /// object obtained from an earlier one.
	    /// </summary>
	    public static void Initializer(AnimalDatabaseConnector pConnector)
	    {
	        sInstance = null;
	        sConnector = pConnector;
	        sFields = new Dictionary<string, Type>();
				sFields.Add("Mc", typeof(String));
				sFields.Add("Tab", typeof(String));
	        sConnector.RegisterModel<PresentationMenuSubTabSpecialModel>("Presentation.MenuSubTabSpecial",new string[1]);
	    }
	
	    public override string RootIdentifier
	    {
	        get
	        {
	            return "Presentation.MenuSubTabSpecial";
	        }
	    }
	
	
	    /// <summary>
	    /// Like the other static members that lack a null check, this throws if Initializer has not
	    /// run, because sConnector is still null.
	    /// </summary>
	    public static ICollection Keys
	    {
	        get
	        {
	            return sConnector.GetKeys(ROOT_KEY);
	        }
	    }
	
	    /// <summary>
	    /// Only the connector's copy is removed; sInstance keeps its reference, so Get with the
	    /// default argument still returns it.
	    /// </summary>
	    public void Clear(bool pNotify)
	    {
	        sConnector.Remove(this, pNotify);
	    }
	
	
	    public static bool TableExists
	    {
	        get
	        {
	            return sConnector.TableExists<PresentationMenuSubTabSpecialModel>();
	        }
	    }
	
	    public static void NotifyAll()
	    {
	        sConnector.NotifyAll<PresentationMenuSubTabSpecialModel>();
	    }
	
	    public static void Truncate(bool pNotify)
	    {
	        sConnector.Truncate<PresentationMenuSubTabSpecialModel>(pNotify);
	    }
	
	
	
	
	    protected override DatabaseConnector DBConnector
	    {
	        get
	        {
	            return sConnector;
	        }
	    }
	
	    public override Dictionary<string, Type> Fields
	    {
	        get
	        {
	            return sFields;
	        }
	    }


		public String Mc
		{
			get { return getData<String> ("Mc"); }
			set { setData ("Mc", value); }
		}
		
		public String Tab
		{
			get { return getData<String> ("Tab"); }
			set { setData ("Tab", value); }
		}
		

		/// <summary>
		/// With the default argument the connector is queried only while nothing is cached. Passing
		/// false always queries again and overwrites the cache with whatever comes back.
		/// </summary>
		public static PresentationMenuSubTabSpecialModel Get(bool pCreateIfNotExisting=true)
	    {
	        if (sConnector == null)
	        {
	            return null;
	        }
	        if (sInstance == null || !pCreateIfNotExisting)
	        {
	            sInstance = sConnector.Get<PresentationMenuSubTabSpecialModel>(pCreateIfNotExisting);
	        }
	        return sInstance;
		}

		public static PresentationMenuSubTabSpecialModel Create()
	    {
	    	if (sConnector == null)
	        {
	        	return null;
	        }
	        return sConnector.Create<PresentationMenuSubTabSpecialModel>();
	    }
	
	}
}
