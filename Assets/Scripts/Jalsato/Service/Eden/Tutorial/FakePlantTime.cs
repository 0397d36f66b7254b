/*
 * Rewrites the plant info model passed with each MenuSubInfoPlant_UpdateByTime event. The
 * magicberry cost is set to 1, and a countdown reading 0:00:00 becomes one second with the button
 * enabled. ShouldSkip returns true for every event.
 */
namespace Jalsato.Service.Eden.Tutorial
{
	public class FakePlantTime : System.IDisposable, IAction
	{
		public FakePlantTime()
		{
		}

		public void Init()
		{
		}
		
		public void Dispose()
		{
		}
		
		public bool ShouldSkip(TutorialEvent e, object obj)
		{
			if (e == TutorialEvent.MenuSubInfoPlant_UpdateByTime)
			{
				PresentationMenuSubInfoPlantModel subInfoPlantModel = (Jalsato.Service.Eden.PresentationMenuSubInfoPlantModel) obj;
				if(subInfoPlantModel.TimeHour.DisplayNumber == 0 && subInfoPlantModel.TimeMinute.DisplayNumber == 0 && subInfoPlantModel.TimeSecond.DisplayNumber == 0)
				{
					subInfoPlantModel.TimeSecond.DisplayNumber = 1;
					subInfoPlantModel.MagicberryButton = "ENABLED";
				}
				subInfoPlantModel.Magicberry = 1;
			}
			
			return true;
		}
	}
}
