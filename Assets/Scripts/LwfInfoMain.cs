/*
 * Drives the main-screen user info LWF. UpdateView binds its elements to
 * PresentationInfoMainModel, and an experience gauge is animated separately. OnPostLoad seeds a
 * shared start/goal pair from UserStatusModel and starts a coroutine that steps the start value
 * toward the goal. Notify moves the goal when the status changes. The gauge value is used directly
 * as the frame number of the InfoMain_Experience movie.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Jalsato.Ville;
using Jalsato.Service.Eden;
using Coroutine = System.Collections.IEnumerator;

//
// ユーザ情報LWFの制御スクリプト(メイン画面)
//
public class LwfInfoMain : LwfIntegration
{
	/// <summary>
	/// Gauge frame currently shown; updateTimerView advances it until it equals mGoal.
	/// </summary>
	private int mStart = 0;
	private int mGoal = 0;
	/// <summary>
	/// Wait between gauge steps, about one step per frame at 60 fps, so a full 0 to 100 sweep takes
	/// roughly 1.7 seconds.
	/// </summary>
	private float mSpf = 1.0f / 60.0f;

	//
	// 表示・データの更新
	//
	public override void UpdateView()
	{
		base.UpdateView();
		var set = new SetTextMovieData<PresentationInfoMainModel>(this, PresentationInfoMainModel.Get);
		set.SetFrame("InfoMain_LevelGauge_Frame", "LevelGauge");
		set.SetDigitNum("InfoMain_Level_DigitNum", "Level");
		set.SetDigitNum("InfoMain_Lp_DigitNum", "Lp");
		set.SetDigitNum("InfoMain_Magicberry_DigitNum", "Magicberry");
		set.SetDigitNum("InfoMain_MaxAnimal_DigitNum", "MaxAnimal");
		set.SetFrame("InfoMain_Mc_Frame", "Mc");
		set.SetVisible("InfoMain_NeighborLeader_Toggle", "NeighborLeader");
		set.SetDigitNum("InfoMain_NeighborLevel_DigitNum", "NeighborLevel");
		set.SetDigitNum("InfoMain_NeighborRarity_DigitNum", "NeighborRarity");
		set.SetDigitNum("InfoMain_NumAnimal_DigitNum", "NumAnimal");
		set.SetUIAnimal("InfoMain_ThumbnailNeighborLeader_Animal", "ThumbnailNeighborLeader");
		set.SetFrame("InfoMain_TutorialFrame1_Frame", "TutorialFrame1");
		set.SetFrame("InfoMain_TutorialFrame2_Frame", "TutorialFrame2");
		set.SetFrame("InfoMain_TutorialFrame3_Frame", "TutorialFrame3");
		set.SetText("InfoMain_UserName2_Text", "UserName2", "InfoMain_UserName2");
		set.SetText("InfoMain_UserName3_Text", "UserName3", "InfoMain_UserName3");
		set.SetText("InfoMain_UserName_Text", "UserName", "InfoMain_UserName");
	}

	//
	// 使用するPresentationModel一覧を取得する
	//
	public override Type[] GetUsePresentationModels()
	{
		return new Type[] {
			typeof(PresentationInfoMainModel)
		};
	}

	public override void Init(Database db, string lwfPath, object pData, Action pOnEnterFrameCallback)
	{
		// Assigned before base.Init so the render type is already set when the base initialisation
		// runs.
		lwfRenderType = LWF_RENDER_TYPE.COMBINED_MESH;
		base.Init(db, lwfPath, pData, pOnEnterFrameCallback);
	}

	//
	// ファイルのロード完了
	//
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		UserStatusModel userStatus = UserStatusModel.Get(true);
		// Start and goal are made equal so the coroutine begins idle, with the gauge drawn
		// straight at its final position.
		mStart = mGoal = userStatus.NextStatusExp;
		setGauge(userStatus.NextStatusExp);
		var presentationInfoMainModule = new PresentationInfoMainModule();
		presentationInfoMainModule.Init();
		StartCoroutine(updateTimerView());
		Jalsato.Ville.ClientCapability.AlignBottomLeft(this.lwf);
	}

	//
	// 通知
	//
	public override void Notify(object pObj)
	{
		base.Notify(pObj);
		var modelNotifier = (ModelNotifier)pObj;
		if (modelNotifier.ModelType == typeof(PresentationInfoMainModel))
		{
			UserStatusModel userStatus = UserStatusModel.Get(true);
			// Only a changed goal restarts the animation; repeated notifications with the same
			// value leave it running.
			if (mGoal != userStatus.NextStatusExp)
			{
				mStart = userStatus.Exp;
				mGoal = userStatus.NextStatusExp;
				// Both values are clamped to 0..100, logging a warning and falling back to 0,
				// because the coroutine can only reach a goal inside the range it wraps through; a
				// goal of 150 would never be met.
				if (mStart < 0 || 100 < mStart)
				{
					ErrorEngine.LogWarning("LwfInfoMain : Start value is strange. Start=" + mStart);
					mStart = 0;
				}
				if (mGoal < 0 || 100 < mGoal)
				{
					ErrorEngine.LogWarning("LwfInfoMain : Goal value is strange. Goal=" + mGoal);
					mGoal = 0;
				}
			}
		}
	}

	private void setGauge(int gauge)
	{
		LwfMovieUtility.SetMovieDelegate(
			this, "InfoMain_Experience", (pMovie) =>
			{
				pMovie.GotoFrame(gauge);
			});
	}

	private Coroutine updateTimerView()
	{
		while (true)
		{
			if (mStart != mGoal)
			{
				mStart++;
				// The wrap past 100 lets the gauge fill, empty and refill: start 90 with goal 20
				// shows frames 91..100, then 0..20.
				if (mStart > 100)
				{
					mStart = 0;
				}
				setGauge(mStart);
			}
			yield return new UnityEngine.WaitForSeconds(mSpf);
		}
	}
}
