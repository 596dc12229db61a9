// Stand-in for the Unity engine (UnityEngine.dll), written from the game's calls; no engine source.
// This file: values, time, screen, input, application, resources, layers and the social API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 zero { get { return new Vector2(0, 0); } }
	public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
	public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
	public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	public static Vector2 operator *(float d, Vector2 a) { return a * d; }
	public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator *(float d, Vector3 a) { return a * d; }
	public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
	public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
}

public struct Quaternion {
	public static Quaternion identity { get { return new Quaternion(); } }
}

public struct Rect {
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	/// <summary>
	/// Counts points on the right and bottom edges as inside, unlike Unity, which leaves points on
	/// the max x or max y edge out.
	/// </summary>
	public bool Contains(Vector2 p) { return p.x >= x && p.x <= x + width && p.y >= y && p.y <= y + height; }
}

public struct Bounds {
	public Vector3 center, size;
	public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
}

public struct Ray {
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color white { get { return new Color(1, 1, 1); } }
	public static Color black { get { return new Color(0, 0, 0); } }
	public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
	public static Color red { get { return new Color(1, 0, 0); } }
	public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
	public static Color green { get { return new Color(0, 1, 0); } }
}

public struct Color32 {
	public byte r, g, b, a;
	public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	/// <summary>
	/// Channels are not clamped first, unlike Unity, which clamps each to 0..1 before scaling.
	/// </summary>
	public static implicit operator Color32(Color c) {
		return new Color32((byte)Math.Round(c.r * 255), (byte)Math.Round(c.g * 255), (byte)Math.Round(c.b * 255), (byte)Math.Round(c.a * 255));
	}
}

public enum Space { World, Self }
public enum KeyCode { None = 0, Escape = 27, Space = 32 }
public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

public struct Touch {
	public TouchPhase phase;
	public Vector2 deltaPosition;
}

public static class Mathf {
	public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
	public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
	public static float Min(float a, float b) { return a < b ? a : b; }
	public static int Min(int a, int b) { return a < b ? a : b; }
	public static float Max(float a, float b) { return a > b ? a : b; }
	public static int Max(int a, int b) { return a > b ? a : b; }
	public static int FloorToInt(float f) { return (int)Math.Floor(f); }
	public static float Round(float f) { return (float)Math.Round(f); }
	public static int RoundToInt(float f) { return (int)Math.Round(f); }
}

public static class Random {
	static System.Random generator = new System.Random();
	public static int seed { set { generator = new System.Random(value); } }
	/// <summary>max is left out; min when max is not above it.</summary>
	public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
	/// <summary>Both ends can come.</summary>
	public static float Range(float min, float max) { return min + (float)(generator.Next(0, 1 << 24) / (double)((1 << 24) - 1)) * (max - min); }
}

public static class Time {
	public static float time { get; internal set; }
	public static float deltaTime { get { return Engine.FrameSeconds * timeScale; } }
	public static float timeScale = 1;
	public static float fixedDeltaTime = 0.02f;
}

/// <summary>Set by the host.</summary>
public static class Screen {
	public static int width = 960;
	public static int height = 640;
}

/// <summary>Set by Engine for one frame.</summary>
public static class Input {
	static bool mouseDown;
	static KeyCode key;
	public static Vector3 mousePosition { get; private set; }
	public static Touch[] touches { get; private set; } = new Touch[0];
	public static int touchCount { get { return touches.Length; } }
	/// <summary>
	/// Only button 0 ever reports a press, and only one key can be down in a frame here; Unity
	/// tracks every button and key.
	/// </summary>
	public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
	public static bool GetKeyDown(KeyCode k) { return k != KeyCode.None && key == k; }
	internal static void Set(Vector3 mouse, bool down, KeyCode k, Touch[] t) { mousePosition = mouse; mouseDown = down; key = k; touches = t; }
}

public static class Debug {
	public static void Log(object message) { Engine.Log("log: " + message); }
}

public static class Application {
	/// <summary>Set by the host.</summary>
	public static string persistentDataPath { get; set; } = "";
	public static void OpenURL(string url) { Engine.Log("url: " + url); }
	/// <summary>
	/// Only logs and sets Engine.QuitRequested, which ends Host's command loop; a Unity player
	/// exits.
	/// </summary>
	public static void Quit() { Engine.Log("quit"); Engine.QuitRequested = true; }
	/// <summary>Loads over a few frames; with activation held it stays at 0.9.</summary>
	public static AsyncOperation LoadLevelAsync(string levelName) {
		return Engine.loading = new AsyncOperation { scene = levelName };
	}
}

public class AsyncOperation : YieldInstruction {
	internal string scene;
	public float progress { get; internal set; }
	public bool isDone { get; internal set; }
	public bool allowSceneActivation { get; set; } = true;
}

public static class Resources {
	internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
	/// <summary>For the host: an asset under its path, as Unity's Resources folder holds it.</summary>
	public static void Add(string path, Object asset) {
		if (asset is GameObject g) Engine.MakeAsset(g);
		assets[path] = asset;
	}
	public static Object Load(string path, Type systemTypeInstance) {
		return assets.TryGetValue(path, out Object o) && systemTypeInstance.IsInstanceOfType(o) ? o : null;
	}
	public static T[] LoadAll<T>(string path) where T : Object {
		return assets.Where(a => a.Key.StartsWith(path + "/")).Select(a => a.Value).OfType<T>().ToArray();
	}
}

public struct LayerMask {
	static string[] layers;
	/// <summary>From ProjectSettings/TagManager.asset beside the program; -1 for an unknown name.</summary>
	public static int NameToLayer(string layerName) {
		return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(Layers(), layerName);
	}
	/// <summary>For the host.</summary>
	public static string LayerToName(int layer) { return layer >= 0 && layer < Layers().Length ? Layers()[layer] : ""; }
	static string[] Layers() {
		return layers ?? (layers = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"))
			.SkipWhile(l => l.Trim() != "layers:").Skip(1).TakeWhile(l => l.StartsWith("  -"))
			.Select(l => l.Substring(3).Trim()).ToArray());
	}
}

public abstract class PropertyAttribute : Attribute {
}

public static class Social {
	/// <summary>
	/// Starts null, so every Social call throws until something sets it; Unity starts with a
	/// default platform.
	/// </summary>
	public static ISocialPlatform Active { get; set; }
	public static ILocalUser localUser { get { return Active.localUser; } }
	public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
	public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
	public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
}
}

namespace UnityEngine.SocialPlatforms {
public interface ISocialPlatform {
	ILocalUser localUser { get; }
	void ReportProgress(string achievementID, double progress, Action<bool> callback);
	void ReportScore(long score, string board, Action<bool> callback);
	void ShowAchievementsUI();
}

public interface ILocalUser {
	bool authenticated { get; }
	void Authenticate(Action<bool> callback);
}
}
