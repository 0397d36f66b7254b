/*
 * Keeps the main camera within an island. Init derives the range the camera centre may take from
 * the island's corner cells. AdjustScreenBounds, also called by Interaction after each pan or
 * zoom, clamps zoom and position into that range. InitCameraModel and TerminateCameraModel create
 * and truncate the PresentationCameraModel, with a flag so truncation happens only after creation.
 */
using System;
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// マップのカメラ（メインカメラに付ける）
	/// カメラモデル(PresentationCameraModel)の作成・破棄と、カメラを島の範囲に収める
	/// </summary>
	public class MapCamera : MonoBehaviour
	{
		public const float ORTHOGRAPHIC_SIZE_DEFAULT = 1.5f;
		private const float ORTHOGRAPHIC_SIZE_MIN = 1.0f;

		private static MapCamera sInstance;

		private bool mCameraModelInitialized = false;
		private Vector2 mBoundsMin = Vector2.zero;	// カメラの中心が動ける範囲
		private Vector2 mBoundsMax = Vector2.zero;

		public static MapCamera Instance {
			get {
				return sInstance;
			}
		}

		public bool CameraModelInitialized {
			get {
				return mCameraModelInitialized;
			}
		}

		void Awake()
		{
			sInstance = this;
		}

		void OnDestroy()
		{
			if (sInstance == this) {
				sInstance = null;
			}
		}

		/// <summary>
		/// 今のカメラからカメラモデルを作る
		/// </summary>
		public void InitCameraModel()
		{
			new PresentationCameraModule().Init();
			mCameraModelInitialized = true;
		}

		/// <summary>
		/// カメラモデルを捨てる（再起動時）
		/// </summary>
		public void TerminateCameraModel()
		{
			if (mCameraModelInitialized) {
				PresentationCameraModel.Truncate(false);
			}
			mCameraModelInitialized = false;
		}

		/// <summary>
		/// カメラの動ける範囲を島に合わせる
		/// </summary>
		public void Init(int pIslandMasterId)
		{
			MasterIslandModel island = MasterIslandModel.Get(pIslandMasterId);
			if (island == null) {
				return;
			}
			// 島の四隅のマス
			Vector3 top = new GridPosition(0, 0).ToCenterPosition();
			Vector3 right = new GridPosition(island.SizeX - 1, 0).ToCenterPosition();
			Vector3 left = new GridPosition(0, island.SizeY - 1).ToCenterPosition();
			Vector3 bottom = new GridPosition(island.SizeX - 1, island.SizeY - 1).ToCenterPosition();
			// The corner cell centres give the extremes: x comes from the left and right corners,
			// and y from the bottom and top ones.
			mBoundsMin = new Vector2(left.x, bottom.y);
			mBoundsMax = new Vector2(right.x, top.y);
			AdjustScreenBounds();
		}

		/// <summary>
		/// カメラの中心とズームを範囲内に戻す
		/// </summary>
		public void AdjustScreenBounds()
		{
			// Zoom is clamped between 1.0 and ISLAND_MOVE_ZOOM_FAR even before any island bounds
			// exist.
			camera.orthographicSize = Math.Max(ORTHOGRAPHIC_SIZE_MIN, Math.Min(PresentationCameraModule.ISLAND_MOVE_ZOOM_FAR, camera.orthographicSize));
			if (mBoundsMin == mBoundsMax) {
				return;		// 島がまだない
			}
			Vector3 position = transform.localPosition;
			// With bounds for x from -3 to 3, an x of 5 becomes 3 and an x of -1 stays.
			position.x = Math.Max(mBoundsMin.x, Math.Min(mBoundsMax.x, position.x));
			position.y = Math.Max(mBoundsMin.y, Math.Min(mBoundsMax.y, position.y));
			transform.localPosition = position;
		}
	}
}
