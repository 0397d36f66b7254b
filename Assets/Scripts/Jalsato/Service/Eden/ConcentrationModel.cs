/*
 * Stores one record through the shared AnimalDatabaseConnector. The record holds an instance id, a
 * medal master id, a life count, a per-box list of incentive ids, a parallel per-box list of state
 * codes, and a continue count. Initializer must run first, because it sets the static connector
 * and field table that every accessor reads. Get then keeps the fetched record in a static field
 * until Initializer or Truncate drops it. The helper methods treat OpenedIds and IncentiveIds as
 * two lists aligned by box index and read the state codes through the private BoxState enum.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class ConcentrationModel : Jalsato.Ville.Model
    {
        public static readonly string ROOT_KEY = "Concentration";

        #region static

        /// <summary>
        /// Keys, TableExists, NotifyAll and Truncate dereference this without a null check, so they
        /// throw NullReferenceException until Initializer has run.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        /// <summary>
        /// Record cached by Get; cleared by Initializer and by Truncate.
        /// </summary>
        private static ConcentrationModel sInstance;

        /// <summary>
        /// Calling this again swaps in a new connector and forces the next Get to fetch afresh
        /// instead of returning a record from the old connector.
        /// </summary>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            // reset singleton
            sInstance = null;
            sConnector = pConnector;

            Dictionary<string, Type> fields = new Dictionary<string, Type>();
            fields.Add("ConcentrationInstanceId", typeof(string));
            fields.Add("MedalMasterId", typeof(int));
            fields.Add("Life", typeof(int));
            // Both list fields are declared with the open generic List<> type, while the
            // IncentiveIds and OpenedIds properties read them back as List<int>.
            fields.Add("IncentiveIds", typeof(System.Collections.Generic.List<>));
            fields.Add("OpenedIds", typeof(System.Collections.Generic.List<>));
            fields.Add("ContinueCount", typeof(int));
            sFields = fields;
            // Registered with a one-element array holding null instead of a key field name, so
            // there is no key and Get and Create take no arguments.
            sConnector.RegisterModel<ConcentrationModel>(ROOT_KEY, new string[1]);
        }

        #endregion

        #region get / set
        public override string RootIdentifier { get { return ROOT_KEY;} }
        public static ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); }}
        public void Clear(bool pNotify) { sConnector.Remove(this, pNotify); }
        public static bool TableExists { get { return sConnector.TableExists<ConcentrationModel>(); } }
        public static void NotifyAll() { sConnector.NotifyAll<ConcentrationModel>(); }
        /// <summary>
        /// Also drops the cached record, so the next Get asks the connector again rather than
        /// returning the removed one.
        /// </summary>
        public static void Truncate(bool pNotify) { sConnector.Truncate<ConcentrationModel>(pNotify); sInstance = null; }
        protected override Jalsato.Ville.DatabaseConnector DBConnector { get { return sConnector; } }
        public override Dictionary<string, Type> Fields { get { return sFields; } }
        public string ConcentrationInstanceId { get { return getData<string>("ConcentrationInstanceId"); } set { setData("ConcentrationInstanceId", value); } }
        public int MedalMasterId { get { return getData<int>("MedalMasterId"); } set { setData("MedalMasterId", value); } }
        public int Life { get { return getData<int>("Life"); } set { setData("Life", value); } }
        public System.Collections.Generic.List<int> IncentiveIds { get { return getData<System.Collections.Generic.List<int>>("IncentiveIds"); } set { setData("IncentiveIds", value); } }
        public System.Collections.Generic.List<int> OpenedIds { get { return getData<System.Collections.Generic.List<int>>("OpenedIds"); } set { setData("OpenedIds", value); } }
        public int ContinueCount { get { return getData<int>("ContinueCount"); } set { setData("ContinueCount", value); } }
        #endregion

        #region Finders
        /// <summary>
        /// With pCreateIfNotExisting true, the connector is asked only while nothing is cached.
        /// With false, it is asked on every call, and its answer, possibly null, replaces the
        /// cache. If no connector is set, whatever is cached is returned unchanged, which is null
        /// before the first fetch.
        /// </summary>
        public new static ConcentrationModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null)
            {
                if (sInstance == null || !pCreateIfNotExisting)
                {
                    sInstance = sConnector.Get<ConcentrationModel>(pCreateIfNotExisting);
                }
            }
            return sInstance;
        }

        /// <summary>
        /// Does not touch the cache, so Get keeps returning an earlier cached record after a
        /// Create.
        /// </summary>
        public new static ConcentrationModel Create()
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<ConcentrationModel>();
        }
        #endregion
        #region User Defined Methods
        /// <summary>
        /// True when any box holds state code 1 (TEMPORARY_OPEN); the next two methods run the same
        /// test for OPEN and CLOSE.
        /// </summary>
        public bool HasTemporaryOpenedId()
        {
            var o_ids = OpenedIds;
            return o_ids.Contains((int)BoxState.TEMPORARY_OPEN);
        }

        public bool HasOpenedId()
        {
            var o_ids = OpenedIds;
            return o_ids.Contains((int)BoxState.OPEN);
        }

        public bool HasClosedId()
        {
            var o_ids = OpenedIds;
            return o_ids.Contains((int)BoxState.CLOSE);
        }

        /// <summary>
        /// boxId indexes IncentiveIds directly, so it must be in range or the List indexer throws
        /// ArgumentOutOfRangeException. The id found there goes to
        /// MasterConcentrationIncentiveModel.Get.
        /// </summary>
        public string ItemName(int boxId)
        {
            var incentive_ids = IncentiveIds;
            return MasterConcentrationIncentiveModel.Get(incentive_ids[boxId]).ItemName();
        }

        /// <summary>
        /// Collects the incentive id at each index whose state is OPEN, which needs IncentiveIds to
        /// be at least as long as OpenedIds, then removes duplicates. For OpenedIds [2,0,2,1] and
        /// IncentiveIds [5,8,5,9], indexes 0 and 2 match, giving [5,5] and then [5].
        /// </summary>
        public System.Collections.Generic.List<int> OpenedIncentiveIds()
        {
            var o_ids = OpenedIds;
            var incentive_ids = IncentiveIds;
            var incentive_ids_opend = new System.Collections.Generic.List<int>();
            for (int i = 0; i < o_ids.Count; i++)
            {
                if (o_ids[i] == (int)BoxState.OPEN)
                {
                    incentive_ids_opend.Add(incentive_ids[i]);
                }
            }
            incentive_ids_opend = incentive_ids_opend.Distinct().ToList();
            return incentive_ids_opend;
        }

        /// <summary>
        /// Returns the index of the first TEMPORARY_OPEN state, for example 2 for [0,0,1,1]. When
        /// none is found it also returns 0, the same as a match at box 0, so HasTemporaryOpenedId
        /// is what tells the two cases apart.
        /// </summary>
        public int TemporaryOpenedBoxId()
        {
            int boxId = 0;
            var o_ids = OpenedIds;
            for (int i = 0; i < o_ids.Count; i++)
            {
                if (o_ids[i] == (int)BoxState.TEMPORARY_OPEN)
                {
                    boxId = i;
                    break;
                }
            }
            return boxId;
        }
        #endregion

        #region Enum
        /// <summary>
        /// Integer codes stored in OpenedIds, one per box; the enum is private, so outside code
        /// reads states through the Has... helpers and TemporaryOpenedBoxId.
        /// </summary>
        private enum BoxState
        {
            CLOSE = 0,
            TEMPORARY_OPEN = 1,
            OPEN = 2
        }
        /// <summary>
        /// Explicit values with 5 and 6 left unnamed, so casting either of those ints yields an
        /// Item with no named member.
        /// </summary>
        public enum Item
        {
            PLANT = 1,
            DECORATION = 2,
            GEM = 3,
            LP = 4,
            CHARM_PIECE = 7
        }
        #endregion

    }
}
