using System.IO;
using UnityEngine;

/// <summary>
/// Where the archives are installed: under the persistent data path, in the language's folder when the archive has one there.
/// </summary>
public class ArchiveLoader
{
	private static ArchiveLoader sInstance;

	public string language { get; set; }

	public static ArchiveLoader SharedInstance()
	{
		if (sInstance == null)
		{
			sInstance = new ArchiveLoader();
		}
		return sInstance;
	}

	public string GetFullPath(string pPath)
	{
		// Search order: assets/language/path, then language/path, then path under the root. A file
		// at the path or at path + ".arc" counts as a hit.
		string tRoot = Application.persistentDataPath;
		if (!string.IsNullOrEmpty(language))
		{
			// the game's downloaded assets (AssetDownloadEngine's destination)
			string tDownloaded = Path.Combine(Path.Combine(Path.Combine(tRoot, "assets"), language), pPath);
			if (File.Exists(tDownloaded) || File.Exists(tDownloaded + ".arc"))
			{
				return tDownloaded;
			}
			string tLocalized = Path.Combine(Path.Combine(tRoot, language), pPath);
			if (File.Exists(tLocalized) || File.Exists(tLocalized + ".arc"))
			{
				return tLocalized;
			}
		}
		// Also used when no language is set. The returned path may not exist.
		return Path.Combine(tRoot, pPath);
	}
}
