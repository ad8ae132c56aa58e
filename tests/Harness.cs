using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game afresh, as Play does, and runs Play's commands, capturing what they print.</summary>
public static class Game
{
	static StringWriter output;
	static Dictionary<FieldInfo, object> initial;

	/// <summary>A new start of the app: the engine's, the stand-ins' and the scripts' static state reset.</summary>
	public static void Start(string wwwRoot = null, Action beforeStart = null)
	{
		initial ??= typeof(MA).Assembly.GetTypes()
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
		foreach (var (f, v) in initial) f.SetValue(null, v is IList ? Activator.CreateInstance(v.GetType()) : v);
		Engine.Reset();
		Environment.SetEnvironmentVariable("WWW_ROOT", wwwRoot);
		output = new StringWriter();
		Console.SetOut(output);
		beforeStart?.Invoke();
		Host.Start();
	}

	/// <summary>Starts the app and waits until the play scene runs; gives what it printed.</summary>
	public static string Play(string wwwRoot = null, Action beforeStart = null)
	{
		Start(wwwRoot, beforeStart);
		return Run("wait 4");
	}

	/// <summary>Runs Play's commands and gives what was printed since the last run.</summary>
	public static string Run(params string[] commands)
	{
		foreach (var c in commands) Host.Do(c);
		string printed = output.ToString();
		output.GetStringBuilder().Clear();
		return printed;
	}

	/// <summary>Walks the body to x, then it falls and lands on the ground, as the physics would.</summary>
	public static string Fall(float x)
	{
		return Run($"move Char {x} 2", "wait 0.6", $"move Char {x} 1", "wait 0.1", $"move Char {x} 0.2");
	}

	public static string Look() { return string.Join("\n", Host.Look()); }

	public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	/// <summary>A folder served as WWW_ROOT, with the given files under games.studio.example/data.</summary>
	public static string Site(params (string name, string text)[] files)
	{
		string root = Path.Combine(Path.GetTempPath(), "www-" + Guid.NewGuid().ToString("N"));
		string data = Path.Combine(root, "games.studio.example", "data");
		Directory.CreateDirectory(data);
		foreach (var (name, text) in files) File.WriteAllText(Path.Combine(data, name), text);
		return root;
	}
}
