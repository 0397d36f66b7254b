using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// Row model for the special minigame list, keyed by Id, holding EventMasterId, a Time value
    /// with a separate TimeUnit string, and a banner. Until Initializer runs, Keys, TableExists,
    /// NotifyAll, Truncate, Count, IsEmpty, Find and both GetAll methods throw
    /// NullReferenceException. Get, Create and ElementAt return null instead, and UpdateAll returns
    /// 0.
    /// </summary>
    public class PresentationWindowMenuMinigameSpecialListModel : Model
    {
        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;

        public static readonly string ROOT_KEY = "Presentation.WindowMenuMinigameSpecialList";
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            // Both statics are replaced on every call, so a second Initializer moves all instances
            // to the new connector.
            sConnector = pConnector;
            // These are the column names and types. Each key must be spelled exactly as in the
            // matching getData and setData call.
            sFields = new Dictionary<string, Type> 
            {
{"Id", typeof(int)},
{"EventMasterId", typeof(int)},
{"NewIcon", typeof(bool)},
{"TimeUnit", typeof(string)},
{"Time", typeof(int)},
{"Banner", typeof(UIEdenBannerData)},

            };
            // Only Id is registered as the key, and it must agree with PrimaryIdentifier.
            sConnector.RegisterModel<PresentationWindowMenuMinigameSpecialListModel>(ROOT_KEY, "Id");
        }

        public override String RootIdentifier { 
            get { return ROOT_KEY; }
        }

        public override string[] PrimaryIdentifier
        { 
            get { return new string[]{"Id"}; }
        }

        // Get all keys
        public static ICollection Keys
        {
            get { return sConnector.GetKeys(ROOT_KEY);}
        }

        public void Clear(bool pNotify)
        {
            // Deletes this row from the connector; the object's fields are not reset here.
            sConnector.Remove(this, pNotify);
        }

        // @brief		判定PresentationWindowMenuMinigameSpecialListModel表是否存在
        // @param		无
        // @details	    判定PresentationWindowMenuMinigameSpecialListModel表是否存在
        // @return		判定PresentationWindowMenuMinigameSpecialListModel表是否存在
        public static Boolean TableExists
        {
            get { return sConnector.TableExists<PresentationWindowMenuMinigameSpecialListModel>();  }
        }
        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationWindowMenuMinigameSpecialListModel>();
        }
