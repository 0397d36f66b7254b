/*
 * Shows the minigame help popup, with fourteen message texts and paging frames bound to
 * PresentationPopupHelpMinigameModel. OnPostLoad keeps the load argument as the tutorial state and
 * hands it to the module. Each PageN handler sets the visibility of the NextButton toggle. The
 * toggle is hidden on page 14 always, and on pages 5, 8, 11, 12 and 13 when the stored state is
 * one of the two tutorial values tied to that page.
 */
using System;
using UnityEngine;

public class LwfPopupHelpMinigame : LwfIntegration {
	/// <summary>
	/// Tutorial state taken from the load argument and compared with MinigameModel.Tutorial values
	/// in the page handlers.
	/// </summary>
	private int currentTutorialState;

	public LwfPopupHelpMinigame () : base() {
	}
	
	/// <summary>
	/// The paging frames and the numbered NextButtonP toggles are bound here; the page handlers
	/// below change only the plain NextButton toggle.
	/// </summary>
	override public void UpdateView () {
		base.UpdateView ();
		
		Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationPopupHelpMinigameModel> info = new Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationPopupHelpMinigameModel>(this, Jalsato.Service.Eden.PresentationPopupHelpMinigameModel.Get);
		
		info.SetFrame("PopupHelpMinigame_Mc_Frame","Mc");
		info.SetText("PopupHelpMinigame_Message10Text_Text","Message10Text","PopupHelpMinigame_Message10Text");
		info.SetText("PopupHelpMinigame_Message11Text_Text","Message11Text","PopupHelpMinigame_Message11Text");
		info.SetText("PopupHelpMinigame_Message12Text_Text","Message12Text","PopupHelpMinigame_Message12Text");
		info.SetText("PopupHelpMinigame_Message13Text_Text","Message13Text","PopupHelpMinigame_Message13Text");
		info.SetText("PopupHelpMinigame_Message14Text_Text","Message14Text","PopupHelpMinigame_Message14Text");
		info.SetText("PopupHelpMinigame_Message1Text_Text","Message1Text","PopupHelpMinigame_Message1Text");
		info.SetText("PopupHelpMinigame_Message2Text_Text","Message2Text","PopupHelpMinigame_Message2Text");
		info.SetText("PopupHelpMinigame_Message3Text_Text","Message3Text","PopupHelpMinigame_Message3Text");
		info.SetText("PopupHelpMinigame_Message4Text_Text","Message4Text","PopupHelpMinigame_Message4Text");
		info.SetText("PopupHelpMinigame_Message5Text_Text","Message5Text","PopupHelpMinigame_Message5Text");
		info.SetText("PopupHelpMinigame_Message6Text_Text","Message6Text","PopupHelpMinigame_Message6Text");
		info.SetText("PopupHelpMinigame_Message7Text_Text","Message7Text","PopupHelpMinigame_Message7Text");
		info.SetText("PopupHelpMinigame_Message8Text_Text","Message8Text","PopupHelpMinigame_Message8Text");
		info.SetText("PopupHelpMinigame_Message9Text_Text","Message9Text","PopupHelpMinigame_Message9Text");
		info.SetVisible("PopupHelpMinigame_NextButtonP11_Toggle","NextButtonP11");
		info.SetVisible("PopupHelpMinigame_NextButtonP12_Toggle","NextButtonP12");
		info.SetVisible("PopupHelpMinigame_NextButtonP13_Toggle","NextButtonP13");
		info.SetVisible("PopupHelpMinigame_NextButtonP5_Toggle","NextButtonP5");
		info.SetVisible("PopupHelpMinigame_NextButtonP8_Toggle","NextButtonP8");
		info.SetVisible("PopupHelpMinigame_NextButton_Toggle","NextButton");
		info.SetFrame("PopupHelpMinigame_Paging10_Frame","Paging10");
		info.SetFrame("PopupHelpMinigame_Paging11_Frame","Paging11");
		info.SetFrame("PopupHelpMinigame_Paging12_Frame","Paging12");
		info.SetFrame("PopupHelpMinigame_Paging13_Frame","Paging13");
		info.SetFrame("PopupHelpMinigame_Paging14_Frame","Paging14");
		info.SetFrame("PopupHelpMinigame_Paging1_Frame","Paging1");
		info.SetFrame("PopupHelpMinigame_Paging2_Frame","Paging2");
		info.SetFrame("PopupHelpMinigame_Paging3_Frame","Paging3");
		info.SetFrame("PopupHelpMinigame_Paging4_Frame","Paging4");
		info.SetFrame("PopupHelpMinigame_Paging5_Frame","Paging5");
		info.SetFrame("PopupHelpMinigame_Paging6_Frame","Paging6");
		info.SetFrame("PopupHelpMinigame_Paging7_Frame","Paging7");
		info.SetFrame("PopupHelpMinigame_Paging8_Frame","Paging8");
		info.SetFrame("PopupHelpMinigame_Paging9_Frame","Paging9");
	}
	
