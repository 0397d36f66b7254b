/*
 * Holds one row of user notice data, a type code and a referenced id, in the table under ROOT_KEY,
 * and caches it in sInstance. It follows the single-row pattern of UserMinigameEventModel.
 * Registration uses a key array holding one null entry, and Get queries only when the cache is
 * empty or creation is turned off. Initializer has to run before any other static member; it also
 * clears the cache.
 */
using Jalsato.Ville;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Service.Eden
{
    // モデル
    public class UserNoticeModel : Model
    {
        /// <summary>
        /// Known codes for the Type column. The column is an int, so comparisons need a cast such
        /// as (int)NoticeType.SalePack. A stored 2 has no named member and casts to an unnamed
        /// NoticeType value.
        /// </summary>
        public enum NoticeType : int
    	{
    		SalePack  = 1,
    		InvitePack = 3
    	}

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;

        /// <summary>
        /// ユーザお知らせ情報
        /// </summary>
        /// <value>The RootIdentifier</value>
        public static readonly string ROOT_KEY       = "UserNotice";
        /// <summary>イニチャライザ メタ情報を登録
        /// </summary>
        /// <param name="pConnector">メタ情報を登録するDBコネクター</param>
        public static void Initializer(AnimalDatabaseConnector pConnector) {
            // The cache is reset before the new connector is stored, so Get cannot return a row
            // read through an older connector.
            sInstance = null;
            sConnector = pConnector;
            sFields = new Dictionary<string,Type> {
                { "Type", typeof(int) },
                { "Id", typeof(int) },
            };

            // One null entry as the key list, which matches the keyless Get and Create overloads
            // below.
            sConnector.RegisterModel<UserNoticeModel>(
                ROOT_KEY, 
                new string[1]
            );
        }

        /// <value>The RootIdentifier</value>
        public override string RootIdentifier {
            get {
                return ROOT_KEY;
            }
        }
        
        /// <summary>
        /// キーリストの取得
        /// </summary>
        public static ICollection Keys {
            get {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }
        public void Clear(bool pNotify) {
            sConnector.Remove(this, pNotify);
        }


        /// <summary>テーブルの存在を取得
        /// </summary>
        /// <returns>The Table info</returns>
        public static bool TableExists {
            get {
                return sConnector.TableExists<UserNoticeModel>();
            }
        }
        /// <summary>
        /// 全てのデータを通知する
        /// </summary>
        public static void NotifyAll() {
            sConnector.NotifyAll<UserNoticeModel>();
        }
        /// <summary>データ全削除
        /// </summary>
        /// <param name="pNotify">通知の有無</param>
        public static void Truncate(bool pNotify) {
            sConnector.Truncate<UserNoticeModel>(pNotify);
        }
        
        /// <summary>コネクター取得
        /// </summary>
        /// <value>The DBConnector</value>
        protected override DatabaseConnector DBConnector {
            get {
                return sConnector;
            }
        }
        /// <summary>フィールド取得
        /// </summary>
        /// <value>フィールド</value>
        public override Dictionary<string,Type> Fields {
            get {
                return sFields;
            }
        }
        
        /// <summary>Typeを取得・設定
        /// 
        /// お知らせ情報タイプ
        /// </summary>
        /// <value>Type</value>
        public int Type {
            // Typed as int rather than NoticeType, so any integer can be stored here, including
            // values outside the enum.
            get {
                return getData<int>("Type");
            }
            set {
                setData("Type", value);
            }
        }
        /// <summary>Idを取得・設定
        /// 
        /// 参照するID
        /// </summary>
        /// <value>Id</value>
        public int Id {
            get {
                return getData<int>("Id");
            }
            set {
                setData("Id", value);
            }
        }
        static UserNoticeModel sInstance;
        /// <summary>データ取得
        /// </summary>
        /// <param name="pCreateIfNotExisting">true:データがない時は追加する false:データがない時はnullを返す</param>
        /// <returns>UserNoticeModel</returns>
        public static UserNoticeModel Get(bool pCreateIfNotExisting = true) {
            if (sConnector != null) {
                // Get() keeps returning the cached row once it is set, while Get(false) queries
                // every time and can replace the cache with null when no row exists.
                if (sInstance == null || ! pCreateIfNotExisting) {
                    sInstance = sConnector.Get<UserNoticeModel>(pCreateIfNotExisting);
                }
            }
            // Returns the cached row, or null when no connector is set and nothing is cached.
            return sInstance;
        }
        /// <summary>データ作成
        /// </summary>
        /// <returns>UserNoticeModel</returns>
        public static UserNoticeModel Create() {
            if (sConnector == null) {
                return null;
            }
            // Does not update sInstance; the next Get() still returns any row cached earlier.
            return sConnector.Create<UserNoticeModel>();
        }
    }
}
