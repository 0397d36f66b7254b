/*
 * Drives the minigame result popup. After loading, it reads the current minigame record and its
 * master data. It turns the score and the A and B thresholds into percent-plus-one frame numbers.
 * It then starts a coroutine that raises the satisfaction gauges one step per wait while a gauge
 * sound plays. When the gauge reaches its goal, the coroutine stops the sound once and shows a
 * grade label chosen from the raw score. A background movie and an animal movie load in nested
 * callbacks, while GradeEnd, GameOverShowEnd and Notify update the treasure label and gem counter
 * afterwards.
 */
using System;
using System.Collections;
using UnityEngine;

public class LwfPopupEffectMinigameResult : LwfIntegration {

	/// <summary>
	/// Animal movie, created only inside the background's load callback, so it stays null until the
	/// background has loaded.
	/// </summary>
	private Jalsato.Service.Eden.LwfAnimal activeAnimal;
	/// <summary>
	/// Background movie object; its load callback is where the Bg movie is stopped and the animal
	/// is created.
	/// </summary>
	private Jalsato.Service.Eden.LwfMiniGameUiObject mBgObject;
	/// <summary>
	/// Seconds waited between gauge steps, about one sixtieth of a second, so the gauge gains
	/// roughly one step per rendered frame at 60 frames per second.
	/// </summary>
	private float mSpf=0.0166666675f;
	/// <summary>
	/// Current gauge step; starts at 0 and is raised by one per coroutine pass until it equals
	/// mGoal.
	/// </summary>
	private int mStart;
	/// <summary>
	/// Target gauge step: the score as a whole percent of ScoreS, capped at 100, plus one; it stays
	/// 0 when the score is 0, so the gauge never moves.
	/// </summary>
	private int mGoal;
	/// <summary>
	/// Frame for the S mark and the S threshold in setGauge: 100 percent plus the same one-step
	/// offset used for mGoal, so only a capped goal of 101 reaches it.
	/// </summary>
	private int mAchivePercentS=101;
	/// <summary>
	/// A and B thresholds on the same percent-plus-one scale as mGoal, filled in by OnPostLoad
	/// before the gauge starts.
	/// </summary>
	private int mAchivePercentA;
	private int mAchivePercentB;
	/// <summary>
	/// Set once the gauge has reached mGoal, so the sound stop and grade display run a single time.
	/// </summary>
	private bool mIsStopGauge;
	
	public LwfPopupEffectMinigameResult () : base() {
	}
	
