/*
 * Reads the Shop master file, turns each top-level JSON entry into a dictionary of named fields,
 * and stores the result as the "Shop" table under the "Master" node of the Dictionary database.
 * Instance lazily creates one shared loader, and DestroyInstance lets the next access build
 * another. Load empties MasterShopModel, reads and parses the file, then replaces the stored table
 * in a single assignment.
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
    /// マスターデータ（Shop）の処理を提供するクラスです
    /// </summary>
    public class ShopMasterLoader
    {
        /// <summary>
        /// マスターデータ名
        /// </summary>
        public static readonly string NAME = "Shop";

        /// <summary>
        /// マスターデータファイルパス
        /// </summary>
        public static readonly string FILE_PATH = EdenConstants.MASTER_DATA_PATH + "Shop.txt";

        /// <summary>
        /// シングルトンインスタンス
        /// </summary>
        private static volatile ShopMasterLoader sInst = null;

        /// <summary>
        /// ロックオブジェクト
        /// </summary>
        private static object sLock = new object();

        /// <summary>
        /// シングルトンインスタンス
        /// </summary>
        public static ShopMasterLoader Instance
        {
            get 
            {
                // Same double-checked locking as MasterLoader.Instance. The unlocked check keeps
                // later reads lock-free, and the locked recheck prevents a second instance.
                if (sInst == null)
                {
                    lock (sLock)
                    {
                        if (sInst == null)
                        {
                            sInst = new ShopMasterLoader();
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
            // Only the loader reference is cleared. The "Shop" table already stored in the
            // database is left as it is.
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
            // The model is emptied before the file is read, so if the read or the parse below
            // throws, MasterShopModel is left empty.
            MasterShopModel.Truncate(false);

            // The bytes come back from TripleDESUtility.ReadEncryptedBytes. A null result, rather
            // than an empty array, is treated as the missing-file case.
            byte[] arr = TripleDESUtility.ReadEncryptedBytes(FILE_PATH);
            if (arr == null)
            {
                // The exception carries MASTER_DATA_LOAD_FROM_FILE_FAILED, so callers can tell a
                // load failure apart from other errors.
                throw new AnimalException(AnimalError.MASTER_DATA_LOAD_FROM_FILE_FAILED, "Master data file for " + NAME + "Text could not be found", null, false);
            }

            // Keyed by each top-level JSON key, with one field dictionary per entry.
            var data = new Dictionary<string, object>();

            // The bytes are decoded as UTF-8 and parsed as JSON. The loop below expects the root
            // to be an object whose values are objects.
            JsonData jd_temp = JsonMapper.ToObject(new UTF8Encoding().GetString(arr));
            // Each field's text form goes through Convert.ToInt32, except closed_at, which is kept
            // as a string. For example, {"7": {"id": 7, "quantity": 10, ...}} becomes data["7"]
            // with Id = 7 and Quantity = 10. Text such as "1.5" throws FormatException, and
            // "3000000000" throws OverflowException, which stops the whole load.
            foreach (string t_key in jd_temp.Keys)
            {
                data[t_key] = new Dictionary<string, object>();
                JsonData jd = jd_temp[t_key];
                (data[t_key] as Dictionary<string, object>).Add("Id", Convert.ToInt32(jd["id"].ToString()));
                (data[t_key] as Dictionary<string, object>).Add("IslandMasterId", Convert.ToInt32(jd["island_master_id"].ToString()));
                (data[t_key] as Dictionary<string, object>).Add("Category", Convert.ToInt32(jd["category"].ToString()));
                (data[t_key] as Dictionary<string, object>).Add("MasterId", Convert.ToInt32(jd["master_id"].ToString()));
                (data[t_key] as Dictionary<string, object>).Add("PurchaseType", Convert.ToInt32(jd["purchase_type"].ToString()));
                (data[t_key] as Dictionary<string, object>).Add("Quantity", Convert.ToInt32(jd["quantity"].ToString()));
                (data[t_key] as Dictionary<string, object>).Add("PurchasePrice", Convert.ToInt32(jd["purchase_price"].ToString()));
                (data[t_key] as Dictionary<string, object>).Add("IsDiscount", Convert.ToInt32(jd["is_discount"].ToString()));
                (data[t_key] as Dictionary<string, object>).Add("DiscountPrice", Convert.ToInt32(jd["discount_price"].ToString()));
                (data[t_key] as Dictionary<string, object>).Add("IsNew", Convert.ToInt32(jd["is_new"].ToString()));
                (data[t_key] as Dictionary<string, object>).Add("IsPickup", Convert.ToInt32(jd["is_pickup"].ToString()));
                (data[t_key] as Dictionary<string, object>).Add("ClosedAt", jd["closed_at"].ToString());
            }

            // The cast requires the "Dictionary" connector's database to be a DictionaryDatabase.
            // Any other type throws InvalidCastException.
            var db = (DictionaryDatabase)AnimalDatabaseConnector.GetInstance("Dictionary").GetDatabase();
            // all is the database's live dictionary, so the changes below show up directly in the
            // database.
            Dictionary<string, object> all = db.Data;
            // The first loader to run creates the "Master" node. Later ones reuse it, and "Shop"
            // then overwrites any previous table as a whole instead of merging into it.
            if (!all.ContainsKey("Master"))
            {
                all.Add("Master", new Dictionary<string, object>());
            }
            ((Dictionary<string, object>)all["Master"])["Shop"] = data;
        }
    }
}
