/*
 * Drives the main top menu presentation by loading its shared model with Get(true), setting the Mc
 * animation state and the first tutorial arrow state, and saving it. Init shows the menu and
 * defaults an unset arrow to HIDE. Hide switches only Mc. SetTutorialArrow shows the menu without
 * animation and sets the arrow to BOUND or HIDDEN.
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    public class PresentationMenuMainTopModule : global::Jalsato.Ville.Module
    {
        public void Init()
        {
            PresentationMenuMainTopModel tModel = PresentationMenuMainTopModel.Get(true);
            tModel.Mc = "SHOW";
            
            // An arrow value that is already set, for instance by SetTutorialArrow, is kept. Only
            // a null or empty value is replaced.
            if(string.IsNullOrEmpty(tModel.TutorialArrow1)) {
                tModel.TutorialArrow1 = "HIDE";
            }
            
            tModel.Save(true);
        }

        public void Hide()
        {
            PresentationMenuMainTopModel tModel = PresentationMenuMainTopModel.Get(true);
            tModel.Mc = "HIDE";

            tModel.Save(true);
        }

        public void SetTutorialArrow(bool enable)
        {
            PresentationMenuMainTopModel mModel = PresentationMenuMainTopModel.Get(true);
            mModel.Mc           = "SHOW_STOP";
            mModel.TutorialArrow1 = enable? "BOUND" : "HIDDEN";
            mModel.Save(true);
        }
    }
}
