/*
 * Holds one shared record of named values for an animal encounter window, and each property reads
 * and writes its value through the base Model's getData and setData under a string key.
 * Initializer must run first. It resets the cached instance, stores the connector that every
 * static member uses, builds the map of field names to value types and registers the model under
 * ROOT_KEY. Get then fetches the record from the connector and caches it in sInstance, while
 * Create asks the connector for a new record without caching it. Clear, Truncate and NotifyAll
 * pass their request and notify flag straight through to the same connector.
 */
using System.Collections.Generic;
using System.Collections;
using Jalsato.Ville;
using System;

namespace Jalsato.Service.Eden {

    /// <summary>
    /// Unlike PresentationWindowBookAnimalListModel, which registers with "Id" and overrides
    /// PrimaryIdentifier, this model registers with no key field and keeps a single cached
    /// instance.
    /// </summary>
    public class PresentationWindowAnimalEncounterModel : Model {
        /// <summary>
        /// Both the registration in Initializer and the Keys property use this string, so changing
        /// it moves the model to a different root in the connector.
        /// </summary>
        public static readonly string ROOT_KEY = "Presentation.WindowAnimalEncounter";
        /// <summary>
        /// Static, so every instance and every static member shares one connector; it stays null
        /// until Initializer runs, and only Get and Create check for that.
        /// </summary>
        private static AnimalDatabaseConnector sConnector = null;
        private static Dictionary<string, Type> sFields = null;
        /// <summary>
        /// Cached result of Get; Initializer resets it to null so that a newly supplied connector
        /// is not served an instance fetched from the previous one.
        /// </summary>
        private static PresentationWindowAnimalEncounterModel sInstance = null;

        /// <summary>
        /// Calling this again with another connector swaps the connector for every static member,
        /// rebuilds the field map and drops the cached instance.
        /// </summary>
        public static void Initializer(AnimalDatabaseConnector pConnector) {
            sInstance = null;
            sConnector = pConnector;
            // Each key here must match the string a property passes to getData and setData, and
            // each type must match that property's type: two entries are int, three hold typed
            // thumbnail data, and the rest are strings.
            sFields = new Dictionary<string, Type>() {
                {"AcornThrow", typeof(string)},
                {"GemButton", typeof(string)},
                {"GemButton2", typeof(string)},
                {"GetSuccessNameText", typeof(string)},
                {"GetSuccessRareNameText", typeof(string)},
                {"GetSuccessCloseButton", typeof(string)},
                {"GetSuccessCloseButtonRare", typeof(string)},
                {"GetSuccess", typeof(string)},
                {"Heart1", typeof(string)},
                {"Heart2", typeof(string)},
                {"Heart3", typeof(string)},
                {"Heart4", typeof(string)},
                {"Heart5", typeof(string)},
                {"Heart6", typeof(string)},
                {"Heart7", typeof(string)},
                {"Hearts", typeof(string)},
                {"MagicBerryGlow", typeof(string)},
                {"MagicBerrySpinning", typeof(string)},
                {"MagicBerryThrowing", typeof(string)},
                {"MagicBerry", typeof(string)},
                {"Mc", typeof(string)},
                {"MessageSS", typeof(string)},
                {"MessageText", typeof(string)},
                {"IntroMessageText", typeof(string)},
                {"MessageRarity", typeof(int)},
                {"Message", typeof(string)},
                {"Rarity", typeof(int)},
                {"SuccessRarityStar", typeof(string)},
                {"SuccessHeart", typeof(string)},
                {"ShowRare", typeof(string)},
                {"EncounterRarityStar", typeof(string)},
                {"UI", typeof(string)},
                {"TutorialFrame1", typeof(string)},
                {"TutorialArrow1", typeof(string)},
                {"TutorialArrow2", typeof(string)},
                {"ItemIcon", typeof(string)},
                {"GetItemIcon", typeof(string)},
                {"ThumbnailDecoration", typeof(UIDecorationData)},
                {"ThumbnailImage", typeof(UIEdenImageData)},
                {"ThumbnailPlant", typeof(UIPlantData)},
            };
            // The array with one null entry stands where a keyed model passes its primary field
            // name, as the book list model does with "Id".
            sConnector.RegisterModel<PresentationWindowAnimalEncounterModel>(ROOT_KEY, new string[] { null });
        }

        public override string RootIdentifier { get { return ROOT_KEY; } }

        //ServerDataから取得した値
        public string AcornThrow {
            // Reads the value stored under this literal key, which has to be spelled exactly as
            // its entry in sFields for the two to line up.
            get { return getData<string>("AcornThrow"); }
            set { setData("AcornThrow", value); }
        }

        //ServerDataから取得した値
        public string GemButton {
            get { return getData<string>("GemButton"); }
            set { setData("GemButton", value); }
        }

