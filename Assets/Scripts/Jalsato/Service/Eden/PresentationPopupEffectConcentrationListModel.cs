/*
 * Represents list entries keyed by a 64-bit Id, each with a medal count, a medal name and a
 * thumbnail, stored through an AnimalDatabaseConnector. Initializer records the connector, builds
 * the field table and registers "Id" as the primary identifier, and every other member depends on
 * it. Per-row data goes through the typed properties. Table-wide work such as counting,
 * enumerating, fetching by position and conditional bulk updates goes through the static members.
 * Rows are never cached here, so each lookup reaches the connector.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Jalsato.Ville;
	
	public class PresentationPopupEffectConcentrationListModel : Jalsato.Ville.Model
	{
	    private static AnimalDatabaseConnector sConnector;
	    private static Dictionary<string, Type> sFields;

	    public static readonly string ROOT_KEY = "Presentation.PopupEffectConcentrationList";
	
	    /// <summary>
	    /// Calling it again replaces the connector and field table for all later calls; there is no
	    /// cached row to reset.
	    /// </summary>
	    public static void Initializer(AnimalDatabaseConnector pConnector)
	    {
	        sConnector = pConnector;
	        sFields = new Dictionary<string, Type>();
				// Id is both a stored field and the primary identifier registered below, so both
				// must keep the name "Id".
				sFields.Add("Id", typeof(Int64));
				sFields.Add("MedalCount", typeof(DigitNum));
				sFields.Add("MedalName", typeof(String));
				sFields.Add("Thumbnail", typeof(UIEdenImageData));
	        sConnector.RegisterModel<PresentationPopupEffectConcentrationListModel>("Presentation.PopupEffectConcentrationList", new string[] {"Id"});
	    }
	
	    public override string RootIdentifier {
	        get { return "Presentation.PopupEffectConcentrationList"; }
	    }
	    /// <summary>
	    /// The array is rebuilt on every read, so a caller changing it cannot alter the registered
	    /// key.
	    /// </summary>
	    public override string[] PrimaryIdentifier {
	        get { return new string[] {"Id"}; }
	    }
	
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
	            return sConnector.TableExists<PresentationPopupEffectConcentrationListModel>();
	        }
	    }

	    public static void NotifyAll()
	    {
	        sConnector.NotifyAll<PresentationPopupEffectConcentrationListModel>();
	    }

	    public static void Truncate(bool pNotify)
	    {
	        sConnector.Truncate<PresentationPopupEffectConcentrationListModel>(pNotify);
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
		public Int64 Id
		{
			get { return getData<Int64> ("Id"); }
			set { setData ("Id", value); }
		}
		/// <summary>
		/// Collects the Id of every stored row into a new list, with the values read through the
		/// connector.
		/// </summary>
		public static List<Int64> GetAllId()
		{
			return sConnector.GetAll<Int64> (typeof(PresentationPopupEffectConcentrationListModel), "Id");
		}
		
		public DigitNum MedalCount
		{
			get { return getData<DigitNum> ("MedalCount"); }
			set { setData ("MedalCount", value); }
		}
		
		public String MedalName
		{
			get { return getData<String> ("MedalName"); }
			set { setData ("MedalName", value); }
		}
		
		public UIEdenImageData Thumbnail
		{
			get { return getData<UIEdenImageData> ("Thumbnail"); }
			set { setData ("Thumbnail", value); }
		}

		/// <summary>
		/// Looks the row up by wrapping pId in a one-element key array. Returns null when
		/// Initializer has not run.
		/// </summary>
		public static PresentationPopupEffectConcentrationListModel Get(Int64 pId, bool pCreateIfNotExisting=true)
	    {
	        if (sConnector == null)
	        {
	            return null;
	        }
	        return sConnector.Get<PresentationPopupEffectConcentrationListModel>(new object[] {pId}, pCreateIfNotExisting);
	    }

		/// <summary>
		/// Passes the same one-element key array as Get but always asks the connector to create a
		/// row.
		/// </summary>
		public static PresentationPopupEffectConcentrationListModel Create(Int64 pId)
	    {
	    	if (sConnector == null)
	        {
	        	return null;
	        }
	        return sConnector.Create<PresentationPopupEffectConcentrationListModel>(new object[] {pId});
	    }

	    /// <summary>
	    /// Throws before Initializer runs, as do IsEmpty, Find and Keys, because none of them
	    /// checks sConnector.
	    /// </summary>
	    public static int Count
	    {
	        get
	        {
	            return sConnector.Count<PresentationPopupEffectConcentrationListModel>();
	        }
	    }

	    public static bool IsEmpty
	    {
	        get
	        {
	            return sConnector.IsEmpty<PresentationPopupEffectConcentrationListModel>();
	        }
	    }

	    /// <summary>
	    /// The local variable only holds the connector's sequence before it is returned.
	    /// </summary>
	    public static IEnumerable<PresentationPopupEffectConcentrationListModel> Find()
	    {
	        IEnumerable<PresentationPopupEffectConcentrationListModel> finds = sConnector.Find<PresentationPopupEffectConcentrationListModel>();
	        return finds;
	    }
	
	    /// <summary>
	    /// pOrderByAttr and pAscending are passed to the connector unchanged, so row order is
	    /// decided there.
	    /// </summary>
	    public static PresentationPopupEffectConcentrationListModel ElementAt(int pIndex, string pOrderByAttr=null, bool pAscending=true)
	    {
	        if (sConnector == null)
	        {
	            return null;
	        }
	        return sConnector.ElementAt<PresentationPopupEffectConcentrationListModel>(pIndex, pOrderByAttr, pAscending);
	    }

	    /// <summary>
	    /// Both condition arguments default to null. The result is 0 when no connector is set;
	    /// otherwise it is the connector's return value.
	    /// </summary>
	    public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField=null, object pConditionValue=null)
	    {
	        if (sConnector == null)
	        {
	            return 0;
	        }
	        return sConnector.UpdateAll<PresentationPopupEffectConcentrationListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
	    }
	
	}
}
