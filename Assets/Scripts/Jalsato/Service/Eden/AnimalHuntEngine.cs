/*
 * Holds the state of one animal hunt as a single shared instance. Callers pass the server's JSON
 * results and ids through write-only properties, and setting AnimalMasterId also reads master data
 * to decide whether the hunt is rare. GetAnimalHuntModel returns one of three models: a tutorial
 * model built per tutorial id, a freshly read model for rare hunts, or a cached model filled from
 * the stored ids for other hunts. Those ids must therefore be set before the first call.
 * FinalizeHunting applies the held non-rare results, clears all AnimalHuntModel records and resets
 * every field for the next hunt.
 */
using Jalsato.Service.Eden;
using UnityEngine;
using Jalsato.Service.Eden.Tutorial;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
    public class AnimalHuntEngine
    {
        /// <summary>
        /// Starts true and goes back to true in FinalizeHunting; only the AnimalMasterId setter can
        /// make it false.
        /// </summary>
        private bool isRare;
        /// <summary>
        /// Cached tutorial model, kept until FinalizeTutorial.
        /// </summary>
        private AnimalHuntModel huntForTutorial;
        /// <summary>
        /// Cached non-rare model, built once and kept until FinalizeHunting.
        /// </summary>
        private AnimalHuntModel huntForNonRare;

        /// <summary>
        /// Compared with AnimalModel.Status.HUNT_SUCCESS by IsSuccess and when finalizing.
        /// </summary>
        private int huntStatus;
        private int animalMasterId;
        private long plantInstanceId;
        private int plantGimmickPropertyMasterId;

        private JsonData plantCollectionData;
        private JsonData animalData;
        private JsonData userPlantData;
		
		private static AnimalHuntEngine sInstance;

        private AnimalHuntEngine()
        {
            isRare = true;
        }

        public static AnimalHuntEngine GetInstance()
        {
            if (sInstance == null)
            {
                sInstance = new AnimalHuntEngine();
            }
            return sInstance;
        }

        /// <summary>
        /// Drops the shared instance, so the next GetInstance starts with empty fields and isRare
        /// true.
        /// </summary>
        public static void DestroyInstance()
        {
            sInstance = null;
        }

        /// <summary>
        /// Clears only the cache; stored records are left for the truncate in FinalizeHunting.
        /// </summary>
        public void FinalizeTutorial()
        {
            huntForTutorial = null;
        }

        public void FinalizeHunting()
        {
            if (!isRare)
            {
                // Runs before the fields below are cleared, because it reads the JSON data and the
                // status.
                FinalizeNonRareHunt();
            }
            AnimalHuntModel.Truncate(false);
            huntStatus = 0;
            animalMasterId = 0;
            plantInstanceId = 0;
            plantGimmickPropertyMasterId = 0;
            animalData = null;
            plantCollectionData = null;
            userPlantData = null;
            huntForNonRare = null;
            isRare = true;
        }

        /// <summary>
        /// Does nothing, not even the user plant update, when no non-rare model was ever built. On
        /// HUNT_SUCCESS it applies the animal data with its quest child and the plant collection
        /// data, each only when it is a JSON object. User plant data is applied whether or not the
        /// hunt succeeded. Both JSON values must be set before a successful finish.
        /// </summary>
        private void FinalizeNonRareHunt()
        {
            if (huntForNonRare == null)
            {
                return;
            }
            MasterAnimalModel masterAnimal = MasterAnimalModel.Get(huntForNonRare.AnimalMasterId);
            // Rarity is checked again from the cached model's own animal id.
            if (masterAnimal.IsRare())
            {
                return;
            }

            if (huntStatus == AnimalModel.Status.HUNT_SUCCESS)
            {
                if (animalData.IsObject)
                {
                    new AnimalModule().UpdateModel(animalData, true);

                    JsonData questData = animalData["quest"];
                    new UserCommonModule().UpdateQuest(questData);
                }
                if (plantCollectionData.IsObject)
                {
					AnimalHuntModule.UpdateUserPlantCollectionData(plantCollectionData);
                }
            }
            new PlantModule().UpdateModel(userPlantData, true);
        }

        public JsonData UserPlantData
        {
            set { userPlantData = value; }
        }

        public JsonData AnimalData
        {
            set { animalData = value; }
        }

        public JsonData PlantCollectionData
        {
            set { plantCollectionData = value; }
        }

        public int AnimalMasterId
        {
            set
            {
                animalMasterId = value;
                MasterAnimalModel masterAnimal = MasterAnimalModel.Get(animalMasterId);
                // The master record for the id must exist, because IsRare is called on it
                // directly.
                isRare = masterAnimal.IsRare();
            }
        }

        public long PlantInstanceId
        {
            set
            {
                plantInstanceId = value;
            }
        }

        public int PlantGimmickPropertyMasterId
        {
            set
            {
                plantGimmickPropertyMasterId = value;
            }
        }

        public int HuntStatus
        {
            set
            {
                huntStatus = value;
            }
        }

        /// <summary>
        /// During a tutorial every hunt counts as a success.
        /// </summary>
        public bool IsSuccess()
        {
            if (TutorialEngine.GetInstance().IsBusy)
            {
                return true;
            }
            return huntStatus == AnimalModel.Status.HUNT_SUCCESS;
        }

        /// <summary>
        /// Tutorial hunts ignore the stored ids. Encounter uses animal 1 with no remains required.
        /// The rare tutorial uses 22 with the master's RequiredCount. The max tutorial uses 22 with
        /// two fewer, so RequiredCount 5 gives 3. Other tutorial ids keep what Get returned, with
        /// RequiredRemains 0.
        /// </summary>
        public AnimalHuntModel GetAnimalHuntModel()
        {
            if (TutorialEngine.GetInstance().IsBusy)
            {
                if (huntForTutorial == null)
                {
                    huntForTutorial = AnimalHuntModel.Get(true);
                    huntForTutorial.RequiredRemains = 0;
                    switch ((TutorialId)TutorialEngine.GetInstance().Id)
                    {
                        case TutorialId.BeginnerAnimalEncounter:
                            huntForTutorial.AnimalMasterId = 1;
                            break;
                        case TutorialId.BeginnerRareAnimal:
                            huntForTutorial.AnimalMasterId = 22;
                            MasterAnimalModel masterAnimalModel = MasterAnimalModel.Get(huntForTutorial.AnimalMasterId);
                            huntForTutorial.RequiredRemains = masterAnimalModel.RequiredCount;
                            break;
                        case TutorialId.BeginnerAnimalMax:
                            huntForTutorial.AnimalMasterId = 22;
                            MasterAnimalModel masterAnimalModel2 = MasterAnimalModel.Get(huntForTutorial.AnimalMasterId);
                            huntForTutorial.RequiredRemains = masterAnimalModel2.RequiredCount - 2;
                            break;
                        default:
                            break;
                    }
                    huntForTutorial.Save(false);
                }
                return huntForTutorial;
            }

            if (isRare)
            {
				// Not cached: each call reads the record again.
				AnimalHuntModel model = AnimalHuntModel.Get(true);
                return model;
            }

            if (huntForNonRare == null)
            {
                // Later changes to the id fields do not reach this model until FinalizeHunting
                // clears it.
                huntForNonRare = AnimalHuntModel.Get(true);
                huntForNonRare.AnimalMasterId = animalMasterId;
                huntForNonRare.PlantInstanceId = plantInstanceId;
                huntForNonRare.PlantGimmickPropertyMasterId = plantGimmickPropertyMasterId;
                huntForNonRare.Save(false);
            }
            return huntForNonRare;
        }
    }
}
