/*
 * Drives the operation menu shown for a creature on the map, binding evolution, growth and sell
 * buttons to PresentationMenuMainAnimalModel. Notify watches the active map element and rebuilds
 * the buttons when a different element of type 2 becomes active.
 */
using System;
using Jalsato.Ville;
using Jalsato.Service.Eden;

//
// いきものの操作メニューLWFの制御スクリプト
//
public class LwfMenuMainAnimal : LwfIntegration
{
	/// <summary>
	/// Instance id of the element whose buttons were last built; it starts at 0, the default.
	/// </summary>
	private long mInstanceId;
	//
	// 表示更新
	//
	public override void UpdateView()
	{
		base.UpdateView();
		var set = new SetTextMovieData<PresentationMenuMainAnimalModel>(
			this, PresentationMenuMainAnimalModel.Get);
		set.SetFrame("MenuMainAnimal_EvolutionButton_Frame", "EvolutionButton");
		set.SetVisible("MenuMainAnimal_EvolutionIcon_Toggle", "EvolutionIcon");
		set.SetFrame("MenuMainAnimal_GrowthButton_Frame", "GrowthButton");
		set.SetVisible("MenuMainAnimal_GrowthIcon_Toggle", "GrowthIcon");
		set.SetFrame("MenuMainAnimal_Mc_Frame", "Mc");
		set.SetFrame("MenuMainAnimal_SellButton_Frame", "SellButton");
	}

	//
	// 使用するPresentationModel一覧を取得する
	//
	public override Type[] GetUsePresentationModels()
	{
		return new Type[] {
			typeof(PresentationMenuMainAnimalModel)
		};
	}

	//
	// リソースが確実に配置されたタイミングで呼ばれる通知
	//
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		new PresentationMenuMainAnimalModule().Init(obj);
		Jalsato.Ville.ClientCapability.AlignBottomRight(this.lwf);
	}

	//
	// 通知
	//
	public override void Notify(object pObj)
	{
		base.Notify(pObj);
		var modelNotifier = (ModelNotifier)pObj;
		if (modelNotifier.ModelType == typeof(PresentationActiveMapElementModel))
		{
			var model = PresentationActiveMapElementModel.Get(true);
			// Skips other element types and re-selection of the same instance, so UpdateButton
			// runs once per change.
			if(model.Type == 2 && model.InstanceId != this.mInstanceId)
			{
				this.mInstanceId = model.InstanceId;
				new PresentationMenuMainAnimalModule().UpdateButton(this.mInstanceId);
			}
		}
	}
}
