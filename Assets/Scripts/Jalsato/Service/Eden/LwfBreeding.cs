/*
 * Loads the fixed box_evolution LWF asset from the misc folder.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class LwfBreeding : Jalsato.Ville.LwfBase
    {
        public LwfBreeding() 
        {
            mRootDir = "Eden/Lwf/misc/";
            mAssetFormat = "box_evolution";
        }
    }
}
