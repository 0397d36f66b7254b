/*
 * Represents placed plants as many rows keyed by a 64-bit Id, stored through an
 * AnimalDatabaseConnector. Initializer must run first. It records the connector, defines twelve
 * typed fields and registers "Id" as the primary identifier. Instance properties read and write
 * single fields by name, and Position and ResourceIdentifier combine several of them. The static
 * members work on the whole table: counting, listing, finding, fetching by index and bulk updates.
 * No instance is cached, so each Get goes to the connector.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Jalsato.Ville;
	
	public class PresentationPlantModel : Jalsato.Ville.Model
	{
	    private static AnimalDatabaseConnector sConnector;
	    private static Dictionary<string, Type> sFields;

	    public static readonly string ROOT_KEY = "Presentation.Plant";
	
	    /// <summary>
	    /// Unlike the single-record models, there is no cached instance to reset; rows are looked
	    /// up by Id each time.
	    /// </summary>
	    public static void Initializer(AnimalDatabaseConnector pConnector)
	    {
	        sConnector = pConnector;
	        sFields = new Dictionary<string, Type>();
				sFields.Add("Id", typeof(Int64));
				sFields.Add("Type", typeof(Int32));
				sFields.Add("MasterId", typeof(Int32));
				sFields.Add("PositionX", typeof(Single));
				sFields.Add("PositionY", typeof(Single));
				sFields.Add("PositionZ", typeof(Single));
				sFields.Add("Width", typeof(Int32));
				sFields.Add("Height", typeof(Int32));
				sFields.Add("Growth", typeof(Int32));
				sFields.Add("IsCreatedFirst", typeof(Boolean));
				sFields.Add("Active", typeof(Boolean));
				sFields.Add("IsDragging", typeof(Boolean));
	        sConnector.RegisterModel<PresentationPlantModel>("Presentation.Plant", new string[] {"Id"});
	    }
	
	    public override string RootIdentifier {
	        get { return "Presentation.Plant"; }
	    }
	    /// <summary>
	    /// A new array is built on each read, so callers changing it cannot alter the registered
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
	            return sConnector.TableExists<PresentationPlantModel>();
	        }
	    }

	    public static void NotifyAll()
	    {
	        sConnector.NotifyAll<PresentationPlantModel>();
	    }

	    public static void Truncate(bool pNotify)
	    {
	        sConnector.Truncate<PresentationPlantModel>(pNotify);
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
		/// Returns the Id value of each stored row, read as a column through the connector.
		/// </summary>
		public static List<Int64> GetAllId()
		{
			return sConnector.GetAll<Int64> (typeof(PresentationPlantModel), "Id");
		}
		
		public Int32 Type
		{
			get { return getData<Int32> ("Type"); }
			set { setData ("Type", value); }
		}
		
		public Int32 MasterId
		{
			get { return getData<Int32> ("MasterId"); }
			set { setData ("MasterId", value); }
		}
		public static List<Int32> GetAllMasterId()
		{
			return sConnector.GetAll<Int32> (typeof(PresentationPlantModel), "MasterId");
		}
		
		public Single PositionX
		{
			get { return getData<Single> ("PositionX"); }
			set { setData ("PositionX", value); }
		}
		
		public Single PositionY
		{
			get { return getData<Single> ("PositionY"); }
			set { setData ("PositionY", value); }
		}
		
		public Single PositionZ
		{
			get { return getData<Single> ("PositionZ"); }
			set { setData ("PositionZ", value); }
		}
		
		public Int32 Width
		{
			get { return getData<Int32> ("Width"); }
			set { setData ("Width", value); }
		}
		
		public Int32 Height
		{
			get { return getData<Int32> ("Height"); }
			set { setData ("Height", value); }
		}
		
		public Int32 Growth
		{
			get { return getData<Int32> ("Growth"); }
			set { setData ("Growth", value); }
		}
		
		public Boolean IsCreatedFirst
		{
			get { return getData<Boolean> ("IsCreatedFirst"); }
			set { setData ("IsCreatedFirst", value); }
		}
		
		public Boolean Active
		{
			get { return getData<Boolean> ("Active"); }
			set { setData ("Active", value); }
		}
		
		public Boolean IsDragging
		{
			get { return getData<Boolean> ("IsDragging"); }
			set { setData ("IsDragging", value); }
		}

		/// <summary>
		/// The Id is wrapped in a one-element object array that matches the single primary
		/// identifier registered in Initializer. Returns null if Initializer has not run.
		/// </summary>
		public static PresentationPlantModel Get(Int64 pId, bool pCreateIfNotExisting=true)
	    {
	        if (sConnector == null)
	        {
	            return null;
	        }
	        return sConnector.Get<PresentationPlantModel>(new object[] {pId}, pCreateIfNotExisting);
	    }

		public static PresentationPlantModel Create(Int64 pId)
	    {
	    	if (sConnector == null)
	        {
	        	return null;
	        }
	        return sConnector.Create<PresentationPlantModel>(new object[] {pId});
	    }

	    /// <summary>
	    /// Count, IsEmpty and Find have no null check and throw before Initializer runs.
	    /// </summary>
	    public static int Count
	    {
	        get
	        {
	            return sConnector.Count<PresentationPlantModel>();
	        }
	    }

	    public static bool IsEmpty
	    {
	        get
	        {
	            return sConnector.IsEmpty<PresentationPlantModel>();
	        }
	    }

	    public static IEnumerable<PresentationPlantModel> Find()
	    {
	        IEnumerable<PresentationPlantModel> finds = sConnector.Find<PresentationPlantModel>();
	        return finds;
	    }
	
	    public static PresentationPlantModel ElementAt(int pIndex, string pOrderByAttr=null, bool pAscending=true)
	    {
	        if (sConnector == null)
	        {
	            return null;
	        }
	        return sConnector.ElementAt<PresentationPlantModel>(pIndex, pOrderByAttr, pAscending);
	    }

	    /// <summary>
	    /// Sets pUpdateField to pUpdateValue, optionally only on rows where pConditionField equals
	    /// pConditionValue. It returns the connector's result, or 0 when no connector is set.
	    /// </summary>
	    public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField=null, object pConditionValue=null)
	    {
	        if (sConnector == null)
	        {
	            return 0;
	        }
	        return sConnector.UpdateAll<PresentationPlantModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
	    }
	

		// カスタム
		public UnityEngine.Vector3 Position {
			// Built from the three stored floats each time, so changing the returned vector does
			// not write back; assign Position instead.
			get {
				return new UnityEngine.Vector3 (this.PositionX, this.PositionY, this.PositionZ);
			}
			// Writes happen as three separate setData calls in the order x, y, z.
			set {
				this.PositionX = value.x;
				this.PositionY = value.y;
				this.PositionZ = value.z;
			}
		}
		public string ResourceIdentifier {
			// Joins MasterId and Growth with an underscore, for example MasterId 12 and Growth 3
			// give "12_3".
			get{ return this.MasterId + "_" + this.Growth; }
		}
	}
}
