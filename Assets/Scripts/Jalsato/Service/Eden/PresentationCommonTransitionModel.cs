/*
 * Holds the single transition record registered under ROOT_KEY, with one string value named Mc
 * kept in the connector. Initializer empties the cache, keeps the connector and field table, and
 * registers the type with a key array made of one null entry. It must run before the static
 * members that dereference sConnector unguarded. Get returns the instance cached in sInstance,
 * calling the connector when necessary, and Create asks the connector for a new instance without
 * caching it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationCommonTransitionModel : Model
    {
        public static readonly string ROOT_KEY = "Presentation.CommonTransition";

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        /// <summary>
        /// Filled by Get, and emptied only when Initializer runs.
        /// </summary>
        private static PresentationCommonTransitionModel sInstance;

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            // Cleared before the connector is swapped, so no instance from the old connector
            // survives in the cache.
            sInstance = null;
            sConnector = pConnector;
            Dictionary<string, Type> lFields = new Dictionary<string, Type>();
            lFields.Add("Mc", typeof(string));
            sFields = lFields;
            // The loading model registers a field of the same name, and the distinct ROOT_KEY
            // keeps the two apart.
            sConnector.RegisterModel<PresentationCommonTransitionModel>(ROOT_KEY, new string[1]);
        }

        public override string RootIdentifier
        {
            get
            {
                return ROOT_KEY;
            }
        }

        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }

        /// <summary>
        /// The object stays cached in sInstance, so a following Get() with the default argument
        /// still returns it.
        /// </summary>
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }

        public static bool TableExists
        {
            get
            {
                return sConnector.TableExists<PresentationCommonTransitionModel>();
            }
        }

        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationCommonTransitionModel>();
        }

        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationCommonTransitionModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector
        {
            get
            {
                return sConnector;
            }
        }

        public override Dictionary<string, Type> Fields
        {
            get
            {
                return sFields;
            }
        }

        public string Mc { get { return getData<string>("Mc"); } set { setData("Mc", value); } }

        /// <summary>
        /// By default, the connector is asked only while the cache is null. Passing false forces a
        /// new lookup whose result, possibly null, replaces the cache. Without a connector, the
        /// cache is returned as it stands.
        /// </summary>
        public static PresentationCommonTransitionModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null)
            {
                if (sInstance == null || !pCreateIfNotExisting)
                {
                    sInstance = sConnector.Get<PresentationCommonTransitionModel>(pCreateIfNotExisting);
                }
            }
            return sInstance;
         }

        /// <summary>
        /// Returns null without a connector. The new instance is not stored in sInstance, so Get
        /// keeps returning whatever it cached before.
        /// </summary>
        public static PresentationCommonTransitionModel Create()
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<PresentationCommonTransitionModel>();
        }
    }
}
