/*
 * Describes one record stored under the root key "Presentation.WindowMenuMinigameBackground", with
 * two string fields that are read and written by name through the base Model's getData and
 * setData. Initializer must run first. It stores the AnimalDatabaseConnector in a static field
 * that every instance shares, builds the name-to-type map and registers the type. After that, Get
 * hands out one cached instance, and Create, Clear and the static helpers pass the call to the
 * connector with this type as the generic argument.
 */
namespace Jalsato.Service.Eden
{
    using Jalsato.Ville;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class PresentationWindowMenuMinigameBackgroundModel : Model
    {
        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, System.Type> sFields;
        private static PresentationWindowMenuMinigameBackgroundModel sInstance;

        public string BgAssetName
        {
            get
            {
                return base.getData<string>("BgAssetName");
            }
            set
            {
                base.setData("BgAssetName", value);
            }
        }

        public override Dictionary<string, System.Type> Fields
        {
            get
            {
                return sFields;
            }
        }

        public override string RootIdentifier
        {
            get
            {
                return "Presentation.WindowMenuMinigameBackground";
            }
        }

        public static readonly string ROOT_KEY = "Presentation.WindowMenuMinigameBackground";

        public string Mc
        {
            get
            {
                return base.getData<string>("Mc");
            }
            set
            {
                base.setData("Mc", value);
            }
        }

        public PresentationWindowMenuMinigameBackgroundModel()
        {
        }



        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys("Presentation.WindowMenuMinigameBackground");
            }
        }

        /// <summary>
        /// Resetting sInstance before swapping the connector keeps Get from returning an instance
        /// obtained from a previous connector.
        /// </summary>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sInstance = null;
            sConnector = pConnector;
            Dictionary<string, System.Type> dictionary = new Dictionary<string, System.Type>();
            dictionary.Add("Mc", typeof(string));
            dictionary.Add("BgAssetName", typeof(string));
            sFields = dictionary;
            // Each name added above is also the key used by a property accessor, and
            // Dictionary.Add throws on a repeated name, so each name appears exactly once.
            sConnector.RegisterModel<PresentationWindowMenuMinigameBackgroundModel>("Presentation.WindowMenuMinigameBackground", new string[1]);
        }
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }

        public static PresentationWindowMenuMinigameBackgroundModel Create()
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<PresentationWindowMenuMinigameBackgroundModel>();
        }

        /// <summary>
        /// Example: the first Get() finds sInstance null, queries the connector and caches the
        /// result, and a second Get() returns the cache without a query. Get(false) queries every
        /// time and overwrites the cache. With no connector set, sInstance is returned as is.
        /// </summary>
        public static PresentationWindowMenuMinigameBackgroundModel Get(bool pCreateIfNotExisting = true)
        {
            if ((sConnector != null) && ((sInstance == null) || !pCreateIfNotExisting))
            {
                sInstance = sConnector.Get<PresentationWindowMenuMinigameBackgroundModel>(pCreateIfNotExisting);
            }
            return sInstance;
        }



        public static bool TableExists
        {
            get
            {
                return sConnector.TableExists<PresentationWindowMenuMinigameBackgroundModel>();
            }
        }

        protected override DatabaseConnector DBConnector
        {
            get
            {
                return sConnector;
            }
        }
        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationWindowMenuMinigameBackgroundModel>();
        }

        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationWindowMenuMinigameBackgroundModel>(pNotify);
        }
    }
}