// @brief		截断PresentationWindowMenuMinigameSpecialListModel表中所有数据
// @param		无
// @details	    截断PresentationWindowMenuMinigameSpecialListModel表中所有数据
// @return		无
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationWindowMenuMinigameSpecialListModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector
        {
            get { return sConnector; }
        }

        public override Dictionary<string, Type> Fields
        {
            get { return sFields; }
        }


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
        public static List<Int32> GetAllId()
        {
            return sConnector.GetAll<Int32>(typeof(PresentationWindowMenuMinigameSpecialListModel), "Id");
        }
        public Int32 EventMasterId
        { 
            // @brief EventMasterId取值方法
            // @desc  EventMasterId的取值方法，返回表中ColumnName = EventMasterId的值
            // @rtype	Int32
            get { return getData<Int32>("EventMasterId"); }
            // @brief EventMasterId设置方法
            // @desc  EventMasterId的设置方法，将表中ColumnName = EventMasterId的值设置为value
            // @param value 需要设置的值 
            // @rtype	Int32
            set { setData("EventMasterId", value); }
        }
        public static List<Int32> GetAllEventMasterId()
        {
            // Reads one column across the table in the same way as GetAllId, with the column named
            // by string.
            return sConnector.GetAll<Int32>(typeof(PresentationWindowMenuMinigameSpecialListModel), "EventMasterId");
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
        public String TimeUnit
        { 
            // @brief TimeUnit取值方法
            // @desc  TimeUnit的取值方法，返回表中ColumnName = TimeUnit的值
            // @rtype	String
            get { return getData<String>("TimeUnit"); }
            // @brief TimeUnit设置方法
            // @desc  TimeUnit的设置方法，将表中ColumnName = TimeUnit的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("TimeUnit", value); }
        }
        /// <summary>
        /// Time carries no unit of its own; the paired unit is kept separately in TimeUnit as a
        /// string.
        /// </summary>
        public Int32 Time
        { 
            // @brief Time取值方法
            // @desc  Time的取值方法，返回表中ColumnName = Time的值
            // @rtype	Int32
            get { return getData<Int32>("Time"); }
            // @brief Time设置方法
            // @desc  Time的设置方法，将表中ColumnName = Time的值设置为value
            // @param value 需要设置的值 
            // @rtype	Int32
            set { setData("Time", value); }
        }
        public UIEdenBannerData Banner
        { 
            // @brief Banner取值方法
            // @desc  Banner的取值方法，返回表中ColumnName = Banner的值
            // @rtype	UIEdenBannerData
            get { return getData<UIEdenBannerData>("Banner"); }
            // @brief Banner设置方法
            // @desc  Banner的设置方法，将表中ColumnName = Banner的值设置为value
            // @param value 需要设置的值 
            // @rtype	UIEdenBannerData
            set { setData("Banner", value); }
        }
        // @brief		根据主键查询
        // @param		Id Id
        // @details	    通过表的主键完成查询
        // @return		返回匹配主键的Model
        public static PresentationWindowMenuMinigameSpecialListModel Get(Int32 pId, Boolean pCreateIfNotExisting = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Get<PresentationWindowMenuMinigameSpecialListModel>(new object[] { pId }, pCreateIfNotExisting);        
        }
        // @brief		创建一个例
        // @param		Id Id
        // @details	    通过表的主键创建一个Model实例
        // @return		返回创建的一个Model实例
        public static PresentationWindowMenuMinigameSpecialListModel Create(Int32 pId)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<PresentationWindowMenuMinigameSpecialListModel>(new object[] { pId });
        }

        // @brief		获取PresentationWindowMenuMinigameSpecialListModel表中数据数量
        // @param		无
        // @details	    获取PresentationWindowMenuMinigameSpecialListModel表中数据数量
        // @return		返回获取PresentationWindowMenuMinigameSpecialListModel表中数据数量
        public static int Count
        {
            get { return sConnector.Count<PresentationWindowMenuMinigameSpecialListModel>();  }
        }

        // @brief		判断PresentationWindowMenuMinigameSpecialListModel表是否为空
        // @param		无
        // @details	    判断PresentationWindowMenuMinigameSpecialListModel表是否为空
        // @return		返回PresentationWindowMenuMinigameSpecialListModel表数据是否为空
        public static bool IsEmpty
        {
            get { return sConnector.IsEmpty<PresentationWindowMenuMinigameSpecialListModel>();  }
        }

        public static IEnumerable<PresentationWindowMenuMinigameSpecialListModel> Find()
        {
            var noName0 = sConnector.Find<PresentationWindowMenuMinigameSpecialListModel>();
            return noName0;
        }

        // @brief		根据索引查询PresentationWindowMenuMinigameSpecialListModel
        // @details	    参数 	Int32  索引
        // @return		根据索引查询PresentationWindowMenuMinigameSpecialListModel
        public static PresentationWindowMenuMinigameSpecialListModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.ElementAt<PresentationWindowMenuMinigameSpecialListModel>(pIndex, pOrderByAttr, pAscending);
        }

        // @brief		使用指定的值更新PresentationWindowMenuMinigameSpecialListModel表中的指定属性的所有值
        // @details	    参数
        //              pUpdateField        需要更新字段的名字 
        //              pUpdateValue        更新为的值
        //              pConditionField     筛选的条件字段名 
        //              pConditionValue     筛选的条件值
        // @return		更新影响到的行数
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
        {
            if (sConnector == null)
            {
                return 0;
            }
            return sConnector.UpdateAll<PresentationWindowMenuMinigameSpecialListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }

    }
}