	/// <summary>
	/// Every call below hands the helper a movie instance name and a member name of the
	/// presentation model; text bindings also pass a third key.
	/// </summary>
	override public void UpdateView () {
		base.UpdateView ();
		
		Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationPopupEffectMinigameResultModel> info = new Jalsato.Ville.SetTextMovieData<Jalsato.Service.Eden.PresentationPopupEffectMinigameResultModel>(this, Jalsato.Service.Eden.PresentationPopupEffectMinigameResultModel.Get);

		info.SetVisible("PopupEffectMinigameResult_AnimalIcon1_Toggle","AnimalIcon1");
		info.SetVisible("PopupEffectMinigameResult_AnimalIcon2_Toggle","AnimalIcon2");
		info.SetVisible("PopupEffectMinigameResult_AnimalIcon3_Toggle","AnimalIcon3");
		info.SetVisible("PopupEffectMinigameResult_AnimalIcon4_Toggle","AnimalIcon4");
		info.SetVisible("PopupEffectMinigameResult_AnimalIcon5_Toggle","AnimalIcon5");
		info.SetVisible("PopupEffectMinigameResult_AnimalIcon6_Toggle","AnimalIcon6");
		info.SetText("PopupEffectMinigameResult_ContinueMagicberry_Text","ContinueMagicberry","PopupEffectMinigameResult_ContinueMagicberry");
		info.SetFrame("PopupEffectMinigameResult_Effect_Frame","Effect");
		info.SetText("PopupEffectMinigameResult_GameOverTreasure_Text","GameOverTreasure","PopupEffectMinigameResult_GameOverTreasure");
		info.SetFrame("PopupEffectMinigameResult_GradeReward_Frame","GradeReward");
		info.SetText("PopupEffectMinigameResult_Letter1_Text","Letter1","PopupEffectMinigameResult_Letter1");
		info.SetText("PopupEffectMinigameResult_Letter2_Text","Letter2","PopupEffectMinigameResult_Letter2");
		info.SetText("PopupEffectMinigameResult_LetterSubject_Text","LetterSubject","PopupEffectMinigameResult_LetterSubject");
		info.SetDigitNum("PopupEffectMinigameResult_Magicberry_DigitNum","Magicberry");
		info.SetText("PopupEffectMinigameResult_MessageAnimal_Text","MessageAnimal","PopupEffectMinigameResult_MessageAnimal");
		info.SetText("PopupEffectMinigameResult_ResultMessage_Text","ResultMessage","PopupEffectMinigameResult_ResultMessage");
		info.SetFrame("PopupEffectMinigameResult_Result_Frame","Result");
		info.SetText("PopupEffectMinigameResult_Reward_Text","Reward","PopupEffectMinigameResult_Reward");
		info.SetDigitNum("PopupEffectMinigameResult_Score_DigitNum","Score");
		info.SetUIAnimal("PopupEffectMinigameResult_ThumbnailAnimal_Animal","ThumbnailAnimal");
		info.SetUIPlant("PopupEffectMinigameResult_ThumbnailPlantReward_Plant","ThumbnailPlantReward");
		info.SetUIPlant("PopupEffectMinigameResult_ThumbnailPlant_Plant","ThumbnailPlant");
		info.SetUIDecoration("PopupEffectMinigameResult_ThumbnailTreasureDecoration1_Decoration","ThumbnailTreasureDecoration1");
		info.SetUIDecoration("PopupEffectMinigameResult_ThumbnailTreasureDecoration2_Decoration","ThumbnailTreasureDecoration2");
		info.SetUIDecoration("PopupEffectMinigameResult_ThumbnailTreasureDecoration3_Decoration","ThumbnailTreasureDecoration3");
		info.SetUIDecoration("PopupEffectMinigameResult_ThumbnailTreasureDecoration4_Decoration","ThumbnailTreasureDecoration4");
		info.SetUIDecoration("PopupEffectMinigameResult_ThumbnailTreasureDecoration5_Decoration","ThumbnailTreasureDecoration5");
		info.SetUIDecoration("PopupEffectMinigameResult_ThumbnailTreasureDecoration6_Decoration","ThumbnailTreasureDecoration6");
		info.SetUIEdenImage("PopupEffectMinigameResult_ThumbnailTreasureImage1_Image","ThumbnailTreasureImage1");
		info.SetUIEdenImage("PopupEffectMinigameResult_ThumbnailTreasureImage2_Image","ThumbnailTreasureImage2");
		info.SetUIEdenImage("PopupEffectMinigameResult_ThumbnailTreasureImage3_Image","ThumbnailTreasureImage3");
		info.SetUIEdenImage("PopupEffectMinigameResult_ThumbnailTreasureImage4_Image","ThumbnailTreasureImage4");
		info.SetUIEdenImage("PopupEffectMinigameResult_ThumbnailTreasureImage5_Image","ThumbnailTreasureImage5");
		info.SetUIEdenImage("PopupEffectMinigameResult_ThumbnailTreasureImage6_Image","ThumbnailTreasureImage6");
		info.SetUIPlant("PopupEffectMinigameResult_ThumbnailTreasurePlant1_Plant","ThumbnailTreasurePlant1");
		info.SetUIPlant("PopupEffectMinigameResult_ThumbnailTreasurePlant2_Plant","ThumbnailTreasurePlant2");
		info.SetUIPlant("PopupEffectMinigameResult_ThumbnailTreasurePlant3_Plant","ThumbnailTreasurePlant3");
		info.SetUIPlant("PopupEffectMinigameResult_ThumbnailTreasurePlant4_Plant","ThumbnailTreasurePlant4");
		info.SetUIPlant("PopupEffectMinigameResult_ThumbnailTreasurePlant5_Plant","ThumbnailTreasurePlant5");
		info.SetUIPlant("PopupEffectMinigameResult_ThumbnailTreasurePlant6_Plant","ThumbnailTreasurePlant6");
		info.SetFrame("PopupEffectMinigameResult_Treasure1_Frame","Treasure1");
		info.SetFrame("PopupEffectMinigameResult_Treasure2_Frame","Treasure2");
		info.SetFrame("PopupEffectMinigameResult_Treasure3_Frame","Treasure3");
		info.SetFrame("PopupEffectMinigameResult_Treasure4_Frame","Treasure4");
		info.SetFrame("PopupEffectMinigameResult_Treasure5_Frame","Treasure5");
		info.SetFrame("PopupEffectMinigameResult_Treasure6_Frame","Treasure6");
		info.SetFrame("PopupEffectMinigameResult_TreasureBox1_Frame","TreasureBox1");
		info.SetFrame("PopupEffectMinigameResult_TreasureBox2_Frame","TreasureBox2");
		info.SetFrame("PopupEffectMinigameResult_TreasureBox3_Frame","TreasureBox3");
		info.SetFrame("PopupEffectMinigameResult_TreasureBox4_Frame","TreasureBox4");
		info.SetFrame("PopupEffectMinigameResult_TreasureBox5_Frame","TreasureBox5");
		info.SetFrame("PopupEffectMinigameResult_TreasureBox6_Frame","TreasureBox6");
		info.SetFrame("PopupEffectMinigameResult_TreasureBoxOpened1_Frame","TreasureBoxOpened1");
		info.SetFrame("PopupEffectMinigameResult_TreasureBoxOpened2_Frame","TreasureBoxOpened2");
		info.SetFrame("PopupEffectMinigameResult_TreasureBoxOpened3_Frame","TreasureBoxOpened3");
		info.SetFrame("PopupEffectMinigameResult_TreasureBoxOpened4_Frame","TreasureBoxOpened4");
		info.SetFrame("PopupEffectMinigameResult_TreasureBoxOpened5_Frame","TreasureBoxOpened5");
		info.SetFrame("PopupEffectMinigameResult_TreasureBoxOpened6_Frame","TreasureBoxOpened6");
	}
	