        //ServerDataから取得した値
        public string GemButton2 {
            get { return getData<string>("GemButton2"); }
            set { setData("GemButton2", value); }
        }

        //ServerDataから取得した値
        public string GetSuccessNameText {
            get { return getData<string>("GetSuccessNameText"); }
            set { setData("GetSuccessNameText", value); }
        }

        //ServerDataから取得した値
        public string GetSuccessRareNameText {
            get { return getData<string>("GetSuccessRareNameText"); }
            set { setData("GetSuccessRareNameText", value); }
        }

        //ServerDataから取得した値
        public string GetSuccessCloseButton {
            get { return getData<string>("GetSuccessCloseButton"); }
            set { setData("GetSuccessCloseButton", value); }
        }

        //ServerDataから取得した値
        public string GetSuccessCloseButtonRare {
            get { return getData<string>("GetSuccessCloseButtonRare"); }
            set { setData("GetSuccessCloseButtonRare", value); }
        }

        //ServerDataから取得した値
        public string GetSuccess {
            get { return getData<string>("GetSuccess"); }
            set { setData("GetSuccess", value); }
        }

        //ServerDataから取得した値
        public string Heart1 {
            get { return getData<string>("Heart1"); }
            set { setData("Heart1", value); }
        }

        //ServerDataから取得した値
        public string Heart2 {
            get { return getData<string>("Heart2"); }
            set { setData("Heart2", value); }
        }

        //ServerDataから取得した値
        public string Heart3 {
            get { return getData<string>("Heart3"); }
            set { setData("Heart3", value); }
        }

        //ServerDataから取得した値
        public string Heart4 {
            get { return getData<string>("Heart4"); }
            set { setData("Heart4", value); }
        }

        //ServerDataから取得した値
        public string Heart5 {
            get { return getData<string>("Heart5"); }
            set { setData("Heart5", value); }
        }

        //ServerDataから取得した値
        public string Heart6 {
            get { return getData<string>("Heart6"); }
            set { setData("Heart6", value); }
        }

        //ServerDataから取得した値
        public string Heart7 {
            get { return getData<string>("Heart7"); }
            set { setData("Heart7", value); }
        }

        //ServerDataから取得した値
        public string Hearts {
            get { return getData<string>("Hearts"); }
            set { setData("Hearts", value); }
        }

        //ServerDataから取得した値
        public string MagicBerryGlow {
            get { return getData<string>("MagicBerryGlow"); }
            set { setData("MagicBerryGlow", value); }
        }

        //ServerDataから取得した値
        public string MagicBerrySpinning {
            get { return getData<string>("MagicBerrySpinning"); }
            set { setData("MagicBerrySpinning", value); }
        }

        //ServerDataから取得した値
        public string MagicBerryThrowing {
            get { return getData<string>("MagicBerryThrowing"); }
            set { setData("MagicBerryThrowing", value); }
        }

        //ServerDataから取得した値
        public string MagicBerry {
            get { return getData<string>("MagicBerry"); }
            set { setData("MagicBerry", value); }
        }

        //ServerDataから取得した値
        public string Mc {
            get { return getData<string>("Mc"); }
            set { setData("Mc", value); }
        }

        //ServerDataから取得した値
        public string MessageSS {
            get { return getData<string>("MessageSS"); }
            set { setData("MessageSS", value); }
        }

        //ServerDataから取得した値
        public string MessageText {
            get { return getData<string>("MessageText"); }
            set { setData("MessageText", value); }
        }

        //ServerDataから取得した値
        public string IntroMessageText {
            get { return getData<string>("IntroMessageText"); }
            set { setData("IntroMessageText", value); }
        }

        //ServerDataから取得した値
        public int MessageRarity {
            // Typed as int to match the MessageRarity entry in sFields; Rarity below follows the
            // same pairing.
            get { return getData<int>("MessageRarity"); }
            set { setData("MessageRarity", value); }
        }

        //ServerDataから取得した値
        public string Message {
            get { return getData<string>("Message"); }
            set { setData("Message", value); }
        }

        //ServerDataから取得した値
        public int Rarity {
            get { return getData<int>("Rarity"); }
            set { setData("Rarity", value); }
        }

        //ServerDataから取得した値
        public string SuccessRarityStar {
            get { return getData<string>("SuccessRarityStar"); }
            set { setData("SuccessRarityStar", value); }
        }

        //ServerDataから取得した値
        public string SuccessHeart {
            get { return getData<string>("SuccessHeart"); }
            set { setData("SuccessHeart", value); }
        }

        //ServerDataから取得した値
        public string ShowRare {
            get { return getData<string>("ShowRare"); }
            set { setData("ShowRare", value); }
        }

        //ServerDataから取得した値
        public string EncounterRarityStar {
            get { return getData<string>("EncounterRarityStar"); }
            set { setData("EncounterRarityStar", value); }
        }

