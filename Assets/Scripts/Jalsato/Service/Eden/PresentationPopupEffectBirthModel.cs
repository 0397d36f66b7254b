/*
 * Keeps six string values, BoxBody, BoxLid, Effect, GetSuccessNameText, GetSuccessRareNameText and
 * RarityStar, as one shared record stored through an AnimalDatabaseConnector. Initializer fills
 * the static connector and field table and registers the model with a key array whose single entry
 * is null. Get returns the record held in sInstance and fetches it only when the cache is empty or
 * the caller passes false.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Jalsato.Ville;
	
	public class PresentationPopupEffectBirthModel : Jalsato.Ville.Model
	{
	    private static AnimalDatabaseConnector sConnector;
	    private static Dictionary<string, Type> sFields;
	    private static PresentationPopupEffectBirthModel sInstance;

	    public static readonly string ROOT_KEY = "Presentation.PopupEffectBirth";
	
	    /// <summary>
	    /// Must run before any static member except Get and Create, which return null while
	    /// sConnector is unset.
	    /// </summary>
	    public static void Initializer(AnimalDatabaseConnector pConnector)
	    {
	        sInstance = null;
	        sConnector = pConnector;
	        // The table is shared by all instances through the Fields override. Add and remove
	        // entries together with the matching property.
	        sFields = new Dictionary<string, Type>();
				sFields.Add("BoxBody", typeof(String));
				sFields.Add("BoxLid", typeof(String));
				sFields.Add("Effect", typeof(String));
				sFields.Add("GetSuccessNameText", typeof(String));
				sFields.Add("GetSuccessRareNameText", typeof(String));
				sFields.Add("RarityStar", typeof(String));
	        sConnector.RegisterModel<PresentationPopupEffectBirthModel>("Presentation.PopupEffectBirth",new string[1]);
	    }
	
	    public override string RootIdentifier
	    {
	        get
	        {
	            return "Presentation.PopupEffectBirth";
	        }
	    }
	
	
	    public static ICollection Keys
	    {
	        get
	        {
	            return sConnector.GetKeys(ROOT_KEY);
	        }
	    }
	
	    /// <summary>
	    /// Removes this object through the connector; the static cache in Get is not cleared.
	    /// </summary>
	    public void Clear(bool pNotify)
	    {
	        sConnector.Remove(this, pNotify);
	    }
	
	
	    public static bool TableExists
	    {
	        get
	        {
	            return sConnector.TableExists<PresentationPopupEffectBirthModel>();
	        }
	    }
	
	    public static void NotifyAll()
	    {
	        sConnector.NotifyAll<PresentationPopupEffectBirthModel>();
	    }
	
	    public static void Truncate(bool pNotify)
	    {
	        sConnector.Truncate<PresentationPopupEffectBirthModel>(pNotify);
	    }
	
	
	
	
	    protected override DatabaseConnector DBConnector
	    {
	        get
	        {
	            return sConnector;
	        }
	    }
	
	    /// <summary>
	    /// Returns the same dictionary each time, so changes made by a caller affect the whole
	    /// model type.
	    /// </summary>
	    public override Dictionary<string, Type> Fields
	    {
	        get
	        {
	            return sFields;
	        }
	    }


		public String BoxBody
		{
			get { return getData<String> ("BoxBody"); }
			set { setData ("BoxBody", value); }
		}
		
		public String BoxLid
		{
			get { return getData<String> ("BoxLid"); }
			set { setData ("BoxLid", value); }
		}
		
		public String Effect
		{
			get { return getData<String> ("Effect"); }
			set { setData ("Effect", value); }
		}
		
		public String GetSuccessNameText
		{
			get { return getData<String> ("GetSuccessNameText"); }
			set { setData ("GetSuccessNameText", value); }
		}
		
		public String GetSuccessRareNameText
		{
			get { return getData<String> ("GetSuccessRareNameText"); }
			set { setData ("GetSuccessRareNameText", value); }
		}
		
		public String RarityStar
		{
			get { return getData<String> ("RarityStar"); }
			set { setData ("RarityStar", value); }
		}
		

		/// <summary>
		/// Example: Get() fetches and caches on the first call, and a second Get() returns that
		/// same object. Get(false) then asks the connector again and stores its answer, even a
		/// different one, in sInstance.
		/// </summary>
		public static PresentationPopupEffectBirthModel Get(bool pCreateIfNotExisting=true)
	    {
	        if (sConnector == null)
	        {
	            return null;
	        }
	        if (sInstance == null || !pCreateIfNotExisting)
	        {
	            sInstance = sConnector.Get<PresentationPopupEffectBirthModel>(pCreateIfNotExisting);
	        }
	        return sInstance;
		}

		public static PresentationPopupEffectBirthModel Create()
	    {
	    	if (sConnector == null)
	        {
	        	return null;
	        }
	        return sConnector.Create<PresentationPopupEffectBirthModel>();
	    }
	
	}
}
