// Stands in for the Unity engine's camera (a pinhole projection from its transform and the Screen size), colliders,
// renderers and assets (Material, Shader, Texture2D, TextAsset). Nothing is drawn.
using System;
using System.Text;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.objects.ToArray())
					if (go.activeInHierarchy) foreach (Component c in go.components) if (c is Camera cam && cam.enabled) { if (go.tag == "MainCamera") return cam; if (first == null) first = cam; }
				return first;
			}
		}

		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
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
		public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
		public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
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
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one, center;
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
	}

	public class Renderer : Component
	{
		Material shared, instance;
		public bool enabled = true;
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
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
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public TextureFormat format = TextureFormat.RGBA32;
		internal byte[] data;
		public byte[] EncodeToPNG() => data;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		// Takes the size from a PNG header; the pixels stay encoded (nothing is drawn).
		public bool LoadImage(byte[] b)
		{
			if (b == null || b.Length < 24 || b[0] != 0x89 || b[1] != 'P') return false;
			width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19]; height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
			data = b; return true;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] _bytes;
		readonly string _text;
		public TextAsset() : this("") { }
		public TextAsset(string text) { _text = text ?? ""; }
		public TextAsset(string text, string name) : this(text) { this.name = name; }
		public TextAsset(byte[] bytes, string name) { _bytes = bytes; this.name = name; }
		public string text => _text ?? DecodeText(_bytes);
		public byte[] bytes => _bytes ?? Encoding.UTF8.GetBytes(_text);
		static string DecodeText(byte[] b)
		{
			using (var r = new System.IO.StreamReader(new System.IO.MemoryStream(b), Encoding.UTF8, true)) return r.ReadToEnd();
		}
		public override string ToString() => text;
	}

}
