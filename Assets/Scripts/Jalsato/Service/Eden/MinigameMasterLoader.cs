/*
 * Builds the minigame master table from an encrypted JSON file and publishes it into the shared
 * in-memory dictionary database. Load truncates MasterMinigameModel, decrypts and UTF-8 decodes
 * the file, and turns each top-level JSON entry into a dictionary of PascalCase fields. The
 * finished table replaces whatever sits under "Minigame" inside the database's "Master" map. The
 * loader keeps no table state, so Instance only gives callers one shared object to call Load on.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Jalsato.Ville;
using Jalsato.Ville.DB;

namespace Jalsato.Service.Eden
{
	public class MinigameMasterLoader
	{
		/// <summary>
		/// Feeds only the not-found error message; the storage key at the end of Load is a separate
		/// literal with the same text, so renaming one leaves the other unchanged.
		/// </summary>
		public readonly static string NAME = "Minigame";
		public readonly static string FILE_PATH = EdenConstants.MASTER_DATA_PATH + "Minigame.txt";

		/// <summary>
		/// Volatile so the unlocked null test in Instance sees a fully constructed object published
		/// by another thread.
		/// </summary>
		private static volatile MinigameMasterLoader sInst = null;
		private static object sLock = new object();

		public MinigameMasterLoader() {}

		/// <summary>
		/// Double-checked locking: the lock is taken only while no instance exists, and the second
		/// null test stops two racing threads from each creating one.
		/// </summary>
		public static MinigameMasterLoader Instance 
		{
			get {
				if (sInst == null) {
					lock (sLock) {
						if (sInst == null)
						{
							sInst = new MinigameMasterLoader();
						}
					}
				}
				return sInst;
			}
		}
		/// <summary>
		/// Clearing the field makes the next Instance read build a new loader, which behaves the
		/// same because Load uses no instance fields.
		/// </summary>
		public static void DestroyInstance() 
		{
			if (sInst != null) {
				sInst = null;
			}
		}
		
		public void Load()
		{
			// Runs before the file is read, so a missing or unparsable file still leaves the model
			// truncated.
			MasterMinigameModel.Truncate(false);
			
			// テキストデータ読込
			byte[] inputBytes = TripleDESUtility.ReadEncryptedBytes(FILE_PATH);
			// The message joins NAME with "Text", giving "Master data file for MinigameText could
			// not be found".
			if (inputBytes == null)
			{
				throw new AnimalException(AnimalError.MASTER_DATA_LOAD_FROM_FILE_FAILED, "Master data file for " + NAME + "Text could not be found");
			}
			
			Dictionary<string, object> MasterMinigame = new Dictionary<string, object>();
			
			// JSONの配列をDictionaryに変換
			var Encoder = new UTF8Encoding();
			Jalsato.Ville.LitJson.JsonData jsonData = Jalsato.Ville.LitJson.JsonMapper.ToObject(Encoder.GetString(inputBytes));
			
			// Every numeric field goes through Convert.ToInt32 on its text, so "30" gives 30,
			// while "30.5" throws FormatException and "3000000000" throws OverflowException,
			// ending the load before anything is stored.
			foreach (string key in jsonData.Keys)
			{
				MasterMinigame[key] = new Dictionary<string, object>();
				// Each entry gets a new dictionary, so the Add calls below never collide; Name and
				// StoryText1 to StoryText6 stay strings, and all other fields become ints.
				Jalsato.Ville.LitJson.JsonData data = jsonData[key];
				
		        (MasterMinigame[key] as Dictionary<string, object>).Add("Id", Convert.ToInt32(data["id"].ToString()));
		        (MasterMinigame[key] as Dictionary<string, object>).Add("IslandMasterId", Convert.ToInt32(data["island_master_id"].ToString()));
		        (MasterMinigame[key] as Dictionary<string, object>).Add("Type", Convert.ToInt32(data["type"].ToString()));
		        (MasterMinigame[key] as Dictionary<string, object>).Add("TypeAttr", Convert.ToInt32(data["type_attr"].ToString()));
		        (MasterMinigame[key] as Dictionary<string, object>).Add("RelatedMinigameId", Convert.ToInt32(data["related_minigame_id"].ToString()));
		        (MasterMinigame[key] as Dictionary<string, object>).Add("AnimalMasterId", Convert.ToInt32(data["animal_master_id"].ToString()));
		        (MasterMinigame[key] as Dictionary<string, object>).Add("RequiredHeart", Convert.ToInt32(data["required_heart"].ToString()));
		        (MasterMinigame[key] as Dictionary<string, object>).Add("GameType", Convert.ToInt32(data["game_type"].ToString()));
		        (MasterMinigame[key] as Dictionary<string, object>).Add("PlayTime", Convert.ToInt32(data["play_time"].ToString()));
		        (MasterMinigame[key] as Dictionary<string, object>).Add("PlantAppearanceInterval", Convert.ToInt32(data["plant_appearance_interval"].ToString()));
		        (MasterMinigame[key] as Dictionary<string, object>).Add("GemAppearanceRate", Convert.ToInt32(data["gem_appearance_rate"].ToString()));
		        (MasterMinigame[key] as Dictionary<string, object>).Add("RequestPlantScoreRate", Convert.ToInt32(data["request_plant_score_rate"].ToString()));
		        (MasterMinigame[key] as Dictionary<string, object>).Add("ScoreS", Convert.ToInt32(data["score_s"].ToString()));
		        (MasterMinigame[key] as Dictionary<string, object>).Add("ScoreA", Convert.ToInt32(data["score_a"].ToString()));
		        (MasterMinigame[key] as Dictionary<string, object>).Add("ScoreB", Convert.ToInt32(data["score_b"].ToString()));
		        (MasterMinigame[key] as Dictionary<string, object>).Add("Name", data["name"].ToString());
		        (MasterMinigame[key] as Dictionary<string, object>).Add("StoryText1", data["story_text1"].ToString());
		        (MasterMinigame[key] as Dictionary<string, object>).Add("StoryText2", data["story_text2"].ToString());
		        (MasterMinigame[key] as Dictionary<string, object>).Add("StoryText3", data["story_text3"].ToString());
		        (MasterMinigame[key] as Dictionary<string, object>).Add("StoryText4", data["story_text4"].ToString());
		        (MasterMinigame[key] as Dictionary<string, object>).Add("StoryText5", data["story_text5"].ToString());
		        (MasterMinigame[key] as Dictionary<string, object>).Add("StoryText6", data["story_text6"].ToString());
		}
			
			// Dictionaryデータベースに登録
			DictionaryDatabase database = (DictionaryDatabase)AnimalDatabaseConnector.GetInstance("Dictionary").GetDatabase();
			var dataMap = database.Data;
			
			if (!dataMap.ContainsKey("Master")) {
				// "Master" is created only when absent, so tables stored there by other loaders
				// survive.
				dataMap.Add("Master", new Dictionary<string, object>());
			}
			
			((Dictionary<string, object>)dataMap["Master"])["Minigame"] = MasterMinigame;
		}
	}
}
