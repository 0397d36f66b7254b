/*
 * Init ignores its argument and copies the first ten strings of the opening letter text into
 * Message1 to Message10, then saves the model. An array with fewer than ten entries throws
 * IndexOutOfRangeException.
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationWindowLetterModule : Module
	{
		public PresentationWindowLetterModule ()
		{
		}
		
		public void Init (object obj)
		{
			PresentationWindowLetterModel model = PresentationWindowLetterModel.Get (true);
			string[] tempMessage = MasterTextModel.GetLetterMessage ("Opening", "WindowLetter");
			model.Message1 = tempMessage [0];
			model.Message2 = tempMessage [1];
			model.Message3 = tempMessage [2];
			model.Message4 = tempMessage [3];
			model.Message5 = tempMessage [4];
			model.Message6 = tempMessage [5];
			model.Message7 = tempMessage [6];
			model.Message8 = tempMessage [7];
			model.Message9 = tempMessage [8];
			model.Message10 = tempMessage [9];
			model.Save (true);
		}
	}
}
