using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public partial class UserFriendAnimalModel : Model
    {
        /// <summary>
        /// Stays null until Initializer runs. Get, Create, ElementAt and UpdateAll check for that,
        /// but Keys, Count, IsEmpty, Find, TableExists, NotifyAll, Truncate and Clear use it
        /// directly and throw NullReferenceException before initialization.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;
        /// <summary>
        /// Maps each column name to its CLR type. The string keys must match the names the
        /// properties pass to getData and setData and the names given to GetAll.
        /// </summary>
        private static Dictionary<string, Type> sFields;

        /// <summary>
        /// The root key.
        /// </summary>
        public static readonly string ROOT_KEY = "UserFriendAnimal";

        /// <summary>
        /// Initializes the <see cref="UserFriendAnimalModel" /> class.
        /// </summary>
        /// <param name="pConnector">The p connector.</param>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;

            // A fresh dictionary on every call means a second Initializer does not hit the
            // duplicate-key exception that Dictionary.Add would throw on a reused one.
            sFields = new Dictionary<string, Type>();
            sFields.Add("Id", typeof(Int64));
            sFields.Add("UserId", typeof(Int64));
            sFields.Add("IslandMasterId", typeof(Int32));
            sFields.Add("X", typeof(Int32));
            sFields.Add("Y", typeof(Int32));
            sFields.Add("AnimalMasterId", typeof(Int32));
            sFields.Add("Direction", typeof(Int32));
            sFields.Add("Step", typeof(Int32));
            sFields.Add("CharmMasterId", typeof(Int32));
            sFields.Add("State", typeof(Int32));
            sFields.Add("CanFollow", typeof(Boolean));
            // Id is the only key column. It must stay in step with PrimaryIdentifier and with the
            // single-element key arrays built in Get and Create.
            sConnector.RegisterModel<UserFriendAnimalModel>(ROOT_KEY, new string[]{"Id"});

        }

        /// <summary>
        /// Gets the root key [Eden.UserFriendAnimal].
        /// </summary>
        /// <value>[Eden.UserFriendAnimal].</value>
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
                // A new array is returned on each read, so a caller that changes it cannot alter
                // the key other records see.
                return new string[]{"Id"};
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
            // Removes this record through the shared connector, and pNotify is passed on
            // unchanged. The instance itself is not reset.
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
                return sConnector.TableExists<UserFriendAnimalModel>();
            }
        }

        /// <summary>
        /// Notifies all.
        /// </summary>
        public static void NotifyAll()
        {
            sConnector.NotifyAll<UserFriendAnimalModel>();
        }

        /// <summary>
        /// Truncates the table.
        /// </summary>
        /// <param name="pNotify">if set to <c>true</c> [p notify].</param>
        public static void Truncate(Boolean pNotify)
        {
            sConnector.Truncate<UserFriendAnimalModel>(pNotify);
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
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public Int64 Id{
            get{
                return getData<Int64>("Id");
            }set{
                setData("Id", value);
            }
        }

        /// <summary>
        /// Gets the id list.
        /// </summary>
        /// <value>The id list.</value>
        public static List<Int64> GetAllId()
        {
            // The column is chosen by name string, so renaming the Id property alone leaves this
            // lookup on the old column.
            return sConnector.GetAll<Int64>(typeof(UserFriendAnimalModel), "Id");
        }

        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        /// <value>The user id.</value>
        public Int64 UserId{
            get{
                return getData<Int64>("UserId");
            }set{
                setData("UserId", value);
            }
        }

        /// <summary>
        /// Gets the user id list.
        /// </summary>
        /// <value>The user id list.</value>
        public static List<Int64> GetAllUserId()
        {
            return sConnector.GetAll<Int64>(typeof(UserFriendAnimalModel), "UserId");
        }

        /// <summary>
        /// Gets or sets the island master id.
        /// </summary>
        /// <value>The island master id.</value>
        public Int32 IslandMasterId{
            get{
                return getData<Int32>("IslandMasterId");
            }set{
                setData("IslandMasterId", value);
            }
        }

        /// <summary>
        /// Gets the island master id list.
        /// </summary>
        /// <value>The island master id list.</value>
        public static List<Int32> GetAllIslandMasterId()
        {
            return sConnector.GetAll<Int32>(typeof(UserFriendAnimalModel), "IslandMasterId");
        }

        /// <summary>
        /// Gets or sets the x.
        /// </summary>
        /// <value>The x.</value>
        public Int32 X{
            get{
                return getData<Int32>("X");
            }set{
                setData("X", value);
            }
        }

        /// <summary>
        /// Gets or sets the y.
        /// </summary>
        /// <value>The y.</value>
        public Int32 Y{
            get{
                return getData<Int32>("Y");
            }set{
                setData("Y", value);
            }
        }

        /// <summary>
        /// Gets or sets the animal master id.
        /// </summary>
        /// <value>The animal master id.</value>
        public Int32 AnimalMasterId{
            get{
                return getData<Int32>("AnimalMasterId");
            }set{
                setData("AnimalMasterId", value);
            }
        }

        /// <summary>
        /// Gets the animal master id list.
        /// </summary>
        /// <value>The animal master id list.</value>
        public static List<Int32> GetAllAnimalMasterId()
        {
            return sConnector.GetAll<Int32>(typeof(UserFriendAnimalModel), "AnimalMasterId");
        }

        /// <summary>
        /// Gets or sets the direction.
        /// </summary>
        /// <value>The direction.</value>
        public Int32 Direction{
            get{
                return getData<Int32>("Direction");
            }set{
                setData("Direction", value);
            }
        }

        /// <summary>
        /// Gets or sets the step.
        /// </summary>
        /// <value>The step.</value>
        public Int32 Step{
            get{
                return getData<Int32>("Step");
            }set{
                setData("Step", value);
            }
        }

        /// <summary>
        /// Gets or sets the charm master id.
        /// </summary>
        /// <value>The charm master id.</value>
        public Int32 CharmMasterId{
            get{
                return getData<Int32>("CharmMasterId");
            }set{
                setData("CharmMasterId", value);
            }
        }

        /// <summary>
        /// Gets the charm master id list.
        /// </summary>
        /// <value>The charm master id list.</value>
        public static List<Int32> GetAllCharmMasterId()
        {
            return sConnector.GetAll<Int32>(typeof(UserFriendAnimalModel), "CharmMasterId");
        }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        public Int32 State{
            get{
                return getData<Int32>("State");
            }set{
                setData("State", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether can follow.
        /// </summary>
        /// <value><c>true</c> if this instance can follow; otherwise, <c>false</c>.</value>
        public Boolean CanFollow{
            get{
                return getData<Boolean>("CanFollow");
            }set{
                setData("CanFollow", value);
            }
        }
        /// <summary>
        /// Gets the specified p id.
        /// </summary>
        /// <param name="pId">The p id.</param>
        /// <param name="pCreateIfNotExisting">if set to <c>true</c> [p create if not existing].</param>
        /// <returns>UserFriendAnimalModel.</returns>
        public static UserFriendAnimalModel Get(Int64 pId, Boolean pCreateIfNotExisting=true)
        {
            // Returns null instead of throwing when Initializer has not run, so callers must check
            // the result even with pCreateIfNotExisting set to true.
            if(sConnector == null){
                return null;
            }
            // The key array holds only Id, in PrimaryIdentifier order. With the default true, a
            // plain Get(id) can add a record rather than report that none exists.
            return sConnector.Get<UserFriendAnimalModel>(new object[]{pId}, pCreateIfNotExisting);
        }

        /// <summary>
        /// Creates the specified p id.
        /// </summary>
        /// <param name="pId">The p id.</param>
        /// <returns>UserFriendAnimalModel.</returns>
        public static UserFriendAnimalModel Create(Int64 pId)
        {
            if(sConnector == null){
                return null;
            }
            return sConnector.Create<UserFriendAnimalModel>(new object[]{pId});
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public static Int32 Count
        {
            get
            {
                return sConnector.Count<UserFriendAnimalModel>();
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
                return sConnector.IsEmpty<UserFriendAnimalModel>();
            }
        }

        /// <summary>
        /// Finds this instance.
        /// </summary>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable<UserFriendAnimalModel> Find()
        {
            // The sequence comes straight from the connector and is not copied here.
            System.Collections.Generic.IEnumerable<UserFriendAnimalModel> _records = sConnector.Find<UserFriendAnimalModel>();
            return _records;
        }

        /// <summary>
        /// Elements at.
        /// </summary>
        /// <param name="pIndex">Index of the p.</param>
        /// <param name="pOrderByAttr">The p order by attr.</param>
        /// <param name="pAscending">if set to <c>true</c> [p ascending].</param>
        /// <returns>UserFriendAnimalModel.</returns>
        public static UserFriendAnimalModel ElementAt(Int32 pIndex, String pOrderByAttr=null, Boolean pAscending=true)
        {
            if(sConnector == null)
            {
                return null;
            }
            // A null pOrderByAttr and the ascending flag are passed through as given. The index is
            // not range-checked here.
            return sConnector.ElementAt<UserFriendAnimalModel>(pIndex, pOrderByAttr, pAscending);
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
                // Without a connector this reports 0, which a caller cannot tell apart from a
                // connector result of 0.
                return 0;
            }
            // With the condition arguments left null, no condition field is named to the
            // connector.
            return sConnector.UpdateAll<UserFriendAnimalModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }

        /// <summary>
        /// The StepType enum
        /// </summary>
        public enum StepType{
            /// <summary>
            /// Members start at 1. Step is stored as a plain Int32, so its default of 0 matches no
            /// StepType member, and a cast is needed to compare.
            /// </summary>
            Step1 = 1,
            Step2 = 2,
            Step3 = 3,
        }
    }
}
