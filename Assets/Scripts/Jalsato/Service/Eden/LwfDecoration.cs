/*
 * Sets the decoration folder and a decoration_{0} name pattern for LWF assets.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class LwfDecoration : Jalsato.Ville.LwfBase
    {
        public LwfDecoration() 
        {
            mRootDir = "Eden/Lwf/decoration/";
            mAssetFormat = "decoration_{0}";
        }
    }
}
