/*
 * Keeps the plant shop's single row of four string columns and one boolean, SpecialSale, through
 * an AnimalDatabaseConnector under ROOT_KEY. Initializer must run first. It clears the cached row,
 * stores the connector and column map, and registers the model without a named key. Get then
 * serves one cached instance, while Create goes to the connector each time and does not touch that
 * cache.
 */
using Jalsato.Ville;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Jalsato.Service.Eden {
    public class PresentationMenuMainShopPlantModel: Model {

        public static readonly string ROOT_KEY = "Presentation.MenuMainShopPlant";
        private static AnimalDatabaseConnector sConnector;
        /// <summary>
        /// Cached row for Get. It is reset in Initializer so that rows from a previous connector
        /// are not reused.
        /// </summary>
        private static PresentationMenuMainShopPlantModel sInstance;

        public static void Initializer(AnimalDatabaseConnector pConnector) {
            sInstance = null;
            sConnector = pConnector;

            // The five names and types must match the properties below: four string columns and
            // the boolean SpecialSale.
            Dictionary<string, Type> lColumns = new Dictionary<string, Type>() {
                 {"TutorialArrow1", typeof(string)},
                 {"TutorialArrow2", typeof(string)},
                 {"TutorialFrame1", typeof(string)},
                 {"TutorialFrame2", typeof(string)},
                 {"SpecialSale", typeof(bool)}
            };

            sFields = lColumns;

            // A one-element key array with a null entry, since this model keeps one row and has no
            // Id column.
            sConnector.RegisterModel<PresentationMenuMainShopPlantModel>(ROOT_KEY, new string[1]);
        }


        public override string RootIdentifier {
            get {
                return ROOT_KEY;
            }
        }

        /// <summary>
        /// No null check here, nor in TableExists, NotifyAll or Truncate; these need Initializer to
        /// have run.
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
                return sConnector.TableExists<PresentationMenuMainShopPlantModel>();
            }
        }

        public static void NotifyAll() {
            sConnector.NotifyAll<PresentationMenuMainShopPlantModel>();
        }

        public static void Truncate(bool pNotify) {
            sConnector.Truncate<PresentationMenuMainShopPlantModel>(pNotify);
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

        public string TutorialFrame1
        {
            get {
                return getData<string>("TutorialFrame1");
            }
            set {
                setData("TutorialFrame1", value);
            }
        }

        public string TutorialFrame2
        {
            get {
                return getData<string>("TutorialFrame2");
            }
            set {
                setData("TutorialFrame2", value);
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
        /// Trace: Get() with an empty cache fetches and stores the row, and a second Get() returns
        /// the same object without a connector call. Get(false) always re-queries and replaces the
        /// cache with the connector's answer. If sConnector is null, it returns the current cache,
        /// which is null after Initializer or before any fetch.
        /// </summary>
        public static PresentationMenuMainShopPlantModel Get(bool pCreateIfNotExisting = true) {
            if (sConnector != null) {
                {
                    if (sInstance == null || !pCreateIfNotExisting) {
                        sInstance = sConnector.Get<PresentationMenuMainShopPlantModel>(pCreateIfNotExisting);
                    }
                }
            }
            return sInstance;
        }

        /// <summary>
        /// Null without a connector. The created row is returned but not cached, so Get() may still
        /// return the earlier instance.
        /// </summary>
        public static PresentationMenuMainShopPlantModel Create() {
            if (sConnector == null) {
                return null;
            }
            return sConnector.Create<PresentationMenuMainShopPlantModel>();
        }

    } //PresentationMenuMainShopPlantModel
} //Jalsato.Service.Eden
