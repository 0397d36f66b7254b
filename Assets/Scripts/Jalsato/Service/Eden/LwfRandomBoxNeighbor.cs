/*
 * Loads the fixed box_neighbor LWF asset from the misc folder.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class LwfRandomBoxNeighbor : Jalsato.Ville.LwfBase
    {
    	public LwfRandomBoxNeighbor()
    	{
            mRootDir = "Eden/Lwf/misc/";
    		mAssetFormat = "box_neighbor";
        }
    }
}
