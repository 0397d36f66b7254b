/*
 * Keeps a single-row model with one boolean column, SpecialSale, stored through an
 * AnimalDatabaseConnector under ROOT_KEY. Initializer clears the cached row, stores the connector
 * and the column map, and registers the model. After that, Get returns a cached row so that
 * repeated calls do not go back to the connector.
 */
using Jalsato.Ville;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Jalsato.Service.Eden {
    public class PresentationMenuMainShopDecorationModel: Model {

        public static readonly string ROOT_KEY = "Presentation.MenuMainShopDecoration";
        private static AnimalDatabaseConnector sConnector;
        /// <summary>
        /// Cache filled by Get. Initializer resets it to null so that a new connector is not paired
        /// with a row fetched through the previous one.
        /// </summary>
        private static PresentationMenuMainShopDecorationModel sInstance;

        public static void Initializer(AnimalDatabaseConnector pConnector) {
            sInstance = null;
            sConnector = pConnector;

            Dictionary<string, Type> lColumns = new Dictionary<string, Type>() {
                 {"SpecialSale", typeof(bool)}
            };

            sFields = lColumns;

            // Unlike the list models, no key column name is given here: the key array holds a
            // single null entry.
            sConnector.RegisterModel<PresentationMenuMainShopDecorationModel>(ROOT_KEY, new string[1]);
        }


        public override string RootIdentifier {
            get {
                return ROOT_KEY;
            }
        }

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
                return sConnector.TableExists<PresentationMenuMainShopDecorationModel>();
            }
        }

        public static void NotifyAll() {
            sConnector.NotifyAll<PresentationMenuMainShopDecorationModel>();
        }

        public static void Truncate(bool pNotify) {
            sConnector.Truncate<PresentationMenuMainShopDecorationModel>(pNotify);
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

        public bool SpecialSale
        {
            get {
                return getData<bool>("SpecialSale");
            }
            set {
                setData("SpecialSale", value);
            }
        }

        /// <summary>
        /// Trace: the first Get() finds sInstance null and stores the connector's row, and later
        /// Get() calls return that cached row without asking the connector. Get(false) always asks
        /// the connector again and overwrites the cache with its answer. With no connector, it
        /// returns the current cache, which is null before any fetch.
        /// </summary>
        public static PresentationMenuMainShopDecorationModel Get(bool pCreateIfNotExisting = true) {
            if (sConnector != null) {
                {
                    if (sInstance == null || !pCreateIfNotExisting) {
                        sInstance = sConnector.Get<PresentationMenuMainShopDecorationModel>(pCreateIfNotExisting);
                    }
                }
            }
            return sInstance;
        }

        /// <summary>
        /// Leaves sInstance alone, so a later Get() can keep returning a row cached earlier.
        /// </summary>
        public static PresentationMenuMainShopDecorationModel Create() {
            if (sConnector == null) {
                return null;
            }
            return sConnector.Create<PresentationMenuMainShopDecorationModel>();
        }

    } //PresentationMenuMainShopDecorationModel
} //Jalsato.Service.Eden
