// Stand-in for Util.GZIP, the game's small gzip helper: hands on to System.IO.Compression.
using System.IO;
using System.IO.Compression;

namespace Util
{
	public static class GZIP
	{
		/** Unzips gzip data (it starts with 1f 8b); other data is handed back as it is. */
		public static byte[] Decompress(byte[] data)
		{
			if (data == null || data.Length < 2 || data[0] != 0x1f || data[1] != 0x8b) {
				return data;
			}
			using (GZipStream tInput = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
			using (MemoryStream tOutput = new MemoryStream()) {
				tInput.CopyTo(tOutput);
				return tOutput.ToArray();
			}
		}
	}
}
