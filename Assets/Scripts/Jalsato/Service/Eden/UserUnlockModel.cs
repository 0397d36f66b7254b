/*
 * Stores unlock records as a multi-row model keyed by the pair TargetType and Targetvalue, with
 * each row also carrying a ConditionType and a ConditionValue. Initializer sets the static
 * connector and schema and registers that key pair. The static members then forward to the
 * connector, passing key values as an object array in the same order. Unlike the single-row models
 * there is no instance cache, so each Get goes to the connector. Bulk reads and updates go through
 * Find, ElementAt, Count, IsEmpty and UpdateAll.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Jalsato.Ville;


namespace Jalsato.Service.Eden
{
    /// <summary>
    /// UserUnlockModelTable
    /// </summary>
    public class UserUnlockModel : Model
    {
        private static AnimalDatabaseConnector sConnector = null;
        private static Dictionary<string, Type> sFields = null;

        public static readonly string ROOT_KEY = "UserUnlock";


        /// <summary>
        /// Initializer
        /// </summary>
        /// <param name='pConnector'>
        /// P connector.
        /// </param>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            sFields = new Dictionary<string, Type>()
            {
                { "TargetType", typeof(int) },
                { "Targetvalue", typeof(int) },
                { "ConditionType", typeof(int) },
                { "ConditionValue", typeof(int) },
            };
            // The key names here, the PrimaryIdentifier array and the object arrays in Get and
            // Create must list the same two columns in the same order, with TargetType first.
            sConnector.RegisterModel<UserUnlockModel>(ROOT_KEY, new string[]{ "TargetType", "Targetvalue" });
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
        /// Primary identifier.
        /// </summary>
        public override string[] PrimaryIdentifier
        {
            get
            {
                // A new array is built on each read, so a caller that modifies the returned array
                // does not change later reads.
                return new string[]{ "TargetType", "Targetvalue" };
            }
        }

        /// <summary>
        /// Keys in the model.
        /// </summary>
        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }

        /// <summary>
        /// Clear by notify.
        /// </summary>
        public void Clear(bool pNotify)
        {
            // Removal of this row is handed to the connector, with pNotify passed through
            // unchanged.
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
                // This property, Keys, NotifyAll and Truncate have no null check, so they need
                // Initializer to have run.
                return sConnector.TableExists<UserUnlockModel>();
            }
        }

        /// <summary>
        /// Notifies all.
        /// </summary>
        public static void NotifyAll()
        {
            sConnector.NotifyAll<UserUnlockModel>();
            return;
        }

        /// <summary>
        /// Truncate by notify.
        /// </summary>
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<UserUnlockModel>(pNotify);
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
        /// TargetType.
        /// </summary>
        public int TargetType
        {
            get
            { 
                return getData<int>("TargetType");
            }
            set
            { 
                setData("TargetType", value);
            }
        }

        /// <summary>
        /// Targetvalue.
        /// </summary>
        public int Targetvalue
        {
            get
            { 
                return getData<int>("Targetvalue");
            }
            set
            { 
                setData("Targetvalue", value);
            }
        }
        
        /// <summary>
        /// ConditionType.
        /// </summary>
        public int ConditionType
        {
            get
            { 
                return getData<int>("ConditionType");
            }
            set
            { 
                setData("ConditionType", value);
            }
        }
        
        /// <summary>
        /// ConditionValue.
        /// </summary>
        public int ConditionValue
        {
            get
            { 
                return getData<int>("ConditionValue");
            }
            set
            { 
                setData("ConditionValue", value);
            }
        }

        /// <summary>
        /// 取得.
        /// </summary>
        public static UserUnlockModel Get(int pTargetType, int pTargetvalue, bool pCreateIfNotExisting = true)
        {
            if(sConnector == null)
            {
                return null;
            }
            // Key values are boxed ints in TargetType, Targetvalue order. Swapping the arguments
            // would look up the row keyed (5, 3) instead of (3, 5).
            return sConnector.Get<UserUnlockModel>(new object[]{ pTargetType, pTargetvalue }, pCreateIfNotExisting);
        }

        /// <summary>
        /// Create the specified.
        /// </summary>
        public static UserUnlockModel Create(int pTargetType, int pTargetvalue)
        {
            if(sConnector == null)
            {
                return null;
            }
            // Uses the same key order as Get, and likewise returns null before Initializer.
            return sConnector.Create<UserUnlockModel>(new object[]{ pTargetType, pTargetvalue });
        }

        /// <summary>
        /// Count.
        /// </summary>
        public static int Count
        {
            get
            {
                // Count, IsEmpty and Find do not guard against a null connector, unlike Get,
                // Create, ElementAt and UpdateAll.
                return sConnector.Count<UserUnlockModel>();
            }
        }

        /// <summary>
        /// Is empty.
        /// </summary>
        public static bool IsEmpty
        {
            get
            {
                return sConnector.IsEmpty<UserUnlockModel>();
            }
        }

        /// <summary>
        /// Find.
        /// </summary>
        public static IEnumerable<UserUnlockModel> Find()
        {
            // The sequence comes straight from the connector with no filtering or ordering added
            // here.
            IEnumerable<UserUnlockModel> lRet = sConnector.Find<UserUnlockModel>();
            return lRet;
        }

        /// <summary>
        /// Elements at.
        /// </summary>
        public static UserUnlockModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            if(sConnector == null)
            {
                return null;
            }
            // pOrderByAttr defaults to null and is handed to the connector as is. pIndex is not
            // range-checked in this method.
            return sConnector.ElementAt<UserUnlockModel>(pIndex, pOrderByAttr, pAscending);
        }

        /// <summary>
        /// Update set where value.
        /// </summary>
        public static int UpdateAll(
            string pUpdateField, 
            object pUpdateValue, 
            string pConditionField = null, 
            object pConditionValue = null)
        {
            if(sConnector == null)
            {
                // Returns 0 when the model is uninitialized, so callers see zero updated rows
                // rather than an exception.
                return 0;
            }
            // When the condition parameters are left null, the call carries no filter field. The
            // returned count is whatever the connector reports.
            return sConnector.UpdateAll<UserUnlockModel>(
                pUpdateField, 
                pUpdateValue, 
                pConditionField, 
                pConditionValue);
        }

    }
}
