/*
 * Loads the Collection master table, four integers per record from Id to ConditionValue, from the
 * file at FILE_PATH into Master["Collection"] of the shared Dictionary database, behind a lazily
 * created singleton.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;
using Jalsato.Ville.DB;
namespace Jalsato.Service.Eden
{
	public class CollectionMasterLoader
	{

public static readonly string NAME = "Collection";
public static readonly string FILE_PATH = EdenConstants.MASTER_DATA_PATH + "Collection.txt";
private static volatile CollectionMasterLoader sInst = null;
private static object sLock = new object();
public static CollectionMasterLoader Instance
{
	get
	{
		if (sInst == null)
		{
			lock (sLock)
			{
				if (sInst == null)
				{
					sInst = new CollectionMasterLoader();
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
	// Called before the read, so it runs even if the file is missing.
	MasterCollectionModel.Truncate(false);

	byte[] data = TripleDESUtility.ReadEncryptedBytes(FILE_PATH);
	if(data == null){
		throw new AnimalException(AnimalError.MASTER_DATA_LOAD_FROM_FILE_FAILED, "Master data file for " + NAME + "Text could not be found");
	}

	Dictionary<string, object> values = new Dictionary<string,object>();
	JsonData jsonData = JsonMapper.ToObject(Encoding.UTF8.GetString(data));
	foreach(string key in jsonData.Keys)
	{
		values[key] = new Dictionary<string, object>();
		// Each of the four fields is converted with Convert.ToInt32 after ToString, so
		// "condition_value": "-5" gives -5. A null or missing value throws and aborts the load
		// before anything is stored.
		JsonData aData = jsonData[key];
		(values[key] as Dictionary<string, object>).Add("Id", Convert.ToInt32(aData["id"].ToString()));
		(values[key] as Dictionary<string, object>).Add("Type", Convert.ToInt32(aData["type"].ToString()));
		(values[key] as Dictionary<string, object>).Add("ConditionType", Convert.ToInt32(aData["condition_type"].ToString()));
		(values[key] as Dictionary<string, object>).Add("ConditionValue", Convert.ToInt32(aData["condition_value"].ToString()));
	}

	// Dictionaryデータベースに読み込み
	DictionaryDatabase db = (DictionaryDatabase)AnimalDatabaseConnector.GetInstance("Dictionary").GetDatabase();
	Dictionary<string, object> dbValues = db.Data;
	// Only this table's slot inside Master is replaced; tables stored by other loaders are left in
	// place.
	if(!dbValues.ContainsKey("Master")) { dbValues.Add("Master", new Dictionary<string, object>());}
	(dbValues["Master"] as Dictionary<string, object>)["Collection"] = values;
}

	}
}
