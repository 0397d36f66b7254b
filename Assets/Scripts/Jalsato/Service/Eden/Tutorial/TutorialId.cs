/*
 * Values are set explicitly and run contiguously from 1 to 9, so reordering the members does not
 * change them.
 */
namespace Jalsato.Service.Eden.Tutorial
{
	/// <summary>
	/// チュートリアルID（1-8 が初心者チュートリアルの各パート、9 が経験者向けの交配）
	/// </summary>
	public enum TutorialId
	{
		BeginnerIntroduction = 1,
		BeginnerPlanting = 2,
		BeginnerPlantGem = 3,
		BeginnerHarvesting = 4,
		BeginnerAnimalEncounter = 5,
		BeginnerRareAnimal = 6,
		BeginnerAnimalMax = 7,
		BeginnerEnding = 8,
		ExperiencedAnimalBreeding = 9,
	}
}
