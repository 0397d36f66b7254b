/*
 * Builds a display name for the incentive's item from ItemType, using message text and master
 * lookups.
 */
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// MasterConcentrationIncentiveModel
	/// </summary>
	public partial class MasterConcentrationIncentiveModel : Model
	{	
		public string ItemName()
		{
			string itemName = string.Empty;
			switch (ItemType)
			{
			case (int)ConcentrationModel.Item.PLANT:
				// For a plant, fills the #{NAME} placeholder in a message template with the plant
				// name looked up by ItemValue.
				itemName = MasterTextModel.GetMessage("PopupEffectConcentraion_Incentive_Plant").Replace("#{NAME}", MasterPlantModel.Get(ItemValue).Name);
				break;
			case (int)ConcentrationModel.Item.DECORATION:
				itemName = MasterDecorationModel.Get(ItemValue).Name;
				break;
			case (int)ConcentrationModel.Item.GEM:
				itemName = MasterTextModel.GetMessage("Item_GEM");
				break;
			case (int)ConcentrationModel.Item.LP:
				itemName = MasterTextModel.GetMessage("Item_LP");
				break;
			case (int)ConcentrationModel.Item.CHARM_PIECE:
				itemName = MasterTextModel.GetMessage("Item_CHARMPARTS");
				break;
			}
			// An item type outside the five cases leaves the empty string.
			return itemName;
		}
	}
}