	/// <summary>
	/// Names the one presentation model type this popup reads, the same type UpdateView builds its
	/// helper from.
	/// </summary>
	override public System.Type[] GetUsePresentationModels () {
		return new System.Type[] { 
			typeof( Jalsato.Service.Eden.PresentationPopupEffectMinigameResultModel ), 
		};
	}
	
	override public void OnPostLoad (object obj) {
		base.OnPostLoad (obj);

		// The module is created and initialised before the minigame models are read; no reference
		// to it is kept.
		Jalsato.Service.Eden.PresentationPopupEffectMinigameResultModule _module = new Jalsato.Service.Eden.PresentationPopupEffectMinigameResultModule();
		_module.Init();

		Jalsato.Service.Eden.MinigameModel minigameModel = Jalsato.Service.Eden.MinigameModel.Get(true);
		Jalsato.Service.Eden.MasterMinigameModel masterMinigameModel = Jalsato.Service.Eden.MasterMinigameModel.Get(minigameModel.MinigameMasterId);

		// With a score of 0 the goal stays 0, so the coroutine skips the gauge and goes straight
		// to the grade.
		if(minigameModel.Score != 0)
		{			
			// Example: Score 750 and ScoreS 1000 give 75; the cast truncates, so 759 also gives
			// 75.
			mGoal = (int)(((float)minigameModel.Score / (float)( masterMinigameModel.ScoreS)) * 100f);
			// Example: 75 becomes 76, while Score 1200 gives 120, is capped to 100 and becomes
			// 101, equal to mAchivePercentS.
			mGoal =  (mGoal > 100 ? 100 : mGoal)+1; // 最大100%
		}

		// Same scale as mGoal: ScoreA 600 over ScoreS 1000 gives 60 + 1 = 61; adding 1 before the
		// truncating cast matches adding it after for non-negative values.
		mAchivePercentA = (int)( (float)masterMinigameModel.ScoreA / (float)masterMinigameModel.ScoreS * 100f+1f );
		mAchivePercentB = (int)( (float)masterMinigameModel.ScoreB / (float)masterMinigameModel.ScoreS * 100f+1f );

		// Places the three threshold marks on their gauge frames, with the S mark at 101.
		Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(this, "PopupEffectMinigameResult_ScoreMarkSGauge", delegate(LWF.Movie pMovie) {
			pMovie.GotoFrame(mAchivePercentS);
		});

		Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(this, "PopupEffectMinigameResult_ScoreMarkAGauge", delegate(LWF.Movie pMovie) {
			pMovie.GotoFrame(mAchivePercentA);
		});

		Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(this, "PopupEffectMinigameResult_ScoreMarkBGauge", delegate(LWF.Movie pMovie) {
			pMovie.GotoFrame(mAchivePercentB);
		});

		// The gauge sound keeps playing until updateGaugeView reaches mGoal and stops it.
		SoundEngine.GetInstance().PlaySE("Code.Gauge");
		StartCoroutine(updateGaugeView());

		// StartCoroutine has already run the first gauge pass up to its first wait before the
		// background load begins here.
		attachLwf();
	}

