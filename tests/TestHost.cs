// Test helpers: each test starts from a fresh engine, data folder and static state, with the example's scenes and
// prefabs (the host's part), and drives the game through the example's commands.
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests share static state and the engine, so parallel runs are turned off for the assembly.
/// </summary>
public static class TestHost {
	static bool setUp;
	static List<(FieldInfo field, object value)> launch;

	/// A fresh start: new data folder, the scripts' and packages' static state as at launch, an empty engine.
	public static string Fresh() {
		Engine.Reset();
		// Taken once, on the first Fresh, before any test changes a static. Open generic types are
		// skipped, as their static fields have no value to read.
		launch ??= new[] { typeof(GB).Assembly, typeof(RageSpline).Assembly }.SelectMany(a => a.GetTypes())
			.Where(t => !t.Name.Contains('<') && !t.IsGenericTypeDefinition)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, Copy(f.GetValue(null), new Dictionary<object, object>()))).ToList();
		// Each reset hands out a fresh copy, so a test that changes a list never changes the
		// snapshot.
		foreach (var (f, v) in launch) f.SetValue(null, Copy(v, new Dictionary<object, object>()));
		var dir = Path.Combine(Path.GetTempPath(), "dr2-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		// A new folder per test, so no test sees another's files.
		Environment.SetEnvironmentVariable("DR2_DATA", dir);
		if (!setUp) { Host.Setup(); setUp = true; }
		return dir;
	}

	// a deep copy of a launch value (collections, settings objects); engine objects and strings are kept as they are
	static object Copy(object v, Dictionary<object, object> seen) {
		// Strings, engine objects, delegates and primitives are kept as the same reference, not
		// copied.
		if (v == null || v is string || v is UnityEngine.Object || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
		// The seen map keeps shared references shared and stops cycles from recursing forever.
		if (seen.TryGetValue(v, out var done)) return done;
		var type = v.GetType();
		if (v is Array a) {
			var arr = (Array)a.Clone();
			seen[v] = arr;
			for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), seen), i);
			return arr;
		}
		// GetUninitializedObject runs no constructor, so every field comes only from the snapshot.
		var copy = type.IsValueType ? v : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		seen[v] = copy;
		// Walks up the base types, because GetFields with DeclaredOnly misses inherited private
		// fields.
		for (var t = type; t != null; t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				f.SetValue(copy, Copy(f.GetValue(v), seen));
		return copy;
	}

	/// A level or best-times file as the game writes it: LZMA of the UTF-8 JSON (an object goes through JsonUtility).
	public static byte[] Pack(string json) => LZMAtools.CompressByteArrayToLZMAByteArray(Encoding.UTF8.GetBytes(json));
	public static byte[] Pack(object data) => Pack(JsonUtility.ToJson(data));
	public static T Unpack<T>(string file, T into) {
		JsonUtility.FromJsonOverwrite(Encoding.UTF8.GetString(LZMAtools.DecompressLZMAByteArrayToByteArray(File.ReadAllBytes(file))), into);
		return into;
	}

	/// Runs the example's commands, one a line; fails on an answer that reports a problem.
	public static void Run(params string[] lines) {
		foreach (var line in lines) {
			var answer = Host.Run(line);
			// "show" commands answer with text on success, so only they may return something.
			Assert.True(string.IsNullOrEmpty(answer) || line.StartsWith("show "), line + ": " + answer);
		}
	}
}
