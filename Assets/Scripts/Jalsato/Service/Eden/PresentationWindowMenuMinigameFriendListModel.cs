/*
 * Describes a table of rows under the root key "Presentation.WindowMenuMinigameFriendList", each
 * identified by its long Id and carrying a user id, a level, three name strings, stats, a rarity,
 * a thumbnail and two flags. Unlike the single-record models, it keeps no cached instance. Create
 * and Get take an Id and pass it to the connector as a one-element key array, and static helpers
 * count, enumerate, index, collect columns and bulk-update rows. Initializer must run first to set
 * the shared connector, build the field map and register "Id" as the key name, the same name that
 * PrimaryIdentifier returns.
 */
namespace Jalsato.Service.Eden
{
    using Jalsato.Ville;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class PresentationWindowMenuMinigameFriendListModel : Model
    {
        /// <summary>
        /// Shared by every row. Count, IsEmpty, Find, GetAllId, GetAllUserId, Keys, TableExists,
        /// NotifyAll, Truncate and Clear use it without a null check, while ElementAt, Create, Get
        /// and UpdateAll return null or 0 when it is unset.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;
        /// <summary>
        /// Rebuilt by each Initializer call; every row's Fields returns this same dictionary.
        /// </summary>
        private static Dictionary<string, System.Type> sFields;

        public static int Count
        {
            get
            {
                return sConnector.Count<PresentationWindowMenuMinigameFriendListModel>();
            }
        }

        public override Dictionary<string, System.Type> Fields
        {
            get
            {
                return sFields;
            }
        }

        /// <summary>
        /// FriendIncentivePoint is a string, while its companion FriendIncentive is a bool; both
        /// are registered separately in Initializer.
        /// </summary>
        public string FriendIncentivePoint
        {
            get
            {
                return base.getData<string>("FriendIncentivePoint");
            }
            set
            {
                base.setData("FriendIncentivePoint", value);
            }
        }

        public string FriendName
        {
            get
            {
                return base.getData<string>("FriendName");
            }
            set
            {
                base.setData("FriendName", value);
            }
        }

        public string FriendName2
        {
            get
            {
                return base.getData<string>("FriendName2");
            }
            set
            {
                base.setData("FriendName2", value);
            }
        }

        public string FriendName3
        {
            get
            {
                return base.getData<string>("FriendName3");
            }
            set
            {
                base.setData("FriendName3", value);
            }
        }

        /// <summary>
        /// Level is typed DigitNum, and Initializer registers it with typeof(DigitNum) to match
        /// this getData call.
        /// </summary>
        public DigitNum Level
        {
            get
            {
                return base.getData<DigitNum>("Level");
            }
            set
            {
                base.setData("Level", value);
            }
        }

        public int ListRarity
        {
            get
            {
                return base.getData<int>("ListRarity");
            }
            set
            {
                base.setData("ListRarity", value);
            }
        }

        public static bool IsEmpty
        {
            get
            {
                return sConnector.IsEmpty<PresentationWindowMenuMinigameFriendListModel>();
            }
        }

        /// <summary>
        /// The key column: Create and Get look rows up by this value, and GetAllId reads it under
        /// the same name.
        /// </summary>
        public long Id
        {
            get
            {
                return base.getData<long>("Id");
            }
            set
            {
                base.setData("Id", value);
            }
        }

        /// <summary>
        /// A new array is built on every read, so a caller editing the result cannot change the key
        /// definition. It lists the same single name that Initializer passes to RegisterModel.
        /// </summary>
        public override string[] PrimaryIdentifier
        {
            get
            {
                return new string[] { "Id" };
            }
        }

        public string Power
        {
            get
            {
                return base.getData<string>("Power");
            }
            set
            {
                base.setData("Power", value);
            }
        }

        public bool RecommendedIcon
        {
            get
            {
                return base.getData<bool>("RecommendedIcon");
            }
            set
            {
                base.setData("RecommendedIcon", value);
            }
        }

        public override string RootIdentifier
        {
            get
            {
                return "Presentation.WindowMenuMinigameFriendList";
            }
        }

        public static readonly string ROOT_KEY = "Presentation.WindowMenuMinigameFriendList";

        public string Speed
        {
            get
            {
                return base.getData<string>("Speed");
            }
            set
            {
                base.setData("Speed", value);
            }
        }

        public string Stamp
        {
            get
            {
                return base.getData<string>("Stamp");
            }
            set
            {
                base.setData("Stamp", value);
            }
        }

        public bool FriendIncentive
        {
            get
            {
                return base.getData<bool>("FriendIncentive");
            }
            set
            {
                base.setData("FriendIncentive", value);
            }
        }

        /// <summary>
        /// Separate from Id and not part of the key; GetAllUserId collects this column.
        /// </summary>
        public long UserId
        {
            get
            {
                return base.getData<long>("UserId");
            }
            set
            {
                base.setData("UserId", value);
            }
        }

        public UIAnimalData ThumbnailAnimal
        {
            get
            {
                return base.getData<UIAnimalData>("ThumbnailAnimal");
            }
            set
            {
                base.setData("ThumbnailAnimal", value);
            }
        }

        public PresentationWindowMenuMinigameFriendListModel()
        {
        }

        /// <summary>
        /// Returns null without a connector; otherwise it passes pIndex, the optional ordering
        /// field name and the direction flag to the connector unchanged.
        /// </summary>
        public static PresentationWindowMenuMinigameFriendListModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            if (sConnector != null)
            {
                return sConnector.ElementAt<PresentationWindowMenuMinigameFriendListModel>(pIndex, pOrderByAttr, pAscending);
            }
            return null;
        }

