// Plain stand-in of the Unity engine: rendering (textures with real pixels and PNG, materials, renderers, cameras).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's rendering types in memory. Textures keep a real pixel array that can be
	/// set, read back and saved to or loaded from PNG. Materials keep their properties in a
	/// dictionary. Renderers copy their shared materials the first time material is read. Cameras
	/// project points with plain pinhole or orthographic maths against the Screen size.
	/// </summary>
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, PVRTC_RGB2 = 30, PVRTC_RGBA2, PVRTC_RGB4, PVRTC_RGBA4, ETC_RGB4, ATC_RGB4, ATC_RGBA8, BGRA32, ATF_RGB_DXT1, ATF_RGBA_JPG, ATF_RGB_JPG }

	public class Texture : Object
	{
		internal int w, h;
		public virtual int width { get { return w; } set { w = value; } }
		public virtual int height { get { return h; } set { h = value; } }
		public float mipMapBias { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = width; h = height; this.format = format;
			pixels = new Color[Math.Max(0, width * height)];
		}
		public Color GetPixel(int x, int y) { x = Mathf.Clamp(x, 0, w - 1); y = Mathf.Clamp(y, 0, h - 1); return w * h == 0 ? new Color() : pixels[y * w + x]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
		public Color GetPixelBilinear(float u, float v)
		{
			if (w * h == 0) return new Color();
			float x = u * w - 0.5f, y = v * h - 0.5f;
			int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
			float fx = x - x0, fy = y - y0;
			Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx), b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
			return Color.Lerp(a, b, fy);
		}
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		/// <summary>
		/// The mip level is ignored and the full-size pixels come back, unlike Unity, which returns
		/// that mip level's smaller array.
		/// </summary>
		public Color[] GetPixels(int miplevel) { return GetPixels(); }
		public Color[] GetPixels(int x, int y, int bw, int bh)
		{
			Color[] r = new Color[bw * bh];
			for (int j = 0; j < bh; j++) for (int i = 0; i < bw; i++) r[j * bw + i] = GetPixel(x + i, y + j);
			return r;
		}
		public void SetPixels(Color[] colors) { if (colors.Length >= pixels.Length) Array.Copy(colors, pixels, pixels.Length); }
		public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }
		public void SetPixels(int x, int y, int bw, int bh, Color[] colors)
		{
			for (int j = 0; j < bh; j++) for (int i = 0; i < bw; i++) SetPixel(x + i, y + j, colors[j * bw + i]);
		}
		public Color32[] GetPixels32() { return Array.ConvertAll(pixels, c => (Color32)c); }
		/// <summary>
		/// These have empty bodies because pixels already live in the array, whereas Unity uploads
		/// them to the GPU here.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int width, int height) { w = width; h = height; pixels = new Color[width * height]; return true; }

		// PNG, rows bottom-up like Unity's texture coordinates.
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = h - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < w; x++)
				{
					Color32 c = pixels[y * w + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			BE(ihdr, 0, (uint)w); BE(ihdr, 4, (uint)h); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// Decodes 8-bit PNG (grey, RGB, RGBA, grey+alpha, not interlaced); for other images only the size is read.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 137 && data[1] == 80)
			{
				int pw = (int)RBE(data, 16), ph = (int)RBE(data, 20);
				int depth = data[24], type = data[25], interlace = data[28];
				Resize(pw, ph);
				int ch = type == 6 ? 4 : type == 2 ? 3 : type == 4 ? 2 : type == 0 ? 1 : 0;
				if (depth != 8 || ch == 0 || interlace != 0) return true;
				MemoryStream idat = new MemoryStream();
				for (int p = 8; p + 8 <= data.Length;)
				{
					int len = (int)RBE(data, p);
					string t = Encoding.ASCII.GetString(data, p + 4, 4);
					if (t == "IDAT") idat.Write(data, p + 8, len);
					p += 12 + len;
				}
				idat.Position = 0;
				MemoryStream rawOut = new MemoryStream();
				using (ZLibStream zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(rawOut);
				byte[] raw = rawOut.ToArray();
				int stride = pw * ch;
				byte[] prev = new byte[stride], cur = new byte[stride];
				for (int y = 0; y < ph; y++)
				{
					int f = raw[y * (stride + 1)];
					Array.Copy(raw, y * (stride + 1) + 1, cur, 0, stride);
					for (int i = 0; i < stride; i++)
					{
						int a = i >= ch ? cur[i - ch] : 0, b = prev[i], c = i >= ch ? prev[i - ch] : 0;
						int pred = f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? Paeth(a, b, c) : 0;
						cur[i] = (byte)(cur[i] + pred);
					}
					for (int x = 0; x < pw; x++)
					{
						int o = x * ch;
						byte r = cur[o], g = ch >= 3 ? cur[o + 1] : r, bl = ch >= 3 ? cur[o + 2] : r;
						byte al = ch == 4 ? cur[o + 3] : ch == 2 ? cur[o + 1] : (byte)255;
						pixels[(ph - 1 - y) * pw + x] = new Color32(r, g, bl, al);
					}
					byte[] tmp = prev; prev = cur; cur = tmp;
				}
				return true;
			}
			if (data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int p = 2; p + 9 < data.Length;)
				{
					if (data[p] != 0xFF) { p++; continue; }
					int marker = data[p + 1];
					int len = (data[p + 2] << 8) | data[p + 3];
					if (marker >= 0xC0 && marker <= 0xC3) { Resize((data[p + 7] << 8) | data[p + 8], (data[p + 5] << 8) | data[p + 6]); return true; }
					p += 2 + len;
				}
			}
			return false;
		}
		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}
		static uint RBE(byte[] d, int o) { return (uint)(d[o] << 24 | d[o + 1] << 16 | d[o + 2] << 8 | d[o + 3]); }
		static void BE(byte[] d, int o, uint v) { d[o] = (byte)(v >> 24); d[o + 1] = (byte)(v >> 16); d[o + 2] = (byte)(v >> 8); d[o + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BE(head, 0, (uint)data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			byte[] crcIn = new byte[4 + data.Length];
			Array.Copy(head, 4, crcIn, 0, 4);
			Array.Copy(data, 0, crcIn, 4, data.Length);
			byte[] crc = new byte[4];
			BE(crc, 0, Crc(crcIn));
			s.Write(crc, 0, 4);
		}
		static uint Crc(byte[] d)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte b in d)
			{
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			return c ^ 0xFFFFFFFF;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { w = width; h = height; }
	}

	public sealed class Shader : Object
	{
		/// <summary>
		/// This always returns a new shader, even for an unknown name, unlike Unity, which returns
		/// null when no shader matches.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader { get; set; }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; props = new Dictionary<string, object>(source.props); name = source.name; }
		/// <summary>
		/// The shader text is ignored and shader stays null, unlike Unity, which builds the
		/// material from that source.
		/// </summary>
		public Material(string contents) { }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		/// <summary>
		/// _Color and _MainTex always count as present, whatever the shader, while in Unity the
		/// answer depends on the shader's declared properties.
		/// </summary>
		public bool HasProperty(string propertyName) { return props.ContainsKey(propertyName) || propertyName == "_Color" || propertyName == "_MainTex"; }
		public void SetColor(string propertyName, Color c) { props[propertyName] = c; }
		public Color GetColor(string propertyName) { object v; return props.TryGetValue(propertyName, out v) && v is Color ? (Color)v : Color.white; }
		public void SetTexture(string propertyName, Texture t) { props[propertyName] = t; }
		public Texture GetTexture(string propertyName) { object v; return props.TryGetValue(propertyName, out v) ? v as Texture : null; }
		public void SetFloat(string propertyName, float f) { props[propertyName] = f; }
	}

	public class Renderer : Component
	{
		Material[] mats = new Material[] { new Material((Shader)null) };
		bool shared = true;
		public bool enabled { get; set; } = true;
		/// <summary>
		/// This only checks enabled and active, unlike Unity, where it is true only when some
		/// camera actually sees the renderer.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		/// <summary>
		/// This is a zero-size box at the transform's position, not the world-space box around the
		/// mesh that Unity gives.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { mats = new[] { value }; shared = true; } }
		public Material[] sharedMaterials { get { return mats; } set { mats = value; shared = true; } }
		// Like Unity, reading material makes the renderer's own copy of its shared materials.
		public Material material
		{
			get { Own(); return mats.Length > 0 ? mats[0] : null; }
			set { mats = new[] { value }; shared = false; }
		}
		public Material[] materials { get { Own(); return mats; } set { mats = value; shared = false; } }
		void Own()
		{
			if (!shared) return;
			mats = Array.ConvertAll(mats, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
			shared = false;
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; } = new Transform[0];
		public bool updateWhenOffscreen { get; set; }
		public Mesh sharedMesh { get; set; }
	}
	public class ParticleRenderer : Renderer { }
	public class TrailRenderer : Renderer
	{
		public float time { get; set; }
		public float startWidth { get; set; }
		public float endWidth { get; set; }
		public bool autodestruct { get; set; }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		public int subMeshCount { get; set; } = 1;
		public Bounds bounds { get; set; }
		/// <summary>
		/// The submesh index is ignored and the whole triangle list is returned, unlike Unity,
		/// which returns only that submesh's triangles.
		/// </summary>
		public int[] GetTriangles(int submesh) { return triangles; }
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
	}
	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float near { get { return nearClipPlane; } set { nearClipPlane = value; } }
		public float far { get { return farClipPlane; } set { farClipPlane = value; } }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public float[] layerCullDistances { get; set; } = new float[32];

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Scene.Objects())
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		// Pinhole or orthographic projection through the camera's transform.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			float hh = orthographic ? orthographicSize : l.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (hh == 0) return new Vector3(Screen.width / 2f, Screen.height / 2f, l.z);
			return new Vector3(Screen.width / 2f + l.x / (hh * aspect) * Screen.width / 2f, Screen.height / 2f + l.y / hh * Screen.height / 2f, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			float nx = (s.x - Screen.width / 2f) / (Screen.width / 2f), ny = (s.y - Screen.height / 2f) / (Screen.height / 2f);
			float hh = orthographic ? orthographicSize : s.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return transform.TransformPoint(new Vector3(nx * hh * aspect, ny * hh, s.z));
		}
		/// <summary>
		/// In perspective the ray starts at the camera position, while Unity starts it on the near
		/// clip plane.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 s)
		{
			if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward);
			Vector3 p = ScreenToWorldPoint(new Vector3(s.x, s.y, 1f));
			return new Ray(transform.position, p - transform.position);
		}
	}


	public sealed class Font : Object
	{
		public Material material { get; set; } = new Material((Shader)null);
	}
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; }
		public float characterSize { get; set; } = 1f;
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
		public Color color { get; set; } = Color.white;
		public float lineSpacing { get; set; } = 1f;
	}
	public sealed class GUIText : Behaviour
	{
		public string text { get; set; } = "";
		public Material material { get; set; } = new Material((Shader)null);
		public Vector2 pixelOffset { get; set; }
		public Font font { get; set; }
		public int fontSize { get; set; }
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
		public Color color { get; set; } = Color.white;
	}
}
