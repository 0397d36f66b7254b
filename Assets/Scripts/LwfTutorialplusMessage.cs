/*
 * Binds the tutorial-plus message presentation model to this LWF view. UpdateView maps four frame
 * entries and three text entries; each text entry takes a third string beside its frame key and
 * movie name. GetUsePresentationModels lists that one model type, and OnPostLoad hands the loaded
 * object to a new module once the base class has loaded it.
 */
using System;
using Jalsato.Ville;

public class LwfTutorialplusMessage : LwfIntegration
{
	public override void UpdateView()
	{
		base.UpdateView();
		SetTextMovieData<global::Jalsato.Service.Eden.PresentationTutorialplusMessageModel> s_tutorialplus_message = new SetTextMovieData<global::Jalsato.Service.Eden.PresentationTutorialplusMessageModel>(this, global::Jalsato.Service.Eden.PresentationTutorialplusMessageModel.Get);
		s_tutorialplus_message.SetFrame("TutorialplusMessage_Button_Frame", "Button");
		s_tutorialplus_message.SetFrame("TutorialplusMessage_Mc_Frame", "Mc");
		s_tutorialplus_message.SetText("TutorialplusMessage_Message2Text_Text", "Message2Text", "TutorialplusMessage_Message2Text");
		s_tutorialplus_message.SetFrame("TutorialplusMessage_MessageArrow_Frame", "MessageArrow");
		s_tutorialplus_message.SetText("TutorialplusMessage_MessageRightText_Text", "MessageRightText", "TutorialplusMessage_MessageRightText");
		s_tutorialplus_message.SetText("TutorialplusMessage_MessageText_Text", "MessageText", "TutorialplusMessage_MessageText");
		s_tutorialplus_message.SetFrame("TutorialplusMessage_Message_Frame", "Message");

	}

	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[] {
			typeof(global::Jalsato.Service.Eden.PresentationTutorialplusMessageModel),
		};
	}


	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		// A fresh module is built on every load, and the view keeps no reference to it.
		new global::Jalsato.Service.Eden.PresentationTutorialplusMessageModule().Init(obj);
	}

}
