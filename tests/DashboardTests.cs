// The admin dashboard (pages by rights, global spells, removables, OBE for all, vehicles destroyed) and
// centralisation (requests, the players list, gathering in the same room or after a scene change).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static RemovablesTests;

public class DashboardTests : World
{
	static DashboardController Dash { get { return Find<DashboardController>("Panel_Dashboard"); } }
	static string Title { get { return Dash.title_list.text; } }
	static ButtonDashboardController Item(string nom) { return Dash.get_button_in_list(nom).GetComponent<ButtonDashboardController>(); }
	/// <summary>
	/// Clicks the item's button, lets two frames pass and reads the label through a fresh lookup,
	/// so it returns the text after the switch. Switched labels carry two spaces (Aurore  Off),
	/// while the first label has one (Aurore On).
	/// </summary>
	static string Click(string nom) { Host.Click(Item(nom).GetComponent<Button>()); Frames(2); return Item(nom).ButtonText.text; }
	static string Next() { Host.Click("Bt_Next"); Frames(2); return Title; }
	/// <summary>
	/// Single fails when no profile or more than one shows that name, so each call also asserts the
	/// name is listed exactly once.
	/// </summary>
	static PlayerProfile Profile(string name) { return Object.FindObjectsOfType<PlayerProfile>().Single(p => p.player_name.text == name); }
	static Color Orange = new Color(1f, 0.64f, 0f);

	[Fact]
	public void Admin_goes_round_the_pages_and_each_button_switches_its_item_for_everybody()
	{
		Peer zed = Peer.InRoom("Zed", "C", "F");
		// Arriving with 111111, the pages run Global Spells, Removables, Special Actions,
		// Centralize, Destroy Vehicules and back to Global Spells; Bt_Prev steps backwards.
		Arrive("Ada", "111111");
		Host.Click("Dashboard");
		Assert.Equal("Global Spells", Title);
		Assert.Equal("Aurore On", Item("Aurore").ButtonText.text);
		Assert.Equal("Aurore  Off", Click("Aurore"));
		Assert.NotNull(GameObject.Find("Aurore_Boreale(Clone)"));
		// Zed, in the same room, is told of the switch with the spell name and Ada's user id as
		// sid.
		Assert.Equal(("Aurore", SFS2X_Connection.Connection.MySelf.Id), zed.Replies("InsGS").Select(r => (r.GetUtfString("gspell"), r.GetInt("sid"))).Single());
		Assert.Equal("Aurore  On", Click("Aurore"));
		Assert.Null(GameObject.Find("Aurore_Boreale(Clone)"));
		Assert.Equal("Aurore", zed.Replies("SupGS").Single().GetUtfString("gspell"));

		Assert.Equal("Removables", Next());
		Assert.Equal("Fontaine  Off", Click("Fontaine"));
		Assert.NotNull(GameObject.Find("Fontaine_Eau"));
		Assert.Equal("Fontaine", zed.Replies("InsR").Single().GetUtfString("remov"));

		Assert.Equal("Special Actions", Next());
		Assert.Equal("Global OBE  Off", Click("Global OBE"));
		Assert.Equal("Global OBE  On", Click("Global OBE"));
		// Each Global OBE click sends an oball to Zed: activer is true when switched on and false
		// when switched off.
		Assert.Equal(new[] { true, false }, zed.Replies("oball").Select(r => r.GetBool("activer")));

		// StartsWith is used because this title can end with a player count.
		Assert.StartsWith("Centralize", Next());
		Assert.Equal("Destroy Vehicules", Next());
		Assert.Equal("Global Spells", Next());
		Host.Click("Bt_Prev");
		Assert.Equal("Destroy Vehicules", Title);
	}

