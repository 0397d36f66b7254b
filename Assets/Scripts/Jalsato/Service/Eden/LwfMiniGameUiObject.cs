/*
 * Sets the minigameui folder and a bare {0} name pattern for LWF assets.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class LwfMiniGameUiObject : Jalsato.Ville.LwfBase
    {
        public LwfMiniGameUiObject() 
        {
            mRootDir = "Eden/Lwf/minigameui/";
            mAssetFormat = "{0}";
        }
    }
}
