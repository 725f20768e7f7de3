using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh run of the player: its own data folder (through the one path setting),
/// an empty scene, time at zero. It collects what the program logs.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly string dataRoot = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	protected readonly List<string> log = new List<string>();

	protected SceneTest()
	{
		Environment.SetEnvironmentVariable(EngineHost.DataPathSetting, dataRoot);
		EngineHost.platform = RuntimePlatform.LinuxPlayer;
		EngineHost.isEditor = false;
		EngineHost.Reset();
		Application.logMessageReceived += OnLog;
	}

	void OnLog(string message, string stack, LogType type) { log.Add(type + ": " + message); }

	public virtual void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		EngineHost.Reset();
		if (Directory.Exists(dataRoot)) Directory.Delete(dataRoot, true);
	}

	/// <summary>A new object holding one component, as a scene would hold it.</summary>
	protected static T Make<T>(string name = null) where T : Component
	{
		return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
	}

	/// <summary>Reads a non-public member, as the inspector would show it.</summary>
	protected static object Get(object target, string member)
	{
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(member, all | BindingFlags.DeclaredOnly);
			if (f != null) return f.GetValue(target);
			PropertyInfo p = t.GetProperty(member, all | BindingFlags.DeclaredOnly);
			if (p != null) return p.GetValue(target);
		}
		throw new MissingMemberException(target.GetType().Name, member);
	}
}
