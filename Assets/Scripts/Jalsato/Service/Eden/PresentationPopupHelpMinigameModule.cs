/*
 * Init rebuilds the minigame help popup for one of twelve entry points, given as a boxed int in
 * obj. It loads fourteen tutorial texts and sets default next-button and paging flags. A switch
 * then picks the starting frame, locks some later pages and turns off at most one page's next
 * button before saving.
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationPopupHelpMinigameModule : Module
	{
		public override void Init(object obj)
		{
            // Truncate runs before Get, so the model filled below is fetched only after that call.
            PresentationPopupHelpMinigameModel.Truncate(false);

			var presentationPopupHelp = PresentationPopupHelpMinigameModel.Get(true);

			// メッセージ設定
			presentationPopupHelp.Message1Text = MasterTextModel.GetMessage("PopupHelpMinigame_TutorialMessage1");
			presentationPopupHelp.Message2Text = MasterTextModel.GetMessage("PopupHelpMinigame_TutorialMessage2");
			presentationPopupHelp.Message3Text = MasterTextModel.GetMessage("PopupHelpMinigame_TutorialMessage3");
			presentationPopupHelp.Message4Text = MasterTextModel.GetMessage("PopupHelpMinigame_TutorialMessage4");
			presentationPopupHelp.Message5Text = MasterTextModel.GetMessage("PopupHelpMinigame_TutorialMessage5");
			presentationPopupHelp.Message6Text = MasterTextModel.GetMessage("PopupHelpMinigame_TutorialMessage6");
			presentationPopupHelp.Message7Text = MasterTextModel.GetMessage("PopupHelpMinigame_TutorialMessage7");
			presentationPopupHelp.Message8Text = MasterTextModel.GetMessage("PopupHelpMinigame_TutorialMessage8");
			presentationPopupHelp.Message9Text = MasterTextModel.GetMessage("PopupHelpMinigame_TutorialMessage9");
			presentationPopupHelp.Message10Text = MasterTextModel.GetMessage("PopupHelpMinigame_TutorialMessage10");
			presentationPopupHelp.Message11Text = MasterTextModel.GetMessage("PopupHelpMinigame_TutorialMessage11");
			presentationPopupHelp.Message12Text = MasterTextModel.GetMessage("PopupHelpMinigame_TutorialMessage12");
			presentationPopupHelp.Message13Text = MasterTextModel.GetMessage("PopupHelpMinigame_TutorialMessage13");
			presentationPopupHelp.Message14Text = MasterTextModel.GetMessage("PopupHelpMinigame_TutorialMessage14");

			// By default the next buttons on pages 5, 8, 11, 12 and 13 are on. Each case below
			// turns off at most one of them.
			presentationPopupHelp.NextButtonP5 = presentationPopupHelp.NextButtonP8 = presentationPopupHelp.NextButtonP11 = presentationPopupHelp.NextButtonP12 = presentationPopupHelp.NextButtonP13 = true;

			// All fourteen paging labels start empty, and the cases write LOCKED into some later
			// pages.
			presentationPopupHelp.Paging1 = presentationPopupHelp.Paging2 = presentationPopupHelp.Paging3 = presentationPopupHelp.Paging4 = presentationPopupHelp.Paging5 = presentationPopupHelp.Paging6 = presentationPopupHelp.Paging7 = presentationPopupHelp.Paging8 = presentationPopupHelp.Paging9 = presentationPopupHelp.Paging10 = presentationPopupHelp.Paging11 = presentationPopupHelp.Paging12 = presentationPopupHelp.Paging13 = presentationPopupHelp.Paging14 = string.Empty;

            // obj must be a boxed int; null or another type makes the cast throw. A value outside
            // 1 to 12 matches no case, leaving Mc and NextButton unassigned and only the defaults
            // above applied.
            switch ((int)obj)
			{
				// Cases 1 to 6 start on different pages. Cases 7 to 12 repeat their locks and
				// button changes but all start on PAGE1, and 10 to 12 also set NextButton true.
				case 1://エバがゲストの時ミニゲーム紹介
					presentationPopupHelp.Mc = "PAGE1";
                    presentationPopupHelp.Paging6 = presentationPopupHelp.Paging7 = presentationPopupHelp.Paging8 = "LOCKED";
					presentationPopupHelp.NextButtonP5 = false;
					presentationPopupHelp.NextButton = true;
					break;
				case 2://遊び方②
					presentationPopupHelp.Mc = "PAGE6";
					presentationPopupHelp.NextButtonP5 = true;
					presentationPopupHelp.NextButtonP8 = false;
					presentationPopupHelp.NextButton = true;
					break;
				case 3://遊び方③
					// For case 3 the popup opens on PAGE9 with pages 12 to 14 locked and only the
					// page 11 next button off.
					presentationPopupHelp.Mc = "PAGE9";
					presentationPopupHelp.Paging12 = presentationPopupHelp.Paging13 = presentationPopupHelp.Paging14 = "LOCKED";
					presentationPopupHelp.NextButtonP8 = true;
					presentationPopupHelp.NextButtonP11 = false;
					presentationPopupHelp.NextButton = true;
					break;
				// Cases 4, 5 and 6 do not assign NextButton, so it keeps whatever value the model
				// held.
				case 4://遊び方④
					presentationPopupHelp.Mc = "PAGE12";
					presentationPopupHelp.Paging13 = presentationPopupHelp.Paging14 = "LOCKED";
					presentationPopupHelp.NextButtonP11 = true;
					presentationPopupHelp.NextButtonP12 = false;
					break;
				case 5://遊び方⑤
					presentationPopupHelp.Mc = "PAGE13";
					presentationPopupHelp.Paging14 = "LOCKED";
					presentationPopupHelp.NextButtonP12 = true;
					presentationPopupHelp.NextButtonP13 = false;
					break;
				case 6://遊び方⑥
					presentationPopupHelp.Mc = "PAGE14";
					presentationPopupHelp.NextButtonP13 = true;
					break;
				case 7://ルビすけがゲストの時ミニゲーム紹介
					presentationPopupHelp.Mc = "PAGE1";
					presentationPopupHelp.Paging6 = presentationPopupHelp.Paging7 = presentationPopupHelp.Paging8 = "LOCKED";
					presentationPopupHelp.NextButtonP5 = false;
					presentationPopupHelp.NextButton = true;
					break;
				case 8://ルビすけがゲストの遊び方
					presentationPopupHelp.Mc = "PAGE1";
					presentationPopupHelp.NextButtonP5 = true;
					presentationPopupHelp.NextButtonP8 = false;
					presentationPopupHelp.NextButton = true;
					break;
				case 9://ルビすけがゲストの遊び方②
					presentationPopupHelp.Mc = "PAGE1";
					presentationPopupHelp.Paging12 = presentationPopupHelp.Paging13 = presentationPopupHelp.Paging14 = "LOCKED";
					presentationPopupHelp.NextButtonP8 = true;
					presentationPopupHelp.NextButtonP11 = false;
					presentationPopupHelp.NextButton = true;
					break;
				case 10://遊び方④
					presentationPopupHelp.Mc = "PAGE1";
					presentationPopupHelp.Paging13 = presentationPopupHelp.Paging14 = "LOCKED";
					presentationPopupHelp.NextButtonP11 = true;
					presentationPopupHelp.NextButtonP12 = false;
					presentationPopupHelp.NextButton = true;
					break;
				case 11://遊び方⑤
					presentationPopupHelp.Mc = "PAGE1";
					presentationPopupHelp.Paging14 = "LOCKED";
					presentationPopupHelp.NextButtonP12 = true;
					presentationPopupHelp.NextButtonP13 = false;
					presentationPopupHelp.NextButton = true;
					break;
				case 12://遊び方⑥
					presentationPopupHelp.Mc = "PAGE1";
					presentationPopupHelp.NextButtonP13 = true;
					presentationPopupHelp.NextButton = true;
					break;
			}

			presentationPopupHelp.Save(true);
		}
	}
}
