/*
 * Stores the event top screen's single row of three columns (Mc, Point and a UIEdenBannerData
 * banner) through an AnimalDatabaseConnector under ROOT_KEY. Initializer clears the cached row,
 * stores the connector and column map, and registers the model with no named key. Properties read
 * and write their columns by name through getData and setData, and Get serves a cached instance
 * between Initializer calls.
 */
using Jalsato.Ville;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Jalsato.Service.Eden {
    public class PresentationMenuSubEventTopModel: Model {

        public static readonly string ROOT_KEY = "Presentation.MenuSubEventTop";
        private static AnimalDatabaseConnector sConnector;
        /// <summary>
        /// Cache used by Get, emptied by Initializer so that a new connector starts without a row.
        /// </summary>
        private static PresentationMenuSubEventTopModel sInstance;

        public static void Initializer(AnimalDatabaseConnector pConnector) {
            sInstance = null;
            sConnector = pConnector;

            // Names and types must match the properties below; Banner is the only column that is
            // neither string nor bool.
            Dictionary<string, Type> lColumns = new Dictionary<string, Type>() {
                 {"Mc", typeof(string)},
                 {"Point", typeof(string)},
                 {"Banner", typeof(UIEdenBannerData)}
            };

            sFields = lColumns;

            // The single null key entry marks this as a one-row model rather than one keyed by Id.
            sConnector.RegisterModel<PresentationMenuSubEventTopModel>(ROOT_KEY, new string[1]);
        }


        public override string RootIdentifier {
            get {
                return ROOT_KEY;
            }
        }

        /// <summary>
        /// Needs Initializer to have run, because sConnector is used without a check; TableExists,
        /// NotifyAll and Truncate are the same.
        /// </summary>
        public static System.Collections.ICollection Keys {
            get {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }

        /// <summary>
        /// Removes this instance's row through the connector; the cached sInstance is left as it
        /// is.
        /// </summary>
        public void Clear(bool pNotify) {
            sConnector.Remove(this, pNotify);
        }

        public static bool TableExists {
            get {
                return sConnector.TableExists<PresentationMenuSubEventTopModel>();
            }
        }

        public static void NotifyAll() {
            sConnector.NotifyAll<PresentationMenuSubEventTopModel>();
        }

        public static void Truncate(bool pNotify) {
            sConnector.Truncate<PresentationMenuSubEventTopModel>(pNotify);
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

        public string Point
        {
            get {
                return getData<string>("Point");
            }
            set {
                setData("Point", value);
            }
        }

        public UIEdenBannerData Banner
        {
            get {
                return getData<UIEdenBannerData>("Banner");
            }
            set {
                setData("Banner", value);
            }
        }

        /// <summary>
        /// Trace: Get() on an empty cache asks the connector and keeps the answer, and a second
        /// Get() returns that same object. Get(false) re-queries every time and replaces the cache.
        /// If the connector is missing, it returns whatever is cached, or null.
        /// </summary>
        public static PresentationMenuSubEventTopModel Get(bool pCreateIfNotExisting = true) {
            if (sConnector != null) {
                {
                    if (sInstance == null || !pCreateIfNotExisting) {
                        sInstance = sConnector.Get<PresentationMenuSubEventTopModel>(pCreateIfNotExisting);
                    }
                }
            }
            return sInstance;
        }

        /// <summary>
        /// Null without a connector. Otherwise it creates a row through the connector without
        /// touching sInstance.
        /// </summary>
        public static PresentationMenuSubEventTopModel Create() {
            if (sConnector == null) {
                return null;
            }
            return sConnector.Create<PresentationMenuSubEventTopModel>();
        }

    } //PresentationMenuSubEventTopModel
} //Jalsato.Service.Eden
