/*
 * Waits for the WindowAnimalEncounter.ThrowPress command through CommandBase. Init shows the
 * encounter window's first tutorial arrow, and Dispose dismisses that arrow.
 */
namespace Jalsato.Service.Eden.Tutorial
{
	public class AnimalThrowPress : CommandBase
	{
		public AnimalThrowPress () : base(TutorialEvent.WindowAnimalEncounter_ThrowPress)
		{
		}
		
		public override void Init()
		{
			PresentationWindowAnimalEncounterModule animalEncounterModule = new PresentationWindowAnimalEncounterModule();
			animalEncounterModule.ShowTutorialArrow1();
		}

		public override void Dispose()
		{
			PresentationWindowAnimalEncounterModule animalEncounterModule = new PresentationWindowAnimalEncounterModule();
			animalEncounterModule.DismissTutorialArrow1();
		}
	}
}
