/*
 * Holds the main top screen's single row with two string columns, Mc and TutorialArrow1, stored
 * through an AnimalDatabaseConnector under ROOT_KEY. Initializer resets the cache, stores the
 * connector and column map, and registers the model. Get then returns one cached instance until
 * Initializer runs again or Get is called with pCreateIfNotExisting false.
 */
using Jalsato.Ville;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Jalsato.Service.Eden {
    public class PresentationMenuMainTopModel: Model {

        public static readonly string ROOT_KEY = "Presentation.MenuMainTop";
        private static AnimalDatabaseConnector sConnector;
        /// <summary>
        /// Row cached by Get; cleared by Initializer.
        /// </summary>
        private static PresentationMenuMainTopModel sInstance;

        public static void Initializer(AnimalDatabaseConnector pConnector) {
            sInstance = null;
            sConnector = pConnector;

            Dictionary<string, Type> lColumns = new Dictionary<string, Type>() {
                 {"Mc", typeof(string)},
                 {"TutorialArrow1", typeof(string)}
            };

            sFields = lColumns;

            // The key array's single entry is null, matching a one-row model with no key column.
            sConnector.RegisterModel<PresentationMenuMainTopModel>(ROOT_KEY, new string[1]);
        }


        public override string RootIdentifier {
            get {
                return ROOT_KEY;
            }
        }

        /// <summary>
        /// Dereferences sConnector without a check, so Initializer must have run; TableExists,
        /// NotifyAll and Truncate behave the same way.
        /// </summary>
        public static System.Collections.ICollection Keys {
            get {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }

        /// <summary>
        /// Removes this row through the connector but leaves sInstance pointing at it.
        /// </summary>
        public void Clear(bool pNotify) {
            sConnector.Remove(this, pNotify);
        }

        public static bool TableExists {
            get {
                return sConnector.TableExists<PresentationMenuMainTopModel>();
            }
        }

        public static void NotifyAll() {
            sConnector.NotifyAll<PresentationMenuMainTopModel>();
        }

        public static void Truncate(bool pNotify) {
            sConnector.Truncate<PresentationMenuMainTopModel>(pNotify);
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

        public string TutorialArrow1
        {
            get {
                return getData<string>("TutorialArrow1");
            }
            set {
                setData("TutorialArrow1", value);
            }
        }

        /// <summary>
        /// With the default argument, the connector is queried only while the cache is empty.
        /// Passing false forces a fresh query, and the result overwrites sInstance. With no
        /// connector, the existing cache is returned unchanged.
        /// </summary>
        public static PresentationMenuMainTopModel Get(bool pCreateIfNotExisting = true) {
            if (sConnector != null) {
                {
                    if (sInstance == null || !pCreateIfNotExisting) {
                        sInstance = sConnector.Get<PresentationMenuMainTopModel>(pCreateIfNotExisting);
                    }
                }
            }
            return sInstance;
        }

        /// <summary>
        /// Goes to the connector directly and does not update the cache that Get uses.
        /// </summary>
        public static PresentationMenuMainTopModel Create() {
            if (sConnector == null) {
                return null;
            }
            return sConnector.Create<PresentationMenuMainTopModel>();
        }

    } //PresentationMenuMainTopModel
} //Jalsato.Service.Eden
