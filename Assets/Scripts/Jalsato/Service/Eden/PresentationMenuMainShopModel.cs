/*
 * Stores the main shop screen's single row of seven string columns through an
 * AnimalDatabaseConnector under ROOT_KEY. Initializer has to be called before anything else: it
 * drops any cached row, keeps the connector, sets the column map and registers the model with no
 * named key column. Properties go through the base Model's getData and setData by column name. Get
 * hands out one cached instance until Initializer runs again, or until a call with
 * pCreateIfNotExisting false refreshes it.
 */
using Jalsato.Ville;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Jalsato.Service.Eden {
    public class PresentationMenuMainShopModel: Model {

        public static readonly string ROOT_KEY = "Presentation.MenuMainShop";
        private static AnimalDatabaseConnector sConnector;
        /// <summary>
        /// Holds the row last returned by the connector through Get; it is null after Initializer.
        /// </summary>
        private static PresentationMenuMainShopModel sInstance;

        public static void Initializer(AnimalDatabaseConnector pConnector) {
            sInstance = null;
            sConnector = pConnector;

            // Every column here is a string. The names must stay identical to those used by the
            // properties below.
            Dictionary<string, Type> lColumns = new Dictionary<string, Type>() {
                 {"Mc", typeof(string)},
                 {"DecorationButton", typeof(string)},
                 {"ItemButton", typeof(string)},
                 {"SeedButton", typeof(string)},
                 {"TutorialArrow1", typeof(string)},
                 {"TutorialArrow2", typeof(string)},
                 {"TutorialArrow3", typeof(string)}
            };

            sFields = lColumns;

            // The key array has one element that is left null, because this model keeps a single
            // row and not rows keyed by Id.
            sConnector.RegisterModel<PresentationMenuMainShopModel>(ROOT_KEY, new string[1]);
        }


        public override string RootIdentifier {
            get {
                return ROOT_KEY;
            }
        }

        /// <summary>
        /// Has no null check on sConnector, unlike Get and Create, so it needs Initializer first;
        /// the same holds for TableExists, NotifyAll and Truncate.
        /// </summary>
        public static System.Collections.ICollection Keys {
            get {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }

        /// <summary>
        /// Removes this instance's row through the connector. The sInstance cache is not cleared
        /// here, so Get() can still return the removed instance.
        /// </summary>
        public void Clear(bool pNotify) {
            sConnector.Remove(this, pNotify);
        }

        public static bool TableExists {
            get {
                return sConnector.TableExists<PresentationMenuMainShopModel>();
            }
        }

        public static void NotifyAll() {
            sConnector.NotifyAll<PresentationMenuMainShopModel>();
        }

        public static void Truncate(bool pNotify) {
            sConnector.Truncate<PresentationMenuMainShopModel>(pNotify);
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

        public string DecorationButton
        {
            get {
                return getData<string>("DecorationButton");
            }
            set {
                setData("DecorationButton", value);
            }
        }

        public string ItemButton
        {
            get {
                return getData<string>("ItemButton");
            }
            set {
                setData("ItemButton", value);
            }
        }

        public string SeedButton
        {
            get {
                return getData<string>("SeedButton");
            }
            set {
                setData("SeedButton", value);
            }
        }

        public string TutorialArrow1
        {
            get {
                return getData<string>("TutorialArrow1");
            }
            set {
                setData("TutorialArrow1", value);
            }
        }

        public string TutorialArrow2
        {
            get {
                return getData<string>("TutorialArrow2");
            }
            set {
                setData("TutorialArrow2", value);
            }
        }

        public string TutorialArrow3
        {
            get {
                return getData<string>("TutorialArrow3");
            }
            set {
                setData("TutorialArrow3", value);
            }
        }

        /// <summary>
        /// When pCreateIfNotExisting is true and a row is cached, the cached row is returned as is.
        /// When it is false, the connector is always queried and its answer replaces the cache. For
        /// example, Get() then Get(false) makes two connector calls.
        /// </summary>
        public static PresentationMenuMainShopModel Get(bool pCreateIfNotExisting = true) {
            if (sConnector != null) {
                {
                    if (sInstance == null || !pCreateIfNotExisting) {
                        sInstance = sConnector.Get<PresentationMenuMainShopModel>(pCreateIfNotExisting);
                    }
                }
            }
            return sInstance;
        }

        /// <summary>
        /// Returns the connector's newly created row without storing it in sInstance.
        /// </summary>
        public static PresentationMenuMainShopModel Create() {
            if (sConnector == null) {
                return null;
            }
            return sConnector.Create<PresentationMenuMainShopModel>();
        }

    } //PresentationMenuMainShopModel
} //Jalsato.Service.Eden
