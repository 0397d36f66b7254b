/*
 * Lazily created singleton that polls a BaseInput each frame and forwards each tap position to one
 * registered callback.
 */
using System;
using UnityEngine;

namespace Jalsato.Service.Eden.MiniGame.Harvest
{
	/// <summary>
	/// みのり神ゲームのタップ入力
	/// </summary>
	public class HarvestInteraction
	{
		private static HarvestInteraction sInstance;

		private BaseInput mInput;
		private Action<Vector3> mTappedAction;

		public static HarvestInteraction Instance {
			get {
				if (sInstance == null) {
					sInstance = new HarvestInteraction();
				}
				return sInstance;
			}
		}

		/// <summary>
		/// 入力を最初から受け付ける
		/// </summary>
		public void Start()
		{
			// Replaces any previous input, so events still queued in the old one are not
			// delivered.
			mInput = new BaseInput();
		}

		/// <summary>
		/// タップされた画面位置を受け取る処理
		/// </summary>
		public void SetTappedAction(Action<Vector3> pTappedAction)
		{
			mTappedAction = pTappedAction;
		}

		public void Update()
		{
			if (mInput == null) {
				return;
			}
			mInput.Update();

			BaseInput.InputEvent e;
			// Drains the whole queue on each call; events other than taps, and taps that arrive
			// while no action is set, are dropped.
			while (mInput.TryPopEvent(out e)) {
				if (e.type == BaseInput.EventType.OnTap && mTappedAction != null) {
					mTappedAction(e.position);
				}
			}
		}
	}
}
