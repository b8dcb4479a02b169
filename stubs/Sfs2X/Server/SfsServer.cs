// Stand-in for the SmartFoxServer 2X server and its zone extension, written for this project.
// One in-process server shared by every SmartFox of the process; all state is in memory.
// What it does, request by request, is in shared/SFS_SERVER.md. This file: sessions, users, rooms and
// the built-in requests; SfsExtension.cs: the extension commands; SfsHttp.cs: the HTTP side; SfsAi.cs: the AI documents.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace Sfs2X
{
	// A connected client, and the user it logs in as.
	class Session
	{
		public SmartFox Client;
		public string Token;
		public int Id;
		public string Name;
		public bool LoggedIn;
		public Room Room;
		public List<Spell> Spells = new List<Spell>();
		public Obe Obe;
		public string ObeScene = "";
		public SFSObject Costume;
	}

	class Player
	{
		public string Name, Password, Avatar, Gender, Levelcode, Langue, Base;
	}

	class Spell
	{
		public string Effect, Levelcode, Genre;
		public int Linked, LastAnim;
		public float[] Pos = new float[7];
	}

	class Obe
	{
		public string Type, Genre;
		public float[] Pos;
		public int Anim;
		public Room Room;
	}

	class Ship
	{
		public string Base, Id;
		public bool Placed;
		public float[] Pos = new float[7], FirstPos;
		public Room Room, FirstRoom;
		public int NbSeats;
		public SortedDictionary<int, int> Seats = new SortedDictionary<int, int>(); // seat -> user id
	}

	public static partial class SfsServer
	{
		static readonly object sync = new object();
		static List<Session> sessions = new List<Session>();
		static Dictionary<string, Room> rooms = new Dictionary<string, Room>();
		static Dictionary<string, Player> players = new Dictionary<string, Player>();
		static int nextUserId = 1, nextRoomId = 1;

		// Forgets everything: users, rooms, players, ships, removables... Clients still connected are dropped silently.
		public static void Reset()
		{
			lock (sync)
			{
				foreach (Session s in sessions)
				{
					s.Client.session = null;
					s.Client.MySelf = null;
					s.Client.LastJoinedRoom = null;
					s.Client.ClearQueue();
				}
				sessions = new List<Session>();
				rooms = new Dictionary<string, Room>();
				players = new Dictionary<string, Player>();
				nextUserId = nextRoomId = 1;
				ResetExtension();
			}
		}

		internal static void Connect(SmartFox sfs, string host)
		{
			lock (sync)
			{
				if (sfs.session != null)
					return;
				// Only the loopback host connects here; any other host gets a failed CONNECTION
				// event at once. The SmartFoxServer 2X client would instead try to reach that host
				// over the network.
				if (host != "127.0.0.1" && host != "localhost")
				{
					string msg = "Connection failed: " + host + " is not reachable (only the local stand-in server answers)";
					sfs.Enqueue(SFSEvent.CONNECTION, new Dictionary<string, object> { { "success", false }, { "error", msg }, { "errorMessage", msg } });
					return;
				}
				EnsureHttp();
				Session s = new Session { Client = sfs, Token = Guid.NewGuid().ToString("N") };
				sessions.Add(s);
				sfs.session = s;
				sfs.CurrentIp = host;
				sfs.Enqueue(SFSEvent.CONNECTION, new Dictionary<string, object> { { "success", true } });
			}
		}

		internal static void Disconnect(SmartFox sfs)
		{
			lock (sync)
			{
				Session s = sfs.session;
				if (s == null)
					return;
				Logout(s);
				sessions.Remove(s);
				sfs.session = null;
				sfs.Enqueue(SFSEvent.CONNECTION_LOST, new Dictionary<string, object> { { "reason", "manual" } });
			}
		}

		internal static void Handle(SmartFox sfs, IRequest request)
		{
			lock (sync)
			{
				Session s = sfs.session;
				if (s == null)
					return;
				if (request is LoginRequest)
					Login(s, (LoginRequest)request);
				else if (!s.LoggedIn)
					return;
				else if (request is LogoutRequest)
				{
					Logout(s);
					Post(s, SFSEvent.LOGOUT);
				}
				else if (request is JoinRoomRequest)
					Join(s, ((JoinRoomRequest)request).RoomName);
				else if (request is PublicMessageRequest)
				{
					foreach (Session to in InRoom(s.Room))
						Post(to, SFSEvent.PUBLIC_MESSAGE, "sender", s, "message", ((PublicMessageRequest)request).Message, "room", s.Room);
				}
				else if (request is ObjectMessageRequest)
					ObjectMessage(s, (ObjectMessageRequest)request);
				else if (request is ExtensionRequest)
					Extension(s, ((ExtensionRequest)request).Cmd, (SFSObject)((ExtensionRequest)request).Params);
			}
		}

		static void Login(Session s, LoginRequest req)
		{
			if (s.LoggedIn)
			{
				Post(s, SFSEvent.LOGIN_ERROR, "errorMessage", "User " + s.Name + " is already logged in");
				return;
			}
			Player p;
			if (req.Password != "temporary_user" && (!players.TryGetValue(req.UserName ?? "", out p) || p.Password != req.Password))
			{
				Post(s, SFSEvent.LOGIN_ERROR, "errorMessage", "Login refused: there is nobody with the name " + req.UserName + " and this password");
				return;
			}
			s.Id = nextUserId++;
			s.Name = req.UserName;
			s.LoggedIn = true;
			s.Client.MySelf = s.Client.UserOf(s);
			Post(s, SFSEvent.LOGIN, "user", s);
		}

		// The user leaves its room and is logged out; what it had stored goes with it.
		static void Logout(Session s)
		{
			if (!s.LoggedIn)
				return;
			Leave(s);
			foreach (Ship ship in ships.Values)
				foreach (int seat in ship.Seats.Where(e => e.Value == s.Id).Select(e => e.Key).ToList())
					ship.Seats.Remove(seat);
			s.LoggedIn = false;
			s.Spells.Clear();
			s.Obe = null;
			s.ObeScene = "";
			s.Costume = null;
			s.Client.MySelf = null;
			s.Client.LastJoinedRoom = null;
		}

		static void Join(Session s, string name)
		{
			Leave(s);
			Room room;
			// A room that does not exist is created on the spot and joined. SmartFoxServer 2X
			// answers a join to an unknown room with a ROOM_JOIN_ERROR event instead.
			if (!rooms.TryGetValue(name ?? "", out room))
				rooms[name ?? ""] = room = new Room(nextRoomId++, name);
			foreach (Session to in InRoom(room))
				Post(to, SFSEvent.USER_ENTER_ROOM, "user", s, "room", room);
			s.Room = room;
			s.Client.LastJoinedRoom = room;
			Post(s, SFSEvent.ROOM_JOIN, "room", room);
		}

		static void Leave(Session s)
		{
			Room room = s.Room;
			if (room == null)
				return;
			// s.Room is cleared before the others are told, so the leaving user gets no
			// USER_EXIT_ROOM itself. SmartFoxServer 2X also sends that event to the user who
			// leaves.
			s.Room = null;
			foreach (Session to in InRoom(room))
			{
				Post(to, SFSEvent.USER_EXIT_ROOM, "user", s, "room", room);
				Reply(to, "DlAllSp", "usr_ID", s.Id);
				Reply(to, "usrleave", "sid", s.Id);
			}
		}

		static void ObjectMessage(Session s, ObjectMessageRequest req)
		{
			IEnumerable<Session> targets = req.Recipients == null
				? Others(s)
				: req.Recipients.Where(u => u != null).Select(u => sessions.FirstOrDefault(x => x.LoggedIn && x.Id == u.Id)).Where(x => x != null).Distinct();
			foreach (Session to in targets.ToList())
				Post(to, SFSEvent.OBJECT_MESSAGE, "sender", s, "message", req.Obj);
		}

		internal static User FindUserInRoom(SmartFox sfs, int id)
		{
			lock (sync)
			{
				Session me = sfs.session;
				if (me == null || me.Room == null)
					return null;
				Session s = InRoom(me.Room).FirstOrDefault(x => x.Id == id);
				return s == null ? null : sfs.UserOf(s);
			}
		}

		// ---- scopes ----

		static List<Session> InRoom(Room room)
		{
			return sessions.Where(x => x.LoggedIn && room != null && x.Room == room).ToList();
		}

		static List<Session> Others(Session s)
		{
			return InRoom(s.Room).Where(x => x != s).ToList();
		}

		static List<Session> Zone(Session s)
		{
			return sessions.Where(x => x.LoggedIn && x != s).ToList();
		}

		static Session UserById(int id)
		{
			return sessions.FirstOrDefault(x => x.LoggedIn && x.Id == id);
		}

		// Queues an event on one client: key/value pairs; a Session value becomes that client's User.
		static void Post(Session to, string type, params object[] kv)
		{
			Dictionary<string, object> args = new Dictionary<string, object>();
			for (int i = 0; i < kv.Length; i += 2)
			{
				Session u = kv[i + 1] as Session;
				args[(string)kv[i]] = u != null ? to.Client.UserOf(u) : kv[i + 1];
			}
			to.Client.Enqueue(type, args);
		}

		// An extension reply to one client: {cmd, params}.
		static void Reply(Session to, string cmd, SFSObject obj)
		{
			Post(to, SFSEvent.EXTENSION_RESPONSE, "cmd", cmd, "params", obj);
		}

		static void Reply(Session to, string cmd, params object[] kv)
		{
			Reply(to, cmd, Obj(kv));
		}

		static void Send(IEnumerable<Session> targets, string cmd, SFSObject obj)
		{
			foreach (Session to in targets)
				Reply(to, cmd, obj);
		}

		// An SFSObject from key/value pairs (string, int, float or bool values).
		static SFSObject Obj(params object[] kv)
		{
			SFSObject o = new SFSObject();
			for (int i = 0; i < kv.Length; i += 2)
				o[(string)kv[i]] = kv[i + 1];
			return o;
		}
	}
}
