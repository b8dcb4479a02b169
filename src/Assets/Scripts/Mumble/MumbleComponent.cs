/*
 * Connects to a Mumble voice server over TLS, sends a version and the avatar's name, then reads
 * channel and user state until ServerSync hands back the session id. After that a background
 * thread keeps reading messages and a timer pings the server, both tied to the stream of that one
 * connection, while channel names shared under a lock map names to ids. change_channel moves the
 * user to the channel named after the active scene, or any name given. deconnecter_Mumble tears it
 * all down and also runs at the start of each Init_Mumble.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading;
using MumbleProto;
using ProtoBuf;
using UnityEngine;
using UnityEngine.SceneManagement;

// Client du serveur vocal Mumble : protocole de controle sur TLS (type sur 2 octets, longueur sur 4, message protobuf).
// Le micro et les haut-parleurs sont des peripheriques : aucun son n'est capte ni joue ici.
public class MumbleComponent : MonoBehaviour
{
	public string hostname = "127.0.0.1";
	public int port = 64738;

	public const int type_Version = 0, type_Authenticate = 2, type_Ping = 3, type_Reject = 4, type_ServerSync = 5,
		type_ChannelRemove = 6, type_ChannelState = 7, type_UserRemove = 8, type_UserState = 9;

	private TcpClient tcp;
	private SslStream flux;
	private Timer ping;
	private uint session;
	private readonly Dictionary<uint, string> salons = new Dictionary<uint, string>();

	public void Init_Mumble()
	{
		deconnecter_Mumble();
		try {
			tcp = new TcpClient(hostname, port);
			// 10 s limit while waiting for ServerSync, so a silent server ends the handshake with
			// an exception; it is lifted once synced, for the reading thread.
			tcp.ReceiveTimeout = 10000;
			flux = new SslStream(tcp.GetStream(), false, (s, certificat, chaine, erreurs) => true); // certificat du serveur auto-signe
			flux.AuthenticateAsClient(hostname);
			// Version packed as major << 16 | minor << 8, here 0x010300.
			Envoyer(flux, type_Version, new MumbleProto.Version { version = (1 << 16) | (3 << 8), Release = "Program", Os = "Unity" });
			Envoyer(flux, type_Authenticate, new Authenticate { Username = StaticSwitches.avatarName, Opus = true });
			// etats des salons et des utilisateurs jusqu'a ServerSync
			while (session == 0) {
				int type;
				byte[] message = Lire(flux, out type);
				// Thrown so the catch logs the server's reason and disconnects.
				if (type == type_Reject)
					throw new Exception(Serializer.Deserialize<Reject>(new MemoryStream(message)).Reason);
				Traiter(type, message);
			}
			tcp.ReceiveTimeout = 0;
		} catch (Exception e) {
			Debug.Log("Mumble : connexion impossible a " + hostname + ":" + port + " (" + e.Message + ")");
			deconnecter_Mumble();
			return;
		}
		// The thread and timer capture this stream rather than the field, so a later reconnect can
		// tell an old thread's failure from the live connection.
		SslStream flux_lu = flux;
		new Thread(() => Lire_messages(flux_lu)) { IsBackground = true }.Start();
		// First ping after 5 s, then every 5 s; send errors are ignored.
		ping = new Timer(o => { try { Envoyer(flux_lu, type_Ping, new Ping { Timestamp = (ulong)DateTime.UtcNow.Ticks }); } catch (Exception) { } }, null, 5000, 5000);
		change_channel(SceneManager.GetActiveScene().name);
	}

	public void change_channel(string nom_channel)
	{
		// Before ServerSync or after a disconnect there is no session to move.
		if (session == 0)
			return;
		// The reading thread writes salons concurrently; if two channels share a name, the first
		// one enumerated wins.
		lock (salons) {
			foreach (KeyValuePair<uint, string> salon in salons) {
				if (salon.Value == nom_channel) {
					Envoyer(flux, type_UserState, new UserState { Session = session, ChannelId = salon.Key });
					return;
				}
			}
		}
		Debug.Log("Mumble : pas de salon " + nom_channel);
	}

	public void deconnecter_Mumble()
	{
		if (ping != null)
			ping.Dispose();
		if (tcp != null)
			tcp.Close();
		ping = null;
		tcp = null;
		flux = null;
		session = 0;
		lock (salons)
			salons.Clear();
	}

	void OnDestroy()
	{
		deconnecter_Mumble();
	}

	/// <summary>
	/// Reads until a read fails, then clears the session only if its stream is still the current
	/// one.
	/// </summary>
	void Lire_messages(SslStream flux_lu)
	{
		try {
			while (true) {
				int type;
				byte[] message = Lire(flux_lu, out type);
				Traiter(type, message);
			}
		} catch (Exception) {
			// connexion fermee
			if (flux == flux_lu)
				session = 0;
		}
	}

	void Traiter(int type, byte[] message)
	{
		switch (type) {
		case type_ChannelState:
			ChannelState salon = Serializer.Deserialize<ChannelState>(new MemoryStream(message));
			// A channel state without a name leaves the stored name as it was.
			if (salon.ShouldSerializeName())
				lock (salons)
					salons[salon.ChannelId] = salon.Name;
			break;
		case type_ChannelRemove:
			lock (salons)
				salons.Remove(Serializer.Deserialize<ChannelRemove>(new MemoryStream(message)).ChannelId);
			break;
		case type_ServerSync:
			// A nonzero session ends the handshake loop in Init_Mumble.
			session = Serializer.Deserialize<ServerSync>(new MemoryStream(message)).Session;
			break;
		}
	}

	public static void Envoyer<T>(Stream flux, int type, T message)
	{
		MemoryStream corps = new MemoryStream();
		Serializer.Serialize(corps, message);
		// Two big-endian type bytes, four big-endian length bytes: a 300-byte UserState gives 00
		// 09 00 00 01 2C.
		byte[] entete = new byte[6];
		entete[0] = (byte)(type >> 8);
		entete[1] = (byte)type;
		for (int i = 0; i < 4; i++)
			entete[2 + i] = (byte)(corps.Length >> (24 - 8 * i));
		// Keeps a header and its body together when the timer and main threads send at once.
		lock (flux) {
			flux.Write(entete, 0, 6);
			corps.WriteTo(flux);
			flux.Flush();
		}
	}

	public static byte[] Lire(Stream flux, out int type)
	{
		byte[] entete = new byte[6];
		// Throws at end of stream, which ends Lire_messages.
		flux.ReadExactly(entete, 0, 6);
		type = (entete[0] << 8) | entete[1];
		byte[] message = new byte[(entete[2] << 24) | (entete[3] << 16) | (entete[4] << 8) | entete[5]];
		flux.ReadExactly(message, 0, message.Length);
		return message;
	}
}
