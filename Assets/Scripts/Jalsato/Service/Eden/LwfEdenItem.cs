/*
 * Sets the item folder and an item_{0} name pattern for LWF assets.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class LwfEdenItem : Jalsato.Ville.LwfBase
    {
        public LwfEdenItem() 
        {
            mRootDir = "Eden/Lwf/item/";
            mAssetFormat = "item_{0}";
        }
    }
}
