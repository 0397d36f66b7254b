/*
 * Puts an animal away with an animation, then replaces the local animal records. Stored clears the
 * selection and detaches the animal's LWF view. It then starts the putaway effect, into which
 * attachAnimal places that view. Only after that does it delete the stored animal's model and
 * apply the server's animal list through AnimalModule.UpdateModel, without notifications.
 */
using UnityEngine;
using System;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden {
	public class AnimalStoredModule {

		public AnimalStoredModule() {
		}

		public void Stored(long instanceId, JsonData data) {
			new ActiveMapElementModule().Clear();

			LwfViewMap viewMap = ViewEngine.GetInstance().Map;
			MapElement mapElement = viewMap.GetMapElement(typeof(PresentationAnimalModel), instanceId);
			// These early returns also skip the deletion and the list update, so local records
			// stay unchanged when no view is found.
			if (mapElement == null) {
				return;
			}
			// アニメーションオブジェクト準備
			LwfAnimal tAnimal = mapElement.DetachLwfObject() as LwfAnimal;
			if (tAnimal == null) {
				return;
			}
			tAnimal.SetEnabledBoxCollider(false);

			startAnimalStoredEffect(instanceId, tAnimal);

			// 前処理が終わったので、更新しちゃって大丈夫。
			deleteAnimalModel(instanceId);
			updateAnimalModel(data);
		}

		private void updateAnimalModel(JsonData data) {
            // ペットの生成
			for (int i = 0; i < data.Count; i++) {
				JsonData objectData = data[i];
				AnimalModule animalModule = new AnimalModule();
				animalModule.UpdateModel(objectData, false);
			}
		}

		private void deleteAnimalModel(long instanceId) {
			UserAnimalModel model = UserAnimalModel.Get(instanceId, true);
			model.Remove(true);
		}

		private void startAnimalStoredEffect(long instanceId, LwfAnimal pLwfAnimal) {
			PresentationAnimalModel presentationAnimal = PresentationAnimalModel.Get(instanceId, true);

			PresentationMapEffectModule effectModule = new PresentationMapEffectModule();
			Action<System.Object> onLoad = delegate(System.Object obj) {
				LwfBase tLwfBase = obj as LwfBase;
				tLwfBase.SetMovieDelegate("Effect", delegate(LWF.Movie pMovie) { 
					UserAnimalModel model = UserAnimalModel.Get(instanceId, true);
					// A big animal makes the effect play its DOUBLE variant; any other animal gets
					// SINGLE.
					if (model.IsBig()) {
						pMovie.GotoLabel("DOUBLE");
					} else {
						pMovie.GotoLabel("SINGLE");
					}
				});
				tLwfBase.SetMovieDelegate("Animal", delegate(LWF.Movie pMovie) { 
					attachAnimal(tLwfBase, pLwfAnimal, instanceId);
				});
				// すばやく走り出す
				tLwfBase.lwf.SetEventHandler("RunStart", delegate(LWF.Movie movie, LWF.Button button) {
					if (pLwfAnimal.lwf["Animal"] != null) {
						pLwfAnimal.lwf["Animal"].GotoAndPlay("RUN");
					}
					SoundEngine soundEngine = SoundEngine.GetInstance();
					soundEngine.PlaySE("Code.AnimalStored.RunStart");
				});
				// 幕引き
				tLwfBase.lwf.SetEventHandler("CloseCurtain", delegate(LWF.Movie movie, LWF.Button button) {
					SoundEngine soundEngine = SoundEngine.GetInstance();
					soundEngine.PlaySE("Code.AnimalStored.CloseCurtain");
				});
			};
			effectModule.SetData(PresentationMapEffectModule.EffectType.effect_animal_putaway, presentationAnimal.PositionX, presentationAnimal.PositionY,
				-GridPosition.MAP_GRID_Z_MAX, 0.0f, onLoad);
		}

		private void attachAnimal(LwfBase pLwfBase, LwfAnimal pLwfAnimal, long pInstanceId) {
			string lwfName = string.Format("animal_{0}", pInstanceId);
			pLwfBase.AttachLWF("Animal", pLwfAnimal, lwfName);
			
			// The negative x scale mirrors the animal horizontally. It stands until the RunStart
			// event fires.
			pLwfAnimal.lwf.property.ScaleTo(-1.0f, 1.0f);
			if (pLwfAnimal.lwf["Animal"] != null) {
				pLwfAnimal.lwf["Animal"].GotoAndPlay("STAND");
			}
		}
	}
} // Jalsato.Service.Eden
