/*
 * Waits for the WindowAnimalEncounter.ShowRarity command, with no setup or teardown.
 */
namespace Jalsato.Service.Eden.Tutorial
{
	public class AnimalShowRarity : CommandBase
	{
		public AnimalShowRarity () : base(TutorialEvent.WindowAnimalEncounter_ShowRarity)
		{
		}
		
		public override void Init()
		{
		}

		public override void Dispose ()
		{
		}
	}
}
