using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// Single-row presentation table behind the minigame menu window. All storage goes through the
    /// static connector, so Initializer must have run before any other member is used.
    /// </summary>
    public class PresentationWindowMenuMinigameModel : Model
    {
        /// <summary>
        /// Written into StageTypeButton as text through Enum.GetName, so renaming a member changes
        /// the stored value that readers compare against.
        /// </summary>
        public enum StageTypeButtonDisplayType
        {
            REGULAR,
            SPECIAL,
            NONE
        }

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        private static PresentationWindowMenuMinigameModel sInstance;

        public static readonly string ROOT_KEY = "Presentation.WindowMenuMinigame";

        /// <summary>
        /// Call this before any other member. It drops the cached instance so that the next Get
        /// fetches from the new connector instead of returning a row obtained through the previous
        /// one.
        /// </summary>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sInstance = null;
            sConnector = pConnector;
            // Each key must equal the column name a property below passes to getData or setData,
            // with the same type. A key or type mismatch here puts the map and the accessors out
            // of step.
            sFields = new Dictionary<string, Type> 
            {
{"ClientThumbnail", typeof(UIAnimalData)},
{"PlantThumbnail2", typeof(UIPlantData)},
{"StageName", typeof(string)},
{"Grade", typeof(string)},
{"HighScore", typeof(string)},
{"UnlockStageIcon", typeof(string)},
{"Reward", typeof(string)},
{"HeartTimerMinute", typeof(DigitNum)},
{"HeartTimerSecond", typeof(DigitNum)},
{"HeartIcon", typeof(string)},
{"SpecialButton", typeof(string)},
{"RegularButton", typeof(string)},
{"StageTypeButton", typeof(string)},

            };
            // The key list holds a single null entry, so the table is registered with one unnamed
            // key.
            sConnector.RegisterModel<PresentationWindowMenuMinigameModel>(ROOT_KEY, new string[] { null });
        }

        public override String RootIdentifier { 
            get { return ROOT_KEY; }
        }


        // Get all keys
        public static ICollection Keys
        {
            // Throws NullReferenceException when Initializer has not run. The same holds for
            // Clear, TableExists, NotifyAll and Truncate.
            get { return sConnector.GetKeys(ROOT_KEY);}
        }

        /// <summary>
        /// Removes this row through the connector. The cached instance is not reset, so Get(true)
        /// keeps returning the same object until Initializer runs or Get(false) is called.
        /// </summary>
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }

        // @brief		判定PresentationWindowMenuMinigameModel表是否存在
        // @param		无
        // @details	    判定PresentationWindowMenuMinigameModel表是否存在
        // @return		判定PresentationWindowMenuMinigameModel表是否存在
        public static Boolean TableExists
        {
            get { return sConnector.TableExists<PresentationWindowMenuMinigameModel>();  }
        }
        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationWindowMenuMinigameModel>();
        }
