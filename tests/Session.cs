// A run of the example in this process, as README starts it: its own data folder, the game's statics as at
// start-up, and the engine's log kept for the test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Game state lives in statics, so each test takes one Session and the assembly attribute above
/// keeps tests from running in parallel.
/// </summary>
public sealed class Session : IDisposable
{
	static readonly List<KeyValuePair<FieldInfo, object>> statics = new List<KeyValuePair<FieldInfo, object>>();
	public readonly string dir = Path.Combine(Path.GetTempPath(), "reversi2-test-" + Guid.NewGuid().ToString("N"));
	public readonly List<string> log = new List<string>();

	static Session()
	{
		foreach (var a in new[] { typeof(Rules).Assembly, typeof(UIRoot).Assembly, typeof(PluginScript).Assembly })
			foreach (var t in a.GetTypes().Where(t => !t.IsGenericTypeDefinition))
			{
				// Static initializers are forced to run first, so the snapshot holds start-up
				// values rather than defaults. Constants and readonly fields are skipped.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly) statics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
			}
	}

	public Session()
	{
		Environment.SetEnvironmentVariable("REVERSI2_DATA", dir);
		// Messages may arrive on other threads, so every use of the log locks it.
		Application.logMessageReceived = (text, stack, type) => { lock (log) log.Add(type + " " + text); };
		Start();
	}

	/// <summary>A new run of the program on the same data: statics as at start-up, a new scene graph.</summary>
	void Start()
	{
		foreach (var s in statics)
		{
			s.Key.SetValue(null, s.Value);
			// Setting the field back restores the same list object, which keeps whatever was added
			// during the run, so it is emptied. Fixed-size lists are left as they are.
			if (s.Value is IList l && !l.IsFixedSize) l.Clear();
		}
		AudioListener.volume = 1;
		Host.Reset();
		Example.Start();
	}

	public void Restart()
	{
		// The data folder stays the same, so anything saved before the restart is still there
		// after it.
		Application.Quit();
		Start();
	}

	public string Run(params string[] commands)
	{
		return string.Concat(commands.Select(Example.Run));
	}

	public string Show() { return Example.Show(); }

	public bool Logged(string text)
	{
		lock (log) return log.Any(l => l.Contains(text));
	}

	public string[] Errors()
	{
		lock (log) return log.Where(l => l.StartsWith("Error") || l.StartsWith("Exception")).ToArray();
	}

	public static T Find<T>() where T : Component
	{
		return Host.Objects().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	/// <summary>Screen pixel of a square, as README gives it.</summary>
	public static string Square(int column, int row)
	{
		// Column 2, row 3 gives "225 595".
		return (45 + 90 * column) + " " + (325 + 90 * row);
	}

	public void Dispose()
	{
		Application.logMessageReceived = null;
		// Files left over in the folder must not fail the test.
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}
}
