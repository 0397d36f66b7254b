/*
 * Init sets the animal growth help popup to its SHOW frame, loads three message texts from master
 * text and saves it; obj is not read.
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// HelpAnimalGrowth用モジュール
	/// </summary>
	public class PresentationPopupHelpAnimalGrowthModule : Module
	{
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="obj">null</param>
		public override void Init(object obj)
		{
			var presentationPopupHelp = PresentationPopupHelpAnimalGrowthModel.Get(true);
			
			presentationPopupHelp.Mc = "SHOW";
			
			// メッセージ
			presentationPopupHelp.Message1Text = MasterTextModel.GetMessage("PopupHelpAnimalGrowth_Message1Text");
			presentationPopupHelp.Message2Text = MasterTextModel.GetMessage("PopupHelpAnimalGrowth_Message2Text");
			presentationPopupHelp.Message3Text = MasterTextModel.GetMessage("PopupHelpAnimalGrowth_Message3Text");
			
			// 保存
			presentationPopupHelp.Save(true);
		}
	}
}
