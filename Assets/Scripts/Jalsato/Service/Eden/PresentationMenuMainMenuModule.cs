/*
 * Drives the main menu model. Init shows the menu, enables all five buttons, clears the minigame
 * timer and works out the new and sale badges. The other methods enable or disable a single
 * button, hide the menu or set a tutorial arrow, and each one reads the model, changes it and
 * saves it.
 */
using Jalsato.Ville;


namespace Jalsato.Service.Eden
{
    public class PresentationMenuMainMenuModule : Module
    {
        public PresentationMenuMainMenuModule ()
        {
        }

        public void Init ()
        {
            var menu = PresentationMenuMainMenuModel.Get (true);
            menu.Mc = "SHOW";

            menu.NeighborButton = "ENABLED";
            menu.OthersButton = "ENABLED";
            menu.ShopButton = "ENABLED";
            menu.FriendButton = "ENABLED";
            menu.MiniGameButton = "ENABLED";

            // The minigame badge comes from EdenNotificationModule, and the timer fields are
            // switched off and zeroed on every Init.
            menu.MinigameNew = new EdenNotificationModule().AnyNewMinigame();
            menu.MinigameTimer = false;
            menu.MinigameTimerHour = 0;
            menu.MinigameTimerMinute = 0;
            menu.MinigameTimerSecond = 0;

            // The arrows are set only when blank, so an arrow that a tutorial already set survives
            // a later Init.
            if (string.IsNullOrEmpty(menu.TutorialArrow1)) {
                menu.TutorialArrow1 = "HIDDEN";
            }
            if (string.IsNullOrEmpty(menu.TutorialArrow2)) {
                menu.TutorialArrow2 = "HIDDEN";
            }

            // Others gets a new badge when any plant or animal collection notification exists, and
            // Friend gets one when any follower notification exists.
            if( NotificationPlantCollectionModel.Count > 0 || NotificationAnimalCollectionModel.Count > 0 ){
                menu.NewIconOthers = true;
            } else {
                menu.NewIconOthers = false;
            }
            menu.NewIconFriend = NotificationFollowerModel.Count > 0;

            // The sale badge stays off while the tutorial engine is busy, even when a plant or
            // decoration sale is running.
            if( ! TutorialEngine.GetInstance().IsBusy && ( PlantShopModel.AnySale() || DecorationShopModel.AnySale() ) ) {
                menu.SaleIcon = true;
            } else {
                menu.SaleIcon = false;
            }

            menu.Save (true);
        }

        public void SetOtherButtonVisible( bool isVisible )
        {
            var menu = PresentationMenuMainMenuModel.Get (true);
            if( isVisible ){
                menu.OthersButton = "ENABLED";
            }
            else {
                menu.OthersButton = "DISABLED";
            }
            menu.Save (true);
        }

        public void SetShopButtonVisible( bool isVisible )
        {
            var menu = PresentationMenuMainMenuModel.Get (true);
            if( isVisible ){
                menu.ShopButton = "ENABLED";
            }
            else {
                menu.ShopButton = "DISABLED";
            }
            menu.Save (true);
        }

        public void Hide()
        {
            var menu = PresentationMenuMainMenuModel.Get(true);
            menu.Mc = "HIDE";
            menu.Save(true);
        }

        /// <summary>
        /// index 1 and 2 select the arrows. Any other value is logged, but Mc is still set to
        /// SHOW_STOP and the model is saved.
        /// </summary>
        public void SetTutorialArrow(int index, bool enable)
        {
            var menu = PresentationMenuMainMenuModel.Get(true);
            menu.Mc = "SHOW_STOP";
            switch (index) {
            case 1:
                menu.TutorialArrow1 = (enable == true) ? "BOUND" : "HIDDEN";
                break;
            case 2:
                menu.TutorialArrow2 = (enable == true) ? "BOUND" : "HIDDEN";
                break;
            default:
                ErrorEngine.LogError("unsupported index " + index);
                break;
            }
            menu.Save(true);
        }
    }
}
