/*
 * Loads the PlantCollection master file, a JSON object of entries each pairing a PlantMasterId
 * with a CollectionMasterId, and publishes it under "PlantCollection" in the dictionary database's
 * "Master" map. MasterPlantCollectionModel is truncated before the file is read.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Jalsato.Ville;
using Jalsato.Ville.DB;

namespace Jalsato.Service.Eden
{
	public class PlantCollectionMasterLoader
	{
		public readonly static string NAME = "PlantCollection";
		public readonly static string FILE_PATH = EdenConstants.MASTER_DATA_PATH + "PlantCollection.txt";

		/// <summary>
		/// Volatile so the double-checked read in Instance is consistent across threads.
		/// </summary>
		private static volatile PlantCollectionMasterLoader sInst = null;
		private static object sLock = new object();

		public PlantCollectionMasterLoader() {}

		/// <summary>
		/// The second null test inside the lock keeps racing threads from creating two loaders.
		/// </summary>
		public static PlantCollectionMasterLoader Instance 
		{
			get {
				if (sInst == null) {
					lock (sLock) {
						if (sInst == null)
						{
							sInst = new PlantCollectionMasterLoader();
						}
					}
				}
				return sInst;
			}
		}
		/// <summary>
		/// The next Instance access rebuilds the loader.
		/// </summary>
		public static void DestroyInstance() 
		{
			if (sInst != null) {
				sInst = null;
			}
		}
		
		public void Load()
		{
			MasterPlantCollectionModel.Truncate(false);
			
			// テキストデータ読込
			byte[] inputBytes = TripleDESUtility.ReadEncryptedBytes(FILE_PATH);
			// A null read becomes AnimalException with MASTER_DATA_LOAD_FROM_FILE_FAILED after the
			// model has already been truncated.
			if (inputBytes == null)
			{
				throw new AnimalException(AnimalError.MASTER_DATA_LOAD_FROM_FILE_FAILED, "Master data file for " + NAME + "Text could not be found");
			}
			
			Dictionary<string, object> MasterPlantCollection = new Dictionary<string, object>();
			
			// JSONの配列をDictionaryに変換
			var Encoder = new UTF8Encoding();
			Jalsato.Ville.LitJson.JsonData jsonData = Jalsato.Ville.LitJson.JsonMapper.ToObject(Encoder.GetString(inputBytes));
			
			foreach (string key in jsonData.Keys)
			{
				MasterPlantCollection[key] = new Dictionary<string, object>();
				// Both ids are converted with Convert.ToInt32; a value outside int range throws
				// OverflowException.
				Jalsato.Ville.LitJson.JsonData data = jsonData[key];
				
		        (MasterPlantCollection[key] as Dictionary<string, object>).Add("PlantMasterId", Convert.ToInt32(data["plant_master_id"].ToString()));
		        (MasterPlantCollection[key] as Dictionary<string, object>).Add("CollectionMasterId", Convert.ToInt32(data["collection_master_id"].ToString()));
		}
			
			// Dictionaryデータベースに登録
			DictionaryDatabase database = (DictionaryDatabase)AnimalDatabaseConnector.GetInstance("Dictionary").GetDatabase();
			var dataMap = database.Data;
			
			if (!dataMap.ContainsKey("Master")) {
				// Adding "Master" only when missing keeps the tables that other loaders stored.
				dataMap.Add("Master", new Dictionary<string, object>());
			}
			
			((Dictionary<string, object>)dataMap["Master"])["PlantCollection"] = MasterPlantCollection;
		}
	}
}
