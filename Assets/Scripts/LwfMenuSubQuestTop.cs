/*
 * Bottom-left quest menu overlay. It binds its frames and an unread-count digit movie to the
 * model, and at load time decides whether to set itself up at all.
 */
using UnityEngine;
using Jalsato.Service.Eden;
using Jalsato.Ville;

public class LwfMenuSubQuestTop : LwfIntegration
{
	public override void UpdateView()
	{
		base.UpdateView();
		
		var view = new SetTextMovieData<PresentationMenuSubQuestTopModel>(this, PresentationMenuSubQuestTopModel.Get);
		view.SetFrame("MenuSubQuestTop_Mc_Frame", "Mc");
		view.SetDigitNum("MenuSubQuestTop_NotReadDouble_DigitNum", "NotReadDouble");
		view.SetFrame("MenuSubQuestTop_NotRead_Frame", "NotRead");
		view.SetFrame("MenuSubQuestTop_PostLetter_Frame", "PostLetter");
		view.SetFrame("MenuSubQuestTop_Post_Frame", "Post");
		view.SetFrame("MenuSubQuestTop_TutorialArrow1_Frame", "TutorialArrow1");
		view.SetFrame("MenuSubQuestTop_TutorialFrame1_Frame", "TutorialFrame1");
	}
	
	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[] { typeof(PresentationMenuSubQuestTopModel) };
	}
	
	public override void OnPostLoad(object obj)
	{
		// The base load and module init are skipped only when a quest notice is active and the
		// model table exists. The bottom-left alignment runs in every case, and obj is used only
		// by the base call.
		if(!Game.Current.IsQuestNotice || !PresentationMenuSubQuestTopModel.TableExists){
			base.OnPostLoad(obj);
			
			PresentationMenuSubQuestTopModule module = new PresentationMenuSubQuestTopModule();
			module.Init();
		}
		
		ClientCapability.AlignBottomLeft(lwf);
	}
}
