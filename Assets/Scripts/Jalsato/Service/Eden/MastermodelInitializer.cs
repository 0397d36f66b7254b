/*
 * Defines master-data models that each bind to a shared AnimalDatabaseConnector, plus an entry
 * point that binds them all. Each model's Initializer stores the connector in a static field,
 * builds a column-name-to-type schema and registers the model under a root key with its
 * primary-key columns. Instance properties read one column each through getData, and static
 * helpers forward to the connector for that model type. MastermodelInitializer.Initialize must run
 * before any static accessor, because most of them dereference the connector without a null check.
 * Extra helpers decide whether a shop item is still on sale, resolve localized text with a local
 * JSON fallback, and fill numbered placeholders.
 */
using Jalsato.Ville;
using Jalsato.Ville.LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// One shop row keyed by Id. The static members forward to the connector, and the methods in
    /// the last region compare the row's ClosedAt string with the current time from TimeModule to
    /// decide whether the item is still for sale.
    /// </summary>
    public class MasterShopModel : Jalsato.Ville.Model
    {
        /// <summary>
        /// 購入数量（単品購入であるため1とする）
        /// </summary>
        public const int PurchaseQuantity = 1;
        #region データベースコネクタ
        /// <summary>
        /// Shared by every instance and static member of this class, and null until Initializer
        /// runs. Get, ElementAt and UpdateAll check for null and return null or 0. Keys, Count,
        /// IsEmpty, Find, TableExists, NotifyAll, Truncate and the GetAll helpers do not check, so
        /// they throw NullReferenceException before initialization.
        /// </summary>
        private static AnimalDatabaseConnector sConnector = null;
        /// <summary>
        /// Column schema returned by Fields, built fresh on every Initializer call. Flag columns
        /// are stored as Int32 rather than bool, and ClosedAt stays a string until GetClosedAtTime
        /// parses it.
        /// </summary>
        private static Dictionary<string, Type> sFields = null;
        public static readonly string ROOT_KEY = "Master.Shop";
        /// <summary>
        /// Binds this model to the connector. The schema and primary-key column passed to
        /// RegisterModel must agree with Fields, PrimaryIdentifier and the key array built in Get.
        /// Calling it again replaces the stored connector and schema.
        /// </summary>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            sFields = new Dictionary<string, Type>{
{ "Id", typeof(System.Int32) },
{ "IslandMasterId", typeof(System.Int32) },
{ "Category", typeof(System.Int32) },
{ "MasterId", typeof(System.Int32) },
{ "PurchaseType", typeof(System.Int32) },
{ "Quantity", typeof(System.Int32) },
{ "PurchasePrice", typeof(System.Int32) },
{ "IsDiscount", typeof(System.Int32) },
{ "DiscountPrice", typeof(System.Int32) },
{ "IsNew", typeof(System.Int32) },
{ "IsPickup", typeof(System.Int32) },
{ "ClosedAt", typeof(System.String) }
};
            // The key column list here must match PrimaryIdentifier and the single argument order
            // used by Get.
            sConnector.RegisterModel<MasterShopModel>(ROOT_KEY,
                                                 new string[]{"Id"});
        }
        /// <summary>
        /// These overrides let the base Model locate its storage: the root key, key columns,
        /// connector and schema all come from the static fields above.
        /// </summary>
        public override string RootIdentifier { get { return ROOT_KEY; } }
        /// <summary>
        /// A new array is returned on each access, so a caller that modifies it cannot change the
        /// key definition for other callers.
        /// </summary>
        public override string[] PrimaryIdentifier { get { return new string[]{"Id"}; } }
        public static System.Collections.ICollection Keys { get { return MasterShopModel.sConnector.GetKeys(ROOT_KEY); } }
        /// <summary>
        /// Removes this row through the connector. pNotify is passed through unchanged.
        /// </summary>
        public void Clear(bool pNotify) { MasterShopModel.sConnector.Remove(this, pNotify); }
        public static bool TableExists { get { return MasterShopModel.sConnector.TableExists<MasterShopModel>(); } }
        public static void NotifyAll() { MasterShopModel.sConnector.NotifyAll<MasterShopModel>(); }
        public static void Truncate(bool pNotify) { MasterShopModel.sConnector.Truncate<MasterShopModel>(pNotify); }
        protected override DatabaseConnector DBConnector { get { return MasterShopModel.sConnector; } }
        public override System.Collections.Generic.Dictionary<string, Type> Fields{ get {return MasterShopModel.sFields;} }
        /// <summary>
        /// ショップID
        /// </summary>
        /// <value>The I.</value>
        public int Id { get { return this.getData<System.Int32>("Id"); } }
        /// <summary>
        /// Collects the Id column across every stored row by asking the connector for one column of
        /// this model type.
        /// </summary>
        public static System.Collections.Generic.List<System.Int32> GetAllId() { return MasterShopModel.sConnector.GetAll<System.Int32>(typeof(MasterShopModel), "Id"); }
        /// <summary>
        /// 島マスタのID
        /// </summary>
        /// <value>The isl and master I.</value>
        public int IslandMasterId { get { return this.getData<System.Int32>("IslandMasterId"); } }
        public static System.Collections.Generic.List<System.Int32> GetAllIslandMasterId() { return MasterShopModel.sConnector.GetAll<System.Int32>(typeof(MasterShopModel), "IslandMasterId"); }
        /// <summary>
        /// カテゴリ
        /// 植物=1 置物=2 LP回復アイテム=3 Gem購入=4 パック=5 スペシャルパック=6 Gemセール=7
        /// </summary>
        /// <value>The category.</value>
        public int Category { get { return this.getData<System.Int32>("Category"); } }
        /// <summary>
        /// 商品ID
        /// 載せているものに対応するID（植物マスタのIDなど）が入っている
        /// </summary>
        /// <value>The master I.</value>
        public int MasterId { get { return this.getData<System.Int32>("MasterId"); } }
        public static System.Collections.Generic.List<System.Int32> GetAllMasterId() { return MasterShopModel.sConnector.GetAll<System.Int32>(typeof(MasterShopModel), "MasterId"); }
        /// <summary>
        /// 購入タイプ
        /// LP=2 Gem=3（1（コイン）はクライアントに存在しないため作らない）
        /// </summary>
        /// <value>The type of the purchase.</value>
        public int PurchaseType { get { return this.getData<System.Int32>("PurchaseType"); } }
        /// <summary>
        /// 個数
        /// Gemやパックの場合は購入時に加算される数
        /// </summary>
        /// <value>The quantity.</value>
        public int Quantity { get { return this.getData<System.Int32>("Quantity"); } }
        /// <summary>
        /// 購入金額
        /// 1個あたりの購入金額
        /// </summary>
        /// <value>The purchase price.</value>
        public int PurchasePrice { get { return this.getData<System.Int32>("PurchasePrice"); } }
        /// <summary>
        /// セールフラグ
        /// </summary>
        /// <value>The is discounted.</value>
        public int IsDiscount { get { return this.getData<System.Int32>("IsDiscount"); } }
        /// <summary>
        /// 割引後価格
        /// </summary>
        /// <value>The discount price.</value>
        public int DiscountPrice { get { return this.getData<System.Int32>("DiscountPrice"); } }
        /// <summary>
        /// NEWフラグ
        /// </summary>
        /// <value>The is new.</value>
        public int IsNew { get { return this.getData<System.Int32>("IsNew"); } }
        /// <summary>
        /// Pickupフラグ
        /// </summary>
        /// <value>The is pickup.</value>
        public int IsPickup { get { return this.getData<System.Int32>("IsPickup"); } }
        /// <summary>
        /// 期間限定セール等で利用される終了日時の設定
        /// </summary>
        /// <value>The closed at.</value>
        public string ClosedAt { get { return this.getData<System.String>("ClosedAt"); } }
        /// <summary>
        /// Looks up one row by a single-element key array. It returns null without touching storage
        /// when Initializer has not run; otherwise the result and any exception come straight from
        /// the connector.
        /// </summary>
        public static MasterShopModel Get(int pId) { if ( sConnector == null ) return null; return MasterShopModel.sConnector.Get<MasterShopModel>(new object[]{pId}, false); }
        /// <summary>
        /// Neither Count nor IsEmpty guards against an unset connector.
        /// </summary>
        public static int Count { get { return MasterShopModel.sConnector.Count<MasterShopModel>(); } }
        public static bool IsEmpty { get { return MasterShopModel.sConnector.IsEmpty<MasterShopModel>(); } }
        /// <summary>
        /// Returns the connector's sequence as is, with no filtering or ordering applied here.
        /// </summary>
        public static IEnumerable<MasterShopModel> Find() { IEnumerable<MasterShopModel> list = MasterShopModel.sConnector.Find<MasterShopModel>(); return list; }
        /// <summary>
        /// With the default arguments no ordering attribute is passed and ascending is true. The
        /// index is interpreted by the connector.
        /// </summary>
        public static MasterShopModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) { if ( sConnector == null ) return null; return MasterShopModel.sConnector.ElementAt<MasterShopModel>(pIndex, pOrderByAttr, pAscending); }
        /// <summary>
        /// Returns 0 when the connector is unset; otherwise it returns the connector's result. The
        /// condition field and value default to null.
        /// </summary>
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) { if ( sConnector == null ) return 0; return MasterShopModel.sConnector.UpdateAll<MasterShopModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue); }
        #endregion
        #region 種別
        /// <summary>
        /// Names for the integer codes in the Category column. The property returns the raw int, so
        /// callers cast or compare.
        /// </summary>
        public enum CategoryType {
            PLANT = 1,
            DECORATION = 2,
            LP = 3,
            GEM = 4,
            PACK = 5,
            SPECIALPACK = 6,
            GEMSALE = 7
        }
        /// <summary>
        /// The flag properties return raw ints, and these enums give names to their 0/1 values for
        /// comparison.
        /// </summary>
        public enum SellingType {
            NORMAL = 0,
            DISCOUNT = 1
        }
        public enum IsNewType {
            NORMAL = 0,
            NEW = 1
        }
        /// <summary>
        /// COIN is defined here even though the PurchaseType comment says coin rows are not created
        /// on the client.
        /// </summary>
        public enum PurchaseCategoryType {
            COIN = 1,
            LP = 2,
            GEM = 3
        }
        #endregion
        #region 追加機能
        /// <summary>
        /// クローズドになる日時を返す
        /// 正しいデータが入っていない場合、DateTime(0)を返す
        /// </summary>
        /// <returns></returns>
        public DateTime GetClosedAtTime() {
            // Only FormatException is caught. A null ClosedAt makes Replace throw
            // NullReferenceException, which goes to the caller.
            try {
                // Hyphens become slashes, so a value written with either separator matches the
                // single slash-based pattern below.
                var time = this.ClosedAt.Replace("-", "/");
                var format = "yyyy/MM/dd HH:mm:ss";
                // The invariant culture fixes the separator and digit handling. The string must
                // have exactly four year digits, two-digit month, day, 24-hour hour, minute and
                // second; any other shape throws FormatException.
                DateTime dt = DateTime.ParseExact(time, format, System.Globalization.CultureInfo.InvariantCulture);
                return dt;
            }
            catch (FormatException) {
                // Tick 0 is DateTime.MinValue, so RestTime then yields a large negative span and
                // IsOpen returns false for rows whose ClosedAt cannot be parsed.
                return new DateTime(0);
            }
        }

        /// <summary>
        /// サーバ時刻との差分を取得する
        /// </summary>
        /// <returns></returns>
        public TimeSpan RestTime() {
            // The closing time is recomputed from the string on every call; nothing is cached.
            var end = this.GetClosedAtTime();

            // A new TimeModule is created on each call, and the current time comes from its
            // GetCurrentTime.
            var timeService = new TimeModule();
            DateTime nowTime = timeService.GetCurrentTime();
            // Positive while the current time is before the close time and negative after it; for
            // example, a close time 90 seconds ahead gives 00:01:30. DateTime subtraction works on
            // ticks and ignores DateTimeKind.
            return end - nowTime;
        }

        /// <summary>
        /// 販売中かどうか
        /// </summary>
        /// <returns>販売中ならtrue</returns>
        public bool IsOpen() {
            var diff = this.RestTime();
            // Strictly greater than zero: at the exact closing instant, or for an unparseable
            // ClosedAt, the item counts as closed.
            return TimeSpan.Compare(diff, new TimeSpan(0L)) > 0;
        }

        #endregion
    }
    /// <summary>
    /// Sound rows keyed by Id that pair a sound name with trigger and finish event names. SoundInfo
    /// converts the rows for one trigger into engine info objects.
    /// </summary>
    public class MasterSoundModel : Jalsato.Ville.Model
    {
        #region データベースコネクタ
        private static AnimalDatabaseConnector sConnector = null;
        private static Dictionary<string, Type> sFields = null;
        public static readonly string ROOT_KEY = "Master.Sound";
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            // Type is an Int32 column; SoundInfo casts it to the engine's enum.
            sFields = new Dictionary<string, Type>{
{ "Id", typeof(System.Int32) },
{ "Type", typeof(System.Int32) },
{ "TriggerEvent", typeof(System.String) },
{ "FinishEvent", typeof(System.String) },
{ "Sound", typeof(System.String) }
};
            // Registered with the single key column Id, matching PrimaryIdentifier and Get.
            sConnector.RegisterModel<MasterSoundModel>(ROOT_KEY,
                                                 new string[]{"Id"});
        }
        public override string RootIdentifier { get { return ROOT_KEY; } }
        public override string[] PrimaryIdentifier { get { return new string[]{"Id"}; } }
        public static System.Collections.ICollection Keys { get { return MasterSoundModel.sConnector.GetKeys(ROOT_KEY); } }
        public void Clear(bool pNotify) { MasterSoundModel.sConnector.Remove(this, pNotify); }
        public static bool TableExists { get { return MasterSoundModel.sConnector.TableExists<MasterSoundModel>(); } }
        public static void NotifyAll() { MasterSoundModel.sConnector.NotifyAll<MasterSoundModel>(); }
        public static void Truncate(bool pNotify) { MasterSoundModel.sConnector.Truncate<MasterSoundModel>(pNotify); }
        protected override DatabaseConnector DBConnector { get { return MasterSoundModel.sConnector; } }
        public override System.Collections.Generic.Dictionary<string, Type> Fields{ get {return MasterSoundModel.sFields;} }
        public int Id { get { return this.getData<System.Int32>("Id"); } }
        public static System.Collections.Generic.List<System.Int32> GetAllId() { return MasterSoundModel.sConnector.GetAll<System.Int32>(typeof(MasterSoundModel), "Id"); }
        public int Type { get { return this.getData<System.Int32>("Type"); } }
        public string TriggerEvent { get { return this.getData<System.String>("TriggerEvent"); } }
        public string FinishEvent { get { return this.getData<System.String>("FinishEvent"); } }
        public string Sound { get { return this.getData<System.String>("Sound"); } }
        /// <summary>
        /// Returns null when the connector is unset; otherwise it looks up the row by {pId}.
        /// </summary>
        public static MasterSoundModel Get(int pId) { if ( sConnector == null ) return null; return MasterSoundModel.sConnector.Get<MasterSoundModel>(new object[]{pId}, false); }
        public static int Count { get { return MasterSoundModel.sConnector.Count<MasterSoundModel>(); } }
        public static bool IsEmpty { get { return MasterSoundModel.sConnector.IsEmpty<MasterSoundModel>(); } }
        public static IEnumerable<MasterSoundModel> Find() { IEnumerable<MasterSoundModel> list = MasterSoundModel.sConnector.Find<MasterSoundModel>(); return list; }
        public static MasterSoundModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) { if ( sConnector == null ) return null; return MasterSoundModel.sConnector.ElementAt<MasterSoundModel>(pIndex, pOrderByAttr, pAscending); }
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) { if ( sConnector == null ) return 0; return MasterSoundModel.sConnector.UpdateAll<MasterSoundModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue); }
        #endregion
        #region 追加メソッド
        /// <summary>
        /// An iterator method, so Find is not called until the caller starts enumerating. An unset
        /// connector surfaces as a NullReferenceException at that point. Rows are filtered by
        /// ordinal string equality on TriggerEvent; no match yields an empty sequence.
        /// </summary>
        public static IEnumerable<global::SoundEngine.MasterSoundInfo> SoundInfo(string key) {
            foreach (var model in MasterSoundModel.Find().Where(m => m.TriggerEvent == key)) {
                // The int-to-enum cast performs no range check, so any stored value passes
                // through. The constructor receives Id, Sound, Type, TriggerEvent and FinishEvent
                // in that order.
                yield return new global::SoundEngine.MasterSoundInfo(model.Id, model.Sound, (global::SoundEngine.Type)model.Type, model.TriggerEvent, model.FinishEvent);
            }
        }
        #endregion
    }
    /// <summary>
    /// Localized strings keyed by the pair (Name, LangCode). The helpers in the last region use the
    /// current language code and, for GetMessage and GetErrorMessage, fall back to a local JSON
    /// file when the master row is absent.
    /// </summary>
    public class MasterTextModel : Jalsato.Ville.Model
    {
        #region データベースコネクタ
        private static AnimalDatabaseConnector sConnector = null;
        private static Dictionary<string, Type> sFields = null;
        public static readonly string ROOT_KEY = "Master.Text";
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            sFields = new Dictionary<string, Type>{
{ "Name", typeof(System.String) },
{ "LangCode", typeof(System.String) },
{ "Content", typeof(System.String) }
};
            // The composite key order is Name then LangCode, and both Get overloads build their
            // key arrays in that order.
            sConnector.RegisterModel<MasterTextModel>(ROOT_KEY,
                                                 new string[]{"Name", "LangCode"});
        }
        public override string RootIdentifier { get { return ROOT_KEY; } }
        public override string[] PrimaryIdentifier { get { return new string[]{"Name", "LangCode"}; } }
        public static System.Collections.ICollection Keys { get { return MasterTextModel.sConnector.GetKeys(ROOT_KEY); } }
        public void Clear(bool pNotify) { MasterTextModel.sConnector.Remove(this, pNotify); }
        public static bool TableExists { get { return MasterTextModel.sConnector.TableExists<MasterTextModel>(); } }
        public static void NotifyAll() { MasterTextModel.sConnector.NotifyAll<MasterTextModel>(); }
        public static void Truncate(bool pNotify) { MasterTextModel.sConnector.Truncate<MasterTextModel>(pNotify); }
        protected override DatabaseConnector DBConnector { get { return MasterTextModel.sConnector; } }
        public override System.Collections.Generic.Dictionary<string, Type> Fields{ get {return MasterTextModel.sFields;} }
        public string Name { get { return this.getData<System.String>("Name"); } }
        public string LangCode { get { return this.getData<System.String>("LangCode"); } }
        public string Content { get { return this.getData<System.String>("Content"); } }
        /// <summary>
        /// Explicit-language lookup with no exception handling: a missing pair behaves however the
        /// connector's Get does.
        /// </summary>
        public static MasterTextModel Get(string pName, string pLangCode) { if ( sConnector == null ) return null; return MasterTextModel.sConnector.Get<MasterTextModel>(new object[]{pName,pLangCode}, false); }
        public static int Count { get { return MasterTextModel.sConnector.Count<MasterTextModel>(); } }
        public static bool IsEmpty { get { return MasterTextModel.sConnector.IsEmpty<MasterTextModel>(); } }
        public static IEnumerable<MasterTextModel> Find() { IEnumerable<MasterTextModel> list = MasterTextModel.sConnector.Find<MasterTextModel>(); return list; }
        public static MasterTextModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) { if ( sConnector == null ) return null; return MasterTextModel.sConnector.ElementAt<MasterTextModel>(pIndex, pOrderByAttr, pAscending); }
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) { if ( sConnector == null ) return 0; return MasterTextModel.sConnector.UpdateAll<MasterTextModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue); }
        #endregion
        #region 追加メソッド
        /// <summary>
        /// Looks up the row for the current language. If the connector throws KeyNotFoundException
        /// for a missing pair, it is swallowed and null is returned; other exceptions propagate. It
        /// also returns null when Initializer has not run.
        /// </summary>
        public static MasterTextModel Get(string pName)
        {
	if(sConnector == null) return null;
			var langCode = Jalsato.Ville.LanguageUtil.CurrentCode;
			MasterTextModel data = null;
			try
			{
				data = sConnector.Get<MasterTextModel>(new object[]{pName, langCode}, false);
			}
			catch(KeyNotFoundException)
			{
	}
			return data;
}
		
        
        /// <summary>
        /// Resolves text for the current language. The master row's Content wins whenever the row
        /// exists, even if Content is empty. Otherwise it reads EdenConstants.LOCAL_MASTER_TEXT as
        /// a JSON object of name to language-code to text. If the file text is null or empty, or
        /// either level is null, it returns string.Empty.
        /// </summary>
        public static string GetMessage(string pName) {
			MasterTextModel model = Get(pName);
            if (model == null) {
                var langCode = Jalsato.Ville.LanguageUtil.CurrentCode;
                // The file is read on every fallback call; nothing is cached between calls.
                var message = Jalsato.Ville.FileUtility.ReadText(EdenConstants.LOCAL_MASTER_TEXT);
                if (!string.IsNullOrEmpty(message)) {
                    // The whole file is parsed on every fallback, so repeated misses each repeat
                    // the full read and parse.
                    JsonData data = JsonMapper.ToObject(message);
                    JsonData localData = data[pName];
                    if (localData != null) {
                        // The language is checked separately from the name, so a name present only
                        // in other languages still ends in string.Empty.
                        if (localData[langCode] != null) {
                            return localData[langCode].ToString();
                        }
                    }
                }
                return string.Empty;
            } else {
                return model.Content;
            }
        }

        /// <summary>
        /// マスタからエラーメッセージを取得する
        /// </summary>
        /// <returns>The error message.</returns>
        /// pErrorCode エラーコード
        public static string GetErrorMessage(int pErrorCode) {
            // Uses the swallowing Get, so a missing row or an unset connector both give null here
            // instead of throwing.
            var model = Get("ErrorCode_" + pErrorCode.ToString());
            if (model == null) {
                var langCode = Jalsato.Ville.LanguageUtil.CurrentCode;
                var message = Jalsato.Ville.FileUtility.ReadText(EdenConstants.LOCAL_MASTER_TEXT);
                if (!string.IsNullOrEmpty(message)) {
                    JsonData data = JsonMapper.ToObject(message);
                    JsonData localData = data["ErrorCode_" + pErrorCode.ToString()];
                    if (localData != null) {
                        if (localData[langCode] != null) {
                            // Only this path returns file text; when the file has no entry,
                            // control falls through to the generic master row below.
                            return localData[langCode].ToString();
                        }
                    }
                }
            }
            // Reached only when neither the specific master row nor the JSON entry produced text.
            // The local file is not consulted for the generic key.
            if (model == null) {
                model = Get("ErrorCode_10001");
                if (model == null) {
                    // For example, code 7 with no generic row produces "An error occurred (7)".
                    return "An error occurred (" + pErrorCode + ")";
                }
            }
            // Content of either the specific row or the generic row, whichever was found.
            return model.Content;
        }

        /// <summary>
        /// Chooses a format string by item count; three items look up "Common_3_Items". It then
        /// replaces "#{Item1}" through "#{Item3}" with the items, optionally wrapped in the bracket
        /// texts. For example, with brackets "[" and "]" and the format "#{Item1} and #{Item2}",
        /// the list A, B becomes "[A] and [B]".
        /// </summary>
        public static string GetJoinedItems(List<string> list, bool bracket = true) {
            // A null list gives null. An empty list is not special-cased and looks up
            // "Common_0_Items".
            if (list == null) {
                return null;
            }
            var key = string.Format("Common_{0}_Items", list.Count);
            var fmt = MasterTextModel.GetMessage(key);
            // Without a format text the items are joined with a bare comma and no brackets,
            // whatever the bracket argument. An empty list then yields an empty string.
            if (fmt == null || fmt.Length == 0) {
                return string.Join(",", list.ToArray());
            }
            // GetMessage returns string.Empty rather than null when a key is missing in both
            // sources, so missing bracket texts usually wrap items in nothing.
            var bb = MasterTextModel.GetMessage("Common_bracket_begin");
            var be = MasterTextModel.GetMessage("Common_bracket_end");

            // Each placeholder includes its closing brace, so "#{Item1}" never matches inside
            // "#{Item10}". Replace substitutes every occurrence. Placeholders beyond the list
            // length stay in the text, and items with no placeholder are dropped.
            for (var i = 0; i < list.Count; i++) {
                var arg = list[i];
                if (bracket && bb != null && be != null) {
                    // Item text is inserted as is. If an item itself contains a later placeholder
                    // such as "#{Item2}", a later iteration replaces that too.
                    arg = bb + arg + be;
                }
                fmt = fmt.Replace("#{Item" + (i + 1) + "}", arg);
            }
            return fmt;
        }

        /// <summary>
        /// 手紙系のマスタを取得する
        /// </summary>
        /// <param name="message"></param>
        /// <param name="prefix"></param>
        /// <returns></returns>
        public static string[] GetLetterMessage(string message, string prefix = "WindowLetter") {
            var text = new string[10];
            for (var n = 0; n < 10; n++) {
                text[n] = MasterTextModel.GetMessage(prefix + "_" + message + "_" + (n + 1));
            }
            return text;
        }
        #endregion
    }
    /// <summary>
    /// Tutorial rows keyed by Id, with the same generated forwarding members and no extra logic.
    /// </summary>
    public class MasterTutorialModel : Jalsato.Ville.Model
    {
        #region データベースコネクタ
        private static AnimalDatabaseConnector sConnector = null;
        private static Dictionary<string, Type> sFields = null;
        public static readonly string ROOT_KEY = "Master.Tutorial";
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            sFields = new Dictionary<string, Type>{
{ "Id", typeof(System.Int32) },
{ "Title", typeof(System.String) },
{ "Required", typeof(System.Int32) },
{ "State", typeof(System.Int32) }
};
            // Registered with the single key column Id, matching PrimaryIdentifier and Get.
            sConnector.RegisterModel<MasterTutorialModel>(ROOT_KEY,
                                                 new string[]{"Id"});
        }
        public override string RootIdentifier { get { return ROOT_KEY; } }
        public override string[] PrimaryIdentifier { get { return new string[]{"Id"}; } }
        public static System.Collections.ICollection Keys { get { return MasterTutorialModel.sConnector.GetKeys(ROOT_KEY); } }
        public void Clear(bool pNotify) { MasterTutorialModel.sConnector.Remove(this, pNotify); }
        public static bool TableExists { get { return MasterTutorialModel.sConnector.TableExists<MasterTutorialModel>(); } }
        public static void NotifyAll() { MasterTutorialModel.sConnector.NotifyAll<MasterTutorialModel>(); }
        public static void Truncate(bool pNotify) { MasterTutorialModel.sConnector.Truncate<MasterTutorialModel>(pNotify); }
        protected override DatabaseConnector DBConnector { get { return MasterTutorialModel.sConnector; } }
        public override System.Collections.Generic.Dictionary<string, Type> Fields{ get {return MasterTutorialModel.sFields;} }
        public int Id { get { return this.getData<System.Int32>("Id"); } }
        public static System.Collections.Generic.List<System.Int32> GetAllId() { return MasterTutorialModel.sConnector.GetAll<System.Int32>(typeof(MasterTutorialModel), "Id"); }
        public string Title { get { return this.getData<System.String>("Title"); } }
        public int Required { get { return this.getData<System.Int32>("Required"); } }
        public int State { get { return this.getData<System.Int32>("State"); } }
        /// <summary>
        /// Returns null when the connector is unset; otherwise it looks up the row by {pId}.
        /// </summary>
        public static MasterTutorialModel Get(int pId) { if ( sConnector == null ) return null; return MasterTutorialModel.sConnector.Get<MasterTutorialModel>(new object[]{pId}, false); }
        public static int Count { get { return MasterTutorialModel.sConnector.Count<MasterTutorialModel>(); } }
        public static bool IsEmpty { get { return MasterTutorialModel.sConnector.IsEmpty<MasterTutorialModel>(); } }
        public static IEnumerable<MasterTutorialModel> Find() { IEnumerable<MasterTutorialModel> list = MasterTutorialModel.sConnector.Find<MasterTutorialModel>(); return list; }
        public static MasterTutorialModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) { if ( sConnector == null ) return null; return MasterTutorialModel.sConnector.ElementAt<MasterTutorialModel>(pIndex, pOrderByAttr, pAscending); }
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) { if ( sConnector == null ) return 0; return MasterTutorialModel.sConnector.UpdateAll<MasterTutorialModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue); }
        #endregion
    }
    /// <summary>
    /// Same shape as MasterTextModel, with a separate root key and a simpler lookup that has no
    /// local-file fallback.
    /// </summary>
    public class MasterTutorialTextModel : Jalsato.Ville.Model
    {
        #region データベースコネクタ
        private static AnimalDatabaseConnector sConnector = null;
        private static Dictionary<string, Type> sFields = null;
        public static readonly string ROOT_KEY = "Master.TutorialText";
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            sFields = new Dictionary<string, Type>{
{ "Name", typeof(System.String) },
{ "LangCode", typeof(System.String) },
{ "Content", typeof(System.String) }
};
            // The composite key order is Name then LangCode; the Get overloads build their key
            // arrays in this order.
            sConnector.RegisterModel<MasterTutorialTextModel>(ROOT_KEY,
                                                 new string[]{"Name", "LangCode"});
        }
        public override string RootIdentifier { get { return ROOT_KEY; } }
        public override string[] PrimaryIdentifier { get { return new string[]{"Name", "LangCode"}; } }
        public static System.Collections.ICollection Keys { get { return MasterTutorialTextModel.sConnector.GetKeys(ROOT_KEY); } }
        public void Clear(bool pNotify) { MasterTutorialTextModel.sConnector.Remove(this, pNotify); }
        public static bool TableExists { get { return MasterTutorialTextModel.sConnector.TableExists<MasterTutorialTextModel>(); } }
        public static void NotifyAll() { MasterTutorialTextModel.sConnector.NotifyAll<MasterTutorialTextModel>(); }
        public static void Truncate(bool pNotify) { MasterTutorialTextModel.sConnector.Truncate<MasterTutorialTextModel>(pNotify); }
        protected override DatabaseConnector DBConnector { get { return MasterTutorialTextModel.sConnector; } }
        public override System.Collections.Generic.Dictionary<string, Type> Fields{ get {return MasterTutorialTextModel.sFields;} }
        public string Name { get { return this.getData<System.String>("Name"); } }
        public string LangCode { get { return this.getData<System.String>("LangCode"); } }
        public string Content { get { return this.getData<System.String>("Content"); } }
        public static MasterTutorialTextModel Get(string pName, string pLangCode) { if ( sConnector == null ) return null; return MasterTutorialTextModel.sConnector.Get<MasterTutorialTextModel>(new object[]{pName,pLangCode}, false); }
        public static int Count { get { return MasterTutorialTextModel.sConnector.Count<MasterTutorialTextModel>(); } }
        public static bool IsEmpty { get { return MasterTutorialTextModel.sConnector.IsEmpty<MasterTutorialTextModel>(); } }
        public static IEnumerable<MasterTutorialTextModel> Find() { IEnumerable<MasterTutorialTextModel> list = MasterTutorialTextModel.sConnector.Find<MasterTutorialTextModel>(); return list; }
        public static MasterTutorialTextModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) { if ( sConnector == null ) return null; return MasterTutorialTextModel.sConnector.ElementAt<MasterTutorialTextModel>(pIndex, pOrderByAttr, pAscending); }
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) { if ( sConnector == null ) return 0; return MasterTutorialTextModel.sConnector.UpdateAll<MasterTutorialTextModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue); }
        #endregion
        #region 追加
        /// <summary>
        /// Uses the current language code like MasterTextModel.Get, but without a try/catch, so any
        /// exception the connector raises for a missing pair reaches the caller.
        /// </summary>
        public static MasterTutorialTextModel Get(string pName)
        {
			if(sConnector == null) return null;
			var langCode = Jalsato.Ville.LanguageUtil.CurrentCode;
			return sConnector.Get<MasterTutorialTextModel>(new object[]{pName, langCode}, false);
        }

        /// <summary>
        /// Returns string.Empty only when Get returns null; an exception from Get is not caught
        /// here.
        /// </summary>
        public static string GetMessage(string pName) {
			MasterTutorialTextModel model = Get(pName);
			if (model == null) {
				return string.Empty;
			} else {
				return model.Content;
			}
        }
        #endregion
    }
    /// <summary>
    /// Unlock rows keyed by the pair (TargetType, TargetValue), each carrying a condition type and
    /// value. The enums below give names to the integer codes, which the properties return as raw
    /// ints.
    /// </summary>
    public class MasterUnlockModel : Jalsato.Ville.Model
    {
        #region データベースコネクタ
        private static AnimalDatabaseConnector sConnector = null;
        private static Dictionary<string, Type> sFields = null;
        public static readonly string ROOT_KEY = "Master.Unlock";
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            sFields = new Dictionary<string, Type>{
{ "TargetType", typeof(System.Int32) },
{ "TargetValue", typeof(System.Int32) },
{ "ConditionType", typeof(System.Int32) },
{ "ConditionValue", typeof(System.Int32) }
};
            // Key order TargetType then TargetValue must match PrimaryIdentifier and the argument
            // order of Get.
            sConnector.RegisterModel<MasterUnlockModel>(ROOT_KEY,
                                                 new string[]{"TargetType","TargetValue"});
        }
        public override string RootIdentifier { get { return ROOT_KEY; } }
        public override string[] PrimaryIdentifier { get { return new string[]{"TargetType","TargetValue"}; } }
        public static System.Collections.ICollection Keys { get { return MasterUnlockModel.sConnector.GetKeys(ROOT_KEY); } }
        public void Clear(bool pNotify) { MasterUnlockModel.sConnector.Remove(this, pNotify); }
        public static bool TableExists { get { return MasterUnlockModel.sConnector.TableExists<MasterUnlockModel>(); } }
        public static void NotifyAll() { MasterUnlockModel.sConnector.NotifyAll<MasterUnlockModel>(); }
        public static void Truncate(bool pNotify) { MasterUnlockModel.sConnector.Truncate<MasterUnlockModel>(pNotify); }
        protected override DatabaseConnector DBConnector { get { return MasterUnlockModel.sConnector; } }
        public override System.Collections.Generic.Dictionary<string, Type> Fields{ get {return MasterUnlockModel.sFields;} }
        public int TargetType { get { return this.getData<System.Int32>("TargetType"); } }
        public int TargetValue { get { return this.getData<System.Int32>("TargetValue"); } }
        public int ConditionType { get { return this.getData<System.Int32>("ConditionType"); } }
        public int ConditionValue { get { return this.getData<System.Int32>("ConditionValue"); } }
        /// <summary>
        /// Returns null when the connector is unset; otherwise it looks up by {pTargetType,
        /// pTargetValue} in that order.
        /// </summary>
        public static MasterUnlockModel Get(int pTargetType,int pTargetValue) { if ( sConnector == null ) return null; return MasterUnlockModel.sConnector.Get<MasterUnlockModel>(new object[]{pTargetType,pTargetValue}, false); }
        public static int Count { get { return MasterUnlockModel.sConnector.Count<MasterUnlockModel>(); } }
        public static bool IsEmpty { get { return MasterUnlockModel.sConnector.IsEmpty<MasterUnlockModel>(); } }
        public static IEnumerable<MasterUnlockModel> Find() { IEnumerable<MasterUnlockModel> list = MasterUnlockModel.sConnector.Find<MasterUnlockModel>(); return list; }
        public static MasterUnlockModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true) { if ( sConnector == null ) return null; return MasterUnlockModel.sConnector.ElementAt<MasterUnlockModel>(pIndex, pOrderByAttr, pAscending); }
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null) { if ( sConnector == null ) return 0; return MasterUnlockModel.sConnector.UpdateAll<MasterUnlockModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue); }
        #endregion
        #region 種別
        /// <summary>
        /// Names for integer codes; callers cast the int columns to compare against them.
        /// </summary>
        public enum UnlockType {
            PLANT = 1,
            DECORATION = 2,
            QUEST = 3,
            MINIGAME = 4,
            EXPAND = 5,
            ISLAND = 6,
        }

        public enum UnlockConditionType {
            LEVEL = 1,  // プレイヤーレベル
            QUEST = 2,  // クエスト
            ISLAND = 3,  // アイランド
            TUTORIAL_CLEAR = 4, // チュートリアルフォロー完了
            ANIMAL_COLLECTION = 5, // 動物図鑑の解放数
            PLAY_MINIGAME = 6, // ミニゲームのプレイ
        }
        #endregion
    }
    /// <summary>
    /// Binds every master model to one connector by calling each model's Initializer in turn. Run
    /// it before using any model's static members. Calling it again rebinds every listed model to
    /// the new connector and rebuilds each schema.
    /// </summary>
    public class MastermodelInitializer
    {
        public static void Initialize(AnimalDatabaseConnector pConnector)
        {
            MasterAssetBundleModel.Initializer(pConnector);
            MasterSoundModel.Initializer(pConnector);
            MasterTextModel.Initializer(pConnector);
            MasterUnlockModel.Initializer(pConnector);
            MasterTutorialModel.Initializer(pConnector);
            MasterTutorialTextModel.Initializer(pConnector);
            MasterQuestModel.Initializer(pConnector);
            MasterCollectionModel.Initializer(pConnector);
            MasterIslandModel.Initializer(pConnector);
            MasterObjectTypeModel.Initializer(pConnector);
            MasterPlantModel.Initializer(pConnector);
            MasterPlantGrowthModel.Initializer(pConnector);
            MasterPlantGimmickModel.Initializer(pConnector);
            MasterPlantCollectionModel.Initializer(pConnector);
            MasterAnimalModel.Initializer(pConnector);
            MasterAnimalActionModel.Initializer(pConnector);
            MasterAnimalCollectionModel.Initializer(pConnector);
            MasterAnimalBreedingModel.Initializer(pConnector);
            MasterAnimalMedalModel.Initializer(pConnector);
            MasterAnimalCharmModel.Initializer(pConnector);
            MasterDecorationModel.Initializer(pConnector);
            MasterShopModel.Initializer(pConnector);
            MasterBalanceModel.Initializer(pConnector);
            MasterLogClientModel.Initializer(pConnector);
            MasterMinigameModel.Initializer(pConnector);
            MasterMinigameEventModel.Initializer(pConnector);
            MasterMinigamePlantModel.Initializer(pConnector);
            MasterMinigameIncentiveModel.Initializer(pConnector);
            MasterHuntEventModel.Initializer(pConnector);
            MasterHuntEventAnimalModel.Initializer(pConnector);
            MasterFortuneModel.Initializer(pConnector);
            MasterAnimalBreedingEventModel.Initializer(pConnector);
            MasterConcentrationIncentiveModel.Initializer(pConnector);
            MasterScheduleModel.Initializer(pConnector);
        }
    }
}
