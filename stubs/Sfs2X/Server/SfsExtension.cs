// Stand-in for the SmartFoxServer 2X server's zone extension, written for this project.
// Each extension command of shared/SFS_SERVER.md: keys and types as written there; Reply = to the sender,
// InRoom = the sender's room, Others = the room minus the sender, Zone = every logged-in user but the sender.
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X
{
	public static partial class SfsServer
	{
		static Dictionary<string, List<string>> centralisers;   // base -> user names
		static Dictionary<string, string> scenePasswords;
		static Dictionary<string, Ship> ships;                  // base/shipID -> ship
		static Dictionary<string, bool> remObjects;             // room id|ObjetParent|RemovableGroup -> Active
		static Dictionary<int, Dictionary<string, bool>> removables; // room id -> remov -> active
		static Dictionary<int, Dictionary<string, int>> globalSpells; // room id -> spell group -> id of who switched it on

		static readonly string[] posKeys = { "x", "y", "z", "t", "u", "v", "w" };

		static SfsServer()
		{
			ResetExtension();
		}

		static void ResetExtension()
		{
			centralisers = new Dictionary<string, List<string>>();
			scenePasswords = new Dictionary<string, string>();
			ships = new Dictionary<string, Ship>();
			remObjects = new Dictionary<string, bool>();
			removables = new Dictionary<int, Dictionary<string, bool>>();
			globalSpells = new Dictionary<int, Dictionary<string, int>>();
		}

		static void Extension(Session s, string cmd, SFSObject p)
		{
			switch (cmd)
			{
			// ---- players' accounts ----
			case "nwLg":
			{
				string name = p.GetUtfString("username") ?? "";
				if (players.ContainsKey(name))
				{
					Reply(s, "WrgUsr");
					break;
				}
				players[name] = new Player
				{
					Name = name, Password = p.GetUtfString("password") ?? "", Avatar = p.GetUtfString("avatar") ?? "",
					Gender = p.GetUtfString("gender") ?? "", Levelcode = p.GetUtfString("levelcode") ?? "",
					Langue = p.GetUtfString("langue") ?? "", Base = ""
				};
				Reply(s, "GdUsr");
				break;
			}
			case "AskPR":
			{
				List<string> centr = Centralisers(p.GetUtfString("base"));
				foreach (Player pl in players.Values.ToList())
					Reply(s, "AskPR", "user", pl.Name, "genre", pl.Gender, "levelcode", pl.Levelcode,
						"langue", pl.Langue, "type", pl.Avatar, "is_centr", centr.Contains(pl.Name));
				break;
			}
			case "ChNivU":
			{
				// The MineRa subscription service: an account is a stored player; its level is always "free" (unpaid).
				string user = p.GetUtfString("user") ?? "", pass = p.GetUtfString("pass") ?? "";
				Player account;
				bool exist = players.TryGetValue(user, out account);
				Reply(s, "ChNivU", "user", user, "pass", pass, "exist", exist, "passOk", exist && account.Password == pass, "niveau", "free");
				break;
			}
			case "PassSc":
			{
				string scene = p.GetUtfString("nom_sc") ?? "";
				string pw;
				Reply(s, "PassSc", "nom_scene", scene, "passOk", (scenePasswords.TryGetValue(scene, out pw) ? pw : "") == (p.GetUtfString("passwd") ?? ""));
				break;
			}
			case "ChPswdSc":
				scenePasswords[p.GetUtfString("scene") ?? ""] = p.GetUtfString("password") ?? "";
				break;
			case "SendCentr":
			{
				List<string> centr = Centralisers(p.GetUtfString("base"));
				string name = p.GetUtfString("username") ?? "";
				if (p.GetBool("is_first"))
					centr.Clear();
				if (name != "" && !centr.Contains(name))
					centr.Add(name);
				break;
			}
			case "UpdBase":
			{
				Player pl;
				if (players.TryGetValue(p.GetUtfString("username") ?? "", out pl))
				{
					pl.Base = p.GetUtfString("base") ?? "";
					pl.Avatar = p.GetUtfString("type") ?? "";
				}
				break;
			}

			// ---- entering the world ----
			case "loDa":
				Reply(s, "AvDa", "GENDER", Gender(s), "AV_TYP", AvType(s));
				break;
			case "CSc":
			{
				string scene = p.GetUtfString("scene") ?? "";
				Reply(s, "CSc", "room", scene, "scene", scene, "no_serv", 1, "parametre", "");
				break;
			}
			case "formal_sc":
				Reply(s, "CSc", "room", s.ObeScene, "scene", s.ObeScene, "no_serv", 1, "parametre", "formal_obe");
				break;
			case "CScR":
			{
				Room room = rooms.Values.FirstOrDefault(r => r.Id == p.GetInt("roomID"));
				Reply(s, "CScCtz", "scene", room == null ? "" : room.Name);
				break;
			}
			case "ListRmPlSpObe":
			{
				List<Session> others = Others(s);
				if (others.Count == 0)
					Reply(s, "NoRm");
				foreach (Session o in others)
					Reply(s, "RmPl", "USERNAME", o.Name, "AV_TYP", AvType(o), "GENDER", Gender(o), "LAST_ANIM", "", "SFS_ID", o.Id, "Nb_RmPl", others.Count);
				foreach (Session o in others)
					SpellsAndObe(s, o);
				break;
			}
			case "RmPlSpObe":
			case "RmDa":
			{
				Session o = UserById(p.GetInt("Remid"));
				if (o == null)
					break;
				Reply(s, "RmDa", "AV_TYP", AvType(o), "GENDER", Gender(o), "SFS_ID", o.Id, "USERNAME", o.Name);
				SpellsAndObe(s, o);
				break;
			}

			// ---- spells and mounts ----
			case "AdTSp":
			{
				string effect = p.GetUtfString("effect"), dest = p.GetUtfString("destinary") ?? "";
				if (!p.GetBool("fugace"))
					AddSpell(s, effect, Levelcode(s), Gender(s));
				List<Session> targets = dest == "" ? Others(s) : Zone(s).Where(o => o.Name == dest).ToList();
				Send(targets, "Sp", Obj("sid", s.Id, "effect", effect, "snme", s.Name, "levelcode", Levelcode(s), "genre", Gender(s)));
				break;
			}
			case "AdVessel":
			{
				string effect = p.GetUtfString("effect"), levelcode = p.GetUtfString("levelcode") ?? "", genre = p.GetUtfString("genre") ?? "";
				AddSpell(s, effect, levelcode, genre);
				GetShip(p.GetUtfString("base"), p.GetUtfString("idvessel")).NbSeats = p.GetInt("nb_seats");
				Send(Others(s), "Sp", Obj("sid", s.Id, "effect", effect, "snme", s.Name, "levelcode", levelcode, "genre", genre));
				break;
			}
			case "DlSp":
			case "DlVessel":
			{
				string effect = p.GetUtfString("effect");
				s.Spells.RemoveAll(sp => sp.Effect == effect);
				if (cmd == "DlVessel")
					ships.Remove(ShipKey(p.GetUtfString("base"), p.GetUtfString("idvessel")));
				Send(Others(s), "DSp", Obj("sid", s.Id, "snme", s.Name, "effect", effect, "levelcode", Levelcode(s), "genre", Gender(s)));
				break;
			}
			case "SpVPl":
				foreach (Spell sp in s.Spells.ToList())
					Reply(s, "SpLi", SpLi(s, sp));
				break;
			case "SpMissRem":
				foreach (Session o in Others(s))
					foreach (Spell sp in o.Spells.ToList())
						Reply(s, "SpLi", SpLi(o, sp));
				break;
			case "SpSt":
			{
				Spell sp = s.Spells.FirstOrDefault(x => x.Effect == p.GetUtfString("spellCode"));
				if (sp != null)
				{
					sp.Linked = p.GetInt("link");
					sp.Pos = ReadPos(p);
					int.TryParse(p.GetUtfString("anim"), out sp.LastAnim);
				}
				break;
			}
			case "onSt":
			{
				string code = p.GetUtfString("spellCode");
				Spell sp = s.Spells.FirstOrDefault(x => x.Effect == code);
				if (sp != null)
					sp.Linked = p.GetInt("onOf");
				Send(Others(s), "OnSt", Obj("sid", s.Id, "spellCode", code, "onOf", p.GetInt("onOf")));
				break;
			}
			case "DFSpPerso":
			{
				int sid = p.GetInt("sid");
				string code = p.GetUtfString("spell_code");
				bool all = p.GetBool("DestroyAll");
				foreach (Session o in sessions.Where(x => x.LoggedIn && (all || x.Id == sid)))
					o.Spells.RemoveAll(sp => sp.Effect == code);
				Send(InRoom(s.Room), "DFSpPerso", Obj("sid", sid, "spell_code", code, "DestroyAll", all));
				break;
			}
			case "AnimMont":
				Send(Others(s), "AnimMont", Copy(p));
				break;

			// ---- vessels and seats ----
			case "LaPo":
			{
				Ship ship = GetShip(p.GetUtfString("base"), p.GetUtfString("shipID"));
				if (!ship.Placed)
				{
					ship.Placed = true;
					ship.Pos = ReadPos(p);
					ship.FirstPos = ship.Pos;
					ship.Room = ship.FirstRoom = s.Room;
					ship.NbSeats = p.GetInt("nb_seats");
				}
				Reply(s, "VesPo", PutPos(Obj("vesselId", ship.Id, "ROOM", RoomId(ship.Room)), ship.Pos));
				break;
			}
			case "VePo":
			{
				Ship ship = GetShip(p.GetUtfString("base"), p.GetUtfString("shipID"));
				if (ship.Placed)
					ship.Pos = ReadPos(p);
				break;
			}
			case "UpRoomV":
				GetShip(p.GetUtfString("base"), p.GetUtfString("shipID")).Room = s.Room;
				break;
			case "AdStA":
			{
				Ship ship = GetShip(p.GetUtfString("base"), p.GetUtfString("shipID"));
				for (int i = p.GetBool("droits_u") ? 0 : 1; i < ship.NbSeats; i++)
				{
					if (ship.Seats.ContainsKey(i))
						continue;
					ship.Seats[i] = s.Id;
					Send(InRoom(s.Room), "UpSt", Obj("seat", i.ToString(), "sid", s.Id, "auto", true, "shipID", ship.Id));
					break;
				}
				break;
			}
			case "AdSt":
			{
				Ship ship = GetShip(p.GetUtfString("base"), p.GetUtfString("shipID"));
				string seat = p.GetUtfString("choosenSeat");
				int n;
				if (int.TryParse(seat, out n) && !ship.Seats.ContainsKey(n))
				{
					ship.Seats[n] = s.Id;
					Send(InRoom(s.Room), "UpSt", Obj("seat", seat, "sid", s.Id, "auto", false, "shipID", ship.Id));
				}
				break;
			}
			case "GtSt":
			{
				Ship ship = GetShip(p.GetUtfString("base"), p.GetUtfString("shipID"));
				foreach (KeyValuePair<int, int> e in ship.Seats.ToList())
					Reply(s, "StLi", "user_id", e.Value.ToString(), "seat", e.Key.ToString(), "shipID", ship.Id);
				break;
			}
			case "DlSt":
			{
				Ship ship = GetShip(p.GetUtfString("base"), p.GetUtfString("shipID"));
				string seat = p.GetUtfString("choosenSeat");
				int n;
				if (int.TryParse(seat, out n))
					ship.Seats.Remove(n);
				Send(Others(s), "DlSt", Obj("sid", s.Id, "seat", seat, "shipID", ship.Id));
				break;
			}
			case "GtVsslSc":
				foreach (Ship ship in ships.Values.Where(x => x.Placed && s.Room != null && x.Room == s.Room).ToList())
					Reply(s, "VsslSc", PutPos(Obj("vesselId", ship.Id), ship.Pos));
				break;
			case "GtVsslPersSc":
				foreach (Ship ship in ships.Values.ToList())
					foreach (KeyValuePair<int, int> e in ship.Seats.ToList())
						if (e.Value != s.Id && InRoom(s.Room).Any(o => o.Id == e.Value))
							Reply(s, "SeatVsslScRem", "remid", e.Value, "vesselId", ship.Id, "seat", e.Key.ToString());
				break;
			case "ListV":
			{
				string b = p.GetUtfString("base") ?? "";
				foreach (Ship ship in ships.Values.Where(x => x.Placed && x.Base == b).ToList())
					Reply(s, "ListV", "vesselId", ship.Id);
				break;
			}
			case "InitV":
			{
				Ship ship = GetShip(p.GetUtfString("base"), p.GetUtfString("shipID"));
				if (!ship.Placed)
					break;
				ship.Pos = ship.FirstPos;
				ship.Room = ship.FirstRoom;
				Send(InRoom(s.Room), "InitV", PutPos(Obj("shipID", ship.Id, "ROOM", RoomId(ship.Room)), ship.Pos));
				break;
			}

			// ---- removables, costumes, carriers, OBE ----
			case "ActRemObj":
			{
				string parent = p.GetUtfString("ObjetParent"), group = p.GetUtfString("RemovableGroup");
				bool active = p.GetBool("Active");
				remObjects[RoomId(s.Room) + "|" + parent + "|" + group] = active;
				Send(Others(s), "ActRemObj", Obj("id_sender", s.Id, "ObjetParent", parent, "RemovableGroup", group, "Active", active));
				break;
			}
			case "GetStatActRemObj":
			{
				string parent = p.GetUtfString("ObjetParent"), group = p.GetUtfString("RemovableGroup");
				bool active;
				if (remObjects.TryGetValue(RoomId(s.Room) + "|" + parent + "|" + group, out active))
					Reply(s, "ActRemObj", "id_sender", 0, "ObjetParent", parent, "RemovableGroup", group, "Active", active);
				break;
			}
			case "InsR":
			case "SupR":
			{
				string remov = p.GetUtfString("remov") ?? "";
				if (!p.GetBool("fugace"))
					Removables(s.Room)[remov] = cmd == "InsR";
				Send(Others(s), cmd, Obj("sid", s.Id, "remov", remov));
				break;
			}
			case "GtElR":
				foreach (KeyValuePair<string, bool> e in Removables(s.Room).ToList())
					if (e.Value)
						Reply(s, "ElLiR", "remov", e.Key);
				break;
			case "InitR":
				removables.Remove(RoomId(s.Room));
				break;
			case "InsGS":
			case "SupGS":
			{
				string gspell = p.GetUtfString("gspell") ?? "";
				if (!globalSpells.ContainsKey(RoomId(s.Room)))
					globalSpells[RoomId(s.Room)] = new Dictionary<string, int>();
				if (cmd == "SupGS")
					globalSpells[RoomId(s.Room)].Remove(gspell);
				else if (!p.GetBool("fugace"))
					globalSpells[RoomId(s.Room)][gspell] = s.Id;
				Send(Others(s), cmd, Obj("sid", s.Id, "gspell", gspell));
				break;
			}
			case "GtElGS":
			{
				Dictionary<string, int> d;
				if (globalSpells.TryGetValue(RoomId(s.Room), out d))
					foreach (KeyValuePair<string, int> e in d.ToList())
						Reply(s, "ElLiGS", "gspell", e.Key, "sid", e.Value);
				break;
			}
			case "SetCost":
			{
				s.Costume = Copy(p);
				SFSObject o = Copy(p);
				o["sid"] = s.Id;
				Send(Others(s), "SetCost", o);
				break;
			}
			case "SuppCost":
				(UserById(p.GetInt("sfs_id")) ?? s).Costume = null;
				break;
			case "ChildV":
				Send(Others(s), "ChildV", Obj("sid", s.Id, "nom_v", p.GetUtfString("nom_v"), "on", p.GetBool("on")));
				break;
			case "ObSa":
				s.Obe = new Obe { Type = p.GetUtfString("type"), Genre = p.GetUtfString("genre"), Pos = ReadPos(p), Anim = p.GetInt("an"), Room = s.Room };
				s.ObeScene = p.GetUtfString("nom_sc") ?? "";
				Send(Others(s), "oba", ObeObj(s, false));
				break;
			case "ObSo":
				s.Obe = null;
				Send(Others(s), "obo", Obj("sid", s.Id, "name", RoomName(s.Room), "room_id", RoomId(s.Room)));
				break;
			case "ObAll":
				Send(InRoom(s.Room), "oball", Obj("activer", p.GetBool("activer")));
				break;
			case "formal":
				if (s.Obe != null && s.Obe.Room == s.Room)
					Reply(s, "formal", ObeObj(s, true));
				break;

			// ---- centralisation and AI ----
			case "ListP":
			{
				List<Session> list = p.GetUtfString("mode") == "mono" ? Others(s) : Zone(s);
				foreach (Session o in list)
					Reply(s, "ListP", "name_p", o.Name, "id_p", o.Id, "room", RoomId(o.Room), "option", p.GetUtfString("option"),
						"size", list.Count, "avtype", AvType(o), "genre", Gender(o));
				break;
			}
			case "Src":
			{
				Session target = UserById(p.GetInt("pl_s"));
				if (target == null)
					break;
				Reply(target, "Rctr", Copy(p));
				Send(sessions.Where(x => x.LoggedIn).ToList(), "PlCentr", Obj("pl_name", target.Name));
				break;
			}
			case "AskCtr":
				Send(Zone(s), "AskCtr", Obj("pl_id", s.Id, "pl_name", p.GetUtfString("pl_name")));
				break;
			case "IAMessage":
				Reply(s, "IAMessage", "message", AiMessage(p.GetUtfString("document"), p.GetUtfString("langue")));
				break;
			case "IARqst":
				Reply(s, "IAResp", "reponse", AiAnswer(p.GetUtfString("question"), p.GetInt("nb_rep")));
				break;
			}
		}

		// ---- helpers ----

		static Player PlayerOf(Session s)
		{
			Player p;
			return players.TryGetValue(s.Name ?? "", out p) ? p : null;
		}

		static string Gender(Session s) { Player p = PlayerOf(s); return p == null ? "" : p.Gender; }
		static string AvType(Session s) { Player p = PlayerOf(s); return p == null ? "" : p.Avatar; }
		static string Levelcode(Session s) { Player p = PlayerOf(s); return p == null ? "" : p.Levelcode; }
		static int RoomId(Room r) { return r == null ? -1 : r.Id; }
		static string RoomName(Room r) { return r == null ? "" : r.Name; }

		static List<string> Centralisers(string b)
		{
			List<string> list;
			if (!centralisers.TryGetValue(b ?? "", out list))
				centralisers[b ?? ""] = list = new List<string>();
			return list;
		}

		static Dictionary<string, bool> Removables(Room r)
		{
			Dictionary<string, bool> d;
			if (!removables.TryGetValue(RoomId(r), out d))
				removables[RoomId(r)] = d = new Dictionary<string, bool>();
			return d;
		}

		static string ShipKey(string b, string id) { return (b ?? "") + "/" + (id ?? ""); }

		static Ship GetShip(string b, string id)
		{
			Ship ship;
			if (!ships.TryGetValue(ShipKey(b, id), out ship))
				ships[ShipKey(b, id)] = ship = new Ship { Base = b ?? "", Id = id ?? "" };
			return ship;
		}

		static void AddSpell(Session s, string effect, string levelcode, string genre)
		{
			s.Spells.RemoveAll(sp => sp.Effect == effect);
			s.Spells.Add(new Spell { Effect = effect, Levelcode = levelcode, Genre = genre });
		}

		static SFSObject SpLi(Session owner, Spell sp)
		{
			SFSObject o = Obj("effect", sp.Effect, "sid", owner.Id, "snme", owner.Name, "linked", sp.Linked,
				"levelcode", sp.Levelcode, "genre", sp.Genre, "last_rb_anim", sp.LastAnim);
			for (int i = 0; i < 7; i++)
				o[posKeys[i].ToUpperInvariant()] = sp.Pos[i];
			return o;
		}

		// Stored OBE state: "oba" (no wings), "formal" and "obu" (wings 0).
		static SFSObject ObeObj(Session s, bool wings)
		{
			SFSObject o = PutPos(Obj("sid", s.Id, "name", RoomName(s.Obe.Room), "room_id", RoomId(s.Obe.Room),
				"type", s.Obe.Type, "genre", s.Obe.Genre), s.Obe.Pos);
			if (wings)
				o["wings"] = 0;
			o["anim"] = s.Obe.Anim;
			return o;
		}

		// What a newcomer learns about a user: its spells ("SpLi") and its OBE state ("obu").
		static void SpellsAndObe(Session to, Session o)
		{
			foreach (Spell sp in o.Spells.ToList())
				Reply(to, "SpLi", SpLi(o, sp));
			if (o.Obe != null)
				Reply(to, "obu", ObeObj(o, true));
		}

		static float[] ReadPos(SFSObject p)
		{
			return posKeys.Select(k => p.GetFloat(k)).ToArray();
		}

		static SFSObject PutPos(SFSObject o, float[] pos)
		{
			for (int i = 0; i < 7; i++)
				o[posKeys[i]] = pos[i];
			return o;
		}

		static SFSObject Copy(SFSObject p)
		{
			SFSObject o = new SFSObject();
			foreach (string k in p.GetKeys())
				if (k != "cmd")
					o[k] = p[k];
			return o;
		}
	}
}
