/*
 * Applies timed growth results for plants and breeding sites. Request issues a check through
 * CommunicationModule. When the response arrives, it runs the plant handler and then the breeding
 * handler, each according to its flag, before calling the optional onResponse. Both handlers
 * update every returned entry, but fire effects and icons only for entries on the island active at
 * that moment; the rest are saved without notification.
 */
using System;
using UnityEngine;
using Jalsato.Ville.LitJson;
using Jalsato.Unity;


namespace Jalsato.Service.Eden
{
	/**
	 * 植物と繁殖所の成長結果を処理するモジュールです。.
	 */
	public class GrowthModule
	{
		public void Request(bool checkPlantGrowth, bool checkBreedingGrowth, System.Action onResponse = null) {
			CommunicationModule m = new CommunicationModule();
			m.Check(!checkPlantGrowth, checkBreedingGrowth, new System.Action<Response>((Response res) => {
				if (checkPlantGrowth) {
					plantGrowthResponse(res);
				}

				if (checkBreedingGrowth) {
					breedingGrowthResponse(res);
				}

				if (onResponse != null) {
					onResponse();
				}
			}), null, true);
		}

		private void plantGrowthResponse(Response res) {
			JsonData data = res.Data;
			//response without plant_growth.blossom is not need to process.
			if (data.Count == 0 || (data["plant_growth"] == null || data["plant_growth"]["blossom"] == null)) {
				return;
			}

			PlantModule pm = new PlantModule();

			JsonData blossomList = data["plant_growth"]["blossom"];
			int activeIslandId = EdenUserModel.Get(true).ActiveIslandId;
			for (int i = 0; i < blossomList.Count; i++) {
				JsonData plant = blossomList[i];
				long instanceId = Convert.ToInt64(plant["id"].ToString());
				int islandMasterId = Convert.ToInt32(plant["island_master_id"].ToString());
				// With active island 3, a plant reporting island_master_id 5 is saved with
				// isNotify false and gets no effect or icon.
				bool isNotify = (activeIslandId == islandMasterId) ? true : false;
				pm.UpdateModel(plant, isNotify);
				if (isNotify) {
					pm.AddGrowthEffectAction(instanceId);
					if (pm.IsAnimalComing(instanceId)) {
						pm.AddAnimalIconAction(instanceId);
					}
				}
			}

			UserCommonModule ucm = new UserCommonModule();
			// Collection and quest updates run for every response that has blossoms, whichever
			// island the plants are on.
			ucm.UpdatePlantCollection(data["plant_growth"]["new_collection"]);
			ucm.UpdateQuest(data["plant_growth"]["quest"]);
		}

		private void breedingGrowthResponse(Response res) {
			JsonData data = res.Data;
			if (data.Count == 0 || data["breeding_growth"] == null) {
				return;
			}
			JsonData breedingList = data["breeding_growth"];
			int activeIslandId = EdenUserModel.Get(true).ActiveIslandId;
			for (int i = 0; i < breedingList.Count; i++) {
				bool isDragging = false;
				long instanceId = 0;
				int islandMasterId = 0;
				if (breedingList[i] != null && breedingList.Count != 0) {
					instanceId = Convert.ToInt64(breedingList[i]["id"].ToString());
					islandMasterId = Convert.ToInt32(breedingList[i]["island_master_id"].ToString());
					isDragging = PresentationBreedingModel.Get(instanceId, true).IsDragging;
				}
				// A site the player is dragging is updated without notification, so an
				// active-island entry whose IsDragging is true gets no icon.
				bool isNotify = (!isDragging && activeIslandId == islandMasterId) ? true : false;
				AnimalBreedingModule abm = new AnimalBreedingModule();
				abm.UpdateUserModel(breedingList[i], isNotify);
				if (isNotify) {
					abm.CheckAndAddAnimalIconAction(instanceId);
				}
			}
		}
	}
}
