using System.Collections.Generic;
using System.IO;

/// <summary>
/// An asset archive (.arc): named entries (the .lwf, its .gl textures, fonts).
/// File layout: the entry count (int32), then for each entry its name (string), its length (int32) and its bytes.
/// </summary>
public class Archive
{
	private Dictionary<string, byte[]> mEntries = new Dictionary<string, byte[]>();

	/// <summary>Reads the archive at that path; null if there is none or it cannot be read.</summary>
	public static Archive Open(string pFilePath)
	{
		if (!File.Exists(pFilePath))
		{
			return null;
		}
		try
		{
			using (BinaryReader tReader = new BinaryReader(File.OpenRead(pFilePath)))
			{
				Archive tArchive = new Archive();
				// A truncated file raises EndOfStreamException, which is an IOException, so Open
				// returns null.
				int tCount = tReader.ReadInt32();
				for (int i = 0; i < tCount; i++)
				{
					string tName = tReader.ReadString();
					// If a name appears twice, the later entry's bytes replace the earlier ones.
					tArchive.mEntries[tName] = tReader.ReadBytes(tReader.ReadInt32());
				}
				return tArchive;
			}
		}
		catch (IOException)
		{
			return null;
		}
	}

	/// <summary>The bytes of the entry, null if the archive has no such entry.</summary>
	public byte[] Get(string pEntryName)
	{
		byte[] tBytes;
		return mEntries.TryGetValue(pEntryName, out tBytes) ? tBytes : null;
	}
}