	[Fact]
	public void Global_spells_by_keys_reach_the_others_and_an_arrival_gets_the_active_ones()
	{
		Peer zed = Peer.InRoom("Zed", "C", "F");
		// Aurore is set on before Ada arrives, so finding it right after Arrive shows that an
		// arrival receives the global spells already active.
		zed.Send("InsGS", "gspell", "Aurore", "fugace", false);
		Arrive("Ada", "111111");
		Assert.NotNull(GameObject.Find("Aurore_Boreale(Clone)"));
		SpellKeysOn();
		Assert.Equal("Aurore  Off", Item("Aurore").ButtonText.text);

		// Ctrl+G switches Aurore off. The label comparison folds double spaces because switched
		// labels carry two.
		Keys("left ctrl", "g");
		Assert.Null(GameObject.Find("Aurore_Boreale(Clone)"));
		Assert.Equal("Aurore On", Item("Aurore").ButtonText.text.Replace("  ", " "));
		Assert.Equal("Aurore", zed.Replies("SupGS").Single().GetUtfString("gspell"));
		zed.Send("InsGS", "gspell", "Aurore", "fugace", false);
		Frames(2);
		Assert.NotNull(GameObject.Find("Aurore_Boreale(Clone)"));

		Keys("left ctrl", "h");   // a fleeting group: shown, gone after its time, not kept
		Assert.NotNull(GameObject.Find("Feu_Artifice(Clone)"));
		Assert.Equal("Feu d'artifice", zed.Replies("InsGS").Single().GetUtfString("gspell"));
		Assert.True(Until(() => GameObject.Find("Feu_Artifice(Clone)") == null, 250));
		// The list a late peer gets for GtElGS shows what the server still keeps once the firework
		// has gone.
		var late = new Peer("Yan");
		late.Sfs.Send(new Sfs2X.Requests.JoinRoomRequest("PointCom"));
		late.Send("GtElGS");
		Assert.Equal(new[] { "Aurore" }, late.Replies("ElLiGS").Select(r => r.GetUtfString("gspell")));
	}

	[Fact]
	public void A_centraliser_gets_only_his_pages_and_no_global_spell()
	{
		Peer.InRoom("Zed", "C", "F");
		Arrive("Cid", "Centralisateur");
		SpellKeysOn();
		// With Centralisateur the dashboard opens on Removables, has no Spectacle global-spell
		// button, and cycles Removables, Centralize, Destroy Vehicules. The count of 1 is Zed
		// alone, not Cid.
		Assert.Equal("Removables", Title);
		Assert.Null(Dash.get_button_in_list("Spectacle"));
		Assert.NotNull(Dash.get_button_in_list("Fontaine"));
		Assert.Equal("Centralize ( 1 players in scene)", Next());
		Assert.Equal("Destroy Vehicules", Next());
		Assert.Equal("Removables", Next());
		// Ctrl+G brings up no Aurore for a centraliser.
		Keys("left ctrl", "g");
		Assert.Null(GameObject.Find("Aurore_Boreale(Clone)"));
	}

	[Fact]
	public void Destroying_a_players_vehicle_removes_it_for_everybody()
	{
		Peer zed = Peer.InRoom("Zed", "C", "F");
		zed.Send("AdTSp", "effect", "153", "destinary", "", "fugace", false);
		Arrive("Ada", "111111");
		// Zed cast spell 153 with no destinary; the object named 153 records Zed's id as its
		// owner, and the page lists it under Zed´Unicorn.
		Assert.Equal(zed.Id, GameObject.Find("153").GetComponent<MA_SpellOwner>().ownerCode);
		Host.Click("Dashboard");
		Host.Click("Bt_Prev");
		Assert.Equal("Destroy Vehicules", Title);
		Assert.NotNull(Dash.get_button_in_list("Destroy All Unicorn"));
		// Clicking one player's entry, not Destroy All Unicorn, sends DFSpPerso with DestroyAll
		// false.
		Click("Zed´Unicorn");
		Assert.Null(GameObject.Find("153"));
		var r = zed.Replies("DFSpPerso").Single();
		Assert.Equal((zed.Id, "153", false), (r.GetInt("sid"), r.GetUtfString("spell_code"), r.GetBool("DestroyAll")));
		Frames(160);   // the page lists the vehicles again after 3 s
		Assert.Null(Dash.get_button_in_list("Zed´Unicorn"));
		// A peer arriving later gets no SpLi for base Program, so the destroyed vehicle is also
		// gone from what the server hands out.
		var late = Peer.InRoom("Yan", "E", "M");
		late.Send("SpMissRem", "base", "Program");
		Assert.Empty(late.Replies("SpLi"));
	}

