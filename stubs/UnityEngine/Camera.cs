// Stands in for the Unity engine's camera (a pinhole projection from its transform and the Screen size), colliders,
// renderers and assets (Material, Shader, Texture2D, TextAsset). Nothing is drawn.
using System;
using System.Text;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f;

		public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
		// half extents of the view at distance z
		Vector2 Half(float z) { float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z; return new Vector2(h * aspect, h); }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 h = Half(l.z);
			if (h.x == 0 || h.y == 0) return new Vector3(0.5f, 0.5f, l.z);
			return new Vector3(0.5f + l.x / h.x * 0.5f, 0.5f + l.y / h.y * 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector2 h = Half(v.z);
			Vector3 l = new Vector3((v.x * 2 - 1) * h.x, (v.y * 2 - 1) * h.y, v.z);
			return transform.position + transform.rotation * l;
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
		public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 a = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), b = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane + 1));
			return new Ray(a, b - a);
		}
		public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class Renderer : Component
	{
		Material shared, instance;
		public Material sharedMaterial { get => instance ?? shared; set { shared = value; instance = null; } }
		// As in the engine, reading `material` gives this renderer its own copy of the shared material.
		public Material material
		{
			get { if (instance == null) { instance = shared != null ? new Material(shared) : new Material((Shader)null); instance.name = (shared?.name ?? "Default") + " (Instance)"; } return instance; }
			set { instance = value; }
		}
	}
	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, unlike Unity's Shader.Find, which returns null
		/// when no shader of that name exists.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		readonly System.Collections.Generic.Dictionary<string, object> props = new System.Collections.Generic.Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; name = source.name; props = new System.Collections.Generic.Dictionary<string, object>(source.props); }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string prop, Color c) => props[prop] = c;
		public Color GetColor(string prop) => props.TryGetValue(prop, out object v) && v is Color c ? c : Color.white;
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		internal byte[] data;
		/// <summary>
		/// This stub gives back the bytes last taken by LoadImage, or null for a texture that never
		/// loaded any, unlike Unity, which encodes the texture's current pixels as PNG.
		/// </summary>
		public byte[] EncodeToPNG() => data;
		public Texture2D(int width, int height) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		// The pixels stay encoded (nothing is drawn).
		public bool LoadImage(byte[] b)
		{
			// Only data that opens like a PNG file loads here, while Unity's LoadImage also takes
			// JPG data.
			if (b == null || b.Length < 24 || b[0] != 0x89 || b[1] != 'P') return false;
			data = b; return true;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] _bytes;
		public TextAsset(byte[] bytes, string name) { _bytes = bytes; this.name = name; }
		public string text => DecodeText(_bytes);
		static string DecodeText(byte[] b)
		{
			using (var r = new System.IO.StreamReader(new System.IO.MemoryStream(b), Encoding.UTF8, true)) return r.ReadToEnd();
		}
		public override string ToString() => text;
	}

}
