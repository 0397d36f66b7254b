/*
 * Holds one record in the shared AnimalDatabaseConnector describing an object. The record holds
 * instance and master ids, a type, an island id, a step, current and original grid positions, a
 * size, a direction, and an active flag. Initializer sets the static connector and field table and
 * clears the cached record. Get fetches through the connector and keeps the result in a static
 * field for later calls. No key field is registered, so Get and Create take no key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class FloatingObjectModel : Jalsato.Ville.Model
    {
        public static readonly string ROOT_KEY = "FloatingObject";

        #region static

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        /// <summary>
        /// Record cached by Get and reset by Initializer.
        /// </summary>
        private static FloatingObjectModel sInstance;

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            // reset singleton
            sInstance = null;
            // Keys, TableExists, NotifyAll and Truncate dereference this without a null check, so
            // Initializer must run before them.
            sConnector = pConnector;

            Dictionary<string, Type> fields = new Dictionary<string, Type>();
            fields.Add("InstanceId", typeof(long));
            fields.Add("ObjectType", typeof(int));
            fields.Add("IslandMasterId", typeof(int));
            fields.Add("MasterId", typeof(int));
            fields.Add("Step", typeof(int));
            // Both grid position fields are declared with the GridPosition type itself and read
            // back through getData<GridPosition>.
            fields.Add("GridPosition", typeof(GridPosition));
            fields.Add("OriginalGridPosition", typeof(GridPosition));
            fields.Add("SizeX", typeof(int));
            fields.Add("SizeY", typeof(int));
            fields.Add("Direction", typeof(int));
            fields.Add("IsActive", typeof(bool));
            sFields = fields;
            // A one-element array holding null is passed instead of a key field name, which
            // matches the keyless Get and Create below.
            sConnector.RegisterModel<FloatingObjectModel>(ROOT_KEY, new string[1]);
        }

        #endregion

        #region get / set
        public override string RootIdentifier { get { return ROOT_KEY;} }
        public static ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); }}
        public void Clear(bool pNotify) { sConnector.Remove(this, pNotify); }
        public static bool TableExists { get { return sConnector.TableExists<FloatingObjectModel>(); } }
        public static void NotifyAll() { sConnector.NotifyAll<FloatingObjectModel>(); }
        public static void Truncate(bool pNotify) { sConnector.Truncate<FloatingObjectModel>(pNotify); }
        protected override Jalsato.Ville.DatabaseConnector DBConnector { get { return sConnector; } }
        public override Dictionary<string, Type> Fields { get { return sFields; } }
        public long InstanceId { get { return getData<long>("InstanceId"); } set { setData("InstanceId", value); } }
        public int ObjectType { get { return getData<int>("ObjectType"); } set { setData("ObjectType", value); } }
        public int IslandMasterId { get { return getData<int>("IslandMasterId"); } set { setData("IslandMasterId", value); } }
        public int MasterId { get { return getData<int>("MasterId"); } set { setData("MasterId", value); } }
        public int Step { get { return getData<int>("Step"); } set { setData("Step", value); } }
        public GridPosition GridPosition { get { return getData<GridPosition>("GridPosition"); } set { setData("GridPosition", value); } }
        public GridPosition OriginalGridPosition { get { return getData<GridPosition>("OriginalGridPosition"); } set { setData("OriginalGridPosition", value); } }
        public int SizeX { get { return getData<int>("SizeX"); } set { setData("SizeX", value); } }
        public int SizeY { get { return getData<int>("SizeY"); } set { setData("SizeY", value); } }
        public int Direction { get { return getData<int>("Direction"); } set { setData("Direction", value); } }
        public bool IsActive { get { return getData<bool>("IsActive"); } set { setData("IsActive", value); } }
        #endregion

        #region Finders
        /// <summary>
        /// With pCreateIfNotExisting true, only calls made while nothing is cached reach the
        /// connector. With false, every call does, and its result, possibly null, replaces the
        /// cache. If Initializer has not run, the current cache is returned, which is null at
        /// start.
        /// </summary>
        public new static FloatingObjectModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null)
            {
                if (sInstance == null || !pCreateIfNotExisting)
                {
                    sInstance = sConnector.Get<FloatingObjectModel>(pCreateIfNotExisting);
                }
            }
            return sInstance;
        }

        /// <summary>
        /// Returns null before Initializer; otherwise the connector's new record, which Get does
        /// not pick up while an older record is cached.
        /// </summary>
        public new static FloatingObjectModel Create()
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<FloatingObjectModel>();
        }
        #endregion
    }
}
