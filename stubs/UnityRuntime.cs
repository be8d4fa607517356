// Stand-in for the Unity engine's runtime services and plain components: Time, PlayerPrefs (kept in
// a file), Debug, Input touches that the host injects, Application.LoadLevelAsync, Camera, textures
// with real pixels, sprites, renderers, Animator, audio, particles and 2D colliders. No renderer,
// no physics engine and no sound: the components hold their values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// A fixed, writable field, unlike Unity, where deltaTime is read-only and measured each
		/// frame.
		/// </summary>
		public static float deltaTime = 0.05f;
		public static float time;
		public static int frameCount;
	}

	/// <summary>
	/// Key-value store kept in a text file: its path comes from the environment variable
	/// UNITY_PLAYERPREFS (default: playerprefs.txt in the working folder); written by Save and at quit.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		public static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.txt"; }
		}

		static Dictionary<string, string> Values { get { if (values == null) Load(); return values; } }

		public static void Load()
		{
			values = new Dictionary<string, string>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
			}
		}

		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}

		public static void SetInt(string key, int value) { Values[key] = "i" + value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = "f" + value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = "s" + value; }

		static string Raw(string key, char kind)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.Length > 0 && v[0] == kind ? v.Substring(1) : null;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Raw(key, 'i');
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v = Raw(key, 'f');
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key, string defaultValue = "") { return Raw(key, 's') ?? defaultValue; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void DeleteAll() { Values.Clear(); }
	}

	public static class Debug
	{
		/// <summary>Every message logged since the last Engine.Reset, errors included.</summary>
		public static readonly List<string> Messages = new List<string>();
		public static readonly List<string> Errors = new List<string>();

		/// <summary>Whether messages are also written to the console.</summary>
		public static bool Echo = true;

		internal static void Clear() { Messages.Clear(); Errors.Clear(); }

		public static void Log(object message)
		{
			Messages.Add(Convert.ToString(message));
			if (Echo) Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message) { Log(message); }

		public static void LogError(object message)
		{
			Errors.Add(Convert.ToString(message));
			Log(message);
		}

		public static void LogException(Exception e) { LogError(e.ToString()); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	/// <summary>Touches last one frame; the host injects them before the frame runs.</summary>
	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index) { return touches[index]; }

		/// <summary>A finger touching down at a screen point this frame.</summary>
		public static void AddTouch(Vector2 screenPosition)
		{
			touches.Add(new Touch { position = screenPosition, phase = TouchPhase.Began, fingerId = touches.Count });
		}

		internal static void Clear() { touches.Clear(); }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; private set; }
		public float progress { get; private set; }
		public bool allowSceneActivation = true;

		internal void Finish() { isDone = true; progress = 1f; }
	}

	public static class Application
	{
		/// <summary>Loads a scene that the host registered, at the end of this frame.</summary>
		public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.LoadSceneAtEndOfFrame(levelName); }
	}

	public static class LayerMask
	{
		static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public static int NameToLayer(string layerName)
		{
			// A name that is not yet known is added as a new layer and its index returned, unlike
			// Unity, which returns -1.
			if (!layers.Contains(layerName)) layers.Add(layerName);
			return layers.IndexOf(layerName);
		}
	}

	/// <summary>An orthographic 2D camera: 1 world unit is PixelsPerUnit screen pixels, centred on its position.</summary>
	public class Camera : Behaviour
	{
		public const float ScreenWidth = 1280f;
		public const float ScreenHeight = 720f;
		public float orthographicSize = 5f;
		public Color backgroundColor = Color.black;

		public static Camera main
		{
			get
			{
				Camera[] all = Engine.AllObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Camera>()).Where(c => c.enabled).ToArray();
				// With no camera tagged MainCamera this stub falls back to the first enabled
				// camera, unlike Unity, which returns null.
				return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
			}
		}

		float PixelsPerUnit { get { return ScreenHeight / (2f * orthographicSize); } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - ScreenWidth / 2f) / PixelsPerUnit, c.y + (p.y - ScreenHeight / 2f) / PixelsPerUnit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * PixelsPerUnit + ScreenWidth / 2f, (p.y - c.y) * PixelsPerUnit + ScreenHeight / 2f, p.z - c.z);
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
		public FilterMode filterMode;
	}

	public enum FilterMode { Point, Bilinear, Trilinear }

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	/// <summary>A texture with real pixels, stored row by row from the bottom as Unity does.</summary>
	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, width - 1);
			y = Mathf.Clamp(y, 0, height - 1);
			return pixels[y * width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= width || y >= height) return;
			pixels[y * width + x] = (Color32)color;
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		/// <summary>Stored as 8 bits a channel, so values are clamped to 0..1 as Unity's RGBA32 does.</summary>
		public void SetPixels(Color[] colors)
		{
			for (int i = 0; i < Math.Min(colors.Length, pixels.Length); i++) pixels[i] = (Color32)colors[i];
		}

		public Color32[] GetPixels32() { return pixels.Select(c => (Color32)c).ToArray(); }

		public void SetPixels32(Color32[] colors) { SetPixels(colors.Select(c => (Color)c).ToArray()); }

		public void Apply() { }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	public class TrailRenderer : Renderer
	{
		public float time = 1f;

		public void Clear() { }
	}

	/// <summary>Keeps its parameters and the triggers that were set; plays nothing.</summary>
	public class Animator : Behaviour
	{
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1f;

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool b && b; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float f ? f : 0f; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int i ? i : 0; }
		/// <summary>
		/// A trigger stays set until ResetTrigger, unlike Unity, where a transition that uses it
		/// clears it.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters.Remove(name); }
		public string state = "";

		public void Play(string stateName) { state = stateName; }
		/// <summary>
		/// Always false here; Unity reports whether a transition is under way on the layer.
		/// </summary>
		public bool IsInTransition(int layerIndex) { return false; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
	}

	public struct AnimatorStateInfo
	{
		readonly string name;

		internal AnimatorStateInfo(string name) { this.name = name; }

		public bool IsName(string stateName) { return name == stateName; }
	}

	/// <summary>Keeps the forces it was given as a velocity; nothing moves it.</summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1f;

		/// <summary>
		/// Changes the velocity at once, unlike Unity, which applies forces during its physics
		/// step.
		/// </summary>
		public void AddForce(Vector2 force) { velocity += force * (Time.deltaTime / mass); }
	}

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1f;
	}

	public class AudioClip : Object { }

	/// <summary>Holds what it was asked to play; makes no sound.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool isPlaying { get; private set; }
		public AudioClip lastPlayed { get; private set; }

		public void Play() { isPlaying = clip != null; lastPlayed = clip; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip one) { lastPlayed = one; }
		/// <summary>
		/// The volume scale is ignored here; Unity scales the clip's volume by it.
		/// </summary>
		public void PlayOneShot(AudioClip one, float volumeScale) { lastPlayed = one; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		internal abstract Vector2 HalfSize { get; }

		internal Vector2 Centre
		{
			get { Vector3 p = transform.position; return new Vector2(p.x + offset.x * transform.lossyScale.x, p.y + offset.y * transform.lossyScale.y); }
		}

		public bool OverlapPoint(Vector2 point)
		{
			Vector2 c = Centre, h = HalfSize;
			return Mathf.Abs(point.x - c.x) <= h.x && Mathf.Abs(point.y - c.y) <= h.y;
		}

		internal bool Overlaps(Collider2D other)
		{
			Vector2 a = Centre, b = other.Centre, ha = HalfSize, hb = other.HalfSize;
			return Mathf.Abs(a.x - b.x) <= ha.x + hb.x && Mathf.Abs(a.y - b.y) <= ha.y + hb.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Vector2 HalfSize
		{
			get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x) / 2f, Mathf.Abs(size.y * s.y) / 2f); }
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Vector2 HalfSize
		{
			// The half size is the same on both axes, so overlap tests treat a circle as a square
			// of side 2r, unlike Unity's round circle shape.
			get { Vector3 s = transform.lossyScale; float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); return new Vector2(r, r); }
		}
	}

	public class Collision2D
	{
		public Collider2D collider { get; private set; }

		public GameObject gameObject { get { return collider.gameObject; } }

		public Transform transform { get { return collider.transform; } }

		internal Collision2D(Collider2D other) { collider = other; }
	}

	public static class Physics2D
	{
		static List<Collider2D> Colliders()
		{
			return Engine.AllObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
		}

		public static Collider2D OverlapPoint(Vector2 point) { return Colliders().FirstOrDefault(c => c.OverlapPoint(point)); }

		internal static void Step() { Engine.PhysicsStep(Colliders()); }
	}
}
