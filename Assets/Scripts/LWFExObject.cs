/*
 * Loads an LWF animation from a ".arc" archive named after a path, then builds a renderer factory
 * and an LWF instance on this object, reporting failures through an optional error callback. Init
 * stores the settings and must run before Start. Start either reuses LWF data already held by the
 * shared resource cache or asks the shared archive cache to load the archive asynchronously. One
 * completion delegate serves both routes: it reads and checks the data, decodes textures on
 * demand, and calls OnLoad. The pending request id is kept so OnDestroy can cancel an unfinished
 * load.
 */
using System;
using System.IO;
using System.Collections.Generic;
using LWF;
using LWF.UnityRenderer;

public class LWFExObject : LWFObject
{
	/// <summary>
	/// Tells the error callback which stage failed: the archive is absent, the LWF data fails its
	/// check, or a texture entry is missing.
	/// </summary>
	public enum LoadError
	{
		ARCHIVE,
		LWF,
		TEXTURE
	}
	public string mArchivePath;
	public string mPath;
	public float mZOffset;
	public float mZRate;
	public int mRenderQueueOffset;
	public UnityEngine.Camera mCamera;
	public bool mAutoUpdate;
	public Func<LWF.Data, bool> mLWFDataCallback;
	/// <summary>
	/// -1 means no archive request is outstanding; Start sets it and the completion delegate resets
	/// it.
	/// </summary>
	private int mArchiveRequestId = -1;
	private Action<LWFExObject.LoadError> mLoadErrorCallback;
	public void Init(string path, float zOffset = 0, float zRate = 1, int renderQueueOffset = 0, UnityEngine.Camera camera = null, bool autoUpdate = true, Func<LWF.Data, bool> lwfDataCallback = null, Action<LWFObject> lwfLoadCallback = null, Action<LWFExObject.LoadError> loadErrorCallback = null)
	{
		// For path "ui/title", the archive is "ui/title.arc" and the LWF entry read from it is
		// "title.lwf".
		this.mArchivePath = path + ".arc";
		this.mPath = path;
		this.mZOffset = zOffset;
		this.mZRate = zRate;
		this.mRenderQueueOffset = renderQueueOffset;
		this.mCamera = camera;
		this.mAutoUpdate = autoUpdate;
		this.mLWFDataCallback = lwfDataCallback;
		if (lwfLoadCallback != null)
		{
			this.AddLoadCallback(lwfLoadCallback);
		}
		this.mLoadErrorCallback = loadErrorCallback;
		this.lwfName = Path.GetFileName(path) + ".lwf";
	}
	public virtual void Start()
	{
		// Update runs automatically only if Init asked for it, and a null camera falls back to the
		// scene's main camera.
		this.callUpdate = this.mAutoUpdate;
		if (this.mCamera == null)
		{
			this.mCamera = UnityEngine.Camera.main;
		}
		Action<int, Archive> callback = delegate(int id, Archive arc)
		{
			// The archive load can finish after this component is destroyed, so the work is
			// dropped then.
			if (!this.isAlive)
			{
				return;
			}
			// With no archive, the loader reports ARCHIVE and yields null, which ends the load at
			// the null check below.
			LWF.Data data = ResourceCache.SharedInstance().LoadLWFData(this.lwfName, delegate(string filename)
			{
				if (arc == null)
				{
					UnityEngine.Debug.LogError("[LWFExObject] Load Error: " + this.mArchivePath);
					if (this.mLoadErrorCallback != null)
					{
						this.mLoadErrorCallback(LWFExObject.LoadError.ARCHIVE);
					}
					return null;
				}
				return arc.Get(filename);
			});
			if (data == null)
			{
				return;
			}
			if (!data.Check())
			{
				UnityEngine.Debug.LogError("[LWFExObject] Data Error: " + this.mArchivePath);
				if (this.mLoadErrorCallback != null)
				{
					this.mLoadErrorCallback(LWFExObject.LoadError.LWF);
				}
				return;
			}
			if (this.mLWFDataCallback != null)
			{
				this.mLWFDataCallback(data);
			}
			// Maps each texture filename to its format entry so loadTexture2D can write the
			// decoded width and height back into the LWF data.
			Dictionary<string, LWF.Format.Texture> tTextures = new Dictionary<string, LWF.Format.Texture>();
			LWF.Format.Texture[] textures = data.textures;
			
			for (int i = 0; i < textures.Length; i++)
			{
				LWF.Format.Texture value = textures[i];
				tTextures[value.filename] = value;
			}
			Func<string, UnityEngine.Texture2D> loadTexture2D = delegate(string basename)
			{
				// Texture "tex" is read from archive entry "tex.gl" and decoded as a native
				// texture.
				string text = basename + ".gl";
				byte[] array = arc.Get(text);
				if (array == null)
				{
					UnityEngine.Debug.LogError("[LWFExObject] Texture Error: " + text);
					if (this.mLoadErrorCallback != null)
					{
						this.mLoadErrorCallback(LWFExObject.LoadError.TEXTURE);
					}
					return null;
				}
				NativeTexture.Container container;
				NativeTexture.Loader.Load(array, false, out container);
				LWF.Format.Texture texture = tTextures[basename];
				texture.width = container.header.width;
				texture.height = container.header.height;
				return container.texture2D;
			};
			Action<UnityEngine.Texture2D> destroyResource = delegate(UnityEngine.Texture2D texture)
			{
				UnityEngine.Object.Destroy(texture);
			};
			// The combined-mesh renderer is used only when it is enabled and the data has exactly
			// one texture; otherwise the draw-mesh renderer is used.
			if (this.useCombinedMeshRenderer && data.textures.Length == 1)
			{
				this.factory = new LWF.CombinedMeshRenderer.Factory(data, base.gameObject, this.mZOffset, this.mZRate, this.mRenderQueueOffset, this.mCamera, string.Empty, string.Empty, loadTexture2D, destroyResource);
			}
			else
			{
				this.factory = new LWF.DrawMeshRenderer.Factory(data, base.gameObject, this.mZOffset, this.mZRate, this.mRenderQueueOffset, this.mCamera, string.Empty, string.Empty, loadTexture2D, destroyResource);
			}
			this.lwf = new LWF.LWF(data, this.factory);
			// Id -1 marks the cached-data route, where no archive was loaded and so none needs
			// unloading.
			if (id != -1)
			{
				ArchiveCache.SharedInstance().Unload(id);
			}
			this.mArchiveRequestId = -1;
			this.OnLoad();
		};
		if (ResourceCache.SharedInstance().IsLWFDataLoaded(this.lwfName))
		{
			callback(-1, null);
			return;
		}
		// The returned id lets OnDestroy cancel this request before it completes.
		this.mArchiveRequestId = ArchiveCache.SharedInstance().Load(this.mArchivePath, callback, false);
	}
	public override void OnDestroy()
	{
		if (this.mArchiveRequestId != -1)
		{
			ArchiveCache.SharedInstance().Cancel(this.mArchiveRequestId);
		}
		base.OnDestroy();
	}
}
