/*
 * Loads the Schedule master file and stores its rows under "Schedule" in the dictionary database's
 * "Master" map. MasterScheduleModel is truncated first, and each JSON entry keeps Id and
 * DurationTime as ints and StartAt as the text of its JSON value.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Jalsato.Ville;
using Jalsato.Ville.DB;

namespace Jalsato.Service.Eden
{
	public class ScheduleMasterLoader
	{
		public readonly static string NAME = "Schedule";
		public readonly static string FILE_PATH = EdenConstants.MASTER_DATA_PATH + "Schedule.txt";

		/// <summary>
		/// Volatile to back the double-checked creation in Instance.
		/// </summary>
		private static volatile ScheduleMasterLoader sInst = null;
		private static object sLock = new object();

		public ScheduleMasterLoader() {}

		/// <summary>
		/// Creates the shared loader once; later reads skip the lock.
		/// </summary>
		public static ScheduleMasterLoader Instance 
		{
			get {
				if (sInst == null) {
					lock (sLock) {
						if (sInst == null)
						{
							sInst = new ScheduleMasterLoader();
						}
					}
				}
				return sInst;
			}
		}
		/// <summary>
		/// The next Instance read creates a new loader.
		/// </summary>
		public static void DestroyInstance() 
		{
			if (sInst != null) {
				sInst = null;
			}
		}
		
		public void Load()
		{
			// Runs before the read, so failure to read the file still truncates the model.
			MasterScheduleModel.Truncate(false);
			
			// テキストデータ読込
			byte[] inputBytes = TripleDESUtility.ReadEncryptedBytes(FILE_PATH);
			if (inputBytes == null)
			{
				throw new AnimalException(AnimalError.MASTER_DATA_LOAD_FROM_FILE_FAILED, "Master data file for " + NAME + "Text could not be found");
			}
			
			Dictionary<string, object> MasterSchedule = new Dictionary<string, object>();
			
			// JSONの配列をDictionaryに変換
			var Encoder = new UTF8Encoding();
			Jalsato.Ville.LitJson.JsonData jsonData = Jalsato.Ville.LitJson.JsonMapper.ToObject(Encoder.GetString(inputBytes));
			
			foreach (string key in jsonData.Keys)
			{
				MasterSchedule[key] = new Dictionary<string, object>();
				// StartAt is stored as text without parsing, so its format is left to whoever
				// reads the table; Id and DurationTime throw on non-integer text.
				Jalsato.Ville.LitJson.JsonData data = jsonData[key];
				
		        (MasterSchedule[key] as Dictionary<string, object>).Add("Id", Convert.ToInt32(data["id"].ToString()));
		        (MasterSchedule[key] as Dictionary<string, object>).Add("StartAt", data["start_at"].ToString());
		        (MasterSchedule[key] as Dictionary<string, object>).Add("DurationTime", Convert.ToInt32(data["duration_time"].ToString()));
		}
			
			// Dictionaryデータベースに登録
			DictionaryDatabase database = (DictionaryDatabase)AnimalDatabaseConnector.GetInstance("Dictionary").GetDatabase();
			var dataMap = database.Data;
			
			// "Master" is added only when absent, so tables stored by other loaders remain.
			if (!dataMap.ContainsKey("Master")) {
				dataMap.Add("Master", new Dictionary<string, object>());
			}
			
			((Dictionary<string, object>)dataMap["Master"])["Schedule"] = MasterSchedule;
		}
	}
}
