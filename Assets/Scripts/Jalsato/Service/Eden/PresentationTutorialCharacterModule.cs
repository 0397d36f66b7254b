using Jalsato.Ville;

/// <summary>
/// [TutorialCharacter] View
/// </summary>
namespace Jalsato.Service.Eden
{
	/// <summary>
	/// [TutorialCharacter] Moudle
	/// </summary>
	public class PresentationTutorialCharacterModule : Module
	{
		public PresentationTutorialCharacterModule () {}

		/// <summary>
		/// Init
		/// </summary>
		public void Init (object obj)
		{
			PresentationTutorialCharacterModel model = PresentationTutorialCharacterModel.Get();

			// A null or empty label becomes "HIDE", so the character stays hidden until SetLabel
			// is called. Labels that are already set are kept.
			model.Mc = string.IsNullOrEmpty(model.Mc) ? "HIDE" : model.Mc;
			model.Character = string.IsNullOrEmpty(model.Character) ? "HIDE" : model.Character;

			model.Save(false);
		}

		/// <summary>
		/// setter. label => Mc, Character
		/// </summary>
		public void SetLabel (string label)
		{
			PresentationTutorialCharacterModel model = PresentationTutorialCharacterModel.Get();
			// This setter always gives Mc and Character the same label.
			model.Mc = model.Character = label;
			model.Save();
		}

		/// <summary>
		/// getter. Mc => label
		/// </summary>
		public string GetLabel ()
		{
			PresentationTutorialCharacterModel model = PresentationTutorialCharacterModel.Get();
			return model.Mc;
		}
	}
}
