// Test base: the engine is global state, so tests run one at a time (no parallel collections) and each starts
// from a fresh process state through the host's Reset.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test. xUnit builds a new instance per test, so the constructor and Dispose frame
/// each test.
/// </summary>
public abstract class World : IDisposable
{
	/// <summary>
	/// Resets the engine's process state, so a test never sees scenes or objects left by the one
	/// before.
	/// </summary>
	protected World() { Host.Reset(); }
	/// <summary>
	/// Clears the login settings, so the next test does not start with them.
	/// </summary>
	public virtual void Dispose() { Host.LoginSettings = null; }

	protected static string Active { get { return SceneManager.GetActiveScene().name; } }
	protected static void Frames(int n = 1) { Engine.RunFrames(n); }
	/// <summary>
	/// Returns false when the condition is still unmet after maxFrames frames, and tests assert on
	/// that.
	/// </summary>
	protected static bool Until(Func<bool> condition, int maxFrames = 1500) { return Engine.RunUntil(condition, maxFrames); }
	/// <summary>
	/// GameObject.Find returns null for a missing path, so this throws rather than returning null.
	/// </summary>
	protected static T Find<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }
}

/// <summary>A second user: a bare SmartFox client driven by the test, logged in as a temporary user.</summary>
public sealed class Peer
{
	/// <summary>
	/// With ThreadSafeMode off, events are dispatched as they arrive rather than queued for
	/// ProcessEvents, so Events fills without polling.
	/// </summary>
	public readonly Sfs2X.SmartFox Sfs = new Sfs2X.SmartFox { ThreadSafeMode = false };
	public readonly System.Collections.Generic.List<Sfs2X.Core.BaseEvent> Events = new System.Collections.Generic.List<Sfs2X.Core.BaseEvent>();

	public Peer(string name)
	{
		// Listeners are added before Connect, so no join, message or reply is missed.
		foreach (string type in new[] { Sfs2X.Core.SFSEvent.ROOM_JOIN, Sfs2X.Core.SFSEvent.USER_ENTER_ROOM, Sfs2X.Core.SFSEvent.USER_EXIT_ROOM,
			Sfs2X.Core.SFSEvent.EXTENSION_RESPONSE, Sfs2X.Core.SFSEvent.PUBLIC_MESSAGE, Sfs2X.Core.SFSEvent.OBJECT_MESSAGE })
			Sfs.AddEventListener(type, e => Events.Add(e));
		Sfs.Connect(new Sfs2X.Util.ConfigData { Host = "127.0.0.1", Port = 9933, Zone = SFS_Login.zone });
		Sfs.Send(new Sfs2X.Requests.LoginRequest(name, "temporary_user"));
	}

	/// <summary>Sends the extension command with its keys and values (string, int, float or bool).</summary>
	public void Send(string cmd, params object[] keysAndValues)
	{
		var o = new Sfs2X.Entities.Data.SFSObject();
		o.PutUtfString("cmd", cmd);
		// Arguments come in key, value pairs. An odd count throws when it reads the missing value.
		for (int i = 0; i < keysAndValues.Length; i += 2)
		{
			string k = (string)keysAndValues[i];
			switch (keysAndValues[i + 1])
			{
				case int v: o.PutInt(k, v); break;
				case float v: o.PutFloat(k, v); break;
				case bool v: o.PutBool(k, v); break;
				// Any value that is not an int, float or bool must be a string, or the cast
				// throws.
				default: o.PutUtfString(k, (string)keysAndValues[i + 1]); break;
			}
		}
		Sfs.Send(new Sfs2X.Requests.ExtensionRequest(cmd, o));
	}

	/// <summary>A registered player of that avatar type and gender, logged in and standing in the room of that scene.</summary>
	public static Peer InRoom(string name, string avatar, string gender, string scene = "PointCom")
	{
		Register(name, "pw", gender, "", "English", avatar);
		var p = new Peer(name);
		p.Sfs.Send(new Sfs2X.Requests.JoinRoomRequest(scene));
		return p;
	}

	public int Id { get { return Sfs.MySelf.Id; } }

	/// <summary>The object messages of that "_cmd" received so far.</summary>
	public System.Collections.Generic.List<Sfs2X.Entities.Data.ISFSObject> Messages(string cmd)
	{
		// Only object messages whose "_cmd" matches are kept; Message writes that key.
		return Events.Where(e => e.Type == Sfs2X.Core.SFSEvent.OBJECT_MESSAGE).Select(e => (Sfs2X.Entities.Data.ISFSObject)e.Params["message"])
			.Where(m => m.GetUtfString("_cmd") == cmd).ToList();
	}

	/// <summary>Sends an object message to the room, as the game's clients do.</summary>
	public void Message(string cmd, params object[] keysAndValues)
	{
		var o = new Sfs2X.Entities.Data.SFSObject();
		o.PutUtfString("_cmd", cmd);
		for (int i = 0; i < keysAndValues.Length; i += 2)
		{
			if (keysAndValues[i + 1] is int v) o.PutInt((string)keysAndValues[i], v);
			else if (keysAndValues[i + 1] is float f) o.PutFloat((string)keysAndValues[i], f);
			else o.PutUtfString((string)keysAndValues[i], (string)keysAndValues[i + 1]);
		}
		// Goes to the last room joined, so the peer must have joined one first.
		Sfs.Send(new Sfs2X.Requests.ObjectMessageRequest(o, Sfs.LastJoinedRoom));
	}

	/// <summary>The params of every extension reply of that command received so far.</summary>
	public System.Collections.Generic.List<Sfs2X.Entities.Data.ISFSObject> Replies(string cmd)
	{
		return Events.Where(e => e.Type == Sfs2X.Core.SFSEvent.EXTENSION_RESPONSE && (string)e.Params["cmd"] == cmd)
			.Select(e => (Sfs2X.Entities.Data.ISFSObject)e.Params["params"]).ToList();
	}

	/// <summary>Stores a registered player on the server, as the register panel does.</summary>
	public static void Register(string name, string password, string gender = "M", string levelcode = "", string langue = "English", string avatar = "")
	{
		// Registers through its own connection logged in as "reg_" plus the name, then disconnects
		// it.
		var p = new Peer("reg_" + name);
		p.Send("nwLg", "username", name, "password", password, "avatar", avatar, "gender", gender, "levelcode", levelcode, "langue", langue);
		p.Sfs.Disconnect();
	}
}
