/*
 * Loads the fixed mapcursor LWF asset from the misc folder.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class LwfCursor : Jalsato.Ville.LwfBase
    {
    	public LwfCursor()
    	{
            mRootDir = "Eden/Lwf/misc/";
    		mAssetFormat = "mapcursor";
        }
    }
}
