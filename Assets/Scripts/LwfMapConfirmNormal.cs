/*
 * Drives the normal-mode confirm menu on the map, with OK, cancel and turn buttons and tutorial
 * arrows, bound to PresentationMapConfirmNormalModel. After loading it initialises its module from
 * a boolean argument. In every LateUpdate it moves its root to the world position of the grid cell
 * held by PresentationActiveMapElementModel, so the menu follows the active map element.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Jalsato.Ville;
using Jalsato.Service.Eden;
using Coroutine = System.Collections.IEnumerator;

//
// 地図での操作メニューLWFの制御スクリプト(通常時)
//
public class LwfMapConfirmNormal : LwfIntegration
{
	//
	// 表示更新
	//
	public override void UpdateView()
	{
		base.UpdateView();
		var set = new SetTextMovieData<PresentationMapConfirmNormalModel>(
			this, PresentationMapConfirmNormalModel.Get);
		set.SetFrame("MapConfirmNormal_CancelButton_Frame", "CancelButton");
		set.SetFrame("MapConfirmNormal_Mc_Frame", "Mc");
		set.SetFrame("MapConfirmNormal_OkButton_Frame", "OkButton");
		set.SetFrame("MapConfirmNormal_TurnButton_Frame", "TurnButton");
		set.SetFrame("MapConfirmNormal_TutorialArrow1_Frame", "TutorialArrow1");
		set.SetFrame("MapConfirmNormal_TutorialArrow2_Frame", "TutorialArrow2");
		set.SetFrame("MapConfirmNormal_TutorialArrow3_Frame", "TutorialArrow3");
		set.SetFrame("MapConfirmNormal_TutorialFrame1_Frame", "TutorialFrame1");
		set.SetFrame("MapConfirmNormal_TutorialFrame2_Frame", "TutorialFrame2");
	}

	//
	// 使用するPresentationModel一覧を取得する
	//
	public override Type[] GetUsePresentationModels()
	{
		return new Type[] {
			typeof(PresentationMapConfirmNormalModel)
		};
	}

	//
	// リソースが確実に配置されたタイミングで呼ばれる通知
	//
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		var modelModule = new PresentationMapConfirmNormalModule();
		// A bool argument is passed on, and a null one means false; any other non-null object
		// skips Init entirely.
		if (obj != null)
		{
			if (obj is bool)
				modelModule.Init((bool)obj);
		}
		else
		{
			modelModule.Init(false);
		}
	}

	// 毎フレーム更新
	public override void LateUpdate()
	{
		base.LateUpdate();
		PresentationActiveMapElementModel model = PresentationActiveMapElementModel.Get(false);
		// With no active element model, the menu keeps its last position.
		if(model == null){
			return;
		}
		
		// 押された時に表示していたグリッドの位置に表示する
		UnityEngine.Vector3 position = new GridPosition(model.GridX, model.GridY).ToPosition();
		this.MoveToInWorld("_root", position.x, position.y, position.z);
	}

}
