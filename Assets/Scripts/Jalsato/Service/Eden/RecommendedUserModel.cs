/*
 * Holds one record per long UserId under the "RecommendedUser" root, with a nickname, a level,
 * IsFollow and IsLeaderAnimal flags, and an animal master id, step and charm master id.
 * Initializer must run first, storing the connector in a static field, building the eight-entry
 * field map and registering UserId as the only key. Every property is a thin getData or setData
 * call by field name. The static members forward to the connector, with Get, Create, ElementAt and
 * UpdateAll returning null or 0 if it was never set.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class RecommendedUserModel : Model
    {
        public RecommendedUserModel()
        {
        }

        public static readonly string ROOT_KEY = "RecommendedUser";

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            // The eight names here must match the strings the properties pass to getData and
            // setData, and each type must match that property's generic argument, for example long
            // for UserId and string for Nickname.
            sFields = new Dictionary<string, Type> {{"UserId", typeof(long)}, {"Nickname", typeof(string)}, {"Level", typeof(int)}, {"IsFollow", typeof(bool)}, {"IsLeaderAnimal", typeof(bool)}, {"AnimalMasterId", typeof(int)}, {"AnimalStep", typeof(int)}, {"AnimalCharmMasterId", typeof(int)}};

            // UserId is the sole key, also returned by PrimaryIdentifier and given as the one
            // value to Get and Create.
            sConnector.RegisterModel<RecommendedUserModel>("RecommendedUser", new[] {"UserId"});
        }

        public override string RootIdentifier
        {
            get { return ROOT_KEY; }
        }
        public override string[] PrimaryIdentifier
        {
            get { return new String[] {"UserId"}; }
        }
        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }
        public static bool TableExists
        {
            get { return sConnector.TableExists<RecommendedUserModel>(); }
        }
        public static void NotifyAll()
        {
            sConnector.NotifyAll<RecommendedUserModel>();
        }
        /// <summary>
        /// Forwards pNotify to the connector's Truncate for this type; like Keys and Count it has
        /// no null check on sConnector.
        /// </summary>
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<RecommendedUserModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector
        {
            get { return sConnector; }
        }
        public override Dictionary<string, Type> Fields
        {
            get { return sFields; }
        }
            public long UserId
        {
            get { return getData<long>("UserId"); }
            set { setData("UserId", value); }
        }
            /// <summary>
            /// Collects the UserId of every record, read as long to match its declared type.
            /// </summary>
            public static List<long> GetAllUserId()
        {
            return sConnector.GetAll<long>(typeof(RecommendedUserModel), "UserId");
        }
            public string Nickname
        {
            get { return getData<string>("Nickname"); }
            set { setData("Nickname", value); }
        }
            public int Level
        {
            get { return getData<int>("Level"); }
            set { setData("Level", value); }
        }
            public bool IsFollow
        {
            get { return getData<bool>("IsFollow"); }
            set { setData("IsFollow", value); }
        }
            public bool IsLeaderAnimal
        {
            get { return getData<bool>("IsLeaderAnimal"); }
            set { setData("IsLeaderAnimal", value); }
        }
            public int AnimalMasterId
        {
            get { return getData<int>("AnimalMasterId"); }
            set { setData("AnimalMasterId", value); }
        }
            /// <summary>
            /// Column helpers exist only for UserId, AnimalMasterId and AnimalCharmMasterId; the
            /// other fields have none.
            /// </summary>
            public static List<int> GetAllAnimalMasterId()
        {
            return sConnector.GetAll<int>(typeof(RecommendedUserModel), "AnimalMasterId");
        }
            public int AnimalStep
        {
            get { return getData<int>("AnimalStep"); }
            set { setData("AnimalStep", value); }
        }
            public int AnimalCharmMasterId
        {
            get { return getData<int>("AnimalCharmMasterId"); }
            set { setData("AnimalCharmMasterId", value); }
        }
            public static List<int> GetAllAnimalCharmMasterId()
        {
            return sConnector.GetAll<int>(typeof(RecommendedUserModel), "AnimalCharmMasterId");
        }

        /// <summary>
        /// The key parameter is long, so an int id widens before it is boxed into the one-element
        /// key array; creation on a miss is on by default.
        /// </summary>
        public static RecommendedUserModel Get(long pUserId, bool pCreateIfNotExisting = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Get<RecommendedUserModel>(new object[] {pUserId}, pCreateIfNotExisting);
        }
        public static RecommendedUserModel Create(long pUserId)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<RecommendedUserModel>(new object[] {pUserId});
        }
        public static int Count
        {
            get { return sConnector.Count<RecommendedUserModel>(); }
        }
        public static bool IsEmpty
        {
            get { return sConnector.IsEmpty<RecommendedUserModel>(); }
        }
        public static IEnumerable<RecommendedUserModel> Find()
        {
            IEnumerable<RecommendedUserModel> results = sConnector.Find<RecommendedUserModel>();
            return results;
        }
        /// <summary>
        /// Forwards the index and ordering choice unchanged; a null order attribute and ascending
        /// order are the defaults.
        /// </summary>
        public static RecommendedUserModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.ElementAt<RecommendedUserModel>(pIndex, pOrderByAttr, pAscending);
        }
        /// <summary>
        /// Both condition arguments are optional and default to null; the result is the connector's
        /// int, or 0 with no connector.
        /// </summary>
        public static int UpdateAll(string pUpdateField, System.Object pUpdateValue, string pConditionField = null, System.Object pConditionValue = null)
        {
            if (sConnector == null)
            {
                return 0;
            }
            return sConnector.UpdateAll<RecommendedUserModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }
    }
}
