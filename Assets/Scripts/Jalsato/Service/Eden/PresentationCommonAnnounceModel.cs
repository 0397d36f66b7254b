/*
 * Holds the single announce record registered under ROOT_KEY, with a Title string and a BackButton
 * flag stored through the connector. Initializer resets the cache, keeps the connector and field
 * table, and registers the type with a key array holding one null entry instead of a field name.
 * It must be called before any static member, because several of them dereference sConnector
 * without checking it. Get returns the instance cached in sInstance, while Create asks the
 * connector directly and does not update that cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationCommonAnnounceModel : Model
    {
        public static readonly string ROOT_KEY = "Presentation.CommonAnnounce";

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        /// <summary>
        /// Set by Get and cleared only by Initializer.
        /// </summary>
        private static PresentationCommonAnnounceModel sInstance;

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            // Clearing the cache here keeps Get from handing out an instance that belongs to a
            // previous connector.
            sInstance = null;
            sConnector = pConnector;
            Dictionary<string, Type> lFields = new Dictionary<string, Type>();
            lFields.Add("Title", typeof(string));
            lFields.Add("BackButton", typeof(bool));
            sFields = lFields;
            sConnector.RegisterModel<PresentationCommonAnnounceModel>(ROOT_KEY, new string[1]);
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
        /// The removed object stays in sInstance, so Get() with its default argument can still
        /// return it.
        /// </summary>
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }

        public static bool TableExists
        {
            get
            {
                return sConnector.TableExists<PresentationCommonAnnounceModel>();
            }
        }

        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationCommonAnnounceModel>();
        }

        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationCommonAnnounceModel>(pNotify);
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

        public string Title { get { return getData<string>("Title"); } set { setData("Title", value); } }

        public bool BackButton { get { return getData<bool>("BackButton"); } set { setData("BackButton", value); } }

        /// <summary>
        /// When pCreateIfNotExisting is true, the connector is consulted only while nothing is
        /// cached. When it is false, the connector is consulted every time and its answer, which
        /// may be null, overwrites the cache. With no connector, whatever is cached is returned.
        /// </summary>
        public static PresentationCommonAnnounceModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null)
            {
                if (sInstance == null || !pCreateIfNotExisting)
                {
                    sInstance = sConnector.Get<PresentationCommonAnnounceModel>(pCreateIfNotExisting);
                }
            }
            return sInstance;
         }

        public static PresentationCommonAnnounceModel Create()
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<PresentationCommonAnnounceModel>();
        }
    }
}
