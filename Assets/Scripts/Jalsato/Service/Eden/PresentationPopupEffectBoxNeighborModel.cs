/*
 * Holds one shared record of popup effect values stored through an AnimalDatabaseConnector. Four
 * fields are strings, ThumbnailImage is a UIPlantData and Item is a DigitNum. Initializer
 * registers these names and types and the root key. Properties pass the same names and types to
 * getData and setData. Get caches the record in sInstance until it is called with false.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Jalsato.Ville;
	
	public class PresentationPopupEffectBoxNeighborModel : Jalsato.Ville.Model
	{
	    private static AnimalDatabaseConnector sConnector;
	    private static Dictionary<string, Type> sFields;
	    private static PresentationPopupEffectBoxNeighborModel sInstance;

	    public static readonly string ROOT_KEY = "Presentation.PopupEffectBoxNeighbor";
	
	    /// <summary>
	    /// Must run before Keys, Clear, TableExists, NotifyAll or Truncate; they use sConnector
	    /// with no null check.
	    /// </summary>
	    public static void Initializer(AnimalDatabaseConnector pConnector)
	    {
	        sInstance = null;
	        sConnector = pConnector;
	        sFields = new Dictionary<string, Type>();
				sFields.Add("Lib", typeof(String));
				sFields.Add("Box", typeof(String));
				sFields.Add("ItemImage", typeof(String));
				// The registered type here must agree with the getData<UIPlantData> call in
				// ThumbnailImage; the same holds for Item and DigitNum.
				sFields.Add("ThumbnailImage", typeof(UIPlantData));
				sFields.Add("ItemCount", typeof(String));
				sFields.Add("Item", typeof(DigitNum));
	        // The single-record models all pass a one-element array containing null, in contrast
	        // to the keyed models, which name "Id".
	        sConnector.RegisterModel<PresentationPopupEffectBoxNeighborModel>("Presentation.PopupEffectBoxNeighbor",new string[1]);
	    }
	
	    public override string RootIdentifier
	    {
	        get
	        {
	            return "Presentation.PopupEffectBoxNeighbor";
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
	    /// Only the connector's copy is removed; sInstance keeps its reference.
	    /// </summary>
	    public void Clear(bool pNotify)
	    {
	        sConnector.Remove(this, pNotify);
	    }
	
	
	    public static bool TableExists
	    {
	        get
	        {
	            return sConnector.TableExists<PresentationPopupEffectBoxNeighborModel>();
	        }
	    }
	
	    public static void NotifyAll()
	    {
	        sConnector.NotifyAll<PresentationPopupEffectBoxNeighborModel>();
	    }
	
	    public static void Truncate(bool pNotify)
	    {
	        sConnector.Truncate<PresentationPopupEffectBoxNeighborModel>(pNotify);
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


		public String Lib
		{
			get { return getData<String> ("Lib"); }
			set { setData ("Lib", value); }
		}
		
		public String Box
		{
			get { return getData<String> ("Box"); }
			set { setData ("Box", value); }
		}
		
		public String ItemImage
		{
			get { return getData<String> ("ItemImage"); }
			set { setData ("ItemImage", value); }
		}
		
		public UIPlantData ThumbnailImage
		{
			get { return getData<UIPlantData> ("ThumbnailImage"); }
			set { setData ("ThumbnailImage", value); }
		}
		
		public String ItemCount
		{
			get { return getData<String> ("ItemCount"); }
			set { setData ("ItemCount", value); }
		}
		
		public DigitNum Item
		{
			get { return getData<DigitNum> ("Item"); }
			set { setData ("Item", value); }
		}
		

		/// <summary>
		/// Returns null when the connector is unset. Otherwise the connector is consulted when
		/// nothing is cached or pCreateIfNotExisting is false, and the result replaces sInstance.
		/// </summary>
		public static PresentationPopupEffectBoxNeighborModel Get(bool pCreateIfNotExisting=true)
	    {
	        if (sConnector == null)
	        {
	            return null;
	        }
	        if (sInstance == null || !pCreateIfNotExisting)
	        {
	            sInstance = sConnector.Get<PresentationPopupEffectBoxNeighborModel>(pCreateIfNotExisting);
	        }
	        return sInstance;
		}

		/// <summary>
		/// Goes straight to the connector without storing the result in sInstance, so Get may still
		/// return a different object.
		/// </summary>
		public static PresentationPopupEffectBoxNeighborModel Create()
	    {
	    	if (sConnector == null)
	        {
	        	return null;
	        }
	        return sConnector.Create<PresentationPopupEffectBoxNeighborModel>();
	    }
	
	}
}
