// Stands in for the Unity engine (UnityEngine.dll, Unity 4): the orthographic Camera and its projections, renderers,
// meshes, materials, textures (PNG in and out), GL, the immediate-mode GUI and audio. Nothing is drawn or heard.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>An orthographic camera looking down its transform's z axis. Camera.main is the enabled camera on the
    /// active object named "Main Camera" (the name Unity gives the main camera of a new scene).</summary>
    public sealed class Camera : Behaviour
    {
        float mOrthographicSize = 5f;
        float mNearClipPlane = 0.3f;
        Rect mRect = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            get
            {
                foreach (GameObject tObject in PlayerLoop.sObjects)
                {
                    // Unity picks the main camera by the MainCamera tag, while here only the
                    // object's name counts, so a camera on an object with another name is never
                    // main.
                    if (tObject.name != "Main Camera" || !tObject.activeInHierarchy) continue;
                    Camera tCamera = tObject.GetComponent<Camera>();
                    if (!ReferenceEquals(tCamera, null) && tCamera.enabled) return tCamera;
                }
                return null;
            }
        }

        public float orthographicSize { get { return mOrthographicSize; } set { mOrthographicSize = value; } }
        /// <summary>Set by the scene (the map camera sits at z 0 and looks along +z, so its near plane is behind it).</summary>
        public float nearClipPlane { get { return mNearClipPlane; } set { mNearClipPlane = value; } }
        public Rect rect { get { return mRect; } }
        public int pixelWidth { get { return (int)(Screen.width * mRect.width); } }
        public int pixelHeight { get { return (int)(Screen.height * mRect.height); } }

        float HalfWidth { get { return mOrthographicSize * pixelWidth / Math.Max(1, pixelHeight); } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 tLocal = Quaternion.Rotate(Quaternion.Inverse(transform.rotation), position - transform.position);
            return new Vector3(tLocal.x / (2f * HalfWidth) + 0.5f, tLocal.y / (2f * mOrthographicSize) + 0.5f, tLocal.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 tLocal = new Vector3((position.x - 0.5f) * 2f * HalfWidth, (position.y - 0.5f) * 2f * mOrthographicSize, position.z);
            return transform.position + Quaternion.Rotate(transform.rotation, tLocal);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth + mRect.x * Screen.width, v.y * pixelHeight + mRect.y * Screen.height, v.z);
        }

        /// <summary>From the screen point on the near plane along the camera's forward axis.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 tViewport = new Vector3((position.x - mRect.x * Screen.width) / pixelWidth, (position.y - mRect.y * Screen.height) / pixelHeight, mNearClipPlane);
            return new Ray(ViewportToWorldPoint(tViewport), Quaternion.Rotate(transform.rotation, new Vector3(0f, 0f, 1f)));
        }

        internal bool Sees(Vector3 pPosition)
        {
            Vector3 v = WorldToViewportPoint(pPosition);
            return v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
        }
    }

    public class Renderer : Component
    {
        internal bool mVisible;

        public bool enabled { get; set; } = true;
        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public Material sharedMaterial { get; set; }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public Vector2[] uv { get; set; }
        public int[] triangles { get; set; }

        /// <summary>Nothing reads the bounds here: nothing is drawn or culled by mesh.</summary>
        public void RecalculateBounds() { }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// A new shader of any name comes back here, while Unity's Shader.Find returns null when no
        /// shader has that name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        /// <summary>
        /// The shader argument is dropped here and the colour starts white, while a Unity material
        /// keeps the shader as its own.
        /// </summary>
        public Material(Shader shader) { color = Color.white; }

        public Color color { get; set; }
        public Texture mainTexture { get; set; }
    }

    public class Texture : Object
    {
        internal int mWidth;
        internal int mHeight;

        public int width { get { return mWidth; } }
        public int height { get { return mHeight; } }
    }

    public sealed class RenderTexture : Texture
    {
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        ARGB32 = 5,
    }

    /// <summary>Holds its size and format; its pixels are what ReadPixels read from a screen where nothing is drawn.</summary>
    public sealed class Texture2D : Texture
    {
        TextureFormat mFormat;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            mWidth = width;
            mHeight = height;
            mFormat = format;
        }

        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        /// <summary>Takes the size of a PNG or JPEG; false (texture unchanged) for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null) return false;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                mWidth = BigEndian(data, 16);
                mHeight = BigEndian(data, 20);
                mFormat = TextureFormat.ARGB32;
                return true;
            }
            if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length;)
                {
                    if (data[i] != 0xFF) return false;
                    byte tMarker = data[i + 1];
                    int tLength = data[i + 2] << 8 | data[i + 3];
                    if (tMarker >= 0xC0 && tMarker <= 0xCF && tMarker != 0xC4 && tMarker != 0xC8 && tMarker != 0xCC)
                    {
                        mHeight = data[i + 5] << 8 | data[i + 6];
                        mWidth = data[i + 7] << 8 | data[i + 8];
                        mFormat = TextureFormat.RGB24;
                        return true;
                    }
                    i += 2 + tLength;
                }
            }
            return false;
        }

        /// <summary>A PNG of the texture's size and format (blank pixels).</summary>
        public byte[] EncodeToPNG()
        {
            int tChannels = mFormat == TextureFormat.RGB24 ? 3 : 4;
            MemoryStream tRaw = new MemoryStream();
            byte[] tRow = new byte[1 + mWidth * tChannels];
            for (int y = 0; y < mHeight; y++) tRaw.Write(tRow, 0, tRow.Length);
            byte[] tPixels = tRaw.ToArray();

            MemoryStream tZlib = new MemoryStream();
            tZlib.WriteByte(0x78);
            tZlib.WriteByte(0x9C);
            using (DeflateStream tDeflate = new DeflateStream(tZlib, CompressionMode.Compress, true)) tDeflate.Write(tPixels, 0, tPixels.Length);
            uint a = 1, b = 0;
            foreach (byte tByte in tPixels) { a = (a + tByte) % 65521; b = (b + a) % 65521; }
            WriteBigEndian(tZlib, b << 16 | a);

            MemoryStream tPng = new MemoryStream();
            tPng.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
            MemoryStream tHeader = new MemoryStream();
            WriteBigEndian(tHeader, (uint)mWidth);
            WriteBigEndian(tHeader, (uint)mHeight);
            tHeader.Write(new byte[] { 8, (byte)(tChannels == 3 ? 2 : 6), 0, 0, 0 }, 0, 5);
            WriteChunk(tPng, "IHDR", tHeader.ToArray());
            WriteChunk(tPng, "IDAT", tZlib.ToArray());
            WriteChunk(tPng, "IEND", new byte[0]);
            return tPng.ToArray();
        }

        static int BigEndian(byte[] pData, int pAt)
        {
            return pData[pAt] << 24 | pData[pAt + 1] << 16 | pData[pAt + 2] << 8 | pData[pAt + 3];
        }

        static void WriteBigEndian(Stream pStream, uint pValue)
        {
            pStream.Write(new[] { (byte)(pValue >> 24), (byte)(pValue >> 16), (byte)(pValue >> 8), (byte)pValue }, 0, 4);
        }

        static void WriteChunk(Stream pStream, string pType, byte[] pData)
        {
            byte[] tChunk = new byte[4 + pData.Length];
            Encoding.ASCII.GetBytes(pType, 0, 4, tChunk, 0);
            Buffer.BlockCopy(pData, 0, tChunk, 4, pData.Length);
            WriteBigEndian(pStream, (uint)pData.Length);
            pStream.Write(tChunk, 0, tChunk.Length);
            uint tCrc = 0xFFFFFFFF;
            foreach (byte tByte in tChunk)
            {
                tCrc ^= tByte;
                for (int k = 0; k < 8; k++) tCrc = (tCrc & 1) != 0 ? 0xEDB88320 ^ (tCrc >> 1) : tCrc >> 1;
            }
            WriteBigEndian(pStream, ~tCrc);
        }
    }

    public sealed class GL
    {
        /// <summary>Nothing is drawn here, so there is nothing to clear.</summary>
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        MiddleCenter = 4,
    }

    public sealed class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { normal = new GUIStyleState(); }

        public GUIStyleState normal { get; private set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool stretchHeight { get; set; }
    }

    public sealed class GUISkin : Object
    {
    }

    /// <summary>Immediate-mode GUI: nothing is drawn; a Button reports a left click released inside its rectangle
    /// (GUI coordinates: y down from the top of the screen).</summary>
    public class GUI
    {
        public static GUISkin skin { get; set; }

        public static void Box(Rect position, string text, GUIStyle style) { }
        public static void Label(Rect position, string text, GUIStyle style) { }

        public static bool Button(Rect position, string text)
        {
            // Any release inside the rectangle counts here, even when the press began elsewhere,
            // while Unity's Button fires only when the press also began on it.
            if (!Input.MouseReleased) return false;
            Vector3 tMouse = Input.mousePosition;
            float tX = tMouse.x, tY = Screen.height - tMouse.y;
            return tX >= position.x && tX < position.x + position.width && tY >= position.y && tY < position.y + position.height;
        }
    }

    public sealed class AudioClip : Object
    {
        internal float mLength;

        public float length { get { return mLength; } }

        /// <summary>The length in seconds of a WAV file (0 for other formats, which are not decoded here).</summary>
        internal static float LengthOf(byte[] pData)
        {
            if (pData.Length < 44 || Encoding.ASCII.GetString(pData, 0, 4) != "RIFF" || Encoding.ASCII.GetString(pData, 8, 4) != "WAVE") return 0f;
            int tByteRate = 0;
            for (int i = 12; i + 8 <= pData.Length;)
            {
                string tId = Encoding.ASCII.GetString(pData, i, 4);
                int tSize = BitConverter.ToInt32(pData, i + 4);
                if (tId == "fmt " && i + 20 <= pData.Length) tByteRate = BitConverter.ToInt32(pData, i + 16);
                if (tId == "data") return tByteRate > 0 ? (float)tSize / tByteRate : 0f;
                i += 8 + tSize + (tSize & 1);
            }
            return 0f;
        }
    }

    /// <summary>Plays silently: isPlaying holds from Play until the clip's length has passed in game time
    /// (or until Stop, for a looping source).</summary>
    public sealed class AudioSource : Behaviour
    {
        bool mPlaying;
        float mStartTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;

        public bool isPlaying
        {
            get
            {
                if (mPlaying && !loop && (clip == null || Time.time - mStartTime >= clip.length)) mPlaying = false;
                return mPlaying;
            }
        }

        public void Play()
        {
            mPlaying = clip != null;
            mStartTime = Time.time;
        }

        public void Stop() { mPlaying = false; }
    }
}
