/*
 * Moves and animates one animal model in a mini game. The constructor creates a GameObject with an
 * LwfAnimal and a state machine, and Update must be called every frame to advance that machine.
 * GoTo, GoToAndPull, Wait and Stop only write fields; the state methods read those fields and
 * switch between idle, waiting, moving and pulling, updating the label, facing and frame rate as
 * they go. Position is kept as a Vector2 and copied into the transform with z set to y. Animation
 * changes are queued through AddLoadCallback rather than applied directly.
 */
using UnityEngine;
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden.MiniGame
{
	public class AnimalPlayer
	{
		/// <summary>
		/// Distance at or below which the animal counts as arrived; idle starts moving only above
		/// it, and moving stops once within it.
		/// </summary>
		public static readonly float TARGET_THRESHOLD = 0.1f;

		public enum AnimationState 
		{
			IDLE,
			WAIT,
			RUN,
			PULL,
		}

		public enum Direction
		{
			LEFT,
			RIGHT,
		}

		/// <summary>
		/// Frame rate multiplier used while running; with a header frame rate of 30 the movie plays
		/// at 60 while moving.
		/// </summary>
		public static readonly float ANIMATION_SPEED_FOR_MOVING = 2.0f;
		//アニメーション操作
		private LwfAnimal mLwf;

		//Transform操作用
		//Positionに関しては1度Vector2で値を取ります
		//Xが横Yが縦として扱います
		//Zの値に関してはY値を入れておきます
		private Vector2 mCurrentPosition;
		private Direction mCurrentDirection;

		//移動操作関係の変数
		private Vector2 mTargetPosition;
		private bool mPullTarget;
		private float mMoveSpeed;

		//アニメーション操作
		private AnimationState mCurrentState;
		private string mCurrentLabel;
		private float mWaitTimer;
		//移動時のアニメーションの速度
		private float mMoveAnimationSpeed;

		//ステートマシーン
		Jalsato.Ville.StateMachine mStateMachine = null;


		

		/// <summary>
		/// The model name is built from the ids, for example masterId 12 and step 3 give "12_3", or
		/// "12_3_5" when charmId is 5.
		/// </summary>
		public AnimalPlayer(int masterId, int step, int charmId)
		{
			this.initState(masterId, step, charmId);
		}

		//毎フレーム呼ばれる更新処理
		public void Update()
		{
			this.execState();
		}

		#region 移動制御用メソッド
		//目的地を指定する
		public void GoTo(Vector2 target)
		{
			this.mTargetPosition = target;
			this.mPullTarget = false;
		}

		//目的地を指定してつれて行く
		public void GoToAndPull(Vector2 target)
		{
			this.mTargetPosition = target;
			this.mPullTarget = true;
		}

		//一定時間待機させる
		public void Wait(float waitTime)
		{
			this.mWaitTimer = waitTime;
		}

		//止めます
		public void Stop()
		{
			// In RUN the target becomes the current position, so the next moving step finds
			// distance 0 and leaves that state; IDLE is left unchanged.
			switch(this.mCurrentState)
			{
				case AnimationState.WAIT:
				{
					this.mWaitTimer = 0f;
				}
				break;

				case AnimationState.RUN:
				{
					this.mTargetPosition = this.mCurrentPosition;
				}
				break;

				case AnimationState.PULL:
				{
					this.mPullTarget = false;
				}
				break;
			}
		}

		public void SetPosition(Vector2 position)
		{
			this.mCurrentPosition = position;
			// The target is reset as well, so idle does not start walking back to an older target.
			this.mTargetPosition = position;

			if( this.mLwf )
			{
				this.mLwf.transform.position = 
					new Vector3(position.x, position.y, position.y);
			}
		}

		public void SetMoveSpeed(float speed)
		{
			this.mMoveSpeed = speed;
		}

		public void SetMoveAnimationSpeed(float speed)
		{
			this.mMoveAnimationSpeed = speed;
		}

		#endregion

		#region その他メソッド
		public UnityEngine.Vector2 Position()
		{
			return this.mCurrentPosition;
		}

		public AnimationState State()
		{
			return this.mCurrentState;
		}

		public LwfAnimal Lwf() 
		{
			return this.mLwf;
		}

		public Direction CurrentDirection()
		{
			return this.mCurrentDirection;
		}

		public void Destroy()
		{
			if( this.mLwf )
			{
				UnityEngine.Object.Destroy(this.mLwf.transform.gameObject);
			}
			this.mLwf = null;
		}

		/// <summary>
		/// The handler runs action only when the current frame of the "Animal" movie equals the
		/// frame labeled PULL.
		/// </summary>
		public void AddPullStartAction(System.Action action)
		{
			this.mLwf.AddAction(() => 
			{
				this.mLwf.SetMovieEventHandler(
					"Animal", 
					null,
					null, 
					null,
					new System.Action<LWF.Movie>((LWF.Movie m) => {
						int index = mLwf.lwf.SearchFrame(m, "PULL");
						if( index == m.currentFrame )
						{
							action();
						}
					}),
					null, 
					null
				);
			});
		}

		public void AddPullEndAction(System.Action action)
		{
			this.mLwf.AddAction(() => {
				this.mLwf.SetEventHandler("PullEnd", (LWF.Movie movie, LWF.Button button) => {
					action();
				});
			});
		}

		/// <summary>
		/// This jumps to STAND without changing mCurrentState or mCurrentLabel, so a later
		/// setAnimationState with the same label will not replay it.
		/// </summary>
		public void StopAction()
		{
			if( this.mLwf )
			{
				this.mLwf.AddLoadCallback((LWFObject o) => {
					LwfMovieUtility.SetMovieDelegate(this.mLwf, "Animal", (LWF.Movie pMovie) => {
							pMovie.GotoAndPlay("STAND");
					});
				});
			}

			this.resetAnimationSpeed();
		}
		#endregion


		#region 内部状態制御用メソッド
		//アニメーションスピード
		void setAnimationSpeed(float speed)
		{
			if( this.mLwf )
			{
				this.mLwf.AddLoadCallback((LWFObject o) => {					
					// The cast truncates, so a frame rate of 25 at speed 1.5 gives 37.
					int frameRate = (int)(this.mLwf.lwf.data.header.frameRate * speed);
					this.mLwf.lwf.SetFrameRate(frameRate);
				});
			}
		}

		void resetAnimationSpeed()
		{
			if( this.mLwf )
			{
				this.mLwf.AddLoadCallback((LWFObject o) => {					
					this.mLwf.lwf.SetFrameRate(this.mLwf.lwf.data.header.frameRate);
				});
			}
		}

		void setCurrentPosition(Vector2 position)
		{
			this.mCurrentPosition = position;
			if( this.mLwf )
			{
				this.mLwf.transform.position = 
					new Vector3(position.x, position.y, position.y);
			}
		}

		void setDirection(Direction direction)
		{
			this.mCurrentDirection = direction;
			if( this.mLwf )
			{
				if( direction == Direction.LEFT )
				{
					// A scale of 1 keeps the art as drawn for LEFT, and -1 mirrors it for RIGHT.
					this.mLwf.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				}
				else
				{
					this.mLwf.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
				}
			}
		}

		void setAnimationState(AnimationState state)
		{
			this.mCurrentState = state;

			string animationName = string.Empty;
			// IDLE and WAIT share STAND, so switching between them does not restart the movie.
			switch(state)
			{
				case AnimationState.IDLE:
				case AnimationState.WAIT:
				{
					animationName = "STAND";
				}
				break;

				case AnimationState.RUN:
				{
					animationName = "RUN";
				}
				break;

				case AnimationState.PULL:
				{
					animationName = "PULL";
				}
				break;
			}
			
			//ラベル名が同じなのでアニメーションを変更しない
			if( animationName == this.mCurrentLabel )
			{
				return ;
			}

			this.mCurrentLabel = animationName;

			if( this.mLwf )
			{
				this.mLwf.AddLoadCallback((LWFObject o) => {					
					LwfMovieUtility.SetMovieDelegate(this.mLwf, "Animal", (LWF.Movie pMovie) => {
						// mCurrentLabel is read when the delegate runs, so the most recently
						// chosen label is the one played.
						pMovie.GotoAndPlay(this.mCurrentLabel);
					});
				});
			}
		}

		//ステート周りのメソッド
		void initState(int masterId, int step, int charmId)
		{
			this.mStateMachine = new Jalsato.Ville.StateMachine("AnimalPlayer");
			// StateStart only hands over to StateIdle, so on the first Exec the animal is idle.
			this.mStateMachine.Spawn(StateStart);

			string modelFile = string.Empty;
			if( charmId == 0 )
			{
				modelFile = string.Format("{0}_{1}", masterId, step);
			}
			else
			{
				modelFile = string.Format("{0}_{1}_{2}", masterId, step, charmId) ;
			}
			UnityEngine.GameObject go = new GameObject("animal_" + modelFile);
			this.mLwf = go.AddComponent<LwfAnimal>();
			this.mLwf.Init(modelFile, null);
			this.mMoveAnimationSpeed = ANIMATION_SPEED_FOR_MOVING;
		}

		void execState()
		{
			this.mStateMachine.Exec();
		}

		void StateIdle()
		{
			//待機状態へ
			if( this.mWaitTimer > 0f )
			{
				setAnimationState(AnimationState.WAIT);
				this.mStateMachine.SwitchTo(StateWaiting);
				return;
			}

			//ターゲット地点によって移動状態へ
			float distance = Vector2.Distance(this.mTargetPosition, this.mCurrentPosition);
			if( distance > TARGET_THRESHOLD )
			{
				//移動を開始する
				this.setAnimationSpeed(mMoveAnimationSpeed);
				setAnimationState(AnimationState.RUN);
				this.mStateMachine.SwitchTo(StateMoving);
			}
		}

		void StateMoving()
		{
			//まずは距離
			float distance = 
				Vector3.Distance(this.mTargetPosition, this.mCurrentPosition);
			
			//目的地までのベクトル
			Vector2 moveVector = this.mTargetPosition - this.mCurrentPosition;

			moveVector.Normalize();

			//どっち向くか
			float d = Vector2.Dot(moveVector, new Vector2(-1f, 0));
			if( d > 0f )
			{
				this.setDirection(Direction.LEFT);
			}
			else
			{
				this.setDirection(Direction.RIGHT);
			}

			float speed = this.mMoveSpeed;

			//運の悪い1フレームだと移動しすぎてるので
			if( speed * UnityEngine.Time.deltaTime > distance)
			{
				//スピードをなくして直接移動してしまう
				this.setCurrentPosition(this.mTargetPosition);
			}
			else
			{
				Vector2 pos = 
					this.mCurrentPosition + moveVector * speed * UnityEngine.Time.deltaTime;
				this.setCurrentPosition(pos);
			}

			// The distance is measured again after the step, so arrival is detected in the same
			// frame.
			distance = Vector2.Distance(this.mTargetPosition, this.mCurrentPosition);
			//距離でチェック
			if( distance <= TARGET_THRESHOLD )
			{
				//この位置から動かす指定がされてる
				//PULLアニメーションに入る
				if( this.mPullTarget )
				{
					// The header frame rate is restored on both arrival branches.
					this.resetAnimationSpeed();
					this.setAnimationState(AnimationState.PULL);
					this.mStateMachine.SwitchTo(StatePulling);
				}
				//立ち止まる
				else
				{
					this.resetAnimationSpeed();
					this.setAnimationState(AnimationState.IDLE);
					this.mStateMachine.SwitchTo(StateIdle);
				}
			}
		}

		void StatePulling()
		{
			//対象を動かすモードが切られたら動かす処理をやめる
			if( this.mPullTarget == false )
			{
				this.setAnimationState(AnimationState.IDLE);
				this.mStateMachine.SwitchTo(StateIdle);
			}
		}

		//ステート処理
		void StateStart()
		{
			this.mStateMachine.SwitchTo(StateIdle);
		}

		void StateWaiting()
		{
			this.mWaitTimer = this.mWaitTimer - UnityEngine.Time.deltaTime;
			// A timer that goes below zero is clamped back to 0 before returning to idle.
			if( this.mWaitTimer <= 0f )
			{
				this.mWaitTimer = 0f;
				this.setAnimationState(AnimationState.IDLE);
				this.mStateMachine.SwitchTo(StateIdle);
			}
		}
		#endregion
	}
}
