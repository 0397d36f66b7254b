/*
 * Loads an LWF animation from a ".arc" archive and always renders it through the combined-mesh
 * factory, caching rendered meshes for playback. Init stores the settings before Start runs. Start
 * reuses LWF data already in the shared resource cache or requests the archive asynchronously, and
 * one completion delegate finishes both cases. Failures are only logged, with no error callback.
 * After building the LWF instance, the delegate reserves cached mesh frames, resets the frame
 * counter, unloads the archive and calls OnLoad.
 */
using System;
using System.IO;
using System.Collections.Generic;
using LWF;
using LWF.UnityRenderer;
using UnityEngine;

public class LWFExPlayer : LWFPlayer
{
	public string mArchivePath;
	public string mPath;
	public float mZOffset;
	public float mZRate;
	public int mRenderQueueOffset;
	public int mCachingFrames;
	public UnityEngine.Camera mCamera;
	public bool mAutoPlay;
	public Func<LWF.Data, bool> mLWFDataCallback;
	/// <summary>
	/// -1 means no archive request is pending; OnDestroy cancels any other value.
	/// </summary>
	private int mArchiveRequestId = -1;
	public void Init(string path, float zOffset = 0, float zRate = 1, int renderQueueOffset = 0, int cachingFrames = 0, UnityEngine.Camera camera = null, bool autoPlay = true, Func<LWF.Data, bool> lwfDataCallback = null, Action<LWFPlayer> lwfLoadCallback = null)
	{
		// For path "fx/hit", the archive is "fx/hit.arc" and the LWF entry is "hit.lwf".
		this.mArchivePath = path + ".arc";
		this.mPath = path;
		this.mZOffset = zOffset;
		this.mZRate = zRate;
		this.mRenderQueueOffset = renderQueueOffset;
		this.mCachingFrames = cachingFrames;
		this.mCamera = camera;
		this.mAutoPlay = autoPlay;
		this.mLWFDataCallback = lwfDataCallback;
		if (lwfLoadCallback != null)
		{
			this.AddLoadCallback(lwfLoadCallback);
		}
		this.lwfName = Path.GetFileName(path) + ".lwf";
	}
	private void Start()
	{
		if (this.mCamera == null)
		{
			this.mCamera = UnityEngine.Camera.main;
		}
		Action<int, Archive> callback = delegate(int id, Archive arc)
		{
			// Skips the work if the component was destroyed before the asynchronous load finished.
			if (!this.isAlive)
			{
				return;
			}
			LWF.Data data = ResourceCache.SharedInstance().LoadLWFData(this.lwfName, delegate(string filename)
			{
				if (arc == null)
				{
					UnityEngine.Debug.LogError("[LWFExPlayer] Load Error: " + this.mArchivePath);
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
				UnityEngine.Debug.LogError("[LWFExPlayer] Data Error: " + this.mArchivePath);
				return;
			}
			if (this.mLWFDataCallback != null)
			{
				this.mLWFDataCallback(data);
			}
			// Lets loadTexture2D record each decoded texture's width and height on the matching
			// format entry.
			Dictionary<string, LWF.Format.Texture> tTextures = new Dictionary<string, LWF.Format.Texture>();
			LWF.Format.Texture[] textures = data.textures;
			
			for (int i = 0; i < textures.Length; i++)
			{
				LWF.Format.Texture value = textures[i];
				tTextures[value.filename] = value;
			}
			Func<string, Texture2D> loadTexture2D = delegate(string basename)
			{
				// Textures are stored in the archive as "<name>.gl" native-texture entries.
				string text = basename + ".gl";
				byte[] array = arc.Get(text);
				if (array == null)
				{
					UnityEngine.Debug.LogError("[LWFExPlayer] Texture Error: " + text);
					return null;
				}
				NativeTexture.Container container;
				NativeTexture.Loader.Load(array, false, out container);
				LWF.Format.Texture texture = tTextures[basename];
				texture.width = container.header.width;
				texture.height = container.header.height;
				return container.texture2D;
			};
			Action<Texture2D> destroyResource = delegate(Texture2D texture)
			{
				UnityEngine.Object.Destroy(texture);
			};
			this.factory = new LWF.CombinedMeshRenderer.Factory(data, base.gameObject, this.mZOffset, this.mZRate, this.mRenderQueueOffset, this.mCamera, string.Empty, string.Empty, loadTexture2D, destroyResource);
			this.lwf = new LWF.LWF(data, this.factory);
			// A value of 0 means use the longest movie's frame count, so movies of 10 and 30
			// frames give 30. Data whose movies have no frames gives 1, which keeps at least one
			// mesh cached.
			if (this.mCachingFrames == 0)
			{
				LWF.Format.Movie[] movies = data.movies;
				
				for (int i = 0; i < movies.Length; i++)
				{
					LWF.Format.Movie movie = movies[i];
					if (this.mCachingFrames < movie.frames)
					{
						this.mCachingFrames = movie.frames;
					}
				}
				if (this.mCachingFrames == 0)
				{
					this.mCachingFrames = 1;
				}
			}
			// The frame caches are registered in the shared resource cache under the LWF name, and
			// playback restarts at frame 0.
			this.meshes = ResourceCache.SharedInstance().AddRenderedMesh(this.lwfName, this.mCachingFrames);
			this.frameNo = 0;
			// Id -1 marks the cached-data route, which loaded no archive.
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
