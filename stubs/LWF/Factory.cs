// Stand-in for GREE's LWF runtime: the Unity renderer factories (LWF.UnityRenderer, LWF.CombinedMeshRenderer,
// LWF.DrawMeshRenderer), the data cache LWF.UnityRenderer.ResourceCache, the font hooks (ISystemFontRenderer,
// LWF.SystemFont, LWF.BitmapFont) and NativeTexture's loader. Nothing is drawn: a factory loads the file's
// textures through the game's loader and gives them back to its unloader when the LWF is destroyed, and gives the
// LWF's GameObject the renderer (a MeshRenderer) an LWF drawn on screen has in Unity.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LWF.UnityRenderer
{
	public class Factory
	{
		public Data data;
		public GameObject gameObject;
		public float zRate;
		public float zOffset { get; set; }
		public int renderQueueOffset;
		public Camera camera;

		private readonly Action<Texture2D> mTextureUnloader;
		private readonly List<Texture2D> mTextures = new List<Texture2D>();

		/// <summary>
		/// This stub ignores fontPrefix, unlike LWF's factory, which keeps it for the fonts of the
		/// file's texts.
		/// </summary>
		public Factory(Data data, GameObject gameObject, float zOffset, float zRate, int renderQueueOffset, Camera camera, string texturePrefix, string fontPrefix, Func<string, Texture2D> textureLoader, Action<Texture2D> textureUnloader)
		{
			this.data = data;
			this.gameObject = gameObject;
			this.zOffset = zOffset;
			this.zRate = zRate;
			this.renderQueueOffset = renderQueueOffset;
			this.camera = camera;
			mTextureUnloader = textureUnloader;
			if (gameObject != null && gameObject.GetComponent<UnityEngine.Renderer>() == null)
			{
				gameObject.AddComponent<MeshRenderer>();
			}
			foreach (Format.Texture tTexture in data.textures)
			{
				Texture2D tLoaded = textureLoader == null ? null : textureLoader(texturePrefix + tTexture.filename);
				if (tLoaded != null)
				{
					mTextures.Add(tLoaded);
				}
			}
		}

		public void Destruct()
		{
			if (mTextureUnloader != null)
			{
				mTextures.ForEach(mTextureUnloader);
			}
			mTextures.Clear();
		}
	}

	public class ResourceCache
	{
		private static ResourceCache sInstance;
		private readonly Dictionary<string, Data> mData = new Dictionary<string, Data>();
		private readonly Dictionary<string, Mesh[]> mMeshes = new Dictionary<string, Mesh[]>();

		public static ResourceCache SharedInstance()
		{
			return sInstance ?? (sInstance = new ResourceCache());
		}

		public bool IsLWFDataLoaded(string lwfName)
		{
			return mData.ContainsKey(lwfName);
		}

		/// <summary>The file's data, read once through the loader; null if the loader has no such file.</summary>
		public Data LoadLWFData(string lwfName, Func<string, byte[]> lwfDataLoader)
		{
			Data tData;
			if (mData.TryGetValue(lwfName, out tData))
			{
				return tData;
			}
			byte[] tBytes = lwfDataLoader(lwfName);
			if (tBytes == null)
			{
				return null;
			}
			tData = new Data(tBytes);
			if (tData.Check())
			{
				mData[lwfName] = tData;
			}
			return tData;
		}

		public Mesh[] AddRenderedMesh(string lwfName, int frames)
		{
			Mesh[] tMeshes;
			if (!mMeshes.TryGetValue(lwfName, out tMeshes))
			{
				tMeshes = mMeshes[lwfName] = new Mesh[frames];
			}
			return tMeshes;
		}

		public void UnloadAll()
		{
			mData.Clear();
			mMeshes.Clear();
		}
	}
}

namespace LWF.CombinedMeshRenderer
{
	public class Factory : UnityRenderer.Factory
	{
		public Factory(Data data, GameObject gameObject, float zOffset, float zRate, int renderQueueOffset, Camera camera, string texturePrefix, string fontPrefix, Func<string, Texture2D> textureLoader, Action<Texture2D> textureUnloader)
			: base(data, gameObject, zOffset, zRate, renderQueueOffset, camera, texturePrefix, fontPrefix, textureLoader, textureUnloader)
		{
		}
	}
}

namespace LWF.DrawMeshRenderer
{
	public class Factory : UnityRenderer.Factory
	{
		public Factory(Data data, GameObject gameObject, float zOffset, float zRate, int renderQueueOffset, Camera camera, string texturePrefix, string fontPrefix, Func<string, Texture2D> textureLoader, Action<Texture2D> textureUnloader)
			: base(data, gameObject, zOffset, zRate, renderQueueOffset, camera, texturePrefix, fontPrefix, textureLoader, textureUnloader)
		{
		}
	}
}

namespace LWF
{
	/// <summary>Makes the renderer of system-font texts; the game sets its constructor once.</summary>
	public abstract class ISystemFontRenderer
	{
		public static Func<ISystemFontRenderer> constructor;

		public static void SetConstructor(Func<ISystemFontRenderer> pConstructor)
		{
			constructor = pConstructor;
		}
	}
}

namespace LWF
{
	public static class SystemFont
	{
		/// <summary>
		/// This class is empty in the stub, so it draws no text, unlike LWF's system-font renderer.
		/// </summary>
		public class Renderer : ISystemFontRenderer
		{
		}
	}

	public static class BitmapFont
	{
		/// <summary>The bitmap font's data and texture, read through the loaders set by LWFObject.SetBitmapFontLoader.</summary>
		public class ResourceCache
		{
			private static ResourceCache sInstance;
			internal static Func<string, byte[]> sDataLoader;
			internal static Func<string, Texture2D> sTextureLoader;
			internal static Action<Texture2D> sTextureUnloader;

			public byte[] data;
			public Texture2D texture;

			public static ResourceCache SharedInstance()
			{
				return sInstance ?? (sInstance = new ResourceCache());
			}

			public void LoadData(string name)
			{
				data = sDataLoader == null ? null : sDataLoader(name);
			}

			public void LoadTexture(string name)
			{
				texture = sTextureLoader == null ? null : sTextureLoader(name);
			}

			public void UnloadAll()
			{
				if (texture != null && sTextureUnloader != null)
				{
					sTextureUnloader(texture);
				}
				data = null;
				texture = null;
			}
		}
	}
}

namespace NativeTexture
{
	public class Header
	{
		public int width;
		public int height;
	}

	public class Container
	{
		public Header header = new Header();
		public Texture2D texture2D;
	}

	public static class Loader
	{
		/// <summary>Reads a native texture: its header (width, height as little-endian ints), then the pixels.</summary>
		public static bool Load(byte[] bytes, bool mipmap, out Container container)
		{
			container = new Container();
			if (bytes == null || bytes.Length < 8)
			{
				return false;
			}
			container.header.width = BitConverter.ToInt32(bytes, 0);
			container.header.height = BitConverter.ToInt32(bytes, 4);
			container.texture2D = new Texture2D(container.header.width, container.header.height, TextureFormat.ARGB32, mipmap);
			return true;
		}
	}
}
