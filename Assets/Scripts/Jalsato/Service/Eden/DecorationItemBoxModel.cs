/*
 * Keeps a table of records keyed by DecorationMasterId, each with a Remains count, in the shared
 * AnimalDatabaseConnector. Initializer sets the static connector and field table that all members
 * depend on. Get and Create then address one record by key, while Find, Count, ElementAt and
 * UpdateAll work on the whole table. FindRemains and TotalRemains build on Find to select and sum
 * the records whose Remains is above zero. Nothing is cached, so each call goes to the connector.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class DecorationItemBoxModel : Model
    {
        public static readonly string ROOT_KEY = "DecorationItemBox";

        #region static

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;

            Dictionary<string, Type> fields = new Dictionary<string, Type>();
            fields.Add("DecorationMasterId", typeof(int));
            fields.Add("Remains", typeof(int));
            sFields = fields;

            // The key field name passed here matches PrimaryIdentifier, and Get and Create pass
            // the key value as the only element of an object array.
            sConnector.RegisterModel<DecorationItemBoxModel>(ROOT_KEY, "DecorationMasterId");
        }

        #endregion

        #region get / set
        public override string RootIdentifier { get { return ROOT_KEY;} }
        /// <summary>
        /// Builds a new array on each call, so a caller that changes it does not affect later
        /// calls.
        /// </summary>
        public override string[] PrimaryIdentifier { get { return new string[]{"DecorationMasterId"}; } }
        public static ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); }}
        public void Clear(bool pNotify) { sConnector.Remove(this, pNotify); }
        public static bool TableExists { get { return sConnector.TableExists<DecorationItemBoxModel>(); } }
        public static void NotifyAll() { sConnector.NotifyAll<DecorationItemBoxModel>(); }
        public static void Truncate(bool pNotify) { sConnector.Truncate<DecorationItemBoxModel>(pNotify); }
        protected override Jalsato.Ville.DatabaseConnector DBConnector { get { return sConnector; } }
        public override Dictionary<string, Type> Fields { get { return sFields; } }
        public int DecorationMasterId { get { return getData<int>("DecorationMasterId"); } set { setData("DecorationMasterId", value); } }
        /// <summary>
        /// Returns the DecorationMasterId of every stored record as a list of ints; like Keys, it
        /// uses sConnector without a null check.
        /// </summary>
        public static System.Collections.Generic.List<int> GetAllDecorationMasterId() { return sConnector.GetAll<int>(typeof(DecorationItemBoxModel), "DecorationMasterId");}
        public int Remains { get { return getData<int>("Remains"); } set { setData("Remains", value); } }
        #endregion

        #region Finders
        /// <summary>
        /// Returns null when Initializer has not run. Otherwise it asks the connector for the
        /// record with this key, passing pCreateIfNotExisting on to it.
        /// </summary>
        public static DecorationItemBoxModel Get(int pDecorationMasterId, bool pCreateIfNotExisting = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Get<DecorationItemBoxModel>(new Object[]{pDecorationMasterId}, pCreateIfNotExisting);
        }

        public static DecorationItemBoxModel Create(int pDecorationMasterId)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<DecorationItemBoxModel>(new Object[]{pDecorationMasterId});
        }

        /// <summary>
        /// Count, IsEmpty and Find dereference sConnector without the null check that Get and
        /// Create use, so they throw NullReferenceException before Initializer.
        /// </summary>
        public static int Count
        {
            get
            {
                return sConnector.Count<DecorationItemBoxModel>();
            }
        }

        public static bool IsEmpty
        {
            get
            {
                return sConnector.IsEmpty<DecorationItemBoxModel>();
            }
        }

        public static System.Collections.Generic.IEnumerable<DecorationItemBoxModel> Find()
        {
            var results = sConnector.Find<DecorationItemBoxModel>();
            return results;
        }

        /// <summary>
        /// pOrderByAttr names the field to sort by (no sort field when null) and pAscending sets
        /// the direction; the connector picks the record at pIndex.
        /// </summary>
        public static DecorationItemBoxModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.ElementAt<DecorationItemBoxModel>(pIndex, pOrderByAttr, pAscending);
        }

        /// <summary>
        /// Passes the field to set, its value, and an optional condition field and value to the
        /// connector. Returns 0 without touching anything if Initializer has not run.
        /// </summary>
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
        {
            if (sConnector == null)
            {
                return 0;
            }
            return sConnector.UpdateAll<DecorationItemBoxModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }
        #endregion

        #region extract with lambda

        /// <summary>
        /// Where is deferred, so the filter runs when the result is enumerated and sees the records
        /// stored at that moment, not at the time of this call.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<DecorationItemBoxModel> FindRemains()
        {
            return Find().Where(m => m.Remains > 0);
        }

        /// <summary>
        /// Sums Remains over records with a positive count, so zero and negative entries add
        /// nothing: counts of 3, 0, -1 and 2 give 5. An empty table gives 0.
        /// </summary>
        public static int TotalRemains()
        {
            int totalCount = 0;
            foreach (DecorationItemBoxModel
                    m in Find().Where(m => m.Remains > 0))
            {
                totalCount += m.Remains;
            }
            return totalCount;
        }
        #endregion

    }
}
