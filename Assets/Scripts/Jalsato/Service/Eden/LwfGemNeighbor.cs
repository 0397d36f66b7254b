/*
 * Loads the fixed gem_neighbor LWF asset from the misc folder.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class LwfGemNeighbor : Jalsato.Ville.LwfBase
    {
    	public LwfGemNeighbor()
    	{
            mRootDir = "Eden/Lwf/misc/";
    		mAssetFormat = "gem_neighbor";
        }
    }
}
