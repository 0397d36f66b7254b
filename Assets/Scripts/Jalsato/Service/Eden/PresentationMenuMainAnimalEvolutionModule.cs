/*
 * Builds the evolution screen for one owned animal by listing partner animals it can be bred with
 * and previewing the results for the chosen pair. Init clears the list table, finds partner master
 * ids from open breeding rows in both directions, and writes owned step-3 copies first, then one
 * greyed placeholder (instance id 0) for each partner the player lacks. Init then calls Select on
 * row 0, which highlights it and fills the price and up to three result slots. GetSelectId reads
 * back whichever row carries either highlight flag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationMenuMainAnimalEvolutionModule : Module
	{
		public PresentationMenuMainAnimalEvolutionModule ()
		{
		}
		
		/// <summary>
		/// Expects obj to be a boxed long instance id, since the cast throws on any other boxed
		/// type. Returns the number of rows written, which is zero for a non-adult base or when no
		/// open breeding pair exists.
		/// </summary>
		public int Init (object obj)
		{			
			// 表示リストテーブルをクリア
			PresentationMenuMainAnimalEvolutionListModel.Truncate (false);

			// 指定されたIDのアニマルが存在しない場合はエラー
			long baseId = (long)obj;
			UserAnimalModel baseAnimal = UserAnimalModel.Get (baseId);

			if (baseAnimal == null) {
				throw new EdenException ("UserAnimal not found. instanceId={0}", baseId);
			} 
			
			//
			// 表示用リストの作成			
			//
			string noMaterialMessage = string.Empty;
			int listNo = 0;
			bool hasMaterial = false;

			if (baseAnimal.IsAdult ()) {

				noMaterialMessage = MasterTextModel.GetMessage ("MenuMainAnimalEvolution_MessageText3");

				// Partners come from open breeding rows in both directions: rows where this animal
				// is the base give their material, and rows where it is the material give their
				// base, so a pair defined only one way still lists the other animal.
				var expectMaterialAnimals = MasterAnimalBreedingModel.Find ()
						.Where (m => m.BaseAnimalId == baseAnimal.AnimalMasterId)
						.Where (m => MasterAnimalBreedingEventModel.IsOpen (m.Id))
						.Select (m => new { m.MaterialAnimalId })
						.Distinct ().ToList ();
					
				var expectMaterialAnimals2 = MasterAnimalBreedingModel.Find ()
						.Where (m => m.MaterialAnimalId == baseAnimal.AnimalMasterId)
						.Where (m => MasterAnimalBreedingEventModel.IsOpen (m.Id))
						.Select (m => new { MaterialAnimalId = m.BaseAnimalId })
						.Distinct ().ToList ();
				
				expectMaterialAnimals.AddRange (expectMaterialAnimals2);
				// The anonymous type compares by its MaterialAnimalId value, so this Distinct
				// drops a partner found in both directions; for example partners [7, 9] and [9,
				// 12] merge to [7, 9, 12].
				expectMaterialAnimals = expectMaterialAnimals.Distinct ().ToList ();

				ArrayList materialInstanceIds = new ArrayList ();
				ArrayList materialAnimalMasterIds = new ArrayList ();			
				foreach (var materialAnimal in expectMaterialAnimals) {
	
					bool isAdd = false;
					// Several owned copies of one partner each get their own row, and the friend
					// instance is never offered.
					foreach (UserAnimalModel userAnimal in UserAnimalModel.Find ().Where (m => m.AnimalMasterId == materialAnimal.MaterialAnimalId && !(m.Id == EdenConstants.FRIEND_MODEL_INSTANCEID))) {
						//
						// 所持アニマルの中にIDが自分自身のIDと同じものがないかを確認。
						// 同じものがあった場合はスキップする。
						// 同じアニマルを当アニマル、素材アニマル両方に所持している場合は、
						// 両方に含める。
						//
						if (userAnimal == null || userAnimal.Id == baseId) {
							continue;
						}
		
						//
						// 大人のアニマルの場合、
						// 覚醒が大人状態の場合は
						// 序数5のアニマル表示はせず、
						// 序数3のアニマルのみを表示する。
						//
						if (userAnimal.Step != 3) {
							continue;
						}
						
						//
						// アニマルをリストに追加
						//
						isAdd = true;
						materialInstanceIds.Add (new MaterialAnimalInfo {
							Id = userAnimal.Id,
							AnimalMasterId = userAnimal.AnimalMasterId
						});
						
					}
					
					// A partner with no eligible owned copy still gets one row with instance id 0,
					// so it appears greyed out.
					if (isAdd == false) {
						materialAnimalMasterIds.Add (new MaterialAnimalInfo {
							Id = 0,
							AnimalMasterId = materialAnimal.MaterialAnimalId
						});
					}
				}
				
				if (materialInstanceIds.Count > 0) {
					hasMaterial = true;
				}				
				// Owned rows go first and placeholders after them, so row 0, which Init
				// preselects, is an owned animal whenever one exists.
				materialInstanceIds.AddRange (materialAnimalMasterIds);
				
				
				foreach (MaterialAnimalInfo materialAnimal in materialInstanceIds) {
					PresentationMenuMainAnimalEvolutionListModel pm = PresentationMenuMainAnimalEvolutionListModel.Get (listNo, true);
					
					pm.Id = listNo;
					pm.InstanceId = materialAnimal.Id;
					pm.AnimalMasterId = materialAnimal.AnimalMasterId;
					UserAnimalModel userAnimal = UserAnimalModel.Get (materialAnimal.Id, true); 
					pm.Thumbnail = new UIAnimalData (materialAnimal.AnimalMasterId, 3, false, true, userAnimal.CharmMasterId);
					pm.Rarity = MasterAnimalModel.Get (materialAnimal.AnimalMasterId).Rarity;
					pm.SelectedIcon = false;
					pm.SelectedIconGray = false;
					// Instance id 0 is the placeholder marker that Select and GetSelectId also
					// test.
					pm.IconGrayout = (materialAnimal.Id == 0) ? true : false;
					pm.Save (false);

					listNo++;
				}
			} else {
				noMaterialMessage = MasterTextModel.GetMessage ("MenuMainAnimalEvolution_MessageText3_IsNotAdult");
			}
			
			//
			// 初期選択を行う
			//
			if (listNo != 0) {
				// Preselecting row 0 also fills the price and result slots before the messages
				// below are written. Notification is off here, and the Save(true) at the end is
				// the notifying save.
				Select (baseId, 0, false);
			}
			
			//
			// 表示データを初期化
			//
			PresentationMenuMainAnimalEvolutionModel pmm = PresentationMenuMainAnimalEvolutionModel.Get (true);
			// hasMaterial counts only owned rows, so a list holding only greyed placeholders still
			// shows the no-material message.
			if (hasMaterial) {
				pmm.MessageText1 = MasterTextModel.GetMessage ("MenuMainAnimalEvolution_MessageText1");
			} else {
				pmm.MessageText1 = MasterTextModel.GetMessage ("MenuMainAnimalEvolution_MessageText1_HasNotMaterial");
			}
			pmm.MessageText2 = MasterTextModel.GetMessage ("MenuMainAnimalEvolution_MessageText2");
			pmm.MessageText3 = noMaterialMessage;
			
			// An empty list never reaches Select, so the result slots, price and button are
			// cleared here instead.
			if (listNo == 0) {
				pmm.Mc = "EMPTY";
				pmm.ResultThumbnail3 = pmm.ResultThumbnail2 = pmm.ResultThumbnail1 = null;
				pmm.ResultRarity3 = pmm.ResultRarity2 = pmm.ResultRarity1 = 0;
				pmm.Locked3 = pmm.Locked2 = pmm.Locked1 = false;
				pmm.RarityStar3 = pmm.RarityStar2 = pmm.RarityStar1 = false;
				pmm.Price = 0;
				pmm.EvolutionButton = "DISABLED";
			} else {
				pmm.Mc = "NORMAL";
			}
			pmm.Save (true);
			
			return listNo;
		}

		/// <summary>
		/// Moves the single selection to row index and rebuilds the cost and the three result slots
		/// for the base and partner pair. isNotify is passed to every Save in the method.
		/// </summary>
		public void Select (long baseId, int index, bool isNotify = true)
		{
			//
			//全ての選択を解除する
			//
			foreach (PresentationMenuMainAnimalEvolutionListModel pm in PresentationMenuMainAnimalEvolutionListModel.Find()) {
				//二つあるので両方解除
				pm.SelectedIcon = false;
				pm.SelectedIconGray = false;
				pm.Save (isNotify);
			}
			
			//指定したIndexのModelを選択にする。
			PresentationMenuMainAnimalEvolutionListModel selectedModel = PresentationMenuMainAnimalEvolutionListModel.Get (index, true);

			// A placeholder can be highlighted in grey, but it leaves the evolution button
			// disabled below.
			if (selectedModel.InstanceId != 0) {
				selectedModel.SelectedIcon = true;
				selectedModel.SelectedIconGray = false;
			} else {//不正解選択
				selectedModel.SelectedIcon = false;
				selectedModel.SelectedIconGray = true;
			}

			selectedModel.Save (isNotify);
			
			//コスト計算
			PresentationMenuMainAnimalEvolutionModel pmm = PresentationMenuMainAnimalEvolutionModel.Get (true);
			pmm.ResultThumbnail3 = pmm.ResultThumbnail2 = pmm.ResultThumbnail1 = null;
			pmm.ResultRarity3 = pmm.ResultRarity2 = pmm.ResultRarity1 = 0;
			pmm.Locked3 = pmm.Locked2 = pmm.Locked1 = false;
			pmm.ResultAnimalName3 = pmm.ResultAnimalName2 = pmm.ResultAnimalName1 = string.Empty;
			pmm.RarityStar3 = pmm.RarityStar2 = pmm.RarityStar1 = false;
			pmm.ResultStamp3 = pmm.ResultStamp2 = pmm.ResultStamp1 = false;
			if (selectedModel.InstanceId != 0) {
				pmm.EvolutionButton = "ENABLED";	
			} else {
				pmm.EvolutionButton = "DISABLED";	
			}
			
			// 選択モデルのマスターデータからイベントで覚醒させられるアニマルを探す
			UserAnimalModel baseModel = UserAnimalModel.Get (baseId);
			int baseAnimalMasterId = baseModel.AnimalMasterId;
			int materialAnimalMasterId = selectedModel.AnimalMasterId;
			// Tries base then material first and falls back to the reversed pair. These are the
			// same two directions Init used to collect partners, so a partner Init listed resolves
			// to an open row while the event state is unchanged.
			List<MasterAnimalBreedingModel> masterAnimalBreedings = MasterAnimalBreedingModel.Find ()
					.Where (m => m.BaseAnimalId == baseAnimalMasterId)
					.Where (m => m.MaterialAnimalId == materialAnimalMasterId)
					.Where (m => MasterAnimalBreedingEventModel.IsOpen (m.Id))
					.ToList ();

			if (!masterAnimalBreedings.Any ()) {
				masterAnimalBreedings = MasterAnimalBreedingModel.Find ()
					.Where (m => m.BaseAnimalId == materialAnimalMasterId)
					.Where (m => m.MaterialAnimalId == baseAnimalMasterId)
					.Where (m => MasterAnimalBreedingEventModel.IsOpen (m.Id))
					.ToList ();
			}
			
			// The price comes from the first matching row only, even when several rows list
			// different results.
			pmm.Price = masterAnimalBreedings[0].BreedLp;
			
			// Each breeding row fills one of three slots in list order, and a fourth row or beyond
			// matches no case and is not shown. A result stays locked unless its master id appears
			// in the collection.
			for (int i = 0; i < masterAnimalBreedings.Count; i++) {
				
				MasterAnimalModel animalModel = MasterAnimalModel.Get (masterAnimalBreedings[i].BreedAnimalId);
				bool locked = true;
				
				if (UserAnimalCollectionModel.Find ().Where (m => m.AnimalMasterId == animalModel.Id).Any ()) {
					locked = false;
				}
				switch (i + 1) {
				case 1:
					pmm.ResultThumbnail1 = new UIAnimalData (animalModel.Id, 1, false, true, 0);
					pmm.ResultRarity1 = animalModel.Rarity;
					pmm.Locked1 = locked;
					pmm.ResultAnimalName1 = animalModel.Name;
					pmm.ResultStamp1 = true;
					pmm.RarityStar1 = true;
					break;
				case 2:
					pmm.ResultThumbnail2 = new UIAnimalData (animalModel.Id, 1, false, true, 0);
					pmm.ResultRarity2 = animalModel.Rarity;
					pmm.Locked2 = locked;
					pmm.ResultAnimalName2 = animalModel.Name;
					pmm.ResultStamp2 = true;
					pmm.RarityStar2 = true;
					break;
				case 3:
					pmm.ResultThumbnail3 = new UIAnimalData (animalModel.Id, 1, false, true, 0);
					pmm.ResultRarity3 = animalModel.Rarity;
					pmm.Locked3 = locked;
					pmm.ResultAnimalName3 = animalModel.Name;
					pmm.ResultStamp3 = true;
					pmm.RarityStar3 = true;
					break;
				}
			}
			pmm.Save (isNotify);
		}
		
		/// <summary>
		/// Returns the instance id of the first row with either highlight, which is 0 when a
		/// placeholder is selected. It throws when nothing is selected, for example after Init
		/// returned 0.
		/// </summary>
		public long GetSelectId ()
		{
			// 選択されたIDを返す処理
			PresentationMenuMainAnimalEvolutionListModel selectedModel = PresentationMenuMainAnimalEvolutionListModel
					.Find ()
					.FirstOrDefault (pm => pm.SelectedIcon == true || pm.SelectedIconGray == true);
			if (selectedModel == null) {
				throw new EdenException ("SelectedAnimal not found.");
			}
			return selectedModel.InstanceId;
		}

		/// <summary>
		/// Pairs an instance id (0 for an unowned placeholder) with the partner's master id while
		/// Init orders the rows.
		/// </summary>
		private class MaterialAnimalInfo {
			public long Id { get; set; }
			public int AnimalMasterId { get; set; }
		}
	}
}
