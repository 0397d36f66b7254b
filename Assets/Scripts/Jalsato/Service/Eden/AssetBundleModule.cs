/*
 * Reads and writes the asset bundle master text file and a backup beside it. The backup path is
 * the same path with "AssetBundle.txt" replaced by "AssetBundle.bak". The load methods return a
 * new instance holding the file text, which ToJson parses. Save either refreshes the backup from
 * the downloaded file or overwrites the downloaded file with new text.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden {
	public class AssetBundleModule : Module {

		private class Const {
			public class Path {
				public static string download {
					get { return FileUtility.GetTrueFilePath(AssetBundleMasterLoader.FILE_PATH); }
				}
				public static string copy {
					get { 
						var path = FileUtility.GetTrueFilePath(AssetBundleMasterLoader.FILE_PATH);
						return path.Replace("AssetBundle.txt", "AssetBundle.bak");
					}
				}
			}
			public class Json {
				public const string RESPONSE = "response";
			}
		}

		public AssetBundleModule (string readData) {
			this.readData = readData;
		}

		public bool isFirstDownload { get; set; }
		public string readData { get; private set; }

		/// <summary>
		/// Prefers the backup. When no backup exists, it marks a first download and reads the
		/// downloaded file instead. The flag is set on this instance, while the text is held by the
		/// returned one.
		/// </summary>
		public AssetBundleModule LoadFromCopy () {
			if (!File.Exists (Const.Path.copy)) {
				isFirstDownload = true;
				return Load (Const.Path.download);
			}
			isFirstDownload = false;
			return Load (Const.Path.copy);
		}

		public AssetBundleModule Load (string path) {
			using (StreamReader reader = new StreamReader (path, Encoding.GetEncoding ("UTF-8"))) {
				return new AssetBundleModule (reader.ReadToEnd ());
			}
		}

		public JsonData ToJson () {
			// Returns null for null or empty text instead of parsing it.
			if (string.IsNullOrEmpty (readData)) {
				return null;
			}
			return JsonMapper.ToObject (readData);
		}

		public void Save (string data, bool isBackUp) {
			// File.Copy without overwrite throws if the target exists, so an old backup is deleted
			// first. In this branch the data argument is not used.
			if (isBackUp) {
				if (File.Exists (Const.Path.copy)) {
					File.Delete (Const.Path.copy);
				}
				File.Copy (Const.Path.download, Const.Path.copy);
			} else {
				FileUtility.WriteText (AssetBundleMasterLoader.FILE_PATH, data);
			}
		}
	}
}
