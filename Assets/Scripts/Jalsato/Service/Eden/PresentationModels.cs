/*
 * Defines seven view-data models for presentbox, quest and message windows. Each is a subclass of
 * Model with no instance fields of its own; every value is read and written through the inherited
 * getData and setData, under a static AnimalDatabaseConnector. Initializer must be called on each
 * class first. It stores the connector, builds the name-to-type schema that Fields returns, and
 * registers the class under ROOT_KEY. Many static members then use that connector without a null
 * check and throw NullReferenceException until it is set. The two list models are keyed by Id and
 * fetched per row, while the other five register a single null key and are reached through a
 * cached Get().
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Jalsato.Ville;
using System.Linq;
namespace Jalsato.Service.Eden
{
    /// <summary>
    /// Row model for the presentbox list, one record per Id. Besides the connector-backed members
    /// every model here shares, it adds a lookup by PresentId.
    /// </summary>
    public class PresentationWindowMenuPresentboxListModel : Model
    {
        // regist Model
        public static readonly string ROOT_KEY = "Presentation.WindowMenuPresentboxList";
        /// <summary>
        /// Set only by Initializer and shared by all instances of this class. DBConnector hands it
        /// to the Model base, and the static helpers below call straight through it.
        /// </summary>
        private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
        /// <summary>
        /// Must run before any other member is used. Calling it again swaps in the new connector
        /// and a fresh schema dictionary, then registers the class again under the same root key.
        /// </summary>
        public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
        {
            PresentationWindowMenuPresentboxListModel.sConnector = pConnector;
            // The schema maps each field name to its value type. Its keys are the same strings the
            // properties below pass to getData and setData, so a name typed differently in the two
            // places would leave a property without a schema entry. Dictionary.Add throws
            // ArgumentException if a name is added twice.
            var fields = new Dictionary<string, System.Type>();
            fields.Add("Id", typeof(int));
            fields.Add("PresentId", typeof(long));
            fields.Add("DateText", typeof(string));
            fields.Add("NameText", typeof(string));
            fields.Add("DescText", typeof(string));
            fields.Add("Gotten", typeof(string));
            // Five thumbnail slots of different UI data types are declared side by side. Nothing
            // in this class chooses which one a row fills; that is up to whoever writes the row.
            fields.Add("ThumbnailPlant", typeof(UIPlantData));
            fields.Add("ThumbnailDecoration", typeof(UIDecorationData));
            fields.Add("ThumbnailItem", typeof(UIEdenItemData));
            fields.Add("ThumbnailImage", typeof(UIEdenImageData));
            fields.Add("ThumbnailAnimal", typeof(UIAnimalData));
            // Stored before RegisterModel, so Fields already returns the full schema by the time
            // the connector registers the class.
            PresentationWindowMenuPresentboxListModel.sFields = fields;
            // Registers with Id as the only primary key, the same single-name array
            // PrimaryIdentifier returns. Get and Create supply key values as one-element arrays in
            // that same order.
            sConnector.RegisterModel<PresentationWindowMenuPresentboxListModel>(Jalsato.Service.Eden.PresentationWindowMenuPresentboxListModel.ROOT_KEY, new string[] { "Id" });
        }
        public override string RootIdentifier
        {
            get
            {
                // Same text as ROOT_KEY. If one is edited without the other, an instance reports a
                // root different from the one the class was registered under.
                return "Presentation.WindowMenuPresentboxList";
            }
        }
        public override string[] PrimaryIdentifier
        {
            get
            {
                // A new array is built on every call, so a caller that alters the result cannot
                // change the key list others see.
                return new string[] { "Id" };
            }
        }
        public static ICollection Keys
        {
            get
            {
                // Asks the connector for the keys stored under ROOT_KEY. Like the other unguarded
                // statics here, it throws NullReferenceException if Initializer has not run.
                return sConnector.GetKeys(PresentationWindowMenuPresentboxListModel.ROOT_KEY);
            }
        }
        public void Clear(bool pNotify)
        {
            // Removes this one record through the connector, handing pNotify on as is.
            PresentationWindowMenuPresentboxListModel.sConnector.Remove(this, pNotify);
        }
        public static bool TableExists
        {
            get
            {
                // Queried by generic type, while Keys queries by the root string; both refer to
                // the same registration made in Initializer.
                return PresentationWindowMenuPresentboxListModel.sConnector.TableExists<PresentationWindowMenuPresentboxListModel>();
            }
        }
        public static void NotifyAll()
        {
            // Only the type is passed, so the call covers the whole table rather than one record.
            PresentationWindowMenuPresentboxListModel.sConnector.NotifyAll<PresentationWindowMenuPresentboxListModel>();
        }
        public static void Truncate(bool pNotify)
        {
            // Works on every record of this type at once, unlike Clear, which removes only the
            // instance it is called on.
            PresentationWindowMenuPresentboxListModel.sConnector.Truncate<PresentationWindowMenuPresentboxListModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector
        {
            get
            {
                // Gives the Model base the shared static connector, so getData and setData on any
                // instance go through whichever connector Initializer stored last.
                return PresentationWindowMenuPresentboxListModel.sConnector;
            }
        }
        /// <summary>
        /// Null until Initializer runs, so Fields returns null before then.
        /// </summary>
        private static Dictionary<string, Type> sFields;
        public override Dictionary<string, Type> Fields
        {
            get
            {
                // Returns the shared dictionary itself rather than a copy, so changing it changes
                // the schema for every instance of the class.
                return PresentationWindowMenuPresentboxListModel.sFields;
            }
        }

        public int Id
        {
            // This value is the key that Get(pId) and Create(pId) address rows by.
            get { return this.getData<int>("Id"); }
            set { this.setData("Id", value); }
        }
        public static List<int> GetAllId()
        {
            // Collects the Id column across all rows. The type and column name passed must match a
            // registered type and one of its schema keys.
            return PresentationWindowMenuPresentboxListModel.sConnector.GetAll<int>(typeof(PresentationWindowMenuPresentboxListModel), "Id");
        }

        public long PresentId
        {
            // GetByPresentId compares against this value row by row.
            get { return this.getData<long>("PresentId"); }
            set { this.setData("PresentId", value); }
        }
        /// <summary>
        /// PresentId is not the primary key, and nothing here keeps it unique, so the returned list
        /// can contain the same value more than once.
        /// </summary>
        public static List<long> GetAllPresentId()
        {
            return PresentationWindowMenuPresentboxListModel.sConnector.GetAll<long>(typeof(PresentationWindowMenuPresentboxListModel), "PresentId");
        }

        public string DateText
        {
            get { return this.getData<string>("DateText"); }
            set { this.setData("DateText", value); }
        }

        public string NameText
        {
            get { return this.getData<string>("NameText"); }
            set { this.setData("NameText", value); }
        }

        public string DescText
        {
            get { return this.getData<string>("DescText"); }
            set { this.setData("DescText", value); }
        }

        /// <summary>
        /// Gotten is typed string in both the property and the schema, so it holds text rather than
        /// a bool flag.
        /// </summary>
        public string Gotten
        {
            get { return this.getData<string>("Gotten"); }
            set { this.setData("Gotten", value); }
        }

        public UIPlantData ThumbnailPlant
        {
            get { return this.getData<UIPlantData>("ThumbnailPlant"); }
            set { this.setData("ThumbnailPlant", value); }
        }

        public UIDecorationData ThumbnailDecoration
        {
            get { return this.getData<UIDecorationData>("ThumbnailDecoration"); }
            set { this.setData("ThumbnailDecoration", value); }
        }

        public UIEdenItemData ThumbnailItem
        {
            get { return this.getData<UIEdenItemData>("ThumbnailItem"); }
            set { this.setData("ThumbnailItem", value); }
        }

        public UIEdenImageData ThumbnailImage
        {
            get { return this.getData<UIEdenImageData>("ThumbnailImage"); }
            set { this.setData("ThumbnailImage", value); }
        }

        public UIAnimalData ThumbnailAnimal
        {
            get { return this.getData<UIAnimalData>("ThumbnailAnimal"); }
            set { this.setData("ThumbnailAnimal", value); }
        }

        // get Model
        public static PresentationWindowMenuPresentboxListModel Get(int pId, bool pCreateIfNotExisting = true)
        {
            // Returns null when no connector has been set. Otherwise it wraps pId in a one-element
            // key array, matching the single Id key, and leaves both the lookup and the optional
            // creation to the connector. With the default true, a missing Id is passed on with a
            // request to create it.
            if (PresentationWindowMenuPresentboxListModel.sConnector == null)
            {
                return null;
            }
            return PresentationWindowMenuPresentboxListModel.sConnector.Get<PresentationWindowMenuPresentboxListModel>(new object[] { pId }, pCreateIfNotExisting);
        }
        /// <summary>
        /// Unlike Get, there is no create flag; the key array goes straight to the connector's
        /// Create. It also returns null before Initializer.
        /// </summary>
        public static PresentationWindowMenuPresentboxListModel Create(int pId)
        {
            if (PresentationWindowMenuPresentboxListModel.sConnector == null)
            {
                return null;
            }
            return PresentationWindowMenuPresentboxListModel.sConnector.Create<PresentationWindowMenuPresentboxListModel>(new object[] { pId });
        }
        public static int Count
        {
            get
            {
                // Unguarded, so it needs Initializer to have run.
                return PresentationWindowMenuPresentboxListModel.sConnector.Count<PresentationWindowMenuPresentboxListModel>();
            }
        }
        public static bool IsEmpty
        {
            get
            {
                // Asked of the connector directly rather than computed from Count.
                return PresentationWindowMenuPresentboxListModel.sConnector.IsEmpty<PresentationWindowMenuPresentboxListModel>();
            }
        }
        public static IEnumerable<PresentationWindowMenuPresentboxListModel> Find()
        {
            // The connector's sequence is returned as it comes; nothing here sorts, copies or
            // filters it. GetByPresentId therefore sees rows in whatever order the connector
            // yields them.
            IEnumerable<PresentationWindowMenuPresentboxListModel> enumerable = 
            PresentationWindowMenuPresentboxListModel.sConnector.Find<PresentationWindowMenuPresentboxListModel>();
            return enumerable;
        }
        /// <summary>
        /// Picks the row at pIndex, optionally after ordering by the attribute named in
        /// pOrderByAttr. With the defaults, null and true, no attribute is named and ascending
        /// order is requested. How an out-of-range pIndex is handled is left to the connector.
        /// Returns null with no connector.
        /// </summary>
        public static PresentationWindowMenuPresentboxListModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            if (PresentationWindowMenuPresentboxListModel.sConnector == null)
            {
                return null;
            }
            return PresentationWindowMenuPresentboxListModel.sConnector.ElementAt<PresentationWindowMenuPresentboxListModel>(pIndex, pOrderByAttr, pAscending);
        }
        /// <summary>
        /// Forwards the field to set, its new value and an optional condition field and value to
        /// the connector. With no connector it returns 0 instead of throwing.
        /// </summary>
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
        {
            if (PresentationWindowMenuPresentboxListModel.sConnector == null)
            {
                return 0;
            }
            return PresentationWindowMenuPresentboxListModel.sConnector.UpdateAll<PresentationWindowMenuPresentboxListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }
        /// <summary>
        /// Linear search that walks Find() and returns the first row whose PresentId equals id.
        /// Example: with rows Id 1 (PresentId 500) and Id 2 (PresentId 700), GetByPresentId(700)
        /// passes Id 1 and returns Id 2, while GetByPresentId(900) checks both and returns null.
        /// The cost grows with the row count, and if PresentIds repeat, only the first in
        /// enumeration order is ever returned.
        /// </summary>
        public static PresentationWindowMenuPresentboxListModel GetByPresentId(long id)
        {
            // There is no connector check here as in Get, so this throws NullReferenceException
            // before Initializer.
            foreach (var model in Find())
            {
                if (model.PresentId == id)
                {
                    return model;
                }
            }
            // Also the result when the table is empty.
            return null;
        }
    }
}
namespace Jalsato.Service.Eden
{
    /// <summary>
    /// Single-record model for the presentbox window, holding InfoText, GetAllButton and the
    /// StockMax and Stock values. It has no primary key and is normally fetched through the cached
    /// Get().
    /// </summary>
    public class PresentationWindowMenuPresentboxModel : Model
    {
        // regist Model
        public static readonly string ROOT_KEY = "Presentation.WindowMenuPresentbox";
        /// <summary>
        /// Each class in this file keeps its own static connector, so initializing one class leaves
        /// the others unset.
        /// </summary>
        private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
        public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
        {
            // Dropping the cached instance first means the next Get() fetches through the new
            // connector instead of returning a record obtained through the previous one.
            PresentationWindowMenuPresentboxModel.sInstance = null;
            PresentationWindowMenuPresentboxModel.sConnector = pConnector;
            var fields = new Dictionary<string, System.Type>();
            fields.Add("InfoText", typeof(string));
            fields.Add("GetAllButton", typeof(string));
            // Both counts are stored as DigitNum, not as int, and the properties below read them
            // back with that type.
            fields.Add("StockMax", typeof(Jalsato.Ville.DigitNum));
            fields.Add("Stock", typeof(Jalsato.Ville.DigitNum));
            PresentationWindowMenuPresentboxModel.sFields = fields;
            // new string[1] is a one-element array whose only entry is null, so no key field is
            // named. This class also does not override PrimaryIdentifier the way the list models
            // do.
            sConnector.RegisterModel<PresentationWindowMenuPresentboxModel>(Jalsato.Service.Eden.PresentationWindowMenuPresentboxModel.ROOT_KEY, new string[1]);
        }
        public override string RootIdentifier
        {
            get
            {
                // Must stay equal to ROOT_KEY so the instance names the root it was registered
                // under.
                return "Presentation.WindowMenuPresentbox";
            }
        }
        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys(PresentationWindowMenuPresentboxModel.ROOT_KEY);
            }
        }
        public void Clear(bool pNotify)
        {
            // Removing the record does not reset sInstance. A later Get() with the default flag
            // still returns the removed object, while Get(false) queries the connector again.
            PresentationWindowMenuPresentboxModel.sConnector.Remove(this, pNotify);
        }
        public static bool TableExists
        {
            get
            {
                return PresentationWindowMenuPresentboxModel.sConnector.TableExists<PresentationWindowMenuPresentboxModel>();
            }
        }
        public static void NotifyAll()
        {
            PresentationWindowMenuPresentboxModel.sConnector.NotifyAll<PresentationWindowMenuPresentboxModel>();
        }
        public static void Truncate(bool pNotify)
        {
            // Like Clear, this leaves sInstance untouched.
            PresentationWindowMenuPresentboxModel.sConnector.Truncate<PresentationWindowMenuPresentboxModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector
        {
            get
            {
                // The inherited getData and setData on this class's single record go through this
                // connector.
                return PresentationWindowMenuPresentboxModel.sConnector;
            }
        }
        private static Dictionary<string, Type> sFields;
        public override Dictionary<string, Type> Fields
        {
            get
            {
                // Holds only the four names added in Initializer; asking for any other name finds
                // no type here.
                return PresentationWindowMenuPresentboxModel.sFields;
            }
        }

        public string InfoText
        {
            get { return this.getData<string>("InfoText"); }
            set { this.setData("InfoText", value); }
        }

        public string GetAllButton
        {
            get { return this.getData<string>("GetAllButton"); }
            set { this.setData("GetAllButton", value); }
        }

        public Jalsato.Ville.DigitNum StockMax
        {
            get { return this.getData<Jalsato.Ville.DigitNum>("StockMax"); }
            set { this.setData("StockMax", value); }
        }

        public Jalsato.Ville.DigitNum Stock
        {
            get { return this.getData<Jalsato.Ville.DigitNum>("Stock"); }
            set { this.setData("Stock", value); }
        }

        // get Model
        private static PresentationWindowMenuPresentboxModel sInstance;
        /// <summary>
        /// The connector is queried only when no instance is cached or when pCreateIfNotExisting is
        /// false. Trace: the first Get() queries with true and caches the result. A second Get()
        /// returns that cached object without touching the connector. Get(false) always queries
        /// again and overwrites the cache with whatever the connector returns, null included, after
        /// which the next Get() queries again.
        /// </summary>
        public static PresentationWindowMenuPresentboxModel Get(bool pCreateIfNotExisting = true)
        {
            if (PresentationWindowMenuPresentboxModel.sConnector != null)
            {
                if (PresentationWindowMenuPresentboxModel.sInstance == null || !pCreateIfNotExisting)
                {
                    PresentationWindowMenuPresentboxModel.sInstance = PresentationWindowMenuPresentboxModel.sConnector.Get<PresentationWindowMenuPresentboxModel>(pCreateIfNotExisting);
                }
            }
            // Returned whether or not the connector was consulted. With no connector, this is
            // whatever was cached, which is null if nothing was fetched since the last
            // Initializer.
            return PresentationWindowMenuPresentboxModel.sInstance;
        }
        public static PresentationWindowMenuPresentboxModel Create()
        {
            if (PresentationWindowMenuPresentboxModel.sConnector == null)
            {
                return null;
            }
            // Bypasses the cache and does not update it, so Get() may keep returning an earlier
            // object after this call.
            return PresentationWindowMenuPresentboxModel.sConnector.Create<PresentationWindowMenuPresentboxModel>();
        }

    }
}
namespace Jalsato.Service.Eden
{
    /// <summary>
    /// Row model for the quest list, keyed by Id like the presentbox list. It carries description,
    /// progress, reward, thumbnail and event display fields, but has no secondary lookup helper.
    /// </summary>
    public class PresentationWindowMenuQuestListModel : Model
    {
        // regist Model
        public static readonly string ROOT_KEY = "Presentation.WindowMenuQuestList";
        private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
        public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
        {
            // List models keep no cached instance, so unlike the single-record Initializers there
            // is nothing to reset before storing the connector.
            PresentationWindowMenuQuestListModel.sConnector = pConnector;
            var fields = new Dictionary<string, System.Type>();
            fields.Add("Id", typeof(int));
            fields.Add("DescText", typeof(string));
            // GoalProgress is an int while Goal is a DigitNum. The properties declare the same
            // types, so what is written to each must match its own type.
            fields.Add("GoalProgress", typeof(int));
            fields.Add("Goal", typeof(Jalsato.Ville.DigitNum));
            fields.Add("HelpButton", typeof(string));
            fields.Add("MessageText", typeof(string));
            // Rewards are declared as two numbered pairs of strings, Reward1 and RewardIcon1, and
            // Reward2 and RewardIcon2; nothing here links the members of a pair.
            fields.Add("Reward1", typeof(string));
            fields.Add("Reward2", typeof(string));
            fields.Add("RewardIcon1", typeof(string));
            fields.Add("RewardIcon2", typeof(string));
            fields.Add("SubjectText", typeof(string));
            // Only four thumbnail slots exist here; there is no item slot like the one in the
            // presentbox list.
            fields.Add("ThumbnailPlant", typeof(UIPlantData));
            fields.Add("ThumbnailDecoration", typeof(UIDecorationData));
            fields.Add("ThumbnailImage", typeof(UIEdenImageData));
            fields.Add("ThumbnailAnimal", typeof(UIAnimalData));
            // NewIcon and EventBg are the only bool fields in this schema.
            fields.Add("NewIcon", typeof(bool));
            fields.Add("DateText", typeof(string));
            fields.Add("EventDescText", typeof(string));
            fields.Add("EventBg", typeof(bool));
            PresentationWindowMenuQuestListModel.sFields = fields;
            // Id is the only primary key, matching PrimaryIdentifier and the one-element arrays
            // built by Get and Create.
            sConnector.RegisterModel<PresentationWindowMenuQuestListModel>(Jalsato.Service.Eden.PresentationWindowMenuQuestListModel.ROOT_KEY, new string[] { "Id" });
        }
        public override string RootIdentifier
        {
            get
            {
                // Kept identical to ROOT_KEY.
                return "Presentation.WindowMenuQuestList";
            }
        }
        public override string[] PrimaryIdentifier
        {
            get
            {
                // A fresh array on each call, as in the presentbox list.
                return new string[] { "Id" };
            }
        }
        public static ICollection Keys
        {
            get
            {
                // Throws NullReferenceException before Initializer, as do TableExists, NotifyAll,
                // Truncate, Count, IsEmpty, Find and GetAllId in this class.
                return sConnector.GetKeys(PresentationWindowMenuQuestListModel.ROOT_KEY);
            }
        }
        public void Clear(bool pNotify)
        {
            // Affects only this row; the other rows keyed by Id stay in the connector.
            PresentationWindowMenuQuestListModel.sConnector.Remove(this, pNotify);
        }
        public static bool TableExists
        {
            get
            {
                return PresentationWindowMenuQuestListModel.sConnector.TableExists<PresentationWindowMenuQuestListModel>();
            }
        }
        public static void NotifyAll()
        {
            PresentationWindowMenuQuestListModel.sConnector.NotifyAll<PresentationWindowMenuQuestListModel>();
        }
        public static void Truncate(bool pNotify)
        {
            PresentationWindowMenuQuestListModel.sConnector.Truncate<PresentationWindowMenuQuestListModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector
        {
            get
            {
                // Every instance shares this one connector.
                return PresentationWindowMenuQuestListModel.sConnector;
            }
        }
        private static Dictionary<string, Type> sFields;
        public override Dictionary<string, Type> Fields
        {
            get
            {
                // The shared dictionary, not a copy.
                return PresentationWindowMenuQuestListModel.sFields;
            }
        }

        public int Id
        {
            get { return this.getData<int>("Id"); }
            set { this.setData("Id", value); }
        }
        public static List<int> GetAllId()
        {
            // Column name and type must match the schema entry for Id.
            return PresentationWindowMenuQuestListModel.sConnector.GetAll<int>(typeof(PresentationWindowMenuQuestListModel), "Id");
        }

        public string DescText
        {
            get { return this.getData<string>("DescText"); }
            set { this.setData("DescText", value); }
        }

        public int GoalProgress
        {
            get { return this.getData<int>("GoalProgress"); }
            set { this.setData("GoalProgress", value); }
        }

        public Jalsato.Ville.DigitNum Goal
        {
            get { return this.getData<Jalsato.Ville.DigitNum>("Goal"); }
            set { this.setData("Goal", value); }
        }

        public string HelpButton
        {
            get { return this.getData<string>("HelpButton"); }
            set { this.setData("HelpButton", value); }
        }

        public string MessageText
        {
            get { return this.getData<string>("MessageText"); }
            set { this.setData("MessageText", value); }
        }

        public string Reward1
        {
            get { return this.getData<string>("Reward1"); }
            set { this.setData("Reward1", value); }
        }

        public string Reward2
        {
            get { return this.getData<string>("Reward2"); }
            set { this.setData("Reward2", value); }
        }

        public string RewardIcon1
        {
            get { return this.getData<string>("RewardIcon1"); }
            set { this.setData("RewardIcon1", value); }
        }

        public string RewardIcon2
        {
            get { return this.getData<string>("RewardIcon2"); }
            set { this.setData("RewardIcon2", value); }
        }

        public string SubjectText
        {
            get { return this.getData<string>("SubjectText"); }
            set { this.setData("SubjectText", value); }
        }

        public UIPlantData ThumbnailPlant
        {
            get { return this.getData<UIPlantData>("ThumbnailPlant"); }
            set { this.setData("ThumbnailPlant", value); }
        }

        public UIDecorationData ThumbnailDecoration
        {
            get { return this.getData<UIDecorationData>("ThumbnailDecoration"); }
            set { this.setData("ThumbnailDecoration", value); }
        }

        public UIEdenImageData ThumbnailImage
        {
            get { return this.getData<UIEdenImageData>("ThumbnailImage"); }
            set { this.setData("ThumbnailImage", value); }
        }

        public UIAnimalData ThumbnailAnimal
        {
            get { return this.getData<UIAnimalData>("ThumbnailAnimal"); }
            set { this.setData("ThumbnailAnimal", value); }
        }

        public bool NewIcon
        {
            get { return this.getData<bool>("NewIcon"); }
            set { this.setData("NewIcon", value); }
        }

        public string DateText
        {
            get { return this.getData<string>("DateText"); }
            set { this.setData("DateText", value); }
        }

        public string EventDescText
        {
            get { return this.getData<string>("EventDescText"); }
            set { this.setData("EventDescText", value); }
        }

        public bool EventBg
        {
            get { return this.getData<bool>("EventBg"); }
            set { this.setData("EventBg", value); }
        }

        // get Model
        public static PresentationWindowMenuQuestListModel Get(int pId, bool pCreateIfNotExisting = true)
        {
            if (PresentationWindowMenuQuestListModel.sConnector == null)
            {
                return null;
            }
            // Returns null when uninitialized. Otherwise it passes pId as the single key value and
            // lets the connector find the row, or create it when the flag is true.
            return PresentationWindowMenuQuestListModel.sConnector.Get<PresentationWindowMenuQuestListModel>(new object[] { pId }, pCreateIfNotExisting);
        }
        public static PresentationWindowMenuQuestListModel Create(int pId)
        {
            if (PresentationWindowMenuQuestListModel.sConnector == null)
            {
                return null;
            }
            // No create flag; the one-element key array goes straight to the connector.
            return PresentationWindowMenuQuestListModel.sConnector.Create<PresentationWindowMenuQuestListModel>(new object[] { pId });
        }
        public static int Count
        {
            get
            {
                return PresentationWindowMenuQuestListModel.sConnector.Count<PresentationWindowMenuQuestListModel>();
            }
        }
        public static bool IsEmpty
        {
            get
            {
                // Answered by the connector rather than derived from Count.
                return PresentationWindowMenuQuestListModel.sConnector.IsEmpty<PresentationWindowMenuQuestListModel>();
            }
        }
        public static IEnumerable<PresentationWindowMenuQuestListModel> Find()
        {
            // Handed back unchanged, in the connector's order.
            IEnumerable<PresentationWindowMenuQuestListModel> enumerable = 
            PresentationWindowMenuQuestListModel.sConnector.Find<PresentationWindowMenuQuestListModel>();
            return enumerable;
        }
        public static PresentationWindowMenuQuestListModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            if (PresentationWindowMenuQuestListModel.sConnector == null)
            {
                return null;
            }
            // With the default null attribute, no ordering field is named, and the connector
            // decides which row sits at pIndex.
            return PresentationWindowMenuQuestListModel.sConnector.ElementAt<PresentationWindowMenuQuestListModel>(pIndex, pOrderByAttr, pAscending);
        }
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
        {
            if (PresentationWindowMenuQuestListModel.sConnector == null)
            {
                return 0;
            }
            // Returns 0 without a connector; otherwise it returns whatever the connector reports.
            return PresentationWindowMenuQuestListModel.sConnector.UpdateAll<PresentationWindowMenuQuestListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }
    }
}
namespace Jalsato.Service.Eden
{
    /// <summary>
    /// Single-record model for the quest window. It holds message and subject text, a balloon, four
    /// tab labels, an active-tab index, and, for each of four categories, an int count plus a
    /// string count.
    /// </summary>
    public class PresentationWindowMenuQuestModel : Model
    {
        // regist Model
        public static readonly string ROOT_KEY = "Presentation.WindowMenuQuest";
        private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
        public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
        {
            // Clears the cached instance so Get() does not hand out a record fetched through an
            // earlier connector.
            PresentationWindowMenuQuestModel.sInstance = null;
            PresentationWindowMenuQuestModel.sConnector = pConnector;
            var fields = new Dictionary<string, System.Type>();
            fields.Add("MessageText", typeof(string));
            fields.Add("SubjectText", typeof(string));
            fields.Add("Balloon", typeof(string));
            fields.Add("DecorationTab", typeof(string));
            fields.Add("PlantTab", typeof(string));
            fields.Add("AnimalTab", typeof(string));
            fields.Add("OthersTab", typeof(string));
            // ActiveTab is a plain int; nothing here ties its values to the four tab fields or
            // checks their range.
            fields.Add("ActiveTab", typeof(int));
            // Each category keeps its number and its text in separate fields. Setting one does not
            // update the other, so a writer must keep both in step.
            fields.Add("CountAnimalNumber", typeof(int));
            fields.Add("CountAnimal", typeof(string));
            fields.Add("CountDecorationNumber", typeof(int));
            fields.Add("CountDecoration", typeof(string));
            fields.Add("CountOthersNumber", typeof(int));
            fields.Add("CountOthers", typeof(string));
            fields.Add("CountPlantNumber", typeof(int));
            fields.Add("CountPlant", typeof(string));
            PresentationWindowMenuQuestModel.sFields = fields;
            // Registers with a single null key name, as the other single-record models do.
            sConnector.RegisterModel<PresentationWindowMenuQuestModel>(Jalsato.Service.Eden.PresentationWindowMenuQuestModel.ROOT_KEY, new string[1]);
        }
        public override string RootIdentifier
        {
            get
            {
                return "Presentation.WindowMenuQuest";
            }
        }
        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys(PresentationWindowMenuQuestModel.ROOT_KEY);
            }
        }
        public void Clear(bool pNotify)
        {
            // Leaves sInstance set, so Get() with the default flag keeps returning this object
            // after removal.
            PresentationWindowMenuQuestModel.sConnector.Remove(this, pNotify);
        }
        public static bool TableExists
        {
            get
            {
                return PresentationWindowMenuQuestModel.sConnector.TableExists<PresentationWindowMenuQuestModel>();
            }
        }
        public static void NotifyAll()
        {
            PresentationWindowMenuQuestModel.sConnector.NotifyAll<PresentationWindowMenuQuestModel>();
        }
        public static void Truncate(bool pNotify)
        {
            // Leaves sInstance set, as Clear does.
            PresentationWindowMenuQuestModel.sConnector.Truncate<PresentationWindowMenuQuestModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector
        {
            get
            {
                // Shared by all instances through the Model base.
                return PresentationWindowMenuQuestModel.sConnector;
            }
        }
        private static Dictionary<string, Type> sFields;
        public override Dictionary<string, Type> Fields
        {
            get
            {
                return PresentationWindowMenuQuestModel.sFields;
            }
        }

        public string MessageText
        {
            get { return this.getData<string>("MessageText"); }
            set { this.setData("MessageText", value); }
        }

        public string SubjectText
        {
            get { return this.getData<string>("SubjectText"); }
            set { this.setData("SubjectText", value); }
        }

        public string Balloon
        {
            get { return this.getData<string>("Balloon"); }
            set { this.setData("Balloon", value); }
        }

        public string DecorationTab
        {
            get { return this.getData<string>("DecorationTab"); }
            set { this.setData("DecorationTab", value); }
        }

        public string PlantTab
        {
            get { return this.getData<string>("PlantTab"); }
            set { this.setData("PlantTab", value); }
        }

        public string AnimalTab
        {
            get { return this.getData<string>("AnimalTab"); }
            set { this.setData("AnimalTab", value); }
        }

        public string OthersTab
        {
            get { return this.getData<string>("OthersTab"); }
            set { this.setData("OthersTab", value); }
        }

        public int ActiveTab
        {
            get { return this.getData<int>("ActiveTab"); }
            set { this.setData("ActiveTab", value); }
        }

        public int CountAnimalNumber
        {
            get { return this.getData<int>("CountAnimalNumber"); }
            set { this.setData("CountAnimalNumber", value); }
        }

        public string CountAnimal
        {
            get { return this.getData<string>("CountAnimal"); }
            set { this.setData("CountAnimal", value); }
        }

        public int CountDecorationNumber
        {
            get { return this.getData<int>("CountDecorationNumber"); }
            set { this.setData("CountDecorationNumber", value); }
        }

        public string CountDecoration
        {
            get { return this.getData<string>("CountDecoration"); }
            set { this.setData("CountDecoration", value); }
        }

        public int CountOthersNumber
        {
            get { return this.getData<int>("CountOthersNumber"); }
            set { this.setData("CountOthersNumber", value); }
        }

        public string CountOthers
        {
            get { return this.getData<string>("CountOthers"); }
            set { this.setData("CountOthers", value); }
        }

        public int CountPlantNumber
        {
            get { return this.getData<int>("CountPlantNumber"); }
            set { this.setData("CountPlantNumber", value); }
        }

        public string CountPlant
        {
            get { return this.getData<string>("CountPlant"); }
            set { this.setData("CountPlant", value); }
        }

        // get Model
        private static PresentationWindowMenuQuestModel sInstance;
        /// <summary>
        /// Re-queries only when nothing is cached or the flag is false. Get(false) can therefore
        /// replace a cached record with null if the connector returns none.
        /// </summary>
        public static PresentationWindowMenuQuestModel Get(bool pCreateIfNotExisting = true)
        {
            if (PresentationWindowMenuQuestModel.sConnector != null)
            {
                if (PresentationWindowMenuQuestModel.sInstance == null || !pCreateIfNotExisting)
                {
                    PresentationWindowMenuQuestModel.sInstance = PresentationWindowMenuQuestModel.sConnector.Get<PresentationWindowMenuQuestModel>(pCreateIfNotExisting);
                }
            }
            // The cached field is returned even when the connector is null.
            return PresentationWindowMenuQuestModel.sInstance;
        }
        public static PresentationWindowMenuQuestModel Create()
        {
            if (PresentationWindowMenuQuestModel.sConnector == null)
            {
                return null;
            }
            // Does not refresh sInstance, so the new record is reached through Get() only after
            // the cache is empty or a Get(false) call.
            return PresentationWindowMenuQuestModel.sConnector.Create<PresentationWindowMenuQuestModel>();
        }

    }
}
namespace Jalsato.Service.Eden
{
    /// <summary>
    /// Single-record model holding MessageText, Stamp and two UIEdenImageData slots. It is reached
    /// through the cached Get() like the other single-record models.
    /// </summary>
    public class PresentationWindowMessageAnimalCharmModel : Model
    {
        // regist Model
        public static readonly string ROOT_KEY = "Presentation.WindowMessageAnimalCharm";
        private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
        public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
        {
            // Resetting the cache before the new connector is stored keeps Get() from returning an
            // object from a previous initialization.
            PresentationWindowMessageAnimalCharmModel.sInstance = null;
            PresentationWindowMessageAnimalCharmModel.sConnector = pConnector;
            var fields = new Dictionary<string, System.Type>();
            fields.Add("MessageText", typeof(string));
            fields.Add("Stamp", typeof(string));
            // Two slots of the same image type are kept under separate keys, ThumbnailImage and
            // ThumbnailImage2.
            fields.Add("ThumbnailImage", typeof(UIEdenImageData));
            fields.Add("ThumbnailImage2", typeof(UIEdenImageData));
            PresentationWindowMessageAnimalCharmModel.sFields = fields;
            // One-element array holding null, so there is no named key; Get() and Create() pass no
            // key values.
            sConnector.RegisterModel<PresentationWindowMessageAnimalCharmModel>(Jalsato.Service.Eden.PresentationWindowMessageAnimalCharmModel.ROOT_KEY, new string[1]);
        }
        public override string RootIdentifier
        {
            get
            {
                return "Presentation.WindowMessageAnimalCharm";
            }
        }
        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys(PresentationWindowMessageAnimalCharmModel.ROOT_KEY);
            }
        }
        public void Clear(bool pNotify)
        {
            // sInstance still points at the removed record afterwards.
            PresentationWindowMessageAnimalCharmModel.sConnector.Remove(this, pNotify);
        }
        public static bool TableExists
        {
            get
            {
                return PresentationWindowMessageAnimalCharmModel.sConnector.TableExists<PresentationWindowMessageAnimalCharmModel>();
            }
        }
        public static void NotifyAll()
        {
            PresentationWindowMessageAnimalCharmModel.sConnector.NotifyAll<PresentationWindowMessageAnimalCharmModel>();
        }
        public static void Truncate(bool pNotify)
        {
            PresentationWindowMessageAnimalCharmModel.sConnector.Truncate<PresentationWindowMessageAnimalCharmModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector
        {
            get
            {
                return PresentationWindowMessageAnimalCharmModel.sConnector;
            }
        }
        private static Dictionary<string, Type> sFields;
        public override Dictionary<string, Type> Fields
        {
            get
            {
                return PresentationWindowMessageAnimalCharmModel.sFields;
            }
        }

        public string MessageText
        {
            get { return this.getData<string>("MessageText"); }
            set { this.setData("MessageText", value); }
        }

        public string Stamp
        {
            get { return this.getData<string>("Stamp"); }
            set { this.setData("Stamp", value); }
        }

        public UIEdenImageData ThumbnailImage
        {
            get { return this.getData<UIEdenImageData>("ThumbnailImage"); }
            set { this.setData("ThumbnailImage", value); }
        }

        public UIEdenImageData ThumbnailImage2
        {
            get { return this.getData<UIEdenImageData>("ThumbnailImage2"); }
            set { this.setData("ThumbnailImage2", value); }
        }

        // get Model
        private static PresentationWindowMessageAnimalCharmModel sInstance;
        /// <summary>
        /// Fetches through the connector on the first call or whenever pCreateIfNotExisting is
        /// false, and otherwise returns the cached object without a connector call.
        /// </summary>
        public static PresentationWindowMessageAnimalCharmModel Get(bool pCreateIfNotExisting = true)
        {
            if (PresentationWindowMessageAnimalCharmModel.sConnector != null)
            {
                if (PresentationWindowMessageAnimalCharmModel.sInstance == null || !pCreateIfNotExisting)
                {
                    PresentationWindowMessageAnimalCharmModel.sInstance = PresentationWindowMessageAnimalCharmModel.sConnector.Get<PresentationWindowMessageAnimalCharmModel>(pCreateIfNotExisting);
                }
            }
            return PresentationWindowMessageAnimalCharmModel.sInstance;
        }
        public static PresentationWindowMessageAnimalCharmModel Create()
        {
            if (PresentationWindowMessageAnimalCharmModel.sConnector == null)
            {
                return null;
            }
            // Creates through the connector, leaving the cached instance as it was.
            return PresentationWindowMessageAnimalCharmModel.sConnector.Create<PresentationWindowMessageAnimalCharmModel>();
        }

    }
}
namespace Jalsato.Service.Eden
{
    /// <summary>
    /// Single-record model holding Mc, MessageText, Rarity and one UIAnimalData thumbnail. It
    /// follows the same Initializer, cache and connector pattern as the other single-record models.
    /// </summary>
    public class PresentationWindowMessageAnimalGrowthModel : Model
    {
        // regist Model
        public static readonly string ROOT_KEY = "Presentation.WindowMessageAnimalGrowth";
        private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
        public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
        {
            // Cache reset precedes storing the connector, as in the other single-record
            // Initializers.
            PresentationWindowMessageAnimalGrowthModel.sInstance = null;
            PresentationWindowMessageAnimalGrowthModel.sConnector = pConnector;
            var fields = new Dictionary<string, System.Type>();
            fields.Add("Mc", typeof(string));
            fields.Add("MessageText", typeof(string));
            fields.Add("Rarity", typeof(string));
            // A single animal thumbnail slot, named Thumbnail rather than ThumbnailAnimal as in
            // the list models.
            fields.Add("Thumbnail", typeof(UIAnimalData));
            PresentationWindowMessageAnimalGrowthModel.sFields = fields;
            // Registered with no named key; a null entry fills the one-element array.
            sConnector.RegisterModel<PresentationWindowMessageAnimalGrowthModel>(Jalsato.Service.Eden.PresentationWindowMessageAnimalGrowthModel.ROOT_KEY, new string[1]);
        }
        public override string RootIdentifier
        {
            get
            {
                return "Presentation.WindowMessageAnimalGrowth";
            }
        }
        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys(PresentationWindowMessageAnimalGrowthModel.ROOT_KEY);
            }
        }
        public void Clear(bool pNotify)
        {
            // Does not clear sInstance.
            PresentationWindowMessageAnimalGrowthModel.sConnector.Remove(this, pNotify);
        }
        public static bool TableExists
        {
            get
            {
                return PresentationWindowMessageAnimalGrowthModel.sConnector.TableExists<PresentationWindowMessageAnimalGrowthModel>();
            }
        }
        public static void NotifyAll()
        {
            PresentationWindowMessageAnimalGrowthModel.sConnector.NotifyAll<PresentationWindowMessageAnimalGrowthModel>();
        }
        public static void Truncate(bool pNotify)
        {
            PresentationWindowMessageAnimalGrowthModel.sConnector.Truncate<PresentationWindowMessageAnimalGrowthModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector
        {
            get
            {
                return PresentationWindowMessageAnimalGrowthModel.sConnector;
            }
        }
        private static Dictionary<string, Type> sFields;
        public override Dictionary<string, Type> Fields
        {
            get
            {
                return PresentationWindowMessageAnimalGrowthModel.sFields;
            }
        }

        public string Mc
        {
            get { return this.getData<string>("Mc"); }
            set { this.setData("Mc", value); }
        }

        public string MessageText
        {
            get { return this.getData<string>("MessageText"); }
            set { this.setData("MessageText", value); }
        }

        public string Rarity
        {
            get { return this.getData<string>("Rarity"); }
            set { this.setData("Rarity", value); }
        }

        public UIAnimalData Thumbnail
        {
            get { return this.getData<UIAnimalData>("Thumbnail"); }
            set { this.setData("Thumbnail", value); }
        }

        // get Model
        private static PresentationWindowMessageAnimalGrowthModel sInstance;
        /// <summary>
        /// The connector is called only when the cache is empty or the flag is false. A false flag
        /// forces a fresh fetch and stores its result, even null.
        /// </summary>
        public static PresentationWindowMessageAnimalGrowthModel Get(bool pCreateIfNotExisting = true)
        {
            if (PresentationWindowMessageAnimalGrowthModel.sConnector != null)
            {
                if (PresentationWindowMessageAnimalGrowthModel.sInstance == null || !pCreateIfNotExisting)
                {
                    PresentationWindowMessageAnimalGrowthModel.sInstance = PresentationWindowMessageAnimalGrowthModel.sConnector.Get<PresentationWindowMessageAnimalGrowthModel>(pCreateIfNotExisting);
                }
            }
            return PresentationWindowMessageAnimalGrowthModel.sInstance;
        }
        public static PresentationWindowMessageAnimalGrowthModel Create()
        {
            if (PresentationWindowMessageAnimalGrowthModel.sConnector == null)
            {
                return null;
            }
            // Bypasses sInstance entirely.
            return PresentationWindowMessageAnimalGrowthModel.sConnector.Create<PresentationWindowMessageAnimalGrowthModel>();
        }

    }
}
namespace Jalsato.Service.Eden
{
    /// <summary>
    /// Single-record model holding three strings, Mc, Message1 and Message2. It uses the same
    /// cached Get() and null-key registration as the other single-record models.
    /// </summary>
    public class PresentationWindowMessageExpandModel : Model
    {
        // regist Model
        public static readonly string ROOT_KEY = "Presentation.WindowMessageExpand";
        private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
        public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
        {
            // Without this reset, Get() after a second Initializer call would keep returning the
            // record cached under the old connector.
            PresentationWindowMessageExpandModel.sInstance = null;
            PresentationWindowMessageExpandModel.sConnector = pConnector;
            var fields = new Dictionary<string, System.Type>();
            fields.Add("Mc", typeof(string));
            fields.Add("Message1", typeof(string));
            fields.Add("Message2", typeof(string));
            PresentationWindowMessageExpandModel.sFields = fields;
            // Registered under ROOT_KEY with a one-element array whose entry is null.
            sConnector.RegisterModel<PresentationWindowMessageExpandModel>(Jalsato.Service.Eden.PresentationWindowMessageExpandModel.ROOT_KEY, new string[1]);
        }
        public override string RootIdentifier
        {
            get
            {
                return "Presentation.WindowMessageExpand";
            }
        }
        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys(PresentationWindowMessageExpandModel.ROOT_KEY);
            }
        }
        public void Clear(bool pNotify)
        {
            // The cached sInstance is left pointing at the removed record.
            PresentationWindowMessageExpandModel.sConnector.Remove(this, pNotify);
        }
        public static bool TableExists
        {
            get
            {
                return PresentationWindowMessageExpandModel.sConnector.TableExists<PresentationWindowMessageExpandModel>();
            }
        }
        public static void NotifyAll()
        {
            PresentationWindowMessageExpandModel.sConnector.NotifyAll<PresentationWindowMessageExpandModel>();
        }
        public static void Truncate(bool pNotify)
        {
            // Truncating the table does not clear sInstance either.
            PresentationWindowMessageExpandModel.sConnector.Truncate<PresentationWindowMessageExpandModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector
        {
            get
            {
                return PresentationWindowMessageExpandModel.sConnector;
            }
        }
        private static Dictionary<string, Type> sFields;
        public override Dictionary<string, Type> Fields
        {
            get
            {
                return PresentationWindowMessageExpandModel.sFields;
            }
        }

        public string Mc
        {
            get { return this.getData<string>("Mc"); }
            set { this.setData("Mc", value); }
        }

        public string Message1
        {
            get { return this.getData<string>("Message1"); }
            set { this.setData("Message1", value); }
        }

        public string Message2
        {
            get { return this.getData<string>("Message2"); }
            set { this.setData("Message2", value); }
        }

        // get Model
        private static PresentationWindowMessageExpandModel sInstance;
        /// <summary>
        /// Example: Get() caches record A; Get() again returns A with no connector call; Get(false)
        /// fetches again and caches the result; the next Get() returns that result if it was not
        /// null.
        /// </summary>
        public static PresentationWindowMessageExpandModel Get(bool pCreateIfNotExisting = true)
        {
            if (PresentationWindowMessageExpandModel.sConnector != null)
            {
                if (PresentationWindowMessageExpandModel.sInstance == null || !pCreateIfNotExisting)
                {
                    PresentationWindowMessageExpandModel.sInstance = PresentationWindowMessageExpandModel.sConnector.Get<PresentationWindowMessageExpandModel>(pCreateIfNotExisting);
                }
            }
            return PresentationWindowMessageExpandModel.sInstance;
        }
        public static PresentationWindowMessageExpandModel Create()
        {
            if (PresentationWindowMessageExpandModel.sConnector == null)
            {
                return null;
            }
            // Returns null with no connector; otherwise returns the connector's result without
            // caching it.
            return PresentationWindowMessageExpandModel.sConnector.Create<PresentationWindowMessageExpandModel>();
        }

    }
}
