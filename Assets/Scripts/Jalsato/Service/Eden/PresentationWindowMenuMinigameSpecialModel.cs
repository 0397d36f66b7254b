/*
 * A single-row model for the table keyed "Presentation.WindowMenuMinigameSpecial", holding an
 * empty-message text and a boolean flag. Initializer must run first: it stores the shared
 * connector, declares the two column types, registers the model and resets the cached instance.
 * The two properties read and write their columns through the base Model's getData and setData.
 * The static members pass calls on to the connector, and Get keeps the one instance it returns in
 * sInstance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationWindowMenuMinigameSpecialModel : Model
    {
        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        /// <summary>
        /// Instance cached by Get; Initializer sets it back to null.
        /// </summary>
        private static PresentationWindowMenuMinigameSpecialModel sInstance;

        public static readonly string ROOT_KEY = "Presentation.WindowMenuMinigameSpecial";

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            // Clearing the cache here makes the next Get ask the new connector instead of reusing
            // an instance fetched from an earlier one.
            sInstance = null;
            sConnector = pConnector;
            // Column names and types that the base Model sees through Fields; only these two
            // columns are declared.
            sFields = new Dictionary<string, Type> 
            {
{"EmptyMessageText", typeof(string)},
{"EmptyMessage", typeof(bool)},

            };
            // Registered with a single null key name, so rows are not addressed by an Id column.
            sConnector.RegisterModel<PresentationWindowMenuMinigameSpecialModel>(ROOT_KEY, new string[] { null });
        }

        public override String RootIdentifier { 
            get { return ROOT_KEY; }
        }


        // Get all keys
        public static ICollection Keys
        {
            // Needs Initializer to have run, since sConnector is used here without the null check
            // that Get and Create make.
            get { return sConnector.GetKeys(ROOT_KEY);}
        }

        public void Clear(bool pNotify)
        {
            // Removes this row through the connector, passing pNotify on unchanged.
            sConnector.Remove(this, pNotify);
        }

        // @brief		判定PresentationWindowMenuMinigameSpecialModel表是否存在
        // @param		无
        // @details	    判定PresentationWindowMenuMinigameSpecialModel表是否存在
        // @return		判定PresentationWindowMenuMinigameSpecialModel表是否存在
        public static Boolean TableExists
        {
            get { return sConnector.TableExists<PresentationWindowMenuMinigameSpecialModel>();  }
        }
        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationWindowMenuMinigameSpecialModel>();
        }
// @brief		截断PresentationWindowMenuMinigameSpecialModel表中所有数据
// @param		无
// @details	    截断PresentationWindowMenuMinigameSpecialModel表中所有数据
// @return		无
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationWindowMenuMinigameSpecialModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector
        {
            get { return sConnector; }
        }

        public override Dictionary<string, Type> Fields
        {
            get { return sFields; }
        }


        public String EmptyMessageText
        { 
            // @brief EmptyMessageText取值方法
            // @desc  EmptyMessageText的取值方法，返回表中ColumnName = EmptyMessageText的值
            // @rtype	String
            get { return getData<String>("EmptyMessageText"); }
            // @brief EmptyMessageText设置方法
            // @desc  EmptyMessageText的设置方法，将表中ColumnName = EmptyMessageText的值设置为value
            // @param value 需要设置的值 
            // @rtype	String
            set { setData("EmptyMessageText", value); }
        }
        public Boolean EmptyMessage
        { 
            // @brief EmptyMessage取值方法
            // @desc  EmptyMessage的取值方法，返回表中ColumnName = EmptyMessage的值
            // @rtype	Boolean
            get { return getData<Boolean>("EmptyMessage"); }
            // @brief EmptyMessage设置方法
            // @desc  EmptyMessage的设置方法，将表中ColumnName = EmptyMessage的值设置为value
            // @param value 需要设置的值 
            // @rtype	Boolean
            set { setData("EmptyMessage", value); }
        }
        public static PresentationWindowMenuMinigameSpecialModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null)
            {
                // With pCreateIfNotExisting true and a cached instance, the connector is skipped
                // and the cache is returned. With false, the connector is always asked, and its
                // result, possibly null, replaces the cache.
                if (sInstance == null || pCreateIfNotExisting == false)
                {
                    sInstance = sConnector.Get<PresentationWindowMenuMinigameSpecialModel>(pCreateIfNotExisting);
                }
            }
            else
            {
                // With no connector, the cache is dropped and null is returned.
                sInstance = null;
            }

            return sInstance;
        }

        public static PresentationWindowMenuMinigameSpecialModel Create()
        {
            if (sConnector == null)
            {
                return null;
            }
           // Create leaves sInstance untouched, so a later Get(true) can still return an instance
           // cached earlier.
           return sConnector.Create<PresentationWindowMenuMinigameSpecialModel>();
        }
    }
}
