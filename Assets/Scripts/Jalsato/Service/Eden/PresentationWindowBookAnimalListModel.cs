using System.Collections.Generic;
using System.Collections;
using Jalsato.Ville;
using System;

namespace Jalsato.Service.Eden {

	/// <summary>
	/// Multi-row model keyed by Id. No instance is cached, so every Get and Create goes to the
	/// connector.
	/// </summary>
	public class PresentationWindowBookAnimalListModel : Model {
		public static readonly string ROOT_KEY = "Presentation.WindowBookAnimalList";
		private static AnimalDatabaseConnector sConnector = null;
		private static Dictionary<string, Type> sFields = null;

public static void Initializer(AnimalDatabaseConnector pConnector) {
	sConnector = pConnector;
	sFields = new Dictionary<string, Type>() {
		{ "Id", typeof(int) },
		{ "AnimalMasterId", typeof(int) },
		{ "NewIcon", typeof(bool) },
		{ "Stamp", typeof(string) },
		{ "ListAnimalStamp", typeof(string) },
		{ "Thumbnail", typeof(UIAnimalData) },
		{ "ListRarity", typeof(DigitNum) },
		{ "ListRarityDisplay", typeof(bool) },
	};
	// The key column named here must match PrimaryIdentifier and the "Id" entry in Fields. Rows
	// are told apart only by this column.
	sConnector.RegisterModel<PresentationWindowBookAnimalListModel>(ROOT_KEY, "Id");
}

public override string RootIdentifier { get { return ROOT_KEY; } }
/// <summary>
/// A new array is built on every read, so a caller changing it does not affect the model's key.
/// </summary>
public override string[] PrimaryIdentifier { get { return new string[] { "Id" }; } }

public static ICollection Keys { get { return sConnector.GetKeys (ROOT_KEY); } }

public void Clear(bool pNotify) {
	sConnector.Remove (this, pNotify);
}

public static bool TableExists { get { return sConnector.TableExists<PresentationWindowBookAnimalListModel> (); } }

public static void NotifyAll() {
	sConnector.NotifyAll<PresentationWindowBookAnimalListModel>();
}

public static void Truncate(bool pNotify) {
	sConnector.Truncate<PresentationWindowBookAnimalListModel>(pNotify);
}

protected override DatabaseConnector DBConnector { get { return sConnector; } }

public override Dictionary<string, Type> Fields { get { return sFields; } }

        //ServerDataから取得した値
		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		public int  Id {
			get { return getData<int>("Id"); }
			set { setData("Id", value); }
		}
		
	//Id取得
	public static List<int> GetAllId() {
		// Collects the Id column across all stored rows. The column name must match its Fields
		// key.
		return sConnector.GetAll<int>(typeof(PresentationWindowBookAnimalListModel), "Id");
	}
	
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the animal master identifier.
		/// </summary>
		/// <value>The animal master identifier.</value>
		public int  AnimalMasterId {
			get { return getData<int>("AnimalMasterId"); }
			set { setData("AnimalMasterId", value); }
		}
		
	//AnimalMasterId取得
	public static List<int> GetAllAnimalMasterId() {
		return sConnector.GetAll<int>(typeof(PresentationWindowBookAnimalListModel), "AnimalMasterId");
	}
	
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the new icon.
		/// </summary>
		/// <value>The new icon.</value>
		public bool  NewIcon {
			get { return getData<bool>("NewIcon"); }
			set { setData("NewIcon", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the stamp.
		/// </summary>
		/// <value>The stamp.</value>
		public string  Stamp {
			get { return getData<string>("Stamp"); }
			set { setData("Stamp", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the list animal stamp.
		/// </summary>
		/// <value>The list animal stamp.</value>
		public string  ListAnimalStamp {
			get { return getData<string>("ListAnimalStamp"); }
			set { setData("ListAnimalStamp", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the thumbnail.
		/// </summary>
		/// <value>The thumbnail.</value>
		public UIAnimalData  Thumbnail {
			get { return getData<UIAnimalData>("Thumbnail"); }
			set { setData("Thumbnail", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the list rarity.
		/// </summary>
		/// <value>The list rarity.</value>
		public DigitNum  ListRarity {
			get { return getData<DigitNum>("ListRarity"); }
			set { setData("ListRarity", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the list rarity display.
		/// </summary>
		/// <value>The list rarity display.</value>
		public bool  ListRarityDisplay {
			get { return getData<bool>("ListRarityDisplay"); }
			set { setData("ListRarityDisplay", value); }
        }
		

    /// <summary>
    /// インスタンス取得
    /// </summary>
	/// <param name="pId">p identifier</param>
	/// <param name="pCreateIfNotExisting">create if not existing</param>
    public static PresentationWindowBookAnimalListModel Get(int pId, bool pCreateIfNotExisting = true)
    {
        if (sConnector == null)
        {
            return null;
        }
        // The id is wrapped in an object array in key order, matching the single key column
        // registered in Initializer.
        return sConnector.Get<PresentationWindowBookAnimalListModel>(new object[]{pId}, pCreateIfNotExisting);
    }

    /// <summary>
    /// インスタンス生成
    /// </summary>
    public static PresentationWindowBookAnimalListModel Create(int pId) {
        if (sConnector == null) {
            return null;
        }
        // Creates a row under the given id. Rows are told apart only by Id, so reusing an id that
        // is already stored is not a new key.
        return sConnector.Create<PresentationWindowBookAnimalListModel>(new object[]{pId});
    }

    /// <summary>
    /// Count
    /// </summary>
    public static int Count {
        get {
            // Count, IsEmpty and Find dereference sConnector without the null check that Get,
            // Create, ElementAt and UpdateAll have.
            return sConnector.Count<PresentationWindowBookAnimalListModel>();
        }
    }

    /// <summary>
    /// IsEmpty
    /// </summary>
    public static bool IsEmpty {
        get {
            return sConnector.IsEmpty<PresentationWindowBookAnimalListModel>();
        }
    }

    /// <summary>
    /// Find
    /// </summary>
    public static IEnumerable<PresentationWindowBookAnimalListModel> Find() {
        IEnumerable<PresentationWindowBookAnimalListModel> _result = sConnector.Find<PresentationWindowBookAnimalListModel>();
        return _result;
    }

    /// <summary>
    //Column取得
    /// </summary>
    public static PresentationWindowBookAnimalListModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) {
        if (sConnector == null) {
            return null;
        }
        // pOrderByAttr may be null and is passed through as is. Index and ordering are resolved by
        // the connector.
        return sConnector.ElementAt<PresentationWindowBookAnimalListModel>(pIndex, pOrderByAttr, pAscending);
    }

    /// <summary>
    /// column更新
    /// </summary>
    public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) {
        if (sConnector == null) {
            // Returns 0 instead of calling the connector when Initializer has not supplied one.
            return 0;
        }
	    return sConnector.UpdateAll<PresentationWindowBookAnimalListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
    }
	}
}
