/*
 * Loads the main Animal master table. The file at FILE_PATH is read through TripleDESUtility and
 * parsed as a JSON object of records. Each record becomes a dictionary of 21 fields, Name as text
 * and the other 20 as integers, and the set is stored as Master["Animal"] in the shared Dictionary
 * database. Load runs in a fixed order: truncate the model, read and parse, build every record,
 * then write the table. The database therefore changes only after all records convert.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;
using Jalsato.Ville.DB;
namespace Jalsato.Service.Eden
{
	public class AnimalMasterLoader
	{

public static readonly string NAME = "Animal";
public static readonly string FILE_PATH = EdenConstants.MASTER_DATA_PATH + "Animal.txt";
private static volatile AnimalMasterLoader sInst = null;
private static object sLock = new object();
public static AnimalMasterLoader Instance
{
	get
	{
		if (sInst == null)
		{
			lock (sLock)
			{
				if (sInst == null)
				{
					sInst = new AnimalMasterLoader();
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
	// Runs first, so it has been called even when the read or a conversion then fails.
	MasterAnimalModel.Truncate(false);

	byte[] data = TripleDESUtility.ReadEncryptedBytes(FILE_PATH);
	// A null result is the only read failure handled here; it becomes an AnimalException carrying
	// MASTER_DATA_LOAD_FROM_FILE_FAILED.
	if(data == null){
		throw new AnimalException(AnimalError.MASTER_DATA_LOAD_FROM_FILE_FAILED, "Master data file for " + NAME + "Text could not be found");
	}

	Dictionary<string, object> values = new Dictionary<string,object>();
	// UTF-8 decoding keeps non-ASCII text in fields such as name intact before LitJson parses it.
	JsonData jsonData = JsonMapper.ToObject(Encoding.UTF8.GetString(data));
	foreach(string key in jsonData.Keys)
	{
		values[key] = new Dictionary<string, object>();
		// Field names are copied one to one from snake_case to PascalCase, for example level_max
		// to LevelMax. Each Add targets a fresh dictionary, so no name can collide. A value of
		// "99" or 99 gives 99, while "1.5" or "abc" throws FormatException.
		JsonData aData = jsonData[key];
		(values[key] as Dictionary<string, object>).Add("Id", Convert.ToInt32(aData["id"].ToString()));
		(values[key] as Dictionary<string, object>).Add("Name", aData["name"].ToString());
		(values[key] as Dictionary<string, object>).Add("Rarity", Convert.ToInt32(aData["rarity"].ToString()));
		(values[key] as Dictionary<string, object>).Add("Category", Convert.ToInt32(aData["category"].ToString()));
		(values[key] as Dictionary<string, object>).Add("TypeMasterId", Convert.ToInt32(aData["type_master_id"].ToString()));
		(values[key] as Dictionary<string, object>).Add("ActionMasterId", Convert.ToInt32(aData["action_master_id"].ToString()));
		(values[key] as Dictionary<string, object>).Add("GrowthType", Convert.ToInt32(aData["growth_type"].ToString()));
		(values[key] as Dictionary<string, object>).Add("LevelMax", Convert.ToInt32(aData["level_max"].ToString()));
		(values[key] as Dictionary<string, object>).Add("PowerBase", Convert.ToInt32(aData["power_base"].ToString()));
		(values[key] as Dictionary<string, object>).Add("PowerMax", Convert.ToInt32(aData["power_max"].ToString()));
		(values[key] as Dictionary<string, object>).Add("SpeedBase", Convert.ToInt32(aData["speed_base"].ToString()));
		(values[key] as Dictionary<string, object>).Add("SpeedMax", Convert.ToInt32(aData["speed_max"].ToString()));
		(values[key] as Dictionary<string, object>).Add("GrowthLpBase", Convert.ToInt32(aData["growth_lp_base"].ToString()));
		(values[key] as Dictionary<string, object>).Add("PriceBase", Convert.ToInt32(aData["price_base"].ToString()));
		(values[key] as Dictionary<string, object>).Add("RequiredGem", Convert.ToInt32(aData["required_gem"].ToString()));
		(values[key] as Dictionary<string, object>).Add("RequiredCount", Convert.ToInt32(aData["required_count"].ToString()));
		(values[key] as Dictionary<string, object>).Add("FavoritePlant1", Convert.ToInt32(aData["favorite_plant1"].ToString()));
		(values[key] as Dictionary<string, object>).Add("FavoritePlant2", Convert.ToInt32(aData["favorite_plant2"].ToString()));
		(values[key] as Dictionary<string, object>).Add("FavoritePlant3", Convert.ToInt32(aData["favorite_plant3"].ToString()));
		(values[key] as Dictionary<string, object>).Add("BreedingCategory", Convert.ToInt32(aData["breeding_category"].ToString()));
		(values[key] as Dictionary<string, object>).Add("SortPriority", Convert.ToInt32(aData["sort_priority"].ToString()));
	}

	// Dictionaryデータベースに読み込み
	DictionaryDatabase db = (DictionaryDatabase)AnimalDatabaseConnector.GetInstance("Dictionary").GetDatabase();
	Dictionary<string, object> dbValues = db.Data;
	// Creates Master on first use, so whichever of these loaders runs first sets it up and later
	// ones reuse it.
	if(!dbValues.ContainsKey("Master")) { dbValues.Add("Master", new Dictionary<string, object>());}
	(dbValues["Master"] as Dictionary<string, object>)["Animal"] = values;
}

	}
}
