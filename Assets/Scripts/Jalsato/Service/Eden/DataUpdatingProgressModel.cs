/*
 * Keeps one record of three integers, Total, Progress and Status, in the shared
 * AnimalDatabaseConnector. Initializer must run before any other member, because it sets the
 * static connector and field table. Get keeps the fetched record in a static field, which only
 * Initializer resets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class DataUpdatingProgressModel : Jalsato.Ville.Model
    {
        public static readonly string ROOT_KEY = "DataUpdatingProgress";

        #region static

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        private static DataUpdatingProgressModel sInstance;

        /// <summary>
        /// Clears the cache, stores the connector and declares the three int fields. It then
        /// registers the model with a one-element array holding null in place of a key field name,
        /// so Get and Create take no key.
        /// </summary>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            // reset singleton
            sInstance = null;
            sConnector = pConnector;

            Dictionary<string, Type> fields = new Dictionary<string, Type>();
            fields.Add("Total", typeof(int));
            fields.Add("Progress", typeof(int));
            fields.Add("Status", typeof(int));
            sFields = fields;
            sConnector.RegisterModel<DataUpdatingProgressModel>(ROOT_KEY, new string[1]);
        }

        #endregion

        #region get / set
        public override string RootIdentifier { get { return ROOT_KEY;} }
        /// <summary>
        /// Keys, TableExists, NotifyAll and Truncate call sConnector without a null check, so they
        /// throw NullReferenceException before Initializer has run.
        /// </summary>
        public static ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); }}
        public void Clear(bool pNotify) { sConnector.Remove(this, pNotify); }
        public static bool TableExists { get { return sConnector.TableExists<DataUpdatingProgressModel>(); } }
        public static void NotifyAll() { sConnector.NotifyAll<DataUpdatingProgressModel>(); }
        public static void Truncate(bool pNotify) { sConnector.Truncate<DataUpdatingProgressModel>(pNotify); }
        protected override Jalsato.Ville.DatabaseConnector DBConnector { get { return sConnector; } }
        public override Dictionary<string, Type> Fields { get { return sFields; } }
        public int Total { get { return getData<int>("Total"); } set { setData("Total", value); } }
        public int Progress { get { return getData<int>("Progress"); } set { setData("Progress", value); } }
        public int Status { get { return getData<int>("Status"); } set { setData("Status", value); } }
        #endregion

        #region Finders
        /// <summary>
        /// The connector is queried only while nothing is cached, unless pCreateIfNotExisting is
        /// false. In that case it is queried every time and its result, possibly null, becomes the
        /// new cache. Without a connector, the current cache is returned.
        /// </summary>
        public new static DataUpdatingProgressModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null)
            {
                if (sInstance == null || !pCreateIfNotExisting)
                {
                    sInstance = sConnector.Get<DataUpdatingProgressModel>(pCreateIfNotExisting);
                }
            }
            return sInstance;
        }

        /// <summary>
        /// Returns null before Initializer; the new record is not put into the cache that Get
        /// returns.
        /// </summary>
        public new static DataUpdatingProgressModel Create()
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<DataUpdatingProgressModel>();
        }
        #endregion
    }
}
