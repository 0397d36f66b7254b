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
			case (int)Concentration.RewardType.PLANT:
				itemName = MasterTextModel.GetMessage("PopupEffectConcentraion_Incentive_Plant").Replace("#{NAME}", MasterPlantModel.Get(ItemValue).Name);
				break;
			case (int)Concentration.RewardType.DECO:
				itemName = MasterDecorationModel.Get(ItemValue).Name;
				break;
			case (int)Concentration.RewardType.GEM:
				itemName = MasterTextModel.GetMessage("Item_GEM");
				break;
			case (int)Concentration.RewardType.LP:
				itemName = MasterTextModel.GetMessage("Item_LP");
				break;
			case (int)Concentration.RewardType.PARTS:
				itemName = MasterTextModel.GetMessage("Item_CHARMPARTS");
				break;
			}
			return itemName;
		}
	}
}
