/*
 * Holds a single letter-screen record in a shared AnimalDatabaseConnector with ten string fields,
 * Message1 through Message10. Initializer resets the cached instance, stores the connector,
 * declares the ten fields in numeric order and registers the table under ROOT_KEY with no key
 * field. Each MessageN property maps to the field of the same name through getData and setData.
 * Get caches the record obtained from the connector in sInstance, and Create asks for a record
 * without touching that cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// レター画面
    /// </summary>
    public class PresentationWindowLetterModel : Model
    {
        /// <summary>
        /// Must be set by Initializer before Keys, TableExists, NotifyAll or Truncate are used,
        /// since they call it without a null check.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        /// <summary>
        /// Reset to null in Initializer and assigned only in Get.
        /// </summary>
        private static PresentationWindowLetterModel sInstance;
    	
        public static readonly string ROOT_KEY = "Presentation.WindowLetter";

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sInstance = null;
            sConnector = pConnector;

            sFields = new Dictionary<string, Type>();
            // The ten fields are fixed names, not an indexed collection. A record holds at most
            // ten messages, and an eleventh would need a new entry here and a new property.
            sFields.Add("Message1", typeof(string));
            sFields.Add("Message2", typeof(string));
            sFields.Add("Message3", typeof(string));
            sFields.Add("Message4", typeof(string));
            sFields.Add("Message5", typeof(string));
            sFields.Add("Message6", typeof(string));
            sFields.Add("Message7", typeof(string));
            sFields.Add("Message8", typeof(string));
            sFields.Add("Message9", typeof(string));
            sFields.Add("Message10", typeof(string));

            // The key argument is a one-element array whose entry is null, in contrast to list
            // models, which register with "Id".
            sConnector.RegisterModel<PresentationWindowLetterModel>(ROOT_KEY, new string[1]);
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
            // Leaves sInstance unchanged, so Get() can return this object after removal.
            sConnector.Remove(this, pNotify);
        }

        public static bool TableExists
        {
            get { return sConnector.TableExists<PresentationWindowLetterModel>(); }
        }
        
        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationWindowLetterModel>();
        }
        
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationWindowLetterModel>(pNotify);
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
        /// 1人目テキスト
        /// </summary>
        public string Message1
        {
            // Message1 through Message10 each pass their own field name. A copied property block
            // must change the digit in both the getter and the setter, or two properties would
            // share a field.
            get { return getData<string>("Message1"); }
            set { setData("Message1", value); }
        }
        	
        /// <summary>
        /// 2人目テキスト
        /// </summary>
        public string Message2
        {
            get { return getData<string>("Message2"); }
            set { setData("Message2", value); }
        }
        	
        /// <summary>
        /// 3人目テキスト
        /// </summary>
        public string Message3
        {
            get { return getData<string>("Message3"); }
            set { setData("Message3", value); }
        }
        	
        /// <summary>
        /// 4人目テキスト
        /// </summary>
        public string Message4
        {
            get { return getData<string>("Message4"); }
            set { setData("Message4", value); }
        }
        	
        /// <summary>
        /// 5人目テキスト
        /// </summary>
        public string Message5
        {
            get { return getData<string>("Message5"); }
            set { setData("Message5", value); }
        }
        	
        /// <summary>
        /// 6人目テキスト
        /// </summary>
        public string Message6
        {
            get { return getData<string>("Message6"); }
            set { setData("Message6", value); }
        }
        	
        /// <summary>
        /// 7人目テキスト
        /// </summary>
        public string Message7
        {
            get { return getData<string>("Message7"); }
            set { setData("Message7", value); }
        }
        	
        /// <summary>
        /// 8人目テキスト
        /// </summary>
        public string Message8
        {
            get { return getData<string>("Message8"); }
            set { setData("Message8", value); }
        }
        	
        /// <summary>
        /// 9人目テキスト
        /// </summary>
        public string Message9
        {
            get { return getData<string>("Message9"); }
            set { setData("Message9", value); }
        }
        	
        /// <summary>
        /// 10人目テキスト
        /// </summary>
        public string Message10
        {
            get { return getData<string>("Message10"); }
            set { setData("Message10", value); }
        }
               
        public static PresentationWindowLetterModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null) {
                if (sInstance == null || !pCreateIfNotExisting) {
                    // Get() contacts the connector only while sInstance is null, while Get(false)
                    // always does and stores its result. So Get(false) followed by Get() returns
                    // the result of the Get(false) call when that result was not null. With no
                    // connector set this returns null, because sInstance is only assigned while
                    // one is present.
                    sInstance = sConnector.Get<PresentationWindowLetterModel>(pCreateIfNotExisting);
                }
            }
            return sInstance;
        }

        public static PresentationWindowLetterModel Create()
        {
            if (sConnector == null) {
                return null;
            }
            // Does not assign sInstance, so the cached record returned by Get() is unaffected by
            // this call.
            return sConnector.Create<PresentationWindowLetterModel>();
        }
	}
}
