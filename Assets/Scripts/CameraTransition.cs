/*
 * Each physics step eases this camera toward the target pose in PresentationCameraModel while a
 * transition is flagged, then snaps to it and records the look-at point. Example: with 10 units
 * left and a position power of 0.1, one step moves 1 unit, leaving 9.
 */
using UnityEngine;
using LWF;
using Jalsato.Service.Eden;
using Jalsato.Ville;

public class CameraTransition : MonoBehaviour
{
	public CameraTransition ()
	{
	}
	
	void FixedUpdate ()
	{
		if(MapCamera.Instance == null || !MapCamera.Instance.CameraModelInitialized)
		{
			return;
		}
		
		PresentationCameraModel pcm = PresentationCameraModel.Get(false);
		if(pcm == null)
		{
			return;
		}
		
		if(pcm.InTransition)
		{
			if(pcm.Current == null) return;
			
			Vector3 now = pcm.Current.Position;
			
			// The position threshold reuses ISLAND_MOVE_ORTHOGRAPHICSIZE_TRANSITON_POWER (0.01) as
			// a distance; the zoom counts as done within 0.1.
			if((now - transform.localPosition).magnitude > PresentationCameraModule.ISLAND_MOVE_ORTHOGRAPHICSIZE_TRANSITON_POWER || Mathf.Abs(pcm.Current.OrthographicSize - camera.orthographicSize) > 0.1f) 
			{
				float position_power = pcm.Current.PositionTransitionPower;
				float zoom_power = pcm.Current.OrthographicTransitionPower;
				transform.localPosition += (now - transform.localPosition)*position_power;
				camera.orthographicSize += (pcm.Current.OrthographicSize - camera.orthographicSize)*zoom_power;
			}
			else
			{
				transform.localPosition = pcm.Current.Position;
				camera.orthographicSize = pcm.Current.OrthographicSize;
				// Ray through the viewport centre (with a full-screen rect this is the screen
				// centre); p is where it meets the z = 0 plane, and its y is stored as LookAtZ.
				Ray r = camera.ScreenPointToRay(new Vector2(camera.pixelWidth*(0.5f / camera.rect.width),camera.pixelHeight*(0.5f / camera.rect.height)));
				Vector3 p = r.origin - r.origin.z/r.direction.z*r.direction;
				pcm.LookAtX = p.x;
				pcm.LookAtZ = p.y;
				
				pcm.InTransition = false;
				pcm.Save(true);
			}
		}
	}
}
