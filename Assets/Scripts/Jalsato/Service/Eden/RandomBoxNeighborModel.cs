/*
 * Stores one record per long IslandMasterId under the "RandomBoxNeighbor" root, holding X and Y
 * grid coordinates plus IsFriendAnimal and Visible flags, through a static connector that
 * Initializer sets and registers. The static members hand each request to that connector; Get,
 * Create, ElementAt and UpdateAll return null or 0 when no connector is set. GridPosition packs X
 * and Y into one value and is built from those fields on each access instead of being stored
 * itself.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class RandomBoxNeighborModel : Model
    {
        public RandomBoxNeighborModel()
        {
        }

        public static readonly string ROOT_KEY = "RandomBoxNeighbor";

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            // The key is declared as long, so IslandMasterId, GetAllIslandMasterId, Get and Create
            // all use long; X and Y are int and the two flags bool.
            sFields = new Dictionary<string, Type> {{"IslandMasterId", typeof(long)}, {"X", typeof(int)}, {"Y", typeof(int)}, {"IsFriendAnimal", typeof(bool)}, {"Visible", typeof(bool)}};

            sConnector.RegisterModel<RandomBoxNeighborModel>("RandomBoxNeighbor", new[] {"IslandMasterId"});
        }

        public override string RootIdentifier
        {
            get { return ROOT_KEY; }
        }
        public override string[] PrimaryIdentifier
        {
            get { return new String[] {"IslandMasterId"}; }
        }
        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }
        /// <summary>
        /// Passes this instance to the connector's Remove with pNotify as given.
        /// </summary>
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }
        public static bool TableExists
        {
            get { return sConnector.TableExists<RandomBoxNeighborModel>(); }
        }
        public static void NotifyAll()
        {
            sConnector.NotifyAll<RandomBoxNeighborModel>();
        }
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<RandomBoxNeighborModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector
        {
            get { return sConnector; }
        }
        public override Dictionary<string, Type> Fields
        {
            get { return sFields; }
        }
            public long IslandMasterId
        {
            get { return getData<long>("IslandMasterId"); }
            set { setData("IslandMasterId", value); }
        }
            public static List<long> GetAllIslandMasterId()
        {
            return sConnector.GetAll<long>(typeof(RandomBoxNeighborModel), "IslandMasterId");
        }
            public int X
        {
            get { return getData<int>("X"); }
            set { setData("X", value); }
        }
            public int Y
        {
            get { return getData<int>("Y"); }
            set { setData("Y", value); }
        }
            public bool IsFriendAnimal
        {
            get { return getData<bool>("IsFriendAnimal"); }
            set { setData("IsFriendAnimal", value); }
        }
            public bool Visible
        {
            get { return getData<bool>("Visible"); }
            set { setData("Visible", value); }
        }

        /// <summary>
        /// An int argument widens to long before boxing, so the key value handed to the connector
        /// is a long, matching the registered key type.
        /// </summary>
        public static RandomBoxNeighborModel Get(long pIslandMasterId, bool pCreateIfNotExisting = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Get<RandomBoxNeighborModel>(new object[] {pIslandMasterId}, pCreateIfNotExisting);
        }
        public static RandomBoxNeighborModel Create(long pIslandMasterId)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<RandomBoxNeighborModel>(new object[] {pIslandMasterId});
        }
        public static int Count
        {
            get { return sConnector.Count<RandomBoxNeighborModel>(); }
        }
        public static bool IsEmpty
        {
            get { return sConnector.IsEmpty<RandomBoxNeighborModel>(); }
        }
        public static IEnumerable<RandomBoxNeighborModel> Find()
        {
            IEnumerable<RandomBoxNeighborModel> results = sConnector.Find<RandomBoxNeighborModel>();
            return results;
        }
        /// <summary>
        /// pOrderByAttr defaults to null and pAscending to true; both go to the connector
        /// unchanged, and null comes back when there is no connector.
        /// </summary>
        public static RandomBoxNeighborModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.ElementAt<RandomBoxNeighborModel>(pIndex, pOrderByAttr, pAscending);
        }
        public static int UpdateAll(string pUpdateField, System.Object pUpdateValue, string pConditionField = null, System.Object pConditionValue = null)
        {
            if (sConnector == null)
            {
                return 0;
            }
            return sConnector.UpdateAll<RandomBoxNeighborModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }
            /// <summary>
            /// Not in the field map, so it adds no column; it only reads and writes X and Y.
            /// </summary>
            public GridPosition GridPosition
            {
                // Builds a new GridPosition from the stored X and Y on every get, so changing the
                // returned value does not alter the record.
                get { return new GridPosition(X, Y); }
                // Writes X then Y as two separate setData calls, each going through the X and Y
                // setters.
                set { X = value.x; Y = value.y; }
            }
    }
}
