/*
 * Loads the PlantGrowth master file and stores its rows under "PlantGrowth" in the dictionary
 * database's "Master" map. Each JSON entry becomes a dictionary of four ints: Id, BorderCount,
 * BonusType and BonusValue. MasterPlantGrowthModel is truncated before reading, and the table is
 * only published after all entries parse.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Jalsato.Ville;
using Jalsato.Ville.DB;

namespace Jalsato.Service.Eden
{
	public class PlantGrowthMasterLoader
	{
		public readonly static string NAME = "PlantGrowth";
		public readonly static string FILE_PATH = EdenConstants.MASTER_DATA_PATH + "PlantGrowth.txt";

		/// <summary>
		/// Volatile to make the double-checked creation in Instance see a fully built loader.
		/// </summary>
		private static volatile PlantGrowthMasterLoader sInst = null;
		private static object sLock = new object();

		public PlantGrowthMasterLoader() {}

		/// <summary>
		/// Only the first caller to find the field null under the lock creates the loader.
		/// </summary>
		public static PlantGrowthMasterLoader Instance 
		{
			get {
				if (sInst == null) {
					lock (sLock) {
						if (sInst == null)
						{
							sInst = new PlantGrowthMasterLoader();
						}
					}
				}
				return sInst;
			}
		}
		/// <summary>
		/// Clears the shared loader; Load keeps no instance state, so a new one behaves the same.
		/// </summary>
		public static void DestroyInstance() 
		{
			if (sInst != null) {
				sInst = null;
			}
		}
		
		public void Load()
		{
			// Runs before the file read, so a failed read still leaves the model truncated.
			MasterPlantGrowthModel.Truncate(false);
			
			// テキストデータ読込
			byte[] inputBytes = TripleDESUtility.ReadEncryptedBytes(FILE_PATH);
			if (inputBytes == null)
			{
				throw new AnimalException(AnimalError.MASTER_DATA_LOAD_FROM_FILE_FAILED, "Master data file for " + NAME + "Text could not be found");
			}
			
			Dictionary<string, object> MasterPlantGrowth = new Dictionary<string, object>();
			
			// JSONの配列をDictionaryに変換
			var Encoder = new UTF8Encoding();
			Jalsato.Ville.LitJson.JsonData jsonData = Jalsato.Ville.LitJson.JsonMapper.ToObject(Encoder.GetString(inputBytes));
			
			foreach (string key in jsonData.Keys)
			{
				MasterPlantGrowth[key] = new Dictionary<string, object>();
				// All four values go through Convert.ToInt32, so a value like "1.5" throws
				// FormatException and no table is stored.
				Jalsato.Ville.LitJson.JsonData data = jsonData[key];
				
		        (MasterPlantGrowth[key] as Dictionary<string, object>).Add("Id", Convert.ToInt32(data["id"].ToString()));
		        (MasterPlantGrowth[key] as Dictionary<string, object>).Add("BorderCount", Convert.ToInt32(data["border_count"].ToString()));
		        (MasterPlantGrowth[key] as Dictionary<string, object>).Add("BonusType", Convert.ToInt32(data["bonus_type"].ToString()));
		        (MasterPlantGrowth[key] as Dictionary<string, object>).Add("BonusValue", Convert.ToInt32(data["bonus_value"].ToString()));
		}
			
			// Dictionaryデータベースに登録
			DictionaryDatabase database = (DictionaryDatabase)AnimalDatabaseConnector.GetInstance("Dictionary").GetDatabase();
			// If "Master" is absent it is created; otherwise the existing map keeps its other
			// tables.
			var dataMap = database.Data;
			
			if (!dataMap.ContainsKey("Master")) {
				dataMap.Add("Master", new Dictionary<string, object>());
			}
			
			((Dictionary<string, object>)dataMap["Master"])["PlantGrowth"] = MasterPlantGrowth;
		}
	}
}
