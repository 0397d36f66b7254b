/*
 * Drives the stored-animal house screen. Init lists every animal on the storage island except the
 * friend instance, shows the count against the player's storage limit, and picks panel layouts by
 * device. The screen has a normal mode and a sell mode. ChangeList starts the animated switch and
 * SetChangeEnd writes the resting state once it finishes. Select toggles animals for sale and
 * re-sums the total price. Select and ChangeList share each row's SelectAnimel flag, and
 * ChangeList clears it on return to normal mode.
 */
using System.Linq;
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationMenuMainAnimalHouseModule : Module
	{		
		
		/// <summary>
		/// Returns the number of stored animals listed, and obj is not read.
		/// </summary>
		public int Init (object obj)
		{
			int listNo = 0;

			// 表示リストテーブルをクリア
			PresentationMenuMainAnimalHouseListModel.Truncate (false);
			
			//
			// 表示用リストの作成
			//		
			//ソートは行われておらず、IDで行われている
			foreach (UserAnimalModel userAnimalModel in UserAnimalModel.Find ()
                .Where (m => m.IslandMasterId == EdenConstants.STORED_ANIMAL_ISLAND_MASTER_ID)
                .Where (m => m.Id != EdenConstants.FRIEND_MODEL_INSTANCEID)) {

				int rarity = MasterAnimalModel.Get (userAnimalModel.AnimalMasterId).Rarity;

				PresentationMenuMainAnimalHouseListModel pm = PresentationMenuMainAnimalHouseListModel.Get (listNo, true);
				pm.Id = listNo;
				pm.InstanceId = userAnimalModel.Id;
				pm.GrayStamp = false;
				// The stamp name is built from the rarity, so rarity 4 gives "RARITY4".
				pm.ListAnimalStamp = "RARITY" + rarity.ToString ();
				pm.ListRarityDisplay = false;
				pm.ListRarity = new DigitNum (rarity, 10, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
				pm.SelectAnimel = false;
				pm.Thumbnail = new UIAnimalData (userAnimalModel.AnimalMasterId, userAnimalModel.Step, false, true, userAnimalModel.CharmMasterId);
				pm.Save (false);
				listNo++;
			}

			PresentationMenuMainAnimalHouseModel pmm = PresentationMenuMainAnimalHouseModel.Get (true);
			// The count and the limit are both two-digit displays, with the count right-aligned
			// and the limit left-aligned.
			pmm.Box = new DigitNum (listNo, 2, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
			pmm.ChangeAnimation = "NORMAL_STOP";
			// The empty message and the title exclude each other, so an empty house shows the
			// message and hides the title.
			pmm.EmptyMessage = listNo == 0 ? true : false;
			pmm.EmptyMessageText = MasterTextModel.GetMessage ("MenuMainAnimalHouse_EmptyMessage");
			pmm.Max = new DigitNum (EdenUserModel.Get (true).AnimalStoredMax, 2, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
			pmm.SalePrice = new DigitNum (0, 10, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
			pmm.TitleMessageBg = "NORMAL";
			pmm.TitleMessage = listNo == 0 ? false : true;
			pmm.TitleMessageText = MasterTextModel.GetMessage ("MenuMainAnimalHouse_PutTitle");
			pmm.SellingPrice = "HIDE_STOP";
			pmm.ChangeAnimation = "NORMAL_STOP";
			pmm.SellingPrice = string.Empty;
			
			// The 4-inch Retina check runs first. An iPad gets its own sell panel but keeps the
			// normal mode button.
			if (ClientCapability.Is4inchRetina ()) {
				pmm.sellPanel = "IPHONE5";
				pmm.ChangeModeButton = "IPHONE5";
			} else if (ClientCapability.IsiPad ()) {
				pmm.sellPanel = "IPAD";
				pmm.ChangeModeButton = "NORMAL";
			} else {
				pmm.sellPanel = "NORMAL";
				pmm.ChangeModeButton = "NORMAL";
			}
			
			pmm.Save (true);		
			
			return listNo;
		}

		/// <summary>
		///アートワーク切り替え終了後の処理
		/// </summary>
		public void SetChangeEnd (bool isNormal)
		{
			//ArtWork切り替え
			PresentationMenuMainAnimalHouseModel pmm = PresentationMenuMainAnimalHouseModel.Get (true);
			pmm.SellingPrice = "SHOW_STOP";
			pmm.ChangeAnimation = "SELL_STOP";
			
			if (isNormal) {
				pmm.SellingPrice = "HIDE_STOP";
				pmm.ChangeAnimation = "NORMAL_STOP";
			}
			
			pmm.Save (false);
			
			
		}
		
		/// <summary>
		///切り替え後にTrue、切り替え前にFalse
		/// </summary>
		public void ChangeList (bool isNormal)
		{
			//ArtWork切り替え
			PresentationMenuMainAnimalHouseModel pmm = PresentationMenuMainAnimalHouseModel.Get (true);

			//売値を表示
			pmm.SellingPrice = "SHOW";
			pmm.ChangeAnimation 
				= pmm.TitleMessageBg
				= "SELL";
			
			pmm.TitleMessageText = MasterTextModel.GetMessage ("MenuMainAnimalHouse_SellTitle");
			
			if (isNormal) {
				//売値を隠す
				pmm.SellingPrice = "HIDE";
				pmm.ChangeAnimation = pmm.TitleMessageBg
					= "NORMAL";
					
				pmm.TitleMessageText = MasterTextModel.GetMessage ("MenuMainAnimalHouse_PutTitle");
					
				//長押し防止のため
				pmm.SalePrice = new DigitNum (0, 10, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);//Blank
					
				//全て戻す
				foreach (PresentationMenuMainAnimalHouseListModel pm in PresentationMenuMainAnimalHouseListModel.Find ().Where (pm => pm.SelectAnimel == true)) {
					pm.SelectAnimel = false;
					pm.Save (true);
				}
			}
			
			pmm.Save (true);
		}

		/// <summary>
		/// Toggles one row, then re-sums the price over all selected rows instead of adjusting the
		/// previous total. With rows worth 100 and 250 selected the total is 350, and toggling the
		/// 250 row off gives 100.
		/// </summary>
		public void Select (int index)
		{
			PresentationMenuMainAnimalHouseListModel pm = PresentationMenuMainAnimalHouseListModel.Get (index, true);
			pm.SelectAnimel = !pm.SelectAnimel;
			pm.Save (true);
			
			//金額選出
			int SalePrice = 0;
			foreach (PresentationMenuMainAnimalHouseListModel pm2 in PresentationMenuMainAnimalHouseListModel.Find ().Where (m => m.SelectAnimel == true)) {
				SalePrice += (new AnimalSellModule ()).GetSellPrice (pm2.InstanceId);
			}
			
			PresentationMenuMainAnimalHouseModel pmm = PresentationMenuMainAnimalHouseModel.Get (true);
			pmm.SalePrice = new DigitNum (SalePrice, 10, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
			pmm.Save (true);
		}
	}
}
