// Voice: Debian's mumble-server started on 127.0.0.1 for these tests; the Mumble toggle, the salons and the micro button.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading;
using MumbleProto;
using ProtoBuf;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>mumble-server on a free port of 127.0.0.1 (temporary ini and database), with the channels "PointCom"
/// and "Salon" made by its SuperUser, who then watches in which channel each user is.</summary>
public sealed class Murmur : IDisposable
{
	public readonly int Port;
	/// <summary>
	/// Temporary directory holding the ini and the SQLite database; Dispose deletes it recursively
	/// once the server has exited.
	/// </summary>
	readonly string dir = Directory.CreateTempSubdirectory("murmur").FullName;
	readonly Process server;
	/// <summary>
	/// SuperUser's connection. It stays open for the fixture's lifetime so that Watch keeps
	/// receiving the server's state updates. It is still null until the retry loop below succeeds.
	/// </summary>
	readonly TcpClient admin;
	/// <summary>
	/// Channel id to name, filled by Watch from each ChannelState the server sends. Guarded by the
	/// lock on users.
	/// </summary>
	readonly Dictionary<uint, string> channels = new Dictionary<uint, string>();
	/// <summary>
	/// Session id to the last known name and channel id. Partial UserState messages are merged into
	/// the previous entry for that session.
	/// </summary>
	readonly Dictionary<uint, (string name, uint channel)> users = new Dictionary<uint, (string, uint)>();

	public Murmur()
	{
		// Binding to port 0 lets the OS pick a free loopback port. The listener is stopped at once
		// so the server can take that port.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start(); Port = ((IPEndPoint)probe.LocalEndpoint).Port; probe.Stop();
		// Opens the directory to other users so that the server, after switching to its own user,
		// can still create its database here.
		File.SetUnixFileMode(dir, (UnixFileMode)0x1FF); // run as root, murmurd switches to its own user
		string ini = Path.Combine(dir, "murmur.ini");
		// Pins the server to loopback and the chosen port, and keeps its database inside dir.
		File.WriteAllText(ini, "database=" + dir + "/murmur.sqlite\nhost=127.0.0.1\nport=" + Port + "\nlogfile=\npidfile=\nbonjour=false\nwelcometext=\n");
		// Takes the first install path that exists. First throws InvalidOperationException when
		// none does, which fails the fixture.
		string bin = new[] { "/usr/sbin/murmurd", "/usr/bin/murmurd", "/usr/sbin/mumble-server", "/usr/bin/mumble-server" }.First(File.Exists);
		// A separate run that stores the SuperUser password in the database. Waiting for it to
		// exit ensures the password is stored before the real server opens the same database.
		Run(bin, "-ini", ini, "-supw", "secret").WaitForExit();
		// "-fg" keeps the server in the foreground, so this Process is the server itself and Kill
		// in Dispose stops it.
		server = Run(bin, "-ini", ini, "-fg");
		// Retries every 100 ms while the server starts. Once i passes 100, the SocketException is
		// rethrown.
		for (int i = 0; admin == null; i++)
			try { admin = new TcpClient("127.0.0.1", Port); }
			catch (SocketException) { if (i > 100) throw; Thread.Sleep(100); }
		// The validation callback accepts whatever certificate the server presents.
		var ssl = new SslStream(admin.GetStream(), false, (s, c, ch, e) => true);
		ssl.AuthenticateAsClient("127.0.0.1");
		// Version goes first, then Authenticate, as the Mumble handshake expects.
		MumbleComponent.Envoyer(ssl, MumbleComponent.type_Version, new MumbleProto.Version { version = 0x010300 });
		MumbleComponent.Envoyer(ssl, MumbleComponent.type_Authenticate, new Authenticate { Username = "SuperUser", Password = "secret" });
		// A background thread, so it cannot keep the test process alive. It reads until the
		// connection is closed.
		new Thread(() => Watch(ssl)) { IsBackground = true }.Start();
		// Each channel is created under the root channel. The loop waits for the server to echo it
		// back before creating the next one, so a failed setup fails the fixture.
		foreach (string name in new[] { "PointCom", "Salon" })
		{
			MumbleComponent.Envoyer(ssl, MumbleComponent.type_ChannelState, new ChannelState { Parent = 0, Name = name });
			Assert.True(Sees(() => channels.ContainsValue(name)));
		}
	}

