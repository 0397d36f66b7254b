/*
 * Plant helpers. They copy a server plant record into UserPlantModel, answer questions about a
 * plant's animal state and drive effects on the plant's map element. Effect work is wrapped in
 * callbacks handed to the map's AddCallBack for the plant's element, so it runs through the view
 * rather than at once. The animal icon is later found as a child LwfEffect whose object name
 * contains effect_animal_encounter, and its label is changed through the same callback path.
 * Growth counts and the shortest-time search look only at Step 0 plants on the active island.
 */
using UnityEngine;
using System;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;
using System.Linq;

namespace Jalsato.Service.Eden
{
	public class PlantModule
	{
		/// <summary>
		/// Null or empty data is ignored.
		/// </summary>
		public void UpdateModel(JsonData objectData, bool isNotify = true)
		{
			if (null == objectData || 0 >= objectData.Count) {
				return;
			}

			// Every field is parsed before any is assigned, so a conversion that throws leaves the
			// model unchanged.
			long id = Convert.ToInt64(objectData["id"].ToString());
			int islandMasterId = Convert.ToInt32(objectData["island_master_id"].ToString());
			int x = Convert.ToInt32(objectData["x"].ToString());
			int y = Convert.ToInt32(objectData["y"].ToString());
			int plantMasterId = Convert.ToInt32(objectData["plant_master_id"].ToString());
			int bonusExp = Convert.ToInt32(objectData["bonus_exp"].ToString());
			int bonusLp = Convert.ToInt32(objectData["bonus_lp"].ToString());
			string ptime = objectData["ptime"].ToString();
			int reduction = Convert.ToInt32(objectData["reduction"].ToString());
			int step = Convert.ToInt32(objectData["step"].ToString());

			UserPlantModel plant = UserPlantModel.Get(id);
			plant.Id = id;
			plant.X = x;
			plant.Y = y;
			plant.PlantMasterId = plantMasterId;
			plant.IslandMasterId = islandMasterId;
			plant.BonusExp = bonusExp;
			plant.BonusLp = bonusLp;
			plant.Ptime = ptime;
			plant.Reduction = reduction;
			plant.Step = step;
			plant.Save(isNotify);
		}
		
