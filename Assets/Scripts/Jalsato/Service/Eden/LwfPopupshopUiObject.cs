/*
 * Sets the popupshopui folder and a bare {0} name pattern for LWF assets.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class LwfPopupshopUiObject : Jalsato.Ville.LwfBase
    {
        public LwfPopupshopUiObject() 
        {
            mRootDir = "Eden/Lwf/popupshopui/";
            mAssetFormat = "{0}";
        }
    }
}
