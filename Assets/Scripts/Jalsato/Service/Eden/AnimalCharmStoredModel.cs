/*
 * Stores one record per charm, keyed by CharmMasterId, with Remains and PiecesNum counts, through
 * a shared AnimalDatabaseConnector. Initializer must run first: it sets the connector, builds the
 * field-type map returned by Fields, and registers the table with CharmMasterId as its primary
 * key. Instance properties read and write named fields through getData/setData, and the static
 * helpers pass lookups, counts, ordering and bulk updates straight to the connector. No instance
 * is cached, so every Get goes to the connector.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden {

public class AnimalCharmStoredModel : Model {
	private static AnimalDatabaseConnector sConnector;
	private static Dictionary<string,Type> sFields;

	public static readonly string ROOT_KEY = "AnimalCharmStored";

	public static void Initializer(AnimalDatabaseConnector pConnector) {
		sConnector = pConnector;



		Dictionary<string,Type> fields = new Dictionary<string,Type>();
		fields.Add("CharmMasterId", typeof(int));
		fields.Add("Remains", typeof(int));
		fields.Add("PiecesNum", typeof(int));
		sFields = fields;
		// The key name registered here must match PrimaryIdentifier and a field in the map above,
		// because Get and Create pass key values in that same order.
		sConnector.RegisterModel<AnimalCharmStoredModel>("AnimalCharmStored", new string[]{"CharmMasterId"});
	}
	public override string RootIdentifier { get { return "AnimalCharmStored"; } }
	/// <summary>
	/// A new array is built on each read, so a caller that changes the returned array cannot alter
	/// the model's key.
	/// </summary>
	public override string[] PrimaryIdentifier { get { return new string[]{"CharmMasterId"}; } }
	/// <summary>
	/// Keys, TableExists, NotifyAll, Truncate, Count, IsEmpty, Find and GetAllCharmMasterId use
	/// sConnector without a null check, so they need Initializer to have run first.
	/// </summary>
	public static ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }
	public void Clear(bool pNotify) {
		sConnector.Remove(this, pNotify);
	}
	public static bool TableExists { get { return sConnector.TableExists<AnimalCharmStoredModel>(); } }
	public static void NotifyAll() { sConnector.NotifyAll<AnimalCharmStoredModel>(); }
	public static void Truncate(bool pNotify) { sConnector.Truncate<AnimalCharmStoredModel>(pNotify); }

	protected override DatabaseConnector DBConnector { get { return sConnector;  } }
	public override Dictionary<string,Type> Fields { get { return sFields; } }

	/* primary */
	public int CharmMasterId {
		get { return getData<int>("CharmMasterId");  }
		set { setData("CharmMasterId", value);  }
		}
	public static List<int> GetAllCharmMasterId() {
		return sConnector.GetAll<int>(typeof(AnimalCharmStoredModel),"CharmMasterId");
	}
	public int Remains {
		get { return getData<int>("Remains");  }
		set { setData("Remains", value);  }
		}
	public int PiecesNum {
		get { return getData<int>("PiecesNum");  }
		set { setData("PiecesNum", value);  }
		}
	/// <summary>
	/// The single-element array is the key tuple, for example Get(3) looks up CharmMasterId 3; with
	/// the default flag the connector is asked to create the record if it is missing.
	/// </summary>
	public static AnimalCharmStoredModel Get(int pCharmMasterId, bool pCreateIfNotExisting = true) {
		if(sConnector == null) { return null; }
		return sConnector.Get<AnimalCharmStoredModel>(new object[] { pCharmMasterId }, pCreateIfNotExisting);
	}
	public static AnimalCharmStoredModel Create(
			int pCharmMasterId) {
		if(sConnector == null) { return null; }
		return sConnector.Create<AnimalCharmStoredModel>(
				new object[] { pCharmMasterId });
	}
	public static int Count { get { return sConnector.Count<AnimalCharmStoredModel>(); } }
	public static bool IsEmpty { get { return sConnector.IsEmpty<AnimalCharmStoredModel>(); } }
	public static IEnumerable<AnimalCharmStoredModel> Find() {
		IEnumerable<AnimalCharmStoredModel> models = sConnector.Find<AnimalCharmStoredModel>();
		return models;
	}
	/// <summary>
	/// The index, order field and direction are passed through unchanged; a null pOrderByAttr
	/// leaves the ordering to the connector.
	/// </summary>
	public static AnimalCharmStoredModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) {
		if(sConnector == null) { return null; }
		return sConnector.ElementAt<AnimalCharmStoredModel>(pIndex, pOrderByAttr, pAscending);
	}
	/// <summary>
	/// Returns 0 when Initializer has not run; otherwise returns the connector's result, passing
	/// the optional condition field and value (null when left out).
	/// </summary>
	public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) {
		if(sConnector == null) { return 0; }
		return sConnector.UpdateAll<AnimalCharmStoredModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
	}
}

}
