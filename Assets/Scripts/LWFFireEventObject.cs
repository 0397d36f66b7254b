using System;
using System.Collections.Generic;
using System.Reflection;
using Jalsato.Ville;
using LWF;
using UnityEngine;

/// <summary>
/// LWFのイベントをビューのメソッドに渡すオブジェクト。
/// FireEvent(name) calls the view's public method of that name; bindEventHandler routes the file's events into it.
/// It also feeds the view its frames and touches when the view's own Update does not.
/// </summary>
public class LWFFireEventObject : LWFCachedObject
{
	private LWF.LWF mBoundLwf;
	private bool mTouching;
	private Dictionary<string, KeyValuePair<string, LWFObject>> mThumbnails = new Dictionary<string, KeyValuePair<string, LWFObject>>();

	/// <summary>
	/// Calls the public method named pEventName with pData (a method taking one object, else one taking none).
	/// </summary>
	public virtual void FireEvent(string pEventName, object pData, params object[] pParams)
	{
		// A method taking one object wins over one taking none; both are looked up by name alone.
		MethodInfo tMethod = GetCachedMethod(pEventName, typeof(object));
		if (tMethod != null)
		{
			tMethod.Invoke(this, new object[] { pData });
			return;
		}
		tMethod = GetCachedMethod(pEventName);
		if (tMethod != null)
		{
			tMethod.Invoke(this, null);
		}
	}

	public void FireEvent(string pEventName)
	{
		FireEvent(pEventName, null);
	}

	public override void OnLoad()
	{
		base.OnLoad();
		bindEventHandler();
	}

	/// <summary>
	/// Routes every event of the loaded file to FireEvent (once per loaded LWF).
	/// </summary>
	protected void bindEventHandler()
	{
		// The guard keeps handlers from being added twice when OnLoad runs again on the same LWF;
		// a newly loaded LWF is bound again.
		if (lwf == null || mBoundLwf == lwf)
		{
			return;
		}
		mBoundLwf = lwf;
		foreach (LWF.Format.Event tEvent in lwf.data.events)
		{
			// tEventName is declared inside the loop, so each handler keeps its own name.
			string tEventName = lwf.data.strings[tEvent.stringId];
			lwf.SetEventHandler(tEventName, (pMovie, pButton) =>
			{
				// A button, when present, is passed in place of the movie.
				FireEvent(tEventName, pButton != null ? (object)pButton : pMovie);
			});
		}
	}

	/// <summary>
	/// Feeds the frame and the touch to the LWF when the class's Update does not (LwfIntegration overrides it).
	/// </summary>
	public virtual void LateUpdate()
	{
		// Returns when Update is LWFObject's own declaration, so frames are not fed twice.
		if (lwf == null || !callUpdate || GetCachedMethod("Update").DeclaringType == typeof(LWFObject))
		{
			return;
		}
		bool tTouching = Input.GetMouseButton(0);
		// int.MinValue stands for "no point" while no touch is held or released.
		int tX = int.MinValue;
		int tY = int.MinValue;
		// Also runs on the release frame, so the release event gets coordinates.
		if (tTouching || mTouching)
		{
			Vector3 tPoint = Input.mousePosition;
			// Unity's screen y runs upward, the LWF's downward: at Screen.height 1136 a mouse y of
			// 100 becomes 1036.
			tPoint.y = Screen.height - tPoint.y;
			tPoint = ScreenToLWFPoint(tPoint);
			tX = (int)tPoint.x;
			tY = (int)tPoint.y;
		}
		// Press fires only on the first held frame, and release only on the first frame after.
		UpdateLWF(Time.deltaTime, tX, tY, tTouching && !mTouching, !tTouching && mTouching);
		mTouching = tTouching;
	}

	public void SetMovieDelegate(string pMovieName, Action<Movie> pDelegate)
	{
		LwfMovieUtility.SetMovieDelegate(this, pMovieName, pDelegate);
	}

	public void SetDigitNumObject(string pParentName, int pNum, DigitNum.BlankDigitType pBlankDigit = DigitNum.BlankDigitType.Blank, int pMaxNumberOfDigits = 10, DigitNum.AlignType pAlign = DigitNum.AlignType.RIGHT)
	{
		LwfMovieUtility.SetDigitNumObject(this, pParentName, pNum, pBlankDigit, pMaxNumberOfDigits, pAlign);
	}

	public LWF.Format.ProgramObject GetProgramObjectData(string pProgramObjectName)
	{
		return Jalsato.Service.Eden.LwfProgramObjectUtility.GetProgramObjectData(this, pProgramObjectName);
	}

	public object GetMatrix(LWF.Format.ProgramObject pObject)
	{
		return Jalsato.Service.Eden.LwfProgramObjectUtility.GetMatrix(this, pObject);
	}

	/// <summary>
	/// Keeps one thumbnail per target movie: makes it again only when its key changes, a null key removes it.
	/// </summary>
	public void SetThumbnail(string pTargetMovieName, string pKey, Func<LWFObject> pCreate)
	{
		KeyValuePair<string, LWFObject> tOld;
		if (mThumbnails.TryGetValue(pTargetMovieName, out tOld))
		{
			// Same key and a live object: nothing is rebuilt.
			if (tOld.Key == pKey && tOld.Value != null)
			{
				return;
			}
			mThumbnails.Remove(pTargetMovieName);
			if (tOld.Value != null)
			{
				// The old thumbnail is detached before its object is destroyed.
				DetachLWF(pTargetMovieName, tOld.Value);
				Destroy(tOld.Value.gameObject);
			}
		}
		// A null key only removes. If pCreate returns null, the entry is rebuilt on the next call
		// even with an unchanged key.
		if (pKey != null)
		{
			mThumbnails[pTargetMovieName] = new KeyValuePair<string, LWFObject>(pKey, pCreate());
		}
	}
}
