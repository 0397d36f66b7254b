/*
 * Sets the plant folder and a plant_{0} name pattern for LWF assets.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class LwfPlant : Jalsato.Ville.LwfBase
    {
        public LwfPlant() 
        {
            mRootDir = "Eden/Lwf/plant/";
            mAssetFormat = "plant_{0}";
        }
    }
}
