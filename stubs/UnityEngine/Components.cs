// Stand-in for the Unity engine (UnityEngine.dll), written from the game's calls; no engine source.
// This file: renderers, 2D physics, cameras, sound, textures and immediate-mode GUI. Nothing is
// drawn or played: sounds go to Engine's log, and GUI records what it was asked to draw.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine {

public class Material {
	public Color color = Color.white;
}

public class Renderer : Component {
	Material own;
	/// <summary>Each renderer has its own material.</summary>
	public Material material { get { return own ?? (own = new Material()); } set { own = value; } }
}

public class SpriteRenderer : Renderer {
	public Sprite sprite;
	public Bounds bounds { get { return new Bounds(transform.position, sprite == null ? Vector2.zero : sprite.size); } }
}

/// <summary>A blank sprite of a size in world units.</summary>
public class Sprite : Object {
	public Vector2 size;
	public Sprite(string name, float width, float height) { this.name = name; size = new Vector2(width, height); }
}

public class Animator : Behaviour {
	/// <summary>No animation runs here.</summary>
	public void SetBool(string name, bool value) { }
}

public class AudioClip : Object {
	public AudioClip(string name) { this.name = name; }
}

public class AudioSource : Behaviour {
	public float volume = 1, pitch = 1;
	public AudioClip clip;
	public void Play() { Engine.Log("music: " + (clip == null ? name : clip.name)); }
	public void Pause() { Engine.Log("music paused: " + (clip == null ? name : clip.name)); }
	public void PlayOneShot(AudioClip clip, float volumeScale = 1) { Engine.Log("sound: " + (clip == null ? "none" : clip.name)); }
}

public class Font : Object {
}

public class Texture2D : Object {
	public int width, height;
	readonly TextureFormat format;
	public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
	public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; this.format = format; }
	/// <summary>The stand-in screen is blank, so the pixels stay blank.</summary>
	public void ReadPixels(Rect source, int destX, int destY) { }
	/// <summary>
	/// Does nothing here; Unity's Apply uploads the set pixels to the graphics card.
	/// </summary>
	public void Apply() { }
	/// <summary>
	/// Always encodes a blank image of the texture's size, whatever was set, unlike Unity, which
	/// encodes the texture's own pixels.
	/// </summary>
	public byte[] EncodeToPNG() {
		int bytes = format == TextureFormat.RGB24 ? 3 : 4;
		MemoryStream packed = new MemoryStream();
		using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Fastest, true)) z.Write(new byte[(width * bytes + 1) * height]);
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		byte[] header = new byte[13];
		BigEndian(header, 0, (uint)width);
		BigEndian(header, 4, (uint)height);
		header[8] = 8;
		header[9] = (byte)(bytes == 3 ? 2 : 6);
		Chunk(png, "IHDR", header);
		Chunk(png, "IDAT", packed.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}
	static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
	static void Chunk(Stream s, string type, byte[] data) {
		byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
		byte[] number = new byte[4];
		BigEndian(number, 0, (uint)data.Length);
		s.Write(number);
		s.Write(body);
		uint crc = 0xFFFFFFFF;
		foreach (byte x in body) {
			crc ^= x;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
		}
		BigEndian(number, 0, ~crc);
		s.Write(number);
	}
}

public class WWWForm {
	/// <summary>Field name to a string or a byte[].</summary>
	public readonly Dictionary<string, object> fields = new Dictionary<string, object>();
	/// <summary>
	/// A repeated field name replaces the earlier value here, where Unity's form keeps both.
	/// </summary>
	public void AddField(string fieldName, string value) { fields[fieldName] = value; }
	/// <summary>
	/// fileName and mimeType are ignored, unlike Unity, which sends them with the data.
	/// </summary>
	public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) { fields[fieldName] = contents; }
}

public class Rigidbody2D : Component {
	public Vector2 velocity;
	public float gravityScale = 1;
}

public abstract class Collider2D : Behaviour {
	public bool isTrigger;
	internal abstract Vector2 half { get; }
	internal abstract bool Covers(Vector2 p);
}

public class BoxCollider2D : Collider2D {
	public Vector2 size = new Vector2(1, 1);
	internal override Vector2 half { get { return size * 0.5f; } }
	internal override bool Covers(Vector2 p) {
		Vector2 d = p - (Vector2)transform.position;
		return Math.Abs(d.x) <= size.x / 2 && Math.Abs(d.y) <= size.y / 2;
	}
}

public class CircleCollider2D : Collider2D {
	public float radius = 0.5f;
	internal override Vector2 half { get { return new Vector2(radius, radius); } }
	internal override bool Covers(Vector2 p) {
		Vector2 d = p - (Vector2)transform.position;
		return d.x * d.x + d.y * d.y <= radius * radius;
	}
}

public struct RaycastHit2D {
	public Collider2D collider { get; internal set; }
	public Transform transform { get { return collider == null ? null : collider.transform; } }
	public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
}

/// <summary>Casts are point tests at the origin (a zero direction, or a camera ray's +z seen in
/// 2D): nearest the camera first, then in the order made. Bodies fall and fly; no collision response.</summary>
public static class Physics2D {
	public const int DefaultRaycastLayers = ~(1 << 2);
	/// <summary>
	/// A float constant here; Unity's Physics2D.gravity is a settable Vector2, (0, -9.81) by
	/// default.
	/// </summary>
	public const float gravity = -9.81f;

