/*
 * Waits for the WindowAnimalEncounter.GetSuccessClosePress command through CommandBase. Init shows
 * the encounter window's second tutorial arrow, and Dispose dismisses that arrow.
 */
namespace Jalsato.Service.Eden.Tutorial
{
	public class AnimalGetSuccessClosePress : CommandBase
	{
		public AnimalGetSuccessClosePress () : base(TutorialEvent.WindowAnimalEncounter_GetSuccessClosePress)
		{
		}
		
		public override void Init()
		{
			PresentationWindowAnimalEncounterModule animalEncounterModule = new PresentationWindowAnimalEncounterModule();
			animalEncounterModule.ShowTutorialArrow2();
		}

		public override void Dispose ()
		{
			PresentationWindowAnimalEncounterModule animalEncounterModule = new PresentationWindowAnimalEncounterModule();
			animalEncounterModule.DismissTutorialArrow2();
		}
	}
}
