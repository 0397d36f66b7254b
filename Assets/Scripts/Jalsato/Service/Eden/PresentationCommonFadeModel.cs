/*
 * Holds the single fade record registered under ROOT_KEY, whose only value is the string Fade
 * stored in the connector. Initializer clears the cached instance, stores the connector and the
 * one-entry field table, and registers the type with a key array holding one null entry. It must
 * run before members such as Keys, TableExists, NotifyAll and Truncate, which use sConnector
 * without checking it. Get serves the instance cached in sInstance, and Create obtains one from
 * the connector without caching it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationCommonFadeModel : Model
    {
        public static readonly string ROOT_KEY = "Presentation.CommonFade";

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        /// <summary>
        /// Set by Get and reset only by Initializer.
        /// </summary>
        private static PresentationCommonFadeModel sInstance;

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            // Done before the new connector is stored, so Get cannot keep returning an instance
            // fetched through a previous one.
            sInstance = null;
            sConnector = pConnector;
            Dictionary<string, Type> lFields = new Dictionary<string, Type>();
            lFields.Add("Fade", typeof(string));
            sFields = lFields;
            sConnector.RegisterModel<PresentationCommonFadeModel>(ROOT_KEY, new string[1]);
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
        /// Leaves sInstance in place, so Get() with its default argument still returns this object
        /// afterwards.
        /// </summary>
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }

        public static bool TableExists
        {
            get
            {
                return sConnector.TableExists<PresentationCommonFadeModel>();
            }
        }

        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationCommonFadeModel>();
        }

        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationCommonFadeModel>(pNotify);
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

        public string Fade { get { return getData<string>("Fade"); } set { setData("Fade", value); } }

        /// <summary>
        /// With the default true argument, the connector is called only while the cache is empty.
        /// With false, it is called every time and its result overwrites the cache, so a null
        /// result is fetched again on the next call. Without a connector, the cache is returned as
        /// it is.
        /// </summary>
        public static PresentationCommonFadeModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null)
            {
                if (sInstance == null || !pCreateIfNotExisting)
                {
                    sInstance = sConnector.Get<PresentationCommonFadeModel>(pCreateIfNotExisting);
                }
            }
            return sInstance;
         }

        /// <summary>
        /// Returns null without a connector, and otherwise returns the connector's result without
        /// storing it in sInstance.
        /// </summary>
        public static PresentationCommonFadeModel Create()
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<PresentationCommonFadeModel>();
        }
    }
}
