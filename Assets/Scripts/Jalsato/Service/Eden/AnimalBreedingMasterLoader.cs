/*
 * Loads the AnimalBreeding master table. Each member of the JSON object in the file at FILE_PATH
 * becomes a dictionary of eight integer fields, from Id through BreedGem, and the whole set is
 * placed under Master["AnimalBreeding"] in the shared Dictionary database. Load is the only member
 * that does work; Instance just supplies a lazily built singleton.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;
using Jalsato.Ville.DB;
namespace Jalsato.Service.Eden
{
	public class AnimalBreedingMasterLoader
	{

public static readonly string NAME = "AnimalBreeding";
public static readonly string FILE_PATH = EdenConstants.MASTER_DATA_PATH + "AnimalBreeding.txt";
private static volatile AnimalBreedingMasterLoader sInst = null;
private static object sLock = new object();
public static AnimalBreedingMasterLoader Instance
{
	get
	{
		if (sInst == null)
		{
			lock (sLock)
			{
				if (sInst == null)
				{
					sInst = new AnimalBreedingMasterLoader();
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
	// Called before the file is read, so it has already run by the time a missing file makes Load
	// throw.
	MasterAnimalBreedingModel.Truncate(false);

	byte[] data = TripleDESUtility.ReadEncryptedBytes(FILE_PATH);
	if(data == null){
		throw new AnimalException(AnimalError.MASTER_DATA_LOAD_FROM_FILE_FAILED, "Master data file for " + NAME + "Text could not be found");
	}

	// All records are collected here first, and the database is touched only after the loop. A
	// conversion error partway through therefore leaves the stored Master["AnimalBreeding"] entry
	// as it was.
	Dictionary<string, object> values = new Dictionary<string,object>();
	JsonData jsonData = JsonMapper.ToObject(Encoding.UTF8.GetString(data));
	foreach(string key in jsonData.Keys)
	{
		values[key] = new Dictionary<string, object>();
		// For a member "7": {"id": "7", "odds": 30, ...}, values["7"]["Id"] becomes the int 7 and
		// values["7"]["Odds"] the int 30.
		JsonData aData = jsonData[key];
		(values[key] as Dictionary<string, object>).Add("Id", Convert.ToInt32(aData["id"].ToString()));
		(values[key] as Dictionary<string, object>).Add("BaseAnimalId", Convert.ToInt32(aData["base_animal_id"].ToString()));
		(values[key] as Dictionary<string, object>).Add("MaterialAnimalId", Convert.ToInt32(aData["material_animal_id"].ToString()));
		(values[key] as Dictionary<string, object>).Add("BreedAnimalId", Convert.ToInt32(aData["breed_animal_id"].ToString()));
		(values[key] as Dictionary<string, object>).Add("Odds", Convert.ToInt32(aData["odds"].ToString()));
		(values[key] as Dictionary<string, object>).Add("BreedTime", Convert.ToInt32(aData["breed_time"].ToString()));
		(values[key] as Dictionary<string, object>).Add("BreedLp", Convert.ToInt32(aData["breed_lp"].ToString()));
		(values[key] as Dictionary<string, object>).Add("BreedGem", Convert.ToInt32(aData["breed_gem"].ToString()));
	}

	// Dictionaryデータベースに読み込み
	DictionaryDatabase db = (DictionaryDatabase)AnimalDatabaseConnector.GetInstance("Dictionary").GetDatabase();
	Dictionary<string, object> dbValues = db.Data;
	if(!dbValues.ContainsKey("Master")) { dbValues.Add("Master", new Dictionary<string, object>());}
	(dbValues["Master"] as Dictionary<string, object>)["AnimalBreeding"] = values;
}

	}
}
