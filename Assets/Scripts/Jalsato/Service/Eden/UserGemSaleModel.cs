using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// Each record holds nothing but its ShopMasterId key, so what it records is whether a row
    /// exists for that id.
    /// </summary>
    public class UserGemSaleModel : Model
    {
        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;

        /// <summary>
        /// The root key.
        /// </summary>
        public static readonly string ROOT_KEY = "UserGemSale";

        /// <summary>
        /// Initializes the <see cref="UserGemSaleModel" /> class.
        /// </summary>
        /// <param name="pConnector">The p connector.</param>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;

            // ShopMasterId is the only column and is also the key.
            sFields = new Dictionary<string, Type>();
            sFields.Add("ShopMasterId", typeof(Int32));
            // The key is Int32 here, so Get and Create take an Int32. Passing a long would build a
            // key of a different type.
            sConnector.RegisterModel<UserGemSaleModel>(ROOT_KEY, new string[]{"ShopMasterId"});

        }

        /// <summary>
        /// Gets the root key [Eden.UserGemSale].
        /// </summary>
        /// <value>[Eden.UserGemSale].</value>
        public override string RootIdentifier
        {
            get
            {
                return ROOT_KEY;
            }
        }

        /// <summary>
        /// Gets the primary identifier.
        /// </summary>
        /// <value>The primary identifier.</value>
        public override string[] PrimaryIdentifier
        {
            get
            {
                // Must match the key passed to RegisterModel above.
                return new string[]{"ShopMasterId"};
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
                return sConnector.TableExists<UserGemSaleModel>();
            }
        }

        /// <summary>
        /// Notifies all.
        /// </summary>
        public static void NotifyAll()
        {
            sConnector.NotifyAll<UserGemSaleModel>();
        }

        /// <summary>
        /// Truncates the table.
        /// </summary>
        /// <param name="pNotify">if set to <c>true</c> [p notify].</param>
        public static void Truncate(Boolean pNotify)
        {
            // Removes every row, which is the same as clearing the record for every shop id at
            // once.
            sConnector.Truncate<UserGemSaleModel>(pNotify);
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
        /// Gets or sets the shop master id.
        /// </summary>
        /// <value>The shop master id.</value>
        public Int32 ShopMasterId{
            get{
                return getData<Int32>("ShopMasterId");
            }set{
                setData("ShopMasterId", value);
            }
        }

        /// <summary>
        /// Gets the shop master id list.
        /// </summary>
        /// <value>The shop master id list.</value>
        public static List<Int32> GetAllShopMasterId()
        {
            // Because the key is the only column, this lists the ids of all stored rows.
            return sConnector.GetAll<Int32>(typeof(UserGemSaleModel), "ShopMasterId");
        }

        /// <summary>
        /// Gets the specified p shop master id.
        /// </summary>
        /// <param name="pShopMasterId">The p shop master id.</param>
        /// <param name="pCreateIfNotExisting">if set to <c>true</c> [p create if not existing].</param>
        /// <returns>UserGemSaleModel.</returns>
        public static UserGemSaleModel Get(Int32 pShopMasterId, Boolean pCreateIfNotExisting=true)
        {
            // Returns null before Initializer, so callers must check even with
            // pCreateIfNotExisting true.
            if(sConnector == null){
                return null;
            }
            // With the default true, checking for an id with Get(id) adds a row for it. Pass false
            // to test whether one exists.
            return sConnector.Get<UserGemSaleModel>(new object[]{pShopMasterId}, pCreateIfNotExisting);
        }

        /// <summary>
        /// Creates the specified p shop master id.
        /// </summary>
        /// <param name="pShopMasterId">The p shop master id.</param>
        /// <returns>UserGemSaleModel.</returns>
        public static UserGemSaleModel Create(Int32 pShopMasterId)
        {
            if(sConnector == null){
                return null;
            }
            return sConnector.Create<UserGemSaleModel>(new object[]{pShopMasterId});
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public static Int32 Count
        {
            get
            {
                return sConnector.Count<UserGemSaleModel>();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
        public static Boolean IsEmpty
        {
            get
            {
                return sConnector.IsEmpty<UserGemSaleModel>();
            }
        }

        /// <summary>
        /// Finds this instance.
        /// </summary>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable<UserGemSaleModel> Find()
        {
            System.Collections.Generic.IEnumerable<UserGemSaleModel> _records = sConnector.Find<UserGemSaleModel>();
            return _records;
        }

        /// <summary>
        /// Elements at.
        /// </summary>
        /// <param name="pIndex">Index of the p.</param>
        /// <param name="pOrderByAttr">The p order by attr.</param>
        /// <param name="pAscending">if set to <c>true</c> [p ascending].</param>
        /// <returns>UserGemSaleModel.</returns>
        public static UserGemSaleModel ElementAt(Int32 pIndex, String pOrderByAttr=null, Boolean pAscending=true)
        {
            if(sConnector == null)
            {
                return null;
            }
            // Indexes rows in the order chosen by pOrderByAttr and pAscending as passed. The index
            // is not checked here.
            return sConnector.ElementAt<UserGemSaleModel>(pIndex, pOrderByAttr, pAscending);
        }
        /// <summary>
        /// Updates all.
        /// </summary>
        /// <param name="pUpdateField">The p update field.</param>
        /// <param name="pUpdateValue">The p update value.</param>
        /// <param name="pConditionField">The p condition field.</param>
        /// <param name="pConditionValue">The p condition value.</param>
        /// <returns>System.Int32.</returns>
        public static Int32 UpdateAll(String pUpdateField, object pUpdateValue, String pConditionField = null, object pConditionValue = null)
        {
            if(sConnector == null)
            {
                // Reports 0 without a connector.
                return 0;
            }
            return sConnector.UpdateAll<UserGemSaleModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }
    }
}
