/*
 * Command step for the normal map confirm OK or Cancel. Init passes arrow value 3 for OK and 1 for
 * Cancel, and logs any other event.
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden.Tutorial
{
	public class ConfirmPlant : CommandBase
	{
		public ConfirmPlant (TutorialEvent e) : base(e)
		{
		}
		
		public override void Init()
		{
			switch(mEvent)
			{
			case TutorialEvent.MapConfirmNormal_OkPress:
				PresentationMapConfirmNormalModule presentationMapConfirmNormalModule = new PresentationMapConfirmNormalModule();
				presentationMapConfirmNormalModule.SetArrow(3);
				break;
			case TutorialEvent.MapConfirmNormal_CancelPress:
				PresentationMapConfirmNormalModule presentationMapConfirmNormalModule2 = new PresentationMapConfirmNormalModule();
				presentationMapConfirmNormalModule2.SetArrow(1);
				break;
			default :
				ErrorEngine.LogWarning("unsupported event " + mEvent);
				break;
			}
		}

		public override void Dispose()
		{
			PresentationMapConfirmNormalModule presentationMapConfirmNormalModule = new PresentationMapConfirmNormalModule();
			// Value 4 is passed for every event, including one Init rejected.
			presentationMapConfirmNormalModule.SetArrow(4);
		}
	}
}
