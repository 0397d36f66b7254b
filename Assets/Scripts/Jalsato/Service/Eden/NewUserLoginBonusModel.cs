/*
 * Keeps one record of new-user login bonus state in a connector-backed table with no named key
 * columns: a list of indexes, a pending index and an opened flag. Initializer stores the
 * connector, clears the cache, defines the column types and registers the table. The properties
 * then go through the base class getData and setData, and the static Get keeps one cached
 * instance.
 */
namespace Jalsato.Service.Eden
{
    // 新規ユーザーログインボーナスでランダムに取得報酬を取得する
    public class NewUserLoginBonusModel : Jalsato.Ville.Model
    {
        // データベースを参照するコネクタインスタンス
        private static Jalsato.Ville.AnimalDatabaseConnector sConnector;

        // ユーザー情報の格納領域
        private static System.Collections.Generic.Dictionary<string, System.Type> sFields;

        // インスタンス
        private static NewUserLoginBonusModel sInstance;


        // テーブル名
        public static readonly string ROOT_KEY = "NewUserLoginBonus";

        /**
		 コネクタを初期化する
		 @param pConnector SQLiteへのコネクタ
		 */
        public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
        {
            // Resetting the cache means the first Get after initialization reads through the
            // connector just supplied.
            sInstance = null;
            sConnector = pConnector;

            System.Collections.Generic.Dictionary<string, System.Type> _fields = new System.Collections.Generic.Dictionary<string, System.Type>();

            _fields.Add("BonusList", typeof(System.Collections.Generic.List<>));		// チェックしたインデックスを格納するリスト
            _fields.Add("NewIndex", typeof(int));		// リストに未登録インデックス
            _fields.Add("IsOpen", typeof(bool));		// 開封状況のチェックフラグ

            sFields = _fields;

            // As in the neighbor model, the key list is a single null entry and there is no
            // PrimaryIdentifier override. The record is therefore reached through the
            // parameterless Get and Create.
            sConnector.RegisterModel<NewUserLoginBonusModel>(ROOT_KEY, new string[1]);
        }


        /** 親キー */
        public override string RootIdentifier
        {
            get { return ROOT_KEY; }
        }

        /** キーの一覧 */
        public static System.Collections.ICollection Keys
        {
            // This needs Initializer to have run first, because sConnector is used without a null
            // check.
            get { return sConnector.GetKeys(ROOT_KEY); }
        }


        /** 新規ユーザーログインボーナスをクリアする */
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }


        /** テーブルが存在するかどうか */
        public static bool TableExists
        {
            get { return sConnector.TableExists<NewUserLoginBonusModel>(); }
        }

        /** 通知する */
        public static void NotifyAll()
        {
            sConnector.NotifyAll<NewUserLoginBonusModel>();
        }

        /** テーブルを初期化する */
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<NewUserLoginBonusModel>(pNotify);
        }


        /** RDBへのコネクタ */
        protected override Jalsato.Ville.DatabaseConnector DBConnector
        {
            get { return sConnector; }
        }

        /** 全フィールド */
        public override System.Collections.Generic.Dictionary<string, System.Type> Fields
        {
            get { return sFields; }
        }
        /** チェックしたインデックスを格納するリスト */
        public System.Collections.Generic.List<int> BonusList
        {
            get
            {
                // The BonusList column is read back typed as a list of ints and written through
                // setData under the same column name.
                return this.getData<System.Collections.Generic.List<int>>("BonusList");
            }

            set
            {
                setData("BonusList", value);
            }
        }
        /** リストに未登録インデックス */
        public int NewIndex
        {
            get
            {
                return this.getData<int>("NewIndex");
            }

            set
            {
                setData("NewIndex", value);
            }
        }
        /** 開封状況のチェックフラグ */
        public bool IsOpen
        {
            get
            {
                return this.getData<bool>("IsOpen");
            }

            set
            {
                setData("IsOpen", value);
            }
        }

        /** レコードの取得 */
        public static NewUserLoginBonusModel Get(bool pCreateIfNotExisting = true)
        {
            // Returns the cached record when one exists and pCreateIfNotExisting is true. Passing
            // false always asks the connector again and overwrites the cache with whatever it
            // returns, null included. When sConnector is null, this returns the current cache
            // unchanged.
            if (sConnector != null
            && (sInstance == null
                || pCreateIfNotExisting == false))
            {
                sInstance = sConnector.Get<NewUserLoginBonusModel>(pCreateIfNotExisting);

            }

            return sInstance;
        }
        /** レコードの作成 */
        public static NewUserLoginBonusModel Create()
        {
            // Returns null when there is no connector. Otherwise the new record comes straight
            // from the connector and is not placed in sInstance.
            if (sConnector == null)
            {
                return null;
            }

            return sConnector.Create<NewUserLoginBonusModel>();
        }

    }
}
