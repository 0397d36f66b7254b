/*
 * Sets the effect folder and a bare {0} name pattern, and gives Unity an invisibility callback
 * that does nothing.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class LwfEffect : Jalsato.Ville.LwfBase
    {
        public LwfEffect() 
        {
            mRootDir = "Eden/Lwf/effect/";
            mAssetFormat = "{0}";
        }
        
        //Called immediately when it becomes invisible.
        void OnBecameInvisible()
        {
        }
    }
}
