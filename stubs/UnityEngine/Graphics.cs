// Stand-in for Unity 4's rendering types (UnityEngine): Shader, Material, Texture, Texture2D
// (EncodeToPNG gives a real blank PNG of the texture's size), RenderTexture, Graphics, GUILayout
// and RenderSettings. They hold values; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

		/// <summary>
		/// Always true here, where Unity reports whether the shader can run on the current graphics
		/// hardware.
		/// </summary>
		public bool isSupported
		{
			get { return true; }
		}

		/// <summary>
		/// Any name gives a shader: an unknown name creates and caches a new one, where Unity
		/// returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!s_shaders.TryGetValue(name, out s) || !Alive(s))
			{
				s = new Shader { name = name };
				s_shaders[name] = s;
			}
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		int m_passCount = 1;

		public Shader shader;

		// From shader source: the shader's name is the first quoted string, one pass per "Pass".
		public Material(string contents)
		{
			Match m = Regex.Match(contents ?? "", "\"([^\"]*)\"");
			shader = new Shader { name = m.Success ? m.Groups[1].Value : "" };
			m_passCount = Math.Max(1, Regex.Matches(contents ?? "", @"\bPass\s*\{").Count);
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public int passCount
		{
			get { return m_passCount; }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string propertyName, Color color)
		{
			m_colors[propertyName] = color;
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return m_colors.TryGetValue(propertyName, out c) ? c : new Color(1, 1, 1, 1);
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			m_textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_textures.TryGetValue(propertyName, out t) ? t : null;
		}

		/// <summary>
		/// Prepares nothing for drawing and only checks that pass is below the counted passes,
		/// where Unity also activates that pass for rendering.
		/// </summary>
		public bool SetPass(int pass)
		{
			return pass >= 0 && pass < m_passCount;
		}
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
		public FilterMode filterMode { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			filterMode = FilterMode.Bilinear;
		}

		// Reads the screen into the texture; the stand-in keeps no pixels, so nothing changes.
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		// Uploads changed pixels; nothing to do in the stand-in.
		public void Apply()
		{
		}

		// A valid PNG of the texture's size, every pixel opaque white (the stand-in keeps no pixels).
		public byte[] EncodeToPNG()
		{
			int w = Math.Max(1, width), h = Math.Max(1, height);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, w);
			BigEndian(header, 4, h);
			header[8] = 8;		// bit depth
			header[9] = 6;		// RGBA
			Chunk(png, "IHDR", header);
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + w * 4];
				for (int i = 1; i < row.Length; i++)
				{
					row[i] = 255;
				}
				for (int y = 0; y < h; y++)
				{
					z.Write(row, 0, row.Length);
				}
			}
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++)
			{
				head[4 + i] = (byte)type[i];
			}
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			byte[] tail = new byte[4];
			BigEndian(tail, 0, (int)~crc);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			s.Write(tail, 0, 4);
		}
	}

	public sealed class RenderTexture : Texture
	{
		/// <summary>
		/// The depth argument is ignored, where Unity uses it for the bits of the depth buffer.
		/// </summary>
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Always a new texture, where Unity reuses a released temporary of matching size from its
		/// pool.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height)
		{
			return new RenderTexture(width, height, 0);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (Alive(temp))
			{
				temp.m_destroyed = true;
			}
		}
	}

	// Blits are callable and draw nothing.
	public sealed class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}

		public static void BlitMultiTap(Texture source, RenderTexture dest, Material mat, params Vector2[] offsets)
		{
		}
	}

	public sealed class GUILayoutOption
	{
		internal readonly string m_kind;
		internal readonly float m_value;

		internal GUILayoutOption(string kind, float value)
		{
			m_kind = kind;
			m_value = value;
		}
	}

	// Nothing is drawn; a button answers true in the frame a press (Engine.PressMouse) lands on its text.
	public sealed class GUILayout
	{
		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption("width", width);
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption("height", height);
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return Input.GetMouseButtonUp(0) && text == Input.s_guiButton;
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
		}
	}

	public sealed class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static FogMode fogMode { get; set; }
		public static float fogDensity { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
		public static Color ambientLight { get; set; }
	}
}
