/*
 * Holds one record under the root key "Presentation.WindowMenuMinigameFriend", with two DigitNum
 * page values and two button strings. Initializer resets the cached instance, stores the shared
 * connector, builds the name-to-type map and registers the type, and the remaining members rely on
 * it having run. Get caches the record in sInstance, while Create, Clear and the static helpers go
 * straight to the connector.
 */
namespace Jalsato.Service.Eden
{
    using Jalsato.Ville;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class PresentationWindowMenuMinigameFriendModel : Model
    {
        /// <summary>
        /// Set only by Initializer; Keys, TableExists, NotifyAll, Truncate and Clear dereference it
        /// without a null check.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, System.Type> sFields;
        private static PresentationWindowMenuMinigameFriendModel sInstance;

        /// <summary>
        /// CurrentPage and TotalPage are DigitNum values registered with typeof(DigitNum), while
        /// PrevButton and NextButton are strings.
        /// </summary>
        public DigitNum CurrentPage
        {
            get
            {
                return base.getData<DigitNum>("CurrentPage");
            }
            set
            {
                base.setData("CurrentPage", value);
            }
        }

        public override Dictionary<string, System.Type> Fields
        {
            get
            {
                return sFields;
            }
        }

        public string NextButton
        {
            get
            {
                return base.getData<string>("NextButton");
            }
            set
            {
                base.setData("NextButton", value);
            }
        }

        public override string RootIdentifier
        {
            get
            {
                return "Presentation.WindowMenuMinigameFriend";
            }
        }

        public static readonly string ROOT_KEY = "Presentation.WindowMenuMinigameFriend";

        public string PrevButton
        {
            get
            {
                return base.getData<string>("PrevButton");
            }
            set
            {
                base.setData("PrevButton", value);
            }
        }

        public DigitNum TotalPage
        {
            get
            {
                return base.getData<DigitNum>("TotalPage");
            }
            set
            {
                base.setData("TotalPage", value);
            }
        }

        public PresentationWindowMenuMinigameFriendModel()
        {
        }



        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys("Presentation.WindowMenuMinigameFriend");
            }
        }

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            // Resetting sInstance before swapping the connector keeps Get from returning an
            // instance from a previous connector.
            sInstance = null;
            sConnector = pConnector;
            Dictionary<string, System.Type> dictionary = new Dictionary<string, System.Type>();
            // Dictionary.Add throws on a repeated name, so each of the four names, which are also
            // the property keys, appears once.
            dictionary.Add("PrevButton", typeof(string));
            dictionary.Add("CurrentPage", typeof(DigitNum));
            dictionary.Add("TotalPage", typeof(DigitNum));
            dictionary.Add("NextButton", typeof(string));
            sFields = dictionary;
            sConnector.RegisterModel<PresentationWindowMenuMinigameFriendModel>("Presentation.WindowMenuMinigameFriend", new string[1]);
        }
        /// <summary>
        /// Removes this record through the connector, but sInstance keeps its reference, so Get()
        /// with the default argument still returns it.
        /// </summary>
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }

        /// <summary>
        /// Returns null when no connector is set, and does not update sInstance.
        /// </summary>
        public static PresentationWindowMenuMinigameFriendModel Create()
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<PresentationWindowMenuMinigameFriendModel>();
        }

        /// <summary>
        /// The cache is reused only when pCreateIfNotExisting is true. Calling Get() twice queries
        /// once, while Get(false) queries every time and stores the result in sInstance.
        /// </summary>
        public static PresentationWindowMenuMinigameFriendModel Get(bool pCreateIfNotExisting = true)
        {
            if ((sConnector != null) && ((sInstance == null) || !pCreateIfNotExisting))
            {
                sInstance = sConnector.Get<PresentationWindowMenuMinigameFriendModel>(pCreateIfNotExisting);
            }
            return sInstance;
        }



        public static bool TableExists
        {
            get
            {
                return sConnector.TableExists<PresentationWindowMenuMinigameFriendModel>();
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
            sConnector.NotifyAll<PresentationWindowMenuMinigameFriendModel>();
        }

        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationWindowMenuMinigameFriendModel>(pNotify);
        }
    }
}
