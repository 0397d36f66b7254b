using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// Row model for the ROOT_KEY table, keyed by Id. All state goes through the static connector,
    /// so Initializer must run first. Before it, Keys, TableExists, NotifyAll, Truncate, Count,
    /// IsEmpty, Find and GetAllId throw NullReferenceException, while Get, Create and ElementAt
    /// return null and UpdateAll returns 0.
    /// </summary>
    public class PresentationWindowMenuMinigameSelectListModel : Model
    {
        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;

        public static readonly string ROOT_KEY = "Presentation.WindowMenuMinigameSelectList";
        /// <summary>
        /// Calling this again replaces the connector and field map for every instance, since both
        /// are static.
        /// </summary>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            // Each key must match the string passed to getData and setData below, so a renamed
            // column has to change in both places.
            sFields = new Dictionary<string, Type> 
            {
{"Id", typeof(int)},
{"Banner", typeof(UIEdenBannerData)},
{"MinigameName", typeof(string)},
{"NewIcon", typeof(bool)},

            };
            // The key column named here must stay the same as PrimaryIdentifier and as the key
            // order used by Get and Create.
            sConnector.RegisterModel<PresentationWindowMenuMinigameSelectListModel>(ROOT_KEY, "Id");
        }

        public override String RootIdentifier { 
            get { return ROOT_KEY; }
        }

        public override string[] PrimaryIdentifier
        { 
            // A new array is built per call, so a caller that edits it cannot change the key seen
            // by others.
            get { return new string[]{"Id"}; }
        }

        // Get all keys
        public static ICollection Keys
        {
            get { return sConnector.GetKeys(ROOT_KEY);}
        }

        public void Clear(bool pNotify)
        {
            // Removes this row through the connector rather than resetting its fields; pNotify is
            // passed on unchanged.
            sConnector.Remove(this, pNotify);
        }

        // @brief		判定PresentationWindowMenuMinigameSelectListModel表是否存在
        // @param		无
        // @details	    判定PresentationWindowMenuMinigameSelectListModel表是否存在
        // @return		判定PresentationWindowMenuMinigameSelectListModel表是否存在
        public static Boolean TableExists
        {
            get { return sConnector.TableExists<PresentationWindowMenuMinigameSelectListModel>();  }
        }
        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationWindowMenuMinigameSelectListModel>();
        }
// @brief		截断PresentationWindowMenuMinigameSelectListModel表中所有数据
// @param		无
// @details	    截断PresentationWindowMenuMinigameSelectListModel表中所有数据
// @return		无
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationWindowMenuMinigameSelectListModel>(pNotify);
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
            return sConnector.GetAll<Int32>(typeof(PresentationWindowMenuMinigameSelectListModel), "Id");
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
        public String MinigameName
        { 
            // @brief MinigameName取值方法
            // @desc  MinigameName的取值方法，返回表中ColumnName = MinigameName的值
            // @rtype	String
            get { return getData<String>("MinigameName"); }
            // @brief MinigameName设置方法
            // @desc  MinigameName的设置方法，将表中ColumnName = MinigameName的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("MinigameName", value); }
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
        // @brief		根据主键查询
        // @param		Id Id
        // @details	    通过表的主键完成查询
        // @return		返回匹配主键的Model
        public static PresentationWindowMenuMinigameSelectListModel Get(Int32 pId, Boolean pCreateIfNotExisting = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            // The single Id is boxed into an object array, one element per PrimaryIdentifier
            // entry.
            return sConnector.Get<PresentationWindowMenuMinigameSelectListModel>(new object[] { pId }, pCreateIfNotExisting);        
        }
        // @brief		创建一个例
        // @param		Id Id
        // @details	    通过表的主键创建一个Model实例
        // @return		返回创建的一个Model实例
        public static PresentationWindowMenuMinigameSelectListModel Create(Int32 pId)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<PresentationWindowMenuMinigameSelectListModel>(new object[] { pId });
        }

        // @brief		获取PresentationWindowMenuMinigameSelectListModel表中数据数量
        // @param		无
        // @details	    获取PresentationWindowMenuMinigameSelectListModel表中数据数量
        // @return		返回获取PresentationWindowMenuMinigameSelectListModel表中数据数量
        public static int Count
        {
            get { return sConnector.Count<PresentationWindowMenuMinigameSelectListModel>();  }
        }

        // @brief		判断PresentationWindowMenuMinigameSelectListModel表是否为空
        // @param		无
        // @details	    判断PresentationWindowMenuMinigameSelectListModel表是否为空
        // @return		返回PresentationWindowMenuMinigameSelectListModel表数据是否为空
        public static bool IsEmpty
        {
            get { return sConnector.IsEmpty<PresentationWindowMenuMinigameSelectListModel>();  }
        }

        public static IEnumerable<PresentationWindowMenuMinigameSelectListModel> Find()
        {
            var noName0 = sConnector.Find<PresentationWindowMenuMinigameSelectListModel>();
            return noName0;
        }

        // @brief		根据索引查询PresentationWindowMenuMinigameSelectListModel
        // @details	    参数 	Int32  索引
        // @return		根据索引查询PresentationWindowMenuMinigameSelectListModel
        public static PresentationWindowMenuMinigameSelectListModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.ElementAt<PresentationWindowMenuMinigameSelectListModel>(pIndex, pOrderByAttr, pAscending);
        }

        // @brief		使用指定的值更新PresentationWindowMenuMinigameSelectListModel表中的指定属性的所有值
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
            return sConnector.UpdateAll<PresentationWindowMenuMinigameSelectListModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }

    }
}
