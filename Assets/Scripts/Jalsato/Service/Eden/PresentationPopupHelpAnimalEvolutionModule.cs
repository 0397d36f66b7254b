/*
 * Init fills the animal evolution help popup. It picks the starting frame from obj, loads eight
 * message texts from master text, then saves.
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// HelpAnimalEvolution用モジュール
	/// </summary>
	public class PresentationPopupHelpAnimalEvolutionModule : Module
	{
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="obj">null</param>
		public override void Init(object obj)
		{
			var presentationPopupHelp = PresentationPopupHelpAnimalEvolutionModel.Get(true);

			// When given, obj must be a boxed int page number, so 3 gives PAGE3; null shows the
			// SHOW frame.
			if (obj != null)
			{
				var page = (int)obj;
				presentationPopupHelp.Mc = "PAGE" + page;
			}
			else
			{
				presentationPopupHelp.Mc = "SHOW";
			}
			
			// メッセージ
			presentationPopupHelp.Message7Text = MasterTextModel.GetMessage("PopupHelpAnimalEvolution2_Message1Text");
			// Key numbers and field numbers differ here and on the line above. Key Message1Text
			// fills Message7Text and key Message2Text fills Message1Text, so match each field by
			// the key string on its line.
			presentationPopupHelp.Message1Text = MasterTextModel.GetMessage("PopupHelpAnimalEvolution2_Message2Text");
			presentationPopupHelp.Message2Text = MasterTextModel.GetMessage("PopupHelpAnimalEvolution2_Message3Text");
			presentationPopupHelp.Message3Text = MasterTextModel.GetMessage("PopupHelpAnimalEvolution2_Message4Text");
			presentationPopupHelp.Message4Text = MasterTextModel.GetMessage("PopupHelpAnimalEvolution2_Message5Text");
			presentationPopupHelp.Message5Text = MasterTextModel.GetMessage("PopupHelpAnimalEvolution2_Message6Text");
			presentationPopupHelp.Message8Text = MasterTextModel.GetMessage("PopupHelpAnimalEvolution2_Message7Text");
			presentationPopupHelp.Message6Text = MasterTextModel.GetMessage("PopupHelpAnimalEvolution2_Message8Text");
			
			// 保存
			presentationPopupHelp.Save(true);
		}
	}
}
