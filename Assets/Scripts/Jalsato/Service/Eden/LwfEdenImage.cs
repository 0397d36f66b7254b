/*
 * Sets the image folder and an image_{0} name pattern for LWF assets.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class LwfEdenImage : Jalsato.Ville.LwfBase
    {
        public LwfEdenImage() 
        {
            mRootDir = "Eden/Lwf/image/";
            mAssetFormat = "image_{0}";
        }
    }
}