	public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
		return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
	}
	/// <summary>
	/// distance is ignored, unlike Unity, where it limits how far the ray reaches.
	/// </summary>
	public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
		return Engine.ActiveColliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Covers(origin))
			.OrderBy(c => c.transform.position.z).Select(c => new RaycastHit2D { collider = c }).ToArray();
	}
	public static RaycastHit2D GetRayIntersection(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
		return Raycast(ray.origin, Vector2.zero, distance, layerMask);
	}

	/// <summary>Moves every active body, then sends OnTriggerEnter2D to both sides of each new overlap
	/// of a trigger with another collider, one of the two with a body.</summary>
	internal static void Simulate(float dt) {
		foreach (GameObject g in Engine.objects.Where(o => o.activeInHierarchy).ToList()) {
			Rigidbody2D b = g.rigidbody2D;
			if (b == null) continue;
			b.velocity = b.velocity + new Vector2(0, gravity * b.gravityScale * dt);
			g.transform.position = g.transform.position + (Vector3)(b.velocity * dt);
		}
		List<Collider2D> all = Engine.ActiveColliders().ToList();
		HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
		for (int i = 0; i < all.Count; i++)
			for (int j = i + 1; j < all.Count; j++) {
				Collider2D a = all[i], b = all[j];
				if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || (a.rigidbody2D == null && b.rigidbody2D == null) || !Overlap(a, b)) continue;
				now.Add((a, b));
				if (Engine.touching.Contains((a, b))) continue;
				foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(m, "OnTriggerEnter2D", b);
				foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(m, "OnTriggerEnter2D", a);
			}
		Engine.touching = now;
	}
	static bool Overlap(Collider2D a, Collider2D b) {
		Vector2 d = (Vector2)a.transform.position - (Vector2)b.transform.position;
		return Math.Abs(d.x) <= a.half.x + b.half.x && Math.Abs(d.y) <= a.half.y + b.half.y;
	}
}

/// <summary>Orthographic; the screen's origin is at the bottom left.</summary>
public class Camera : Behaviour {
	public float orthographicSize = 5;
	public float aspect { get { return (float)Screen.width / Screen.height; } }

	/// <summary>The camera on the active object tagged MainCamera.</summary>
	public static Camera main {
		get { return Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
	}
	public Vector3 ScreenToWorldPoint(Vector3 p) {
		Vector3 c = transform.position;
		return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
	}
	public Vector3 WorldToScreenPoint(Vector3 w) {
		Vector3 c = transform.position;
		return new Vector3(((w.x - c.x) / (orthographicSize * aspect) + 1) / 2 * Screen.width, ((w.y - c.y) / orthographicSize + 1) / 2 * Screen.height, w.z - c.z);
	}
	public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
}

public class GUIStyleState {
	public Color textColor = Color.black;
}

public class GUIStyle {
	public Font font;
	public int fontSize;
	public GUIStyleState normal = new GUIStyleState();
	public TextAnchor alignment;
}

public class GUISkin : Object {
	public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle(), window = new GUIStyle();
}

/// <summary>Immediate mode, from the top left of the screen: records what is drawn, and a control
/// answers a tap of this frame inside its rect.</summary>
public static class GUI {
	public delegate void WindowFunction(int id);
	static readonly GUISkin defaultSkin = new GUISkin();
	static GUISkin current;
	static Vector2 offset;
	static readonly Stack<Vector2> groups = new Stack<Vector2>();
	public static Color color = Color.white, backgroundColor = Color.white;

	/// <summary>Null gives the default skin.</summary>
	public static GUISkin skin { get { return current ?? defaultSkin; } set { current = value; } }

	internal static void Begin() { current = null; offset = Vector2.zero; groups.Clear(); color = backgroundColor = Color.white; }

	static Rect Draw(string kind, string text, Rect r) {
		r = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
		Engine.Drawn.Add(new DrawnItem { kind = kind, text = text, rect = r });
		return r;
	}
	static bool Tapped(Rect r) {
		return Input.GetMouseButtonDown(0) && r.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
	}

	public static void Label(Rect position, string text) { Draw("label", text, position); }
	/// <summary>
	/// The style is ignored here; Unity draws with it.
	/// </summary>
	public static void Label(Rect position, string text, GUIStyle style) { Draw("label", text, position); }
	public static void Label(Rect position, Texture2D image, GUIStyle style) { Draw("texture", image == null ? null : image.name, position); }
	public static void DrawTexture(Rect position, Texture2D image) { Draw("texture", image == null ? null : image.name, position); }
	public static void Box(Rect position, string text) { Draw("box", text, position); }
	public static bool Button(Rect position, Texture2D image) { return Tapped(Draw("button", image == null ? null : image.name, position)); }
	public static bool Button(Rect position, string text) { return Tapped(Draw("button", text, position)); }

	/// <summary>A tap inside sets the value from the tap's x between the ends.</summary>
	public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) {
		Rect r = Draw("slider", Mathf.RoundToInt(value).ToString(), position);
		return Tapped(r) ? Mathf.Clamp(leftValue + (Input.mousePosition.x - r.x) / r.width * (rightValue - leftValue), leftValue, rightValue) : value;
	}

	public static void BeginGroup(Rect position) { groups.Push(offset); offset = offset + new Vector2(position.x, position.y); }
	public static void EndGroup() { offset = groups.Pop(); }
	/// <summary>
	/// viewRect and both flags are ignored, and scrollPosition comes back unchanged, where Unity
	/// returns the position the user scrolled to.
	/// </summary>
	public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) {
		groups.Push(offset);
		offset = offset + new Vector2(position.x, position.y) - scrollPosition;
		return scrollPosition;
	}
	public static void EndScrollView() { offset = groups.Pop(); }
	public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text) {
		Draw("window", text, clientRect);
		BeginGroup(clientRect);
		func(id);
		EndGroup();
		return clientRect;
	}
}
}
