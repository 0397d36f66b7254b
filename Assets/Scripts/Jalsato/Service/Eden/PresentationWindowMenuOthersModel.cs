using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// Single-row presentation table behind the "others" menu window. It uses the static connector,
    /// so Initializer must have run before any other member is used.
    /// </summary>
    public class PresentationWindowMenuOthersModel : Model
    {
        /// <summary>
        /// Values are meant to be stored as text in Buttons, so a renamed member changes the stored
        /// value.
        /// </summary>
        public enum ButtonsEnumType
        {
            ANDROID
        }

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        private static PresentationWindowMenuOthersModel sInstance;

        public static readonly string ROOT_KEY = "Presentation.WindowMenuOthers";

        /// <summary>
        /// Call this before any other member. Clearing the cached instance makes the next Get fetch
        /// through the connector passed here instead of returning a stale row.
        /// </summary>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sInstance = null;
            sConnector = pConnector;
            // Keys and types must match the column names and getData types used by the properties
            // below. Only the two NewIconBook columns are bool; every other column is string.
            sFields = new Dictionary<string, Type> 
            {
{"AnimalBook", typeof(string)},
{"Book", typeof(string)},
{"Buttons", typeof(string)},
{"Community", typeof(string)},
{"Config", typeof(string)},
{"Info", typeof(string)},
{"Inquiry", typeof(string)},
{"NewIconBookAnimal", typeof(bool)},
{"NewIconBookPlant", typeof(bool)},
{"Reward2", typeof(string)},
{"Reward3", typeof(string)},
{"Reward4", typeof(string)},
{"Reward", typeof(string)},
{"User", typeof(string)},

            };
            // The key list contains only null, so the table is registered with a single unnamed
            // key.
            sConnector.RegisterModel<PresentationWindowMenuOthersModel>(ROOT_KEY, new string[] { null });
        }

        public override String RootIdentifier { 
            get { return ROOT_KEY; }
        }


        // Get all keys
        public static ICollection Keys
        {
            // Throws NullReferenceException when Initializer has not run, as do Clear,
            // TableExists, NotifyAll and Truncate.
            get { return sConnector.GetKeys(ROOT_KEY);}
        }

        /// <summary>
        /// Removes this row through the connector without resetting the cached instance. Get(true)
        /// keeps returning this object until Initializer runs or Get(false) is called.
        /// </summary>
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }

        // @brief		判定PresentationWindowMenuOthersModel表是否存在
        // @param		无
        // @details	    判定PresentationWindowMenuOthersModel表是否存在
        // @return		判定PresentationWindowMenuOthersModel表是否存在
        public static Boolean TableExists
        {
            get { return sConnector.TableExists<PresentationWindowMenuOthersModel>();  }
        }
        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationWindowMenuOthersModel>();
        }