	/// <summary>
	/// Picks the background and animal assets from the minigame master data, then loads them in
	/// order. The animal is created only in the background's load callback, because its Init
	/// receives the loaded background object.
	/// </summary>
	private void attachLwf()
	{
		Jalsato.Service.Eden.MasterMinigameModel msModel = Jalsato.Service.Eden.MasterMinigameModel.Get(Jalsato.Service.Eden.MinigameModel.Get(true).MinigameMasterId);
		string bgViewId;
		// A non-zero island id selects an island background, e.g. id 4 gives "island_4"; otherwise
		// the event master found by TypeAttr supplies an asset id, giving "asset_" plus that id.
		if (msModel.IslandMasterId != 0) {
			bgViewId = "island_" + msModel.IslandMasterId;
		} else {
			Jalsato.Service.Eden.MasterMinigameEventModel meModel = Jalsato.Service.Eden.MasterMinigameEventModel.Get(msModel.TypeAttr);
			bgViewId = "asset_" + meModel.AssetId;
		}
		int animalMasterId = msModel.AnimalMasterId;
		// Animal asset name is the master id, an underscore and 3, e.g. id 12 gives "12_3".
		string animalAssetName = "" + animalMasterId + "_" + 3;
		mBgObject = new GameObject("bg").AddComponent<Jalsato.Service.Eden.LwfMiniGameUiObject>();
		// The path becomes "effect/minigameui_effect_" plus bgViewId, e.g.
		// "effect/minigameui_effect_island_4".
		mBgObject.Init("effect/minigameui_effect_" + bgViewId, this, "EffectBg", "EnterBg", 0f, true);
		mBgObject.UseDrawMeshRenderer();
		mBgObject.AddLoadCallback(delegate(LWFObject lwfBgObject) {
			// Holds the Bg movie at its STOP label when its handler fires.
			mBgObject.lwf.SetMovieEventHandler("Bg", delegate(LWF.Movie movie) {
				movie.GotoAndStop("STOP");
			});
			string instanceName = "active_animal";
			activeAnimal = new GameObject(instanceName).AddComponent<Jalsato.Service.Eden.LwfAnimal>();
			// Passing lwfBgObject ties the new animal to the background that has just loaded.
			activeAnimal.Init(animalAssetName, lwfBgObject, "Animal", instanceName, 0f, true);
			activeAnimal.UseDrawMeshRenderer();
			activeAnimal.AddLoadCallback(delegate(LWFObject lwfObject) {
				activeAnimal.lwf.SetMovieEventHandler("Animal", delegate(LWF.Movie movie) {
					// Starts the STAMD label, then raises big animals by a fixed Y offset; other
					// animals keep their default local position.
					movie.GotoAndPlay("STAMD");
					Jalsato.Service.Eden.MasterAnimalModel maModel = Jalsato.Service.Eden.MasterAnimalModel.Get(animalMasterId);
					if (maModel.IsBig()) {
						activeAnimal.transform.localPosition = new Vector3(0.0f,Jalsato.Service.Eden.EdenConstants.LWF_TO_MINIGAME_SCREEN_ADHOC_ANIMAL_OFFSET_Y,0.0f);
					}
				});
			});
		});
	}
	
	/// <summary>
	/// Called with every step from 1 to mGoal in increasing order, so each threshold at or below
	/// mGoal is matched exactly once and its mark goes to PASS. Example with B 31, A 61 and goal
	/// 76: the B mark passes at 31, the A mark at 61, and the S mark never does.
	/// </summary>
	private void setGauge(int gauge)
	{
		// The else-if chain lets only one mark pass per step; if two thresholds are equal, B is
		// matched before A and A before S.
		if(gauge == mAchivePercentB)
		{
			Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(this, "PopupEffectMinigameResult_ScoreMarkB", delegate(LWF.Movie pMovie) {
				pMovie.GotoLabel("PASS");
			});
		}
		else if(gauge == mAchivePercentA)
		{
			Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(this, "PopupEffectMinigameResult_ScoreMarkA", delegate(LWF.Movie pMovie) {
				pMovie.GotoLabel("PASS");
			});
		}
		else if(gauge == mAchivePercentS)
		{
			Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(this, "PopupEffectMinigameResult_ScoreMarkS", delegate(LWF.Movie pMovie) {
				pMovie.GotoLabel("PASS");
			});
		}

		// Gauge 1 follows the steps only up to B and gauge 2 only up to A, so each stops at its
		// threshold frame while gauge 3 follows every step; with B 31, A 61 and goal 76 they end
		// at 31, 61 and 76.
		if(gauge <= mAchivePercentB)
		{
			Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(this, "PopupEffectMinigameResult_SatisfactionGauge1", delegate(LWF.Movie pMovie) {
				// Each delegate captures this call's own gauge parameter, so a later call cannot
				// change the frame an earlier delegate uses.
				pMovie.GotoFrame(gauge);
			});
		}
		
		if(gauge <= mAchivePercentA)
		{
			Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(this, "PopupEffectMinigameResult_SatisfactionGauge2", delegate(LWF.Movie pMovie) {
				pMovie.GotoFrame(gauge);
			});
		}

		Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(this, "PopupEffectMinigameResult_SatisfactionGauge3", delegate(LWF.Movie pMovie) {
			pMovie.GotoFrame(gauge);
		});



	}

