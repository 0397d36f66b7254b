/*
 * Maps one table of list rows, keyed by an integer Id, onto typed properties that read and write
 * through an AnimalDatabaseConnector. Initializer must run first. It stores the connector in a
 * static field, publishes the column-name-to-type map, and registers the model under ROOT_KEY with
 * "Id" as the key column. Each instance property then reads or writes its own column through the
 * base Model's getData and setData, using the same string name as in the map. The static members
 * pass table-wide work (lookup by Id, counting, finding, ordered access, bulk update) to that one
 * shared connector.
 */
using Jalsato.Ville;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Jalsato.Service.Eden {
    public class PresentationMenuMainShopDecorationListModel: Model {

        public static readonly string ROOT_KEY = "Presentation.MenuMainShopDecorationList";
        /// <summary>
        /// Shared by every instance and every static member of this model. It stays null until
        /// Initializer runs, and a later Initializer call replaces it for all of them.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;

        public static void Initializer(AnimalDatabaseConnector pConnector) {
            sConnector = pConnector;

            // Each key must match, letter for letter, the string that a property below passes to
            // getData and setData, and each Type must match that property's type. The map holds
            // fifteen columns, Id included.
            Dictionary<string, Type> lColumns = new Dictionary<string, Type>() {
                 {"Id", typeof(int)},
                 {"HealingIcon", typeof(bool)},
                 {"Healing", typeof(string)},
                 {"Locked", typeof(bool)},
                 {"Name", typeof(string)},
                 {"NewIcon", typeof(bool)},
                 {"PriceIcon", typeof(string)},
                 {"Reward", typeof(string)},
                 {"SaleIcon", typeof(bool)},
                 {"Thumbnail", typeof(UIDecorationData)},
                 {"UnlockLevelText", typeof(string)},
                 {"SalePrice", typeof(DigitNum)},
                 {"Discount", typeof(DigitNum)},
                 {"Price", typeof(DigitNum)},
                 {"EventIcon", typeof(bool)}
            };

            // Assigned before registration, so the Fields override already returns this map once
            // the model is registered with the connector.
            sFields = lColumns;

            // "Id" names the single key column. Get and Create pass their id as the one value of
            // that key.
            sConnector.RegisterModel<PresentationMenuMainShopDecorationListModel>(ROOT_KEY, "Id");
        }


        public override string RootIdentifier {
            get {
                return ROOT_KEY;
            }
        }

        /// <summary>
        /// A new array is built on each read, so a caller that edits the result does not change the
        /// key definition.
        /// </summary>
        public override string[] PrimaryIdentifier {
            get {
                return new string[]{"Id"};
            }
        }

        /// <summary>
        /// Calls the connector with no null check, as do TableExists, NotifyAll, Truncate, Count,
        /// IsEmpty, Find and GetAllId. All of them need Initializer to have run.
        /// </summary>
        public static System.Collections.ICollection Keys {
            get {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }

        /// <summary>
        /// Removes only this row through the connector and passes pNotify through unchanged.
        /// </summary>
        public void Clear(bool pNotify) {
            sConnector.Remove(this, pNotify);
        }

        public static bool TableExists {
            get {
                return sConnector.TableExists<PresentationMenuMainShopDecorationListModel>();
            }
        }

        public static void NotifyAll() {
            sConnector.NotifyAll<PresentationMenuMainShopDecorationListModel>();
        }

        /// <summary>
        /// Acts on the whole table for this model rather than on one row; Clear removes a single
        /// row.
        /// </summary>
        public static void Truncate(bool pNotify) {
            sConnector.Truncate<PresentationMenuMainShopDecorationListModel>(pNotify);
        }


        protected override DatabaseConnector DBConnector {
            get {
                return sConnector;
            }
        }

        /// <summary>
        /// Filled by Initializer and returned to every instance through the Fields override.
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
        /// Collects the Id column of this model's rows from the connector as a list of ints.
        /// </summary>
        public static List<int> GetAllId() {
            return sConnector.GetAll<int>(typeof(PresentationMenuMainShopDecorationListModel), "Id");
        }

        public bool HealingIcon
        {
            get {
                return getData<bool>("HealingIcon");
            }
            set {
                setData("HealingIcon", value);
            }
        }

        public string Healing
        {
            get {
                return getData<string>("Healing");
            }
            set {
                setData("Healing", value);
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

        public string PriceIcon
        {
            get {
                return getData<string>("PriceIcon");
            }
            set {
                setData("PriceIcon", value);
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

        public UIDecorationData Thumbnail
        {
            get {
                return getData<UIDecorationData>("Thumbnail");
            }
            set {
                setData("Thumbnail", value);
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

        public DigitNum Price
        {
            get {
                return getData<DigitNum>("Price");
            }
            set {
                setData("Price", value);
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
        /// Returns null instead of touching a missing connector. The id is wrapped in a one-element
        /// object array to match the single key column. For example, Get(7) sends {7} together with
        /// the default pCreateIfNotExisting of true.
        /// </summary>
        public static PresentationMenuMainShopDecorationListModel Get(int pId, bool pCreateIfNotExisting=true)
        {
            if (sConnector == null) {
                return null;
            }
            return sConnector.Get<PresentationMenuMainShopDecorationListModel>(new object[]{pId}, pCreateIfNotExisting);
        }

        /// <summary>
        /// Returns null when there is no connector, like Get. Otherwise it wraps the id the same
        /// way and hands it to the connector's Create.
        /// </summary>
        public static PresentationMenuMainShopDecorationListModel Create(int pId)
        {
            if (sConnector == null) {
                return null;
            }
            return sConnector.Create<PresentationMenuMainShopDecorationListModel>(new object[] {pId});
        }

        public static int Count
        {
            get {
                return sConnector.Count<PresentationMenuMainShopDecorationListModel>();
            }
        }

        public static bool IsEmpty
        {
            get {
                return sConnector.IsEmpty<PresentationMenuMainShopDecorationListModel>();
            }
        }

        public static IEnumerable<PresentationMenuMainShopDecorationListModel> Find()
        {
            IEnumerable<PresentationMenuMainShopDecorationListModel> lResult = sConnector.Find<PresentationMenuMainShopDecorationListModel>();
            return lResult;
        }

        /// <summary>
        /// Returns null when there is no connector. The index, the ordering column (null by
        /// default) and the direction (ascending by default) are passed on as given.
        /// </summary>
        public static PresentationMenuMainShopDecorationListModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            if (sConnector == null) {
                return null;
            }
            return sConnector.ElementAt<PresentationMenuMainShopDecorationListModel>(pIndex, pOrderByAttr, pAscending);
        }

        /// <summary>
        /// Returns 0 when Initializer has not run; otherwise it returns the connector's result. The
        /// condition pair defaults to null and is passed on unchanged.
        /// </summary>
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
        {
            if(sConnector == null) {
                return 0;
            }
            return sConnector.UpdateAll<PresentationMenuMainShopDecorationListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }

    } //PresentationMenuMainShopDecorationListModel
} //Jalsato.Service.Eden
