/*
 * Waits for Effect_GrowthComplete. ShouldSkip returns false only for the exact command
 * PopupEffectMagicberry.lwf.Done.
 */
namespace Jalsato.Service.Eden.Tutorial
{
	public class PlantGemEffect : WaitEvent
	{
		public PlantGemEffect () : base(TutorialEvent.Effect_GrowthComplete)
		{
		}
		
		public override bool ShouldSkip (TutorialEvent e, object obj)
		{
			if (e == TutorialEvent.CommandEngine_Execute)
			{
				var command = (string)obj;
				if (command == "PopupEffectMagicberry.lwf.Done")
				{
					return false;
				}
			}
			return true;
		}
	}
}
