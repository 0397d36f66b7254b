/*
 * Sets the minigame folder and a bare {0} name pattern for LWF assets.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class LwfMiniGameObject : Jalsato.Ville.LwfBase
    {
        public LwfMiniGameObject() 
        {
            mRootDir = "Eden/Lwf/minigame/";
            mAssetFormat = "{0}";
        }
    }
}
