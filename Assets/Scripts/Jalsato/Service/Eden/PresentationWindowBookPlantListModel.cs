/*
 * Defines a keyed table of plant list rows held in a shared AnimalDatabaseConnector. Each row
 * carries an int Id, a plant id, a stamp string, a UIPlantData thumbnail and two bool flags.
 * Initializer must run first: it stores the connector in a static field, builds the
 * field-name-to-type map and registers the table under ROOT_KEY with "Id" as key. Every property
 * then reads and writes through getData and setData by field name. The static helpers forward to
 * the same connector for lookup, creation, counting, enumeration and bulk updates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// 博物図鑑_植物一覧
    /// </summary>
    public class PresentationWindowBookPlantListModel : Model
    {
        /// <summary>
        /// Shared by all rows and by every static helper, and set only by Initializer. Get, Create,
        /// ElementAt and UpdateAll check it for null. Keys, TableExists, NotifyAll, Truncate,
        /// Count, IsEmpty, Find and the GetAll methods dereference it directly and throw
        /// NullReferenceException if Initializer has not run.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;
        /// <summary>
        /// Name-to-type map that Fields returns for every instance. Each Initializer call builds a
        /// new dictionary, so repeated initialization does not hit duplicate-key errors from Add.
        /// </summary>
        private static Dictionary<string, Type> sFields;
    	
        public static readonly string ROOT_KEY = "Presentation.WindowBookPlantList";

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;

            sFields = new Dictionary<string, Type>();
            sFields.Add("Id", typeof(int));
            sFields.Add("PlantMasterId", typeof(int));
            sFields.Add("Stamp", typeof(string));
            sFields.Add("Thumbnail", typeof(UIPlantData));
            sFields.Add("NewIcon", typeof(bool));
            sFields.Add("AnimalIcon", typeof(bool));

            // Registration happens after sFields is filled, and the key name "Id" is the same one
            // PrimaryIdentifier returns and the Id property reads.
            sConnector.RegisterModel<PresentationWindowBookPlantListModel>(ROOT_KEY, "Id");
        }

        public override string RootIdentifier
        {
            get { return ROOT_KEY; }
        }

        public override string[] PrimaryIdentifier
        {
            // Builds a new array on each call, so callers cannot alter the key list that others
            // see.
            get { return new String[]{"Id"}; }
        }

        public static ICollection Keys
        {
            get { return sConnector.GetKeys(ROOT_KEY); }
        }

        public void Clear(bool pNotify)
        {
            // Removes this row from the connector's store, passing pNotify through unchanged.
            sConnector.Remove(this, pNotify);
        }

        public static bool TableExists
        {
            get { return sConnector.TableExists<PresentationWindowBookPlantListModel>(); }
        }
        
        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationWindowBookPlantListModel>();
        }
        
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationWindowBookPlantListModel>(pNotify);
        }

        protected override DatabaseConnector DBConnector
        {
            get { return sConnector; }
        }

        public override Dictionary<string, Type> Fields
        {
            get { return sFields; }
        }
    	
        /// <summary>
        /// 図鑑モデルId
        /// </summary>
        public int Id
        {
            // The field-name string matches the name added to sFields in Initializer, so the
            // getter and setter address the same field.
            get { return getData<int>("Id"); }
            set { setData("Id", value); }
        }

        public static List<int> GetAllId()
        {
            // Collects the Id field across all rows as a List<int>; the type argument is the int
            // registered for "Id".
            return sConnector.GetAll<int>(typeof (PresentationWindowBookPlantListModel), "Id");
        }
        	
        /// <summary>
        /// 植物Id
        /// </summary>
        public int PlantMasterId
        {
            get { return getData<int>("PlantMasterId"); }
            set { setData("PlantMasterId", value); }
        }

        public static List<int> GetAllPlantMasterId()
        {
            return sConnector.GetAll<int>(typeof (PresentationWindowBookPlantListModel), "PlantMasterId");
        }
        	
        /// <summary>
        /// 刻印外枠
        /// </summary>
        public string Stamp
        {
            get { return getData<string>("Stamp"); }
            set { setData("Stamp", value); }
        }
        	
        /// <summary>
        /// プランサムネイル
        /// </summary>
        public UIPlantData Thumbnail
        {
            get { return getData<UIPlantData>("Thumbnail"); }
            set { setData("Thumbnail", value); }
        }
        	
        /// <summary>
        /// NEWマーク
        /// </summary>
        public bool NewIcon
        {
            get { return getData<bool>("NewIcon"); }
            set { setData("NewIcon", value); }
        }
        	
        /// <summary>
        /// なつき度マーク
        /// </summary>
        public bool AnimalIcon
        {
            get { return getData<bool>("AnimalIcon"); }
            set { setData("AnimalIcon", value); }
        }
               
        public static PresentationWindowBookPlantListModel Get(int pId, bool pCreateIfNotExisting = true)
        {
            if (sConnector == null) {
                return null;
            }
            // The single key is wrapped as object[]{pId}, in the same order as PrimaryIdentifier.
            // For example, Get(7) asks for the row keyed 7 and passes the default
            // pCreateIfNotExisting of true to the connector. Returns null when Initializer has not
            // set the connector.
            return sConnector.Get<PresentationWindowBookPlantListModel>(new object[]{pId}, pCreateIfNotExisting);
        }

        public static PresentationWindowBookPlantListModel Create(int pId)
        {
            if (sConnector == null) {
                return null;
            }
            // Wraps the key the same way as Get, but calls the connector's Create instead of Get.
            return sConnector.Create<PresentationWindowBookPlantListModel>(new object[]{pId});
        }
        
        public static int Count
        {
            get { return sConnector.Count<PresentationWindowBookPlantListModel>(); }
        }

        public static bool IsEmpty
        {
            get { return sConnector.IsEmpty<PresentationWindowBookPlantListModel>(); }
        }

        public static IEnumerable<PresentationWindowBookPlantListModel> Find()
        {
            IEnumerable<PresentationWindowBookPlantListModel> result = sConnector.Find<PresentationWindowBookPlantListModel>();
            return result;
        }

        public static PresentationWindowBookPlantListModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) {
            if (sConnector == null) {
                return null;
            }
            // pIndex, pOrderByAttr and pAscending are forwarded unchanged; a null pOrderByAttr
            // leaves any ordering to the connector. Returns null when the connector is unset.
            return sConnector.ElementAt<PresentationWindowBookPlantListModel>(pIndex, pOrderByAttr, pAscending);
        }

        /// <summary>
        /// コンディション条件に合致したレコードをpUpdateField, pUpdateValueで一括更新
        /// pConditionField, pConditionValue が null なら条件なし（全て更新）
        /// </summary>
        /// <param name="pUpdateField">Update field.</param>
        /// <param name="pUpdateValue">Update value.</param>
        /// <param name="pConditionField">Condition field.</param>
        /// <param name="pConditionValue">Condition value.</param>
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) {
            if (sConnector == null) {
                return 0;
            }
            // For example, UpdateAll("NewIcon", false, "PlantMasterId", 12) forwards all four
            // arguments and returns the connector's int result as is. When the connector is unset
            // it returns 0 without any update.
            return sConnector.UpdateAll<PresentationWindowBookPlantListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }
        
	}
}
