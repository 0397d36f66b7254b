/*
 * Controls the shop menu. Init shows it, enables the seed, decoration and item buttons and hides
 * all three tutorial arrows. The setters enable or disable one button or hide the menu, and each
 * call reads the model, changes it and saves it.
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuMainShopModule : Module
    {
        public PresentationMenuMainShopModule ()
        {
        }

        /// <summary>
        /// Takes no arguments and sets every button back to ENABLED, so anything the setters
        /// changed before Init is overwritten.
        /// </summary>
        public void Init ()
        {
            var shop = PresentationMenuMainShopModel.Get (true);
            shop.Mc = "SHOW";
            shop.SeedButton = "ENABLED";
            shop.DecorationButton = "ENABLED";
            shop.ItemButton = "ENABLED";
            // Unlike the main menu, the arrows are reset to HIDDEN on every Init, even when they
            // were set before.
            shop.TutorialArrow1 = "HIDDEN";
            shop.TutorialArrow2 = "HIDDEN";
            shop.TutorialArrow3 = "HIDDEN";
            shop.Save (true);
        }

        public void SetDecorationButtonVisible( bool isVisible )
        {
            var shop = PresentationMenuMainShopModel.Get (true);
            if( isVisible ){
                shop.DecorationButton = "ENABLED";
            }
            else {
                shop.DecorationButton = "DISABLED";
            }
            shop.Save (true);
        }

        public void SetItemButtonVisible( bool isVisible )
        {
            var shop = PresentationMenuMainShopModel.Get (true);
            if( isVisible ){
                shop.ItemButton = "ENABLED";
            }
            else {
                shop.ItemButton = "DISABLED";
            }
            shop.Save (true);
        }

        public void SetSeedButtonVisible( bool isVisible )
        {
            var shop = PresentationMenuMainShopModel.Get (true);
            if( isVisible ){
                shop.SeedButton = "ENABLED";
            }
            else {
                shop.SeedButton = "DISABLED";
            }
            shop.Save (true);
        }

        /// <summary>
        /// Only Mc changes, so the button states are kept until the next Init or setter call.
        /// </summary>
        public void Hide()
        {
            var shop = PresentationMenuMainShopModel.Get(true);
            shop.Mc = "HIDE";
            shop.Save(true);
        }
    }
}
