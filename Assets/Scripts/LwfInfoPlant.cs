/*
 * Drives the planting-screen info LWF, which shows the number of growing plants against the
 * island's plant limit from PresentationInfoPlantModel. Notify recomputes one of the two numbers
 * and saves the model whenever the underlying plant or island data changes.
 */
using System;
using Jalsato.Ville;
using Jalsato.Service.Eden;

//
// ユーザ情報LWFの制御スクリプト(植え付け画面)
//
public class LwfInfoPlant : LwfIntegration
{
	//
	// 表示・データの更新
	//
	public override void UpdateView()
	{
		base.UpdateView();
		var set = new SetTextMovieData<PresentationInfoPlantModel>(this, PresentationInfoPlantModel.Get);
		set.SetDigitNum("InfoPlant_Max_DigitNum", "Max");
		set.SetDigitNum("InfoPlant_Num_DigitNum", "Num");
		set.SetFrame("InfoPlant_TutorialFrame1_Frame", "TutorialFrame1");
	}

	//
	// 使用するPresentationModel一覧を取得する
	//
	public override Type[] GetUsePresentationModels()
	{
		return new Type[] {
			typeof(PresentationInfoPlantModel)
		};
	}

	//
	// ファイルのロード完了
	//
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		var plantModule = new PresentationInfoPlantModule();
		// The load object is passed unchanged to the module's Init.
		plantModule.Init(obj);
		Jalsato.Ville.ClientCapability.AlignTopRight(this.lwf);
	}

	//
	// 通知
	//
	public override void Notify(object pObj)
	{
		base.Notify(pObj);
		var modelNotifier = (ModelNotifier)pObj;
		if(modelNotifier.ModelType == typeof(UserPlantModel)){
			var model = PresentationInfoPlantModel.Get(true);
			// Plant data changed, so the growing plants are recounted and the model is saved.
			model.Num = new PlantModule().GetNumGrowing();
			model.Save(true);
		} else if(modelNotifier.ModelType == typeof(UserIslandModel)){
			int max = new IslandModule().GetActivePlantMax();
			var model = PresentationInfoPlantModel.Get(true);
			// The limit is shown as a three-digit number, blank-padded and left-aligned.
			model.Max = new DigitNum(max, 3, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
			model.Save(true);
		}
	}
}