// @brief		截断PresentationWindowMenuOthersModel表中所有数据
// @param		无
// @details	    截断PresentationWindowMenuOthersModel表中所有数据
// @return		无
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationWindowMenuOthersModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector
        {
            get { return sConnector; }
        }

        public override Dictionary<string, Type> Fields
        {
            get { return sFields; }
        }


        public String AnimalBook
        { 
            // @brief AnimalBook取值方法
            // @desc  AnimalBook的取值方法，返回表中ColumnName = AnimalBook的值
            // @rtype	String
            get { return getData<String>("AnimalBook"); }
            // @brief AnimalBook设置方法
            // @desc  AnimalBook的设置方法，将表中ColumnName = AnimalBook的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("AnimalBook", value); }
        }
        public String Book
        { 
            // @brief Book取值方法
            // @desc  Book的取值方法，返回表中ColumnName = Book的值
            // @rtype	String
            get { return getData<String>("Book"); }
            // @brief Book设置方法
            // @desc  Book的设置方法，将表中ColumnName = Book的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("Book", value); }
        }
        public String Buttons
        { 
            // @brief Buttons取值方法
            // @desc  Buttons的取值方法，返回表中ColumnName = Buttons的值
            // @rtype	String
            get { return getData<String>("Buttons"); }
            // @brief Buttons设置方法
            // @desc  Buttons的设置方法，将表中ColumnName = Buttons的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("Buttons", value); }
        }
        public String Community
        { 
            // @brief Community取值方法
            // @desc  Community的取值方法，返回表中ColumnName = Community的值
            // @rtype	String
            get { return getData<String>("Community"); }
            // @brief Community设置方法
            // @desc  Community的设置方法，将表中ColumnName = Community的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("Community", value); }
        }
        public String Config
        { 
            // @brief Config取值方法
            // @desc  Config的取值方法，返回表中ColumnName = Config的值
            // @rtype	String
            get { return getData<String>("Config"); }
            // @brief Config设置方法
            // @desc  Config的设置方法，将表中ColumnName = Config的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("Config", value); }
        }
        public String Info
        { 
            // @brief Info取值方法
            // @desc  Info的取值方法，返回表中ColumnName = Info的值
            // @rtype	String
            get { return getData<String>("Info"); }
            // @brief Info设置方法
            // @desc  Info的设置方法，将表中ColumnName = Info的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("Info", value); }
        }
        public String Inquiry
        { 
            // @brief Inquiry取值方法
            // @desc  Inquiry的取值方法，返回表中ColumnName = Inquiry的值
            // @rtype	String
            get { return getData<String>("Inquiry"); }
            // @brief Inquiry设置方法
            // @desc  Inquiry的设置方法，将表中ColumnName = Inquiry的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("Inquiry", value); }
        }
        /// <summary>
        /// Bool column: it holds true or false only, not text like the other columns.
        /// </summary>
        public Boolean NewIconBookAnimal
        { 
            // @brief NewIconBookAnimal取值方法
            // @desc  NewIconBookAnimal的取值方法，返回表中ColumnName = NewIconBookAnimal的值
            // @rtype	Boolean
            get { return getData<Boolean>("NewIconBookAnimal"); }
            // @brief NewIconBookAnimal设置方法
            // @desc  NewIconBookAnimal的设置方法，将表中ColumnName = NewIconBookAnimal的值设置为value
            // @param value 需要设置的值 
            // @rtype	Boolean
            set { setData("NewIconBookAnimal", value); }
        }
        public Boolean NewIconBookPlant
        { 
            // @brief NewIconBookPlant取值方法
            // @desc  NewIconBookPlant的取值方法，返回表中ColumnName = NewIconBookPlant的值
            // @rtype	Boolean
            get { return getData<Boolean>("NewIconBookPlant"); }
            // @brief NewIconBookPlant设置方法
            // @desc  NewIconBookPlant的设置方法，将表中ColumnName = NewIconBookPlant的值设置为value
            // @param value 需要设置的值 
            // @rtype	Boolean
            set { setData("NewIconBookPlant", value); }
        }
        public String Reward2
        { 
            // @brief Reward2取值方法
            // @desc  Reward2的取值方法，返回表中ColumnName = Reward2的值
            // @rtype	String
            get { return getData<String>("Reward2"); }
            // @brief Reward2设置方法
            // @desc  Reward2的设置方法，将表中ColumnName = Reward2的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("Reward2", value); }
        }
        public String Reward3
        { 
            // @brief Reward3取值方法
            // @desc  Reward3的取值方法，返回表中ColumnName = Reward3的值
            // @rtype	String
            get { return getData<String>("Reward3"); }
            // @brief Reward3设置方法
            // @desc  Reward3的设置方法，将表中ColumnName = Reward3的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("Reward3", value); }
        }
        public String Reward4
        { 
            // @brief Reward4取值方法
            // @desc  Reward4的取值方法，返回表中ColumnName = Reward4的值
            // @rtype	String
            get { return getData<String>("Reward4"); }
            // @brief Reward4设置方法
            // @desc  Reward4的设置方法，将表中ColumnName = Reward4的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("Reward4", value); }
        }
        public String Reward
        { 
            // @brief Reward取值方法
            // @desc  Reward的取值方法，返回表中ColumnName = Reward的值
            // @rtype	String
            get { return getData<String>("Reward"); }
            // @brief Reward设置方法
            // @desc  Reward的设置方法，将表中ColumnName = Reward的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("Reward", value); }
        }
        public String User
        { 
            // @brief User取值方法
            // @desc  User的取值方法，返回表中ColumnName = User的值
            // @rtype	String
            get { return getData<String>("User"); }
            // @brief User设置方法
            // @desc  User的设置方法，将表中ColumnName = User的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("User", value); }
        }
        /// <summary>
        /// With pCreateIfNotExisting true and a cached instance present, the connector is not
        /// queried. With false, the cache is replaced by the connector result, which may be null.
        /// Returns null and clears the cache when no connector is set.
        /// </summary>
        public static PresentationWindowMenuOthersModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null)
            {
                if (sInstance == null || pCreateIfNotExisting == false)
                {
                    sInstance = sConnector.Get<PresentationWindowMenuOthersModel>(pCreateIfNotExisting);
                }
            }
            else
            {
                sInstance = null;
            }

            return sInstance;
        }

        /// <summary>
        /// Returns null when no connector is set. The new row does not replace the cached instance,
        /// so Get(true) may still return an earlier one.
        /// </summary>
        public static PresentationWindowMenuOthersModel Create()
        {
            if (sConnector == null)
            {
                return null;
            }
           return sConnector.Create<PresentationWindowMenuOthersModel>();
        }
    }
}
