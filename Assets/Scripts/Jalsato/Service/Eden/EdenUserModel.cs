/*
 * Holds one user profile record in the shared AnimalDatabaseConnector. The record holds ids, level
 * and capacity limits, a long Tutorial value, a friend code, an invite count, the active island
 * id, and a tutorial end time kept as text. Initializer sets the static connector and field table
 * and clears the cached record. Get then serves that cached record until Initializer runs again.
 * GetTutorialEndTime turns the stored text into a DateTime and falls back to a zero-tick value
 * when the text cannot be parsed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class EdenUserModel : Jalsato.Ville.Model
    {
        /// <summary>
        /// Backed by ushort; 1024 equals 1 &lt;&lt; 10, a single-bit value.
        /// </summary>
        public enum TutorialBit : ushort
        {
            CONCENTRATION = 1024
        }

        public static readonly string ROOT_KEY = "EdenUser";

        #region static

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        /// <summary>
        /// Record cached by Get and reset only by Initializer.
        /// </summary>
        private static EdenUserModel sInstance;

        /// <summary>
        /// Registers the model with a one-element array holding null rather than a key field name,
        /// which is why Get and Create take no key.
        /// </summary>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            // reset singleton
            sInstance = null;
            sConnector = pConnector;

            Dictionary<string, Type> fields = new Dictionary<string, Type>();
            fields.Add("UserId", typeof(long));
            fields.Add("LeaderAnimalId", typeof(long));
            fields.Add("Level", typeof(int));
            fields.Add("LevelMax", typeof(int));
            fields.Add("StoredMax", typeof(int));
            fields.Add("FriendMax", typeof(int));
            // Tutorial is stored as a long, while TutorialBit is backed by ushort.
            fields.Add("Tutorial", typeof(long));
            fields.Add("Friendcode", typeof(string));
            fields.Add("InviteCount", typeof(int));
            fields.Add("AnimalStoredMax", typeof(int));
            fields.Add("ActiveIslandId", typeof(int));
            // Kept as a string and parsed only when GetTutorialEndTime is called.
            fields.Add("TutorialEndTime", typeof(string));
            sFields = fields;
            sConnector.RegisterModel<EdenUserModel>(ROOT_KEY, new string[1]);
        }

        #endregion

        #region get / set
        public override string RootIdentifier { get { return ROOT_KEY;} }
        public static ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); }}
        public void Clear(bool pNotify) { sConnector.Remove(this, pNotify); }
        public static bool TableExists { get { return sConnector.TableExists<EdenUserModel>(); } }
        public static void NotifyAll() { sConnector.NotifyAll<EdenUserModel>(); }
        public static void Truncate(bool pNotify) { sConnector.Truncate<EdenUserModel>(pNotify); }
        protected override Jalsato.Ville.DatabaseConnector DBConnector { get { return sConnector; } }
        public override Dictionary<string, Type> Fields { get { return sFields; } }
        public long UserId { get { return getData<long>("UserId"); } set { setData("UserId", value); } }
        public long LeaderAnimalId { get { return getData<long>("LeaderAnimalId"); } set { setData("LeaderAnimalId", value); } }
        public int Level { get { return getData<int>("Level"); } set { setData("Level", value); } }
        public int LevelMax { get { return getData<int>("LevelMax"); } set { setData("LevelMax", value); } }
        public int StoredMax { get { return getData<int>("StoredMax"); } set { setData("StoredMax", value); } }
        public int FriendMax { get { return getData<int>("FriendMax"); } set { setData("FriendMax", value); } }
        public long Tutorial { get { return getData<long>("Tutorial"); } set { setData("Tutorial", value); } }
        public string Friendcode { get { return getData<string>("Friendcode"); } set { setData("Friendcode", value); } }
        public int InviteCount { get { return getData<int>("InviteCount"); } set { setData("InviteCount", value); } }
        public int AnimalStoredMax { get { return getData<int>("AnimalStoredMax"); } set { setData("AnimalStoredMax", value); } }
        public int ActiveIslandId { get { return getData<int>("ActiveIslandId"); } set { setData("ActiveIslandId", value); } }
        public string TutorialEndTime { get { return getData<string>("TutorialEndTime"); } set { setData("TutorialEndTime", value); } }
        #endregion

        #region Finders
        /// <summary>
        /// With pCreateIfNotExisting true, the connector is asked only while nothing is cached.
        /// With false, it is asked on every call, and its answer, possibly null, becomes the cache.
        /// Without a connector, the current cache is returned.
        /// </summary>
        public new static EdenUserModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null)
            {
                if (sInstance == null || !pCreateIfNotExisting)
                {
                    sInstance = sConnector.Get<EdenUserModel>(pCreateIfNotExisting);
                }
            }
            return sInstance;
        }

        /// <summary>
        /// Returns null before Initializer; the created record does not replace the cache that Get
        /// returns.
        /// </summary>
        public new static EdenUserModel Create()
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<EdenUserModel>();
        }
        #endregion

        #region User Defined Methods
        /// <summary>
        /// A null TutorialEndTime becomes an empty string, which ParseExact rejects with
        /// FormatException. So null, empty and malformed text all yield new DateTime(0), which
        /// equals DateTime.MinValue.
        /// </summary>
        public DateTime GetTutorialEndTime()
        {
            try
            {
                // Dashes become slashes, so text whose date part uses either separator matches the
                // slash pattern on the next line.
                String timeString = (TutorialEndTime ?? string.Empty).Replace("-", "/");
                // InvariantCulture makes "/" in the pattern a slash, and HH is a 24-hour clock
                // whatever the device locale; the parsed value has DateTimeKind.Unspecified.
                DateTime dateTime = DateTime.ParseExact(timeString, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                return dateTime;
            }
            catch (FormatException)
            {
                DateTime dt = new DateTime( 0 );
                return dt;
            }
        }
        #endregion
    }
}
