using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public partial class UserInvitePackModel : Model
    {
        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        private static UserInvitePackModel sInstance;

        /// <summary>
        /// The root key.
        /// </summary>
        public static readonly string ROOT_KEY = "UserInvitePack";

        /// <summary>
        /// Initializes the <see cref="UserInvitePackModel" /> class.
        /// </summary>
        /// <param name="pConnector">The p connector.</param>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            // Cleared before the connector is replaced, so a record cached from an earlier
            // connector is not returned afterwards.
            sInstance = null;

            sConnector = pConnector;

            sFields = new Dictionary<string, Type>();
            sFields.Add("MasterId", typeof(Int32));
            // ClosedAt is stored and returned as a String. It is not parsed or validated here.
            sFields.Add("ClosedAt", typeof(String));
            // new string[1] holds one null element, so no key column is named. The model keeps one
            // record, reached only through the parameterless Get and Create.
            sConnector.RegisterModel<UserInvitePackModel>(ROOT_KEY, new string[1]);

        }

        /// <summary>
        /// Gets the root key [Eden.UserInvitePack].
        /// </summary>
        /// <value>[Eden.UserInvitePack].</value>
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
                return sConnector.TableExists<UserInvitePackModel>();
            }
        }

        /// <summary>
        /// Notifies all.
        /// </summary>
        public static void NotifyAll()
        {
            sConnector.NotifyAll<UserInvitePackModel>();
        }

        /// <summary>
        /// Truncates the table.
        /// </summary>
        /// <param name="pNotify">if set to <c>true</c> [p notify].</param>
        public static void Truncate(Boolean pNotify)
        {
            sConnector.Truncate<UserInvitePackModel>(pNotify);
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
        /// Gets or sets the master id.
        /// </summary>
        /// <value>The master id.</value>
        public Int32 MasterId{
            get{
                return getData<Int32>("MasterId");
            }set{
                setData("MasterId", value);
            }
        }

        /// <summary>
        /// Gets or sets the closed at.
        /// </summary>
        /// <value>The closed at.</value>
        public String ClosedAt{
            get{
                // Returns the stored string as is. Nothing here converts it to a time.
                return getData<String>("ClosedAt");
            }set{
                setData("ClosedAt", value);
            }
        }

        /// <summary>
        /// Gets the specified p create if not existing.
        /// </summary>
        /// <param name="pCreateIfNotExisting">if set to <c>true</c> [p create if not existing].</param>
        /// <returns>UserInvitePackModel.</returns>
        public static UserInvitePackModel Get(Boolean pCreateIfNotExisting=true)
        {
            // Without a connector this returns the cache, which is null before Initializer.
            if(sConnector != null){
                // A cached record satisfies Get(true) without a connector call. Get(false) always
                // queries again and may replace the cache with null.
                if(sInstance == null || !pCreateIfNotExisting){
                    sInstance = sConnector.Get<UserInvitePackModel>(pCreateIfNotExisting);
                }
            }
            return sInstance;
        }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <returns>UserInvitePackModel.</returns>
        public static UserInvitePackModel Create()
        {
            // Returns null before Initializer.
            if(sConnector == null){
                return null;
            }
            // The new record is not placed in sInstance, so Get(true) may keep returning the
            // previously cached record.
            return sConnector.Create<UserInvitePackModel>();
        }
    }
}
