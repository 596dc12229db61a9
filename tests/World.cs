/*
 * Builds a fresh world for each test from shared static state, which is why parallel runs are
 * turned off. Start resets the engine, the FB state and every writable static field, then seeds
 * Random. It points persistentDataPath at the given folder, or a new unique temp folder, before
 * starting the host. Play goes on to tap the start button and wait for a running round. The tap
 * helpers turn world points or GUI rects into screen taps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test's world: the engine and the sign-in stand-ins fresh, the game's statics back
/// to their first values, the host's scenes loaded, saves in a temporary folder.</summary>
public static class World {
	/// <summary>
	/// Every writable static field in the game's assembly with its first value. It is filled on the
	/// first Start and restored on every Start.
	/// </summary>
	static Dictionary<FieldInfo, object> first;

	public static string Start(string saves = null, int seed = 1) {
		Engine.Reset();
		FB.Reset();
		ClearStatics();
		UnityEngine.Random.seed = seed;
		// Passing an earlier folder makes the new start load that folder's saves. Without one,
		// each run gets its own empty folder.
		Application.persistentDataPath = saves ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Host.Start();
		return Application.persistentDataPath;
	}

	/// <summary>From the first scene: the start button, then gameScreen with a round under way.</summary>
	public static MyGameManager Play(string saves = null, int seed = 1) {
		Start(saves, seed);
		Engine.Wait(1);
		// The start button has been drawn by now, and this point taps it. The 1.5-second wait
		// covers the delay before gameScreen and its manager load.
		Engine.Tap(480, 280);
		Engine.Wait(1.5f);
		return MyGameManager.Instance;
	}

	public static void Tap(Vector3 world, Camera camera = null) {
		Vector3 s = (camera ?? Camera.main).WorldToScreenPoint(world);
		Engine.Tap(s.x, s.y);
	}

	public static void Tap(string name, Camera camera = null) {
		Tap(GameObject.Find(name).transform.position, camera);
	}

	public static string[] Labels() {
		return Engine.Drawn.Where(d => d.kind == "label").Select(d => d.text).ToArray();
	}

	public static DrawnItem Drawn(string text) {
		// The latest item drawn with this text is used; Last throws if there is none.
		return Engine.Drawn.Last(d => d.text == text);
	}

	public static void TapGui(string text) {
		Rect r = Drawn(text).rect;
		Engine.Tap(r.x + r.width / 2, Screen.height - r.y - r.height / 2);
	}

	static void ClearStatics() {
		// Literal and readonly fields are skipped because they cannot be set. On the first call
		// every class constructor runs before the snapshot, so the snapshot holds the initializer
		// values. Arrays are restored as clones so writes into them never reach the snapshot.
		Type[] types = typeof(MyGameManager).Assembly.GetTypes();
		IEnumerable<FieldInfo> fields = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => !f.IsLiteral && !f.IsInitOnly);
		if (first == null) {
			foreach (Type t in types) RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			first = fields.ToDictionary(f => f, f => f.GetValue(null));
		}
		foreach (KeyValuePair<FieldInfo, object> f in first)
			f.Key.SetValue(null, f.Value is Array a ? a.Clone() : f.Value);
	}
}
