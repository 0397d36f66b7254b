/*
 * Loads the fixed cursorarrow LWF asset from the misc asset folder.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class LwfCursorArrow : Jalsato.Ville.LwfBase
    {
        public LwfCursorArrow() 
        {
            mRootDir = "Eden/Lwf/misc/";
            mAssetFormat = "cursorarrow";
        }
    }
}