	[Fact]
	public void A_player_asks_to_be_gathered_and_is_moved_beside_the_centraliser_here_or_in_his_scene()
	{
		Peer zed = Peer.InRoom("Zed", "C", "F");
		// With an empty rights string only the Centralize page exists, so Next stays on it.
		Arrive("Ada", "");
		int ada = SFS2X_Connection.Connection.MySelf.Id;
		Host.Click("Dashboard");
		Assert.Equal("Centralize", Title);
		Assert.Equal("Centralize", Next());
		// Asking turns the button's photo orange and sends AskCtr to Zed with Ada's name and user
		// id.
		Host.Click(Profile("Ask Centralization").GetComponent<Button>());
		Frames(50);
		Assert.Equal(Orange, Profile("Ask Centralization").transform.Find("PlayerPhoto").GetComponent<Image>().color);
		Assert.Equal(("Ada", ada), zed.Replies("AskCtr").Select(r => (r.GetUtfString("pl_name"), r.GetInt("pl_id"))).Single());

		// Zed answers with Src, giving a target point, Ada's id in pl_s and his own room's id in
		// ct_r. Since they share a room, Ada is only moved: she reports her new position in a t
		// message, drops the request flag and closes the dashboard.
		zed.Send("Src", "x_c", 30, "y_c", 0, "z_c", 12, "pl_s", ada, "ct_r", zed.Sfs.LastJoinedRoom.Id);
		Frames(10);
		Assert.Equal(new Vector3(30f, 0f, 12f), GameObject.Find("LocalPlayer").transform.position);
		Assert.Contains(zed.Messages("t"), m => m.GetFloat("x") == 30f && m.GetFloat("z") == 12f);
		Assert.False(DashboardController.centralization_demandee);
		Assert.Null(GameObject.Find("Panel_Dashboard"));

		// Zed is now in Centrale, so Src names another room: Ada changes scene and lands on the
		// point, which Until waits for with a limit of 1500. Afterwards no centralisation is left
		// in progress.
		zed.Sfs.Send(new Sfs2X.Requests.JoinRoomRequest("Centrale"));
		zed.Send("Src", "x_c", 70, "y_c", 0, "z_c", 65, "pl_s", ada, "ct_r", zed.Sfs.LastJoinedRoom.Id);
		Assert.True(Until(() => Active == "Centrale" && GameObject.Find("LocalPlayer").transform.position == new Vector3(70f, 0f, 65f), 1500));
		Assert.Equal("Centrale", SFS2X_Connection.Connection.LastJoinedRoom.Name);
		Assert.Null(GameObject.FindWithTag("ntwkCtrl").GetComponent<CentralizationController>().centralisation_en_cours);
	}

	[Fact]
	public void A_centraliser_sees_the_requests_of_the_scene_or_the_game_and_a_gathered_players_request_clears()
	{
		Peer zed = Peer.InRoom("Zed", "C", "F");
		Peer yan = Peer.InRoom("Yan", "E", "M");
		// Eve is in another scene, so she counts only in game mode: two players in scene (Zed and
		// Yan), three in game.
		Peer.InRoom("Eve", "D", "F", "Centrale"); // in another scene
		Arrive("Cid", "Centralisateur");
		// Zed's AskCtr turns the Dashboard button's text orange before the panel is opened;
		// inside, his photo is orange while Yan's stays white.
		zed.Send("AskCtr", "pl_name", "Zed", "base", "Program");
		Frames(50);
		Assert.Equal(Orange, GameObject.Find("Dashboard").GetComponentInChildren<Text>().color);

		Host.Click("Dashboard");
		Assert.Equal("Centralize ( 2 players in scene)", Next());
		Assert.Equal(Orange, Profile("Zed").transform.Find("PlayerPhoto").GetComponent<Image>().color);
		Assert.Equal(Color.white, Profile("Yan").transform.Find("PlayerPhoto").GetComponent<Image>().color);
		Assert.DoesNotContain(Object.FindObjectsOfType<PlayerProfile>(), p => p.player_name.text == "Eve");
		Dash.toggle_choix_mode_players_profile_modegame.isOn = true; // the whole game
		Frames(2);
		Assert.Equal("Centralize ( 3 players in game)", Title);
		Assert.NotNull(Profile("Eve"));
		Dash.toggle_choix_mode_players_profile_modegame.isOn = false;
		Frames(2);
		Vector3 cid = GameObject.Find("LocalPlayer").transform.position;
		// Clicking Zed answers his request: Rctr goes to Zed with his id and Cid's room. Its x_c
		// and z_c are whole numbers 0 to 3 units above Cid's x and z, so Zed lands beside him. The
		// request list then empties and the photo turns white.
		Host.Click(Profile("Zed").GetComponent<Button>());
		var r = zed.Replies("Rctr").Single();
		Assert.Equal((zed.Id, SFS2X_Connection.Connection.LastJoinedRoom.Id), (r.GetInt("pl_s"), r.GetInt("ct_r")));
		Assert.InRange(r.GetInt("x_c") - cid.x, 0f, 3f);
		Assert.InRange(r.GetInt("z_c") - cid.z, 0f, 3f);
		Frames(2);
		Assert.Empty(DashboardController.list_demandes_centralisations);
		Assert.Equal(Color.white, Profile("Zed").transform.Find("PlayerPhoto").GetComponent<Image>().color);
	}
}
