// Stand-in for GREE's LWF runtime: LWF.Data and the LWF.Format records it holds, the file as loaded.
// The art is not shipped, so a file is a blank placeholder: it is checked for the "LWF" signature and
// gives no textures, movies or events of its own; its movie tree is made as the game looks movies up (see
// Movie.cs). The placeholder of art the player taps holds its hit box after the signature, as the art's
// "collider" program object: "collider <width> <height> <x> <y>" (pixels; x, y its top left from the origin, y down).
using System;
using System.Globalization;
using System.Text;

namespace LWF
{
	public class Data
	{
		public Format.Header header = new Format.Header();
		public Format.Texture[] textures = new Format.Texture[0];
		public Format.Movie[] movies = new Format.Movie[0];
		public Format.ProgramObject[] programObjects = new Format.ProgramObject[0];
		public Format.Event[] events = new Format.Event[0];
		public Translate[] translates = new Translate[0];
		public Matrix[] matrices = new Matrix[0];
		public string[] strings = new string[0];

		private readonly bool mValid;

		public Data(byte[] bytes)
		{
			mValid = bytes != null && bytes.Length >= 3 && Encoding.ASCII.GetString(bytes, 0, 3) == "LWF";
			string[] tCollider = mValid ? Encoding.ASCII.GetString(bytes, 3, bytes.Length - 3)
				.Split((char[])null, StringSplitOptions.RemoveEmptyEntries) : new string[0];
			if (tCollider.Length == 5 && tCollider[0] == "collider")
			{
				// matrix id 0 is no placement (translates[0] unused), as LwfProgramObjectUtility.GetMatrix reads it
				strings = new[] { "collider" };
				programObjects = new[] { new Format.ProgramObject { width = int.Parse(tCollider[1]), height = int.Parse(tCollider[2]), matrixId = 1 } };
				translates = new[] { new Translate(), new Translate { translateX = float.Parse(tCollider[3], CultureInfo.InvariantCulture),
					translateY = float.Parse(tCollider[4], CultureInfo.InvariantCulture) } };
			}
		}

		/// <summary>
		/// This stub compares only the three signature bytes; LWF's own Data.Check also tests the
		/// header's format version.
		/// </summary>
		public bool Check()
		{
			return mValid;
		}
	}

	public class Translate
	{
		public float translateX;
		public float translateY;
	}

	public class Matrix
	{
		public float scaleX = 1;
		public float scaleY = 1;
		public float translateX;
		public float translateY;
	}

	public class ColorTransform
	{
		public float r, g, b, a;

		public ColorTransform(float r = 1, float g = 1, float b = 1, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}
}

namespace LWF.Format
{
	public class Header
	{
		public int frameRate;
		public int width;
		public int height;
	}

	public class Texture
	{
		public string filename;
		public int width;
		public int height;
	}

	public class Movie
	{
		public int frames;
	}

	public class ProgramObject
	{
		public int stringId;
		public int width;
		public int height;
		public int matrixId;
	}

	public class Event
	{
		public int stringId;
	}
}
