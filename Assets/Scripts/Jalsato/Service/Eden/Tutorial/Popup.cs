/*
 * Fills the present message window with two lines and opens Window.Message.Present. Dispose closes
 * it again. The step is built on WindowMessagePresent_OkPress.
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden.Tutorial
{
	public class Popup : CommandBase
	{
		string message1;
		string message2;
		public Popup (string message1, string message2) : base (TutorialEvent.WindowMessagePresent_OkPress)
		{
			this.message1 = message1;
			this.message2 = message2;
		}
		
		public override void Init ()
		{
			new PresentationWindowMessagePresentModule().SetMessage(message1, message2, true);
			ViewEngine.GetInstance().AddView("Window.Message.Present");
		}
		
		public override void Dispose ()
		{
			ViewEngine.GetInstance().RemoveView("Window.Message.Present", true);
		}
	}
}
