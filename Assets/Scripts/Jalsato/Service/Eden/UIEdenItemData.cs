/*
 * Holds an asset id and an item type number, with type defaulting to 1.
 */
using System;

namespace Jalsato.Service.Eden
{
    public class UIEdenItemData
    {
		public int AssetId;
		public int Type;
		
		public UIEdenItemData(int assetId, int type = 1) 
		{
			AssetId = assetId;
			Type = type;
		}
    }
}
