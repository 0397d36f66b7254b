/*
 * Keeps a table of shop entries keyed by Id, each pointing at a shop master through ShopMasterId,
 * in the shared AnimalDatabaseConnector. AnySale scans the entries, checking each one's
 * MasterShopModel discount flag and then its unlock state. The unlock check joins a
 * MasterUnlockModel rule with the stored UserUnlockModel records. Initializer must run before any
 * member that touches the static connector. Get and Create address one entry by Id; the other
 * finders cover the whole table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class DecorationShopModel : Model
    {
        public static readonly string ROOT_KEY = "DecorationShop";

        /// <summary>
        /// True as soon as one entry is both discounted and unlocked. Any stops at the first match,
        /// and &amp;&amp; skips the unlock check for entries that are not discounted, which spares
        /// them the UserUnlockModel scan.
        /// </summary>
        public static bool AnySale()
        {
            return Find().Where(lm => lm.isDiscount() && lm.isUnlock()).Any();
        }

        /// <summary>
        /// A missing master counts as not discounted, and only IsDiscount equal to 1 counts as
        /// discounted; every other value gives false.
        /// </summary>
        private bool isDiscount ()
        {
            MasterShopModel masterModel = MasterShopModel.Get(this.ShopMasterId);
            if (masterModel == null)
            {
                return false;
            }
            if (masterModel.IsDiscount == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up an unlock rule by type 2 and this entry's ShopMasterId; with no rule, the entry
        /// counts as unlocked. With a rule, it counts as unlocked only if a UserUnlockModel record
        /// has TargetType 2 and a Targetvalue equal to the MasterId of the entry's MasterShopModel.
        /// </summary>
        private bool isUnlock ()
        {
            const int unlockType = 2;
            MasterUnlockModel masterUnlockModel = MasterUnlockModel.Get(unlockType, this.ShopMasterId);
            if (masterUnlockModel == null)
            {
                return true;
            }

            MasterShopModel masterModel = MasterShopModel.Get(this.ShopMasterId);
            System.Collections.Generic.IEnumerable<UserUnlockModel> results;
            // Scans the stored UserUnlockModel records; the Any on the next line stops at the
            // first match.
            results = UserUnlockModel.Find().Where(m => m.TargetType == unlockType && m.Targetvalue == masterModel.MasterId);

            return results.Any();
        }

        #region static

        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;

            Dictionary<string, Type> fields = new Dictionary<string, Type>();
            fields.Add("Id", typeof(int));
            fields.Add("ShopMasterId", typeof(int));
            sFields = fields;

            // Id is registered as the key field, matching PrimaryIdentifier; ShopMasterId is an
            // ordinary field.
            sConnector.RegisterModel<DecorationShopModel>(ROOT_KEY, "Id");
        }

        #endregion

        #region get / set
        public override string RootIdentifier { get { return ROOT_KEY; } }
        public override string[] PrimaryIdentifier { get { return new string[] { "Id" }; } }
        public static ICollection Keys { get { return sConnector.GetKeys(ROOT_KEY); }}
        public void Clear(bool pNotify) { sConnector.Remove(this, pNotify); }
        public static bool TableExists { get { return sConnector.TableExists<DecorationShopModel>(); } }
        public static void NotifyAll() { sConnector.NotifyAll<DecorationShopModel>(); }
        public static void Truncate(bool pNotify) { sConnector.Truncate<DecorationShopModel>(pNotify); }
        protected override Jalsato.Ville.DatabaseConnector DBConnector { get { return sConnector; } }
        public override Dictionary<string, Type> Fields { get { return sFields; } }
        public int Id { get { return getData<int>("Id"); } set { setData("Id", value); } }
        /// <summary>
        /// Each GetAll helper returns one column's values over all stored entries, read through
        /// sConnector without a null check.
        /// </summary>
        public static System.Collections.Generic.List<int> GetAllId() { return sConnector.GetAll<int>(typeof(DecorationShopModel), "Id");}
        public int ShopMasterId { get { return getData<int>("ShopMasterId"); } set { setData("ShopMasterId", value); } }
        public static System.Collections.Generic.List<int> GetAllShopMasterId() { return sConnector.GetAll<int>(typeof(DecorationShopModel), "ShopMasterId");}
        #endregion

        #region Finders
        /// <summary>
        /// Returns null before Initializer; otherwise the connector resolves the Id, with
        /// pCreateIfNotExisting passed on.
        /// </summary>
        public static DecorationShopModel Get(int pId, bool pCreateIfNotExisting = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Get<DecorationShopModel>(new Object[]{pId}, pCreateIfNotExisting);
        }

        public static DecorationShopModel Create(int pId)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<DecorationShopModel>(new Object[]{pId});
        }

        /// <summary>
        /// Count, IsEmpty and Find use sConnector without a null check, so they throw
        /// NullReferenceException before Initializer, and AnySale does too through Find.
        /// </summary>
        public static int Count
        {
            get
            {
                return sConnector.Count<DecorationShopModel>();
            }
        }

        public static bool IsEmpty
        {
            get
            {
                return sConnector.IsEmpty<DecorationShopModel>();
            }
        }

        public static System.Collections.Generic.IEnumerable<DecorationShopModel> Find()
        {
            var results = sConnector.Find<DecorationShopModel>();
            return results;
        }

        public static DecorationShopModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.ElementAt<DecorationShopModel>(pIndex, pOrderByAttr, pAscending);
        }

        /// <summary>
        /// Returns 0 without updating anything when Initializer has not run; the optional condition
        /// field and value go to the connector as given.
        /// </summary>
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
        {
            if (sConnector == null)
            {
                return 0;
            }
            return sConnector.UpdateAll<DecorationShopModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }
        #endregion

    }
}
