/*
 * Loads the MinigameEvent master file into a table of rows and stores it under Master in the
 * shared dictionary database. Each row has integer Id, EventType, AssetId, ScheduleId1 and
 * ScheduleId2, plus OpenedAt and ClosedAt as unparsed text. Load truncates the model, reads and
 * checks the file, converts every row into a local dictionary, and only then replaces
 * Master[NAME]. The static Instance gives one lazily created loader, and DestroyInstance lets it
 * be rebuilt.
 */
using System;
using System.Text;
using System.Collections.Generic;

using Jalsato.Ville;
using Jalsato.Ville.LitJson;
using Jalsato.Ville.DB;

namespace Jalsato.Service.Eden
{
    public class MinigameEventMasterLoader
    {
        public MinigameEventMasterLoader()
        {
        }

        public static readonly string NAME = "MinigameEvent";
        public static readonly string FILE_PATH = EdenConstants.MASTER_DATA_PATH
                + "MinigameEvent.txt";

        /// <summary>
        /// Holds the lazily created loader; it is set only inside the lock in Instance.
        /// </summary>
        private static volatile MinigameEventMasterLoader sInst = null;
        private static object sLock = new object();

        /// <summary>
        /// Callers reach Load through this accessor; the object itself carries no loaded data.
        /// </summary>
        public static MinigameEventMasterLoader Instance
        {
            get
            {
                if (sInst == null)
                {
                    lock (sLock)
                    {
                        if (sInst == null)
                        {
                            sInst = new MinigameEventMasterLoader();
                        }
                    }
                }
                return sInst;
            }
        }

        public static void DestroyInstance()
        {
            if (sInst != null)
            {
                sInst = null;
            }
        }

        public void Load()
        {
            // Done first, so it still happens when a later step throws.
            MasterMinigameEventModel.Truncate (false);
            
            byte[] bytes = TripleDESUtility.ReadEncryptedBytes(FILE_PATH);
            if (bytes == null) {
                // データが取得できなかったら落とす
                throw new AnimalException (AnimalError.MASTER_DATA_LOAD_FROM_FILE_FAILED, "Master data file for " + NAME + "Text could not be found");
            }
            
            // JSONのデータ格納用
            Dictionary<string, object> jsonData = new Dictionary<string, object>();
            
            // The parsed value must be a JSON object whose values are row objects; the keys become
            // this table's row keys.
            JsonData json = JsonMapper.ToObject(new UTF8Encoding().GetString(bytes));
            foreach (string key in json.Keys) {
                jsonData [key] = new Dictionary<string, object> ();
                // A row with schedule_id1 7 and schedule_id2 "8" stores ScheduleId1 7 and
                // ScheduleId2 8, since every value is stringified before conversion. The two
                // schedule ids are kept as separate fields. opened_at and closed_at are copied as
                // text without a date check.
                JsonData data = json [key];
                (jsonData [key] as Dictionary<string, object>).Add ("Id", Convert.ToInt32 (data ["id"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("EventType", Convert.ToInt32 (data ["event_type"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("AssetId", Convert.ToInt32 (data ["asset_id"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("ScheduleId1", Convert.ToInt32 (data ["schedule_id1"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("ScheduleId2", Convert.ToInt32 (data ["schedule_id2"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("OpenedAt", (data ["opened_at"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("ClosedAt", (data ["closed_at"].ToString ()));

            }
            
            // From here the finished table is attached; any conversion error above has already
            // stopped the load without touching Master.
            DictionaryDatabase database = (DictionaryDatabase)AnimalDatabaseConnector.GetInstance("Dictionary").GetDatabase();

            // テーブルの作成
            Dictionary<string, object> data_master = database.Data;
            // Guards the Add below, since Dictionary.Add would throw if Master already existed.
            if (!data_master.ContainsKey("Master"))
            {
                data_master.Add("Master", new Dictionary<string, object>());
            }
            
            ((Dictionary<string, object>)data_master["Master"])[NAME] = jsonData;
            
        }
        
    }
}
