/*
 * Debug overlay toggle: a touch with five or more fingers flips Show once per gesture, as does the
 * right mouse button; OnGUI only applies the skin.
 */
using System;
using UnityEngine;
using Jalsato.Ville;
using Jalsato.Service.Eden;
using LWF;

public class DebugInfo : MonoBehaviour
{
	public string LastEvent = String.Empty;
	public string DebugTime = String.Empty;
	public GUISkin Skin;
	public Vector2 scrollPosition;
	public bool Show;
	private bool mInTap;
				
	void Update()
	{
		// mInTap latches until all fingers lift, so a held multi-finger touch toggles only once.
		if(mInTap)
		{
			if(Input.touchCount == 0)
			{
				mInTap = false;
			}
		}
		else
		if(Input.touchCount > 0)
		{
			mInTap = true;
			if(Input.touchCount > 4)
			{
				this.Show = !this.Show;
			}
		}		
		
		if(Input.GetMouseButtonDown(1))
		{
			this.Show = !this.Show;
		}
	}

	void OnGUI()
	{
		if (this.Show)
		{
			GUI.skin = this.Skin;
			
		}
	}
	
}
