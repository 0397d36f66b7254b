/*
 * Builds the growth screen for one animal, using as materials the owned copies of the same master
 * animal at step 1, excluding the base itself and the friend instance. Rows are written to the
 * list table in the order Find yields them. Init preselects the first row and fills the price and
 * the next-step preview only when at least one material exists. Otherwise the screen goes to its
 * empty state. Select moves the single highlight and GetSelectId reads it back.
 */
using System.Linq;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationMenuMainAnimalGrowthModule : Module
	{
		public PresentationMenuMainAnimalGrowthModule ()
		{
		}
		
		/// <summary>
		/// Expects obj to be a boxed long instance id. Returns the number of materials listed.
		/// </summary>
		public int Init (object obj)
		{			
			// 表示リストテーブルをクリア
			PresentationMenuMainAnimalGrowthListModel.Truncate (false);

			// 指定されたIDのアニマルが存在しない場合はエラー
			long baseId = (long)obj;
			UserAnimalModel baseAnimal = UserAnimalModel.Get (baseId);

			if (baseAnimal == null) {
				throw new EdenException ("UserAnimal not found. instanceId={0}", baseId);
			} 

			//レアリティ取得
			int rarity = MasterAnimalModel.Get (baseAnimal.AnimalMasterId).Rarity;
			
			//
			// 素材アニマルのリストを表示用リストテーブルに追加
			//
			int listNo = 0;
			foreach (UserAnimalModel userAnimal in UserAnimalModel.Find ()
					.Where (m => m.AnimalMasterId == baseAnimal.AnimalMasterId)
					.Where (m => m.Step == 1)
					.Where (m => m.Id != baseId)
					.Where (m => m.Id != EdenConstants.FRIEND_MODEL_INSTANCEID)) {
				PresentationMenuMainAnimalGrowthListModel pm = PresentationMenuMainAnimalGrowthListModel.Get (listNo, true);
				pm.Id = listNo;
				pm.InstanceId = userAnimal.Id;
				pm.Thumbnail = new UIAnimalData (userAnimal.AnimalMasterId, userAnimal.Step, false, true, userAnimal.CharmMasterId);
				pm.Rarity = rarity;
				pm.SelectedIcon = false;
				// Only the first row starts selected, so GetSelectId has a row to return right
				// after a non-empty Init.
				if (listNo == 0) {
					pm.SelectedIcon = true;
				} 
				pm.Save (false);

				listNo++;
			}
			
			//
			// 表示データを初期化
			//
			PresentationMenuMainAnimalGrowthModel pmm = PresentationMenuMainAnimalGrowthModel.Get (true);
			pmm.MessageText1 = MasterTextModel.GetMessage ("MenuMainAnimalGrowth_MessageText1");
			pmm.MessageText2 = MasterTextModel.GetMessage ("MenuMainAnimalGrowth_MessageText2");
			pmm.MessageText3 = MasterTextModel.GetMessage ("MenuMainAnimalGrowth_MessageText3");
			if (listNo == 0) {
				pmm.Mc = "EMPTY";
				pmm.ResultThumbnail = null;
				pmm.Price = 0;
				pmm.ResultRarity = 0;
				pmm.GrowthButton = "DISABLED";
			} else {
				pmm.Mc = "NORMAL";
				// The cost is computed by the breeding module from the base instance alone, not
				// from the chosen material.
				pmm.Price = (new AnimalBreedingModule ()).GetGrowthCost (baseId);
				// The preview shows the base animal one step higher, for example step 1 becomes
				// step 2, drawn without the base's charm.
				pmm.ResultThumbnail = new UIAnimalData (baseAnimal.AnimalMasterId, baseAnimal.Step + 1, false, true, 0);
				pmm.ResultRarity = rarity;
				pmm.GrowthButton = "ENABLED";
			}
			pmm.Save (true);
		
			return listNo;
		}

		/// <summary>
		/// Clears every highlighted row before setting the new one, so one row stays selected.
		/// </summary>
		public void Select (int index)
		{
			//
			//全ての選択を解除する
			//
			foreach (PresentationMenuMainAnimalGrowthListModel pm in PresentationMenuMainAnimalGrowthListModel.Find ()
					.Where (pm => pm.SelectedIcon == true)) {
				pm.SelectedIcon = false;
				pm.Save (true);
			}
			
			PresentationMenuMainAnimalGrowthListModel selectedModel = PresentationMenuMainAnimalGrowthListModel.Get (index, true);
			selectedModel.SelectedIcon = true;
			selectedModel.Save (true);
		}
		
		public long GetSelectId ()
		{
			// 選択されたIDを返す処理
			PresentationMenuMainAnimalGrowthListModel selectedModel = PresentationMenuMainAnimalGrowthListModel
					.Find ()
					.FirstOrDefault (pm => pm.SelectedIcon == true);
			if (selectedModel == null) {
				throw new EdenException ("SelectedAnimal not found.");
			}
			return selectedModel.InstanceId;
		}
	}
}
