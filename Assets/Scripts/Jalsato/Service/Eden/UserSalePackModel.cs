/*
 * Holds the stored sale-pack record as a single-row model. Initializer sets three static fields
 * that the other static members read: the connector, the column schema and a cached instance. It
 * must run before any of those members is used. Typed properties read and write columns through
 * the base getData and setData, using the names declared in sFields. GetClosedAtTime parses
 * ClosedAt into a DateTime, and RestTime subtracts the current time from it. IsOpen combines that
 * remaining time with the Remains count to decide whether the pack can still be offered.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Jalsato.Ville;
using UnityEngine;


namespace Jalsato.Service.Eden
{
    /// <summary>
    /// UserSalePackTable
    /// </summary>
    public class UserSalePackModel : Model
    {
        private static AnimalDatabaseConnector sConnector = null;
        private static Dictionary<string, Type> sFields = null;

        public static readonly string ROOT_KEY = "UserSalePack";

        public const int DEFAULT_ASSET_ID   = 1;

        private static UserSalePackModel sInstance = null;

        /// <summary>
        /// Initializer
        /// </summary>
        /// <param name='pConnector'>
        /// P connector.
        /// </param>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            // Clearing the cache makes the next Get fetch through the connector supplied here,
            // instead of returning an instance obtained before re-initialization.
            sInstance = null;
            sConnector = pConnector;
            // Each name here must match the string key used by the matching property below, and
            // each type must match that property's getData argument. ClosedAt is kept as text and
            // parsed only when GetClosedAtTime is called.
            sFields = new Dictionary<string, Type>()
            {
                { "ShopMasterId", typeof(int) },
                { "Gem", typeof(int) },
                { "ClosedAt", typeof(string) },
                { "AssetId", typeof(int) },
                { "Remains", typeof(int) },
            };
            // The model is registered with a one-element array whose only entry is null, whereas
            // UserUnlockModel passes its two key column names.
            sConnector.RegisterModel<UserSalePackModel>(ROOT_KEY, new string[1]);
        }

        /// <summary>
        /// Root identifier.
        /// </summary>
        public override string RootIdentifier
        {
            get
            {
                return ROOT_KEY;
            }
        }

        /// <summary>
        /// Keys in the model.
        /// </summary>
        public static ICollection Keys
        {
            get
            {
                // Like TableExists, NotifyAll and Truncate, this has no null check on sConnector,
                // so Initializer must have been called first.
                return sConnector.GetKeys(ROOT_KEY);
            }
        }

        /// <summary>
        /// Clear by notify.
        /// </summary>
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
            return;
        }

        /// <summary>
        /// Gets a value indicating whether this instance table exists.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance table exists; otherwise, <c>false</c>.
        /// </value>
        public static bool TableExists
        {
            get
            {
                return sConnector.TableExists<UserSalePackModel>();
            }
        }

        /// <summary>
        /// Notifies all.
        /// </summary>
        public static void NotifyAll()
        {
            sConnector.NotifyAll<UserSalePackModel>();
            return;
        }

        /// <summary>
        /// Truncate by notify.
        /// </summary>
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<UserSalePackModel>(pNotify);
            return;
        }
        
        /// <summary>
        /// Database connector.
        /// </summary>
        protected override DatabaseConnector DBConnector{ get{ return sConnector; } }

        /// <summary>
        /// Gets the types of fields/columns.
        /// </summary>
        /// <value>
        /// Dictionary of fields.
        /// Key is name of field, Value is type of field.
        /// </value>
        public override Dictionary<string, Type> Fields {
            get{
                return sFields;
            }
        }
        

        /// <summary>
        /// Shop Master Id.
        /// </summary>
        public int ShopMasterId
        {
            get
            { 
                return getData<int>("ShopMasterId");
            }
            set
            { 
                setData("ShopMasterId", value);
            }
        }

        /// <summary>
        /// Gem.
        /// </summary>
        public int Gem
        {
            get
            { 
                return getData<int>("Gem");
            }
            set
            { 
                setData("Gem", value);
            }
        }
        
        /// <summary>
        /// Closed At.
        /// </summary>
        public string ClosedAt
        {
            get
            { 
                return getData<string>("ClosedAt");
            }
            set
            { 
                setData("ClosedAt", value);
            }
        }
        
        /// <summary>
        /// AssetId.
        /// </summary>
        public int AssetId
        {
            get
            { 
                return getData<int>("AssetId");
            }
            set
            { 
                setData("AssetId", value);
            }
        }
        
        /// <summary>
        /// Remains.
        /// </summary>
        public int Remains
        {
            get
            { 
                return getData<int>("Remains");
            }
            set
            { 
                setData("Remains", value);
            }
        }

        /// <summary>
        /// 取得.
        /// </summary>
        public static UserSalePackModel Get(bool pCreateIfNotExisting = true)
        {
            if(sConnector != null)
            {
                // With the default of true, an already cached instance is returned without asking
                // the connector. Passing false always re-queries and replaces the cache with
                // whatever the connector returns.
                if(sInstance == null || !pCreateIfNotExisting)
                {
                    sInstance = sConnector.Get<UserSalePackModel>(pCreateIfNotExisting);
                }
            }
            // If Initializer has never run, sConnector is null and this returns the cache, which
            // is still null.
            return sInstance;
        }

        /// <summary>
        /// Create the specified.
        /// </summary>
        public static UserSalePackModel Create()
        {
            if(sConnector == null)
            {
                return null;
            }
            return sConnector.Create<UserSalePackModel>();
        }

        public DateTime GetClosedAtTime()
        {
            try
            {
                // Hyphens become slashes, so a value stored with either separator matches the one
                // exact pattern used below.
                string    lDateTimeString = ClosedAt.Replace("-", "/");
                DateTime  lDateTime       = DateTime.ParseExact(lDateTimeString, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

                return lDateTime;
            }
            catch(FormatException)
            {
                // An unparsable value yields zero ticks, the earliest possible DateTime. RestTime
                // then comes out strongly negative, so IsOpen reports the pack as closed.
                return new DateTime(0);
            }
        }

        public TimeSpan RestTime()
        {
            DateTime lCloseTime   = GetClosedAtTime();
            DateTime lCurrentTime = (new TimeModule()).GetCurrentTime();

            // The result is positive while the close time lies ahead of the time reported by
            // TimeModule, and negative once it has passed.
            return lCloseTime - lCurrentTime;
        }

        public bool IsOpen()
        {
            // Both checks are strict. A pack with time left but a Remains of 0 is closed, and so
            // is one whose remaining time is exactly zero.
            return  TimeSpan.Compare(RestTime(), new TimeSpan(0)) > 0 &&
                    0 < Remains;
        }

        public void Close()
        {
            // Unlike Clear, which calls the connector directly, this goes through the inherited
            // Remove, always passing false.
            Remove(false);
        }

    }
}
