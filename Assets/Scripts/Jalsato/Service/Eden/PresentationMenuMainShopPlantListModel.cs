/*
 * Maps the rows of a list table, keyed by integer Id, onto typed properties backed by an
 * AnimalDatabaseConnector. Initializer stores the connector, publishes a seventeen-column map and
 * registers the model under ROOT_KEY with "Id" as its key. Each property reads and writes its
 * column by name through getData and setData. The static methods send table-wide requests (per-Id
 * lookup and creation, counting, finding, ordered access, bulk update) to the shared connector.
 * Only Get, Create, ElementAt and UpdateAll check for a missing connector; the other static
 * members expect Initializer to have run.
 */
using Jalsato.Ville;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Jalsato.Service.Eden {
    public class PresentationMenuMainShopPlantListModel: Model {

        public static readonly string ROOT_KEY = "Presentation.MenuMainShopPlantList";
        /// <summary>
        /// One connector for all instances and static members; null until Initializer assigns it.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;

        public static void Initializer(AnimalDatabaseConnector pConnector) {
            sConnector = pConnector;

            // The seventeen entries must agree in name and type with the properties below.
            // Thumbnail is typed UIPlantData here, and Price, SalePrice and Discount are typed
            // DigitNum.
            Dictionary<string, Type> lColumns = new Dictionary<string, Type>() {
                 {"Id", typeof(int)},
                 {"AnimalIcon", typeof(bool)},
                 {"Locked", typeof(bool)},
                 {"Master", typeof(string)},
                 {"Name", typeof(string)},
                 {"NewIcon", typeof(bool)},
                 {"Price", typeof(DigitNum)},
                 {"Reward", typeof(string)},
                 {"SaleIcon", typeof(bool)},
                 {"Stamp", typeof(string)},
                 {"Thumbnail", typeof(UIPlantData)},
                 {"Time", typeof(string)},
                 {"UnlockLevelText", typeof(string)},
                 {"PriceIcon", typeof(string)},
                 {"SalePrice", typeof(DigitNum)},
                 {"Discount", typeof(DigitNum)},
                 {"EventIcon", typeof(bool)}
            };

            // Set before RegisterModel so the Fields override returns this map from the moment of
            // registration.
            sFields = lColumns;

            // The key column passed here is "Id", the same name that PrimaryIdentifier reports and
            // that the Id property reads.
            sConnector.RegisterModel<PresentationMenuMainShopPlantListModel>(ROOT_KEY, "Id");
        }


        public override string RootIdentifier {
            get {
                return ROOT_KEY;
            }
        }

        /// <summary>
        /// Builds a fresh array on every read, so changes made by a caller do not carry over.
        /// </summary>
        public override string[] PrimaryIdentifier {
            get {
                return new string[]{"Id"};
            }
        }

        /// <summary>
        /// Uses sConnector directly; called before Initializer it would dereference null.
        /// </summary>
        public static System.Collections.ICollection Keys {
            get {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }

        /// <summary>
        /// Deletes just this row through the connector; pNotify is forwarded as given.
        /// </summary>
        public void Clear(bool pNotify) {
            sConnector.Remove(this, pNotify);
        }

        public static bool TableExists {
            get {
                return sConnector.TableExists<PresentationMenuMainShopPlantListModel>();
            }
        }

        public static void NotifyAll() {
            sConnector.NotifyAll<PresentationMenuMainShopPlantListModel>();
        }

        /// <summary>
        /// Clears every row of this model's table at once, unlike Clear, which works on a single
        /// instance.
        /// </summary>
        public static void Truncate(bool pNotify) {
            sConnector.Truncate<PresentationMenuMainShopPlantListModel>(pNotify);
        }


        protected override DatabaseConnector DBConnector {
            get {
                return sConnector;
            }
        }

        /// <summary>
        /// Shared column map assigned in Initializer and exposed through the Fields override.
        /// </summary>
        private static Dictionary<string, Type> sFields;
        public override Dictionary<string, Type> Fields {
            get {
                return sFields;
            }
        }

        public int Id
        {
            get {
                return getData<int>("Id");
            }
            set {
                setData("Id", value);
            }
        }

        /// <summary>
        /// Gathers the Id value of each row of this model's table from the connector.
        /// </summary>
        public static List<int> GetAllId() {
            return sConnector.GetAll<int>(typeof(PresentationMenuMainShopPlantListModel), "Id");
        }

        public bool AnimalIcon
        {
            get {
                return getData<bool>("AnimalIcon");
            }
            set {
                setData("AnimalIcon", value);
            }
        }

        public bool Locked
        {
            get {
                return getData<bool>("Locked");
            }
            set {
                setData("Locked", value);
            }
        }

        public string Master
        {
            get {
                return getData<string>("Master");
            }
            set {
                setData("Master", value);
            }
        }

        public string Name
        {
            get {
                return getData<string>("Name");
            }
            set {
                setData("Name", value);
            }
        }

        public bool NewIcon
        {
            get {
                return getData<bool>("NewIcon");
            }
            set {
                setData("NewIcon", value);
            }
        }

        public DigitNum Price
        {
            get {
                return getData<DigitNum>("Price");
            }
            set {
                setData("Price", value);
            }
        }

        public string Reward
        {
            get {
                return getData<string>("Reward");
            }
            set {
                setData("Reward", value);
            }
        }

        public bool SaleIcon
        {
            get {
                return getData<bool>("SaleIcon");
            }
            set {
                setData("SaleIcon", value);
            }
        }

        public string Stamp
        {
            get {
                return getData<string>("Stamp");
            }
            set {
                setData("Stamp", value);
            }
        }

        public UIPlantData Thumbnail
        {
            get {
                return getData<UIPlantData>("Thumbnail");
            }
            set {
                setData("Thumbnail", value);
            }
        }

        public string Time
        {
            get {
                return getData<string>("Time");
            }
            set {
                setData("Time", value);
            }
        }

        public string UnlockLevelText
        {
            get {
                return getData<string>("UnlockLevelText");
            }
            set {
                setData("UnlockLevelText", value);
            }
        }

        public string PriceIcon
        {
            get {
                return getData<string>("PriceIcon");
            }
            set {
                setData("PriceIcon", value);
            }
        }

        public DigitNum SalePrice
        {
            get {
                return getData<DigitNum>("SalePrice");
            }
            set {
                setData("SalePrice", value);
            }
        }

        public DigitNum Discount
        {
            get {
                return getData<DigitNum>("Discount");
            }
            set {
                setData("Discount", value);
            }
        }

        public bool EventIcon
        {
            get {
                return getData<bool>("EventIcon");
            }
            set {
                setData("EventIcon", value);
            }
        }

        /// <summary>
        /// Returns null when the connector is absent. Otherwise it wraps pId in a one-element array
        /// matching the Id key. For example, Get(12, false) sends {12} and false to the connector.
        /// </summary>
        public static PresentationMenuMainShopPlantListModel Get(int pId, bool pCreateIfNotExisting=true)
        {
            if (sConnector == null) {
                return null;
            }
            return sConnector.Get<PresentationMenuMainShopPlantListModel>(new object[]{pId}, pCreateIfNotExisting);
        }

        /// <summary>
        /// Null without a connector; otherwise it passes the id, wrapped in an array as in Get, to
        /// the connector's Create.
        /// </summary>
        public static PresentationMenuMainShopPlantListModel Create(int pId)
        {
            if (sConnector == null) {
                return null;
            }
            return sConnector.Create<PresentationMenuMainShopPlantListModel>(new object[] {pId});
        }

        public static int Count
        {
            get {
                return sConnector.Count<PresentationMenuMainShopPlantListModel>();
            }
        }

        public static bool IsEmpty
        {
            get {
                return sConnector.IsEmpty<PresentationMenuMainShopPlantListModel>();
            }
        }

        public static IEnumerable<PresentationMenuMainShopPlantListModel> Find()
        {
            IEnumerable<PresentationMenuMainShopPlantListModel> lResult = sConnector.Find<PresentationMenuMainShopPlantListModel>();
            return lResult;
        }

        /// <summary>
        /// Returns null when no connector is set. pOrderByAttr defaults to null and pAscending to
        /// true, and both reach the connector unchanged.
        /// </summary>
        public static PresentationMenuMainShopPlantListModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            if (sConnector == null) {
                return null;
            }
            return sConnector.ElementAt<PresentationMenuMainShopPlantListModel>(pIndex, pOrderByAttr, pAscending);
        }

        /// <summary>
        /// Yields 0 without a connector; otherwise it returns whatever the connector's UpdateAll
        /// returns. The optional condition field and value are passed through as null when omitted.
        /// </summary>
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
        {
            if(sConnector == null) {
                return 0;
            }
            return sConnector.UpdateAll<PresentationMenuMainShopPlantListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }

    } //PresentationMenuMainShopPlantListModel
} //Jalsato.Service.Eden
