/*
 * Loads the Plant master file and stores it under "Plant" in the dictionary database's "Master"
 * map. After MasterPlantModel is truncated, the file is decrypted and UTF-8 decoded, and each
 * top-level JSON entry becomes a dictionary holding Name as text and seven integer fields, among
 * them TypeMasterId and GrowthMasterId. Instance and DestroyInstance manage one shared loader.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Jalsato.Ville;
using Jalsato.Ville.DB;

namespace Jalsato.Service.Eden
{
	public class PlantMasterLoader
	{
		public readonly static string NAME = "Plant";
		public readonly static string FILE_PATH = EdenConstants.MASTER_DATA_PATH + "Plant.txt";

		/// <summary>
		/// Volatile so the unlocked null test in Instance reads a fully published loader.
		/// </summary>
		private static volatile PlantMasterLoader sInst = null;
		private static object sLock = new object();

		public PlantMasterLoader() {}

		/// <summary>
		/// Double-checked locking: racing threads share the single loader made inside the lock.
		/// </summary>
		public static PlantMasterLoader Instance 
		{
			get {
				if (sInst == null) {
					lock (sLock) {
						if (sInst == null)
						{
							sInst = new PlantMasterLoader();
						}
					}
				}
				return sInst;
			}
		}
		/// <summary>
		/// Forces Instance to build a new loader on next use.
		/// </summary>
		public static void DestroyInstance() 
		{
			if (sInst != null) {
				sInst = null;
			}
		}
		
		public void Load()
		{
			// Runs before reading, so the model is truncated even if the load then fails.
			MasterPlantModel.Truncate(false);
			
			// テキストデータ読込
			byte[] inputBytes = TripleDESUtility.ReadEncryptedBytes(FILE_PATH);
			if (inputBytes == null)
			{
				throw new AnimalException(AnimalError.MASTER_DATA_LOAD_FROM_FILE_FAILED, "Master data file for " + NAME + "Text could not be found");
			}
			
			Dictionary<string, object> MasterPlant = new Dictionary<string, object>();
			
			// JSONの配列をDictionaryに変換
			var Encoder = new UTF8Encoding();
			Jalsato.Ville.LitJson.JsonData jsonData = Jalsato.Ville.LitJson.JsonMapper.ToObject(Encoder.GetString(inputBytes));
			
			foreach (string key in jsonData.Keys)
			{
				MasterPlant[key] = new Dictionary<string, object>();
				// Name is kept as text; the other seven fields use Convert.ToInt32, so any
				// non-integer among them throws and aborts the whole load.
				Jalsato.Ville.LitJson.JsonData data = jsonData[key];
				
		        (MasterPlant[key] as Dictionary<string, object>).Add("Id", Convert.ToInt32(data["id"].ToString()));
		        (MasterPlant[key] as Dictionary<string, object>).Add("Name", data["name"].ToString());
		        (MasterPlant[key] as Dictionary<string, object>).Add("Category", Convert.ToInt32(data["category"].ToString()));
		        (MasterPlant[key] as Dictionary<string, object>).Add("TypeMasterId", Convert.ToInt32(data["type_master_id"].ToString()));
		        (MasterPlant[key] as Dictionary<string, object>).Add("GrowthMasterId", Convert.ToInt32(data["growth_master_id"].ToString()));
		        (MasterPlant[key] as Dictionary<string, object>).Add("GrowthTime", Convert.ToInt32(data["growth_time"].ToString()));
		        (MasterPlant[key] as Dictionary<string, object>).Add("AquireLp", Convert.ToInt32(data["aquire_lp"].ToString()));
		        (MasterPlant[key] as Dictionary<string, object>).Add("AquireExp", Convert.ToInt32(data["aquire_exp"].ToString()));
		}
			
			// Dictionaryデータベースに登録
			DictionaryDatabase database = (DictionaryDatabase)AnimalDatabaseConnector.GetInstance("Dictionary").GetDatabase();
			var dataMap = database.Data;
			
			if (!dataMap.ContainsKey("Master")) {
				// Creates "Master" only when missing, keeping tables that other loaders already
				// stored.
				dataMap.Add("Master", new Dictionary<string, object>());
			}
			
			((Dictionary<string, object>)dataMap["Master"])["Plant"] = MasterPlant;
		}
	}
}
