/*
 * Holds one detail record for a plant page in a shared AnimalDatabaseConnector. Its thirty named
 * fields cover three numbered animal slots, the plant's texts and thumbnail, counters, rarity
 * values and island data. Initializer resets the cached instance, stores the connector, builds the
 * field-name-to-type map and registers the table under ROOT_KEY with a one-element key array whose
 * entry is null, where list models pass "Id". Get caches the record it obtains in a static field
 * so repeated calls reuse it, while Create goes to the connector each time. All properties read
 * and write by field name through getData and setData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// 博物図鑑_植物詳細
    /// </summary>
    public class PresentationWindowBookPlantModel : Model
    {
        /// <summary>
        /// Set only by Initializer. Get and Create check it for null, but Keys, TableExists,
        /// NotifyAll and Truncate use it directly and throw NullReferenceException before
        /// Initializer has run.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        /// <summary>
        /// Cache filled by Get and cleared by Initializer, so that a newly supplied connector is
        /// not paired with a record obtained from an earlier one.
        /// </summary>
        private static PresentationWindowBookPlantModel sInstance;
    	
        public static readonly string ROOT_KEY = "Presentation.WindowBookPlant";

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sInstance = null;
            sConnector = pConnector;

            sFields = new Dictionary<string, Type>();
            // The AnimalStamp, AnimalStampMask and AnimalThumbnail groups are each numbered 1 to 3
            // and match the properties of the same names. Adding a fourth slot needs entries here
            // and matching properties below.
            sFields.Add("AnimalStamp1", typeof(string));
            sFields.Add("AnimalStamp2", typeof(string));
            sFields.Add("AnimalStamp3", typeof(string));
            sFields.Add("AnimalStampMask1", typeof(string));
            sFields.Add("AnimalStampMask2", typeof(string));
            sFields.Add("AnimalStampMask3", typeof(string));
            sFields.Add("AnimalThumbnail1", typeof(UIAnimalData));
            sFields.Add("AnimalThumbnail2", typeof(UIAnimalData));
            sFields.Add("AnimalThumbnail3", typeof(UIAnimalData));
            sFields.Add("DetailStamp", typeof(string));
            sFields.Add("DetailThumbnail", typeof(UIPlantData));
            sFields.Add("Detail", typeof(string));
            // Exp, Found, MasterGoal, MasterProgress, Reward and IslandMasterId are declared as
            // int. Time is declared as string and Total as DigitNum.
            sFields.Add("Exp", typeof(int));
            sFields.Add("Found", typeof(int));
            sFields.Add("MasterGoal", typeof(int));
            sFields.Add("MasterProgress", typeof(int));
            sFields.Add("Name2", typeof(string));
            sFields.Add("Name", typeof(string));
            sFields.Add("Rarity1", typeof(int));
            sFields.Add("Rarity2", typeof(int));
            sFields.Add("Rarity3", typeof(int));
            // Rarity1 to Rarity3 are ints while RarityStar1 to RarityStar3 are bools. The two
            // groups are separate fields, and neither is computed from the other here.
            sFields.Add("RarityStar1", typeof(bool));
            sFields.Add("RarityStar2", typeof(bool));
            sFields.Add("RarityStar3", typeof(bool));
            sFields.Add("Reward", typeof(int));
            sFields.Add("Time", typeof(string));
            sFields.Add("Total", typeof(DigitNum));
            sFields.Add("IslandName", typeof(string));
            sFields.Add("IslandMasterId", typeof(int));
            sFields.Add("DigitNumOrQuestion", typeof(string));

            // This model does not override PrimaryIdentifier, and its Get and Create take no key,
            // in line with the key-less registration.
            sConnector.RegisterModel<PresentationWindowBookPlantModel>(ROOT_KEY, new string[1]);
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
            // Removes this record through the connector but leaves sInstance as is. Get() with the
            // default argument can therefore still return the removed object until Initializer or
            // Get(false) replaces it.
            sConnector.Remove(this, pNotify);
        }

        public static bool TableExists
        {
            get { return sConnector.TableExists<PresentationWindowBookPlantModel>(); }
        }
        
        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationWindowBookPlantModel>();
        }
        
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationWindowBookPlantModel>(pNotify);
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
        /// 刻印選択1
        /// </summary>
        public string AnimalStamp1
        {
            // Each AnimalStamp, AnimalStampMask and AnimalThumbnail property uses the field name
            // with its own digit. For example, slot 2 reads "AnimalStamp2", "AnimalStampMask2" and
            // "AnimalThumbnail2".
            get { return getData<string>("AnimalStamp1"); }
            set { setData("AnimalStamp1", value); }
        }
        	
        /// <summary>
        /// 刻印選択2
        /// </summary>
        public string AnimalStamp2
        {
            get { return getData<string>("AnimalStamp2"); }
            set { setData("AnimalStamp2", value); }
        }
        	
        /// <summary>
        /// 刻印選択3
        /// </summary>
        public string AnimalStamp3
        {
            get { return getData<string>("AnimalStamp3"); }
            set { setData("AnimalStamp3", value); }
        }
        	
        /// <summary>
        /// 刻印ハテナ_1
        /// </summary>
        public string AnimalStampMask1
        {
            get { return getData<string>("AnimalStampMask1"); }
            set { setData("AnimalStampMask1", value); }
        }
        	
        /// <summary>
        /// 刻印ハテナ_2
        /// </summary>
        public string AnimalStampMask2
        {
            get { return getData<string>("AnimalStampMask2"); }
            set { setData("AnimalStampMask2", value); }
        }
        	
        /// <summary>
        /// 刻印ハテナ_3
        /// </summary>
        public string AnimalStampMask3
        {
            get { return getData<string>("AnimalStampMask3"); }
            set { setData("AnimalStampMask3", value); }
        }
        	
        /// <summary>
        /// 刻印サムネイル1
        /// </summary>
        public UIAnimalData AnimalThumbnail1
        {
            // Typed as UIAnimalData, unlike DetailThumbnail, which uses UIPlantData. The type
            // argument here is the type registered in sFields for this name.
            get { return getData<UIAnimalData>("AnimalThumbnail1"); }
            set { setData("AnimalThumbnail1", value); }
        }
        	
        /// <summary>
        /// 刻印サムネイル2
        /// </summary>
        public UIAnimalData AnimalThumbnail2
        {
            get { return getData<UIAnimalData>("AnimalThumbnail2"); }
            set { setData("AnimalThumbnail2", value); }
        }
        	
        /// <summary>
        /// 刻印サムネイル3
        /// </summary>
        public UIAnimalData AnimalThumbnail3
        {
            get { return getData<UIAnimalData>("AnimalThumbnail3"); }
            set { setData("AnimalThumbnail3", value); }
        }
        	
        /// <summary>
        /// 植物詳細刻印_外枠
        /// </summary>
        public string DetailStamp
        {
            get { return getData<string>("DetailStamp"); }
            set { setData("DetailStamp", value); }
        }
        	
        /// <summary>
        /// アニマルリスト詳細サムネイル
        /// </summary>
        public UIPlantData DetailThumbnail
        {
            get { return getData<UIPlantData>("DetailThumbnail"); }
            set { setData("DetailThumbnail", value); }
        }
        	
        /// <summary>
        /// 科学データ
        /// </summary>
        public string Detail
        {
            get { return getData<string>("Detail"); }
            set { setData("Detail", value); }
        }
        	
        /// <summary>
        /// 図鑑登録で入る経験値
        /// </summary>
        public int Exp
        {
            // Stored as a plain int. No range check is made here, so any value, including zero or
            // a negative number, goes to setData unchanged.
            get { return getData<int>("Exp"); }
            set { setData("Exp", value); }
        }
        	
        /// <summary>
        /// 発見数
        /// </summary>
        public int Found
        {
            get { return getData<int>("Found"); }
            set { setData("Found", value); }
        }
        	
        /// <summary>
        /// マックスリーナのミッションゴール
        /// </summary>
        public int MasterGoal
        {
            // MasterGoal and MasterProgress are stored independently; nothing in this class keeps
            // one in relation to the other.
            get { return getData<int>("MasterGoal"); }
            set { setData("MasterGoal", value); }
        }
        	
        /// <summary>
        /// マックスリーナのミッション発見済み数
        /// </summary>
        public int MasterProgress
        {
            get { return getData<int>("MasterProgress"); }
            set { setData("MasterProgress", value); }
        }
        	
        /// <summary>
        /// 植物名前(カタカナ)
        /// </summary>
        public string Name2
        {
            // Name2 and Name are separate string fields, and neither is derived from the other.
            get { return getData<string>("Name2"); }
            set { setData("Name2", value); }
        }
        	
        /// <summary>
        /// 植物名前
        /// </summary>
        public string Name
        {
            get { return getData<string>("Name"); }
            set { setData("Name", value); }
        }
        	
        /// <summary>
        /// ★1（枠外）
        /// </summary>
        public int Rarity1
        {
            get { return getData<int>("Rarity1"); }
            set { setData("Rarity1", value); }
        }
        	
        /// <summary>
        /// ★2（枠外）
        /// </summary>
        public int Rarity2
        {
            get { return getData<int>("Rarity2"); }
            set { setData("Rarity2", value); }
        }
        	
        /// <summary>
        /// ★3（枠外）
        /// </summary>
        public int Rarity3
        {
            get { return getData<int>("Rarity3"); }
            set { setData("Rarity3", value); }
        }
        	
        /// <summary>
        /// ★1（枠内）
        /// </summary>
        public bool RarityStar1
        {
            get { return getData<bool>("RarityStar1"); }
            set { setData("RarityStar1", value); }
        }
        	
        /// <summary>
        /// ★2（枠内）
        /// </summary>
        public bool RarityStar2
        {
            get { return getData<bool>("RarityStar2"); }
            set { setData("RarityStar2", value); }
        }
        	
        /// <summary>
        /// ★3（枠内）
        /// </summary>
        public bool RarityStar3
        {
            get { return getData<bool>("RarityStar3"); }
            set { setData("RarityStar3", value); }
        }
        	
        /// <summary>
        /// 図鑑登録の報酬のgem
        /// </summary>
        public int Reward
        {
            get { return getData<int>("Reward"); }
            set { setData("Reward", value); }
        }
        	
        /// <summary>
        /// 登録日
        /// </summary>
        public string Time
        {
            // Held as a string, so any formatting of the value happens before it is assigned.
            get { return getData<string>("Time"); }
            set { setData("Time", value); }
        }
        	
        /// <summary>
        /// 種類数
        /// </summary>
        public DigitNum Total
        {
            // Uses DigitNum rather than int, the same type the follow list model uses for Level
            // and Rarity.
            get { return getData<DigitNum>("Total"); }
            set { setData("Total", value); }
        }
        	
        /// <summary>
        /// アイランド名
        /// </summary>
        public string IslandName
        {
            get { return getData<string>("IslandName"); }
            set { setData("IslandName", value); }
        }
        	
        /// <summary>
        /// アイランドマスターId
        /// </summary>
        public int IslandMasterId
        {
            get { return getData<int>("IslandMasterId"); }
            set { setData("IslandMasterId", value); }
        }
        	
        /// <summary>
        /// ★枠文字: 出現数(1～3)orハテナ
        /// </summary>
        public string DigitNumOrQuestion
        {
            get { return getData<string>("DigitNumOrQuestion"); }
            set { setData("DigitNumOrQuestion", value); }
        }
               
        public static PresentationWindowBookPlantModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null) {
                if (sInstance == null || !pCreateIfNotExisting) {
                    // The first Get() finds sInstance null and fetches; a second Get() returns the
                    // cached object without calling the connector. Get(false) always re-queries
                    // and overwrites the cache, so a null result there makes the next Get() fetch
                    // again. With no connector this returns null, because sInstance is only
                    // assigned while a connector is present and Initializer clears it.
                    sInstance = sConnector.Get<PresentationWindowBookPlantModel>(pCreateIfNotExisting);
                }
            }
            return sInstance;
        }

        public static PresentationWindowBookPlantModel Create()
        {
            if (sConnector == null) {
                return null;
            }
            // Does not read or update sInstance, so a later Get() may still return the record
            // cached before this call.
            return sConnector.Create<PresentationWindowBookPlantModel>();
        }
	}
}
