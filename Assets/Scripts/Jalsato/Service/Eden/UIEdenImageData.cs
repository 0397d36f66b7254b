/*
 * Pairs an item name with an item type, which defaults to 0 when omitted.
 */
namespace Jalsato.Service.Eden
{
    public class UIEdenImageData
    {
		public UIEdenImageData(string itemName, int itemType = 0)
        {
			this.ItemName = itemName;
			this.ItemType = itemType;
		}
		
		public string ItemName { get; set; }
		public int ItemType { get; set; }
    }
}
