/*
 * Keeps the tutorial-plus message model. Init fills empty fields with defaults, and SetMessage
 * stores a message under the given frame label and puts its text into one of three slots chosen by
 * label suffix. SetLabel and GetLabel write and read the frame label alone. Button mirrors
 * MessageArrow after both Init and SetMessage.
 */
using System;
using System.Text;
using Jalsato.Ville;

/// <summary>
/// [Tutorialplus] View
/// </summary>
namespace Jalsato.Service.Eden
{
	/// <summary>
	/// [Tutorialplus] Moudle
	/// </summary>
	public class PresentationTutorialplusMessageModule : Module
	{
		public PresentationTutorialplusMessageModule () {}

		/// <summary>
		/// Init
		/// </summary>
		public void Init (object obj)
		{
			PresentationTutorialplusMessageModel model = PresentationTutorialplusMessageModel.Get();

			// Empty Mc and MessageArrow default to "HIDE", and empty text fields are set to
			// string.Empty so none of them stays null.
			model.Mc = string.IsNullOrEmpty(model.Mc) ? "HIDE" : model.Mc;
			model.Message = string.IsNullOrEmpty(model.Message) ? string.Empty : model.Message;
			model.MessageArrow = string.IsNullOrEmpty(model.MessageArrow) ? "HIDE" : model.MessageArrow;

			model.MessageText = string.IsNullOrEmpty(model.MessageText) ? string.Empty : model.MessageText;
			model.MessageRightText = string.IsNullOrEmpty(model.MessageRightText) ? string.Empty : model.MessageRightText;
			model.Message2Text = string.IsNullOrEmpty(model.Message2Text) ? string.Empty : model.Message2Text;

			model.Button = model.MessageArrow;

			model.Save();
		}

		/// <summary>
		/// setter. message => Message, label => Mc
		/// </summary>
		public void SetMessage (string message, string label, bool hasIcon)
		{
			// The message is encoded as UTF-8, converted to UTF-16 bytes and decoded again;
			// Message gets this result, while the text slots below get the original message.
			byte[] unicode = Encoding.UTF8.GetBytes(message);
			byte[] sjis = Encoding.Convert( Encoding.UTF8, Encoding.Unicode, unicode );
			string data = Encoding.Unicode.GetString(sjis);

			PresentationTutorialplusMessageModel model = PresentationTutorialplusMessageModel.Get();
			model.Mc = label;
			model.Message = data;
			model.MessageArrow = hasIcon ? "SHOW" : "HIDE"; 

			// A label ending in "_B" writes Message2Text, one ending in "_RT" writes
			// MessageRightText, and any other label writes MessageText; the other two slots are
			// not assigned here.
			if (label.EndsWith("_B")) {
				model.Message2Text = message;
			} else if (label.EndsWith("_RT")) {
				model.MessageRightText = message;
			} else {
				model.MessageText = message;
			}

			model.Button = model.MessageArrow;

			model.Save();
		}

		/// <summary>
		/// setter. label => Mc
		/// </summary>
		public void SetLabel (string label)
		{
			PresentationTutorialplusMessageModel model = PresentationTutorialplusMessageModel.Get();
			model.Mc = label;
			model.Save();
		}

		/// <summary>
		/// getter. Mc => label
		/// </summary>
		public string GetLabel ()
		{
			PresentationTutorialplusMessageModel model = PresentationTutorialplusMessageModel.Get();
			return model.Mc;
		}
	}
}
