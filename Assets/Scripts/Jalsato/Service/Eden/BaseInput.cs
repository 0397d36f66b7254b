/*
 * Turns Unity touch, mouse and keyboard input into a queue of gesture events: tap, drag, long
 * press, pinch, release, and Escape key down and up. Each Update first samples positions into the
 * shared fields, then runs the state machine's current state. The state methods read those fields,
 * count touches and push InputEvent objects onto the queue, which callers drain with TryPopEvent.
 * Holding the A key simulates a two-finger pinch, using the cursor and its mirror through the
 * screen centre as the two points.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Jalsato.Ville;

namespace Jalsato.Service.Eden {
	public class BaseInput {
		public delegate void InputListener(InputEvent e);
		/// <summary>
		/// An installed provider replaces the internal queue in TryPopEvent: it fills the event
		/// itself and returns whether one was available.
		/// </summary>
		public delegate bool InputProvider(out InputEvent e);
		
		public enum EventType {
			OnPress,
			OnTap,
			OnDrag,
			OnRelease,
			OnPinchPress,
			OnPinchDrag,
			OnKeyDown,
			OnKeyUp,
		};
		
		[Serializable]
		public class InputEvent : ISerializable {
			public EventType type;
			public Vector2 position;
			public Vector2 prevPosition;
			public float time;
			public KeyCode keyCode;

			public InputEvent() {
				keyCode = KeyCode.None;
			}

			protected InputEvent(SerializationInfo info, StreamingContext context) {
				type = (EventType)info.GetInt32("type");
				position = new Vector2(info.GetSingle("positionX"), info.GetSingle("positionY"));
				prevPosition = new Vector2(info.GetSingle("prevPositionX"), info.GetSingle("prevPositionY"));
				time = info.GetSingle("time");
				// keyCode is found by scanning the entries instead of a direct get, so data
				// without a keyCode entry still loads and keyCode keeps its default, KeyCode.None.
				foreach (SerializationEntry entry in info) {
					if (entry.Name == "keyCode") {
						keyCode = (KeyCode)Convert.ToInt32(entry.Value);
					}
				}
			}
			
			public override string ToString() {
				// Release events store the finger's last movement delta in prevPosition, so the
				// label changes to match.
				if (type == EventType.OnRelease) {
					return type.ToString() + ": position=" + position + ", delta=" + prevPosition + " at " + time;
				} else {
					return type.ToString() + ": position=" + position + ", prevPosition=" + prevPosition + " at " + time;
				}
			}
			virtual public void GetObjectData(SerializationInfo info, StreamingContext context) {
				info.AddValue("type", (int)type);
				info.AddValue("positionX", position.x);
				info.AddValue("positionY", position.y);
				info.AddValue("prevPositionX", prevPosition.x);
				info.AddValue("prevPositionY", prevPosition.y);
				info.AddValue("time", time);
				info.AddValue("keyCode", (int)keyCode);
			}
		}
		
		/// <summary>
		/// Limit that elapsed must exceed in StateTapped before a press event is queued.
		/// </summary>
		private const float PressThreshold = 0.5f;
		private float elapsed;
		private Vector2 prevPosition;
		private Vector2 currPosition;
		private Vector2 tapPosition;
		private Vector2 positionDelta;
		/// <summary>
		/// Vectors between the two pinch points in the previous and the current frame; both are
		/// sent with OnPinchPress events.
		/// </summary>
		private Vector2 prevDistance; 
		private Vector2 currDistance;
		private Vector2 pinchPosition;
		private Queue<InputEvent> eventQueue;
		private static InputListener listener;
		private static InputProvider provider;
		
		private StateMachine mStateMachine;

		public BaseInput() {
			eventQueue = new Queue<InputEvent>();
			initState();
		}

		// 定期処理
		public void Update() {
			UpdatePosition();
			execState();
		}
		
		// 操作が打ち切られた時にイベントキューをクリアして元の状態に戻す
		public void Reset() {
			eventQueue.Clear();
			mStateMachine.YieldTo(StateIdle);
		}
		
		// イベントをキューに追加する。
		private void Enqueue(InputEvent e) {
			eventQueue.Enqueue(e);
		}
		
		// キューからイベントを取り出す。
		public bool TryPopEvent(out InputEvent e) {
			if (provider != null) {
				return provider(out e);
			}
			if (eventQueue.Count == 0) {
				e = null;
				return false;
			}
			e = eventQueue.Dequeue();
			
			// The listener sees only events taken from the internal queue, never those returned by
			// a provider.
			if (listener != null) {
				listener(e);
			}
			return true;
		}
		
		// 現在のタッチ数を返す。
		private int NumTouches() {
			// タッチパネル
			if (Input.touchCount > 0) {
				// Sources are tried in order: real touches win over the mouse, and the mouse wins
				// over the A-key pinch, so a held mouse button with A pressed counts as one touch.
				return Input.touchCount;
			}
			// マウス左ボタン
			if (Input.GetMouseButton(0)) {
				return 1;
			}
			// 「a」キー押下中はピンチ状態
			if (Input.GetKey(KeyCode.A)) {
				return 2;
			}
			return 0;
		}

		// 動いたかどうかを返す。
		private bool IsMoved() {
			if (Input.touchCount == 1) {
				return Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Ended;
			}
			if (Input.touchCount == 2) {
				return Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved;
			}
			if (Input.GetMouseButton(0) || Input.GetKey(KeyCode.A)) {
				return currPosition != prevPosition;
			}
			return false;
		}

		// 現在の位置を更新する。
		private void UpdatePosition() {
			prevPosition = currPosition;
			if (Input.touchCount == 2) {
				prevDistance = currDistance;
				currDistance = Input.GetTouch(0).position - Input.GetTouch(1).position;
				// When either finger just landed, the previous distance is set equal to the
				// current one, so the first pinch frame reports no change instead of a jump from a
				// stale value.
				if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began) {
					prevDistance = currDistance;
				}
			}
			else if (Input.touchCount == 1) {
				currPosition = Input.GetTouch(0).position;
				// deltaPosition is taken only while moving, so positionDelta keeps the last real
				// movement through stationary and ending frames.
				if (Input.GetTouch(0).phase == TouchPhase.Moved) {
					positionDelta = Input.GetTouch(0).deltaPosition;
				}
			}
			else if (Input.GetMouseButton(0)) {
				currPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				positionDelta = currPosition - prevPosition;
			}
			else if (Input.GetKeyDown(KeyCode.A)) {
				currPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				// The cursor is mirrored through the screen centre. On a 1000x600 screen with the
				// cursor at (400,200), the centre is (500,300), pinchPosition becomes (600,400)
				// and currDistance becomes (200,200); Screen.width / 2 is integer division, so odd
				// sizes round down.
				pinchPosition = new Vector2(Screen.width / 2, Screen.height / 2) * 2 - currPosition;
				currDistance = pinchPosition - currPosition;
				prevDistance = currDistance;
			}
			else if (Input.GetKey(KeyCode.A)) {
				currPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				// While A stays down only the cursor moves; the mirrored point stays where it was
				// placed on key down.
				prevDistance = currDistance;
				currDistance = pinchPosition - currPosition;
			}
			else {
				// With no input the position resets to zero, and the next frame starts from that
				// as prevPosition.
				currPosition = Vector2.zero;
			}
		}
		
		// InputListenerを設定する。
		public static void SetInputListener(InputListener inputListener) {
			listener = inputListener;
		}
		
		public static void SetInputProvider(InputProvider inputProvider) {
			provider = inputProvider;
		}

		// -------------------------------------------------------------------------
		// ステートマシン
		// -------------------------------------------------------------------------

		// ステートの初期化
		private void initState(){
			mStateMachine = new StateMachine("BaseInput");
			mStateMachine.Spawn(this.StateStart);
		}

		// ステートの実行
		private void execState(){
			mStateMachine.Exec();
		}

		// ドラッグ中の状態
		private void StateDragging(){
			if (NumTouches() != 1) {
				mStateMachine.SwitchTo(this.StateReleased);
			}
			else {
				Enqueue(new InputEvent { type = EventType.OnDrag, position = currPosition, prevPosition = prevPosition });
			}
		}

		// Escキー押下中の状態
		private void StateEscKeyDown(){
			if(Input.GetKeyUp(KeyCode.Escape)){
				Enqueue(new InputEvent { type = EventType.OnKeyUp, keyCode = KeyCode.Escape });
				mStateMachine.SwitchTo(this.StateEscKeyUp);
			}
		}

		// Escキー離した後の状態
		private void StateEscKeyUp(){
			if(!Input.GetKeyUp(KeyCode.Escape)){
				mStateMachine.SwitchTo(this.StateIdle);
			}
		}

		// タップ待ち状態
		private void StateIdle(){
			if(Input.GetKeyDown(KeyCode.Escape)){
				Enqueue(new InputEvent { type = EventType.OnKeyDown, keyCode = KeyCode.Escape });
				mStateMachine.SwitchTo(this.StateEscKeyDown);
				return;
			}
			int numTouches = NumTouches();
			elapsed = 0;
			if (numTouches == 2) {
				mStateMachine.SwitchTo(this.StatePinchTapped);
			}
			else if (numTouches == 1) {
				// Sampling again here makes prevPosition equal to the tap point, so the first drag
				// is not measured from the zeroed idle position.
				UpdatePosition();
				tapPosition = currPosition;
				Enqueue(new InputEvent { type = EventType.OnTap, position = currPosition });
				mStateMachine.SwitchTo(this.StateTapped);
			}
		}

		// ピンチ押下中の状態
		private void StatePinchPressing(){
			if (NumTouches() != 2) {
				mStateMachine.SwitchTo(this.StatePinchReleased);
			}
			else {
				Enqueue(new InputEvent { type = EventType.OnPinchPress, position = currDistance, prevPosition = prevDistance });
			}
		}

		// ピンチ離した後の状態
		private void StatePinchReleased(){
			if (NumTouches() == 0) {
				// Release reports the last sampled position and, in prevPosition, the last
				// movement delta.
				Enqueue(new InputEvent { type = EventType.OnRelease, position = prevPosition, prevPosition = positionDelta });
				mStateMachine.SwitchTo(this.StateIdle);
			}
		}

		// ピンチタップ直後の状態
		private void StatePinchTapped(){
			if (NumTouches() != 2) {
				mStateMachine.SwitchTo(this.StatePinchReleased);
			}
			else if (IsMoved()) {
				mStateMachine.SwitchTo(this.StatePinchPressing);
			}
		}

		// 押下中の状態
		private void StatePressing(){
			if (NumTouches() == 0) {
				mStateMachine.SwitchTo(this.StateReleased);
			}
		}

		// 手を離した後の状態
		private void StateReleased(){
			if (NumTouches() == 0) {
				Enqueue(new InputEvent { type = EventType.OnRelease, position = prevPosition, prevPosition = positionDelta });
				mStateMachine.SwitchTo(this.StateIdle);
			}
		}

		// 初期状態
		private void StateStart(){
			mStateMachine.SwitchTo(this.StateIdle);
		}

		// タップ直後の状態
		private void StateTapped(){
			int numTouches = NumTouches();
			if (numTouches == 0) {
				mStateMachine.SwitchTo(this.StateReleased);
			}
			else if (numTouches == 2) {
				// A second finger sends the machine back to idle, which then sees two touches and
				// enters the pinch states; the OnTap already queued stays in the queue.
				mStateMachine.SwitchTo(this.StateIdle);
			}
			else if (IsMoved() && MoveThreshold()) {
				mStateMachine.SwitchTo(this.StateDragging);
			}
			else if (elapsed > PressThreshold) {
				// The event's type is left at its default, the first enum member OnPress.
				Enqueue(new InputEvent { position = currPosition });
				mStateMachine.SwitchTo(this.StatePressing);
			}
		}

		// -------------------------------------------------------------------------
		/** 移動の閾値を超過チェック */
		private bool MoveThreshold() {
			// Straight-line distance from the tap: a tap at (100,100) and a current position of
			// (103,104) give 5, which starts a drag only if 5 exceeds DragStartThreshold.
			return ((tapPosition - currPosition).magnitude > ScreenParameters.DragStartThreshold);
		}
	} // end class
} // end namespace
