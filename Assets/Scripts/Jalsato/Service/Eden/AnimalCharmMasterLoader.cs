/*
 * Loads the AnimalCharm master table from the file at FILE_PATH into Master["AnimalCharm"] of the
 * shared Dictionary database. Each JSON member becomes one dictionary holding six integer fields
 * and a Name string. Callers reach Load through the lazily created Instance; DestroyInstance drops
 * it, so the next access builds a new one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;
using Jalsato.Ville.DB;
namespace Jalsato.Service.Eden
{
	public class AnimalCharmMasterLoader
	{

public static readonly string NAME = "AnimalCharm";
public static readonly string FILE_PATH = EdenConstants.MASTER_DATA_PATH + "AnimalCharm.txt";
private static volatile AnimalCharmMasterLoader sInst = null;
private static object sLock = new object();
public static AnimalCharmMasterLoader Instance
{
	get
	{
		if (sInst == null)
		{
			lock (sLock)
			{
				if (sInst == null)
				{
					sInst = new AnimalCharmMasterLoader();
				}
			}
		}
		return sInst;
	}
}

public static void DestroyInstance()
{
	if(sInst != null){
		sInst = null;
	}
}

public void Load()
{
	MasterAnimalCharmModel.Truncate(false);

	byte[] data = TripleDESUtility.ReadEncryptedBytes(FILE_PATH);
	if(data == null){
		throw new AnimalException(AnimalError.MASTER_DATA_LOAD_FROM_FILE_FAILED, "Master data file for " + NAME + "Text could not be found");
	}

	Dictionary<string, object> values = new Dictionary<string,object>();
	JsonData jsonData = JsonMapper.ToObject(Encoding.UTF8.GetString(data));
	foreach(string key in jsonData.Keys)
	{
		values[key] = new Dictionary<string, object>();
		// Name is kept as ToString output with no conversion. Every other field goes through
		// Convert.ToInt32 and throws on non-numeric text.
		JsonData aData = jsonData[key];
		(values[key] as Dictionary<string, object>).Add("Id", Convert.ToInt32(aData["id"].ToString()));
		(values[key] as Dictionary<string, object>).Add("AnimalMasterId", Convert.ToInt32(aData["animal_master_id"].ToString()));
		(values[key] as Dictionary<string, object>).Add("Power", Convert.ToInt32(aData["power"].ToString()));
		(values[key] as Dictionary<string, object>).Add("Speed", Convert.ToInt32(aData["speed"].ToString()));
		(values[key] as Dictionary<string, object>).Add("SalePrice", Convert.ToInt32(aData["sale_price"].ToString()));
		(values[key] as Dictionary<string, object>).Add("RequiredPiece", Convert.ToInt32(aData["required_piece"].ToString()));
		(values[key] as Dictionary<string, object>).Add("Name", aData["name"].ToString());
	}

	// Dictionaryデータベースに読み込み
	DictionaryDatabase db = (DictionaryDatabase)AnimalDatabaseConnector.GetInstance("Dictionary").GetDatabase();
	// The direct cast throws InvalidCastException if the "Dictionary" connector returns another
	// database type.
	Dictionary<string, object> dbValues = db.Data;
	// If "Master" exists but holds something other than a Dictionary<string, object>, the as cast
	// on the next line yields null and the assignment throws.
	if(!dbValues.ContainsKey("Master")) { dbValues.Add("Master", new Dictionary<string, object>());}
	(dbValues["Master"] as Dictionary<string, object>)["AnimalCharm"] = values;
}

	}
}
