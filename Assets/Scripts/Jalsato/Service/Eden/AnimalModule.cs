/*
 * Keeps the client's user-animal records in step with server JSON and derives animal stats from
 * master data. UpdateModel copies a server animal object into the UserAnimalModel with the same
 * id, and passes it on to SetShareMessage when the object is flagged as the first animal.
 * UpdateCharm saves a new charm but takes position and direction from the animal currently drawn
 * on the map. CalculatePowerAndSpeed scales a stat between its bounds by growth step, and
 * RemoveFriendAnimal drops the friend animal's records.
 */
using UnityEngine;
using System;
using System.Collections;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden {

	public class AnimalModule {

	    public AnimalModule() {
	    }

	    public void UpdateModel(JsonData objectData, bool isNotify = true) {
			// モデルの生成
			long instanceId = System.Convert.ToInt64(objectData["id"].ToString());
			int islandMasterId = System.Convert.ToInt32(objectData["island_master_id"].ToString());
			int x = System.Convert.ToInt32(objectData["x"].ToString());
			int y = System.Convert.ToInt32(objectData["y"].ToString());
			int animalMasterId = System.Convert.ToInt32(objectData["animal_master_id"].ToString());
			int direction = System.Convert.ToInt32(objectData["direction"].ToString());
			int step = System.Convert.ToInt32(objectData["step"].ToString());
			int charmMasterId = System.Convert.ToInt32(objectData["charm_master_id"].ToString());
			// The friend animal counts as locatable only when both coordinates are nonzero; (0, 7)
			// or (3, 0) clears the flag.
			if (instanceId == EdenConstants.FRIEND_MODEL_INSTANCEID) {
				if (x != 0 && y != 0) {
					Game.Current.IsFriendAnimalLocatable = true;
				} else {
					Game.Current.IsFriendAnimalLocatable = false;
				}
			}
			// Every field is overwritten from the JSON. AnimalStoredModule passes isNotify false
			// here while it applies a whole list of animals.
			UserAnimalModel model = UserAnimalModel.Get(instanceId, true);
			model.Id = instanceId;                    
			model.IslandMasterId = islandMasterId;
			model.X = x;
			model.Y = y;
			model.AnimalMasterId = animalMasterId;
			model.Direction = direction;
			model.Step = step;
            model.CharmMasterId = charmMasterId;
            model.Save(isNotify);

            // The share event is pushed only when the key is present and its value is true.
            if (objectData["is_first_animal"] != null && (bool)objectData["is_first_animal"]) {
				SetShareMessage (objectData);
			}
		}

        public void UpdateCharm(JsonData objectData, bool isNotify = true) {
            int charmMasterId = System.Convert.ToInt32(objectData["charm_master_id"].ToString());
            // Only the charm and the id come from the JSON. If no PresentationAnimalModel exists
            // for the id, nothing is saved.
            long id = System.Convert.ToInt64(objectData["id"].ToString());
            PresentationAnimalModel animal = PresentationAnimalModel.Get(id, false);
            if (animal == null) {
                return;
            }
            GridPosition position;
            // The drawn position is converted back to grid cells, so the saved X and Y match where
            // the animal is shown. Island, species and step keep their stored values.
            GridPosition.GridPositionFromHitPoint(new Vector3(animal.PositionX, animal.PositionY, 0.0f), out position);
            int x = position.x;
            int y = position.y;
            int direction = animal.Direction;
            UserAnimalModel model = UserAnimalModel.Get(id, true);
            model.Id = id;
            model.X = x;
            model.Y = y;
            model.Direction = direction;
            model.CharmMasterId = charmMasterId;
            model.Save(isNotify);
        }

        public void SetShareMessage(JsonData json) {
			// シェア機能の受け渡し
			Hashtable userData = new Hashtable ();
			// Payload of the SHARE user event: the gem reward for sharing an animal, plus the
			// species and step of the animal being shared.
			userData.Add ("shareIncentiveGem", ShareIncentiveModel.Get (true).Animal);
			userData.Add ("animalMasterId", System.Convert.ToInt32 (json["animal_master_id"].ToString ()));
			userData.Add ("step", System.Convert.ToInt32 (json["step"].ToString ()));
			Game.Current.PushUserEvent (Main.UserEvent.EVENT_TYPE.SHARE, userData, false);
		}

		public int CalculatePowerAndSpeed(int min, int max, int step, int growthType, int charmBonus = 0)
		{
			// Steps 1 and 3 return the bounds directly. Any other step interpolates by the growth
			// type's Rate, read as a percentage.
			if (step == 1) {
				return min + charmBonus;
			} else if (step == 3) {
				return max + charmBonus;
			}

			MinigameAnimalGrowthBalanceModel model = MinigameAnimalGrowthBalanceModel.Get(growthType, true);

			// With min 10, max 15 and Rate 50, the value is 12.5, which rounds away from zero to
			// 13; charmBonus is then added.
			return (int)Math.Round( min + (max - min) * model.Rate / 100.0f, MidpointRounding.AwayFromZero) + charmBonus;
		}

		public void RemoveFriendAnimal()
		{
			UserAnimalModel userAnimalModel = UserAnimalModel.Get(EdenConstants.FRIEND_MODEL_INSTANCEID, false);
			UserFriendAnimalModel userFriendAnimalModel = UserFriendAnimalModel.Get(EdenConstants.FRIEND_MODEL_INSTANCEID, false);
			// Both records are looked up first. When no user animal exists, the method returns
			// before the friend animal record is touched, so that record stays.
			if (userAnimalModel == null) {
				return;
			}
			userAnimalModel.Remove(true);
			if (userFriendAnimalModel == null) {
				return;
			}
			userFriendAnimalModel.Remove(true);
		}
	}
} // Jalsato.Service.Eden
