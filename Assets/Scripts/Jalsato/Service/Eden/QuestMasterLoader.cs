/*
 * Loads the Quest master file and stores its rows under "Quest" in the dictionary database's
 * "Master" map. After MasterQuestModel is truncated, the file is decrypted, decoded as UTF-8 and
 * parsed as a JSON object. Each entry becomes a dictionary mixing text fields with integer fields
 * for conditions, incentives and priority. The table replaces any previous Quest table only after
 * every entry has converted.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Jalsato.Ville;
using Jalsato.Ville.DB;

namespace Jalsato.Service.Eden
{
	public class QuestMasterLoader
	{
		public readonly static string NAME = "Quest";
		public readonly static string FILE_PATH = EdenConstants.MASTER_DATA_PATH + "Quest.txt";

		/// <summary>
		/// Volatile so Instance's first, unlocked null check sees a completely constructed loader.
		/// </summary>
		private static volatile QuestMasterLoader sInst = null;
		private static object sLock = new object();

		public QuestMasterLoader() {}

		/// <summary>
		/// The lock plus second null test guarantee a single loader even under concurrent first
		/// access.
		/// </summary>
		public static QuestMasterLoader Instance 
		{
			get {
				if (sInst == null) {
					lock (sLock) {
						if (sInst == null)
						{
							sInst = new QuestMasterLoader();
						}
					}
				}
				return sInst;
			}
		}
		/// <summary>
		/// Resets the shared loader so the next Instance read makes another.
		/// </summary>
		public static void DestroyInstance() 
		{
			if (sInst != null) {
				sInst = null;
			}
		}
		
		public void Load()
		{
			// Emptied before the file read, so a missing file still leaves the model truncated.
			MasterQuestModel.Truncate(false);
			
			// テキストデータ読込
			byte[] inputBytes = TripleDESUtility.ReadEncryptedBytes(FILE_PATH);
			// The thrown message reads "Master data file for QuestText could not be found".
			if (inputBytes == null)
			{
				throw new AnimalException(AnimalError.MASTER_DATA_LOAD_FROM_FILE_FAILED, "Master data file for " + NAME + "Text could not be found");
			}
			
			Dictionary<string, object> MasterQuest = new Dictionary<string, object>();
			
			// JSONの配列をDictionaryに変換
			var Encoder = new UTF8Encoding();
			Jalsato.Ville.LitJson.JsonData jsonData = Jalsato.Ville.LitJson.JsonMapper.ToObject(Encoder.GetString(inputBytes));
			
			foreach (string key in jsonData.Keys)
			{
				MasterQuest[key] = new Dictionary<string, object>();
				// Description, Hint, Title, RewardDescription and ClosedAt are stored as the text
				// of their JSON values, with ClosedAt left unparsed; the condition, incentive and
				// priority fields go through Convert.ToInt32 and throw on non-integer text.
				Jalsato.Ville.LitJson.JsonData data = jsonData[key];
				
		        (MasterQuest[key] as Dictionary<string, object>).Add("Id", Convert.ToInt32(data["id"].ToString()));
		        (MasterQuest[key] as Dictionary<string, object>).Add("Description", data["description"].ToString());
		        (MasterQuest[key] as Dictionary<string, object>).Add("Hint", data["hint"].ToString());
		        (MasterQuest[key] as Dictionary<string, object>).Add("Title", data["title"].ToString());
		        (MasterQuest[key] as Dictionary<string, object>).Add("RewardDescription", data["reward_description"].ToString());
		        (MasterQuest[key] as Dictionary<string, object>).Add("ConditionType", Convert.ToInt32(data["condition_type"].ToString()));
		        (MasterQuest[key] as Dictionary<string, object>).Add("ConditionValue", Convert.ToInt32(data["condition_value"].ToString()));
		        (MasterQuest[key] as Dictionary<string, object>).Add("ConditionCount", Convert.ToInt32(data["condition_count"].ToString()));
		        (MasterQuest[key] as Dictionary<string, object>).Add("IncentiveType1", Convert.ToInt32(data["incentive_type1"].ToString()));
		        (MasterQuest[key] as Dictionary<string, object>).Add("IncentiveValue1", Convert.ToInt32(data["incentive_value1"].ToString()));
		        (MasterQuest[key] as Dictionary<string, object>).Add("IncentiveType2", Convert.ToInt32(data["incentive_type2"].ToString()));
		        (MasterQuest[key] as Dictionary<string, object>).Add("IncentiveValue2", Convert.ToInt32(data["incentive_value2"].ToString()));
		        (MasterQuest[key] as Dictionary<string, object>).Add("Priority", Convert.ToInt32(data["priority"].ToString()));
		        (MasterQuest[key] as Dictionary<string, object>).Add("ClosedAt", data["closed_at"].ToString());
		}
			
			// Dictionaryデータベースに登録
			DictionaryDatabase database = (DictionaryDatabase)AnimalDatabaseConnector.GetInstance("Dictionary").GetDatabase();
			// The cast above requires the "Dictionary" connection to hold a DictionaryDatabase.
			var dataMap = database.Data;
			
			if (!dataMap.ContainsKey("Master")) {
				dataMap.Add("Master", new Dictionary<string, object>());
			}
			
			((Dictionary<string, object>)dataMap["Master"])["Quest"] = MasterQuest;
		}
	}
}
