/*
 * Stores and looks up records under the "NotificationPlantCollection" root, each keyed by an int
 * TargetId with a string LastUpdate, through one connector held in a static field shared by all
 * instances. Initializer must run first: it keeps the connector, builds the field-to-type map and
 * registers the type keyed on TargetId. The static members then forward each call to that
 * connector, and the properties read and write values by field name through the inherited getData
 * and setData.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class NotificationPlantCollectionModel : Model
    {
        public NotificationPlantCollectionModel()
        {
        }

        /// <summary>
        /// Equal to the root name registered in Initializer; RootIdentifier returns it and Keys
        /// passes it to GetKeys, so all three must keep the same text.
        /// </summary>
        public static readonly string ROOT_KEY = "NotificationPlantCollection";

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            // Each name here is the string a property passes to getData or setData, with the type
            // matching its generic argument, so renaming a field means changing both places.
            sFields = new Dictionary<string, Type> {{"TargetId", typeof(int)}, {"LastUpdate", typeof(string)}};

            // The key list names TargetId, as does PrimaryIdentifier, and Get and Create pass
            // their one key value in that position; changing the key means changing all four.
            sConnector.RegisterModel<NotificationPlantCollectionModel>("NotificationPlantCollection", new[] {"TargetId"});
        }

        public override string RootIdentifier
        {
            get { return ROOT_KEY; }
        }
        public override string[] PrimaryIdentifier
        {
            get { return new String[] {"TargetId"}; }
        }
        public static ICollection Keys
        {
            get
            {
                // There is no null check on sConnector here or in the other pass-through members
                // below, unlike Get, Create, ElementAt and UpdateAll, so these rely on Initializer
                // having run.
                return sConnector.GetKeys(ROOT_KEY);
            }
        }
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }
        public static bool TableExists
        {
            get { return sConnector.TableExists<NotificationPlantCollectionModel>(); }
        }
        public static void NotifyAll()
        {
            sConnector.NotifyAll<NotificationPlantCollectionModel>();
        }
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<NotificationPlantCollectionModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector
        {
            get { return sConnector; }
        }
        public override Dictionary<string, Type> Fields
        {
            get { return sFields; }
        }
            public int TargetId
        {
            get { return getData<int>("TargetId"); }
            set { setData("TargetId", value); }
        }
            public static List<int> GetAllTargetId()
        {
            return sConnector.GetAll<int>(typeof(NotificationPlantCollectionModel), "TargetId");
        }
            public string LastUpdate
        {
            get { return getData<string>("LastUpdate"); }
            set { setData("LastUpdate", value); }
        }

        /// <summary>
        /// Returns null without a connector; otherwise boxes the key into a one-element array
        /// matching the registered key list, with pCreateIfNotExisting true by default.
        /// </summary>
        public static NotificationPlantCollectionModel Get(int pTargetId, bool pCreateIfNotExisting = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Get<NotificationPlantCollectionModel>(new object[] {pTargetId}, pCreateIfNotExisting);
        }
        public static NotificationPlantCollectionModel Create(int pTargetId)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<NotificationPlantCollectionModel>(new object[] {pTargetId});
        }
        public static int Count
        {
            get { return sConnector.Count<NotificationPlantCollectionModel>(); }
        }
        public static bool IsEmpty
        {
            get { return sConnector.IsEmpty<NotificationPlantCollectionModel>(); }
        }
        public static IEnumerable<NotificationPlantCollectionModel> Find()
        {
            IEnumerable<NotificationPlantCollectionModel> results = sConnector.Find<NotificationPlantCollectionModel>();
            return results;
        }
        public static NotificationPlantCollectionModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.ElementAt<NotificationPlantCollectionModel>(pIndex, pOrderByAttr, pAscending);
        }
        public static int UpdateAll(string pUpdateField, System.Object pUpdateValue, string pConditionField = null, System.Object pConditionValue = null)
        {
            if (sConnector == null)
            {
                return 0;
            }
            return sConnector.UpdateAll<NotificationPlantCollectionModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }
    }
}