	override public System.Type[] GetUsePresentationModels () {
		return new System.Type[] { 
			typeof( Jalsato.Service.Eden.PresentationPopupHelpMinigameModel ), 
		};
	}
	
	override public void OnPostLoad (object obj) {
		base.OnPostLoad (obj);

		// Unboxing needs obj to be a boxed int; any other type or null throws here, before the
		// module is created.
		currentTutorialState = (int)obj;

		Jalsato.Service.Eden.PresentationPopupHelpMinigameModule _module = new Jalsato.Service.Eden.PresentationPopupHelpMinigameModule();
		_module.Init(obj);

		CanEscape = true;
	}
	
	#region ButtonEvent

	/// <summary>
	/// Pages 1 to 4, 6, 7, 9 and 10 always show the next button.
	/// </summary>
	public void Page1(object obj)
	{
		DisplayNextButton(true);
	}

	public void Page2(object obj)
	{
		DisplayNextButton(true);
	}

	public void Page3(object obj)
	{
		DisplayNextButton(true);
	}

	public void Page4(object obj)
	{
		DisplayNextButton(true);
	}

	/// <summary>
	/// Hides the button for TUTORIAL_1 and TUTORIAL_7 and shows it for every other state.
	/// </summary>
	public void Page5(object obj)
	{
		if (currentTutorialState==(int)(Jalsato.Service.Eden.MinigameModel.Tutorial.TUTORIAL_1) || currentTutorialState==(int)(Jalsato.Service.Eden.MinigameModel.Tutorial.TUTORIAL_7))
		{
			DisplayNextButton(false);
		}else{
			DisplayNextButton(true);
		}
	}

	public void Page6(object obj)
	{
		DisplayNextButton(true);
	}

	public void Page7(object obj)
	{
		DisplayNextButton(true);
	}

	/// <summary>
	/// Same pattern as Page5, with TUTORIAL_2 and TUTORIAL_8 hiding the button.
	/// </summary>
	public void Page8(object obj)
	{
		if (currentTutorialState==(int)(Jalsato.Service.Eden.MinigameModel.Tutorial.TUTORIAL_2) || currentTutorialState==(int)(Jalsato.Service.Eden.MinigameModel.Tutorial.TUTORIAL_8))
		{
			DisplayNextButton(false);
		}else{
			DisplayNextButton(true);
		}
	}

	public void Page9(object obj)
	{
		DisplayNextButton(true);
	}

	public void Page10(object obj)
	{
		DisplayNextButton(true);
	}

	/// <summary>
	/// Pages 11, 12 and 13 follow the same pattern with the pairs TUTORIAL_3 and 9, TUTORIAL_4 and
	/// 10, and TUTORIAL_5 and 11.
	/// </summary>
	public void Page11(object obj)
	{
		if (currentTutorialState==(int)(Jalsato.Service.Eden.MinigameModel.Tutorial.TUTORIAL_3) || currentTutorialState==(int)(Jalsato.Service.Eden.MinigameModel.Tutorial.TUTORIAL_9))
		{
			DisplayNextButton(false);
		}else{
			DisplayNextButton(true);
		}
	}

	public void Page12(object obj)
	{
		if (currentTutorialState==(int)(Jalsato.Service.Eden.MinigameModel.Tutorial.TUTORIAL_4) || currentTutorialState==(int)(Jalsato.Service.Eden.MinigameModel.Tutorial.TUTORIAL_10))
		{
			DisplayNextButton(false);
		}else{
			DisplayNextButton(true);
		}
	}
	
	public void Page13(object obj)
	{
		if (currentTutorialState==(int)(Jalsato.Service.Eden.MinigameModel.Tutorial.TUTORIAL_5) || currentTutorialState==(int)(Jalsato.Service.Eden.MinigameModel.Tutorial.TUTORIAL_11))
		{
			DisplayNextButton(false);
		}else{
			DisplayNextButton(true);
		}
	}
	
	/// <summary>
	/// The final page hides the button whatever the tutorial state.
	/// </summary>
	public void Page14(object obj)
	{
		DisplayNextButton(false);
	}

	/// <summary>
	/// Shared by every page handler; each call passes SetMovieDelegate a new delegate that captures
	/// this call's switcher value.
	/// </summary>
	public void DisplayNextButton(bool switcher)
	{
		Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(this, "PopupHelpMinigame_NextButton_Toggle", delegate(LWF.Movie pMovie) {
			pMovie.SetVisible(switcher);
		});
	}


	#endregion
}
