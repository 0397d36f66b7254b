/*
 * Stores share-post records keyed by an integer Id, each holding a message text and two redirect
 * URL strings, under the "SharePostInfo" root. Initializer must run first. It puts the connector
 * in a static field shared by every instance and static member, builds the field-to-type map and
 * registers the model with "Id" as its key. The static methods and properties then forward to that
 * connector with this type as the generic argument. Instances read and write their columns through
 * getData and setData, using the same field names as the map.
 */
namespace Jalsato.Service.Eden
{
    using Jalsato.Ville;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class SharePostInfoModel : Model
    {
        /// <summary>
        /// Shared by all instances and null until Initializer runs. Create, ElementAt, Get and
        /// UpdateAll check it and return null or 0. The other static members and Clear dereference
        /// it directly and throw NullReferenceException while it is still null.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;
        /// <summary>
        /// Maps column names to their types and is returned by Fields. It is rebuilt on each
        /// Initializer call, and its keys must match the names the property accessors pass to
        /// getData and setData.
        /// </summary>
        private static Dictionary<string, Type> sFields;
        /// <summary>
        /// Same literal as RootIdentifier and the name passed to RegisterModel. Keys reads this
        /// value, so changing one literal without the others makes Keys look under a different
        /// root.
        /// </summary>
        public static readonly string ROOT_KEY = "SharePostInfo";

        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }

        /// <summary>
        /// The single-element key array is matched against PrimaryIdentifier, which lists only
        /// "Id".
        /// </summary>
        public static SharePostInfoModel Create(int pId)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<SharePostInfoModel>(new object[] { pId });
        }

        public static SharePostInfoModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.ElementAt<SharePostInfoModel>(pIndex, pOrderByAttr, pAscending);
        }

        public static IEnumerable<SharePostInfoModel> Find()
        {
            IEnumerable<SharePostInfoModel> enumerable = sConnector.Find<SharePostInfoModel>();
            return enumerable;
        }

        public static SharePostInfoModel Get(int pId, bool pCreateIfNotExisting = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Get<SharePostInfoModel>(new object[] { pId }, pCreateIfNotExisting);
        }

        public static List<int> GetAllId()
        {
            return sConnector.GetAll<int>(typeof(SharePostInfoModel), "Id");
        }

        /// <summary>
        /// Must be called before any other member. Calling it again swaps in the new connector and
        /// a fresh field map for every instance at once.
        /// </summary>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            sFields = new Dictionary<string, Type>();
            sFields.Add("Id", typeof(int));
            sFields.Add("Message", typeof(string));
            sFields.Add("RedirectUrlTwitter", typeof(string));
            sFields.Add("RedirectUrlFacebook", typeof(string));
            // The key column list here and PrimaryIdentifier must name the same columns, in the
            // same order as the key arrays built in Create and Get.
            sConnector.RegisterModel<SharePostInfoModel>("SharePostInfo", new string[] { "Id" });
        }

        public static void NotifyAll()
        {
            sConnector.NotifyAll<SharePostInfoModel>();
        }

        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<SharePostInfoModel>(pNotify);
        }

        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
        {
            if (sConnector == null)
            {
                return 0;
            }
            return sConnector.UpdateAll<SharePostInfoModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }

        public static int Count
        {
            get
            {
                return sConnector.Count<SharePostInfoModel>();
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

        public int Id
        {
            get
            {
                return getData<int>("Id");
            }
            set
            {
                setData("Id", value);
            }
        }

        public static bool IsEmpty
        {
            get
            {
                return sConnector.IsEmpty<SharePostInfoModel>();
            }
        }

        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }

        public string Message
        {
            get
            {
                return getData<string>("Message");
            }
            set
            {
                setData("Message", value);
            }
        }

        /// <summary>
        /// A new array is returned on every read, so a caller that changes it does not change the
        /// key definition.
        /// </summary>
        public override string[] PrimaryIdentifier
        {
            get
            {
                return new string[] { "Id" };
            }
        }

        public string RedirectUrlFacebook
        {
            get
            {
                return getData<string>("RedirectUrlFacebook");
            }
            set
            {
                setData("RedirectUrlFacebook", value);
            }
        }

        public string RedirectUrlTwitter
        {
            get
            {
                return getData<string>("RedirectUrlTwitter");
            }
            set
            {
                setData("RedirectUrlTwitter", value);
            }
        }

        public override string RootIdentifier
        {
            get
            {
                return "SharePostInfo";
            }
        }

        public static bool TableExists
        {
            get
            {
                return sConnector.TableExists<SharePostInfoModel>();
            }
        }
    }
}
