/*
 * Binds the tutorial character presentation model to this LWF view. UpdateView maps two frame
 * entries onto named movies, GetUsePresentationModels declares that one model type, and OnPostLoad
 * starts its module after the base load.
 */
using System;
using Jalsato.Ville;

public class LwfTutorialCharacter : LwfIntegration
{
	public override void UpdateView()
	{
		base.UpdateView();
		SetTextMovieData<global::Jalsato.Service.Eden.PresentationTutorialCharacterModel> s_tutorial_character = new SetTextMovieData<global::Jalsato.Service.Eden.PresentationTutorialCharacterModel>(this, global::Jalsato.Service.Eden.PresentationTutorialCharacterModel.Get);
		s_tutorial_character.SetFrame("TutorialCharacter_Character_Frame", "Character");
		s_tutorial_character.SetFrame("TutorialCharacter_Mc_Frame", "Mc");

	}

	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[] {
			typeof(global::Jalsato.Service.Eden.PresentationTutorialCharacterModel),
		};
	}


	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		// Runs after base.OnPostLoad, so the module is initialised with the same loaded object the
		// base class has just handled.
		new global::Jalsato.Service.Eden.PresentationTutorialCharacterModule().Init(obj);
	}

}
