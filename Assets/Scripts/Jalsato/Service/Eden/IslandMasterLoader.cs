/*
 * Loads the Island master file and stores it in the shared dictionary database as Master[NAME].
 * Each row has 19 fields. Id, SizeX, SizeY, ExpandMax, LocationX and LocationY are converted to
 * integers. Name, OpenedAt, Description and Message1 through Message10 are stored as text.
 * MasterIslandModel.Truncate runs first, then the encrypted file is read and parsed, and the
 * finished table replaces any earlier Island entry. Instance supplies one shared loader object,
 * which holds no data of its own.
 */
using System;
using System.Text;
using System.Collections.Generic;

using Jalsato.Ville;
using Jalsato.Ville.LitJson;
using Jalsato.Ville.DB;

namespace Jalsato.Service.Eden
{
    public class IslandMasterLoader
    {
        public IslandMasterLoader()
        {
        }

        /// <summary>
        /// Used as the key under Master and in the not-found message.
        /// </summary>
        public static readonly string NAME = "Island";
        public static readonly string FILE_PATH = EdenConstants.MASTER_DATA_PATH
                + "Island.txt";

        /// <summary>
        /// Volatile because Instance reads it outside the lock.
        /// </summary>
        private static volatile IslandMasterLoader sInst = null;
        private static object sLock = new object();

        public static IslandMasterLoader Instance
        {
            get
            {
                if (sInst == null)
                {
                    lock (sLock)
                    {
                        // Second check under the lock, so two threads racing here create only one
                        // object.
                        if (sInst == null)
                        {
                            sInst = new IslandMasterLoader();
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

        /// <summary>
        /// Every one of the 19 source fields must exist in every row; there is no default for a
        /// missing message or description.
        /// </summary>
        public void Load()
        {
            MasterIslandModel.Truncate (false);
            
            // Reads the master file through TripleDESUtility; null means it could not be obtained.
            byte[] bytes = TripleDESUtility.ReadEncryptedBytes(FILE_PATH);
            if (bytes == null) {
                // データが取得できなかったら落とす
                throw new AnimalException (AnimalError.MASTER_DATA_LOAD_FROM_FILE_FAILED, "Master data file for " + NAME + "Text could not be found");
            }
            
            // JSONのデータ格納用
            Dictionary<string, object> jsonData = new Dictionary<string, object>();
            
            // The text is decoded as UTF-8 before LitJson parses it; a non-object top level throws
            // when Keys is enumerated.
            JsonData json = JsonMapper.ToObject(new UTF8Encoding().GetString(bytes));
            foreach (string key in json.Keys) {
                jsonData [key] = new Dictionary<string, object> ();
                // For a row with size_x 4, size_y 3 and expand_max 2, the stored values are SizeX
                // 4, SizeY 3 and ExpandMax 2. Nothing here combines or range-checks them. Values
                // of 2147483648 or more overflow Convert.ToInt32 and stop the load. The ten
                // message fields stay as separate string entries, not a list.
                JsonData data = json [key];
                (jsonData [key] as Dictionary<string, object>).Add ("Id", Convert.ToInt32 (data ["id"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("Name", (data ["name"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("SizeX", Convert.ToInt32 (data ["size_x"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("SizeY", Convert.ToInt32 (data ["size_y"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("ExpandMax", Convert.ToInt32 (data ["expand_max"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("LocationX", Convert.ToInt32 (data ["location_x"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("LocationY", Convert.ToInt32 (data ["location_y"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("OpenedAt", (data ["opened_at"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("Description", (data ["description"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("Message1", (data ["message1"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("Message2", (data ["message2"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("Message3", (data ["message3"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("Message4", (data ["message4"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("Message5", (data ["message5"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("Message6", (data ["message6"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("Message7", (data ["message7"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("Message8", (data ["message8"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("Message9", (data ["message9"].ToString ()));

                (jsonData [key] as Dictionary<string, object>).Add ("Message10", (data ["message10"].ToString ()));

            }
            
            // Reached only after every row has converted; any earlier exception leaves the
            // previous Island table in place.
            DictionaryDatabase database = (DictionaryDatabase)AnimalDatabaseConnector.GetInstance("Dictionary").GetDatabase();

            // テーブルの作成
            Dictionary<string, object> data_master = database.Data;
            if (!data_master.ContainsKey("Master"))
            {
                data_master.Add("Master", new Dictionary<string, object>());
            }
            
            ((Dictionary<string, object>)data_master["Master"])[NAME] = jsonData;
            
        }
        
    }
}
