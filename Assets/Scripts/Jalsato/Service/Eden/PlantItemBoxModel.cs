/*
 * Holds one record per int PlantMasterId under the "PlantItemBox" root, with an int Remains count,
 * through a connector kept in static fields that Initializer must set before use. Initializer also
 * builds the field map and registers PlantMasterId as the key. The static members pass requests to
 * the connector, and FindRemains and TotalRemains build on Find to pick out records whose Remains
 * is above zero.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PlantItemBoxModel : Model
    {
        public PlantItemBoxModel()
        {
        }

        public static readonly string ROOT_KEY = "PlantItemBox";

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            // Both fields are int; PlantMasterId and Remains read and write through getData<int>
            // and setData with these exact names.
            sFields = new Dictionary<string, Type> {{"PlantMasterId", typeof(int)}, {"Remains", typeof(int)}};

            sConnector.RegisterModel<PlantItemBoxModel>("PlantItemBox", new[] {"PlantMasterId"});
        }

        public override string RootIdentifier
        {
            get { return ROOT_KEY; }
        }
        public override string[] PrimaryIdentifier
        {
            get { return new String[] {"PlantMasterId"}; }
        }
        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }
        public static bool TableExists
        {
            get { return sConnector.TableExists<PlantItemBoxModel>(); }
        }
        public static void NotifyAll()
        {
            sConnector.NotifyAll<PlantItemBoxModel>();
        }
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PlantItemBoxModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector
        {
            get { return sConnector; }
        }
        public override Dictionary<string, Type> Fields
        {
            get { return sFields; }
        }
            public int PlantMasterId
        {
            get { return getData<int>("PlantMasterId"); }
            set { setData("PlantMasterId", value); }
        }
            /// <summary>
            /// Returns the PlantMasterId of every stored record, read as int.
            /// </summary>
            public static List<int> GetAllPlantMasterId()
        {
            return sConnector.GetAll<int>(typeof(PlantItemBoxModel), "PlantMasterId");
        }
            public int Remains
        {
            get { return getData<int>("Remains"); }
            set { setData("Remains", value); }
        }

        /// <summary>
        /// Returns null before Initializer has run; pCreateIfNotExisting defaults to true and is
        /// passed on with the key boxed in a one-element array.
        /// </summary>
        public static PlantItemBoxModel Get(int pPlantMasterId, bool pCreateIfNotExisting = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Get<PlantItemBoxModel>(new object[] {pPlantMasterId}, pCreateIfNotExisting);
        }
        public static PlantItemBoxModel Create(int pPlantMasterId)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<PlantItemBoxModel>(new object[] {pPlantMasterId});
        }
        public static int Count
        {
            get { return sConnector.Count<PlantItemBoxModel>(); }
        }
        public static bool IsEmpty
        {
            get { return sConnector.IsEmpty<PlantItemBoxModel>(); }
        }
        public static IEnumerable<PlantItemBoxModel> Find()
        {
            IEnumerable<PlantItemBoxModel> results = sConnector.Find<PlantItemBoxModel>();
            return results;
        }
        public static PlantItemBoxModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.ElementAt<PlantItemBoxModel>(pIndex, pOrderByAttr, pAscending);
        }
        /// <summary>
        /// Returns 0 without a connector instead of calling UpdateAll.
        /// </summary>
        public static int UpdateAll(string pUpdateField, System.Object pUpdateValue, string pConditionField = null, System.Object pConditionValue = null)
        {
            if (sConnector == null)
            {
                return 0;
            }
            return sConnector.UpdateAll<PlantItemBoxModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }
            /// <summary>
            /// The result is a LINQ Where query, so the Remains &gt; 0 test runs each time the
            /// result is enumerated, not when this method returns.
            /// </summary>
            public static IEnumerable<PlantItemBoxModel> FindRemains()
            {
                return Find().Where(m => m.Remains > 0);
            }
            /// <summary>
            /// Sums Remains over records with a positive count, so zero and negative values add
            /// nothing: counts 3, 0, -2 and 5 give 3 + 5 = 8, and no records or none above zero
            /// give 0.
            /// </summary>
            public static int TotalRemains()
            {
                int result = 0;
                // Uses the same Remains > 0 filter as FindRemains, so the total equals the sum
                // over what FindRemains yields.
                foreach (PlantItemBoxModel m in Find().Where(m => m.Remains > 0))
                {
                    result += m.Remains;
                }
                return result;
            }
    }
}
