/*
 * Holds a single gacha-shop screen record in a shared AnimalDatabaseConnector. The record has a
 * UIEdenBannerData banner and nine string fields for texts, lists, a button group, play buttons
 * and points. Initializer must be called first: it resets the cached instance, stores the
 * connector, declares the ten field names and types, and registers the table under ROOT_KEY
 * without a key field. Get returns a record cached in sInstance and refreshes it only when nothing
 * is cached or when creation is not requested. Create makes a record through the connector without
 * updating that cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// ショップ_ガチャ
    /// </summary>
    public class PresentationWindowGachaModel : Model
    {
        /// <summary>
        /// Static and shared by all instances. Keys, TableExists, NotifyAll and Truncate
        /// dereference it with no null check, so they throw NullReferenceException before
        /// Initializer runs.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        private static PresentationWindowGachaModel sInstance;
    	
        public static readonly string ROOT_KEY = "Presentation.WindowGacha";

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sInstance = null;
            sConnector = pConnector;

            sFields = new Dictionary<string, Type>();
            // Banner is the only non-string field; every other field here, including GachaList and
            // ItemList, is declared as a single string.
            sFields.Add("Banner", typeof(UIEdenBannerData));
            sFields.Add("Term", typeof(string));
            sFields.Add("Message", typeof(string));
            sFields.Add("BackButton", typeof(string));
            sFields.Add("GachaList", typeof(string));
            sFields.Add("ItemList", typeof(string));
            sFields.Add("BtnGroup", typeof(string));
            sFields.Add("GemPlayBtn", typeof(string));
            sFields.Add("PtPlayBtn", typeof(string));
            sFields.Add("Point", typeof(string));

            // Called after sFields is complete; no PrimaryIdentifier override accompanies this
            // registration.
            sConnector.RegisterModel<PresentationWindowGachaModel>(ROOT_KEY, new string[1]);
        }

        public override string RootIdentifier
        {
            get { return ROOT_KEY; }
        }

        public static ICollection Keys
        {
            get { return sConnector.GetKeys(ROOT_KEY); }
        }

        public void Clear(bool pNotify)
        {
            // Removes the record but does not clear sInstance, so a later Get() may return this
            // removed object.
            sConnector.Remove(this, pNotify);
        }

        public static bool TableExists
        {
            get { return sConnector.TableExists<PresentationWindowGachaModel>(); }
        }
        
        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationWindowGachaModel>();
        }
        
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationWindowGachaModel>(pNotify);
        }

        protected override DatabaseConnector DBConnector
        {
            get { return sConnector; }
        }

        public override Dictionary<string, Type> Fields
        {
            get { return sFields; }
        }
    	
        /// <summary>
        /// （枠外）バナー
        /// </summary>
        public UIEdenBannerData Banner
        {
            // Reads with the UIEdenBannerData type argument, the type declared for "Banner" in
            // Initializer.
            get { return getData<UIEdenBannerData>("Banner"); }
            set { setData("Banner", value); }
        }
        	
        /// <summary>
        /// 「１週間ほどで～」
        /// </summary>
        public string Term
        {
            get { return getData<string>("Term"); }
            set { setData("Term", value); }
        }
        	
        /// <summary>
        /// 抽選種類テキスト
        /// </summary>
        public string Message
        {
            get { return getData<string>("Message"); }
            set { setData("Message", value); }
        }
        	
        /// <summary>
        /// ピントバック
        /// </summary>
        public string BackButton
        {
            get { return getData<string>("BackButton"); }
            set { setData("BackButton", value); }
        }
        	
        /// <summary>
        /// ガチャリスト
        /// </summary>
        public string GachaList
        {
            // Stored as a single string value rather than a collection, as declared in
            // Initializer.
            get { return getData<string>("GachaList"); }
            set { setData("GachaList", value); }
        }
        	
        /// <summary>
        /// ガチャアイテムリスト
        /// </summary>
        public string ItemList
        {
            get { return getData<string>("ItemList"); }
            set { setData("ItemList", value); }
        }
        	
        /// <summary>
        /// グループ
        /// </summary>
        public string BtnGroup
        {
            get { return getData<string>("BtnGroup"); }
            set { setData("BtnGroup", value); }
        }
        	
        /// <summary>
        /// ジェムガチャボタン
        /// </summary>
        public string GemPlayBtn
        {
            get { return getData<string>("GemPlayBtn"); }
            set { setData("GemPlayBtn", value); }
        }
        	
        /// <summary>
        /// プラチナガチャボタン
        /// </summary>
        public string PtPlayBtn
        {
            get { return getData<string>("PtPlayBtn"); }
            set { setData("PtPlayBtn", value); }
        }
        	
        /// <summary>
        /// ポイントテキスト
        /// </summary>
        public string Point
        {
            get { return getData<string>("Point"); }
            set { setData("Point", value); }
        }
               
        public static PresentationWindowGachaModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null) {
                if (sInstance == null || !pCreateIfNotExisting) {
                    // With sInstance null, the first Get() fetches and caches, and later Get()
                    // calls return that same object. Get(false) always re-fetches and overwrites
                    // sInstance, so a null result there makes the next Get() fetch again. With no
                    // connector this returns null, since sInstance is only assigned while one is
                    // set.
                    sInstance = sConnector.Get<PresentationWindowGachaModel>(pCreateIfNotExisting);
                }
            }
            return sInstance;
        }

        public static PresentationWindowGachaModel Create()
        {
            if (sConnector == null) {
                return null;
            }
            // sInstance is not updated here, so Get() keeps returning whatever it cached before
            // this call.
            return sConnector.Create<PresentationWindowGachaModel>();
        }
	}
}
