using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// Table-backed presentation model for the minigame list window, with one record per Id. Values
    /// are stored by column name through getData and setData.
    /// </summary>
    public class PresentationWindowMenuMinigameListModel : Model
    {
        /// <summary>
        /// This file does not convert these enums. The Grade and UnlockStageIcon columns are stored
        /// as strings.
        /// </summary>
        public enum UnlockStageIconEnumType
        {
            AREA,
            ISLAND,
            CHARM,
            NONE
        }

        public enum GradeType
        {
            S,
            A,
            B,
            NONE
        }

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;

        public static readonly string ROOT_KEY = "Presentation.WindowMenuMinigameList";
        /// <summary>
        /// Must run before any other static member. Keys, TableExists, NotifyAll, Truncate, Count,
        /// IsEmpty, Find and the GetAll methods use sConnector without a null check.
        /// </summary>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            // Each key must match the column name a property passes to getData or setData, with
            // the property's type. For example, HeartRequired is DigitNum here and in its
            // property.
            sFields = new Dictionary<string, Type> 
            {
{"Id", typeof(int)},
{"MinigameMasterId", typeof(int)},
{"StageName", typeof(string)},
{"Reward", typeof(string)},
{"UnlockLevel", typeof(string)},
{"Grade", typeof(string)},
{"Locked", typeof(bool)},
{"UnlockStageIcon", typeof(string)},
{"ThumbnailAnimal", typeof(UIAnimalData)},
{"PlantThumbnail", typeof(UIPlantData)},
{"NewIcon", typeof(bool)},
{"HeartRequiredIcon", typeof(bool)},
{"HeartRequired", typeof(DigitNum)},

            };
            // Registers "Id" as the key column. This matches PrimaryIdentifier and the
            // single-element key array that Get and Create pass.
            sConnector.RegisterModel<PresentationWindowMenuMinigameListModel>(ROOT_KEY, "Id");
        }

        public override String RootIdentifier { 
            get { return ROOT_KEY; }
        }

        public override string[] PrimaryIdentifier
        { 
            // A new array is built on every read, so a caller changing it does not affect later
            // reads.
            get { return new string[]{"Id"}; }
        }

        // Get all keys
        public static ICollection Keys
        {
            get { return sConnector.GetKeys(ROOT_KEY);}
        }

        public void Clear(bool pNotify)
        {
            // Removes this record through the connector and passes pNotify straight through.
            sConnector.Remove(this, pNotify);
        }

        // @brief		判定PresentationWindowMenuMinigameListModel表是否存在
        // @param		无
        // @details	    判定PresentationWindowMenuMinigameListModel表是否存在
        // @return		判定PresentationWindowMenuMinigameListModel表是否存在
        public static Boolean TableExists
        {
            get { return sConnector.TableExists<PresentationWindowMenuMinigameListModel>();  }
        }
        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationWindowMenuMinigameListModel>();
        }
