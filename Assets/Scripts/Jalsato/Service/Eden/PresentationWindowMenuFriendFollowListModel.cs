/*
 * Defines a keyed table of follow-list rows in a shared AnimalDatabaseConnector. Each row has an
 * int Id key, a long user id, a follow button string, DigitNum level and rarity, bool mutual and
 * leader flags, a name and a UIAnimalData thumbnail. Initializer stores the connector, declares
 * these nine fields and registers the table under ROOT_KEY with "Id" as key, which
 * PrimaryIdentifier repeats. Rows are fetched or created by Id, enumerated through Find or
 * ElementAt, counted through Count and IsEmpty, and changed in bulk through UpdateAll. There is no
 * cached instance, so each call goes to the connector.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// メニュー_フレンド_フォローリスト
    /// </summary>
    public class PresentationWindowMenuFriendFollowListModel : Model
    {
        /// <summary>
        /// Shared by every row and static helper. Get, Create, ElementAt and UpdateAll return null
        /// or 0 while it is unset. Keys, Count, IsEmpty, Find, TableExists, NotifyAll, Truncate and
        /// the GetAll methods throw NullReferenceException instead.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;
        /// <summary>
        /// Rebuilt as a fresh dictionary each time Initializer runs; Fields returns this same
        /// dictionary for all rows.
        /// </summary>
        private static Dictionary<string, Type> sFields;
    	
        public static readonly string ROOT_KEY = "Presentation.WindowMenuFriendFollowList";

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;

            sFields = new Dictionary<string, Type>();
            sFields.Add("Id", typeof(int));
            // UserId is registered as long while Id is int, so GetAllUserId and GetAllId use
            // different type arguments.
            sFields.Add("UserId", typeof(long));
            sFields.Add("FollowButton", typeof(string));
            sFields.Add("Level", typeof(DigitNum));
            sFields.Add("MutualIcon", typeof(bool));
            sFields.Add("Name", typeof(string));
            sFields.Add("Leader", typeof(bool));
            sFields.Add("Rarity", typeof(DigitNum));
            sFields.Add("ThumbnailAnimal", typeof(UIAnimalData));

            // "Id" here stays in step with PrimaryIdentifier and with the object[]{pId} key built
            // in Get and Create.
            sConnector.RegisterModel<PresentationWindowMenuFriendFollowListModel>(ROOT_KEY, "Id");
        }

        public override string RootIdentifier
        {
            get { return ROOT_KEY; }
        }

        public override string[] PrimaryIdentifier
        {
            // Returns a new array on each call, holding the single key field name used at
            // registration.
            get { return new String[]{"Id"}; }
        }

        public static ICollection Keys
        {
            get { return sConnector.GetKeys(ROOT_KEY); }
        }

        public void Clear(bool pNotify)
        {
            // Removes this row through the connector, passing pNotify through.
            sConnector.Remove(this, pNotify);
        }

        public static bool TableExists
        {
            get { return sConnector.TableExists<PresentationWindowMenuFriendFollowListModel>(); }
        }
        
        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationWindowMenuFriendFollowListModel>();
        }
        
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationWindowMenuFriendFollowListModel>(pNotify);
        }

        protected override DatabaseConnector DBConnector
        {
            get { return sConnector; }
        }

        public override Dictionary<string, Type> Fields
        {
            get { return sFields; }
        }
    	
        public int Id
        {
            get { return getData<int>("Id"); }
            set { setData("Id", value); }
        }

        public static List<int> GetAllId()
        {
            // Gathers the Id field of every row into a List<int>.
            return sConnector.GetAll<int>(typeof (PresentationWindowMenuFriendFollowListModel), "Id");
        }
        	
        /// <summary>
        /// ユーザーId
        /// </summary>
        public long UserId
        {
            get { return getData<long>("UserId"); }
            set { setData("UserId", value); }
        }

        public static List<long> GetAllUserId()
        {
            // Uses long as the type argument to match the "UserId" field type, so values outside
            // the int range keep their full width.
            return sConnector.GetAll<long>(typeof (PresentationWindowMenuFriendFollowListModel), "UserId");
        }
        	
        /// <summary>
        /// フォローボタン
        /// </summary>
        public string FollowButton
        {
            get { return getData<string>("FollowButton"); }
            set { setData("FollowButton", value); }
        }
        	
        /// <summary>
        /// レベル
        /// </summary>
        public DigitNum Level
        {
            // Level and Rarity are read and written with the DigitNum type argument rather than
            // int.
            get { return getData<DigitNum>("Level"); }
            set { setData("Level", value); }
        }
        	
        /// <summary>
        /// 相互フォローアイコン
        /// </summary>
        public bool MutualIcon
        {
            get { return getData<bool>("MutualIcon"); }
            set { setData("MutualIcon", value); }
        }
        	
        /// <summary>
        /// フレンド名
        /// </summary>
        public string Name
        {
            get { return getData<string>("Name"); }
            set { setData("Name", value); }
        }
        	
        /// <summary>
        /// リーダー表示フラグ
        /// </summary>
        public bool Leader
        {
            get { return getData<bool>("Leader"); }
            set { setData("Leader", value); }
        }
        	
        /// <summary>
        /// レアリティ
        /// </summary>
        public DigitNum Rarity
        {
            get { return getData<DigitNum>("Rarity"); }
            set { setData("Rarity", value); }
        }
        	
        /// <summary>
        /// アニマルサムネイル
        /// </summary>
        public UIAnimalData ThumbnailAnimal
        {
            get { return getData<UIAnimalData>("ThumbnailAnimal"); }
            set { setData("ThumbnailAnimal", value); }
        }
               
        public static PresentationWindowMenuFriendFollowListModel Get(int pId, bool pCreateIfNotExisting = true)
        {
            if (sConnector == null) {
                return null;
            }
            // For example, Get(3) looks up the row whose Id is 3 and passes the default
            // pCreateIfNotExisting of true. Get(3, false) passes false to the connector instead.
            // Returns null without a connector.
            return sConnector.Get<PresentationWindowMenuFriendFollowListModel>(new object[]{pId}, pCreateIfNotExisting);
        }

        public static PresentationWindowMenuFriendFollowListModel Create(int pId)
        {
            if (sConnector == null) {
                return null;
            }
            // Wraps pId as a one-element object array, the same way Get does.
            return sConnector.Create<PresentationWindowMenuFriendFollowListModel>(new object[]{pId});
        }
        
        public static int Count
        {
            get { return sConnector.Count<PresentationWindowMenuFriendFollowListModel>(); }
        }

        public static bool IsEmpty
        {
            get { return sConnector.IsEmpty<PresentationWindowMenuFriendFollowListModel>(); }
        }

        public static IEnumerable<PresentationWindowMenuFriendFollowListModel> Find()
        {
            // Returns the connector's enumerable directly, without copying it into a list.
            IEnumerable<PresentationWindowMenuFriendFollowListModel> result = sConnector.Find<PresentationWindowMenuFriendFollowListModel>();
            return result;
        }

        public static PresentationWindowMenuFriendFollowListModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) {
            if (sConnector == null) {
                return null;
            }
            // pIndex, pOrderByAttr and pAscending are forwarded unchanged; a null pOrderByAttr
            // leaves any ordering to the connector.
            return sConnector.ElementAt<PresentationWindowMenuFriendFollowListModel>(pIndex, pOrderByAttr, pAscending);
        }

        /// <summary>
        /// コンディション条件に合致したレコードをpUpdateField, pUpdateValueで一括更新
        /// pConditionField, pConditionValue が null なら条件なし（全て更新）
        /// </summary>
        /// <param name="pUpdateField">Update field.</param>
        /// <param name="pUpdateValue">Update value.</param>
        /// <param name="pConditionField">Condition field.</param>
        /// <param name="pConditionValue">Condition value.</param>
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) {
            if (sConnector == null) {
                return 0;
            }
            // For example, UpdateAll("MutualIcon", true, "UserId", 1001L) passes all four
            // arguments to the connector and returns its int result. Returns 0 without touching
            // any row when the connector is unset.
            return sConnector.UpdateAll<PresentationWindowMenuFriendFollowListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }
        
	}
}
