/*
 * Holds one record under the root key "Presentation.WindowMenuMinigameHeart", with three DigitNum
 * values (ExchangeHeart, ExchangeMagicberry, MagicberryStock) and the string HeartPopup.
 * Initializer must run first. It resets sInstance, stores the connector that every instance shares
 * and registers the four typed fields. Get returns a cached instance, and the other members pass
 * their calls to the connector.
 */
namespace Jalsato.Service.Eden
{
    using Jalsato.Ville;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class PresentationWindowMenuMinigameHeartModel : Model
    {
        /// <summary>
        /// Keys, TableExists, NotifyAll, Truncate and Clear dereference this without a null check,
        /// so Initializer has to run first.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, System.Type> sFields;
        /// <summary>
        /// Filled by Get and set to null by Initializer.
        /// </summary>
        private static PresentationWindowMenuMinigameHeartModel sInstance;

        /// <summary>
        /// ExchangeHeart, ExchangeMagicberry and MagicberryStock all use DigitNum, so their getData
        /// type argument has to match the typeof(DigitNum) registered in Initializer.
        /// </summary>
        public DigitNum ExchangeHeart
        {
            get
            {
                return base.getData<DigitNum>("ExchangeHeart");
            }
            set
            {
                base.setData("ExchangeHeart", value);
            }
        }

        public DigitNum ExchangeMagicberry
        {
            get
            {
                return base.getData<DigitNum>("ExchangeMagicberry");
            }
            set
            {
                base.setData("ExchangeMagicberry", value);
            }
        }

        public override Dictionary<string, System.Type> Fields
        {
            get
            {
                return sFields;
            }
        }

        public string HeartPopup
        {
            get
            {
                return base.getData<string>("HeartPopup");
            }
            set
            {
                base.setData("HeartPopup", value);
            }
        }

        public DigitNum MagicberryStock
        {
            get
            {
                return base.getData<DigitNum>("MagicberryStock");
            }
            set
            {
                base.setData("MagicberryStock", value);
            }
        }

        public override string RootIdentifier
        {
            get
            {
                return "Presentation.WindowMenuMinigameHeart";
            }
        }

        public static readonly string ROOT_KEY = "Presentation.WindowMenuMinigameHeart";

        public PresentationWindowMenuMinigameHeartModel()
        {
        }



        /// <summary>
        /// Reading this before Initializer sets a connector throws NullReferenceException.
        /// </summary>
        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys("Presentation.WindowMenuMinigameHeart");
            }
        }

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            // Resetting sInstance before swapping the connector keeps Get from returning an
            // instance from a previous connector.
            sInstance = null;
            sConnector = pConnector;
            Dictionary<string, System.Type> dictionary = new Dictionary<string, System.Type>();
            dictionary.Add("ExchangeHeart", typeof(DigitNum));
            dictionary.Add("ExchangeMagicberry", typeof(DigitNum));
            dictionary.Add("HeartPopup", typeof(string));
            dictionary.Add("MagicberryStock", typeof(DigitNum));
            // sFields is assigned before RegisterModel is called, so the map is complete by the
            // time the type is registered.
            sFields = dictionary;
            sConnector.RegisterModel<PresentationWindowMenuMinigameHeartModel>("Presentation.WindowMenuMinigameHeart", new string[1]);
        }
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }

        public static PresentationWindowMenuMinigameHeartModel Create()
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<PresentationWindowMenuMinigameHeartModel>();
        }

        /// <summary>
        /// Example: with sInstance null, Get() queries the connector and caches the result, and the
        /// next Get() returns it without a query. Get(false) queries every time.
        /// </summary>
        public static PresentationWindowMenuMinigameHeartModel Get(bool pCreateIfNotExisting = true)
        {
            if ((sConnector != null) && ((sInstance == null) || !pCreateIfNotExisting))
            {
                sInstance = sConnector.Get<PresentationWindowMenuMinigameHeartModel>(pCreateIfNotExisting);
            }
            return sInstance;
        }



        public static bool TableExists
        {
            get
            {
                return sConnector.TableExists<PresentationWindowMenuMinigameHeartModel>();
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
            sConnector.NotifyAll<PresentationWindowMenuMinigameHeartModel>();
        }

        /// <summary>
        /// Passes pNotify to the connector's Truncate for this type. sInstance is not cleared, so
        /// Get() may still return the previous object.
        /// </summary>
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationWindowMenuMinigameHeartModel>(pNotify);
        }
    }
}