// @brief		截断PresentationWindowMenuMinigameListModel表中所有数据
// @param		无
// @details	    截断PresentationWindowMenuMinigameListModel表中所有数据
// @return		无
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationWindowMenuMinigameListModel>(pNotify);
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
        /// Key column. Get and Create look records up by this value alone.
        /// </summary>
        public Int32 Id
        { 
            // @brief Id取值方法
            // @desc  Id的取值方法，返回表中ColumnName = Id的值
            // @rtype	Int32
            get { return getData<Int32>("Id"); }
            // @brief Id设置方法
            // @desc  Id的设置方法，将表中ColumnName = Id的值设置为value
            // @param value 需要设置的值 
            // @rtype	Int32
            set { setData("Id", value); }
        }
        /// <summary>
        /// Reads this column across every record in the table.
        /// </summary>
        public static List<Int32> GetAllId()
        {
            return sConnector.GetAll<Int32>(typeof(PresentationWindowMenuMinigameListModel), "Id");
        }
        public Int32 MinigameMasterId
        { 
            // @brief MinigameMasterId取值方法
            // @desc  MinigameMasterId的取值方法，返回表中ColumnName = MinigameMasterId的值
            // @rtype	Int32
            get { return getData<Int32>("MinigameMasterId"); }
            // @brief MinigameMasterId设置方法
            // @desc  MinigameMasterId的设置方法，将表中ColumnName = MinigameMasterId的值设置为value
            // @param value 需要设置的值 
            // @rtype	Int32
            set { setData("MinigameMasterId", value); }
        }
        public static List<Int32> GetAllMinigameMasterId()
        {
            return sConnector.GetAll<Int32>(typeof(PresentationWindowMenuMinigameListModel), "MinigameMasterId");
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
        public String UnlockLevel
        { 
            // @brief UnlockLevel取值方法
            // @desc  UnlockLevel的取值方法，返回表中ColumnName = UnlockLevel的值
            // @rtype	String
            get { return getData<String>("UnlockLevel"); }
            // @brief UnlockLevel设置方法
            // @desc  UnlockLevel的设置方法，将表中ColumnName = UnlockLevel的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("UnlockLevel", value); }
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
        public Boolean Locked
        { 
            // @brief Locked取值方法
            // @desc  Locked的取值方法，返回表中ColumnName = Locked的值
            // @rtype	Boolean
            get { return getData<Boolean>("Locked"); }
            // @brief Locked设置方法
            // @desc  Locked的设置方法，将表中ColumnName = Locked的值设置为value
            // @param value 需要设置的值 
            // @rtype	Boolean
            set { setData("Locked", value); }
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
        public UIAnimalData ThumbnailAnimal
        { 
            // @brief ThumbnailAnimal取值方法
            // @desc  ThumbnailAnimal的取值方法，返回表中ColumnName = ThumbnailAnimal的值
            // @rtype	UIAnimalData
            get { return getData<UIAnimalData>("ThumbnailAnimal"); }
            // @brief ThumbnailAnimal设置方法
            // @desc  ThumbnailAnimal的设置方法，将表中ColumnName = ThumbnailAnimal的值设置为value
            // @param value 需要设置的值 
            // @rtype	UIAnimalData
            set { setData("ThumbnailAnimal", value); }
        }
        public UIPlantData PlantThumbnail
        { 
            // @brief PlantThumbnail取值方法
            // @desc  PlantThumbnail的取值方法，返回表中ColumnName = PlantThumbnail的值
            // @rtype	UIPlantData
            get { return getData<UIPlantData>("PlantThumbnail"); }
            // @brief PlantThumbnail设置方法
            // @desc  PlantThumbnail的设置方法，将表中ColumnName = PlantThumbnail的值设置为value
            // @param value 需要设置的值 
            // @rtype	UIPlantData
            set { setData("PlantThumbnail", value); }
        }
        public Boolean NewIcon
        { 
            // @brief NewIcon取值方法
            // @desc  NewIcon的取值方法，返回表中ColumnName = NewIcon的值
            // @rtype	Boolean
            get { return getData<Boolean>("NewIcon"); }
            // @brief NewIcon设置方法
            // @desc  NewIcon的设置方法，将表中ColumnName = NewIcon的值设置为value
            // @param value 需要设置的值 
            // @rtype	Boolean
            set { setData("NewIcon", value); }
        }
        public Boolean HeartRequiredIcon
        { 
            // @brief HeartRequiredIcon取值方法
            // @desc  HeartRequiredIcon的取值方法，返回表中ColumnName = HeartRequiredIcon的值
            // @rtype	Boolean
            get { return getData<Boolean>("HeartRequiredIcon"); }
            // @brief HeartRequiredIcon设置方法
            // @desc  HeartRequiredIcon的设置方法，将表中ColumnName = HeartRequiredIcon的值设置为value
            // @param value 需要设置的值 
            // @rtype	Boolean
            set { setData("HeartRequiredIcon", value); }
        }
        /// <summary>
        /// Stored as DigitNum rather than a plain number, matching its sFields entry.
        /// </summary>
        public DigitNum HeartRequired
        { 
            // @brief HeartRequired取值方法
            // @desc  HeartRequired的取值方法，返回表中ColumnName = HeartRequired的值
            // @rtype	DigitNum
            get { return getData<DigitNum>("HeartRequired"); }
            // @brief HeartRequired设置方法
            // @desc  HeartRequired的设置方法，将表中ColumnName = HeartRequired的值设置为value
            // @param value 需要设置的值 
            // @rtype	DigitNum
            set { setData("HeartRequired", value); }
        }
        // @brief		根据主键查询
        // @param		Id Id
        // @details	    通过表的主键完成查询
        // @return		返回匹配主键的Model
        public static PresentationWindowMenuMinigameListModel Get(Int32 pId, Boolean pCreateIfNotExisting = true)
        {
            // Returns null until Initializer has set the connector. pCreateIfNotExisting defaults
            // to true and is handed to the connector unchanged.
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Get<PresentationWindowMenuMinigameListModel>(new object[] { pId }, pCreateIfNotExisting);        
        }
        // @brief		创建一个例
        // @param		Id Id
        // @details	    通过表的主键创建一个Model实例
        // @return		返回创建的一个Model实例
        public static PresentationWindowMenuMinigameListModel Create(Int32 pId)
        {
            // Returns null until Initializer has set the connector.
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<PresentationWindowMenuMinigameListModel>(new object[] { pId });
        }

        // @brief		获取PresentationWindowMenuMinigameListModel表中数据数量
        // @param		无
        // @details	    获取PresentationWindowMenuMinigameListModel表中数据数量
        // @return		返回获取PresentationWindowMenuMinigameListModel表中数据数量
        public static int Count
        {
            get { return sConnector.Count<PresentationWindowMenuMinigameListModel>();  }
        }

        // @brief		判断PresentationWindowMenuMinigameListModel表是否为空
        // @param		无
        // @details	    判断PresentationWindowMenuMinigameListModel表是否为空
        // @return		返回PresentationWindowMenuMinigameListModel表数据是否为空
        public static bool IsEmpty
        {
            get { return sConnector.IsEmpty<PresentationWindowMenuMinigameListModel>();  }
        }

        public static IEnumerable<PresentationWindowMenuMinigameListModel> Find()
        {
            var noName0 = sConnector.Find<PresentationWindowMenuMinigameListModel>();
            return noName0;
        }

        // @brief		根据索引查询PresentationWindowMenuMinigameListModel
        // @details	    参数 	Int32  索引
        // @return		根据索引查询PresentationWindowMenuMinigameListModel
        public static PresentationWindowMenuMinigameListModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            // Returns null until Initializer has set the connector. The ordering arguments are
            // passed through unchanged.
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.ElementAt<PresentationWindowMenuMinigameListModel>(pIndex, pOrderByAttr, pAscending);
        }

        // @brief		使用指定的值更新PresentationWindowMenuMinigameListModel表中的指定属性的所有值
        // @details	    参数
        //              pUpdateField        需要更新字段的名字 
        //              pUpdateValue        更新为的值
        //              pConditionField     筛选的条件字段名 
        //              pConditionValue     筛选的条件值
        // @return		更新影响到的行数
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
        {
            // Returns 0 without a connector, the same result as an update that matched no rows.
            if (sConnector == null)
            {
                return 0;
            }
            return sConnector.UpdateAll<PresentationWindowMenuMinigameListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }

    }
}
