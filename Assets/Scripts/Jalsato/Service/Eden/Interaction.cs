/*
 * Turns BaseInput events on the main camera into map actions. Each Update clears
 * ActiveObjectUpdated and then drains every event. A press either grabs the selected element, when
 * it is movable and hit, or remembers the hit so release can select it. Drags move the grabbed
 * element cell by cell through the presentation models or pan the camera, and pinches zoom.
 * mIsTapping and mIsDraggingObject carry state between events, and MapCamera.Instance clamps the
 * camera after each pan or zoom.
 */
using System;
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// マップの操作（メインカメラに付ける）
	/// タップでマップ要素を選択し、移動可能な間は選択中の要素をドラッグで動かす。それ以外のドラッグ・ピンチはカメラを動かす。
	/// </summary>
	public class Interaction : MonoBehaviour
	{
		private static Interaction sInstance;

		private BaseInput mInput;
		private bool mMapEnable = true;
		private bool mMovable = false;
		private bool mActiveObjectUpdated = false;

		private bool mIsTapping = false;		// 離した時に選択するタップ中
		private bool mIsDraggingObject = false;	// 選択中の要素をドラッグ中
		private RaycastHit mTapHit;

		public static Interaction Instance {
			get {
				return sInstance;
			}
		}

		/// <summary>
		/// 選択中のマップ要素が変わった（このフレームの間だけ立つ）
		/// </summary>
		public bool ActiveObjectUpdated {
			get {
				return mActiveObjectUpdated;
			}
			set {
				mActiveObjectUpdated = value;
			}
		}

		/// <summary>
		/// マップ操作の有効/無効
		/// </summary>
		public void SetMapEnable(bool pEnable)
		{
			// Only the change from enabled to disabled cancels, so a pending tap or a grabbed
			// element is dropped once.
			if (mMapEnable && !pEnable) {
				cancel();
			}
			mMapEnable = pEnable;
		}

		/// <summary>
		/// 選択中のマップ要素をドラッグで動かせるかどうか
		/// </summary>
		public void SetMovable(bool pMovable)
		{
			// Losing movability mid-drag ends the drag so the element's models stop marking it as
			// dragged.
			if (mMovable && !pMovable && mIsDraggingObject) {
				endDrag();
			}
			mMovable = pMovable;
		}

		void Awake()
		{
			sInstance = this;
			mInput = new BaseInput();
		}

		void OnDestroy()
		{
			if (sInstance == this) {
				sInstance = null;
			}
		}

		void Update()
		{
			mActiveObjectUpdated = false;
			mInput.Update();

			BaseInput.InputEvent e;
			while (mInput.TryPopEvent(out e)) {
				// Events are still popped while disabled or without a main camera, so they are
				// discarded rather than handled later.
				if (!mMapEnable || Camera.main == null) {
					continue;
				}
				switch (e.type) {
				case BaseInput.EventType.OnTap:
					onTap(e.position);
					break;
				case BaseInput.EventType.OnDrag:
					onDrag(e.position, e.prevPosition);
					break;
				case BaseInput.EventType.OnPinchPress:
					onPinch(e.position, e.prevPosition);
					break;
				case BaseInput.EventType.OnRelease:
					onRelease();
					break;
				}
			}
		}

		// 触れた時: 移動可能で選択中の要素の上なら掴む。それ以外は離した時に選択する
		private void onTap(Vector2 pPosition)
		{
			mIsTapping = false;
			mIsDraggingObject = false;

			RaycastHit hit;
			if (!Physics.Raycast(Camera.main.ScreenPointToRay(pPosition), out hit)) {
				return;
			}
			if (mMovable && new ActiveMapElementModule().CheckIfRaycastHit(hit)) {
				mIsDraggingObject = true;
				return;
			}
			mTapHit = hit;
			mIsTapping = true;
		}

		private void onDrag(Vector2 pPosition, Vector2 pPrevPosition)
		{
			// Any drag cancels a pending tap, so selection happens only for a press released
			// without dragging.
			mIsTapping = false;
			if (mIsDraggingObject) {
				GridPosition gridPos;
				if (GridPosition.GridPositionFromHitPoint(pointOnMap(pPosition), out gridPos)) {
					dragObject(gridPos);
				}
				return;
			}

			// カメラを指の動きに合わせて動かす
			Vector3 delta = pointOnMap(pPrevPosition) - pointOnMap(pPosition);
			// Subtracting the current map point from the previous one moves the camera so the
			// point under the finger stays under it; z is left unchanged.
			Camera.main.transform.localPosition += new Vector3(delta.x, delta.y, 0f);
			MapCamera.Instance.AdjustScreenBounds();
			new PresentationCameraModule().StopTransition();
		}

		private void onPinch(Vector2 pDistance, Vector2 pPrevDistance)
		{
			mIsTapping = false;
			// Guards the division below.
			if (pDistance.magnitude <= 0f) {
				return;
			}
			// The size scales by previous over current finger distance: size 2 with distances 100
			// then 200 gives 1, which zooms in.
			float size = Camera.main.orthographicSize * pPrevDistance.magnitude / pDistance.magnitude;
			new PresentationCameraModule().UpdateOrthographicSize(size);
			MapCamera.Instance.AdjustScreenBounds();
			new PresentationCameraModule().StopTransition();
		}

		private void onRelease()
		{
			if (mIsDraggingObject) {
				endDrag();
			}
			if (mIsTapping) {
				mIsTapping = false;
				activate(mTapHit);
			}
		}

		// タップした要素を選択する
		private void activate(RaycastHit pHit)
		{
			// 当たり判定にアクションを直接持つLWF（植物の上の動物アイコンなど）はそのアクションに任せる
			LwfBase lwf = pHit.transform.gameObject.GetComponent<LwfBase>();
			// A LWF whose collider handles the release counts as an update, without changing the
			// selection or sending the tutorial event.
			if (lwf != null && lwf.ColliderReleased()) {
				mActiveObjectUpdated = true;
				return;
			}
			TutorialEngine tutorial = TutorialEngine.GetInstance();
			// The tutorial can block the selection; the activate event is sent only after a
			// successful selection.
			if (tutorial.ShouldSkip(TutorialEvent.MapInteraction_Activate, pHit)) {
				return;
			}
			if (new ActiveMapElementModule().SetByRaycastHit(pHit)) {
				mActiveObjectUpdated = true;
				tutorial.Event(TutorialEvent.MapInteraction_Activate, pHit);
			}
		}

		// 選択中の要素を指の下のマスへ動かす
		private void dragObject(GridPosition pGridPos)
		{
			PresentationActiveMapElementModel active = PresentationActiveMapElementModel.Get(false);
			if (active == null) {
				return;
			}
			// Staying on the same cell during a drag skips the move and the saves.
			if (active.IsDragging && active.GridPosition.Equals(pGridPos)) {
				return;
			}
			TutorialEngine tutorial = TutorialEngine.GetInstance();
			if (tutorial.ShouldSkip(TutorialEvent.MapInteraction_Drag, pGridPos)) {
				return;
			}

			new ActiveMapElementModule().MoveToGridPosition(pGridPos);
			// The model is fetched again after MoveToGridPosition so the flag and save below act
			// on the state after the move.
			active = PresentationActiveMapElementModel.Get(false);
			active.IsDragging = true;
			active.Save();
			moveElement(active, true);

			tutorial.Event(TutorialEvent.PlantDrag_Move, pGridPos);
		}

		private void endDrag()
		{
			mIsDraggingObject = false;
			PresentationActiveMapElementModel active = PresentationActiveMapElementModel.Get(false);
			// There is nothing to undo when nothing is selected or it is not marked as dragging;
			// mIsDraggingObject is already cleared.
			if (active == null || !active.IsDragging) {
				return;
			}
			active.IsDragging = false;
			active.Save();
			moveElement(active, false);
		}

		// 選択中の要素の表示位置を選択位置に合わせる
		private void moveElement(PresentationActiveMapElementModel pActive, bool pIsDragging)
		{
			long instanceId = pActive.InstanceId;
			Vector3 position = pActive.GridPosition.ToPosition();
			// Only the four listed types are moved; a missing model or one with Id 0 is left
			// alone.
			switch ((MasterObjectTypeModel.ObjectType)pActive.Type) {
			case MasterObjectTypeModel.ObjectType.PLANT:
				var presentationPlant = PresentationPlantModel.Get(instanceId, false);
				if (presentationPlant != null && presentationPlant.Id > 0) {
					presentationPlant.Position = position;
					presentationPlant.IsDragging = pIsDragging;
					presentationPlant.Save();
				}
				break;
			case MasterObjectTypeModel.ObjectType.DECORATION:
				var presentationDecoration = PresentationDecorationModel.Get(instanceId, false);
				if (presentationDecoration != null && presentationDecoration.Id > 0) {
					presentationDecoration.Position = position;
					presentationDecoration.IsDragging = pIsDragging;
					presentationDecoration.Save();
				}
				break;
			case MasterObjectTypeModel.ObjectType.ANIMAL:
				var presentationAnimal = PresentationAnimalModel.Get(instanceId, false);
				if (presentationAnimal != null && presentationAnimal.Id > 0) {
					presentationAnimal.Position = position;
					presentationAnimal.IsDragging = pIsDragging;
					presentationAnimal.Save();
				}
				break;
			case MasterObjectTypeModel.ObjectType.BREEDING:
				var presentationBreeding = PresentationBreedingModel.Get(instanceId, false);
				if (presentationBreeding != null && presentationBreeding.Id > 0) {
					presentationBreeding.Position = position;
					presentationBreeding.IsDragging = pIsDragging;
					presentationBreeding.Save();
				}
				break;
			}

			var floatingObject = FloatingObjectModel.Get(false);
			// The floating object follows only when it is set (nonzero id) and is this element,
			// and then the cursor is refreshed.
			if (floatingObject != null && floatingObject.InstanceId != 0 && floatingObject.InstanceId == instanceId) {
				floatingObject.GridPosition = pActive.GridPosition;
				floatingObject.Save();
				new ActiveMapElementModule().UpdateCursor();
			}
		}

		// 画面上の点の下にあるマップ平面(z=0)上の点
		private Vector3 pointOnMap(Vector2 pScreenPosition)
		{
			Ray r = Camera.main.ScreenPointToRay(pScreenPosition);
			// Intersects the ray with the plane z = 0 at t = -origin.z / direction.z; an origin z
			// of -10 and a direction z of 1 give t = 10.
			return r.origin - r.origin.z / r.direction.z * r.direction;
		}

		private void cancel()
		{
			// BaseInput is reset along with the tap flag, and a grabbed element is released
			// through endDrag.
			mInput.Reset();
			mIsTapping = false;
			if (mIsDraggingObject) {
				endDrag();
			}
		}
	}
}
