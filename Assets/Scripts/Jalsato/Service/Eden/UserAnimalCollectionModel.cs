/*
 * Records which animal the user has collected at which step, with one row per (AnimalMasterId,
 * Step) pair under the "UserAnimalCollection" root. Initializer must run first to set the shared
 * connector, build the two-column field map and register that pair as the composite key. Besides
 * forwarding create, read and update calls to the connector, the class answers collection
 * questions. getAnimalCollectionList expands collection ids into animal ids taken from
 * MasterAnimalCollectionModel. GetCount, GetNewAnimalIdsInCollection and IsNewAnimalInCollection
 * compare that list with the distinct animal ids found among the user's rows.
 */
namespace Jalsato.Service.Eden
{
    using Jalsato.Ville;
  
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class UserAnimalCollectionModel : Model
    {
        /// <summary>
        /// Null until Initializer runs. Create, ElementAt, Get and UpdateAll return null or 0 in
        /// that case, while the other static members and Clear throw NullReferenceException.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        public static readonly string ROOT_KEY = "UserAnimalCollection";

        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }

        public static UserAnimalCollectionModel Create(int pAnimalMasterId, int pStep)
        {
            if (sConnector == null)
            {
                return null;
            }
            // Key values go in the same order as PrimaryIdentifier: animal id first, then step.
            return sConnector.Create<UserAnimalCollectionModel>(new object[] { pAnimalMasterId, pStep });
        }

        public static UserAnimalCollectionModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.ElementAt<UserAnimalCollectionModel>(pIndex, pOrderByAttr, pAscending);
        }

        public static IEnumerable<UserAnimalCollectionModel> Find()
        {
            IEnumerable<UserAnimalCollectionModel> enumerable = sConnector.Find<UserAnimalCollectionModel>();
            return enumerable;
        }

        public static UserAnimalCollectionModel Get(int pAnimalMasterId, int pStep, bool pCreateIfNotExisting = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Get<UserAnimalCollectionModel>(new object[] { pAnimalMasterId, pStep }, pCreateIfNotExisting);
        }

        public static List<int> GetAllAnimalMasterId()
        {
            return sConnector.GetAll<int>(typeof(UserAnimalCollectionModel), "AnimalMasterId");
        }

        /// <summary>
        /// Scans every MasterAnimalCollectionModel row once per collection id and appends the
        /// matching AnimalMasterId values. Duplicates are kept, so an animal in two requested
        /// collections, or under a repeated collection id, appears twice. An empty input gives an
        /// empty list.
        /// </summary>
        private static List<int> getAnimalCollectionList(List<int> collectionIdList)
        {
            List<int> list = new List<int>();
            foreach (int item in collectionIdList)
            {
                int collectionId = item;
                List<int> collection = (from m in MasterAnimalCollectionModel.Find()
                                        where m.CollectionMasterId == collectionId
                                        select m.AnimalMasterId).ToList<int>();
                list.AddRange(collection);
            }
            return list;
        }

        /// <summary>
        /// Counts the distinct animal ids the user owns at any step that belong to the given
        /// collections. Example: the collections hold animals {10, 11, 12} and the user has rows
        /// (10,1), (10,3) and (11,2). The distinct owned ids are {10, 11}, both are in the list, so
        /// the result is 2. Iterating over the distinct owned ids keeps duplicates in the
        /// collection list from being counted twice.
        /// </summary>
        public static int GetCount(List<int> collectionIdList)
        {
            int num = 0;
            List<int> animalCollectionList = getAnimalCollectionList(collectionIdList);
            List<int> source = (from m in Find()
                                select m.AnimalMasterId).Distinct<int>().ToList<int>();
            foreach (int num2 in source)
            {
                if (animalCollectionList.Contains(num2))
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// Keeps each id from animalIdList that the user owns at some step and that lies in the
        /// given collections, in the input's order and with its duplicates. Example: animalIdList
        /// [11, 13, 11], owned ids {10, 11} and collection animals {10, 11, 12} give [11, 11].
        /// </summary>
        public static List<int> GetNewAnimalIdsInCollection(List<int> collectionIdList, List<int> animalIdList)
        {
            List<int> animalCollectionList = getAnimalCollectionList(collectionIdList);
            List<int> source = (from m in Find()
                                select m.AnimalMasterId).Distinct<int>().ToList<int>();
            List<int> result = new List<int>();
            foreach (int num in animalIdList)
            {
                if (source.Contains(num) && animalCollectionList.Contains(num))
                {
                    result.Add(num);
                }
            }
            return result;
        }

        /// <summary>
        /// Any stops at the first row whose master animal reports IsLimited, and an empty table
        /// gives false.
        /// </summary>
        public static bool HasLimitedAnimal()
        {
            return (from m in Find()
                    where MasterAnimalModel.Get(m.AnimalMasterId).IsLimited()
                    select m).Any<UserAnimalCollectionModel>();
        }

        /// <summary>
        /// Applies the same test as GetNewAnimalIdsInCollection but returns on the first hit. It is
        /// true exactly when that method would return a non-empty list.
        /// </summary>
        public static bool IsNewAnimalInCollection(List<int> collectionIdList, List<int> animalIdList)
        {
            List<int> animalCollectionList = getAnimalCollectionList(collectionIdList);
            List<int> source = (from m in Find()
                                select m.AnimalMasterId).Distinct<int>().ToList<int>();
            foreach (int num in animalIdList)
            {
                if (source.Contains(num) && animalCollectionList.Contains(num))
                {
                    return true;
                }
            }
            return false;
        }

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            sFields = new Dictionary<string, Type>();
            sFields.Add("AnimalMasterId", typeof(int));
            sFields.Add("Step", typeof(int));
            // The key array must list the columns in the same order as PrimaryIdentifier and as
            // the values built in Create and Get.
            sConnector.RegisterModel<UserAnimalCollectionModel>("UserAnimalCollection", new string[] { "AnimalMasterId", "Step" });
        }

        public static void NotifyAll()
        {
            sConnector.NotifyAll<UserAnimalCollectionModel>();
        }

        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<UserAnimalCollectionModel>(pNotify);
        }

        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
        {
            if (sConnector == null)
            {
                return 0;
            }
            return sConnector.UpdateAll<UserAnimalCollectionModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }

        public int AnimalMasterId
        {
            get
            {
                return getData<int>("AnimalMasterId");
            }
            set
            {
                setData("AnimalMasterId", value);
            }
        }

        public static int Count
        {
            get
            {
                return sConnector.Count<UserAnimalCollectionModel>();
            }
        }

        protected override DatabaseConnector DBConnector
        {
            get
            {
                return sConnector;
            }
        }

        public override Dictionary<string, Type> Fields
        {
            get
            {
                return sFields;
            }
        }

        public static bool IsEmpty
        {
            get
            {
                return sConnector.IsEmpty<UserAnimalCollectionModel>();
            }
        }

        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }

        public override string[] PrimaryIdentifier
        {
            get
            {
                return new string[] { "AnimalMasterId", "Step" };
            }
        }

        public override string RootIdentifier
        {
            get
            {
                return "UserAnimalCollection";
            }
        }

        public int Step
        {
            get
            {
                return getData<int>("Step");
            }
            set
            {
                setData("Step", value);
            }
        }

        public static bool TableExists
        {
            get
            {
                return sConnector.TableExists<UserAnimalCollectionModel>();
            }
        }
    }
}
