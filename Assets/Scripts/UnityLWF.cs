/*
 * Provides static setup and teardown for the LWF runtime in Unity. It registers loaders, loads a
 * bitmap font from an archive, creates web views, releases the shared caches, and reads Mono heap
 * figures.
 */
using System;
using LWF;
using LWF.UnityRenderer;
using System.Runtime.InteropServices;
using UnityEngine;

public class UnityLWF {
	/// <summary>
	/// Native Mono garbage-collector queries for the used heap bytes and the total heap bytes.
	/// </summary>
	[DllImport("mono")] private static extern long mono_gc_get_used_size ();
	[DllImport("mono")] private static extern long mono_gc_get_heap_size ();

	public static void InitializeLWF() {
		// Registers the system-font renderer constructor and reads LWF data and textures from
		// Resources, logging and returning null when an asset is missing.
		ISystemFontRenderer.SetConstructor(() => {
			return new SystemFont.Renderer();
		});
    LWFObject.SetLoader(name => {
      var textAsset = Resources.Load(name) as TextAsset;
      if (textAsset == null) {
        Debug.LogError(string.Format("[LWFObject] Data Resources.Load ERROR: {0}", name));
        return null;
      }
      return textAsset.bytes;
    }, name => {
      var texture = Resources.Load(name) as Texture2D;
      if (texture == null) {
        Debug.LogError(string.Format("[LWFObject] Texture Resources.Load ERROR: {0}", name));
        return null;
      }
      return texture;
    }, null);
  }
	public static void InitializeBitmapFont(string path) {
		// For path "font", the archive "font.arc" must hold the entries "font.bytes" and
		// "font_texture.gl".
		path += ".arc";
		ArchiveCache.SharedInstance().Load(path, (int id, Archive arc) => {
			if (arc == null) {
				Debug.LogError("[InitBitmapFont] Load ERROR: " + path);
				return;
			}
			var data = arc.Get("font.bytes");
			if (data == null) {
				Debug.LogError("[InitBitmapFont] Load Font ERROR: " + path);
				return;
			}
			NativeTexture.Container tc;
			NativeTexture.Loader.Load(arc.Get("font_texture.gl"), false, out tc);
			// Both loaders ignore the requested name and return the single font data and texture
			// from the archive, so the two empty-name loads below fill the bitmap font cache.
			LWFObject.SetBitmapFontLoader(name => {
				return data;
			}, name => {
				return tc.texture2D;
			}, texture => {
				UnityEngine.Object.Destroy(texture);
			});
			BitmapFont.ResourceCache.SharedInstance().LoadData(string.Empty);
			BitmapFont.ResourceCache.SharedInstance().LoadTexture(string.Empty);
			// The archive is released once the font cache holds its data.
			ArchiveCache.SharedInstance().Unload(id);
		}, false);
	}
	public static WebView NewWebView(string url, bool visible = true) {
		var go = new GameObject("WebView");
		var wv = go.AddComponent<WebView>();
		wv.LoadURL(url);
		wv.SetVisibility(visible);
		return wv;
	}
	public static void Destroy() {
		// Empties the LWF and bitmap font caches and clears the archive cache.
		ResourceCache.SharedInstance().UnloadAll();
		BitmapFont.ResourceCache.SharedInstance().UnloadAll();
		ArchiveCache.SharedInstance().Clobber();
	}
	public static int GetGCUsedSize() {
		return (int)mono_gc_get_used_size();
	}
	public static int GetGCHeapSize() {
		return (int)mono_gc_get_heap_size();
	}
}
