using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class UserHuntEventModel : Model
    {
        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        /// <summary>
        /// Caches the single record returned by Get so repeated reads skip the connector. It is
        /// cleared only by Initializer or by a Get(false).
        /// </summary>
        private static UserHuntEventModel sInstance;

        /// <summary>
        /// The root key.
        /// </summary>
        public static readonly string ROOT_KEY = "UserHuntEvent";

        /// <summary>
        /// Initializes the <see cref="UserHuntEventModel" /> class.
        /// </summary>
        /// <param name="pConnector">The p connector.</param>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            // Cleared before the connector is replaced, so a record cached from an earlier
            // connector is never returned after reinitialization.
            sInstance = null;

            sConnector = pConnector;

            sFields = new Dictionary<string, Type>();
            sFields.Add("HuntEventMasterId", typeof(Int32));
            // new string[1] is a one-element array whose element is null. No key column is named,
            // and there is no PrimaryIdentifier override, which matches the single-record Get and
            // Create below.
            sConnector.RegisterModel<UserHuntEventModel>(ROOT_KEY, new string[1]);

        }

        /// <summary>
        /// Gets the root key [Eden.UserHuntEvent].
        /// </summary>
        /// <value>[Eden.UserHuntEvent].</value>
        public override string RootIdentifier
        {
            get
            {
                return ROOT_KEY;
            }
        }

        /// <summary>
        /// Gets the keys.
        /// </summary>
        /// <value>The keys.</value>
        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }

        /// <summary>
        /// Removes this instance.
        /// </summary>
        /// <param name="pNotify">if set to <c>true</c> [p notify].</param>
        public void Clear(Boolean pNotify)
        {
            sConnector.Remove(this, pNotify);
        }

        /// <summary>
        /// Gets a value indicating whether the table exists.
        /// </summary>
        /// <value><c>true</c> if the table exists; otherwise, <c>false</c>.</value>
        public static Boolean TableExists
        {
            get
            {
                return sConnector.TableExists<UserHuntEventModel>();
            }
        }

        /// <summary>
        /// Notifies all.
        /// </summary>
        public static void NotifyAll()
        {
            sConnector.NotifyAll<UserHuntEventModel>();
        }

        /// <summary>
        /// Truncates the table.
        /// </summary>
        /// <param name="pNotify">if set to <c>true</c> [p notify].</param>
        public static void Truncate(Boolean pNotify)
        {
            sConnector.Truncate<UserHuntEventModel>(pNotify);
        }

        /// <summary>
        /// Gets the database connector.
        /// </summary>
        /// <value>The database connector.</value>
        protected override DatabaseConnector DBConnector
        {
            get
            {
                return sConnector;
            }
        }

        /// <summary>
        /// Gets the fields.
        /// </summary>
        /// <value>The fields.</value>
        public override Dictionary<string, Type> Fields
        {
            get
            {
                return sFields;
            }
        }

        /// <summary>
        /// Gets or sets the hunt event master id.
        /// </summary>
        /// <value>The hunt event master id.</value>
        public Int32 HuntEventMasterId{
            get{
                return getData<Int32>("HuntEventMasterId");
            }set{
                setData("HuntEventMasterId", value);
            }
        }

        /// <summary>
        /// Gets the specified p create if not existing.
        /// </summary>
        /// <param name="pCreateIfNotExisting">if set to <c>true</c> [p create if not existing].</param>
        /// <returns>UserHuntEventModel.</returns>
        public static UserHuntEventModel Get(Boolean pCreateIfNotExisting=true)
        {
            // Before Initializer this returns the cache, which is null at that point.
            if(sConnector != null){
                // With true and a cached record, the connector is skipped. With false, the
                // connector is always queried, and the cache is overwritten even with null, so the
                // next Get(true) fetches again.
                if(sInstance == null || !pCreateIfNotExisting){
                    sInstance = sConnector.Get<UserHuntEventModel>(pCreateIfNotExisting);
                }
            }
            return sInstance;
        }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <returns>UserHuntEventModel.</returns>
        public static UserHuntEventModel Create()
        {
            // Returns null before Initializer.
            if(sConnector == null){
                return null;
            }
            // sInstance is not updated here, so a later Get(true) can still return the record
            // cached before this call.
            return sConnector.Create<UserHuntEventModel>();
        }
    }
}
