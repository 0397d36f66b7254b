/*
 * Keeps shop entries under the "PlantShop" root, each an int Id key with an int ShopMasterId,
 * through a static connector that Initializer must set and register before use. Beyond the
 * pass-through members, AnySale scans every entry and reports whether any is both discounted and
 * unlocked. Those two checks read other models: isDiscount looks up MasterShopModel by
 * ShopMasterId, and isUnlock combines MasterUnlockModel, MasterShopModel and the records in
 * UserUnlockModel.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PlantShopModel : Model
    {
        public PlantShopModel()
        {
        }

        public static readonly string ROOT_KEY = "PlantShop";

        /// <summary>
        /// Any stops at the first match, and &amp;&amp; runs isUnlock only for entries whose
        /// isDiscount is true, so the unlock lookups are skipped for undiscounted entries; with no
        /// entries the result is false.
        /// </summary>
        public static Boolean AnySale() { return Find().Where(lm => lm.isDiscount() && lm.isUnlock()).Any(); }
        /// <summary>
        /// False when no master row exists for ShopMasterId; otherwise true only when IsDiscount is
        /// exactly 1, so 0 or 2 both give false.
        /// </summary>
        private Boolean isDiscount() { var masterModel = MasterShopModel.Get(ShopMasterId); return masterModel == null ? false : (masterModel.IsDiscount == 1 ? true : false); }
        private Boolean isUnlock()
        {
            // The PLANT unlock type cast to int, used both to find the unlock rule and to match
            // the user's unlock records.
            int unlockType = (int)Jalsato.Service.Eden.MasterUnlockModel.UnlockType.PLANT;
            var unlockModel = Jalsato.Service.Eden.MasterUnlockModel.Get(unlockType, ShopMasterId);
            // An entry with no unlock rule for this ShopMasterId counts as unlocked.
            if (unlockModel == null)
            {
                return true;
            }
            MasterShopModel masterModel = MasterShopModel.Get(ShopMasterId);
            // Unlocked only if some user unlock record has the same type and a Targetvalue equal
            // to the master row's MasterId, which is read here rather than ShopMasterId.
            return UserUnlockModel.Find().Where(m => m.TargetType == unlockType && m.Targetvalue == masterModel.MasterId).Any();
        }

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            // Id is the key registered below; ShopMasterId links to MasterShopModel for the
            // discount and unlock checks.
            sFields = new Dictionary<string, Type> {{"Id", typeof(int)}, {"ShopMasterId", typeof(int)}};

            sConnector.RegisterModel<PlantShopModel>("PlantShop", new[] {"Id"});
        }

        public override string RootIdentifier
        {
            get { return ROOT_KEY; }
        }
        public override string[] PrimaryIdentifier
        {
            get { return new String[] {"Id"}; }
        }
        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }
        public static bool TableExists
        {
            get { return sConnector.TableExists<PlantShopModel>(); }
        }
        public static void NotifyAll()
        {
            sConnector.NotifyAll<PlantShopModel>();
        }
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PlantShopModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector
        {
            get { return sConnector; }
        }
        public override Dictionary<string, Type> Fields
        {
            get { return sFields; }
        }
            public int Id
        {
            get { return getData<int>("Id"); }
            set { setData("Id", value); }
        }
            public static List<int> GetAllId()
        {
            return sConnector.GetAll<int>(typeof(PlantShopModel), "Id");
        }
            public int ShopMasterId
        {
            get { return getData<int>("ShopMasterId"); }
            set { setData("ShopMasterId", value); }
        }
            public static List<int> GetAllShopMasterId()
        {
            return sConnector.GetAll<int>(typeof(PlantShopModel), "ShopMasterId");
        }

        /// <summary>
        /// Returns null with no connector; otherwise the Id is boxed as the single key value, with
        /// creation on a miss enabled by default.
        /// </summary>
        public static PlantShopModel Get(int pId, bool pCreateIfNotExisting = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Get<PlantShopModel>(new object[] {pId}, pCreateIfNotExisting);
        }
        public static PlantShopModel Create(int pId)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<PlantShopModel>(new object[] {pId});
        }
        public static int Count
        {
            get { return sConnector.Count<PlantShopModel>(); }
        }
        public static bool IsEmpty
        {
            get { return sConnector.IsEmpty<PlantShopModel>(); }
        }
        public static IEnumerable<PlantShopModel> Find()
        {
            IEnumerable<PlantShopModel> results = sConnector.Find<PlantShopModel>();
            return results;
        }
        public static PlantShopModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.ElementAt<PlantShopModel>(pIndex, pOrderByAttr, pAscending);
        }
        public static int UpdateAll(string pUpdateField, System.Object pUpdateValue, string pConditionField = null, System.Object pConditionValue = null)
        {
            if (sConnector == null)
            {
                return 0;
            }
            return sConnector.UpdateAll<PlantShopModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }
    }
}
