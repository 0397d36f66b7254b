/*
 * Fills the main menu movie from its presentation model (button frames, new and sale toggles,
 * minigame timer digits). On load it hides or initialises the menu module, then aligns the movie
 * bottom-right.
 */
using System;
using Jalsato.Ville;
using Jalsato.Service.Eden;

public class LwfMenuMainMenu : LwfIntegration {
	public override void UpdateView()
	{
		base.UpdateView();
		var setMovieData = new SetTextMovieData<PresentationMenuMainMenuModel>(
			this, 
			PresentationMenuMainMenuModel.Get);
		setMovieData
			.SetFrame("MenuMainMenu_FriendButton_Frame", "FriendButton")
			.SetFrame("MenuMainMenu_Mc_Frame", "Mc")
			.SetFrame("MenuMainMenu_MiniGameButton_Frame", "MiniGameButton")
			.SetVisible("MenuMainMenu_MinigameNew_Toggle", "MinigameNew")
			.SetDigitNum("MenuMainMenu_MinigameTimerHour_DigitNum", "MinigameTimerHour")
			.SetDigitNum("MenuMainMenu_MinigameTimerMinute_DigitNum", "MinigameTimerMinute")
			.SetDigitNum("MenuMainMenu_MinigameTimerSecond_DigitNum", "MinigameTimerSecond")
			.SetVisible("MenuMainMenu_MinigameTimer_Toggle", "MinigameTimer")
			.SetVisible("MenuMainMenu_NewIconFriend_Toggle", "NewIconFriend")
			.SetVisible("MenuMainMenu_NewIconOthers_Toggle", "NewIconOthers")
			.SetFrame("MenuMainMenu_OthersButton_Frame", "OthersButton")
			.SetVisible("MenuMainMenu_SaleIcon_Toggle", "SaleIcon")
			.SetFrame("MenuMainMenu_ShopButton_Frame", "ShopButton")
			.SetFrame("MenuMainMenu_TutorialArrow1_Frame", "TutorialArrow1")
			.SetFrame("MenuMainMenu_TutorialArrow2_Frame", "TutorialArrow2");
	}
	
	public override Type[] GetUsePresentationModels()
	{
		return new Type[] {
			typeof(PresentationMenuMainMenuModel)
		};
	}
	
	public override void OnPostLoad (object obj)
	{
		base.OnPostLoad (obj);
		
		var presentation = new PresentationMenuMainMenuModule ();
		
		// コールバックメソッドで受け取った情報が唯一の情報だったためこのような判断が必要
		if (obj != null) {
			// Any string argument hides the menu, whatever its value. Every other argument,
			// including null, initialises it.
			if (obj is string) {
				presentation.Hide ();
			} else {
				presentation.Init ();
			}
		} else {
			presentation.Init ();
		}
		CanEscape = true;
		
		ClientCapability.AlignBottomRight(lwf);
	}
}
