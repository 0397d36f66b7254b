/*
 * Sets the banner folder and a bare {0} name pattern for LWF assets.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class LwfEdenBanner : Jalsato.Ville.LwfBase
    {
        public LwfEdenBanner() 
        {
            mRootDir = "Eden/Lwf/banner/";
            mAssetFormat = "{0}";
        }
    }
}