        /// <summary>
        /// Returns the connector's sequence unchanged, with no filter applied here.
        /// </summary>
        public static IEnumerable<PresentationWindowMenuMinigameFriendListModel> Find()
        {
            IEnumerable<PresentationWindowMenuMinigameFriendListModel> enumerable = sConnector.Find<PresentationWindowMenuMinigameFriendListModel>();
            return enumerable;
        }

        /// <summary>
        /// Reads the "Id" column of every row as longs, so the name has to match the registered
        /// field.
        /// </summary>
        public static List<long> GetAllId()
        {
            return sConnector.GetAll<long>(typeof(PresentationWindowMenuMinigameFriendListModel), "Id");
        }

        /// <summary>
        /// Same as GetAllId but for the "UserId" column.
        /// </summary>
        public static List<long> GetAllUserId()
        {
            return sConnector.GetAll<long>(typeof(PresentationWindowMenuMinigameFriendListModel), "UserId");
        }

        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys("Presentation.WindowMenuMinigameFriendList");
            }
        }

        /// <summary>
        /// No sInstance exists for this model, so only the connector and the field map are reset.
        /// RegisterModel receives { "Id" } as the key names, matching PrimaryIdentifier.
        /// </summary>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            Dictionary<string, System.Type> dictionary = new Dictionary<string, System.Type>();
            dictionary.Add("Id", typeof(long));
            dictionary.Add("UserId", typeof(long));
            dictionary.Add("Level", typeof(DigitNum));
            dictionary.Add("FriendName", typeof(string));
            dictionary.Add("FriendName2", typeof(string));
            dictionary.Add("FriendName3", typeof(string));
            dictionary.Add("Power", typeof(string));
            dictionary.Add("Speed", typeof(string));
            dictionary.Add("Stamp", typeof(string));
            dictionary.Add("FriendIncentive", typeof(bool));
            dictionary.Add("FriendIncentivePoint", typeof(string));
            dictionary.Add("ListRarity", typeof(int));
            dictionary.Add("ThumbnailAnimal", typeof(UIAnimalData));
            dictionary.Add("RecommendedIcon", typeof(bool));
            sFields = dictionary;
            sConnector.RegisterModel<PresentationWindowMenuMinigameFriendListModel>("Presentation.WindowMenuMinigameFriendList", new string[] { "Id" });
        }
        /// <summary>
        /// Removes this row through the shared connector.
        /// </summary>
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }

        /// <summary>
        /// Wraps the key value in an object array, one element for the single "Id" key, in the
        /// order of PrimaryIdentifier. Returns null when Initializer has not set a connector.
        /// </summary>
        public static PresentationWindowMenuMinigameFriendListModel Create(long pId)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<PresentationWindowMenuMinigameFriendListModel>(new object[] { pId });
        }

        /// <summary>
        /// Nothing is cached, so each call goes to the connector; two Get(5) calls make two
        /// lookups, and pCreateIfNotExisting is passed through unchanged.
        /// </summary>
        public static PresentationWindowMenuMinigameFriendListModel Get(long pId, bool pCreateIfNotExisting = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Get<PresentationWindowMenuMinigameFriendListModel>(new object[] { pId }, pCreateIfNotExisting);
        }



        public static bool TableExists
        {
            get
            {
                return sConnector.TableExists<PresentationWindowMenuMinigameFriendListModel>();
            }
        }

        protected override DatabaseConnector DBConnector
        {
            get
            {
                return sConnector;
            }
        }
        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationWindowMenuMinigameFriendListModel>();
        }

        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationWindowMenuMinigameFriendListModel>(pNotify);
        }

        /// <summary>
        /// Returns 0 without a connector, otherwise the connector's result. The condition field and
        /// value default to null; for example, UpdateAll("RecommendedIcon", false) passes two nulls
        /// as the condition. Field names are the registered ones.
        /// </summary>
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
        {
            if (sConnector == null)
            {
                return 0;
            }
            return sConnector.UpdateAll<PresentationWindowMenuMinigameFriendListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }
    }
}
