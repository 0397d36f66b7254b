/*
 * Loads the PlantGimmick master file, where each JSON entry links a PlantMasterId to an
 * AnimalMasterId, and stores the rows under "PlantGimmick" in the database's "Master" map.
 * MasterPlantGimmickModel is truncated first; the table is assigned only after every entry has
 * parsed.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Jalsato.Ville;
using Jalsato.Ville.DB;

namespace Jalsato.Service.Eden
{
	public class PlantGimmickMasterLoader
	{
		public readonly static string NAME = "PlantGimmick";
		public readonly static string FILE_PATH = EdenConstants.MASTER_DATA_PATH + "PlantGimmick.txt";

		/// <summary>
		/// Volatile so Instance's unlocked check sees a complete object.
		/// </summary>
		private static volatile PlantGimmickMasterLoader sInst = null;
		private static object sLock = new object();

		public PlantGimmickMasterLoader() {}

		/// <summary>
		/// Lazily creates the single loader, locking only until it exists.
		/// </summary>
		public static PlantGimmickMasterLoader Instance 
		{
			get {
				if (sInst == null) {
					lock (sLock) {
						if (sInst == null)
						{
							sInst = new PlantGimmickMasterLoader();
						}
					}
				}
				return sInst;
			}
		}
		/// <summary>
		/// Resets the shared loader so the next Instance read makes a new one.
		/// </summary>
		public static void DestroyInstance() 
		{
			if (sInst != null) {
				sInst = null;
			}
		}
		
		public void Load()
		{
			// Truncation precedes the read, so it happens even when the file is missing.
			MasterPlantGimmickModel.Truncate(false);
			
			// テキストデータ読込
			byte[] inputBytes = TripleDESUtility.ReadEncryptedBytes(FILE_PATH);
			if (inputBytes == null)
			{
				throw new AnimalException(AnimalError.MASTER_DATA_LOAD_FROM_FILE_FAILED, "Master data file for " + NAME + "Text could not be found");
			}
			
			Dictionary<string, object> MasterPlantGimmick = new Dictionary<string, object>();
			
			// JSONの配列をDictionaryに変換
			var Encoder = new UTF8Encoding();
			Jalsato.Ville.LitJson.JsonData jsonData = Jalsato.Ville.LitJson.JsonMapper.ToObject(Encoder.GetString(inputBytes));
			
			foreach (string key in jsonData.Keys)
			{
				MasterPlantGimmick[key] = new Dictionary<string, object>();
				// Both ids must be integer text; Convert.ToInt32 throws on anything else, ending
				// Load with nothing stored.
				Jalsato.Ville.LitJson.JsonData data = jsonData[key];
				
		        (MasterPlantGimmick[key] as Dictionary<string, object>).Add("PlantMasterId", Convert.ToInt32(data["plant_master_id"].ToString()));
		        (MasterPlantGimmick[key] as Dictionary<string, object>).Add("AnimalMasterId", Convert.ToInt32(data["animal_master_id"].ToString()));
		}
			
			// Dictionaryデータベースに登録
			DictionaryDatabase database = (DictionaryDatabase)AnimalDatabaseConnector.GetInstance("Dictionary").GetDatabase();
			// The assignment below replaces any earlier PlantGimmick table wholesale rather than
			// merging entries.
			var dataMap = database.Data;
			
			if (!dataMap.ContainsKey("Master")) {
				dataMap.Add("Master", new Dictionary<string, object>());
			}
			
			((Dictionary<string, object>)dataMap["Master"])["PlantGimmick"] = MasterPlantGimmick;
		}
	}
}
