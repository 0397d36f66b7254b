// Stand-in for GREE's LWF runtime: LWFObject, the MonoBehaviour that holds an LWF. It queues what the game
// asks of it until the LWF is loaded, feeds the LWF its frames from Update when callUpdate is set, and
// attaches child LWFObjects to movies. Also LWFPlayer (plays an LWF from cached frames) and TweenLWF.
using System;
using System.Collections.Generic;
using LWF;
using UnityEngine;

public class LWFObject : MonoBehaviour
{
	public LWF.LWF lwf;
	public LWF.UnityRenderer.Factory factory;
	public string lwfName;
	public bool isAlive = true;
	protected bool callUpdate;
	protected bool useCombinedMeshRenderer;

	public static Func<string, byte[]> sDataLoader;
	public static Func<string, Texture2D> sTextureLoader;
	public static Action<Texture2D> sTextureUnloader;

	private List<Action<LWFObject>> mLoadCallbacks = new List<Action<LWFObject>>();
	private readonly HashSet<string> mTextMovies = new HashSet<string>();
	private readonly Dictionary<string, Dictionary<string, AttachedLWF>> mAttached = new Dictionary<string, Dictionary<string, AttachedLWF>>();
	private float mFitScale = 1;

	private class AttachedLWF
	{
		public LWFObject child;
		public Func<LWFObject, bool> detachHandler;
	}

	public static void SetLoader(Func<string, byte[]> dataLoader, Func<string, Texture2D> textureLoader, Action<Texture2D> textureUnloader)
	{
		sDataLoader = dataLoader;
		sTextureLoader = textureLoader;
		sTextureUnloader = textureUnloader;
	}

	public static void SetBitmapFontLoader(Func<string, byte[]> dataLoader, Func<string, Texture2D> textureLoader, Action<Texture2D> textureUnloader)
	{
		BitmapFont.ResourceCache.sDataLoader = dataLoader;
		BitmapFont.ResourceCache.sTextureLoader = textureLoader;
		BitmapFont.ResourceCache.sTextureUnloader = textureUnloader;
	}

	public void UseCombinedMeshRenderer()
	{
		useCombinedMeshRenderer = true;
	}

	public void UseDrawMeshRenderer()
	{
		useCombinedMeshRenderer = false;
	}

	/// <summary>Runs the callback once the LWF is loaded (at once if it already is).</summary>
	public void AddLoadCallback(Action<LWFObject> callback)
	{
		if (lwf != null)
		{
			callback(this);
		}
		else
		{
			mLoadCallbacks.Add(callback);
		}
	}

	public virtual void OnLoad()
	{
		List<Action<LWFObject>> tCallbacks = mLoadCallbacks;
		mLoadCallbacks = new List<Action<LWFObject>>();
		foreach (Action<LWFObject> tCallback in tCallbacks)
		{
			tCallback(this);
		}
	}

	public void AddMovieLoadHandler(string instanceName, Action<Movie> handler)
	{
		AddLoadCallback(o => handler(lwf[instanceName]));
	}

	public void SetMovieEventHandler(string instanceName, Action<Movie> load = null, Action<Movie> postLoad = null, Action<Movie> unload = null, Action<Movie> enterFrame = null, Action<Movie> update = null, Action<Movie> render = null)
	{
		AddLoadCallback(o => lwf.SetMovieEventHandler(instanceName, load, postLoad, unload, enterFrame, update, render));
	}

	public void SetEventHandler(string eventName, Action<Movie, LWF.Button> handler)
	{
		AddLoadCallback(o => lwf.SetEventHandler(eventName, handler));
	}

	public void UseTextWithMovie(string instanceName)
	{
		mTextMovies.Add(instanceName);
	}

	public void SetText(string textName, string text)
	{
		AddLoadCallback(o => lwf.SetText(textName, text));
	}

	/// <summary>Sets a text of a movie that has its own texts (UseTextWithMovie), otherwise the file's text of that name.</summary>
	public void SetText(string instanceName, string textName, string text)
	{
		SetText(mTextMovies.Contains(instanceName) ? instanceName + "." + textName : textName, text);
	}

	public void MoveTo(float x, float y)
	{
		AddLoadCallback(o => lwf.property.MoveTo(x, y));
	}

	/// <summary>Scales the LWF so that its stage height fills the given height.</summary>
	public void FitForHeight(int stageHeight)
	{
		if (lwf == null)
		{
			return;
		}
		int tHeight = lwf.data.header.height;
		mFitScale = tHeight > 0 ? (float)stageHeight / tHeight : 1;
		lwf.property.ScaleTo(mFitScale, mFitScale);
	}

	public Vector3 ScreenToLWFPoint(Vector3 screenPoint)
	{
		if (lwf == null)
		{
			return screenPoint;
		}
		Matrix tMatrix = lwf.property.matrix;
		return new Vector3((screenPoint.x - tMatrix.translateX) / tMatrix.scaleX, (screenPoint.y - tMatrix.translateY) / tMatrix.scaleY, screenPoint.z);
	}