// @brief		截断PresentationWindowMenuMinigameModel表中所有数据
// @param		无
// @details	    截断PresentationWindowMenuMinigameModel表中所有数据
// @return		无
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationWindowMenuMinigameModel>(pNotify);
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
        /// Null is a valid value. Init stores null here, and it stays null until a stage is
        /// selected.
        /// </summary>
        public UIAnimalData ClientThumbnail
        { 
            // @brief ClientThumbnail取值方法
            // @desc  ClientThumbnail的取值方法，返回表中ColumnName = ClientThumbnail的值
            // @rtype	UIAnimalData
            get { return getData<UIAnimalData>("ClientThumbnail"); }
            // @brief ClientThumbnail设置方法
            // @desc  ClientThumbnail的设置方法，将表中ColumnName = ClientThumbnail的值设置为value
            // @param value 需要设置的值 
            // @rtype	UIAnimalData
            set { setData("ClientThumbnail", value); }
        }
        public UIPlantData PlantThumbnail2
        { 
            // @brief PlantThumbnail2取值方法
            // @desc  PlantThumbnail2的取值方法，返回表中ColumnName = PlantThumbnail2的值
            // @rtype	UIPlantData
            get { return getData<UIPlantData>("PlantThumbnail2"); }
            // @brief PlantThumbnail2设置方法
            // @desc  PlantThumbnail2的设置方法，将表中ColumnName = PlantThumbnail2的值设置为value
            // @param value 需要设置的值 
            // @rtype	UIPlantData
            set { setData("PlantThumbnail2", value); }
        }
        public String StageName
        { 
            // @brief StageName取值方法
            // @desc  StageName的取值方法，返回表中ColumnName = StageName的值
            // @rtype	String
            get { return getData<String>("StageName"); }
            // @brief StageName设置方法
            // @desc  StageName的设置方法，将表中ColumnName = StageName的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("StageName", value); }
        }
        public String Grade
        { 
            // @brief Grade取值方法
            // @desc  Grade的取值方法，返回表中ColumnName = Grade的值
            // @rtype	String
            get { return getData<String>("Grade"); }
            // @brief Grade设置方法
            // @desc  Grade的设置方法，将表中ColumnName = Grade的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("Grade", value); }
        }
        public String HighScore
        { 
            // @brief HighScore取值方法
            // @desc  HighScore的取值方法，返回表中ColumnName = HighScore的值
            // @rtype	String
            get { return getData<String>("HighScore"); }
            // @brief HighScore设置方法
            // @desc  HighScore的设置方法，将表中ColumnName = HighScore的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("HighScore", value); }
        }
        public String UnlockStageIcon
        { 
            // @brief UnlockStageIcon取值方法
            // @desc  UnlockStageIcon的取值方法，返回表中ColumnName = UnlockStageIcon的值
            // @rtype	String
            get { return getData<String>("UnlockStageIcon"); }
            // @brief UnlockStageIcon设置方法
            // @desc  UnlockStageIcon的设置方法，将表中ColumnName = UnlockStageIcon的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("UnlockStageIcon", value); }
        }
        public String Reward
        { 
            // @brief Reward取值方法
            // @desc  Reward的取值方法，返回表中ColumnName = Reward的值
            // @rtype	String
            get { return getData<String>("Reward"); }
            // @brief Reward设置方法
            // @desc  Reward的设置方法，将表中ColumnName = Reward的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("Reward", value); }
        }
        /// <summary>
        /// Two-digit, zero-padded minutes of the remaining heart recovery time. Whole hours are
        /// dropped before this value is built.
        /// </summary>
        public DigitNum HeartTimerMinute
        { 
            // @brief HeartTimerMinute取值方法
            // @desc  HeartTimerMinute的取值方法，返回表中ColumnName = HeartTimerMinute的值
            // @rtype	DigitNum
            get { return getData<DigitNum>("HeartTimerMinute"); }
            // @brief HeartTimerMinute设置方法
            // @desc  HeartTimerMinute的设置方法，将表中ColumnName = HeartTimerMinute的值设置为value
            // @param value 需要设置的值 
            // @rtype	DigitNum
            set { setData("HeartTimerMinute", value); }
        }
        public DigitNum HeartTimerSecond
        { 
            // @brief HeartTimerSecond取值方法
            // @desc  HeartTimerSecond的取值方法，返回表中ColumnName = HeartTimerSecond的值
            // @rtype	DigitNum
            get { return getData<DigitNum>("HeartTimerSecond"); }
            // @brief HeartTimerSecond设置方法
            // @desc  HeartTimerSecond的设置方法，将表中ColumnName = HeartTimerSecond的值设置为value
            // @param value 需要设置的值 
            // @rtype	DigitNum
            set { setData("HeartTimerSecond", value); }
        }
        public String HeartIcon
        { 
            // @brief HeartIcon取值方法
            // @desc  HeartIcon的取值方法，返回表中ColumnName = HeartIcon的值
            // @rtype	String
            get { return getData<String>("HeartIcon"); }
            // @brief HeartIcon设置方法
            // @desc  HeartIcon的设置方法，将表中ColumnName = HeartIcon的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("HeartIcon", value); }
        }
        public String SpecialButton
        { 
            // @brief SpecialButton取值方法
            // @desc  SpecialButton的取值方法，返回表中ColumnName = SpecialButton的值
            // @rtype	String
            get { return getData<String>("SpecialButton"); }
            // @brief SpecialButton设置方法
            // @desc  SpecialButton的设置方法，将表中ColumnName = SpecialButton的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("SpecialButton", value); }
        }
        public String RegularButton
        { 
            // @brief RegularButton取值方法
            // @desc  RegularButton的取值方法，返回表中ColumnName = RegularButton的值
            // @rtype	String
            get { return getData<String>("RegularButton"); }
            // @brief RegularButton设置方法
            // @desc  RegularButton的设置方法，将表中ColumnName = RegularButton的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("RegularButton", value); }
        }
        public String StageTypeButton
        { 
            // @brief StageTypeButton取值方法
            // @desc  StageTypeButton的取值方法，返回表中ColumnName = StageTypeButton的值
            // @rtype	String
            get { return getData<String>("StageTypeButton"); }
            // @brief StageTypeButton设置方法
            // @desc  StageTypeButton的设置方法，将表中ColumnName = StageTypeButton的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("StageTypeButton", value); }
        }
        /// <summary>
        /// When pCreateIfNotExisting is true and an instance is cached, the connector is not
        /// consulted. When it is false, the connector is always queried and its result replaces the
        /// cache, and that result may be null. Without a connector, the cache is cleared and null
        /// is returned.
        /// </summary>
        public static PresentationWindowMenuMinigameModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null)
            {
                if (sInstance == null || pCreateIfNotExisting == false)
                {
                    sInstance = sConnector.Get<PresentationWindowMenuMinigameModel>(pCreateIfNotExisting);
                }
            }
            else
            {
                sInstance = null;
            }

            return sInstance;
        }

        /// <summary>
        /// Returns null when no connector is set. The created row is not placed in the cache, so
        /// Get(true) may still return an earlier instance.
        /// </summary>
        public static PresentationWindowMenuMinigameModel Create()
        {
            if (sConnector == null)
            {
                return null;
            }
           return sConnector.Create<PresentationWindowMenuMinigameModel>();
        }
    }
}
