/*
 * Stores float Coefficient values keyed by integer Step in a table reached through an
 * AnimalDatabaseConnector. Initializer must be called before any other static member: it sets the
 * connector, fills the field-type map that Fields returns, and registers the table with Step as
 * its primary key. Properties read and write named fields through getData/setData, and each static
 * helper forwards to the matching connector call. Get, Create, ElementAt and UpdateAll return null
 * or 0 when the connector is missing; the other helpers do not check for it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden {

public class AnimalGrowthBalanceModel : Model {
	private static AnimalDatabaseConnector sConnector;
	private static Dictionary<string,Type> sFields;

	public static readonly string ROOT_KEY = "AnimalGrowthBalance";

	public static void Initializer(AnimalDatabaseConnector pConnector) {
		sConnector = pConnector;



		Dictionary<string,Type> fields = new Dictionary<string,Type>();
		fields.Add("Step", typeof(int));
		fields.Add("Coefficient", typeof(float));
		sFields = fields;
		// "Step" must be the same name as the primary field above and in PrimaryIdentifier, since
		// lookups pass only a Step value as the key.
		sConnector.RegisterModel<AnimalGrowthBalanceModel>("AnimalGrowthBalance", new string[]{"Step"});
	}
	public override string RootIdentifier { get { return "AnimalGrowthBalance"; } }
	public override string[] PrimaryIdentifier { get { return new string[]{"Step"}; } }
	public static ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }
	public void Clear(bool pNotify) {
		sConnector.Remove(this, pNotify);
	}
	public static bool TableExists { get { return sConnector.TableExists<AnimalGrowthBalanceModel>(); } }
	public static void NotifyAll() { sConnector.NotifyAll<AnimalGrowthBalanceModel>(); }
	public static void Truncate(bool pNotify) { sConnector.Truncate<AnimalGrowthBalanceModel>(pNotify); }

	protected override DatabaseConnector DBConnector { get { return sConnector;  } }
	public override Dictionary<string,Type> Fields { get { return sFields; } }

	/* primary */
	public int Step {
		get { return getData<int>("Step");  }
		set { setData("Step", value);  }
		}
	public float Coefficient {
		get { return getData<float>("Coefficient");  }
		set { setData("Coefficient", value);  }
		}
	/// <summary>
	/// For example, Get(2) fetches the Step 2 row; with pCreateIfNotExisting true the connector may
	/// create it when it is missing, and with false no record is created.
	/// </summary>
	public static AnimalGrowthBalanceModel Get(int pStep, bool pCreateIfNotExisting = true) {
		if(sConnector == null) { return null; }
		return sConnector.Get<AnimalGrowthBalanceModel>(new object[] { pStep }, pCreateIfNotExisting);
	}
	public static AnimalGrowthBalanceModel Create(
			int pStep) {
		if(sConnector == null) { return null; }
		return sConnector.Create<AnimalGrowthBalanceModel>(
				new object[] { pStep });
	}
	public static int Count { get { return sConnector.Count<AnimalGrowthBalanceModel>(); } }
	public static bool IsEmpty { get { return sConnector.IsEmpty<AnimalGrowthBalanceModel>(); } }
	/// <summary>
	/// The connector's sequence is returned as it is, without being copied or filtered here.
	/// </summary>
	public static IEnumerable<AnimalGrowthBalanceModel> Find() {
		IEnumerable<AnimalGrowthBalanceModel> models = sConnector.Find<AnimalGrowthBalanceModel>();
		return models;
	}
	/// <summary>
	/// pIndex is a position in the connector's ordering; pOrderByAttr names a field such as "Step"
	/// or "Coefficient" and pAscending sets the direction.
	/// </summary>
	public static AnimalGrowthBalanceModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) {
		if(sConnector == null) { return null; }
		return sConnector.ElementAt<AnimalGrowthBalanceModel>(pIndex, pOrderByAttr, pAscending);
	}
	/// <summary>
	/// Without a condition field every row can be updated; the return value is whatever count the
	/// connector reports, or 0 before Initializer.
	/// </summary>
	public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) {
		if(sConnector == null) { return 0; }
		return sConnector.UpdateAll<AnimalGrowthBalanceModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
	}
}

}
