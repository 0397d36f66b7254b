/*
 * Scene camera for the harvest minigame that hides itself on load and can return to the position
 * and zoom it had when first initialized.
 */
using UnityEngine;

namespace Jalsato.Service.Eden.MiniGame.Harvest
{
	/// <summary>
	/// みのり神ゲームのカメラ（シーンに置いておくと、ミニゲームの間だけ有効になる）
	/// </summary>
	public class HarvestCamera : MonoBehaviour
	{
		private static HarvestCamera sInstance;

		private bool mIsInitialized = false;
		private Vector3 mInitialPosition;
		private float mInitialOrthographicSize;

		public static HarvestCamera Instance {
			get {
				return sInstance;
			}
		}

		// ミニゲームが始まるまで(HarvestMain が有効にするまで)は映さない
		void Awake()
		{
			sInstance = this;
			// Instance is set before deactivating, so other code can still find the camera and
			// turn it back on.
			gameObject.SetActive(false);
		}

		void OnDestroy()
		{
			// Only clears the static while it still points at this camera, so a newer one stays
			// registered.
			if (sInstance == this) {
				sInstance = null;
			}
		}

		/// <summary>
		/// 最初の位置とズームを覚える
		/// </summary>
		public void Init()
		{
			// Later calls keep the first captured position and zoom.
			if (mIsInitialized) {
				return;
			}
			mInitialPosition = transform.localPosition;
			mInitialOrthographicSize = camera.orthographicSize;
			mIsInitialized = true;
		}

		/// <summary>
		/// ステージ開始時の位置とズームに戻す
		/// </summary>
		public void Reset()
		{
			// Before Init there is no saved position or zoom to restore, so nothing moves.
			if (!mIsInitialized) {
				return;
			}
			transform.localPosition = mInitialPosition;
			camera.orthographicSize = mInitialOrthographicSize;
		}
	}
}