	static Process Run(string bin, params string[] args)
	{
		// Output and error are drained asynchronously with empty handlers, so a full pipe cannot
		// stall the server.
		var p = Process.Start(new ProcessStartInfo(bin, args) { RedirectStandardOutput = true, RedirectStandardError = true });
		p.OutputDataReceived += (s, e) => { }; p.ErrorDataReceived += (s, e) => { };
		p.BeginOutputReadLine(); p.BeginErrorReadLine();
		return p;
	}

	/// <summary>
	/// Reads framed messages until the stream fails. The exception raised when Dispose closes admin
	/// ends the loop silently.
	/// </summary>
	void Watch(Stream ssl)
	{
		try
		{
			while (true)
			{
				byte[] m = MumbleComponent.Lire(ssl, out int type);
				lock (users)
					switch (type)
					{
						case MumbleComponent.type_ChannelState: var c = Serializer.Deserialize<ChannelState>(new MemoryStream(m)); channels[c.ChannelId] = c.Name; break;
						case MumbleComponent.type_UserRemove: users.Remove(Serializer.Deserialize<UserRemove>(new MemoryStream(m)).Session); break;
						case MumbleComponent.type_UserState:
							var u = Serializer.Deserialize<UserState>(new MemoryStream(m));
							// A new session leaves was as its default (null name, channel 0).
							// Fields absent from a UserState keep their previous value. Example: a
							// move carrying only Session and ChannelId keeps the stored name.
							users.TryGetValue(u.Session, out var was);
							users[u.Session] = (u.ShouldSerializeName() ? u.Name : was.name, u.ShouldSerializeChannelId() ? u.ChannelId : was.channel);
							break;
					}
			}
		}
		catch (Exception) { }
	}

	/// <summary>The channel where the server has that user, or null when he is not connected.</summary>
	public string ChannelOf(string user)
	{
		// Channel name of the first user with that name, or null when the server reports none.
		lock (users) return users.Values.Where(u => u.name == user).Select(u => channels[u.channel]).FirstOrDefault();
	}
	/// <summary>Waits (real time, the server answers on its own) until the condition holds.</summary>
	public bool Sees(Func<bool> condition)
	{
		// Polls every 20 ms, at most 250 times (about 5 s). It evaluates once more, so the result
		// reflects the state at return.
		for (int i = 0; i < 250 && !condition(); i++) Thread.Sleep(20);
		return condition();
	}

	public void Dispose()
	{
		// Closing admin ends Watch. The server is killed and awaited so the database is released
		// before the directory is deleted.
		admin?.Close();
		server.Kill();
		server.WaitForExit();
		Directory.Delete(dir, true);
	}
}

/// <summary>
/// One Murmur is shared by all tests of the class. Dispose therefore disconnects every
/// MumbleComponent, even inactive ones, so no user from a previous test stays on the server.
/// </summary>
public class VoiceTests : World, IClassFixture<Murmur>
{
	readonly Murmur murmur;
	public VoiceTests(Murmur murmur) { this.murmur = murmur; }
	public override void Dispose()
	{
		GameObject ui = GameObject.FindWithTag("GlobalInterfaceController");
		if (ui != null) foreach (MumbleComponent m in ui.GetComponentsInChildren<MumbleComponent>(true)) m.deconnecter_Mumble();
		base.Dispose();
	}

	static ChatController Chat { get { return Inworld.Pc.controler_chat_PC; } }
	static Collider Avatar { get { return Host.LocalAvatar().GetComponent<Collider>(); } }

