/*
 * Sells the selected animal and plays its removal on the map. Sell reads the active map element
 * and sends a one-animal sell request. Its response callback updates the deck, stored charms and
 * points, then detaches the animal's LWF view and hands it to the sell effect. Inside the effect,
 * attachBalloonAnimal places the animal under a balloon, and the point gain is shown as digits.
 * GetSellPrice computes the displayed price from master data on its own.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden {
	public class AnimalSellModule {

		public AnimalSellModule() {
		}

		public void Sell() {
			PresentationActiveMapElementModel active = PresentationActiveMapElementModel.Get(false);
			if (active != null && active.Type != (int)MasterObjectTypeModel.ObjectType.ANIMAL) {
				throw new EdenException("[{0}] wrong object type. active.Type = {1}", "AnimalSellModule", active.Type.ToString());
			}
			long instanceId = active.InstanceId;
			UserAnimalModel userAnimalModel = UserAnimalModel.Get(instanceId, true);
			CommunicationModule communicationModule = new CommunicationModule();
			long[] userAnimalIdList = new long[1];
			userAnimalIdList[0] = instanceId;
			// Everything in this delegate runs only once the server answers.
			communicationModule.AnimalSell(userAnimalModel.IslandMasterId, userAnimalIdList, delegate(Response res) {
				JsonData resultData = res.Data;
				// userDeck, userAnimalCharmStoredの反映
				UserDeckModel userDeckModel = UserDeckModel.Get(true);
				// The slot is removed locally, then the deck sent in the response is applied over
				// it.
				userDeckModel.RemoveSlotId(instanceId);
				UserCommonModule userCommonModule = new UserCommonModule();
				userCommonModule.UpdateDeck(res.Data["user_deck"], false);
				AnimalCharmModule animalCharmModule = new AnimalCharmModule();
				animalCharmModule.UpdateModels(res.Data["user_animal_charm_stored"], false);
				UserAnimalModel model = UserAnimalModel.Get(instanceId, true);
				// The charm is unequipped after the stored charm list from the response has been
				// applied.
				model.UnequipAnimalCharm();					

				// ポイント
				JsonData localPoint = resultData["local_point"];
				int beforePoint = System.Convert.ToInt32(localPoint["before_point"].ToString());
				int afterPoint = System.Convert.ToInt32(localPoint["after_point"].ToString());
				// Before 1200 and after 1450 give a gain of 250, which the effect displays.
				int diffPoint = afterPoint - beforePoint;
				UserStatusModel userStatusModel = UserStatusModel.Get(true);
				userStatusModel.Point = afterPoint;
				userStatusModel.Save();

				LwfViewMap viewMap = ViewEngine.GetInstance().Map;
				MapElement mapElement = viewMap.GetMapElement(typeof(PresentationAnimalModel), instanceId);
				// Returning here, or at the LwfAnimal check below, also skips the effect, the
				// sound and deleteAnimalModel, so the UserAnimalModel is kept.
				if (mapElement == null) {
					return;
				}
				// アニメーションオブジェクト準備
				LwfAnimal tAnimal = mapElement.DetachLwfObject() as LwfAnimal;
				if (tAnimal == null) {
					return;
				}
				if (tAnimal.HasCollider()) {
					tAnimal.SetEnabledBoxCollider(false);
				}

				PresentationAnimalModel presentationAnimal = PresentationAnimalModel.Get(instanceId, true);
				PresentationMapEffectModule effectModule = new PresentationMapEffectModule();
				Action<System.Object> onLoad = delegate(System.Object obj) {
					LwfBase tLwfBase = obj as LwfBase;

					tLwfBase.SetMovieDelegate("Animal", delegate(LWF.Movie pMovie) { 
						attachBalloonAnimal(tLwfBase, tAnimal, instanceId);
					});

					// ポイント
					tLwfBase.SetMovieDelegate("DigitNum_Lp", delegate(LWF.Movie pMovie) {
						// The label is chosen by digit count: a gain of 250 selects "D3".
						pMovie.GotoLabel("D" + diffPoint.ToString().Length);
						tLwfBase.SetDigitNumObject("DigitNum_Lp", diffPoint, Jalsato.Ville.DigitNum.BlankDigitType.Blank, 10, Jalsato.Ville.DigitNum.AlignType.RIGHT);
					});
				};
				effectModule.SetData(PresentationMapEffectModule.EffectType.effect_animal_sell, presentationAnimal.PositionX, presentationAnimal.PositionY,
				    -GridPosition.MAP_GRID_Z_MAX, 0.0f, onLoad);

				// サウンド
				SoundEngine soundEngine = SoundEngine.GetInstance();
				soundEngine.PlaySE("Code.SellingAnimal");

				// モデルの削除
				deleteAnimalModel(instanceId);
			});
		}

		public int GetSellPrice(long instanceId) {
			UserAnimalModel userAnimal = UserAnimalModel.Get(instanceId, true);
			MasterAnimalModel masterAnimal = MasterAnimalModel.Get(userAnimal.AnimalMasterId);
			float coefficient = 1.0f;
			// Step 1 sells at coefficient 1.0. Other steps take the coefficient for that step and
			// the species' rarity.
			if (userAnimal.Step != 1) {
				coefficient = AnimalSellBalanceModel.Get(userAnimal.Step, masterAnimal.Rarity, true).Coefficient;
			}
			// Rounds to the nearest ten, with halves going up: a PriceBase of 125 at coefficient
			// 1.0 gives 12.5, then 13, then 130.
			return (int)(Math.Round(masterAnimal.PriceBase * coefficient / 10.0, MidpointRounding.AwayFromZero) * 10);
		}
			
		private void deleteAnimalModel(long instanceId) {
			// Truncating the active element table clears the current selection before the animal
			// record is removed.
			if (PresentationActiveMapElementModel.TableExists) {
				PresentationActiveMapElementModel.Truncate(false);
			}
			
			UserAnimalModel model = UserAnimalModel.Get(instanceId, true);
			model.Remove(true);
		}

		private void attachBalloonAnimal(LwfBase pLwfBase, LwfAnimal pLwfAnimal, long pInstanceId) {
			string lwfName = string.Format("animal_{0}", pInstanceId);
			pLwfBase.AttachLWF("Animal", pLwfAnimal, lwfName);
			pLwfAnimal.lwf.property.ScaleTo(1.0f, 1.0f);

			// The animal is shown without its shadow while it sits in the balloon.
			if (pLwfAnimal.lwf["Animal"] != null) {
				pLwfAnimal.lwf["Animal"].GotoLabel("NO_SHADOW");
			}
			// Shifts the animal's depth by half a grid margin relative to the effect.
			float zOffset = -GridPosition.MAP_GRID_Z_MARGIN / 2.0f;
			pLwfAnimal.factory.zOffset += zOffset;

			float height = 0f;
			LWF.Format.ProgramObject data = pLwfAnimal.GetProgramObjectData("collider");
			if (data != null) {
				System.Object matrix = pLwfAnimal.GetMatrix(data);
				if (matrix is LWF.Translate) {
					LWF.Translate translate = (LWF.Translate)matrix;
					// Height is derived from the "collider" object: with height 40 and translateY
					// -60 it is -(20 - 60) = 40. It stays 0 when there is no collider or its
					// matrix is not a Translate.
					height = -(data.height / 2 + translate.translateY);
				}
			}

			string lwfNameBackground = string.Format("animal_balloon_{0}", pInstanceId);
			string lwfData = "balloon";
			LwfMisc lwfMisc = new GameObject(lwfNameBackground).AddComponent<LwfMisc>();
			lwfMisc.Init(lwfData, pLwfBase, "Animal", lwfNameBackground, 0, true);
			lwfMisc.AddLoadCallback((LWFObject lwfObject) => {
				LWF.LWF lwfMiscLwf = lwfObject.lwf;
				Action<LWF.Movie> movieAction = (LWF.Movie movie) => {
					// The balloon is moved up by that height, so it lines up with the animal's
					// collider.
					movie.MoveTo(0, -height);
				};
				lwfMiscLwf.SetMovieEventHandler("_root", null, null, null, null, null, movieAction);
			});
		}
	}
} // Jalsato.Service.Eden
