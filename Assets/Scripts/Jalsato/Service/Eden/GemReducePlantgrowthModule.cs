/*
 * Spends gems to finish a plant's growth, using two calls that must pair up. Request gets the
 * response data and hands it to onSuccess, and UpdateModel applies that data to local models.
 * While a tutorial is running, Request sends nothing and builds a minimal JSON object holding only
 * the id. UpdateModel then routes that object to TutorialHack instead of reading plant_growth, so
 * both calls must see the same tutorial state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Jalsato.Ville.LitJson;
using Jalsato.Unity;


namespace Jalsato.Service.Eden
{
	/**
	 * 宝石で植物の生育時間を減らすモジュール.
	 */
	public class GemReducePlantgrowthModule
	{
		public void Request(long instanceId, int routeCode, System.Action<JsonData> onSuccess, System.Action<int> onFailure) {
			if (TutorialEngine.GetInstance().IsBusy) {
				// チュートリアル中であれば疑似成功
				string instanceIdJson = string.Format("{{\"id\":\"{0}\"}}", instanceId);
				// The doubled braces in the format string escape literal braces, so instance id 42
				// yields the text {"id":"42"}, with the id as a JSON string.
				onSuccess(JsonMapper.ToObject(instanceIdJson));
				return;
			}

			CommunicationModule m = new CommunicationModule();
			m.GemReducePlantgrowth(instanceId, routeCode,
				new global::System.Action<Response>((Response res) => {
					if (res.IsStatusOK)
					{
						JsonData d = res.Data;
						onSuccess(d);
					}
					else {
						onFailure(res.ErrorCode);
					}
				}),
				new List<int>(){
					30202
					, 30306
				}
			);
		}

		public void UpdateModel(JsonData resData) {
			if (TutorialEngine.GetInstance().IsBusy) {
				TutorialHack(resData);	// チュートリアルハック処理
				return;
			}

			PlantModule pm = new PlantModule();
			JsonData blossomList = resData["plant_growth"]["blossom"];
			// Each blossomed plant is saved with notification and gets a growth effect, plus an
			// animal icon when an animal is due.
			for(int i=0; i<blossomList.Count; i++) {
				JsonData plant = blossomList[i];
				pm.UpdateModel(plant, true);
				long instanceId = Convert.ToInt64(plant["id"].ToString());
				pm.AddGrowthEffectAction(instanceId);
				if (pm.IsAnimalComing(instanceId)) {
					pm.AddAnimalIconAction(instanceId);
				}
			}

			UserCommonModule ucm = new UserCommonModule();
			ucm.UpdatePlantCollection(resData["plant_growth"]["new_collection"]);
			ucm.UpdateQuest(resData["plant_growth"]["quest"]);
			ucm.UpdateStatus(resData, true);
		}

		/**
		 * チュートリアルハック処理.
		 */
		private void TutorialHack(JsonData resData) {
			long instanceId = Convert.ToInt64(resData["id"].ToString());
			UserPlantModel upm = UserPlantModel.Get(instanceId, true);
			upm.Step = (int)PlantModel.WorkStep.BLOSSOM;
			upm.Save(true);

			UserStatusModel userStatus = UserStatusModel.Get(true);
			// Because no server call was made, the gem cost is applied locally as exactly one gem.
			userStatus.Gem -= 1;
			userStatus.Save(true);

			new PlantModule().AddGrowthEffectAction(instanceId);

			// コマ消費
			TutorialEngine.GetInstance().Event(TutorialEvent.Effect_GrowthComplete, null);
		}
	}
}
