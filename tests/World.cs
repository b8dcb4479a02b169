// Test base: the engine is global state, so tests run one at a time (no parallel collections) and each starts
// from a fresh process state through the host's Reset.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
	protected World() { Host.Reset(); }
	public virtual void Dispose() { Host.LoginSettings = null; }

	protected static string Active { get { return SceneManager.GetActiveScene().name; } }
	protected static void Frames(int n = 1) { Engine.RunFrames(n); }
	protected static bool Until(Func<bool> condition, int maxFrames = 1500) { return Engine.RunUntil(condition, maxFrames); }
	protected static T Find<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }
}
