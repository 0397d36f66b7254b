/*
 * Keeps a single-row model with one string column, Mc, stored through an AnimalDatabaseConnector
 * under ROOT_KEY. Initializer must precede every other call: it clears the cached row, sets the
 * connector and column map, and registers the model with no named key. Get caches the row it
 * fetches, and Create bypasses that cache.
 */
using Jalsato.Ville;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Jalsato.Service.Eden {
    public class PresentationMenuSubBackModel: Model {

        public static readonly string ROOT_KEY = "Presentation.MenuSubBack";
        private static AnimalDatabaseConnector sConnector;
        /// <summary>
        /// Last row fetched by Get; reset to null whenever Initializer runs.
        /// </summary>
        private static PresentationMenuSubBackModel sInstance;

        public static void Initializer(AnimalDatabaseConnector pConnector) {
            sInstance = null;
            sConnector = pConnector;

            Dictionary<string, Type> lColumns = new Dictionary<string, Type>() {
                 {"Mc", typeof(string)}
            };

            sFields = lColumns;

            // Registered with a one-element key array holding null, since there is no Id column.
            sConnector.RegisterModel<PresentationMenuSubBackModel>(ROOT_KEY, new string[1]);
        }


        public override string RootIdentifier {
            get {
                return ROOT_KEY;
            }
        }

        /// <summary>
        /// Calls the connector without a null check, as do TableExists, NotifyAll and Truncate.
        /// </summary>
        public static System.Collections.ICollection Keys {
            get {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }

        public void Clear(bool pNotify) {
            sConnector.Remove(this, pNotify);
        }

        public static bool TableExists {
            get {
                return sConnector.TableExists<PresentationMenuSubBackModel>();
            }
        }

        public static void NotifyAll() {
            sConnector.NotifyAll<PresentationMenuSubBackModel>();
        }

        public static void Truncate(bool pNotify) {
            sConnector.Truncate<PresentationMenuSubBackModel>(pNotify);
        }


        protected override DatabaseConnector DBConnector {
            get {
                return sConnector;
            }
        }

        private static Dictionary<string, Type> sFields;
        public override Dictionary<string, Type> Fields {
            get {
                return sFields;
            }
        }

        public string Mc
        {
            get {
                return getData<string>("Mc");
            }
            set {
                setData("Mc", value);
            }
        }

        /// <summary>
        /// The first Get() fills the cache, and later default calls reuse it. Get(false) always
        /// re-queries and stores the answer. Without a connector, it returns the cache as it
        /// stands.
        /// </summary>
        public static PresentationMenuSubBackModel Get(bool pCreateIfNotExisting = true) {
            if (sConnector != null) {
                {
                    if (sInstance == null || !pCreateIfNotExisting) {
                        sInstance = sConnector.Get<PresentationMenuSubBackModel>(pCreateIfNotExisting);
                    }
                }
            }
            return sInstance;
        }

        /// <summary>
        /// Returns null without a connector; the new row is not stored in sInstance.
        /// </summary>
        public static PresentationMenuSubBackModel Create() {
            if (sConnector == null) {
                return null;
            }
            return sConnector.Create<PresentationMenuSubBackModel>();
        }

    } //PresentationMenuSubBackModel
} //Jalsato.Service.Eden
