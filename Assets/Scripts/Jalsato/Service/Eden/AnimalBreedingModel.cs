/*
 * Keeps one breeding-progress record (base and material instance ids, breeding master ids, retry
 * count, end and evolution flags) in storage reached through an AnimalDatabaseConnector.
 * Initializer must run before any other member: it stores the connector, builds the
 * field-name-to-type map that Fields returns, and registers the model under "AnimalBreeding". Each
 * property reads or writes one named field through getData/setData. Get caches the record in a
 * static field, and Truncate clears that cache together with the table.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden {

public class AnimalBreedingModel : Model {
	private static AnimalDatabaseConnector sConnector;
	private static Dictionary<string,Type> sFields;
	private static AnimalBreedingModel sInstance;

	public static readonly string ROOT_KEY = "AnimalBreeding";

	public static void Initializer(AnimalDatabaseConnector pConnector) {
		// Clearing the cache here keeps Get from returning a record loaded through a previously
		// supplied connector.
		sInstance = null;
		sConnector = pConnector;



		Dictionary<string,Type> fields = new Dictionary<string,Type>();
		fields.Add("BaseInstanceId", typeof(int));
		fields.Add("MaterialInstanceId", typeof(int));
		fields.Add("BreedingMasterIds", typeof(List<>));
		fields.Add("RetryCount", typeof(int));
		fields.Add("IsEnd", typeof(int));
		fields.Add("IsInEvolution", typeof(bool));
		sFields = fields;
		// new string[1] holds a single null entry, so no field is named as a key; this class also
		// does not override PrimaryIdentifier.
		sConnector.RegisterModel<AnimalBreedingModel>("AnimalBreeding", new string[1]);
	}
	public override string RootIdentifier { get { return "AnimalBreeding"; } }
	public static ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }
	public void Clear(bool pNotify) {
		sConnector.Remove(this, pNotify);
	}
	public static bool TableExists { get { return sConnector.TableExists<AnimalBreedingModel>(); } }
	public static void NotifyAll() { sConnector.NotifyAll<AnimalBreedingModel>(); }
	public static void Truncate(bool pNotify) { sConnector.Truncate<AnimalBreedingModel>(pNotify); sInstance = null; }

	protected override DatabaseConnector DBConnector { get { return sConnector;  } }
	public override Dictionary<string,Type> Fields { get { return sFields; } }

	public int BaseInstanceId {
		get { return getData<int>("BaseInstanceId");  }
		set { setData("BaseInstanceId", value);  }
		}
	public int MaterialInstanceId {
		get { return getData<int>("MaterialInstanceId");  }
		set { setData("MaterialInstanceId", value);  }
		}
	public List<int> BreedingMasterIds {
		get { return getData<List<int>>("BreedingMasterIds");  }
		set { setData("BreedingMasterIds", value);  }
		}
	public int RetryCount {
		get { return getData<int>("RetryCount");  }
		set { setData("RetryCount", value);  }
		}
	public int IsEnd {
		get { return getData<int>("IsEnd");  }
		set { setData("IsEnd", value);  }
		}
	public bool IsInEvolution {
		get { return getData<bool>("IsInEvolution");  }
		set { setData("IsInEvolution", value);  }
		}
	/// <summary>
	/// With pCreateIfNotExisting true the connector is asked only while nothing is cached, so later
	/// calls reuse one object. With false it is asked on every call and whatever it returns
	/// replaces the cache. If Initializer never ran, the cached value (null by default) is
	/// returned.
	/// </summary>
	public static AnimalBreedingModel Get(bool pCreateIfNotExisting = true) {
		if(sConnector != null) {
			if(sInstance == null || !pCreateIfNotExisting) {
				sInstance = sConnector.Get<AnimalBreedingModel>(pCreateIfNotExisting);
			}
		}
		return sInstance;
	}
	/// <summary>
	/// Returns null before Initializer; the new record is not written to sInstance, so a later
	/// Get(true) may still return an older cached record.
	/// </summary>
	public static AnimalBreedingModel Create() {
		if(sConnector == null) { return null; }
		return sConnector.Create<AnimalBreedingModel>();
	}
}

}
