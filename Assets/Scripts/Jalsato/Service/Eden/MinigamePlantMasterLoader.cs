/*
 * Reads the encrypted MinigamePlant master file, parses its JSON and stores the rows as a table
 * under "MinigamePlant" in the dictionary database's "Master" map. Load truncates
 * MasterMinigamePlantModel first, then converts each top-level entry into a dictionary of eight
 * integer fields. Because the table is built completely before the final assignment, a failure
 * while parsing leaves any earlier stored table in place.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Jalsato.Ville;
using Jalsato.Ville.DB;

namespace Jalsato.Service.Eden
{
	public class MinigamePlantMasterLoader
	{
		public readonly static string NAME = "MinigamePlant";
		public readonly static string FILE_PATH = EdenConstants.MASTER_DATA_PATH + "MinigamePlant.txt";

		/// <summary>
		/// Volatile so a thread skipping the lock in Instance never sees a half-built loader.
		/// </summary>
		private static volatile MinigamePlantMasterLoader sInst = null;
		private static object sLock = new object();

		public MinigamePlantMasterLoader() {}

		/// <summary>
		/// The inner null check under the lock ensures only one loader is created even when threads
		/// race on first access.
		/// </summary>
		public static MinigamePlantMasterLoader Instance 
		{
			get {
				if (sInst == null) {
					lock (sLock) {
						if (sInst == null)
						{
							sInst = new MinigamePlantMasterLoader();
						}
					}
				}
				return sInst;
			}
		}
		/// <summary>
		/// After this, Instance creates a new loader on its next read.
		/// </summary>
		public static void DestroyInstance() 
		{
			if (sInst != null) {
				sInst = null;
			}
		}
		
		public void Load()
		{
			// Happens before reading, so the model is emptied even if the file turns out to be
			// missing.
			MasterMinigamePlantModel.Truncate(false);
			
			// テキストデータ読込
			byte[] inputBytes = TripleDESUtility.ReadEncryptedBytes(FILE_PATH);
			if (inputBytes == null)
			{
				throw new AnimalException(AnimalError.MASTER_DATA_LOAD_FROM_FILE_FAILED, "Master data file for " + NAME + "Text could not be found");
			}
			
			Dictionary<string, object> MasterMinigamePlant = new Dictionary<string, object>();
			
			// JSONの配列をDictionaryに変換
			var Encoder = new UTF8Encoding();
			Jalsato.Ville.LitJson.JsonData jsonData = Jalsato.Ville.LitJson.JsonMapper.ToObject(Encoder.GetString(inputBytes));
			
			// An empty JSON object skips this loop and still stores an empty table, replacing the
			// previous one.
			foreach (string key in jsonData.Keys)
			{
				MasterMinigamePlant[key] = new Dictionary<string, object>();
				// All eight fields are parsed with Convert.ToInt32, so any value whose text is not
				// a whole number within int range throws and stops the load.
				Jalsato.Ville.LitJson.JsonData data = jsonData[key];
				
		        (MasterMinigamePlant[key] as Dictionary<string, object>).Add("MinigameMasterId", Convert.ToInt32(data["minigame_master_id"].ToString()));
		        (MasterMinigamePlant[key] as Dictionary<string, object>).Add("PlantMasterId", Convert.ToInt32(data["plant_master_id"].ToString()));
		        (MasterMinigamePlant[key] as Dictionary<string, object>).Add("Type", Convert.ToInt32(data["type"].ToString()));
		        (MasterMinigamePlant[key] as Dictionary<string, object>).Add("NormalOdds", Convert.ToInt32(data["normal_odds"].ToString()));
		        (MasterMinigamePlant[key] as Dictionary<string, object>).Add("MegaOdds", Convert.ToInt32(data["mega_odds"].ToString()));
		        (MasterMinigamePlant[key] as Dictionary<string, object>).Add("DisplayTime", Convert.ToInt32(data["display_time"].ToString()));
		        (MasterMinigamePlant[key] as Dictionary<string, object>).Add("Stamina", Convert.ToInt32(data["stamina"].ToString()));
		        (MasterMinigamePlant[key] as Dictionary<string, object>).Add("AcquireScore", Convert.ToInt32(data["acquire_score"].ToString()));
		}
			
			// Dictionaryデータベースに登録
			DictionaryDatabase database = (DictionaryDatabase)AnimalDatabaseConnector.GetInstance("Dictionary").GetDatabase();
			var dataMap = database.Data;
			
			if (!dataMap.ContainsKey("Master")) {
				dataMap.Add("Master", new Dictionary<string, object>());
			}
			
			((Dictionary<string, object>)dataMap["Master"])["MinigamePlant"] = MasterMinigamePlant;
		}
	}
}
