/*
 * Wraps a single "ShareIncentive" record holding one int Animal field, reached through a static
 * connector and a static cached instance that Initializer resets before storing the new connector
 * and registering the type.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class ShareIncentiveModel : Model
    {
        public ShareIncentiveModel()
        {
        }

        public static readonly string ROOT_KEY = "ShareIncentive";

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        private static ShareIncentiveModel sInstance;

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sInstance = null;
            sConnector = pConnector;
            sFields = new Dictionary<string, Type> {{"Animal", typeof(int)}};

            // Registered with a one-element key array holding null, and there is no
            // PrimaryIdentifier override.
            sConnector.RegisterModel<ShareIncentiveModel>("ShareIncentive", new string[1]);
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
            get { return sConnector.TableExists<ShareIncentiveModel>(); }
        }
        public static void NotifyAll()
        {
            sConnector.NotifyAll<ShareIncentiveModel>();
        }
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<ShareIncentiveModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector
        {
            get { return sConnector; }
        }
        public override Dictionary<string, Type> Fields
        {
            get { return sFields; }
        }
            public int Animal
        {
            get { return getData<int>("Animal"); }
            set { setData("Animal", value); }
        }

        public static ShareIncentiveModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null) {
                // A cached record is reused only when pCreateIfNotExisting is true; for example
                // Get() then Get() fetches once, while Get(false) always calls the connector and
                // overwrites the cache with what it returns.
                if (sInstance == null || !pCreateIfNotExisting) {
                    sInstance = sConnector.Get<ShareIncentiveModel>(pCreateIfNotExisting);
                }
            }
            // With no connector set, the cached value is returned unchanged, which is null unless
            // an earlier call filled it.
            return sInstance;
        }
        public static ShareIncentiveModel Create()
        {
            if (sConnector == null)
            {
                return null;
            }
            // The created record is not cached, so a later Get may keep returning the earlier
            // instance.
            return sConnector.Create<ShareIncentiveModel>();
        }
    }
}
