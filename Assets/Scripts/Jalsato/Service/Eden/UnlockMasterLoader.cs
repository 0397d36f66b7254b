/*
 * Loads the Unlock master table into the "Unlock" entry of the Dictionary database's "Master"
 * node. Each top-level JSON entry becomes four integers: TargetType, TargetValue, ConditionType
 * and ConditionValue. Rows have no Id field, so the JSON key is the only thing that identifies
 * them. Instance lazily creates a shared loader, and DestroyInstance drops it. Load clears
 * MasterUnlockModel before replacing the stored table.
 */
using Jalsato.Ville;
using Jalsato.Ville.DB;
using Jalsato.Ville.LitJson;
using System;
using System.Collections.Generic;
using System.Text;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// マスターデータ（Unlock）の処理を提供するクラスです
    /// </summary>
    public class UnlockMasterLoader
    {
        /// <summary>
        /// マスターデータ名
        /// </summary>
        public static readonly string NAME = "Unlock";

        /// <summary>
        /// マスターデータファイルパス
        /// </summary>
        public static readonly string FILE_PATH = EdenConstants.MASTER_DATA_PATH + "Unlock.txt";

        /// <summary>
        /// シングルトンインスタンス
        /// </summary>
        private static volatile UnlockMasterLoader sInst = null;

        /// <summary>
        /// ロックオブジェクト
        /// </summary>
        private static object sLock = new object();

        /// <summary>
        /// シングルトンインスタンス
        /// </summary>
        public static UnlockMasterLoader Instance
        {
            get 
            {
                // Double-checked locking: there is no lock after creation, and the recheck under
                // sLock prevents two instances.
                if (sInst == null)
                {
                    lock (sLock)
                    {
                        if (sInst == null)
                        {
                            sInst = new UnlockMasterLoader();
                        }
                    }
                }
                return sInst;
            }
        }

        /// <summary>
        /// インスタンスの破棄
        /// </summary>
        public static void DestroyInstance()
        {
            // Clearing the loader reference leaves the stored "Unlock" table in place.
            if (sInst != null)
            {
                sInst = null;
            }
        }

        /// <summary>
        /// マスターデータファイル読み込み処理
        /// </summary>
        public void Load()
        {
            // The model is emptied first, so it stays empty if anything below throws.
            MasterUnlockModel.Truncate(false);

            byte[] arr = TripleDESUtility.ReadEncryptedBytes(FILE_PATH);
            // A null read result aborts the load with MASTER_DATA_LOAD_FROM_FILE_FAILED before
            // anything is parsed.
            if (arr == null)
            {
                throw new AnimalException(AnimalError.MASTER_DATA_LOAD_FROM_FILE_FAILED, "Master data file for " + NAME + "Text could not be found", null, false);
            }

            // Maps each JSON key to that row's four integer fields. The table is stored only after
            // all rows have converted.
            var data = new Dictionary<string, object>();

            // UTF-8 text is parsed as JSON. The root must be an object whose values are objects.
            JsonData jd_temp = JsonMapper.ToObject(new UTF8Encoding().GetString(arr));
            // All four fields go through Convert.ToInt32 on their text. For example, {"9":
            // {"target_type": 1, "target_value": 20, "condition_type": 2, "condition_value": 5}}
            // becomes TargetType 1, TargetValue 20, ConditionType 2 and ConditionValue 5. Text
            // like "2.0" throws FormatException.
            foreach (string t_key in jd_temp.Keys)
            {
                data[t_key] = new Dictionary<string, object>();
                JsonData jd = jd_temp[t_key];
                (data[t_key] as Dictionary<string, object>).Add("TargetType", Convert.ToInt32(jd["target_type"].ToString()));
                (data[t_key] as Dictionary<string, object>).Add("TargetValue", Convert.ToInt32(jd["target_value"].ToString()));
                (data[t_key] as Dictionary<string, object>).Add("ConditionType", Convert.ToInt32(jd["condition_type"].ToString()));
                (data[t_key] as Dictionary<string, object>).Add("ConditionValue", Convert.ToInt32(jd["condition_value"].ToString()));
            }

            // The store is the "Dictionary" connector's database, and it must be a
            // DictionaryDatabase.
            var db = (DictionaryDatabase)AnimalDatabaseConnector.GetInstance("Dictionary").GetDatabase();
            Dictionary<string, object> all = db.Data;
            // The "Master" node is created only when missing. The "Unlock" entry then replaces the
            // previous table as a whole.
            if (!all.ContainsKey("Master"))
            {
                all.Add("Master", new Dictionary<string, object>());
            }
            ((Dictionary<string, object>)all["Master"])["Unlock"] = data;
        }
    }
}
