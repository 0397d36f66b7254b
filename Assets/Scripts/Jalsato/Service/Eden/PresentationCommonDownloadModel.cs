/*
 * Holds the single download-screen record registered under ROOT_KEY: a gauge percentage, loading
 * and login flags, and strings for buttons, notices, progress text and status, all kept in the
 * connector. Initializer clears the cached instance, stores the connector and the nine-entry field
 * table, and registers the type with a one-element, null-filled key array. It must run before the
 * unchecked static members. Get returns the cached instance, fetching it only when needed, while
 * Create goes straight to the connector. Each property reads or writes one entry of the field
 * table by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationCommonDownloadModel : Model
    {
        public static readonly string ROOT_KEY = "Presentation.CommonDownload";

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        /// <summary>
        /// Cache used only by Get, and reset by Initializer.
        /// </summary>
        private static PresentationCommonDownloadModel sInstance;

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            // Resetting first keeps a cached instance from an earlier connector from being served
            // after re-initialisation.
            sInstance = null;
            sConnector = pConnector;
            // Each accessor below uses the same literal name as one entry added here, so a field
            // renamed in one place has to be renamed in the other.
            Dictionary<string, Type> lFields = new Dictionary<string, Type>();
            lFields.Add("PercentGauge", typeof(int));
            lFields.Add("GuestButton", typeof(string));
            lFields.Add("InquiryButton", typeof(string));
            lFields.Add("Loading", typeof(bool));
            lFields.Add("LoginButton", typeof(string));
            lFields.Add("LoginNotice", typeof(string));
            lFields.Add("Login", typeof(bool));
            lFields.Add("ProgressText", typeof(string));
            lFields.Add("Status", typeof(string));
            sFields = lFields;
            // There is no named key field, unlike the per-Id models; the key array has one entry
            // and that entry is null.
            sConnector.RegisterModel<PresentationCommonDownloadModel>(ROOT_KEY, new string[1]);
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
        /// This does not clear sInstance, so a later Get() with the default argument can still
        /// return the removed object.
        /// </summary>
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }

        public static bool TableExists
        {
            get
            {
                return sConnector.TableExists<PresentationCommonDownloadModel>();
            }
        }

        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationCommonDownloadModel>();
        }

        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationCommonDownloadModel>(pNotify);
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

        public int PercentGauge { get { return getData<int>("PercentGauge"); } set { setData("PercentGauge", value); } }

        public string GuestButton { get { return getData<string>("GuestButton"); } set { setData("GuestButton", value); } }

        public string InquiryButton { get { return getData<string>("InquiryButton"); } set { setData("InquiryButton", value); } }

        public bool Loading { get { return getData<bool>("Loading"); } set { setData("Loading", value); } }

        public string LoginButton { get { return getData<string>("LoginButton"); } set { setData("LoginButton", value); } }

        public string LoginNotice { get { return getData<string>("LoginNotice"); } set { setData("LoginNotice", value); } }

        public bool Login { get { return getData<bool>("Login"); } set { setData("Login", value); } }

        public string ProgressText { get { return getData<string>("ProgressText"); } set { setData("ProgressText", value); } }

        public string Status { get { return getData<string>("Status"); } set { setData("Status", value); } }

        /// <summary>
        /// With the default true argument, the connector is asked only until an instance is cached,
        /// and later calls skip it. Passing false always asks the connector and replaces the cache
        /// with the answer, and a null answer makes the next Get() ask again. Without a connector,
        /// the cache is returned unchanged.
        /// </summary>
        public static PresentationCommonDownloadModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null)
            {
                if (sInstance == null || !pCreateIfNotExisting)
                {
                    sInstance = sConnector.Get<PresentationCommonDownloadModel>(pCreateIfNotExisting);
                }
            }
            return sInstance;
         }

        /// <summary>
        /// The created instance is returned but not stored in sInstance.
        /// </summary>
        public static PresentationCommonDownloadModel Create()
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<PresentationCommonDownloadModel>();
        }
    }
}