        //ServerDataから取得した値
        public string UI {
            get { return getData<string>("UI"); }
            set { setData("UI", value); }
        }

        //ServerDataから取得した値
        public string TutorialFrame1 {
            get { return getData<string>("TutorialFrame1"); }
            set { setData("TutorialFrame1", value); }
        }

        //ServerDataから取得した値
        public string TutorialArrow1 {
            get { return getData<string>("TutorialArrow1"); }
            set { setData("TutorialArrow1", value); }
        }

        //ServerDataから取得した値
        public string TutorialArrow2 {
            get { return getData<string>("TutorialArrow2"); }
            set { setData("TutorialArrow2", value); }
        }

        //ServerDataから取得した値
        public string ItemIcon {
            get { return getData<string>("ItemIcon"); }
            set { setData("ItemIcon", value); }
        }

        //ServerDataから取得した値
        public string GetItemIcon {
            get { return getData<string>("GetItemIcon"); }
            set { setData("GetItemIcon", value); }
        }

        //ServerDataから取得した値
        public UIDecorationData ThumbnailDecoration {
            // Returns the value stored under this key as UIDecorationData, the type registered for
            // it in sFields; ThumbnailImage and ThumbnailPlant below do the same with their own
            // data types.
            get { return getData<UIDecorationData>("ThumbnailDecoration"); }
            set { setData("ThumbnailDecoration", value); }
        }

        //ServerDataから取得した値
        public UIEdenImageData ThumbnailImage {
            get { return getData<UIEdenImageData>("ThumbnailImage"); }
            set { setData("ThumbnailImage", value); }
        }

        //ServerDataから取得した値
        public UIPlantData ThumbnailPlant {
            get { return getData<UIPlantData>("ThumbnailPlant"); }
            set { setData("ThumbnailPlant", value); }
        }

        /// <summary>
        /// Removes this record through the shared connector and passes pNotify on; sInstance is
        /// left set, so a later Get() with the default argument still returns the cached object
        /// until Get(false) or Initializer replaces it.
        /// </summary>
        public void Clear(bool pNotify) {
            sConnector.Remove(this, pNotify);
        }

        /// <summary>
        /// Like Clear, Truncate, NotifyAll and Keys, this dereferences sConnector without a null
        /// check, so calling it before Initializer throws a NullReferenceException.
        /// </summary>
        public static bool TableExists {
            get { return sConnector.TableExists<PresentationWindowAnimalEncounterModel>(); }
        }

        /// <summary>
        /// Hands the notification request for this model type to the connector.
        /// </summary>
        public static void NotifyAll() {
            sConnector.NotifyAll<PresentationWindowAnimalEncounterModel>();
        }

        /// <summary>
        /// Empties every record of this model type in the connector and passes pNotify through; the
        /// cached sInstance is not reset here either.
        /// </summary>
        public static void Truncate(bool pNotify) {
            sConnector.Truncate<PresentationWindowAnimalEncounterModel>(pNotify);
        }

        /// <summary>
        /// Exposes the shared static connector to the base Model through this protected override.
        /// </summary>
        protected override DatabaseConnector DBConnector { get { return sConnector; } }

        /// <summary>
        /// Returns the map built by Initializer, so it is null until that has run.
        /// </summary>
        public override Dictionary<string, Type> Fields { get { return sFields; } }

        /// <summary>
        /// Asks the connector for the keys stored under ROOT_KEY.
        /// </summary>
        public static ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); } }

        /// <summary>
        /// インスタンス取得
        /// </summary>
        /// <param name="pCreateIfNotExisting">create if not existing</param>
        public static PresentationWindowAnimalEncounterModel Get(bool pCreateIfNotExisting = true) {
            // Without a connector there is nothing to query, so callers get null and must handle
            // it before Initializer has run.
            if (sConnector == null) {
                return null;
            }
            // The connector is queried on the first call and whenever pCreateIfNotExisting is
            // false. For example, Get() followed by Get() queries once and returns the same cached
            // object, while Get(false) always queries again and overwrites the cache with whatever
            // the connector returns.
            if (sInstance == null || !pCreateIfNotExisting) {
                sInstance = sConnector.Get<PresentationWindowAnimalEncounterModel>(pCreateIfNotExisting);
            }
            return sInstance;
        }

        /// <summary>
        /// インスタンス生成
        /// </summary>
        public static PresentationWindowAnimalEncounterModel Create() {
            // Same guard as Get: with no connector set yet, null is returned instead of throwing.
            if (sConnector == null) {
                return null;
            }
            // The new record is not stored in sInstance, so a later Get() may still return an
            // earlier cached instance.
            return sConnector.Create<PresentationWindowAnimalEncounterModel>();
        }
    }
}
