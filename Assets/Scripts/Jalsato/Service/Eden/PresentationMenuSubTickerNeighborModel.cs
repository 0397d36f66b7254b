/*
 * Stores the strings Mc and MessageText as a single shared record through an
 * AnimalDatabaseConnector. Initializer sets the static connector, the field table and the cached
 * instance, then registers the model under its root key with a one-slot key array holding null.
 * Every other static member relies on that call. Properties map to connector storage by the same
 * field names listed in sFields, and Get caches the record it receives in sInstance.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Jalsato.Ville;
	
	public class PresentationMenuSubTickerNeighborModel : Jalsato.Ville.Model
	{
	    private static AnimalDatabaseConnector sConnector;
	    private static Dictionary<string, Type> sFields;
	    private static PresentationMenuSubTickerNeighborModel sInstance;

	    public static readonly string ROOT_KEY = "Presentation.MenuSubTickerNeighbor";
	
	    /// <summary>
	    /// Can be called again with another connector. The cache is reset first, so no instance
	    /// from the previous connector survives.
	    /// </summary>
	    public static void Initializer(AnimalDatabaseConnector pConnector)
	    {
	        sInstance = null;
	        sConnector = pConnector;
	        // These names must match the strings passed to getData and setData in the properties
	        // below, together with their types.
	        sFields = new Dictionary<string, Type>();
				sFields.Add("Mc", typeof(String));
				sFields.Add("MessageText", typeof(String));
	        sConnector.RegisterModel<PresentationMenuSubTickerNeighborModel>("Presentation.MenuSubTickerNeighbor",new string[1]);
	    }
	
	    public override string RootIdentifier
	    {
	        get
	        {
	            return "Presentation.MenuSubTickerNeighbor";
	        }
	    }
	
	
	    /// <summary>
	    /// No null check here, so reading Keys before Initializer throws, unlike Get and Create,
	    /// which return null.
	    /// </summary>
	    public static ICollection Keys
	    {
	        get
	        {
	            return sConnector.GetKeys(ROOT_KEY);
	        }
	    }
	
	    public void Clear(bool pNotify)
	    {
	        sConnector.Remove(this, pNotify);
	    }
	
	
	    public static bool TableExists
	    {
	        get
	        {
	            return sConnector.TableExists<PresentationMenuSubTickerNeighborModel>();
	        }
	    }
	
	    public static void NotifyAll()
	    {
	        sConnector.NotifyAll<PresentationMenuSubTickerNeighborModel>();
	    }
	
	    public static void Truncate(bool pNotify)
	    {
	        sConnector.Truncate<PresentationMenuSubTickerNeighborModel>(pNotify);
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
		
		public String MessageText
		{
			get { return getData<String> ("MessageText"); }
			set { setData ("MessageText", value); }
		}
		

		/// <summary>
		/// The first call with the default argument fetches and caches the record, and later calls
		/// return that cache without touching the connector. Get(false) re-queries every time and
		/// replaces sInstance with the result.
		/// </summary>
		public static PresentationMenuSubTickerNeighborModel Get(bool pCreateIfNotExisting=true)
	    {
	        if (sConnector == null)
	        {
	            return null;
	        }
	        if (sInstance == null || !pCreateIfNotExisting)
	        {
	            sInstance = sConnector.Get<PresentationMenuSubTickerNeighborModel>(pCreateIfNotExisting);
	        }
	        return sInstance;
		}

		public static PresentationMenuSubTickerNeighborModel Create()
	    {
	    	if (sConnector == null)
	        {
	        	return null;
	        }
	        return sConnector.Create<PresentationMenuSubTickerNeighborModel>();
	    }
	
	}
}
