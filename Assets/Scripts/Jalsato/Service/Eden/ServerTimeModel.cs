/*
 * Holds a single record under the "ServerTime" root, with a string Time and float TempTime and
 * CurrentTime. It is registered without a named key field and cached in a static field shared by
 * every caller. Initializer clears the cache before swapping in a connector, so a record from an
 * earlier connector is not handed back.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class ServerTimeModel : Model
    {
        public ServerTimeModel()
        {
        }

        public static readonly string ROOT_KEY = "ServerTime";

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        private static ServerTimeModel sInstance;

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sInstance = null;
            sConnector = pConnector;
            sFields = new Dictionary<string, Type> {{"Time", typeof(string)}, {"TempTime", typeof(float)}, {"CurrentTime", typeof(float)}};

            // The key list is a one-element array whose only entry is null, and the class does not
            // override PrimaryIdentifier.
            sConnector.RegisterModel<ServerTimeModel>("ServerTime", new string[1]);
        }

        public override string RootIdentifier
        {
            get { return ROOT_KEY; }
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
            get { return sConnector.TableExists<ServerTimeModel>(); }
        }
        public static void NotifyAll()
        {
            sConnector.NotifyAll<ServerTimeModel>();
        }
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<ServerTimeModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector
        {
            get { return sConnector; }
        }
        public override Dictionary<string, Type> Fields
        {
            get { return sFields; }
        }
            public string Time
        {
            get { return getData<string>("Time"); }
            set { setData("Time", value); }
        }
            public float TempTime
        {
            get { return getData<float>("TempTime"); }
            set { setData("TempTime", value); }
        }
            public float CurrentTime
        {
            get { return getData<float>("CurrentTime"); }
            set { setData("CurrentTime", value); }
        }

        public static ServerTimeModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null) {
                // With the default true, the first call fetches and caches the record and later
                // calls return the cache without asking the connector; a false argument always
                // re-fetches and replaces the cache with the result.
                if (sInstance == null || !pCreateIfNotExisting) {
                    sInstance = sConnector.Get<ServerTimeModel>(pCreateIfNotExisting);
                }
            }
            return sInstance;
        }
        public static ServerTimeModel Create()
        {
            if (sConnector == null)
            {
                return null;
            }
            // Does not store the result in sInstance, so Get can still return an earlier cached
            // record.
            return sConnector.Create<ServerTimeModel>();
        }
    }
}
