/*
 * Holds a single settings-screen record in a shared AnimalDatabaseConnector with three string
 * fields: BgmButton, SeButton and NotificationButton. Initializer clears the cached instance,
 * stores the connector, declares the three fields and registers the table under ROOT_KEY with a
 * one-element array holding null as its key list. Get caches the fetched record in sInstance.
 * Create asks the connector for a record without touching that cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// 設定画面
    /// </summary>
    public class PresentationWindowConfigModel : Model
    {
        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        /// <summary>
        /// Only assigned inside Get while sConnector is set, and reset by Initializer, so Get
        /// returns null whenever the connector is unset.
        /// </summary>
        private static PresentationWindowConfigModel sInstance;
    	
        public static readonly string ROOT_KEY = "Presentation.WindowConfig";

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sInstance = null;
            sConnector = pConnector;

            sFields = new Dictionary<string, Type>();
            // All three fields are declared as string rather than bool, and the properties below
            // read them with getData<string> to match.
            sFields.Add("BgmButton", typeof(string));
            sFields.Add("SeButton", typeof(string));
            sFields.Add("NotificationButton", typeof(string));

            sConnector.RegisterModel<PresentationWindowConfigModel>(ROOT_KEY, new string[1]);
        }

        public override string RootIdentifier
        {
            get { return ROOT_KEY; }
        }

        public static ICollection Keys
        {
            get { return sConnector.GetKeys(ROOT_KEY); }
        }

        public void Clear(bool pNotify)
        {
            // Removing this record leaves sInstance pointing at it until Initializer or Get(false)
            // replaces it.
            sConnector.Remove(this, pNotify);
        }

        public static bool TableExists
        {
            get { return sConnector.TableExists<PresentationWindowConfigModel>(); }
        }
        
        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationWindowConfigModel>();
        }
        
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationWindowConfigModel>(pNotify);
        }

        protected override DatabaseConnector DBConnector
        {
            get { return sConnector; }
        }

        public override Dictionary<string, Type> Fields
        {
            get { return sFields; }
        }
    	
        public string BgmButton
        {
            get { return getData<string>("BgmButton"); }
            set { setData("BgmButton", value); }
        }
        	
        public string SeButton
        {
            get { return getData<string>("SeButton"); }
            set { setData("SeButton", value); }
        }
        	
        public string NotificationButton
        {
            get { return getData<string>("NotificationButton"); }
            set { setData("NotificationButton", value); }
        }
               
        public static PresentationWindowConfigModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null) {
                if (sInstance == null || !pCreateIfNotExisting) {
                    // Re-queries only when nothing is cached or pCreateIfNotExisting is false. For
                    // example, two calls to Get() reach the connector once, while Get(false)
                    // reaches it every time and stores its result.
                    sInstance = sConnector.Get<PresentationWindowConfigModel>(pCreateIfNotExisting);
                }
            }
            return sInstance;
        }

        public static PresentationWindowConfigModel Create()
        {
            if (sConnector == null) {
                return null;
            }
            return sConnector.Create<PresentationWindowConfigModel>();
        }
	}
}
