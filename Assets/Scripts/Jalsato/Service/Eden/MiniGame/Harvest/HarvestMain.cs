/*
 * Runs one round of a harvest minigame and drives it frame by frame through a state machine.
 * Construction builds a scene root, starts asynchronous LWF loads for the background, UI, sign and
 * combo layers, pushes master-data parameters into the static HarvestTarget and HarvestAnimal
 * settings, and creates a 5 by 2 grid of targets plus six animals. Update runs the current state:
 * Start, Loading (waits until every movie clip is bound), an optional CountDown, Main (per-frame
 * update until play time runs out), TimeUpDemo, GameOver, then Success or Failed, and finally
 * Finish. The host reads IsGameOver, reports the outcome through SetSuccess, SetFailed,
 * SetContinue or SetGiveup, and calls Finish. Score and combo live in static HarvestTarget fields
 * that every instance shares, so Finish zeroes them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using LWF;

namespace Jalsato.Service.Eden.MiniGame.Harvest
{
	/// <summary>
	/// みのり神ゲームメモリ
	/// </summary>
	public class HarvestMain : MiniGameMain
	{
		public static readonly int TARGET_COUNT = 10;
		/// <summary>
		/// Sizes the per-animal arrays in setupAnimal, which fills the selected animals first and
		/// puts the helper animal in the next slot, so the selected list can hold at most
		/// ANIMAL_COUNT - 1 ids; slots left unfilled stay zero but still become animals.
		/// </summary>
		public static readonly int ANIMAL_COUNT = 6;
		/// <summary>
		/// Number of grade thresholds: setupGradeScores demands exactly this many distinct values,
		/// mIsDroppedTreasure has one flag per grade, and setupGauge and updateGauge map indexes 0
		/// to 5 onto three pointers, three marks and six treasure clips.
		/// </summary>
		public static readonly int GRADE_COUNT = 6;
		
		/// <summary>
		/// Z positions of the layers: background 2.0, UI 1.8, sign -3.0, foreground -4.0; the
		/// target gauges take their own y as z (-0.32 or -0.86), which puts them between UI and
		/// sign.
		/// </summary>
		public static readonly float BG_OFFSET = 2.0f;
		public static readonly float BG_UI_OFFSET = 1.8f;
		public static readonly float BG_SIGN_OFFSET = -3.0f;
		public static readonly float BG_FRONT_OFFSET = -4.0f;
		
		/// <summary>
		/// updateClock multiplies the elapsed fraction of play time by this to pick the clock hand
		/// frame, e.g. 30 s into a 60 s round gives 0.5 * 1440 = frame 720.
		/// </summary>
		public static readonly int UI_CLOCK_RESOLUTION = 1440;
		
		/// <summary>
		/// Range that getMoveAnimationSpeed maps an animal's speed into, linearly.
		/// </summary>
		public static readonly float MOVE_ANIMATION_SPEED_MIN = 1.6f; // 遅い時のアニメーション
		public static readonly float MOVE_ANIMATION_SPEED_MAX = 2.2f; // 最速の時のアニメーション
		
		/// <summary>
		/// Key for the master minigame, plant and incentive lookups; createBg reads its place from
		/// MinigameModel's own id instead.
		/// </summary>
		private int mMinigameMasterId;
		/// <summary>
		/// User animal ids; setupAnimal turns each into one HarvestAnimal placed ahead of the
		/// helper animal.
		/// </summary>
		private List<long> mSelectedAnimalIdList;

		// 終了フラグ
		private bool mIsGameOver;
		/// <summary>
		/// Outcome flags written by the host through SetSuccess, SetFailed, SetContinue and
		/// SetGiveup, and mIsFinished by Finish; StateGameOver, StateFailed and StateFinish poll
		/// them, and startGame clears them all through clearResultFlags.
		/// </summary>
		private bool mIsSuccess;
		private bool mIsFailed;
		private bool mIsContinued;
		private bool mIsGiveup;
		private bool mIsFinished;
		
		/// <summary>
		/// Both set only by the constructor that takes a score: mSkipCountDown makes StateLoading
		/// start play at once, and mForceFinish makes StateMain end the round on its first frame,
		/// after which it is cleared so a continued round runs its full time.
		/// </summary>
		private bool mSkipCountDown;
		private bool mForceFinish;
		
		// ゲーム内の要素
		private List<HarvestAnimal> mAnimals;
		private List<HarvestTarget> mTargets;
		/// <summary>
		/// Set in startGame; elapsedTimeFromStart measures from it, so it drives the clock, the
		/// alerts and the time-up test.
		/// </summary>
		private DateTime mStartTime;
		
		// モーション
		private UnityEngine.GameObject mRootObject;
		/// <summary>
		/// Each of these is created in createBg and loads asynchronously; its load callback parents
		/// it under mRootObject, which is how clearObjects later destroys it.
		/// </summary>
		private LwfMiniGameObject mBgObject;
		private LwfMiniGameObject mBgFrontObject;
		private LwfMiniGameObject mUiObject;
		private LwfMiniGameObject mUiSignObject;
		private LwfMiniGameObject mUiComboObject;
		private List<LwfMiniGameObject> mTargetGaugeObjects;
        
		// Flash
		private LWF.Movie mBgStartLineMc;
		/// <summary>
		/// These clips are null until the matching movie event handler in createBg fires after
		/// loading; isLoadedMcs requires every one of them to be set before the gauge is set up or
		/// updated.
		/// </summary>
		private LWF.Movie mUiSignMc;
		private LWF.Movie mUiComboMc;
		private LWF.Movie mUiMc;
		private LWF.Movie mUiClockMc;
		private LWF.Movie mUiClockHandMc;
		private LWF.Movie mUiBar1Mc;
		private LWF.Movie mUiBar2Mc;
		private LWF.Movie mUiBar3Mc;
		private LWF.Movie mUiMarkBMc;
		private LWF.Movie mUiMarkAMc;
		private LWF.Movie mUiMarkSMc;
		private LWF.Movie mUiPointer1Mc;
		private LWF.Movie mUiPointer2Mc;
		private LWF.Movie mUiPointer3Mc;
		private LWF.Movie mUiTreasure1Mc;
		private LWF.Movie mUiTreasure2Mc;
		private LWF.Movie mUiTreasure3Mc;
		private LWF.Movie mUiTreasure4Mc;
		private LWF.Movie mUiTreasure5Mc;
		private LWF.Movie mUiTreasure6Mc;
		/// <summary>
		/// Latched by sign movie events StartEnd, JudgeResult and GameOverEnd and polled by
		/// StateCountDown, StateTimeUpDemo and StateFailed; StateMain sends mUiMc to TIME_UP, the
		/// UI movie's TimeUpEnd event moves the sign to TIME_UP, and the sign's JudgeResult event
		/// sets the judge flag.
		/// </summary>
		private bool mIsFinishedUiSignStartAction;
		private bool mIsFinishedUiSignJudgeAction;
		private bool mIsFinishedUiSignGameOverAction;
		/// <summary>
		/// One flag per grade so each treasure sound and animation plays once; it is allocated only
		/// in init, so a continue through reset keeps treasures already earned.
		/// </summary>
		private bool[] mIsDroppedTreasure;
		
		/// <summary>
		/// Built in setupTarget and handed to HarvestTarget.UpdateParameters; GradeScores and
		/// PlayTime in the stage set are also read directly by the gauge, clock and StateMain.
		/// </summary>
		private HarvestTarget.CommonParameters mCommonParameters;
		private HarvestTarget.StageParameters mStageParameters;
		
		/// <summary>
		/// Holds the current state method; execState runs it once per Update and SwitchTo replaces
		/// it for the next frame.
		/// </summary>
		private Jalsato.Ville.StateMachine mStateMachine;
		
		/// <summary>
		/// Normal start: score starts at 0 and the start sign counts down. The camera is activated
		/// before init, which calls HarvestCamera.Instance.Init, and initState must follow init
		/// because the first states read the objects init creates.
		/// </summary>
		public HarvestMain(int minigameMasterId, List<long> selectedAnimalIdList)
		{
			HarvestCamera.Instance.gameObject.SetActive(true);
			
			mMinigameMasterId = minigameMasterId;
			mSelectedAnimalIdList = selectedAnimalIdList;
			
			init();
			initState();
		}

		/// <summary>
		/// Resume start: the given score is restored into the static HarvestTarget.Score, the
		/// countdown is skipped, and forceFinish makes the round time up on its first Main frame.
		/// </summary>
		public HarvestMain(int minigameMasterId, List<long> selectedAnimalIdList, int score, bool forceFinish = false)
		{
			HarvestCamera.Instance.gameObject.SetActive(true);
			
			mMinigameMasterId = minigameMasterId;
			mSelectedAnimalIdList = selectedAnimalIdList;

			mSkipCountDown = true;
			mForceFinish = forceFinish;
			
			init(score);
			initState();
		}
		
		public override void Update()
		{
			// All per-frame work, including input and UI, happens inside whichever state is
			// current.
			execState();
		}
		
		/// <summary>
		/// ゲーム終了判定
		/// </summary>
		public override bool IsGameOver()
		{
			// Becomes true in StateTimeUpDemo and stays true until the next startGame clears it.
			return mIsGameOver;
		}
		
		/// <summary>
		/// ゲーム終了時のスコアを返す
		/// </summary>
		public override int Score()
		{
			// Reads the shared static score that the targets accumulate, so it reflects the
			// current round only while this instance is alive and Finish has not zeroed it.
			return HarvestTarget.Score;
		}
		
		/// <summary>
		/// ゲーム終了：成功
		/// </summary>
		public override void SetSuccess()
		{
			mIsSuccess = true;
		}
		
		/// <summary>
		/// ゲーム終了：失敗
		/// </summary>
		public override void SetFailed()
		{
			mIsFailed = true;
		}
		
		/// <summary>
		/// ゲーム終了時のコンティニュー
		/// </summary>
		public override void SetContinue()
		{
			mIsContinued = true;
		}
		
		/// <summary>
		/// ゲーム終了時のあきらめる
		/// </summary>
		public override void SetGiveup()
		{
			mIsGiveup = true;
		}
		
		public override void Finish()
		{
			// Sets the flag StateFinish waits for, then zeroes the shared statics so a later
			// HarvestMain does not inherit this round's score or combo, and destroys every scene
			// object this instance created.
			mIsFinished = true;
			
			HarvestTarget.Score = 0;
			HarvestTarget.ComboPlantId = 0;
			HarvestTarget.ComboCount = 0;
			
			clearObjects();
			
			HarvestCamera.Instance.gameObject.SetActive(false);
		}
		
		private void clearObjects()
		{
			// Targets and animals are destroyed through their own Destroy first, then every
			// remaining child of the root (background, UI, sign, combo, foreground) and the root
			// itself.
			clearTargets();
			clearAnimals();
			
			foreach (Transform child in mRootObject.transform)
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
			
			UnityEngine.Object.Destroy(mRootObject);
		}
				
		/// <summary>
		/// 初期化
		/// </summary>
		private void init(int score = 0)
		{
			// The root must exist before anything else, because the load callbacks and
			// HarvestTarget.Init parent objects under it.
			mRootObject = new UnityEngine.GameObject("MiniGameRoot");
			mIsDroppedTreasure = new bool[GRADE_COUNT];
			
			// Background and UI loads start here; their movie fields fill in later frames, which
			// StateLoading waits for.
			createBg();
			
			// Start
			HarvestInteraction.Instance.Start();
			// Screen taps are forwarded to tappedAction, which sends a ready animal to the tapped
			// target.
			HarvestInteraction.Instance.SetTappedAction(this.tappedAction);
			HarvestCamera.Instance.Init();
			
			// Gives HarvestTarget the callbacks for a gem tap, a combo change and a pull-out, plus
			// the root for the objects it creates.
			HarvestTarget.Init(() => { this.gemTapAction(); }, (count, isStopCombo) => { this.comboAction(count, isStopCombo); }, () => { this.pullOutAction(); }, mRootObject);
			HarvestAnimal.Init();
			setupStage();
			// Score and combo are written last, after setupStage, so the passed score is the value
			// the round starts with.
			HarvestTarget.Score = score;
			HarvestTarget.ComboPlantId = 0;
			HarvestTarget.ComboCount = 0;
		}
		
		private void clearTargets()
		{
			// Targets are destroyed through their own Destroy; gauge objects are checked first
			// because a destroyed Unity object compares equal to null.
			foreach (var target in mTargets)
			{
				target.Destroy();
			}
			
			mTargets.Clear();
			
			foreach (var targetGaugeObject in mTargetGaugeObjects)
			{
				if(targetGaugeObject != null && targetGaugeObject.transform.gameObject != null)
				{
					UnityEngine.Object.Destroy(targetGaugeObject.transform.gameObject);
				}
			}
			
			mTargetGaugeObjects.Clear();
		}
		
		private void clearAnimals()
		{
			foreach (var animal in mAnimals)
			{
				animal.Destroy();
			}
			
			mAnimals.Clear();
		}
		
		private void clearClock()
		{
			// Putting the clock back on NORMAL lets updateClock's frame comparison play the
			// countdown alerts again in the next round.
			if(mUiClockMc != null)
			{
				mUiClockMc.GotoLabel("NORMAL");
			}
		}
		
		/// <summary>
		/// 背景生成
		/// </summary>
		private void createBg()
		{
			// 初期化
			mUiMc = null;
			// Cleared so isLoadedMcs reports not loaded until the newly created UI and sign movies
			// bind again.
			mUiSignMc = null;
			
			// 場所の決定
			string placeName;
			// Place name comes from the island when IslandMasterId is non-zero, e.g. 3 gives
			// "bg/island_3/minigame_bg_island_3"; otherwise it comes from the event asset found
			// through TypeAttr, giving "asset_<AssetId>".
			MinigameModel ml = MinigameModel.Get(true);
			MasterMinigameModel mm = MasterMinigameModel.Get(ml.MinigameMasterId);
			
			if(mm.IslandMasterId != 0)
			{
				placeName = "island_" + mm.IslandMasterId;
			}
			else
			{
				MasterMinigameEventModel mem = MasterMinigameEventModel.Get(mm.TypeAttr);
				placeName = "asset_" + mem.AssetId;
			}
			
			mBgObject = new UnityEngine.GameObject("bg").AddComponent<LwfMiniGameObject>();
			mBgObject.Init("bg/" + placeName + "/minigame_bg_" + placeName);
 		    // Runs only once the LWF data has loaded; the start line clip is bound from inside it,
 		    // so mBgStartLineMc stays null until then.
 		    mBgObject.AddLoadCallback(o =>
			{
				mBgObject.transform.parent = mRootObject.transform;
				mBgObject.transform.position = new UnityEngine.Vector3(0, 0, BG_OFFSET);
				
				mBgObject.lwf.SetMovieEventHandler("startLine", 
					movie =>
					{
						mBgStartLineMc = movie;
					});
			});
 		    
			mUiObject = new UnityEngine.GameObject("ui").AddComponent<LwfMiniGameObject>();
			mUiObject.Init("ui/ui");
		    mUiObject.AddLoadCallback(o =>
			{
				mUiObject.transform.parent = mRootObject.transform;
				mUiObject.transform.position = new UnityEngine.Vector3(0, 0, BG_UI_OFFSET);
				mUiObject.EnabledOnBecameInvisible = false;
				
				// The UI root clip receives the START and TIME_UP labels from startGame and
				// StateMain.
				mUiMc = mUiObject.lwf.rootMovie;
				
				// 時計
				mUiObject.lwf.SetMovieEventHandler("ClockMc", movie =>
				{
					mUiClockMc = movie;
				});
				
				mUiObject.lwf.SetMovieEventHandler("ClockHand", movie =>
				{
					mUiClockHandMc = movie;
				});
				
				// ゲージ
				mUiObject.lwf.SetMovieEventHandler("Bar1", movie =>
				{
					mUiBar1Mc = movie;
				});
				
				mUiObject.lwf.SetMovieEventHandler("Bar2", movie =>
				{
					mUiBar2Mc = movie;
				});
				
				mUiObject.lwf.SetMovieEventHandler("Bar3", movie =>
				{
					mUiBar3Mc = movie;
				});
				
				mUiObject.lwf.SetMovieEventHandler("MarkB", movie =>
				{
					mUiMarkBMc = movie;
				});
				
				mUiObject.lwf.SetMovieEventHandler("MarkA", movie =>
				{
					mUiMarkAMc = movie;
				});
				
				mUiObject.lwf.SetMovieEventHandler("MarkS", movie =>
				{
					mUiMarkSMc = movie;
				});
				
				// ゲージ
				mUiObject.lwf.SetMovieEventHandler("Pointer1", movie =>
				{
					mUiPointer1Mc = movie;
				});
				
				mUiObject.lwf.SetMovieEventHandler("Pointer2", movie =>
				{
					mUiPointer2Mc = movie;
				});
				
				mUiObject.lwf.SetMovieEventHandler("Pointer3", movie =>
				{
					mUiPointer3Mc = movie;
				});
				
				// 宝箱
				mUiObject.lwf.SetMovieEventHandler("Treasure1", movie =>
				{
					mUiTreasure1Mc = movie;
				});
				
				mUiObject.lwf.SetMovieEventHandler("Treasure2", movie =>
				{
					mUiTreasure2Mc = movie;
				});
				
				mUiObject.lwf.SetMovieEventHandler("Treasure3", movie =>
				{
					mUiTreasure3Mc = movie;
				});
				
				mUiObject.lwf.SetMovieEventHandler("Treasure4", movie =>
				{
					mUiTreasure4Mc = movie;
				});
				
				mUiObject.lwf.SetMovieEventHandler("Treasure5", movie =>
				{
					mUiTreasure5Mc = movie;
				});
				
				mUiObject.lwf.SetMovieEventHandler("Treasure6", movie =>
				{
					mUiTreasure6Mc = movie;
				});
				
				mUiObject.lwf.SetEventHandler("TimeUpEnd", 
					(movie, button) =>
					{
						// Fires after StateMain has sent the UI to TIME_UP, which only happens
						// once isLoadedMcs has seen mUiSignMc set.
						mUiSignMc.GotoLabel("TIME_UP");
					});
			});
			
			// UI Sign
			mUiSignObject = new UnityEngine.GameObject("sign").AddComponent<LwfMiniGameObject>();
			mUiSignObject.Init("ui/sign");
		    mUiSignObject.AddLoadCallback(o =>
			{
				mUiSignObject.transform.parent = mRootObject.transform;
				mUiSignObject.transform.position = new UnityEngine.Vector3(0, 0, BG_SIGN_OFFSET);
				mUiSignObject.EnabledOnBecameInvisible = false;
				
				mUiSignObject.lwf.SetMovieEventHandler("Mc", 
					movie =>
					{
						mUiSignMc = movie;
					});
				
				// The three sign events below only set flags; the state methods act on them on
				// their next Exec.
				mUiSignObject.lwf.SetEventHandler("StartEnd", 
					(movie, button) =>
					{
						mIsFinishedUiSignStartAction = true;
					});
				
				mUiSignObject.lwf.SetEventHandler("JudgeResult", 
					(movie, button) =>
					{
						mIsFinishedUiSignJudgeAction = true;
					});
				
				mUiSignObject.lwf.SetEventHandler("GameOverEnd", 
					(movie, button) =>
					{
						mIsFinishedUiSignGameOverAction = true;
					});
			});
			
			// UI Combo
			mUiComboObject = new UnityEngine.GameObject("combo").AddComponent<LwfMiniGameObject>();
			mUiComboObject.Init("ui/combo");
		    mUiComboObject.AddLoadCallback(o =>
			{
				mUiComboObject.transform.parent = mRootObject.transform;
				mUiComboObject.EnabledOnBecameInvisible = false;
				
				// mUiComboMc is read by updateComboCount, stopEffect and gemTapAction, each of
				// which checks it for null because the combo movie may not have loaded yet.
				mUiComboObject.lwf.SetMovieEventHandler("Mc", 
					movie =>
					{
						mUiComboMc = movie;
					});			
			});
		    
			// 前景
			mBgFrontObject = new UnityEngine.GameObject("bg_front").AddComponent<LwfMiniGameObject>();
			mBgFrontObject.Init("bg/" + placeName + "/minigame_bg_front_" + placeName);
 		    mBgFrontObject.AddLoadCallback(o =>
			{
				mBgFrontObject.transform.parent = mRootObject.transform;
				mBgFrontObject.transform.position = new UnityEngine.Vector3(0, 0, BG_FRONT_OFFSET);
			});
		}		
		
		/// <summary>
		/// ステージのセットアップ
		/// </summary>
		private void setupStage()
		{
			// Animals are set up before targets; the waiting list is a static on HarvestAnimal, so
			// it is cleared to drop animals left over from an earlier round or a continue.
			HarvestCamera.Instance.Reset();
			
			if(HarvestAnimal.WaitingList != null)
			{
				HarvestAnimal.WaitingList.Clear();
			}
			
			setupAnimal();
			setupTarget();
		}
	
		/// <summary>
		/// グレードスコアを作成
		/// </summary>
		private int[] setupGradeScores()
		{
			// Collects the distinct ConditionValue of this minigame's incentives whose
			// ConditionType is 2, sorts them ascending, and accepts them only if there are exactly
			// six and the top three equal ScoreB, ScoreA and ScoreS. Example: 100, 200, 300, 500,
			// 800, 1200 with B=500, A=800, S=1200 passes, and a repeated value counts once;
			// anything else throws during construction.
			MasterMinigameModel mmmm = MasterMinigameModel.Get(mMinigameMasterId);
			List<int> scores = new List<int>();
			var incentives = 
				from m in MasterMinigameIncentiveModel.Find() where m.MinigameMasterId == this.mMinigameMasterId && m.ConditionType == 2 select m;
			
			foreach (var incentive in incentives)
			{
				if (scores.IndexOf(incentive.ConditionValue) < 0)
				{
					scores.Add(incentive.ConditionValue);
				}
			}
			
			int[] gradeScores = scores.ToArray();
			
			Array.Sort(gradeScores);
			
			if (gradeScores.Length == GRADE_COUNT &&
				gradeScores[GRADE_COUNT - 3] == mmmm.ScoreB &&
				gradeScores[GRADE_COUNT - 2] == mmmm.ScoreA &&
				gradeScores[GRADE_COUNT - 1] == mmmm.ScoreS)
			{
				return gradeScores;
			}
			else
			{
				throw new EdenException("Invalid Grade scores.");
			}
		}
		
		/// <summary>
		/// ターゲットのセットアップ
		/// </summary>
		private void setupTarget()
		{
			// Five columns by two rows of target positions; the y values are negated when used.
			float[] TARGET_POS_X = new float[] { -1.2f, -0.6f, 0, 0.6f, 1.2f };
			float[] TARGET_POS_Y = new float[] { 0.32f, 0.86f };
			
			MinigameBalanceModel mbm = MinigameBalanceModel.Get();
			MasterMinigameModel mmm = MasterMinigameModel.Get(this.mMinigameMasterId);
			
			var miniGamePlants = from p in MasterMinigamePlantModel.Find() where p.MinigameMasterId == this.mMinigameMasterId select p;
			int miniGamePlantsCount = miniGamePlants.Count();
			
			var miniGamePlantIds = new int[miniGamePlantsCount];
			var miniGamePlantStaminas = new float[miniGamePlantsCount];
			var miniGamePlantAquireScores = new int[miniGamePlantsCount];
			var miniGamePlantDisplayTimes = new int[miniGamePlantsCount];
			var miniGamePlantNormalOdds = new int[miniGamePlantsCount];
			var miniGamePlantMegaOdds = new float[miniGamePlantsCount];
			
			// The plant with Type 1 goes to slot 0 and every other plant fills slots 1, 2, … in
			// query order; e.g. types [2, 1, 2] store the second plant at 0, the first at 1 and
			// the third at 2, so exactly one Type 1 plant must exist for each slot to be filled
			// once.
			int i = 1;
			
			foreach (var plant in miniGamePlants)
			{
				int index;
				
				if (plant.Type == 1)
				{
					index = 0;
				}
				else
				{
					index = i;
					i++;
				}
				
				miniGamePlantIds         [index] = plant.PlantMasterId;
				miniGamePlantStaminas    [index] = plant.Stamina;
				miniGamePlantAquireScores[index] = plant.AcquireScore;
				miniGamePlantDisplayTimes[index] = plant.DisplayTime;
				miniGamePlantNormalOdds  [index] = plant.NormalOdds;
				// MegaOdds is a percent turned into a fraction, e.g. 25 becomes 0.25; the rates
				// below are converted the same way.
				miniGamePlantMegaOdds    [index] = ((float)plant.MegaOdds) / 100;
			}
			
			mTargets = new List<HarvestTarget>();			
			mCommonParameters = new HarvestTarget.CommonParameters()
			{
				PlantAppearanceIntervalForGem = mbm.PlantAppearanceIntervalForGem,
				ComboDurationTime 			  = mbm.ComboDurationTime,
				ComboScoreRate 				  = (float)mbm.ComboScoreRate / 100,
				FavoritePlantScoreRate 		  = (float)mbm.FavoritePlantScoreRate / 100,
				MegaPlantScoreRate 			  = (float)mbm.MegaPlantScoreRate / 100,
				MegaPlantStaminaRate 		  = (float)mbm.MegaPlantStaminaRate / 100,
				GemAppearanceInterval 		  = mbm.GemAppearanceInterval
			};

			// ミニゲーム専用設定
			mStageParameters = new HarvestTarget.StageParameters()
			{
				PlayTime 					= mmm.PlayTime,
				RequestPlantScoreRate 		= (float)mmm.RequestPlantScoreRate / 100,
				GemAppearanceRate 			= (float)mmm.GemAppearanceRate / 100,
				PlantAppearanceInterval 	= mmm.PlantAppearanceInterval,
				
				PlantIds 					= miniGamePlantIds,
				PlantStaminas 				= miniGamePlantStaminas,
				PlantAquireScores 			= miniGamePlantAquireScores,
				PlantDisplayTimes 			= miniGamePlantDisplayTimes,
				NormalOdds 					= miniGamePlantNormalOdds,
				MegaOdds 					= miniGamePlantMegaOdds,
				
				GradeScores 				= setupGradeScores()
			};
			
			
			// Pushed to the static HarvestTarget settings before any target below is constructed.
			HarvestTarget.UpdateParameters(mCommonParameters, mStageParameters);
			
			mTargetGaugeObjects = new List<LwfMiniGameObject>();
			
			// x is the outer loop, so list index = x * 2 + y (the target at -0.6, -0.86 is index
			// 3); gauges are added in the same loop, and updateTargetGauge relies on mTargets[i]
			// and mTargetGaugeObjects[i] pairing up.
			for (int x = 0; x < 5; x++)
			{
				for (int y = 0; y < 2; y++)
				{
					float pos_x = TARGET_POS_X[x];
					float pos_y = - TARGET_POS_Y[y];
					
					// ターゲット
					HarvestTarget target = new HarvestTarget(new Vector2(pos_x, pos_y));						
					mTargets.Add(target);
							
					// ターゲットゲージ
					LwfMiniGameObject gauge = new UnityEngine.GameObject("gauge").AddComponent<LwfMiniGameObject>();
					gauge.Init("ui/plantGauge");
					// pos_x, pos_y and gauge are declared inside the loop, so each callback
					// captures its own values; the gauge starts hidden until updateTargetGauge
					// shows it, and its z equals its y.
					gauge.AddLoadCallback(o =>
					{
						gauge.EnabledOnBecameInvisible = false;
						gauge.renderer.enabled = false;
						
						gauge.transform.parent = mRootObject.transform;
						gauge.transform.position = new UnityEngine.Vector3(pos_x, pos_y, pos_y);
					});
					
					mTargetGaugeObjects.Add(gauge);
				}
			}
			
			// Called once every target exists.
			HarvestTarget.ResetStage();
		}
		
		private void setupAnimal()
		{
			var animalMasterIds = new int[ANIMAL_COUNT];
			var animalSteps = new int[ANIMAL_COUNT];
			var animalSpeeds = new float[ANIMAL_COUNT];
			var animalPowers = new float[ANIMAL_COUNT];
			var animalFavPlantR1s = new int[ANIMAL_COUNT];
			var animalFavPlantR2s = new int[ANIMAL_COUNT];
			var animalFavPlantR3s = new int[ANIMAL_COUNT];
			var animalCharmId = new int[ANIMAL_COUNT];
			
			int index = 0;

			// たい
			AnimalModule am = new AnimalModule();
			// Selected animals take slots 0, 1, … in list order; the helper goes into the next
			// slot after the loop.
			foreach (var selectedAnimalID in mSelectedAnimalIdList)
			{
				UserAnimalModel uam = UserAnimalModel.Get(selectedAnimalID);
				MasterAnimalModel mam = MasterAnimalModel.Get(uam.AnimalMasterId);
				
				animalMasterIds[index] = uam.AnimalMasterId;
				animalSteps[index] = uam.Step;

				// 速さチェックに使うデータは常に0
				int power;
				int speed;
				MasterAnimalModel mamm = MasterAnimalModel.Get(uam.AnimalMasterId);
		
				// A charm id above zero switches both power and speed to the charm-aware
				// calculation.
				if (uam.CharmMasterId > 0)
				{
					power = mamm.CalculatePowerWithCharm(uam.Step, uam.CharmMasterId);
					speed = mamm.CalculateSpeedWithCharm(uam.Step, uam.CharmMasterId);
				}
				else
				{
					power = mamm.CalculatePower(uam.Step, 0);
					speed = mamm.CalculateSpeed(uam.Step, 0);
				}
				
				// The integer speed level is looked up in the speed balance table and its Value
				// divided by 1000, e.g. 1800 becomes 1.8.
				var am2 = MinigameAnimalSpeedBalanceModel.Get(speed);
				animalSpeeds[index] = (float)(am2.Value) / 1000;
				animalPowers[index] = power;
				
				animalFavPlantR1s[index] = mam.FavoritePlant1;
				animalFavPlantR2s[index] = mam.FavoritePlant2;
				animalFavPlantR3s[index] = mam.FavoritePlant3;

				animalCharmId[index] = uam.CharmMasterId;

				index++;
			}

			// 神
			MinigameHelperModel mhm = MinigameHelperModel.Get();
			// The helper animal from MinigameHelperModel goes through the same steps as a selected
			// animal.
			MasterAnimalModel mam1 = MasterAnimalModel.Get(mhm.AnimalMasterId);
			
			animalMasterIds[index] = mhm.AnimalMasterId;
			animalSteps[index] = mhm.Step;

			// 速さチェックに使うデータは常に0
			int power1;
			int speed1;
			MasterAnimalModel mamm1 = MasterAnimalModel.Get(mhm.AnimalMasterId);
			
			if (mhm.AnimalCharmMasterId > 0)
			{
				power1 = mamm1.CalculatePowerWithCharm(mhm.Step, mhm.AnimalCharmMasterId);
				speed1 = mamm1.CalculateSpeedWithCharm(mhm.Step, mhm.AnimalCharmMasterId);
			}
			else
			{
				power1 = mamm1.CalculatePower(mhm.Step, 0);
				speed1 = mamm1.CalculateSpeed(mhm.Step, 0);
			}
			
			var am3 = MinigameAnimalSpeedBalanceModel.Get(speed1);
			animalSpeeds[index] = (float)(am3.Value) / 1000;
			animalPowers[index] = power1;

			animalFavPlantR1s[index] = mam1.FavoritePlant1;
			animalFavPlantR2s[index] = mam1.FavoritePlant2;
			animalFavPlantR3s[index] = mam1.FavoritePlant3;
			
			animalCharmId[index] = mhm.AnimalCharmMasterId;
			
			// アニメーション
			MinigameBalanceModel mbm = MinigameBalanceModel.Get();
			mAnimals = new List<HarvestAnimal>();
			HarvestAnimal.CommonParameters parameters = new HarvestAnimal.CommonParameters()
			{
				WaitingMoveSpeed = (float)mbm.WaitingMoveSpeed / 1000,
				WaitingDistance = (float)mbm.WaitingDistance / 1000,
				MoveSpeed = (float)mbm.MoveSpeed / 1000,
				JumpToOutsideSpeed = (float)mbm.JumpToOutsideSpeed / 1000,
				JumpToOutsideLength = (float)mbm.JumpToOutsideLength / 1000,
				OutsideWaitingTime = mbm.OutsideWaitingTime,
				QuitTime = mbm.QuitTime,
				FullPowerTime = mbm.FullPowerTime,
				MinimumPullTime = mbm.MinimumPullTime,
				PullOutActionTime = mbm.PullOutActionTime,
				EmoticonDisplayTime = mbm.EmoticonDisplayTime,
			};

			// All ANIMAL_COUNT slots become animals, so the animal count is fixed at six
			// regardless of how many ids were selected.
			for (int i = 0; i < ANIMAL_COUNT; i++)
			{
				HarvestAnimal.AnimalParameters parameter = new HarvestAnimal.AnimalParameters()
				{
					MasterId = animalMasterIds[i],
					Step = animalSteps[i],
					Power = animalPowers[i],
					Speed = animalSpeeds[i],
					FavoritePlants = new int[3]
					{
						animalFavPlantR1s[i],
						animalFavPlantR2s[i],
						animalFavPlantR3s[i]
					},
					AnimalCharmId = animalCharmId[i],
				};
				
				HarvestAnimal animal = new HarvestAnimal(parameters, parameter);
				// The animation rate follows the animal's table speed so fast animals animate
				// faster on screen.
				animal.SetMoveAnimationSpeed(getMoveAnimationSpeed(parameter.Speed));
				// When an animal becomes ready the start line clip plays, cueing the player to
				// tap.
				animal.SetReadyAction(() => { this.animalReadyAction(); });
				mAnimals.Add(animal);
			}
		}
		
		/// <summary>
		/// リセット
		/// </summary>
		private void reset()
		{
			// Used on continue: targets, animals and clock are rebuilt, but the background and UI,
			// the score and the treasure flags are kept.
			clearTargets();
			clearAnimals();
			clearClock();
			
			setupStage();
		}
		
		/// <summary>
		/// ゲージのセットアップ
		/// </summary>
		private void setupGauge()
		{
			// Places each grade's pointer or mark and treasure at its threshold as a percent of
			// the S score: frame = floor(percent) + 1, e.g. S=1200 and B=500 give 41.67 and frame
			// 42, and S itself gives frame 101. Indexes 0 to 2 use pointers and RARITY1; 3 to 5
			// use marks B, A, S with RARITY2 to RARITY4.
			int maxScore = mStageParameters.GradeScores[GRADE_COUNT - 1];
			
			for(int i = 0; i < GRADE_COUNT; i++)
			{
				int pos = mStageParameters.GradeScores[i];
				
				float rate  = (float)pos / maxScore * 100;
				int   frame = (int)Mathf.Floor(rate) + 1;
				
				switch(i)
				{
					case 0:
						mUiPointer1Mc.GotoFrame(frame);
						mUiTreasure1Mc.GotoFrame(frame);
						mUiTreasure1Mc["TreasureMc"]["TreasureRarity"].GotoLabel("RARITY1");
						break;
					case 1:
						mUiPointer2Mc.GotoFrame(frame);
						mUiTreasure2Mc.GotoFrame(frame);
						mUiTreasure2Mc["TreasureMc"]["TreasureRarity"].GotoLabel("RARITY1");
						break;
					case 2:
						mUiPointer3Mc.GotoFrame(frame);
						mUiTreasure3Mc.GotoFrame(frame);
						mUiTreasure3Mc["TreasureMc"]["TreasureRarity"].GotoLabel("RARITY1");
						break;
					case 3:
						mUiMarkBMc.GotoFrame(frame);
						mUiTreasure4Mc.GotoFrame(frame);
						mUiTreasure4Mc["TreasureMc"]["TreasureRarity"].GotoLabel("RARITY2");
						break;
					case 4:
						mUiMarkAMc.GotoFrame(frame);
						mUiTreasure5Mc.GotoFrame(frame);
						mUiTreasure5Mc["TreasureMc"]["TreasureRarity"].GotoLabel("RARITY3");
						break;
					case 5:
						mUiMarkSMc.GotoFrame(frame);
						mUiTreasure6Mc.GotoFrame(frame);
						mUiTreasure6Mc["TreasureMc"]["TreasureRarity"].GotoLabel("RARITY4");
						break;
				}
			}
		}
		
		/// <summary>
		/// ゲーム開始
		/// </summary>		
		private void startGame()
		{
			// Clears the outcome and sign flags, then stamps the start time that the clock and
			// time-up test measure from; a minigame Type of 4 picks the special BGM.
			mUiMc.GotoLabel("START");
			
			clearResultFlags();
			clearUiFlags();
			
			mStartTime = new TimeModule().GetCurrentTime();
			
			MasterMinigameModel m = MasterMinigameModel.Get(mMinigameMasterId);
			if (m.Type == 4)
			{
				SoundEngine.GetInstance().PlayBGM("BGM.Minigame.Harvest.Special");
			}
			else
			{
				SoundEngine.GetInstance().PlayBGM("BGM.Minigame.Harvest");
			}
		}
		
		private void clearUiFlags()
		{
			// The start flag is not cleared here; StateLoading clears it before playing the START
			// sign.
			mIsFinishedUiSignJudgeAction = false;
			mIsFinishedUiSignGameOverAction = false;
		}
		
		private void clearResultFlags()
		{
			mIsGameOver = false;
			mIsSuccess = false;
			mIsFailed = false;
			mIsContinued = false;
			mIsGiveup = false;
			mIsFinished = false;
		}
		
		/// <summary>
		/// ゲームのタップしたときのアクション
		/// </summary>
		private void tappedAction(Vector3 tappedPosition)
		{
			// Taps are ignored when no animal is ready; otherwise the ray must hit an object whose
			// name begins with "target" and which belongs to one of mTargets.
			HarvestAnimal animal = readyAnimal();
			
			if (animal == null)
			{
				return;
			}
			
			Ray ray = HarvestCamera.Instance.gameObject.camera.ScreenPointToRay(tappedPosition);

			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				string name = hit.transform.gameObject.name;
				if (name.StartsWith("target"))
				{
					HarvestTarget selectedTarget = null;
					
					foreach (var target in mTargets)
					{
						if (target.Object() == hit.transform.gameObject)
						{
							selectedTarget = target;
						}
					}
					
					if (selectedTarget != null)
					{
						SoundEngine.GetInstance().PlaySE("Basic.Tap");
						animal.GoToTarget(selectedTarget);
					}
				}
			}
        }
		
		private void animalReadyAction()
		{
			// Null-checked because an animal may become ready before the background movie has
			// bound its start line.
			if(mBgStartLineMc != null)
			{
				mBgStartLineMc.GotoLabel("PLAY");
			}
		}
		
		private HarvestAnimal readyAnimal()
		{
			// Scans in list order, so selected animals are sent before the helper.
			foreach (var animal in mAnimals)
			{
				if (animal.IsReady())
				{
					return animal;
				}
			}
			
			return null;
		}

		/// <summary>
		/// 動きのあわせるアニメーションの速さを取得
		/// ありえるのは1.6f~2.2f
		/// </summary>
		private float getMoveAnimationSpeed(float speed)
		{
			// The table values for speed levels 1 and 5 (divided by 1000) bound the range; speed
			// is clamped to it and mapped linearly, e.g. bounds 1.0 to 2.0 and speed 1.5 give rate
			// 0.5 and 1.6 + 0.5 * 0.6 = 1.9.
			var min1 = MinigameAnimalSpeedBalanceModel.Get(1);
			var max5 = MinigameAnimalSpeedBalanceModel.Get(5);
			
			float min = min1.Value / 1000f;
			float max = max5.Value / 1000f;
			
			if (speed < min)
			{
				speed = min;
			}
			
			if (speed > max)
			{
				speed = max;
			}
			
			float rate = (speed - min) / (max - min);
			
			return rate * (MOVE_ANIMATION_SPEED_MAX - MOVE_ANIMATION_SPEED_MIN) + MOVE_ANIMATION_SPEED_MIN;
		}
		
		private void stopAction()
		{
			// Called at time up so animals and targets stop and any live combo display is erased.
			stopAllAnimalAction();
			stopAllTargetAction();
			stopEffect();
		}
		
		private void stopAllAnimalAction()
		{
			foreach (var animal in mAnimals)
			{
				animal.StopAction();
			}
		}
		
		private void stopAllTargetAction()
		{
			foreach (var target in mTargets)
			{
				target.StopAction();
			}
		}
		
		private void stopEffect()
		{
			// Erases the combo display only when a combo is active.
			if(HarvestTarget.ComboCount > 0 && mUiComboMc != null)
			{
				mUiComboMc.GotoLabel("COMBO_ERASE");
			}
		}
		
		
		/// <summary>
		/// 爆弾をタップした時
		/// </summary>
		private void gemTapAction()
		{
			// Clears the static gem state, then each target that still has a scene object; an
			// ongoing combo above 1 is shown continuing past the bomb.
			HarvestTarget.GemClear();
			
			foreach (var target in mTargets)
			{
				if(target.Object() != null)
				{
					target.SetGemClear();
				}
			}
			
			if(HarvestTarget.ComboCount > 1)
			{
				if(mUiComboMc != null)
				{
					mUiComboMc.GotoLabel("COMBO_AFTER_BOMB");
				}
			}
			
			SoundEngine.GetInstance().PlaySE("Code.Minigame.Harvest.Bomb");
		}
		
		/// <summary>
		/// コンボ
		/// </summary>
		private void comboAction(int comboCount, bool isStopCombo)
		{
			// Combo changes reported by HarvestTarget go straight to the UI update.
			updateComboCount(comboCount, isStopCombo);
		}
		
		/// <summary>
		/// つる
		/// </summary>
		private void pullOutAction()
		{
			SoundEngine.GetInstance().PlaySE("Code.Minigame.Harvest.PullOut");
		}
		
		/// <summary>
		/// 更新
		/// </summary>
		private void update()
		{
			// Input runs first so a tap this frame sends an animal before animals update; the
			// combo timer runs before targets, and the UI is drawn last from the resulting state.
			HarvestInteraction.Instance.Update();
			
			HarvestTarget.UpdateCombo();
			
			foreach (var animal in mAnimals)
			{
				animal.Update();
			}
			
			foreach (var target in mTargets)
			{
				target.Update();
			}
			
			updateGauge();
			updateClock();
			updateTargetGauge();
		}
		
		/// <summary>
		/// ゲージの更新
		/// </summary>
		private void updateGauge()
		{
			// Splits the score across three bars: bar 1 up to B, bar 2 up to A, bar 3 up to S,
			// each frame being floor(percent of S) + 1, capped at 101. Example: B=500, A=800,
			// S=1200 and score 900 is above A, so bars get frames 42, 67 and 76. A score equal to
			// a threshold stays in the lower branch because the tests are strict.
			if(isLoadedMcs())
			{
				int score = HarvestTarget.Score;
				
				int B = mStageParameters.GradeScores[3];
				int A = mStageParameters.GradeScores[4];
				int S = mStageParameters.GradeScores[5];
				
				float mas = ((float)score / S) * 100;
				float mab = ((float)B / S) * 100;
				float maa = ((float)A / S) * 100;
				
				if(mas > 100) mas = 100;
				
				int frames = (int)Mathf.Floor(mas) + 1;
				int frameb = (int)Mathf.Floor(mab) + 1;
				int framea = (int)Mathf.Floor(maa) + 1;
				
				if(score > A)
				{
					mUiBar1Mc.GotoFrame(frameb);
					mUiBar2Mc.GotoFrame(framea);
					mUiBar3Mc.GotoFrame(frames);
				}
				else if(score > B)
				{
					mUiBar1Mc.GotoFrame(frameb);
					mUiBar2Mc.GotoFrame(frames);
				}
				else
				{
					mUiBar1Mc.GotoFrame(frames);
				}
				
				// ゲージの定位置まで行ったら宝箱を取得したアニメーションを再生する
				for(int i = 0; i < GRADE_COUNT; i++)
				{
					int pos = mStageParameters.GradeScores[i];
					
					// A treasure is earned when the score is strictly above its threshold, and the
					// flag keeps it from repeating.
					if(score > pos && mIsDroppedTreasure[i] == false)
					{
						mIsDroppedTreasure[i] = true;
						
						switch(i)
						{
							case 0:							
								SoundEngine.GetInstance().PlaySE("Code.Minigame.Harvest.NormalTreasure");
								mUiTreasure1Mc["TreasureMc"].GotoLabel("GET");
								break;
							case 1:							
								SoundEngine.GetInstance().PlaySE("Code.Minigame.Harvest.NormalTreasure");
								mUiTreasure2Mc["TreasureMc"].GotoLabel("GET");
								break;
							case 2:							
								SoundEngine.GetInstance().PlaySE("Code.Minigame.Harvest.NormalTreasure");
								mUiTreasure3Mc["TreasureMc"].GotoLabel("GET");
								break;
							case 3:							
								SoundEngine.GetInstance().PlaySE("Code.Minigame.Harvest.NormalTreasure");
								mUiTreasure4Mc["TreasureMc"].GotoLabel("GET");
								break;
							case 4:							
								SoundEngine.GetInstance().PlaySE("Code.Minigame.Harvest.GoldTreasure");
								mUiTreasure5Mc["TreasureMc"].GotoLabel("GET_RARE");
								break;
							case 5:							
								SoundEngine.GetInstance().PlaySE("Code.Minigame.Harvest.GoldTreasure");
								mUiTreasure6Mc["TreasureMc"].GotoLabel("GET_RARE");
								break;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// ターゲットゲージの更新
		/// </summary>
		private void updateTargetGauge()
		{
			// Gauge frame = damage rate * 100 + 1, e.g. 0.37 gives 38; the gauge is shown only for
			// a target that still has an object and frame above 1, otherwise it resets to frame 0
			// and hides.
			if(isLoadedMcs())
			{
				int targetCount =  mTargets.Count;

				for(int i = 0; i < targetCount; i++)
				{
					HarvestTarget target = mTargets[i];
					
					LwfMiniGameObject gaugeObj = mTargetGaugeObjects[i];
					
					float damageRate = target.DamageRate();
					int frame = (int)(damageRate * 100) + 1;
					
					if(gaugeObj.lwf != null && gaugeObj.lwf.rootMovie["Gauge"] != null)
					{
						if(target.Object() && frame > 1)
						{
							gaugeObj.lwf.rootMovie["Gauge"].GotoFrame(frame);
							gaugeObj.renderer.enabled = true;
						}
						else
						{
							gaugeObj.lwf.rootMovie["Gauge"].GotoFrame(0);
							gaugeObj.renderer.enabled = false;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// 時計の更新
		/// </summary>
		private void updateClock()
		{
			// The hand frame is the elapsed fraction times 1440; the remaining whole seconds, e.g.
			// PlayTime 60 and 55.3 s elapsed giving 5, pick label ALERT5, and the sound and jump
			// run only while the clock is still before that label, so each alert plays once.
			if(mUiClockHandMc != null)
			{
				// 現在の経過時間比率
				var elapsedTimeRate = (int)Mathf.Floor(this.elapsedTimeRate() * UI_CLOCK_RESOLUTION);
                mUiClockHandMc.GotoFrame(elapsedTimeRate);
			}
			
			// 時計移動
			if(mUiClockMc != null)
			{
				int remainingTime = (int)mStageParameters.PlayTime - (int)elapsedTimeFromStart().TotalSeconds;
				
				// 各秒の前に再生するサウンド
				if(remainingTime <= 5)
				{
					string label = string.Format("ALERT{0}", remainingTime);
					int current  = mUiClockMc.currentFrame;
					int position = mUiClockMc.SearchFrame(label);
					
					if(current < position)
					{
						SoundEngine.GetInstance().PlaySE("Code.Minigame.Harvest.CountDown");
						mUiClockMc.GotoLabel(label);
					}				
				}
			}
		}
		
		/// <summary>
		/// コンボ数の更新
		/// </summary>
		/// <param name='combo'>
		/// Combo.
		/// </param>
		private void updateComboCount(int combo, bool isStopCombo)
		{
			// Combos of 2 to 5 each have their own sound and 6 or more share one; a combo of 1 or
			// less shows nothing and only erases when the combo was stopped.
			if(mUiComboMc != null)
			{
				if (combo > 1)
				{
					switch (combo)
					{
						case 2:
							SoundEngine.GetInstance().PlaySE("Code.Minigame.Harvest.Combo1");
							break;
						case 3:
							SoundEngine.GetInstance().PlaySE("Code.Minigame.Harvest.Combo2");
							break;
						case 4:
							SoundEngine.GetInstance().PlaySE("Code.Minigame.Harvest.Combo3");
							break;
						case 5:
							SoundEngine.GetInstance().PlaySE("Code.Minigame.Harvest.Combo4");
							break;
						default:
							SoundEngine.GetInstance().PlaySE("Code.Minigame.Harvest.Combo5");
							break;
					}

					if (! HarvestTarget.IsStopComboTimer)
					{
						mUiComboMc.GotoLabel("COMBO");
					}
					
					// If the Combo child clip does not exist yet, a handler is registered to show
					// it once it appears.
					if(mUiComboMc["Combo"] == null)
					{
						mUiComboObject.lwf.SetMovieEventHandler(
							"Combo",
							movie =>
							{
								movie.GotoLabel("SHOW");
							});
					}
					else
					{
						mUiComboMc["Combo"].GotoLabel("SHOW");
					}
					
					Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(
						mUiComboObject,
						"ComboCount",
						pMovie =>
						{
							// The label picks the digit count, e.g. combo 12 gives "D2", before
							// the number is drawn right-aligned.
							pMovie.GotoLabel("D" + combo.ToString().Length);
							Jalsato.Ville.LwfMovieUtility.SetDigitNumObject(mUiComboObject, "ComboCount", combo, Jalsato.Ville.DigitNum.BlankDigitType.Blank, 10, Jalsato.Ville.DigitNum.AlignType.RIGHT);
						});
				}
				else if(isStopCombo)
				{
					mUiComboMc.GotoLabel("COMBO_ERASE");
				}
			}
		}
		
		/// <summary>
		/// Moviesのロード
		/// </summary>
		private bool isLoadedMcs()
		{
			// True only when all 21 movie fields are bound; the state machine and gauge updates
			// wait on this before touching any clip.
			if(mBgStartLineMc != null && mUiSignMc != null && mUiComboMc != null && mUiMc != null && mUiClockMc != null && mUiClockHandMc != null && mUiBar1Mc != null && mUiBar2Mc != null && mUiBar3Mc != null && mUiMarkBMc != null && mUiMarkAMc != null && mUiMarkSMc != null && mUiPointer1Mc != null && mUiPointer2Mc != null && mUiPointer3Mc != null && mUiTreasure1Mc != null && mUiTreasure2Mc != null && mUiTreasure3Mc != null && mUiTreasure4Mc != null && mUiTreasure5Mc != null  && mUiTreasure6Mc != null)
			{
				return true;
			}
			
			return false;
		}
		
		private TimeSpan elapsedTimeFromStart()
		{
			// Elapsed time comes from TimeModule rather than Unity time, measured against
			// mStartTime.
			return new TimeModule().GetCurrentTime()-mStartTime;
		}
		
		private float elapsedTimeRate()
		{
			// Fraction of play time used; it can exceed 1 on the frame where StateMain detects
			// time up.
			return (float)elapsedTimeFromStart().TotalSeconds / mStageParameters.PlayTime;
		}

		#region 状態遷移
		/// <summary>
		/// 状態だよ〜
		/// </summary>
		private void initState()
		{
			// Every round begins in StateStart.
			mStateMachine = new Jalsato.Ville.StateMachine("HarvestMain");
			
			mStateMachine.Spawn(this.StateStart);
		}
		
		/// <summary>
		/// ステートマシンの実行
		/// </summary>
		private void execState()
		{
			mStateMachine.Exec();
		}
				
		/// <summary>
		/// カウントダウン
		/// </summary>
		private void StateCountDown()
		{
			// IEnumeratorのなんちゃって版
			if (mIsFinishedUiSignStartAction)
			{
				// Runs once the START sign finishes; starting play here begins the timer only
				// after the countdown ends.
				this.startGame();
				
				mStateMachine.SwitchTo(this.StateMain);
			}
		}
		
		/// <summary>
		/// ゲーム失敗画面
		/// </summary>
		private void StateFailed()
		{
			// Waits for the game-over sign to finish, then stays put until the host chooses:
			// continue rebuilds the stage and resumes without a countdown (startGame clears
			// mIsContinued), give up moves to finish.
			if (mIsFinishedUiSignGameOverAction == false) { return; }
			
			if (mIsContinued)
			{
				this.reset();
				this.startGame();
				
				mStateMachine.SwitchTo(this.StateMain);
			}
			else if (mIsGiveup)
			{
				mStateMachine.SwitchTo(this.StateFinish);
			}
		}
		
		/// <summary>
		/// 終了処理
		/// </summary>
		private void StateFinish()
		{
			// Waits until the host calls Finish, then exits the state machine.
			if (mIsFinished) {
				this.mStateMachine.Exit();
			}
		}
		
		/// <summary>
		/// ゲームオーバー
		/// </summary>		
		private void StateGameOver()
		{
			// The host sets success or failure after seeing IsGameOver; until then this state
			// keeps polling.
			if (mIsFailed)
			{
				mUiSignMc.GotoLabel("GAME_OVER");
				
				mStateMachine.SwitchTo(this.StateFailed);
			}
			else if (mIsSuccess)
			{
				mStateMachine.SwitchTo(this.StateSuccess);
			}
		}
		
		/// <summary>
		/// ゲーム開始前処理
		/// </summary>
		private void StateLoading()
		{
			// Polls each frame until every clip is bound, since setupGauge and the sign need them.
			if (this.isLoadedMcs() == false) { return; }
			
			this.setupGauge();
			
			if (mSkipCountDown)
			{
				this.startGame();
				
				mStateMachine.SwitchTo(this.StateMain);
			}
			else
			{
				SoundEngine.GetInstance().PlaySE("Code.Minigame.Harvest.Start");
				mIsFinishedUiSignStartAction = false;
				mUiSignMc.GotoLabel("START");
				
				mStateMachine.SwitchTo(this.StateCountDown);
			}
		}
		
		/// <summary>
		/// メイン　呼んだだけ
		/// </summary>
		private void StateMain()
		{
			// The update runs before the time test, so the last frame's input and UI still apply;
			// time up is strictly past PlayTime or forced.
			this.update();
			
			if (elapsedTimeFromStart().TotalSeconds > mStageParameters.PlayTime || mForceFinish)
			{
				SoundEngine.GetInstance().StopBGM();
				SoundEngine.GetInstance().PlaySE("Code.Minigame.Harvest.Timeup");

				this.stopAction();
				mForceFinish = false;
				mUiMc.GotoLabel("TIME_UP");
				
				mStateMachine.SwitchTo(this.StateTimeUpDemo);
			}			
		}
		
		/// <summary>
		/// 開始前
		/// </summary>
		private void StateStart()
		{
			// Silences any BGM left from earlier; startGame later starts the round's own BGM.
			SoundEngine.GetInstance().StopBGM();
			
			mStateMachine.SwitchTo(this.StateLoading);
		}
		
		/// <summary>
		/// ゲーム成功ステート　なんか抜けるのにもう一手かかる
		/// </summary>
		private void StateSuccess()
		{
			// Needs one more Exec to reach StateFinish, which then waits for Finish.
			mStateMachine.SwitchTo(this.StateFinish);
		}
		
		/// <summary>
		/// ゲーム成功判定
		/// </summary>
		private void StateTimeUpDemo()
		{
			// TIME UPのサインが再生終わるまでボタン狩れないのでflag派生させてる
			if (mIsFinishedUiSignJudgeAction == false) { return; }
			
			// Setting this lets the host's IsGameOver see the end only after the judge sign has
			// played.
			mIsGameOver = true;
			
			mStateMachine.SwitchTo(this.StateGameOver);
		}
		#endregion
		
	}
}
