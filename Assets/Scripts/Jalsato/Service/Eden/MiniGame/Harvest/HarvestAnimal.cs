/*
 * Drives one animal in a harvest mini game through a loop, stepping its state machine, animation
 * player and emoticon on each Update. The animal waits at an outside point until it can join the
 * static WaitingList queue. It then walks to an inside point, keeping its spacing to the animal
 * ahead, and waits for GoToTarget. Next it walks to the target and pulls until the target is
 * pulled out or a quit time passes. It then shows an emoticon, steps outward, waits, and snaps
 * back to the outside point to queue again. Init must create WaitingList before the queueing
 * states run, and all times are compared in milliseconds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Jalsato.Ville;

namespace Jalsato.Service.Eden.MiniGame.Harvest {
	public class HarvestAnimal {
		public struct CommonParameters {
			public float		WaitingMoveSpeed;
			public float		WaitingDistance;
			public float		MoveSpeed;
			public float		JumpToOutsideSpeed;
			public float		JumpToOutsideLength;
			public int			OutsideWaitingTime;
			public int			QuitTime;
			public int			FullPowerTime;
			public int			MinimumPullTime;
			public int			PullOutActionTime;
			public int			EmoticonDisplayTime;
		}
		
		public struct AnimalParameters {
			public int			MasterId;
			public int			Step;
			public float		Power;
			public float		Speed;
			public int[]		FavoritePlants;
			public int			AnimalCharmId;
		}

		/// <summary>
		/// Indexed by the Emotion value, so the order of these labels must match the enum order.
		/// </summary>
		private string[]		EmoticonLabels = new string[] {
			"EMO1",
			"EMO2",
			"EMO3",
			"EMO4",
			"EMO5",
		};
		
		public enum Emotion {
			HAPPY = 0,
			LOVE,
			SILENT,
			TROUBLE,
			BOMB,
		}
		
		/// <summary>
		/// Shared by every animal. It holds the animals that have entered, in arrival order, until
		/// each one starts pulling or finds its target gone.
		/// </summary>
		public static List<HarvestAnimal> WaitingList;
		
		private CommonParameters		mCommonParameters;
		private AnimalParameters		mAnimalParameters;
		
		private Vector2					mOutsideWaitingPosition;
		private Vector2					mJumpToOutsidePosition;
		private Vector2					mInsideWaitingPosition;
		private AnimalPlayer			mAnimalPlayer;
		private HarvestTarget			mTarget;
		private bool					mIsReady;
		private bool					mIsMovingToTarget;
		/// <summary>
		/// Start times read back by the ElapsedTime helpers. Each one is set at the moment its
		/// phase begins.
		/// </summary>
		private DateTime				mStartTimeOfPulling;
		private DateTime				mStartTimeOfWaitingAtOutside;
		private DateTime				mStartTimeOfWaitingAtTarget;
		private DateTime				mStartTimeOfDisplayEmoticon;
		private int						mPulledCount;
		private LwfMiniGameObject		mEmotionalIcon;
		private System.Action			mReadyAction;
		
		private Jalsato.Ville.StateMachine	mStateMachine;

		

		public HarvestAnimal(CommonParameters commonParameters, AnimalParameters animalParameters) {
			mCommonParameters = commonParameters;
			mAnimalParameters = animalParameters;
			
			initPositions();
			initModel();
			initEmoticon();
			initState();
		}
		
		public static void Init () {
			if (WaitingList == null) {
				WaitingList = new List<HarvestAnimal> ();
			}
		}
		
		public void Update() {
			execState();
			if (mAnimalPlayer != null) {
				mAnimalPlayer.Update ();
			}

			updateEmotion();
		}
		
		public void GoToTarget(HarvestTarget target) {
			mTarget = target;
		}
		
		public void Destroy() {
			if (mAnimalPlayer != null) {
				mAnimalPlayer.Destroy ();
			}
		}

		public bool		IsReady() {
			return mIsReady;
		}
		
		public bool		IsMovingToTarget() {
			return mIsMovingToTarget;
		}
		
		public Vector2		Position() {
			return mAnimalPlayer.Position ();
		}
		
		/// <summary>
		/// Ramps linearly from zero to the full Power over FullPowerTime / Speed milliseconds of
		/// pulling, then stays at full. With FullPowerTime 2000 and Speed 2, the ramp lasts 1000
		/// ms, so after 500 ms this returns Power * 0.5.
		/// </summary>
		public float	    Power() {
			TimeSpan	timeSpanOfPulling = ElapsedTimeOfPulling ();
			float	power = (float)timeSpanOfPulling.TotalMilliseconds / ((mCommonParameters.FullPowerTime * 1.0f) / mAnimalParameters.Speed);
			if (power > 1.0f) {
				power = 1.0f;
			}
			
			return mAnimalParameters.Power * power;
		}
		
		public int[]	FavoritePlants() {
			return mAnimalParameters.FavoritePlants;
		}
		
		public bool	IsFavoritePlant(int plantId) {
			if (Array.IndexOf (FavoritePlants(), plantId) >= 0) {
				return true;
			}
			return false;
		}
		
		public int	PulledCount() {
			return mPulledCount;
		}
		
		public void		StopAction() {
			if (mAnimalPlayer != null) {
				mAnimalPlayer.StopAction ();
			}
		}
		
		public void	SetMoveAnimationSpeed(float speed) {
			if (mAnimalPlayer != null) {
				mAnimalPlayer.SetMoveAnimationSpeed (speed);
			}
		}

		/// <summary>
		/// True only while a target is assigned and pulling has lasted longer than MinimumPullTime
		/// milliseconds.
		/// </summary>
		public bool IsFinishedAnimationForPullout() {
			if (mTarget != null) {
				TimeSpan	timeSpanOfPulling = ElapsedTimeOfPulling ();
				if (timeSpanOfPulling.TotalMilliseconds > mCommonParameters.MinimumPullTime) {
					return true;
				}
			}
			
			return false;
		}

		public void	SetReadyAction(System.Action action) {
			mReadyAction = action;
		}
		
		private void 	initPositions() {
			mOutsideWaitingPosition	= new Vector2 (-2.3f, 1.05f);
			mInsideWaitingPosition	= new Vector2 (-0.3f, 0.2f);
		}
		
		/// <summary>
		/// The player is built only when the MiniGameRoot object exists. Once its animation loads,
		/// it is parented under that root and placed at the outside waiting point. Each pull-end
		/// callback adds one to mPulledCount, which resets to zero when a pull starts.
		/// </summary>
		private void	initModel() {
			GameObject	root = GameObject.Find ("MiniGameRoot");
			if (root != null) {
				mAnimalPlayer = new AnimalPlayer (mAnimalParameters.MasterId, mAnimalParameters.Step, mAnimalParameters.AnimalCharmId);
				mAnimalPlayer.AddPullEndAction (() => {
					mPulledCount++;
				});

				mAnimalPlayer.Lwf ().AddLoadCallback ((LWFObject o) => {
					mAnimalPlayer.Lwf ().transform.parent = root.transform;
					mAnimalPlayer.SetPosition (mOutsideWaitingPosition);
				});
			}
		}
		
		/// <summary>
		/// Uses nested callbacks. After the icon loads, it is attached to the animal and hidden.
		/// Then, once the animal loads, it is placed at the collider centre x and at centre y plus
		/// the full box height, which is half a height above the top edge. For example, centre y
		/// 0.2 and height 0.4 give y 0.6. Without a collider, the icon sits at (0, 0.4).
		/// </summary>
		private void	initEmoticon() {
			if (mAnimalPlayer == null) {
				return;
			}

			if (mAnimalPlayer.Lwf () == null) {
				return;
			}

			GameObject gameObject = new GameObject ("effect");

			mEmotionalIcon = gameObject.AddComponent<LwfMiniGameObject>();
			mEmotionalIcon.Init ("effect/emoticon", null);
			mEmotionalIcon.AddLoadCallback((LWFObject obj) => {
				mEmotionalIcon.transform.parent = mAnimalPlayer.Lwf ().transform;
				mEmotionalIcon.renderer.enabled = false;

				mAnimalPlayer.Lwf ().AddLoadCallback((LWFObject o) => {
					if (mAnimalPlayer.Lwf ().HasCollider ()) {
						BoxCollider collider = mAnimalPlayer.Lwf ().Collider ();
						Vector3 offset = collider.center;
						Vector3 size = collider.size;
						
						float	x = offset.x;
						float	y = offset.y + size.y;
						
					    mEmotionalIcon.transform.localPosition = new Vector3 (x, y, 0.0f);
					} else {
						mEmotionalIcon.transform.localPosition = new Vector3 (0.0f, 0.4f, 0.0f);
					}
				});
			});
		}

		/// <summary>
		/// Moves outward along the line from the inside waiting point through the current position,
		/// by JumpToOutsideLength, at Speed times JumpToOutsideSpeed. For example, at (0.7, 0.2)
		/// with length 0.5, the target is (1.2, 0.2). If the animal stands exactly on the inside
		/// point, Normalize gives a zero vector and the target is its current position.
		/// </summary>
		private void	gotoOutside() {
			Vector2		currentPosition = mAnimalPlayer.Position ();
			Vector2		dir = currentPosition - mInsideWaitingPosition;
			dir.Normalize ();
			
			mJumpToOutsidePosition = currentPosition + dir * mCommonParameters.JumpToOutsideLength;
			mAnimalPlayer.GoTo (mJumpToOutsidePosition);
			mAnimalPlayer.SetMoveSpeed (mAnimalParameters.Speed * mCommonParameters.JumpToOutsideSpeed);
		}

		/// <summary>
		/// Does nothing until the icon, its LWF and its mc movie all exist. Otherwise it shows the
		/// icon on the emotion's label and restarts the display timer that updateEmotion checks.
		/// </summary>
		private void	setEmotion(Emotion emotion) {
			if (mEmotionalIcon == null) {
				return;
			}

			if (mEmotionalIcon.lwf == null) {
				return;
			}

			if (mEmotionalIcon.lwf.rootMovie["mc"] == null) {
				return;
			}

			mEmotionalIcon.renderer.enabled = true;
			mEmotionalIcon.lwf.rootMovie["mc"].GotoLabel (EmoticonLabels[(int)emotion]);

			TimeModule timeModule = new TimeModule ();
			mStartTimeOfDisplayEmoticon = timeModule.GetCurrentTime ();
		}

		/// <summary>
		/// While the icon is visible, it is mirrored on x when the animal faces right, so it
		/// follows the animal's direction. It is hidden once EmoticonDisplayTime milliseconds have
		/// passed since setEmotion.
		/// </summary>
		private void updateEmotion() {
			if (mEmotionalIcon == null) {
				return;
			}

			if (mEmotionalIcon.lwf == null) {
				return;
			}

			if (!mEmotionalIcon.renderer.enabled) {
				return;
			}

			if (mAnimalPlayer != null) {
				switch (mAnimalPlayer.CurrentDirection ()) {
				case AnimalPlayer.Direction.LEFT:
					mEmotionalIcon.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
					break;
				case AnimalPlayer.Direction.RIGHT:
					mEmotionalIcon.transform.localScale = new Vector3 (-1.0f, 1.0f, 1.0f);
					break;
				}
			}
	
			TimeSpan	timeSpan = ElapsedTimeDisplayEmoticon ();
			if ((float)timeSpan.TotalMilliseconds > mCommonParameters.EmoticonDisplayTime) {
				mEmotionalIcon.renderer.enabled = false;
			}
		}

		private TimeSpan	ElapsedTimeOfPulling() {
			TimeModule	timeModule = new TimeModule ();
			return timeModule.GetCurrentTime () - mStartTimeOfPulling;
		}
		
		private TimeSpan	ElapsedTimeOfWaitingAtTarget() {
			TimeModule	timeModule = new TimeModule ();
			return timeModule.GetCurrentTime () - mStartTimeOfWaitingAtTarget;
		}

		private TimeSpan	ElapsedTimeOfWaitingAtOutside() {
			TimeModule	timeModule = new TimeModule ();
			return timeModule.GetCurrentTime () - mStartTimeOfWaitingAtOutside;
		}

		private TimeSpan	ElapsedTimeDisplayEmoticon() {
			TimeModule	timeModule = new TimeModule ();
			return timeModule.GetCurrentTime () - mStartTimeOfDisplayEmoticon;
		}

		private void	initState () {
			mStateMachine = new Jalsato.Ville.StateMachine ("HarvestAnimal");
			mStateMachine.Spawn (() => StateStart ());
		}
		
		private void	execState() {
			mStateMachine.Exec();
		}

		/// <summary>
		/// Once the animal is within TARGET_THRESHOLD of the jump point, the outside wait timer
		/// starts.
		/// </summary>
		private void	StateJumpToOutside () {
			float		targetDistance = Vector2.Distance (mJumpToOutsidePosition, mAnimalPlayer.Position ());

			if (targetDistance <= AnimalPlayer.TARGET_THRESHOLD) {
				TimeModule timeModule = new TimeModule ();
				mStartTimeOfWaitingAtOutside = timeModule.GetCurrentTime ();

				mStateMachine.SwitchTo (() => StateWaiting ());
			}
		}
		
		/// <summary>
		/// If the target's object is gone, the animal shows BOMB for a gem clear and SILENT
		/// otherwise, then leaves the queue, drops the target and goes to the pull-out wait. If the
		/// object is there, the animal waits until the player reaches its PULL animation. Then it
		/// leaves the queue, starts the pull timer, resets the pull count and registers with the
		/// target.
		/// </summary>
		private void	StateMoveToTarget () {
			if (mTarget.Object () == null) {
				if (mTarget.IsGemClear ()) {
					setEmotion (Emotion.BOMB);
				} else {
					setEmotion (Emotion.SILENT);
				}

				mIsMovingToTarget = false;
				WaitingList.Remove (this);
				mTarget = null;

				mStateMachine.SwitchTo (() => StatePullOutAction ());
			} else {
				if (mAnimalPlayer.State () == AnimalPlayer.AnimationState.PULL) {
					mIsMovingToTarget = false;
					WaitingList.Remove (this);

					TimeModule timeModule = new TimeModule ();
					mStartTimeOfPulling = timeModule.GetCurrentTime ();
					mPulledCount = 0;
					mTarget.AddPullingAnimal (this);
					
					mStateMachine.SwitchTo (() => StatePulling ());
				}
			}
		}

		/// <summary>
		/// Holds the animal at the target for PullOutActionTime milliseconds, measured from
		/// mStartTimeOfWaitingAtTarget, before it jumps outward.
		/// </summary>
		private void	StatePullOutAction () {
			TimeSpan	timeSpanOfWaitingAtTarget = ElapsedTimeOfWaitingAtTarget ();
			if (timeSpanOfWaitingAtTarget.TotalMilliseconds > mCommonParameters.PullOutActionTime) {
				gotoOutside ();
				mStateMachine.SwitchTo (() => StateJumpToOutside ());
			}
		}

		/// <summary>
		/// A pulled-out target shows BOMB for a gem clear, then LOVE for a favourite plant, else
		/// HAPPY. The animal then stops, starts the wait timer and unregisters. Otherwise the
		/// animal gives up after QuitTime / Speed milliseconds, for example 4000 / 2 = 2000 ms. It
		/// then plays the failure sound, shows TROUBLE and jumps outward at once, skipping the
		/// pull-out wait.
		/// </summary>
		private void	StatePulling () {
			TimeSpan	timeSpan = ElapsedTimeOfPulling ();

			if (mTarget.IsPulledOut () == true) {
				if (mTarget.IsGemClear ()) {
					setEmotion (Emotion.BOMB);
				} else if (IsFavoritePlant (mTarget.PlantId ())) {
					setEmotion (Emotion.LOVE);
				} else {
					setEmotion (Emotion.HAPPY);
				}

				mAnimalPlayer.Stop ();

				TimeModule timeModule = new TimeModule ();
				mStartTimeOfWaitingAtTarget = timeModule.GetCurrentTime ();

				mTarget.RemovePullingAnimal (this);
				mTarget = null;

				mStateMachine.SwitchTo (() => StatePullOutAction ());
			} else if (timeSpan.TotalMilliseconds > (mCommonParameters.QuitTime * 1.0f / mAnimalParameters.Speed)) {
				global::SoundEngine.GetInstance().PlaySE("Code.Minigame.Harvest.PullOutFailed");
				setEmotion (Emotion.TROUBLE);
				mTarget.RemovePullingAnimal (this);
				mTarget = null;

				gotoOutside ();
				mStateMachine.SwitchTo (() => StateJumpToOutside ());
			}
		}
		
		private void	StateSelecting () {
			if (mTarget != null) {
				mIsReady = false;
				mIsMovingToTarget = true;
				
				// The x offset is mirrored for targets left of x = 0, so the animal stands on the
				// side of the target nearer the centre. For example, a target at (-0.5, 0) gives
				// (-0.34, 0.08).
				Vector2		offset = new Vector2 (-0.16f, 0.08f);
				if (mTarget.Position ().x < 0.0f) {
					offset.x *= -1.0f;
				}
				mAnimalPlayer.GoToAndPull (mTarget.Position () + offset);
				mAnimalPlayer.SetMoveSpeed (mCommonParameters.MoveSpeed);
				
				mStateMachine.SwitchTo (() => StateMoveToTarget ());
			}
		}
		
		private void 	StateStart () {
			mStateMachine.SwitchTo (() => StateWaitingAtOutside ());
		}
		
		/// <summary>
		/// Waits OutsideWaitingTime / Speed milliseconds, for example 3000 / 1.5 = 2000, then
		/// teleports back to the outside point to queue again.
		/// </summary>
		private void	StateWaiting () {
			TimeSpan	timeSpan = ElapsedTimeOfWaitingAtOutside ();
			if (timeSpan.TotalMilliseconds > (mCommonParameters.OutsideWaitingTime / mAnimalParameters.Speed)) {
				mAnimalPlayer.SetPosition (mOutsideWaitingPosition);
				mStateMachine.SwitchTo (() => StateWaitingAtOutside ());
			}
		}

		/// <summary>
		/// Each frame the animal either walks on or stops, depending on its spacing to the animal
		/// ahead. On reaching the inside point it runs the ready action once, becomes ready and
		/// starts waiting for a target.
		/// </summary>
		private void	StateWaitingAtInside() {
			if (isReadyToGoForward ()) {
				mAnimalPlayer.GoTo (mInsideWaitingPosition);
			} else {
				mAnimalPlayer.Stop ();
			}
			
			float		targetDistance = Vector2.Distance (mInsideWaitingPosition, mAnimalPlayer.Position ());
			if (targetDistance <= AnimalPlayer.TARGET_THRESHOLD) {
				if (mReadyAction != null) {
					mReadyAction ();
				}

				mIsReady = true;
				mStateMachine.SwitchTo (() => StateSelecting ());
			}
		}
		
		/// <summary>
		/// The front of the queue always moves. Any other animal moves only when it is at least
		/// WaitingDistance from the one before it. The animal is always in WaitingList here,
		/// because it is added before this state begins.
		/// </summary>
		private bool	isReadyToGoForward() {
			int		myIndex = WaitingList.IndexOf (this);
			if (myIndex == 0) {
				return true;
			}

			HarvestAnimal	prevAnimal = WaitingList[myIndex - 1];

			float		dist = Vector2.Distance (prevAnimal.Position (), mAnimalPlayer.Position ());
			if (dist >= mCommonParameters.WaitingDistance) {
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Snaps the animal onto the outside point whenever it drifts beyond the threshold. The
		/// animal joins the queue only when isReadyToEnterInside allows it.
		/// </summary>
		private void	StateWaitingAtOutside() {
			float		targetDistance = Vector2.Distance (mOutsideWaitingPosition, mAnimalPlayer.Position ());
			if (targetDistance > AnimalPlayer.TARGET_THRESHOLD) {
				mAnimalPlayer.SetPosition (mOutsideWaitingPosition);
			}
			
			if (isReadyToEnterInside()) {
				WaitingList.Add (this);
				mAnimalPlayer.GoTo (mInsideWaitingPosition);
				mAnimalPlayer.SetMoveSpeed (mCommonParameters.WaitingMoveSpeed);
				mStateMachine.SwitchTo (() => StateWaitingAtInside ());
			}
		}
		
		/// <summary>
		/// An empty queue always admits the animal. Otherwise it must be at least WaitingDistance
		/// from the last queued animal, since it has not been added to the list yet.
		/// </summary>
		private bool	isReadyToEnterInside() {

			int		totalAnimal = WaitingList.Count;
			if (totalAnimal == 0) {
				return true;
			}
		
			HarvestAnimal	lastAnimal = WaitingList [totalAnimal - 1];

			float		dist = Vector2.Distance (lastAnimal.Position (), mAnimalPlayer.Position ());
			if (dist >= mCommonParameters.WaitingDistance) {
				return true;
			}

			return false;
		}
	}
}
