/*
 * Camera control through PresentationCameraModel: a Current target pose (position and orthographic
 * size), a Stack of earlier targets, an InTransition flag and a look-at point. Change replaces the
 * target and drops the stack, Push saves the old target before setting a new one, Pop restores the
 * latest saved one, and each sets InTransition so CameraTransition eases the camera toward
 * Current. Init, SetPositionImmediately and StopTransition make the target match the camera so no
 * visible movement happens. The look-at point is where the ray through the viewport centre meets z
 * = 0.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Jalsato.Service.Eden;
using Jalsato.Ville;

namespace Jalsato.Ville
{
	public class PresentationCameraModule : Module
	{
		private const float CHARACTER_FOCUS_ZOOM = 0f;
		private int mZoomedInFlagNextValue;
		private Vector3 mCamStartVec;
		private Vector3 mCamEndVec;
		private float mCamStartZoom;
		private float mCamEndZoom;
		private long mStartTime;
		private long mEndTime;
		private long mTransitionTimeMsec;
		private long mTransitionStepMsec;
		private int mDelagateCallbackIntervalTimerId;
		/// <summary>
		/// Read by CameraTransition as the position distance under which easing ends and the camera
		/// snaps.
		/// </summary>
		public static readonly float ISLAND_MOVE_ORTHOGRAPHICSIZE_TRANSITON_POWER = 0.01f;
		public static readonly float ISLAND_MOVE_ZOOM_NEAR = 1.5f;
		public static readonly float ISLAND_MOVE_ZOOM_FAR = 5f;

		public PresentationCameraModule()
		{
		}

		public void Init()
		{
			// Seeds the model from the main camera with no transition, so later moves start from
			// the real pose.
			PresentationCameraModel pcm = PresentationCameraModel.Get(true);
			pcm.Current = new CameraData();
			pcm.Current.Position.x = Camera.main.transform.position.x;
			pcm.Current.Position.y = Camera.main.transform.position.y;
			pcm.Current.Position.z = Camera.main.transform.position.z;
			pcm.Current.OrthographicSize = Camera.main.orthographicSize;
			pcm.InTransition = false;
			pcm.Save(false);
		}
		
		public void SetPositionImmediately(float pX, float pY, float pZ, float pOrthographicSize)
		{
			Camera.main.transform.localPosition = new Vector3(pX, pY, pZ);
			Camera.main.orthographicSize = pOrthographicSize;
			// The target now equals the camera pose, so a transition step reading this camera
			// finds nothing to ease and snaps, ending the transition.
			Change(pX, pY, pZ, pOrthographicSize);	
			UpdateLookAt();
		}
		
		public void StopTransition()
		{
			// Freezes at the current pose by making it the new target.
			Vector3 pos = Camera.main.transform.localPosition;
			float ortho = Camera.main.orthographicSize;
			Change(pos.x, pos.y, pos.z, ortho);
			UpdateLookAt();
		}

		/// <summary>
		/// Moves relative to the model's target, not the camera's live pose; z is forced to 0 and
		/// the orthographic size is kept. Example: a target at (2, 3) with delta (1, -1) becomes
		/// (3, 2).
		/// </summary>
		public void AddTransition(float pDeltaX, float pDeltaY)
		{
			PresentationCameraModel pcm = PresentationCameraModel.Get(true);
			if(pcm.Current == null) pcm.Current = new CameraData();
			float curX = 0f;
			float curY = 0f;
			// Current is set just above, so GetCameraPosition, which does not check for null, can
			// read it here.
			this.GetCameraPosition(ref curX, ref curY);
			pcm.Current.Position.x = curX + pDeltaX;
			pcm.Current.Position.y = curY + pDeltaY;
			pcm.Current.Position.z = 0f;

			pcm.Stack = null;
			pcm.InTransition = true;
			pcm.Save(false);
		}

		//*** Methods ***//
		public void Change(float pX, float pY)
		{
			Change(pX, pY, 0f, Camera.main.orthographicSize);
		}
		
		public void Change(float pX, float py, float pOrthographicSize)
		{
			Change(pX, py, 0f, pOrthographicSize);
		}
		
		public void Push(float pX, float py)
		{
			Push(pX, py, 0f, Camera.main.orthographicSize);
		}
	
		public void Push(float pX, float py, float pOrthographicSize)
		{
			Push(pX, py, 0f, pOrthographicSize);
		}
		
		public void Push(float pX, float pY, float pZ, float pOrthographicSize)
		{
			PresentationCameraModel pcm = PresentationCameraModel.Get(true);
			// With no current target there is nothing to save, so the stack is left as it is.
			if(pcm.Current == null)
			{
				pcm.Current = new CameraData();
			}
			else
			{
				// The stack holds targets in push order; Pop takes from the end.
				if(pcm.Stack == null) pcm.Stack = new List<CameraData>();
				pcm.Stack.Add(pcm.Current);
				pcm.Current = new CameraData();
			}
			pcm.Current.Position.x = pX;
			pcm.Current.Position.y = pY;
			pcm.Current.Position.z = pZ;
			pcm.Current.OrthographicSize = pOrthographicSize;
			pcm.InTransition = true;
			pcm.Save(true);
		}
		
		public void Change(float pX, float pY, float pZ, float pOrthographicSize)
		{
			PresentationCameraModel pcm = PresentationCameraModel.Get(true);
			if(pcm.Current == null) pcm.Current = new CameraData();
			pcm.Current.Position.x = pX;
			pcm.Current.Position.y = pY;
			pcm.Current.Position.z = pZ;
			pcm.Current.OrthographicSize = pOrthographicSize;
			
			// Change discards every saved target, so a later Pop does nothing until something is
			// pushed again.
			pcm.Stack = null;
			pcm.InTransition = true;
			pcm.Save(false);
		}
		
		public void PushToActiveMapElement()
		{
			PresentationActiveMapElementModel activeMapElementModel = PresentationActiveMapElementModel.Get(false);
			if(activeMapElementModel == null) return;
			// Elements of Type 101 are not focused.
			if(activeMapElementModel.Type == 101) return;
			
			Vector3 pos = activeMapElementModel.GridPosition.ToPosition();
			Push(pos.x, pos.y);					
		}
		
		public void Pop()
		{
			PresentationCameraModel pcm = PresentationCameraModel.Get(true);
			// Pop on a null or empty stack leaves the target and the transition flag unchanged.
			if(pcm.Stack == null) return;
			if(pcm.Stack.Count <= 0) return;
			
			CameraData lastData = pcm.Stack[pcm.Stack.Count-1];
			pcm.Current = lastData;
			pcm.Stack.RemoveAt(pcm.Stack.Count-1);

			pcm.InTransition = true;
			pcm.Save(true);
		}
		
		public void UpdateOrthographicSize(float pOrthographicSize)
		{
			PresentationCameraModel pcm = PresentationCameraModel.Get(true);
			if(pcm.Current == null) pcm.Current = new CameraData();
	
			// The model is written only when Begin succeeds; the look-at point and camera size are
			// updated regardless.
			if(pcm.Begin())
			{
				pcm.Current.OrthographicSize = pOrthographicSize;
				pcm.Save(true);
			}
		
	
			UpdateLookAt();

			Camera.main.orthographicSize = pOrthographicSize;
		}
		
		/// <summary>
		/// Copies the live camera pose into the target without touching InTransition.
		/// </summary>
		public void UpdatePosition()
		{
			PresentationCameraModel pcm = PresentationCameraModel.Get(true);
			if(pcm.Current == null) pcm.Current = new CameraData();
			pcm.Current.Position.x = Camera.main.transform.localPosition.x;
			pcm.Current.Position.y = Camera.main.transform.localPosition.y;
			pcm.Current.Position.z = Camera.main.transform.localPosition.z;
			
			updateLookAt(pcm);


			pcm.Save(true);
		}

		//停止しているモードで呼ばれる可能性があるのでここだけは強制的に取得 すると重い気がしないでもない？
		public void UpdateLookAt()
		{
			PresentationCameraModel pcm = PresentationCameraModel.Get(true);
			updateLookAt(pcm);
			pcm.Save(true);
		}
		private void updateLookAt(PresentationCameraModel pCameraModel)
		{
			Ray r = Camera.main.ScreenPointToRay( new Vector2( Camera.main.pixelWidth* (0.5f / Camera.main.rect.width) , Camera.main.pixelHeight* (0.5f / Camera.main.rect.height)));
			// Subtracting origin.z / direction.z times the direction lands on z = 0; the point's y
			// is stored as LookAtZ.
			Vector3 p = r.origin - (new Vector3(r.origin.x,r.origin.y,r.origin.z)).z / r.direction.z * r.direction;
			pCameraModel.LookAtX = p.x;
			pCameraModel.LookAtZ = p.y;
		}

		/// <summary>
		/// Reads Current without a null check, so it throws if no target was ever set.
		/// </summary>
		public void GetCameraPosition(ref float pX, ref float pY)
		{
			PresentationCameraModel pcm = PresentationCameraModel.Get(true);
			pX = pcm.Current.Position.x;
			pY = pcm.Current.Position.y;
		}
	}
}
