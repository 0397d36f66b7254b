/*
 * Stores the player's status as a single-row model. It holds currencies, experience values and
 * heart counters, each exposed as a typed property over a column declared in sFields. Initializer
 * must run first, because it sets the static connector, schema and instance cache that the static
 * members read. UpdateCoin fetches the coin and gem balance through CommunicationModule. On a
 * successful response it writes capped values into the cached status row, saves it, and copies the
 * coin total into PresentationPopupshopGemModel.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Timers;
using Jalsato.Ville;
using UnityEngine;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// UserStatusModelTable
    /// </summary>
    public class UserStatusModel : Model
    {
        
        private static AnimalDatabaseConnector sConnector = null;
        private static Dictionary<string, Type> sFields = null;
        
        public static readonly string ROOT_KEY = "UserStatus";
        
        private static UserStatusModel sInstance = null;
        
        /// <summary>
        /// Initializer
        /// </summary>
        /// <param name='pConnector'>
        /// P connector.
        /// </param>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            // Resetting the cache forces the next Get to fetch through the connector supplied
            // here.
            sInstance = null;
            sConnector = pConnector;
            // Names must match the strings used by the properties. UserId is the only long column,
            // and HeartCheckDateTime is stored as a DateTime rather than as text.
            sFields = new Dictionary<string, Type>()
            {
                { "UserId", typeof(long) },
                { "Point", typeof(int) },
                { "Gem", typeof(int) },
                { "Coin", typeof(int) },
                { "Exp", typeof(int) },
                { "NextStatusExp", typeof(int) },
                { "ExpValue", typeof(int) },
                { "HeartCount", typeof(int) },
                { "HeartRemainstime", typeof(int) },
                { "HeartCheckDateTime", typeof(DateTime) },
            };
            // Registration uses a one-element null array, the same as UserSalePackModel.
            sConnector.RegisterModel<UserStatusModel>(ROOT_KEY, new string[1]);
        }
        
        
        /// <summary>
        /// コインを更新する
        /// </summary>
        public static void UpdateCoin()
        {
            CommunicationModule comModel = new CommunicationModule();
            // The models change only when this callback runs, and only for a response whose
            // IsStatusOK is true. Any other response leaves every stored value as it was.
            comModel.CoinBalanceGet((Response res) => {

                if(res.IsStatusOK == true)
                {
                    var userStatus = UserStatusModel.Get();
                    var data = res.Data;
                    // Values arrive as untyped data and pass through ToString and Convert.ToInt32.
                    // Math.Min caps only the upper end: a balance of 123456789 is stored as
                    // 99999999, while smaller values pass unchanged.
                    userStatus.Coin = Math.Min(Convert.ToInt32(data["balance"].ToString()), 99999999);
                    userStatus.Gem = Math.Min(Convert.ToInt32(data["gem"].ToString()), 99999999);
                    userStatus.Save();
                    
                    var gemModel = PresentationPopupshopGemModel.Get();
                    // The popup model reads Coin after the cap has been applied, so both models
                    // hold the same clamped coin total. Only Coin is copied; Gem is not.
                    gemModel.Coin = userStatus.Coin;
                    gemModel.Save();
                }
            });
            
            return;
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
                // Neither this nor TableExists, NotifyAll or Truncate checks sConnector for null,
                // so calling any of them before Initializer throws.
                return sConnector.GetKeys(ROOT_KEY);
            }
        }
        
        /// <summary>
        /// Clear by notify.
        /// </summary>
        public void Clear(bool pNotify)
        {
            // Removal is handed to the connector together with this instance, and pNotify is
            // passed through unchanged.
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
                return sConnector.TableExists<UserStatusModel>();
            }
        }
        
        /// <summary>
        /// Notifies all.
        /// </summary>
        public static void NotifyAll()
        {
            sConnector.NotifyAll<UserStatusModel>();
            return;
        }
        
        /// <summary>
        /// Truncate by notify.
        /// </summary>
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<UserStatusModel>(pNotify);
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
        /// UserId.
        /// </summary>
        public long UserId
        {
            get
            {
                return getData<long>("UserId");
            }
            set
            {
                setData("UserId", value);
            }
        }
        
        /// <summary>
        /// Point.
        /// </summary>
        public int Point
        {
            get
            {
                return getData<int>("Point");
            }
            set
            {
                setData("Point", value);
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
        /// Coin.
        /// </summary>
        public int Coin
        {
            get
            {
                return getData<int>("Coin");
            }
            set
            {
                setData("Coin", value);
            }
        }
        
        /// <summary>
        /// Exp.
        /// </summary>
        public int Exp
        {
            get
            {
                return getData<int>("Exp");
            }
            set
            {
                setData("Exp", value);
            }
        }

        /// <summary>
        /// NextStatusExp.
        /// </summary>
        public int NextStatusExp
        {
            get
            {
                return getData<int>("NextStatusExp");
            }
            set
            {
                setData("NextStatusExp", value);
            }
        }
        
        /// <summary>
        /// ExpValue.
        /// </summary>
        public int ExpValue
        {
            get
            {
                return getData<int>("ExpValue");
            }
            set
            {
                setData("ExpValue", value);
            }
        }
        
        /// <summary>
        /// HeartCount.
        /// </summary>
        public int HeartCount
        {
            get
            {
                return getData<int>("HeartCount");
            }
            set
            {
                setData("HeartCount", value);
            }
        }
        
        /// <summary>
        /// HeartRemainstime.
        /// </summary>
        public int HeartRemainstime
        {
            get
            {
                return getData<int>("HeartRemainstime");
            }
            set
            {
                setData("HeartRemainstime", value);
            }
        }

        /// <summary>
        /// HeartCheckDateTime.
        /// </summary>
        public DateTime HeartCheckDateTime
        {
            get
            {
                return getData<DateTime>("HeartCheckDateTime");
            }
            set
            {
                setData("HeartCheckDateTime", value);
            }
        }
        /// <summary>
        /// 取得.
        /// </summary>
        public static UserStatusModel Get(bool pCreateIfNotExisting = true)
        {
            if(sConnector != null)
            {
                // While a cached instance exists and creation is allowed, the cache is returned as
                // is. Passing false re-queries on every call and overwrites the cache with the
                // connector's result.
                if(sInstance == null || !pCreateIfNotExisting)
                {
                    sInstance = sConnector.Get<UserStatusModel>(pCreateIfNotExisting);
                }
            }
            // Before Initializer has run, this returns null because the cache is still empty.
            return sInstance;
        }
        
        /// <summary>
        /// Create the specified.
        /// </summary>
        public static UserStatusModel Create()
        {
            // Returns null instead of throwing when the model was never initialized.
            if(sConnector == null)
            {
                return null;
            }
            // Create leaves sInstance untouched, so Get keeps returning any instance it cached
            // earlier.
            return sConnector.Create<UserStatusModel>();
        }
    }
}
