/*
 * Keeps a table of user records keyed by a long UserId in the shared AnimalDatabaseConnector. Each
 * record holds a nickname, a level, mutual and follow flags, and leader animal data. Initializer
 * sets the static connector and field table. Get and Create address one record by UserId, while
 * Find, Count, IsEmpty, ElementAt and UpdateAll cover the whole table. The GetAll... helpers each
 * return a single column over all records. Nothing is cached, so every call goes through the
 * connector.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class FollowUserModel : Model
    {
        public static readonly string ROOT_KEY = "FollowUser";

        #region static

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;

        /// <summary>
        /// No singleton cache exists here, so Initializer only replaces the connector and the field
        /// table.
        /// </summary>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;

            Dictionary<string, Type> fields = new Dictionary<string, Type>();
            fields.Add("UserId", typeof(long));
            fields.Add("Nickname", typeof(string));
            fields.Add("Level", typeof(int));
            // IsMutual is stored as an int, while IsFollow and IsLeaderAnimal are bools, so
            // callers compare IsMutual against a number.
            fields.Add("IsMutual", typeof(int));
            fields.Add("IsFollow", typeof(bool));
            fields.Add("IsLeaderAnimal", typeof(bool));
            fields.Add("AnimalMasterId", typeof(int));
            fields.Add("AnimalStep", typeof(int));
            fields.Add("AnimalCharmMasterId", typeof(int));
            sFields = fields;

            // UserId is registered as the key, matching PrimaryIdentifier and the single-element
            // object arrays that Get and Create pass.
            sConnector.RegisterModel<FollowUserModel>(ROOT_KEY, "UserId");
        }

        #endregion

        #region get / set
        public override string RootIdentifier { get { return ROOT_KEY;} }
        /// <summary>
        /// Builds a new array on each call.
        /// </summary>
        public override string[] PrimaryIdentifier { get { return new string[]{"UserId"}; } }
        public static ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); }}
        public void Clear(bool pNotify) { sConnector.Remove(this, pNotify); }
        public static bool TableExists { get { return sConnector.TableExists<FollowUserModel>(); } }
        public static void NotifyAll() { sConnector.NotifyAll<FollowUserModel>(); }
        public static void Truncate(bool pNotify) { sConnector.Truncate<FollowUserModel>(pNotify); }
        protected override Jalsato.Ville.DatabaseConnector DBConnector { get { return sConnector; } }
        public override Dictionary<string, Type> Fields { get { return sFields; } }
        public long UserId { get { return getData<long>("UserId"); } set { setData("UserId", value); } }
        /// <summary>
        /// The three GetAll helpers return one column's values over every stored record, UserId as
        /// long and the animal ids as int; they use sConnector without a null check.
        /// </summary>
        public static System.Collections.Generic.List<long> GetAllUserId() { return sConnector.GetAll<long>(typeof(FollowUserModel), "UserId");}
        public string Nickname { get { return getData<string>("Nickname"); } set { setData("Nickname", value); } }
        public int Level { get { return getData<int>("Level"); } set { setData("Level", value); } }
        public int IsMutual { get { return getData<int>("IsMutual"); } set { setData("IsMutual", value); } }
        public bool IsFollow { get { return getData<bool>("IsFollow"); } set { setData("IsFollow", value); } }
        public bool IsLeaderAnimal { get { return getData<bool>("IsLeaderAnimal"); } set { setData("IsLeaderAnimal", value); } }
        public int AnimalMasterId { get { return getData<int>("AnimalMasterId"); } set { setData("AnimalMasterId", value); } }
        public static System.Collections.Generic.List<int> GetAllAnimalMasterId() { return sConnector.GetAll<int>(typeof(FollowUserModel), "AnimalMasterId");}
        public int AnimalStep { get { return getData<int>("AnimalStep"); } set { setData("AnimalStep", value); } }
        public int AnimalCharmMasterId { get { return getData<int>("AnimalCharmMasterId"); } set { setData("AnimalCharmMasterId", value); } }
        public static System.Collections.Generic.List<int> GetAllAnimalCharmMasterId() { return sConnector.GetAll<int>(typeof(FollowUserModel), "AnimalCharmMasterId");}
        #endregion

        #region Finders
        /// <summary>
        /// Returns null before Initializer; otherwise the long key is boxed into a one-element
        /// object array and pCreateIfNotExisting is passed on to the connector.
        /// </summary>
        public static FollowUserModel Get(long pUserId, bool pCreateIfNotExisting = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Get<FollowUserModel>(new Object[]{pUserId}, pCreateIfNotExisting);
        }

        /// <summary>
        /// Returns null before Initializer; otherwise the connector creates a record under pUserId.
        /// </summary>
        public static FollowUserModel Create(long pUserId)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<FollowUserModel>(new Object[]{pUserId});
        }

        /// <summary>
        /// Count and IsEmpty call the connector without the null check used by Get and Create, so
        /// they throw NullReferenceException before Initializer.
        /// </summary>
        public static int Count
        {
            get
            {
                return sConnector.Count<FollowUserModel>();
            }
        }

        public static bool IsEmpty
        {
            get
            {
                return sConnector.IsEmpty<FollowUserModel>();
            }
        }

        /// <summary>
        /// Returns the connector's sequence as is; LINQ filters that callers add run only when the
        /// result is enumerated.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<FollowUserModel> Find()
        {
            var results = sConnector.Find<FollowUserModel>();
            return results;
        }

        /// <summary>
        /// Sorts by pOrderByAttr when one is given, in the direction set by pAscending, and picks
        /// the record at pIndex; returns null before Initializer.
        /// </summary>
        public static FollowUserModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.ElementAt<FollowUserModel>(pIndex, pOrderByAttr, pAscending);
        }

        /// <summary>
        /// Sets pUpdateField to pUpdateValue through the connector, passing on the optional
        /// condition field and value; returns 0 and changes nothing when no connector is set.
        /// </summary>
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
        {
            if (sConnector == null)
            {
                return 0;
            }
            return sConnector.UpdateAll<FollowUserModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }
        #endregion

    }
}
