/*
 * Loads the TutorialText master table into the "TutorialText" entry of the Dictionary database's
 * "Master" node. Each row has the same three string fields as the Text table: Name, LangCode and
 * Content. Instance lazily creates a shared loader, and DestroyInstance discards it. Load clears
 * MasterTutorialTextModel, then reads, parses and stores the rows.
 */
using Jalsato.Ville;
using Jalsato.Ville.DB;
using Jalsato.Ville.LitJson;
using System.Collections.Generic;
using System.Text;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// マスターデータ（TutorialText）の処理を提供するクラスです
    /// </summary>
    public class TutorialTextMasterLoader
    {
        /// <summary>
        /// マスターデータ名
        /// </summary>
        public static readonly string NAME = "TutorialText";

        /// <summary>
        /// マスターデータファイルパス
        /// </summary>
        public static readonly string FILE_PATH = EdenConstants.MASTER_DATA_PATH + "TutorialText.txt";

        /// <summary>
        /// シングルトンインスタンス
        /// </summary>
        private static volatile TutorialTextMasterLoader sInst = null;

        /// <summary>
        /// ロックオブジェクト
        /// </summary>
        private static object sLock = new object();

        /// <summary>
        /// シングルトンインスタンス
        /// </summary>
        public static TutorialTextMasterLoader Instance
        {
            get 
            {
                // The same double-checked locking as the other loaders guarantees that concurrent
                // first callers share one instance.
                if (sInst == null)
                {
                    lock (sLock)
                    {
                        if (sInst == null)
                        {
                            sInst = new TutorialTextMasterLoader();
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
            // Dropping the loader does not remove the "TutorialText" table from the database.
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
            // Truncation runs before the read, so if the read or parse fails, the model is left
            // empty.
            MasterTutorialTextModel.Truncate(false);

            byte[] arr = TripleDESUtility.ReadEncryptedBytes(FILE_PATH);
            // Null bytes mean the file could not be read. An AnimalException is thrown, and the
            // database is left unchanged.
            if (arr == null)
            {
                throw new AnimalException(AnimalError.MASTER_DATA_LOAD_FROM_FILE_FAILED, "Master data file for " + NAME + "Text could not be found", null, false);
            }

            // Filled completely before it is stored, so a failure partway through the loop never
            // leaves a half-built table in the database.
            var data = new Dictionary<string, object>();

            // The bytes are decoded as UTF-8 and then parsed as JSON.
            JsonData jd_temp = JsonMapper.ToObject(new UTF8Encoding().GetString(arr));
            // All three fields are copied as strings, so any row with name, lang_code and content
            // converts without number-format errors. For example, {"x": {"name": "n", "lang_code":
            // "l", "content": "c"}} becomes data["x"] with Name "n", LangCode "l" and Content "c".
            foreach (string t_key in jd_temp.Keys)
            {
                data[t_key] = new Dictionary<string, object>();
                JsonData jd = jd_temp[t_key];
                (data[t_key] as Dictionary<string, object>).Add("Name", jd["name"].ToString());
                (data[t_key] as Dictionary<string, object>).Add("LangCode", jd["lang_code"].ToString());
                (data[t_key] as Dictionary<string, object>).Add("Content", jd["content"].ToString());
            }

            // The database from the "Dictionary" connector is cast to DictionaryDatabase, the same
            // store every loader writes to.
            var db = (DictionaryDatabase)AnimalDatabaseConnector.GetInstance("Dictionary").GetDatabase();
            Dictionary<string, object> all = db.Data;
            // Creates the "Master" node if no loader has done so yet. The "TutorialText" entry
            // then replaces any earlier copy.
            if (!all.ContainsKey("Master"))
            {
                all.Add("Master", new Dictionary<string, object>());
            }
            ((Dictionary<string, object>)all["Master"])["TutorialText"] = data;
        }
    }
}
