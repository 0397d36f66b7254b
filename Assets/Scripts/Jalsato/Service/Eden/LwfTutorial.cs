/*
 * Sets the misc folder and a tutorial_{0} name pattern for LWF assets.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class LwfTutorial : Jalsato.Ville.LwfBase
    {
    	public LwfTutorial()
    	{
            mRootDir = "Eden/Lwf/misc/";
    		mAssetFormat = "tutorial_{0}";
        }
    }
}