	/// <summary>Attaches a child LWFObject under the movie; the child's LWF then has that movie as parent.</summary>
	public void AttachLWF(string instanceName, LWFObject child, string attachName, int attachDepth = -1, bool reorder = false, Action<LWFObject> attached = null, Func<LWFObject, bool> detachHandler = null)
	{
		AddLoadCallback(o => child.AddLoadCallback(c =>
		{
			Dictionary<string, AttachedLWF> tAttached;
			AttachedLWF tOld;
			if (!mAttached.TryGetValue(instanceName, out tAttached))
			{
				tAttached = mAttached[instanceName] = new Dictionary<string, AttachedLWF>();
			}
			else if (tAttached.TryGetValue(attachName, out tOld) && tOld.child != child)
			{
				DetachLWF(instanceName, attachName);
			}
			tAttached[attachName] = new AttachedLWF { child = child, detachHandler = detachHandler };
			child.lwf.parent = lwf[instanceName];
			// drawn in the parent's movie, the child's object (and the box on it) goes where the parent's is
			child.transform.parent = transform;
			child.transform.localPosition = Vector3.zero;
			child.transform.localScale = Vector3.one;
			if (attached != null)
			{
				attached(child);
			}
		}));
	}

	public void DetachLWF(string instanceName, LWFObject child)
	{
		Dictionary<string, AttachedLWF> tAttached;
		if (mAttached.TryGetValue(instanceName, out tAttached))
		{
			foreach (KeyValuePair<string, AttachedLWF> kv in new List<KeyValuePair<string, AttachedLWF>>(tAttached))
			{
				if (kv.Value.child == child)
				{
					DetachLWF(instanceName, kv.Key);
				}
			}
		}
	}

	/// <summary>Detaches the child; it is destroyed unless its detach handler says otherwise.</summary>
	public void DetachLWF(string instanceName, string attachName)
	{
		Dictionary<string, AttachedLWF> tAttached;
		AttachedLWF tEntry;
		if (!mAttached.TryGetValue(instanceName, out tAttached) || !tAttached.TryGetValue(attachName, out tEntry))
		{
			return;
		}
		tAttached.Remove(attachName);
		if (tEntry.child.lwf != null)
		{
			tEntry.child.lwf.parent = null;
		}
		if (tEntry.detachHandler == null || tEntry.detachHandler(tEntry.child))
		{
			Destroy(tEntry.child.gameObject);
		}
	}

	public void DetachAllLWFs(string instanceName)
	{
		Dictionary<string, AttachedLWF> tAttached;
		if (mAttached.TryGetValue(instanceName, out tAttached))
		{
			foreach (string tName in new List<string>(tAttached.Keys))
			{
				DetachLWF(instanceName, tName);
			}
		}
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}

	public virtual void Update()
	{
		if (lwf != null && callUpdate)
		{
			UpdateLWF(Time.deltaTime);
		}
	}

	/// <summary>One frame of the LWF with the touch point (int.MinValue when none), then its attached LWFs.</summary>
	public virtual void UpdateLWF(float tick, int pointX = int.MinValue, int pointY = int.MinValue, bool press = false, bool release = false)
	{
		if (lwf == null)
		{
			return;
		}
		if (lwf.interactive && pointX != int.MinValue && pointY != int.MinValue)
		{
			lwf.InputPoint(pointX, pointY);
		}
		if (press)
		{
			lwf.InputPress();
		}
		else if (release)
		{
			lwf.InputRelease();
		}
		lwf.Exec(tick);
		lwf.Render();
		foreach (Dictionary<string, AttachedLWF> tAttached in new List<Dictionary<string, AttachedLWF>>(mAttached.Values))
		{
			foreach (AttachedLWF tEntry in new List<AttachedLWF>(tAttached.Values))
			{
				if (tEntry.child != null && !tEntry.child.callUpdate)
				{
					tEntry.child.UpdateLWF(tick);
				}
			}
		}
	}

	/// <summary>The LWF goes with its movies: the LWFs attached to them are detached (and so destroyed, unless their handler keeps them).</summary>
	public virtual void OnDestroy()
	{
		isAlive = false;
		foreach (string tInstanceName in new List<string>(mAttached.Keys))
		{
			DetachAllLWFs(tInstanceName);
		}
		if (lwf != null)
		{
			lwf.Destroy();
			lwf = null;
		}
	}
}

public class LWFPlayer : MonoBehaviour
{
	public LWF.LWF lwf;
	public LWF.CombinedMeshRenderer.Factory factory;
	public string lwfName;
	public Mesh[] meshes;
	public int frameNo;
	public bool isAlive = true;

	private List<Action<LWFPlayer>> mLoadCallbacks = new List<Action<LWFPlayer>>();

	public void AddLoadCallback(Action<LWFPlayer> callback)
	{
		if (lwf != null)
		{
			callback(this);
		}
		else
		{
			mLoadCallbacks.Add(callback);
		}
	}

	public virtual void OnLoad()
	{
		List<Action<LWFPlayer>> tCallbacks = mLoadCallbacks;
		mLoadCallbacks = new List<Action<LWFPlayer>>();
		foreach (Action<LWFPlayer> tCallback in tCallbacks)
		{
			tCallback(this);
		}
	}

	/// <summary>Plays the cached frames in a loop.</summary>
	public virtual void Update()
	{
		if (lwf != null && meshes != null && meshes.Length > 0)
		{
			lwf.Exec(Time.deltaTime);
			frameNo = (frameNo + 1) % meshes.Length;
		}
	}

	public virtual void OnDestroy()
	{
		isAlive = false;
		if (lwf != null)
		{
			lwf.Destroy();
			lwf = null;
		}
	}
}

/// <summary>Stand-in for LWF's tween.js extension; the game only names the type.</summary>
public class TweenLWF
{
	public class Tween
	{
	}
}
