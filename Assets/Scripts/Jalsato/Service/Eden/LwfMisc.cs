/*
 * Sets the misc folder and a bare {0} name pattern for LWF assets.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class LwfMisc : Jalsato.Ville.LwfBase
    {
        public LwfMisc() 
        {
            mRootDir = "Eden/Lwf/misc/";
            mAssetFormat = "{0}";
        }
    }
}