	[Fact]
	public void Mumble_toggle_connects_and_the_salon_moves_the_user_between_channels()
	{
		Inworld.Arrive("Ada");
		// The port is set before the toggle, because switching the toggle on starts the
		// connection.
		Chat.Mumble_component.GetComponent<MumbleComponent>().port = murmur.Port;
		Chat.Panel_MenuOptions_mumble_toogle.isOn = true;
		Assert.True(Chat.bt_micro.activeSelf);
		SalonMovesTheUserBetweenChannels();

		// push to talk: the micro button holds the key down while pressed
		InputInterfaceManager inputs = Inworld.Global.GetComponent<InputInterfaceManager>();
		var micro = Chat.bt_micro.GetComponent<Button_Micro>();
		micro.OnPointerDown(null);
		// Two frames let the press reach the input manager, which then reports "left ctrl" held.
		Frames(2);
		Assert.True(inputs.GetEventKey("left ctrl"));
		micro.OnPointerUp(null);
		Frames(1);
		Assert.False(inputs.GetEventKey("left ctrl"));

		// Switching off hides the micro and the component, and the server drops the user within
		// the Sees timeout.
		Chat.Panel_MenuOptions_mumble_toogle.isOn = false;
		Assert.False(Chat.bt_micro.activeSelf);
		Assert.False(Chat.Mumble_component.activeSelf);
		Assert.True(murmur.Sees(() => murmur.ChannelOf("Ada") == null));
	}

	[Fact]
	public void On_a_phone_the_salon_moves_the_user_between_channels()
	{
		// The phone path uses the InterfaceChatController of contr_Android instead of the PC chat
		// controller.
		Inworld.Android();
		Inworld.Arrive("Ada");
		InterfaceChatController chat = Inworld.Global.contr_Android.GetComponent<InterfaceChatController>();
		chat.Mumble_component.GetComponent<MumbleComponent>().port = murmur.Port;
		chat.Panel_MenuOptions_mumble_toogle.isOn = true;
		SalonMovesTheUserBetweenChannels();
	}

	// connected in the scene's channel, the salon's trigger takes "Ada" to its channel and back
	void SalonMovesTheUserBetweenChannels()
	{
		// On connecting, the user is expected in "PointCom" before the salon's trigger is
		// exercised.
		Assert.True(murmur.Sees(() => murmur.ChannelOf("Ada") == "PointCom"));
		GameObject salon = GameObject.Find("Salon_Mumble");
		salon.SendMessage("OnTriggerEnter", Avatar);
		Assert.True(murmur.Sees(() => murmur.ChannelOf("Ada") == "Salon"));
		salon.SendMessage("OnTriggerExit", Avatar);
		Assert.True(murmur.Sees(() => murmur.ChannelOf("Ada") == "PointCom"));
	}

	[Fact]
	public void Mumble_refuses_a_name_with_spaces_and_a_missing_server_is_only_logged()
	{
		Inworld.Arrive("Ada Lovelace");
		Chat.Mumble_component.GetComponent<MumbleComponent>().port = murmur.Port;
		Chat.Panel_MenuOptions_mumble_toogle.isOn = true;
		// The server rejects the spaced name, and its reason appears in the logged message.
		Assert.Contains(UnityEngine.Debug.Logged, l => l.ToString() == "Mumble : connexion impossible a 127.0.0.1:" + murmur.Port + " (Invalid username)");
		Assert.Null(murmur.ChannelOf("Ada Lovelace"));
		Chat.Panel_MenuOptions_mumble_toogle.isOn = false;

		UnityEngine.Debug.Logged.Clear();
		// Nothing listens on port 1, so the connection is refused.
		Chat.Mumble_component.GetComponent<MumbleComponent>().port = 1; // no server there
		Chat.Panel_MenuOptions_mumble_toogle.isOn = true;
		GameObject.Find("Salon_Mumble").SendMessage("OnTriggerEnter", Avatar); // not connected: no move
		// Single also asserts that the salon trigger added no log line while disconnected.
		Assert.StartsWith("Mumble : connexion impossible a 127.0.0.1:1 (Connection refused", UnityEngine.Debug.Logged.Single().ToString());
	}

	[Fact]
	public void Mumble_toggle_does_nothing_offline()
	{
		Inworld.Arrive("Ada", offline: true);
		Chat.Mumble_component.GetComponent<MumbleComponent>().port = murmur.Port;
		Chat.Panel_MenuOptions_mumble_toogle.isOn = true;
		Assert.False(Chat.bt_micro.activeSelf);
		// Gives a connection attempt, if any were made, time to show up on the server.
		Thread.Sleep(300);
		Assert.Null(murmur.ChannelOf("Ada"));
	}
}
