/*
 * Init ignores its argument and saves the gacha window model with its list state set to "HIDDEN".
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationWindowGachaModule : Module
	{
		public PresentationWindowGachaModule ()
		{
		}
		
		public void Init (object obj)
		{
			PresentationWindowGachaModel model = PresentationWindowGachaModel.Get (true);	
			model.GachaList = "HIDDEN";
			model.Save (true);
		}
	}
}
