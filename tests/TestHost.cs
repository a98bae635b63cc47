// Test helpers: each test starts from a fresh engine, data folder and static state, with the example's scenes and
// prefabs (the host's part), and drives the game through the example's commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestHost {
	static bool setUp;

	/// A fresh start: new data folder, the scripts' and packages' static state as at launch, an empty engine.
	public static string Fresh() {
		Engine.Reset();
		foreach (var asm in new[] { typeof(GB).Assembly, typeof(RageSpline).Assembly })
			foreach (var t in asm.GetTypes().Where(t => !t.Name.Contains('<') && !t.IsGenericTypeDefinition)) {
				foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				t.TypeInitializer?.Invoke(null, null);
			}
		var dir = Path.Combine(Path.GetTempPath(), "dr2-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("DR2_DATA", dir);
		if (!setUp) { Host.Setup(); setUp = true; }
		return dir;
	}

	/// Runs the example's commands, one a line; fails on an answer that reports a problem.
	public static void Run(params string[] lines) {
		foreach (var line in lines) {
			var answer = Host.Run(line);
			Assert.True(string.IsNullOrEmpty(answer) || !answer.StartsWith("error") && !answer.StartsWith("no "), line + ": " + answer);
		}
	}
}
