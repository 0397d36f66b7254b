/*
 * Derives gameplay values for one animal master row: power and speed at a growth step, with an
 * optional charm bonus. It also checks rarity, footprint size and limited-collection membership by
 * looking up related master tables through this row's ids.
 */
using System;
using System.Linq;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// MasterAnimal
	/// </summary>
	public partial class MasterAnimalModel : Model
	{
		public enum AnimalRarityType
		{
			NORMAL = 1,
			NORMAL_PLUS, 
			RARE, 
			RARE_PLUS, 
			SUPER_RARE
		}
		
		/// <summary>
		/// Takes the charm's Power bonus and passes it to CalculatePower; the charm row is looked
		/// up by charmId alone, not filtered to this animal.
		/// </summary>
		public int CalculatePowerWithCharm(int step, int charmId)
		{
			MasterAnimalCharmModel m = MasterAnimalCharmModel.Get(charmId);
			int charmBonus = m.Power;
			return CalculatePower(step, charmBonus);
		}
		
		public int CalculateSpeedWithCharm(int step, int charmId)
		{
			MasterAnimalCharmModel m = MasterAnimalCharmModel.Get(charmId);
			int charmBonus = m.Speed;
			return CalculateSpeed(step, charmBonus);
		}
		
		public int CalculatePower(int step, int charmBonus = 0)
		{
			int Min = PowerBase;
			int Max = PowerMax;
			int GrowthType = this.GrowthType;
			
			// Step1 yields PowerBase and Step3 yields PowerMax directly; any other step value
			// interpolates by the growth rate stored for this animal's GrowthType.
			if (step == (int)UserAnimalModel.StepType.Step1)
			{
				return Min + charmBonus;
			}
			else if (step == (int)UserAnimalModel.StepType.Step3)
			{
				return Max + charmBonus;
			}
		
			var growthBalanceModel = MinigameAnimalGrowthBalanceModel.Get(GrowthType, true);
			
			// Example: PowerBase 10, PowerMax 15 and Rate 50 give 10 + 5 * 50 / 100 = 12.5, which
			// rounds away from zero to 13; the charm bonus is added after rounding.
			return (int)Math.Round(Min + (float)(Max - Min) * growthBalanceModel.Rate / 100, MidpointRounding.AwayFromZero) + charmBonus;
		}
		
		public int CalculateSpeed(int step, int charmBonus = 0)
		{
			int Min = SpeedBase;
			int Max = SpeedMax;
			int GrowthType = this.GrowthType;
			
			if (step == (int)UserAnimalModel.StepType.Step1)
			{
				return Min + charmBonus;
			}
			else if (step == (int)UserAnimalModel.StepType.Step3)
			{
				return Max + charmBonus;
			}
		
			var growthBalanceModel = MinigameAnimalGrowthBalanceModel.Get(GrowthType, true);
			
			return (int)Math.Round(Min + (float)(Max - Min) * growthBalanceModel.Rate / 100, MidpointRounding.AwayFromZero) + charmBonus;
		}
		
		public int EquipableCharmId()
		{
			// Returns the Id of the first charm row, in Find order, whose AnimalMasterId matches
			// this animal, or 0 when none matches.
			var list = MasterAnimalCharmModel.Find().Where(m => m.AnimalMasterId == Id).ToList();
			if (list.Count > 0)
			{
				return list.ElementAt(0).Id;
			}
			return 0;
		}
		
		public bool CanEquipCharm()
		{
			return MasterAnimalCharmModel.Find().Where(m => m.AnimalMasterId == Id).Any();
		}
		
		public bool IsRare()
		{
			// RARE is 3, so RARE, RARE_PLUS and SUPER_RARE count as rare.
			return getData<int>("Rarity") >= (int)AnimalRarityType.RARE;
		}
		
		public bool IsBig()
		{
			MasterObjectTypeModel m = MasterObjectTypeModel.Get(TypeMasterId);
			// Both sides must be at least 2, so a 2 by 1 footprint is not big.
			if (m.SizeX >= 2 && m.SizeY >= 2) return true;
			return false;
		}
		
		public bool IsLimited()
		{
			MasterAnimalCollectionModel masterAnimalCollection = MasterAnimalCollectionModel.Get(Id);

			// An animal with no collection row is never limited.
			if (masterAnimalCollection == null)
				return false;
			
			int collectionMasterId = masterAnimalCollection.CollectionMasterId;

			MasterCollectionModel collection = MasterCollectionModel.Get(collectionMasterId);

			return collection.ConditionType == (int)MasterCollectionModel.BookCategoryType.LIMITED;
		}
	}
}