		/// <summary>
		/// 指定したプランツに動物アイコンが表示されているかどうか判定
		/// </summary>
		public bool HasAnimalIcon(long instanceId)
		{
			UserPlantModel plant = UserPlantModel.Get(instanceId, false);
			
			if (plant == null) {
				return false;
			}

			// マップエレメント取得
			LwfViewMap viewMap = ViewEngine.GetInstance().Map;
			MapElement mapElement = viewMap.GetMapElement(typeof(PresentationPlantModel), instanceId);
			
			if (null == mapElement)
			{
				return false;
			}
			
			// リソース名を条件に動物アイコン設置確認
			LwfEffect effect = mapElement.Lwf.gameObject.GetComponentInChildren<LwfEffect>();

			if (null == effect)
			{
				return false;
			}
			
			// GetComponentInChildren returns one component, so only the first LwfEffect under the
			// element decides the answer.
			string name = effect.transform.gameObject.name;
			
			if (name.Contains("effect_animal_encounter"))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// True only for a plant with a gimmick entry at Step 1; Harvest's neighbour search accepts
		/// such plants only at Step 2.
		/// </summary>
		public bool IsAnimalComing(long instanceId)
		{
			UserPlantModel plant = UserPlantModel.Get(instanceId, false);
			if (plant == null) {
				return false;
			}
				
			// 動物
			if (MasterPlantGimmickModel.Find().Where(lm => lm.PlantMasterId == plant.PlantMasterId).Count() > 0 && plant.Step == 1)
			{
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Needs all of: no tutorial running, an active hunt event with a master row, an existing
		/// plant, and one of the plant's gimmick animals being rare and targeted by the event.
		/// </summary>
		public bool IsSpecialAnimalIcon(long instanceId){
		
			if(TutorialEngine.GetInstance().IsBusy) return false;
			
			UserHuntEventModel eventModel = UserHuntEventModel.Get(false);
			if (eventModel == null) {
				return false;
			}
			
			int eventId = eventModel.HuntEventMasterId;
			
			MasterHuntEventModel huntEvent = MasterHuntEventModel.Get(eventId);
			if(huntEvent == null) return false;
			
			UserPlantModel plant = UserPlantModel.Get(instanceId, false);
			if (plant == null) {
				return false;
			}
			
			foreach(MasterPlantGimmickModel animal in MasterPlantGimmickModel.Find().Where(lm => lm.PlantMasterId == plant.PlantMasterId))
			{
				MasterAnimalModel animalModel = MasterAnimalModel.Get(animal.AnimalMasterId);
				
				if (null == animalModel)
				{
					continue;
				}
				
				// レアの場合に特別アイコン表示
				if(animalModel.IsRare())
				{
					// Type 1 accepts any rare animal; 2 needs a row linking this event and animal;
					// any other value moves on to the next animal.
					switch(huntEvent.TargetAnimalType)
					{
					// レア全般を対象とする
					case 1:
						return true;
					// 特定のレア動物を対象とする
					case 2:
						if(MasterHuntEventAnimalModel.Find().Where(lm => lm.EventMasterId == eventId && lm.AnimalMasterId == animalModel.Id).Any())
						{
							return true;
						}
						
						break;
					}
				}
			}

			return false;
		}
		
		/// <summary>
		/// Skips plants that already show the icon, then queues creation of the icon effect for
		/// when the map runs the plant's callbacks.
		/// </summary>
		public void AddAnimalIconAction(long instanceId)
		{	
			// 動物アイコンが存在する場合は終了
			if ( HasAnimalIcon (instanceId)) {
				return;
			}
			
			UserPlantModel plant = UserPlantModel.Get(instanceId, false);
			if (plant == null) {
				return;
			}
			
			LwfViewMap viewMap = ViewEngine.GetInstance().Map;
			System.Action callback  = () =>
			{
				MapElement mapElement = viewMap.GetMapElement(typeof(PresentationPlantModel), instanceId);
				
				if ( mapElement == null ) {
					return;
				}

				PresentationPlantModel presentationPlant = PresentationPlantModel.Get(instanceId);

				PresentationMapEffectModule effectPresentationModule = new PresentationMapEffectModule();
				effectPresentationModule.SetData(
					PresentationMapEffectModule.EffectType.effect_animal_encounter, 
					presentationPlant.PositionX, 
					presentationPlant.PositionY, 
					presentationPlant.PositionZ, 
					GetHeight(instanceId),
					(object obj)=>
                	{
						LwfBase dObj = (LwfBase)obj;

						// Parenting under the plant's element is what lets HasAnimalIcon and
						// SetAnimalIconLabel find the effect with GetComponentInChildren.
						dObj.gameObject.transform.parent = mapElement.Lwf.gameObject.transform;

						dObj.SetEventHandler("TapStart", (LWF.Movie movie, LWF.Button button) =>{
							SoundEngine.GetInstance().PlaySE("Code.AnimalIconPress");
						});
						
						// On release, a running tutorial receives AnimalIcon_Press, the event
						// AnimalIconPress waits for, and the plant becomes the active map element.
						dObj.ColliderReleaseAction = (object subObj) => 
						{
							if(TutorialEngine.GetInstance().IsBusy)
							{
								TutorialEngine.GetInstance().Event(TutorialEvent.AnimalIcon_Press);
							}
							ActiveMapElementModule activeMapElementModule = new ActiveMapElementModule();
							activeMapElementModule.SetByPlantInstanceId(instanceId);
						};
						LwfMovieUtility.SetMovieDelegate(dObj, "Balloon", (LWF.Movie pMovie) => 
	                    {
							// The label is chosen when the movie delegate runs, so it reflects the
							// hunt event state at that moment.
							if(IsSpecialAnimalIcon(instanceId)){
	                        	pMovie.GotoLabel("SPECIAL");
							}else{
								pMovie.GotoLabel("NORMAL");
							}
	                    });
					}, (object obj)=>
					{
						
					});
			};
			
			viewMap.AddCallBack(typeof(PresentationPlantModel), instanceId, callback);
		}

		public void FinishAnimalIcon(long instanceId)
		{
			SetAnimalIconLabel(instanceId, "DONE_START");
		}

		public void RestartAnimalIcon(long instanceId)
		{
			SetAnimalIconLabel(instanceId, "LOOP");
		}

		public void TapAnimalIcon(long instanceId)
		{
			SetAnimalIconLabel(instanceId, "TAP");
		}

		/// <summary>
		/// The label is applied to the child movie named Effect; a missing plant, element, effect
		/// or movie leaves the icon unchanged.
		/// </summary>
		private void SetAnimalIconLabel(long instanceId, string label)
		{
			UserPlantModel plant = UserPlantModel.Get(instanceId, false);
			if (plant == null) {
				return;
			}

			LwfViewMap viewMap = ViewEngine.GetInstance().Map;
			System.Action callback  = () =>
			{
				MapElement mapElement = viewMap.GetMapElement(typeof(PresentationPlantModel), instanceId);
				
				if ( mapElement == null ) {
					return;
				}
				
				LwfEffect effect = mapElement.Lwf.gameObject.GetComponentInChildren<LwfEffect>();

				if (null == effect)
				{
					return;
				}
				if(effect.lwf["Effect"] != null)
				{
					effect.lwf["Effect"].GotoAndPlay(label);
				}
			};
			
			viewMap.AddCallBack(typeof(PresentationPlantModel), instanceId, callback);
		}

		/// <summary>
		/// completed is passed to SetData unchanged; if the presentation model is missing when the
		/// callback runs, it is never used.
		/// </summary>
		public void AddGrowthEffectAction(long instanceId, System.Action<object> completed = null)
		{
			UserPlantModel plant = UserPlantModel.Get(instanceId, false);
			if (plant == null) {
				return;
			}
			
			LwfViewMap viewMap = ViewEngine.GetInstance().Map;
			System.Action callback  = () =>
			{
				PresentationPlantModel presentationPlant = PresentationPlantModel.Get(instanceId, false);
				if (presentationPlant == null) {
					return;
				}
				
				PresentationMapEffectModule effectPresentationModule = new PresentationMapEffectModule();

				effectPresentationModule.SetData(
					PresentationMapEffectModule.EffectType.effect_plant_growth, 
					presentationPlant.PositionX, 
					presentationPlant.PositionY, 
					presentationPlant.PositionZ, 
					GetHeight(instanceId),
					null, completed);


			};
			
			viewMap.AddCallBack(typeof(PresentationPlantModel), instanceId, callback);
		}

		/// <summary>
		/// Returns 0 and logs a warning when the element is not on the map, so callers then pass
		/// height 0.
		/// </summary>
		public float GetHeight(long instanceId)
		{
			LwfViewMap viewMap = ViewEngine.GetInstance().Map;
			MapElement mapElement = viewMap.GetMapElement(typeof(PresentationPlantModel), instanceId);
			
			float height = 0;
			
			if (null != mapElement)
			{
				height = mapElement.Height();
			}
			else
			{
				Jalsato.Ville.ErrorEngine.LogWarning ("mapElement is null.");
			}
			
			return height;
		}

		public int GetNumGrowing()
		{
			return UserPlantModel.Find().Where(m => m.Step == 0 && m.IslandMasterId==EdenUserModel.Get().ActiveIslandId).Count();
		}

		public int GetMagicberryNumForGrowth(long instanceId)
		{
			// During the tutorial the cost is fixed at 1, the same value FakePlantTime shows.
			if(TutorialEngine.GetInstance().IsBusy) return 1;

			int restTime = new PlantConfirmModule ().GetRestTime (instanceId);	
			return UserBalanceModel.Get().GetGemNumByRestTime(restTime);
		}

		/// <summary>
		/// Returns false with instanceId 0 when no Step 0 plant exists on the active island.
		/// </summary>
		public bool GetShortestProgressTimePlant(out long instanceId)
		{
			bool found = false;
			bool isFirst = true;
			PlantConfirmModule plantConfirmModule = new PlantConfirmModule();
			int shortestRestTime = 0;
			instanceId = 0;
			foreach(UserPlantModel plant in UserPlantModel.Find().Where(m => m.Step == 0 && m.IslandMasterId == EdenUserModel.Get().ActiveIslandId))
			{
				long carrentInstanceId = plant.Id;
				int restTime = plantConfirmModule.GetRestTime (carrentInstanceId);
				// The strict comparison keeps the first plant found when rest times tie.
				if (isFirst || shortestRestTime > restTime) {
					instanceId = carrentInstanceId;
					shortestRestTime = restTime;
					isFirst = false;
				}
				found = true;
			}
			return found;
		}
	}
}
