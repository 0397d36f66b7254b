/*
 * Holds the setup shared by the beginner tutorials. By default it keeps two menu views from being
 * added. When a tutorial starts, it blocks quest notifications, rebuilds the plant shop list for
 * island 1, and adds the tutorial character and message views at their tutorial depths. Subclasses
 * override ShouldAddView to change which views are hidden.
 */
using System.Linq;
using Jalsato.Framework;
using Jalsato.Framework.Extensions;
using Jalsato.Ville;

namespace Jalsato.Service.Eden.Tutorial
{
    public abstract class TutorialBeginnerBase : TutorialBase
    {
        /// <summary>
        /// Exact view names this tutorial rejects by default.
        /// </summary>
        private string[] mHideViews = new string[] {
                "Menu.Sub.Back",                    // overview toggle
                "Menu.Sub.Quest.Top",     // quest open toggle
            };

        protected TutorialBeginnerBase()
        {
        }

        /// <summary>
        /// Returns false only for an exact match in mHideViews; any other name, including near
        /// matches, is accepted.
        /// </summary>
        public override bool ShouldAddView(string view)
        {
            foreach (var hideView in this.mHideViews)
            {
                if (view == hideView)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Called when a beginner tutorial starts.
        /// </summary>
        public override void OnStart()
        {
            // indicator should be prevented from being shown.
            // and it should be restored when beginner tutorial ends.
            TutorialEngine.GetInstance().SetBlockEvent(TutorialEvent.QuestNotification, true);

            // arrange normal shop
            var list = new ListCommonModule();
            // Clears the plant shop list first, so the records saved below start again from ID 0.
            PlantShopModel.Truncate(false);

            int shopIndex = 0;
            // Takes only shops with category 1 on island 1.
            var viewableShops = MasterShopModel.Find().Where(m => m.Category == 1 && m.IslandMasterId == 1);

            foreach (var shop in viewableShops)
            {
                bool unused1_, unused2_;
                string unused3_;
                // Only the second out value is used below.
                list.GetShopUnlockInfo(shop, out unused1_, out unused2_, out unused3_);

                // The first two shops are always kept; later ones only when the second flag is
                // true. shopIndex advances only for kept shops, so IDs stay contiguous. For
                // example, with shops A, B, C, D, where C's flag is false and D's is true, the
                // result is A=0, B=1, D=2.
                if (shopIndex < 2 || unused2_)
                {
                    var model = PlantShopModel.Get(shopIndex);
                    model.Id = shopIndex;
                    model.ShopMasterId = shop.Id;
                    model.Save(false);

                    shopIndex++;
                }
            }

            // tutorial character, dialog show
            var ve = global::ViewEngine.GetInstance();
            // Adds the character view at its tutorial depth so it sits on the layer for the
            // tutorial character.
            ve.AddView("Tutorial.Character", null, global::ViewEngine.DepthParams[global::ViewEngine.Depth.TUTORIAL_CHARACTER]);
            // Adds the message view at its own tutorial depth for dialogs.
            ve.AddView("Tutorialplus.Message", null, global::ViewEngine.DepthParams[global::ViewEngine.Depth.TUTORIAL_MESSAGE]);
        }
    }
}
