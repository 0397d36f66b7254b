/*
 * Adds gameplay queries to the stored friend-animal record. Growth checks read Step, while charm,
 * power and speed values come from the animal's master entry. The evolution checks scan breeding
 * entries whose event is open, in either the base or the material role, and then search every
 * stored record via Find for a different adult of the paired species. Only UnequipAnimalCharm
 * writes, and it saves after clearing the charm.
 */
using System.Collections.Generic;
using System.Linq;

namespace Jalsato.Service.Eden
{
    public partial class UserFriendAnimalModel
    {
        /// <summary>
        /// The message key is "Animal_Step_" followed by the raw Step number, so Step 2 gives
        /// "Animal_Step_2".
        /// </summary>
        public string StepName { get { return MasterTextModel.GetMessage("Animal_Step_" + Step); } }

        public GridPosition GridPosition
        {
            get                { return new GridPosition(X, Y); }
            // Writes X and then Y as two separate field writes.
            set
            {
                X = value.x;
                Y = value.y;
            }
        }

        /// <summary>
        /// A rarity of 3 or more counts as rare.
        /// </summary>
        public bool IsRare() { return MasterAnimalModel.Get(AnimalMasterId).Rarity >= 3; }

        public bool IsBig()
        {
            MasterAnimalModel animalModel = MasterAnimalModel.Get(AnimalMasterId);
            return animalModel.IsBig();
        }

        /// <summary>
        /// Only Step3 counts as adult and only Step1 as baby, so Step2 is neither; CanGrow is true
        /// for any Step other than 3.
        /// </summary>
        public bool IsAdult() { return Step == (int)UserFriendAnimalModel.StepType.Step3; }

        public bool IsBaby() { return Step == (int)UserFriendAnimalModel.StepType.Step1; }

        public bool CanGrow() { return !IsAdult(); }

        /// <summary>
        /// Needs another record of the same species that is still a baby; the `m.Id != Id` test
        /// keeps this record from matching itself.
        /// </summary>
        public bool CanGrowInCurrentGarden() { return CanGrow() && Find().Where(m => m.AnimalMasterId == AnimalMasterId && m.Id != Id && m.IsBaby()).Any(); }


        public bool CanEquipCharm() { return MasterAnimalCharmModel.Find().Where(m => m.AnimalMasterId == AnimalMasterId).Any(); }

        public int EquipableCharmId()
        {
            List<MasterAnimalCharmModel> list = MasterAnimalCharmModel.Find().Where(m => m.AnimalMasterId == AnimalMasterId).ToList();
            // Takes the first matching charm in the order Find returns them, or 0 when the species
            // has none.
            return list.Count > 0 ? list.ElementAt(0).Id : 0;
        }

        public void UnequipAnimalCharm()
        {
            // Saves only when a charm is set, so an animal without a charm causes no write.
            if(CharmMasterId > 0)
            {
                CharmMasterId = 0;
                Save();
            }
        }

        public int CalculatePower()
        {
            MasterAnimalModel animalModel = MasterAnimalModel.Get(AnimalMasterId);
            // A positive CharmMasterId switches to the charm-aware formula; 0 or below uses the
            // base formula for the current Step.
            if(CharmMasterId > 0)
            {
                return animalModel.CalculatePowerWithCharm(Step, CharmMasterId);
            }
            return animalModel.CalculatePower(Step);
        }

        public int CalculateSpeed()
        {
            MasterAnimalModel animalModel = MasterAnimalModel.Get(AnimalMasterId);
            if(CharmMasterId > 0)
            {
                return animalModel.CalculateSpeedWithCharm(Step, CharmMasterId);
            }
            return animalModel.CalculateSpeed(Step);
        }

        public bool CanEvolve(               // NOTE: 進化できる判定
                              )
        {
            // True when any breeding entry with an open event names this species as its base or as
            // its material.
            return MasterAnimalBreedingModel.Find().Where(m => m.BaseAnimalId == AnimalMasterId &&
                                                               MasterAnimalBreedingEventModel.IsOpen(m.Id)).Any() || // NOTE: 基本種族として存在するかどうか

                   MasterAnimalBreedingModel.Find().Where(m => m.MaterialAnimalId == AnimalMasterId &&
                                                               MasterAnimalBreedingEventModel.IsOpen(m.Id)).Any() // NOTE: 素材種族として存在するかどうか
                ;
        }

        public bool CanEvolveInCurrentGarden()                                                                                                    // NOTE: 進化できる判定 所持してるか & 成長済み
        {
            // These cheap checks fail fast before the record scans below.
            if(!CanEvolve() || !IsAdult())
            {
                return false;
            }

            foreach(MasterAnimalBreedingModel breedingModel in MasterAnimalBreedingModel.Find().Where(m => m.BaseAnimalId == AnimalMasterId &&
                                                                                                           MasterAnimalBreedingEventModel.IsOpen(m.Id))) // NOTE: 進化のための親を持っているかどうか
            {
                // Looks for a different adult whose species is this entry's material.
                if(Find().Where(m => m.AnimalMasterId == breedingModel.MaterialAnimalId && m.Id != Id && m.IsAdult()).Any())
                {
                    return true;
                }
            }

            // This is the mirror case. With base 10 and material 20, a Step3 animal of species 20
            // returns true if another Step3 record of species 10 exists.
            foreach(MasterAnimalBreedingModel breedingModel in MasterAnimalBreedingModel.Find().Where(m => m.MaterialAnimalId == AnimalMasterId &&
                                                                                                           MasterAnimalBreedingEventModel.IsOpen(m.Id))) // NOTE: 進化のための親を持っているかどうか
            {
                if(Find().Where(m => m.AnimalMasterId == breedingModel.BaseAnimalId && m.Id != Id && m.IsAdult()).Any())
                {
                    return true;
                }
            }

            return false;
        }

        public bool InGarden()
        {
            // True only when the animal's island is the user's active island.
            return EdenUserModel.Get().ActiveIslandId == IslandMasterId;
        }

        public static bool HasLimitedAnimal()
        {
            // Looks up the master entry of every stored record until one is limited.
            return Find().Where(m => MasterAnimalModel.Get(m.AnimalMasterId).IsLimited()).Any(); // NOTE: 限定かどうか
        }
    }
}
