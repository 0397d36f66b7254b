/*
 * Holds the single presentation record registered under ROOT_KEY, which carries one string field,
 * Mask. Initializer stores the connector and the field table, clears the instance cached by Get,
 * and registers the type with a one-element key array whose only entry is null, not a named key.
 * It must run before the static members that dereference sConnector unchecked. Get hands out the
 * cached instance, while Create returns one from the connector and leaves that cache alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationBlackModel : Model
    {
        public static readonly string ROOT_KEY = "Presentation.Black";

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        /// <summary>
        /// Filled by Get and reset to null only by Initializer.
        /// </summary>
        private static PresentationBlackModel sInstance;

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            // Dropping the cache first stops Get from returning an instance obtained through an
            // earlier connector.
            sInstance = null;
            sConnector = pConnector;
            Dictionary<string, Type> lFields = new Dictionary<string, Type>();
            lFields.Add("Mask", typeof(string));
            sFields = lFields;
            sConnector.RegisterModel<PresentationBlackModel>(ROOT_KEY, new string[1]);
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
        /// Leaves sInstance untouched, so a later Get() with the default argument can still return
        /// this object.
        /// </summary>
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }

        public static bool TableExists
        {
            get
            {
                return sConnector.TableExists<PresentationBlackModel>();
            }
        }

        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationBlackModel>();
        }

        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationBlackModel>(pNotify);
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

        public string Mask { get { return getData<string>("Mask"); } set { setData("Mask", value); } }

        /// <summary>
        /// With pCreateIfNotExisting true, the connector is asked only while the cache is null, and
        /// later calls return the cached instance. With false, the connector is always asked and
        /// its answer replaces the cache, so the next Get() returns that answer, or asks again if
        /// the answer was null. Without a connector, the cache is returned as it stands.
        /// </summary>
        public static PresentationBlackModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null)
            {
                if (sInstance == null || !pCreateIfNotExisting)
                {
                    sInstance = sConnector.Get<PresentationBlackModel>(pCreateIfNotExisting);
                }
            }
            return sInstance;
         }

        public static PresentationBlackModel Create()
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<PresentationBlackModel>();
        }
    }
}