	/// <summary>
	/// Each pass advances one gauge step and then waits mSpf. Once the goal is reached, the
	/// finishing block runs a single time, guarded by mIsStopGauge, and later passes only wait.
	/// </summary>
	private IEnumerator updateGaugeView()
	{

		// The loop has no exit of its own; it ends only when Unity stops the coroutine.
		while(true)
		{
			if(mStart < mGoal)
			{
				++mStart;
				setGauge(mStart);
			}
			else if(!mIsStopGauge)
			{
				mIsStopGauge = true;
				SoundEngine.GetInstance().StopSE("Code.Gauge");
				
				Jalsato.Service.Eden.MinigameModel minigameModel = Jalsato.Service.Eden.MinigameModel.Get(true);
				Jalsato.Service.Eden.MasterMinigameModel masterMinigameModel = Jalsato.Service.Eden.MasterMinigameModel.Get(minigameModel.MinigameMasterId);
				string gradeLabel = string.Empty;
				// The grade compares the raw score with the master thresholds from S down: with
				// ScoreS 1000, ScoreA 600 and ScoreB 300, a score of 750 gives A and 299 gives C.
				if(minigameModel.Score >= masterMinigameModel.ScoreS)
				{
					gradeLabel = "S";
				}
				else if(minigameModel.Score >= masterMinigameModel.ScoreA)
				{
					gradeLabel = "A";
				}
				else if(minigameModel.Score >= masterMinigameModel.ScoreB)
				{
					gradeLabel = "B";
				}
				else
				{
					gradeLabel = "C";
				}

				Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(this, "PopupEffectMinigameResult_Grade", delegate(LWF.Movie pMovie) {
					pMovie.GotoLabel(gradeLabel);
				});

			}

			yield return new WaitForSeconds(mSpf);
		}

	}
	
	/// <summary>
	/// Refreshes the gem counter only for UserStatusModel notifications; the explicit cast throws
	/// if pObj is a non-null object of another type.
	/// </summary>
	public override void Notify (object pObj) {
		base.Notify (pObj);
		Jalsato.Ville.ModelNotifier notifier = (Jalsato.Ville.ModelNotifier)pObj;
		System.Type model = notifier.ModelType;
		if( model == typeof( Jalsato.Service.Eden.UserStatusModel ) ) {
			// The gem count is drawn right-aligned in 8 digits with blank padding.
			Jalsato.Ville.LwfMovieUtility.SetDigitNumObject(this, "PopupEffectMinigameResult_Magicberry_DigitNum",Jalsato.Service.Eden.UserStatusModel.Get(true).Gem,Jalsato.Ville.DigitNum.BlankDigitType.Blank,8,Jalsato.Ville.DigitNum.AlignType.RIGHT);
		}
	}

	/// <summary>
	/// GradeEnd and GameOverShowEnd differ only in whether the treasure label gets the GAME_OVER_
	/// prefix.
	/// </summary>
	public void GradeEnd(object obj)
	{
		setTreasureFrame(false);
	}

	public void GameOverShowEnd(object obj)
	{
		setTreasureFrame(true);
	}

	/// <summary>
	/// Builds the treasure label from the count of acquired incentives: 3 incentives give
	/// "TREASURE3", or "GAME_OVER_TREASURE3" on the game-over path. With none, the label ends in 0
	/// and no open sound plays.
	/// </summary>
	private void setTreasureFrame(bool isGameOver)
	{
		Jalsato.Service.Eden.MinigameModel minigameModel = Jalsato.Service.Eden.MinigameModel.Get(true);
		if(minigameModel.AcquireIncentive.Count > 0)
		{
			SoundEngine.GetInstance().PlaySE("Code.OpenTreasure");
		}

		string label = string.Empty;
		if(isGameOver)
		{
			label = "GAME_OVER_";
		}
		label += "TREASURE" + minigameModel.AcquireIncentive.Count.ToString();

		Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(this, "PopupEffectMinigameResult_Treasures", delegate(LWF.Movie pMovie) {
			pMovie.GotoLabel(label);
		});
	}

}
