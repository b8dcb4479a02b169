// Removables of PointCom: object groups switched by keys (admins, centralisers), activation objects (trigger, click,
// keys, pilot only), local-only groups and light shows. The other user is a Peer.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RemovablesTests : World
{
	// a registered player of that level logs in online and stands in PointCom
	internal static void Arrive(string name, string level)
	{
		// Level 111111 logs in through Bt_Avatar_A and any other level through Bt_Avatar_MB, both
		// with password pw.
		Peer.Register(name, "pw", "M", level);
		SceneManager.LoadScene("Login");
		Frames(3);
		Find<InterfaceController>("Interface_PC").usernameField.text = name;
		Find<InterfaceController>("Interface_PC").user_passwordField.text = "pw";
		Host.Click(level == "111111" ? "Bt_Avatar_A" : "Bt_Avatar_MB");
		Assert.True(Until(Host.InWorld, 1500));
		Frames(5);
	}

	// opens the dashboard from the main menu and turns the spell keys on
	internal static void SpellKeysOn()
	{
		Host.Click("Dashboard");
		Host.Click("Bt_SpellKeys");
		// Once the keys are on, the button label reads "Spell Keys Off".
		Assert.Equal("Spell Keys Off", GameObject.Find("Bt_SpellKeys").GetComponentInChildren<Text>().text);
	}

	/// <summary>
	/// Holds both keys together for two frames so the combination is seen, then releases them and
	/// runs two frames more.
	/// </summary>
	internal static void Keys(string key_1, string key_2)
	{
		Input.SetKey(key_1, true); Input.SetKey(key_2, true);
		Frames(2);
		Input.SetKey(key_1, false); Input.SetKey(key_2, false);
		Frames(2);
	}

	/// <summary>
	/// Presence is the test of a group's state: GameObject.Find does not return inactive objects,
	/// so a group that is switched off reads false.
	/// </summary>
	static bool On(string name) { return GameObject.Find(name) != null; }
	/// <summary>
	/// Returns whichever of the two commands the peer got last among its extension responses. Last
	/// throws when neither arrived.
	/// </summary>
	static string Last(Peer p, string a, string b) { return p.Events.Where(e => e.Type == "extensionResponse").Select(e => (string)e.Params["cmd"]).Last(c => c == a || c == b); }

	[Fact]
	public void Removables_by_keys_switch_for_everybody_and_an_arrival_gets_the_active_ones()
	{
		Peer zed = Peer.InRoom("Zed", "C", "F");
		// Zed inserts Fontaine with fugace false before Ada arrives, so Fontaine_Eau is on from
		// the moment she arrives.
		zed.Send("InsR", "remov", "Fontaine", "fugace", false);
		Arrive("Ada", "111111");
		Assert.True(On("Fontaine_Eau"));

		Keys("left ctrl", "f");   // spell keys still off
		Assert.True(On("Fontaine_Eau"));
		SpellKeysOn();
		Keys("left ctrl", "f");
		// With spell keys on, ctrl+f switches Fontaine off, and Zed's last command is SupR.
		Assert.False(On("Fontaine_Eau"));
		Assert.Equal("SupR", Last(zed, "InsR", "SupR"));

		zed.Send("InsR", "remov", "Fontaine", "fugace", false);
		Frames(2);
		Assert.True(On("Fontaine_Eau"));
		Keys("left ctrl", "f");   // the group follows the remote switch: this press switches it off
		Assert.False(On("Fontaine_Eau"));
		Assert.Equal("SupR", Last(zed, "InsR", "SupR"));
		// Yan joins after the group went off and asks for the list with GtElR; he must get no
		// ElLiR reply.
		var late = new Peer("Yan");
		late.Sfs.Send(new Sfs2X.Requests.JoinRoomRequest("PointCom"));
		late.Send("GtElR");
		Assert.Empty(late.Replies("ElLiR"));
	}

	[Fact]
	public void A_centraliser_switches_only_the_groups_open_to_centralisers()
	{
		Peer zed = Peer.InRoom("Zed", "C", "F");
		Arrive("Cid", "Centralisateur");
		SpellKeysOn();
		// A centraliser's ctrl+s leaves Spectacle_Spells absent, while ctrl+f turns Fontaine on.
		// Zed gets exactly one InsR, for Fontaine.
		Keys("left ctrl", "s");
		Assert.False(On("Spectacle_Spells"));
		Keys("left ctrl", "f");
		Assert.True(On("Fontaine_Eau"));
		Assert.Equal("Fontaine", zed.Replies("InsR").Single().GetUtfString("remov"));
	}

	[Fact]
	public void Light_show_plays_its_timed_spells_and_lights_ends_by_itself_and_restarts_restored()
	{
		Peer zed = Peer.InRoom("Zed", "C", "F");
		Arrive("Ada", "111111");
		SpellKeysOn();
		// ctrl+s turns on both show groups, and Zed gets one InsR, for Spectacle.
		Keys("left ctrl", "s");
		Assert.True(On("Spectacle_Spells") && On("Spectacle_Lumieres"));
		Assert.Equal("Spectacle", zed.Replies("InsR").Single().GetUtfString("remov"));
		zed.Send("GtElR");
		Assert.Empty(zed.Replies("ElLiR"));   // a fleeting group is not kept

		Frames(100);   // 2 s
		// Two seconds in, Projecteur and an Eclair clone under Scene_Spectacle must both exist.
		Assert.True(On("Projecteur"));
		Assert.NotNull(GameObject.Find("Scene_Spectacle/Eclair(Clone)"));
		Keys("left ctrl", "s");   // switched again: the show starts over from what was there before
		Assert.Null(GameObject.Find("Eclair(Clone)"));
		Assert.False(On("Projecteur"));
		// The restarted show is followed step by step: the Eclair comes and goes, Projecteur and
		// Spectacle_Lumieres end, and Spectacle_Spells ends last, within 150 frames more.
		Assert.True(Until(() => On("Eclair(Clone)"), 100));
		Assert.True(Until(() => !On("Eclair(Clone)"), 200));   // its 3 s are over
		Assert.True(Until(() => !On("Projecteur"), 200));
		Assert.True(Until(() => !On("Spectacle_Lumieres"), 200));
		Assert.True(On("Spectacle_Spells"));
		Assert.True(Until(() => !On("Spectacle_Spells"), 150));
		Assert.False(On("Projecteur"));
	}

	[Fact]
	public void A_light_show_longer_than_a_minute_plays_its_late_steps_and_ends_by_itself()
	{
		Arrive("Ada", "111111");
		// Group 1's two sequences are changed in place before the show starts: a total of 70 s,
		// the first spell at 62 s and the first light at 61 s.
		GameObject[] show = GameObject.Find("Removables").GetComponent<RemovablesController>().removable_groups[1].removables;
		SequenceSpells spells = show[0].GetComponent<SequenceSpells>();
		SequenceRemovables lumieres = show[1].GetComponent<SequenceRemovables>();
		spells.duree_totale_secondes = lumieres.duree_totale_secondes = 70;
		spells.liste_spells[0].temps_declenchement_secondes = 62;
		lumieres.liste_removables[0].temps_declenchement_secondes = 61;
		SpellKeysOn();
		Keys("left ctrl", "s");
		// At 50 frames a second, 3000 frames is 60 s, before either step. The next 200 frames, 4
		// s, cover 61 s and 62 s.
		Frames(3000);   // 1 min
		Assert.False(On("Projecteur") || On("Eclair(Clone)"));
		Assert.True(Until(() => On("Projecteur") && On("Eclair(Clone)"), 200));
		// Both groups must end by themselves within 500 more frames, once their 70 s are over.
		Assert.True(Until(() => !On("Spectacle_Spells") && !On("Spectacle_Lumieres"), 500));
	}

	[Fact]
	public void Offline_with_no_server_reached_the_removables_leave_with_their_scene_quietly()
	{
		// The setting applies to the next login; with it, the SFS2X connection must stay
		// uninitialized.
		Host.LoginSettings = l => l.tester_en_local = false;   // the world's own server, out of reach here
		Inworld.Arrive("Ada", offline: true);
		Assert.False(SFS2X_Connection.IsInitialized);
		Debug.Logged.Clear();
		Inworld.ClickMenu("Scenes");
		// The Le Jardin button is clicked in the scene teleport panel. Within 1000 frames Jardin
		// must be active and the player in the world, with no logged line containing Exception.
		Host.Click(Inworld.Pc.Panel_MenuSceneTeleport.transform.Find("Content/Le Jardin").GetComponent<Button>());
		Assert.True(Until(() => Active == "Jardin" && Host.InWorld(), 1000));
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}

	[Fact]
	public void Activation_objects_switch_in_step_and_an_arrival_gets_their_state()
	{
		Peer zed = Peer.InRoom("Zed", "C", "F");
		// Zed's ActRemObj sets Ascenseur's Lumieres group active before Ada arrives, so both lamps
		// are on when she does.
		zed.Send("ActRemObj", "ObjetParent", "Ascenseur", "RemovableGroup", "Lumieres", "Active", true);
		Arrive("Ada", "");
		Assert.True(On("Lampe_1") && On("Lampe_2"));

		// The local player's collider entering Ascenseur switches Lumieres off and sends Active
		// false. A mouse click then switches it on and sends true.
		GameObject.Find("Ascenseur").SendMessage("OnTriggerEnter", GameObject.Find("LocalPlayer").GetComponent<Collider>());
		Assert.False(On("Lampe_1") || On("Lampe_2"));
		Assert.False(zed.Replies("ActRemObj").Last().GetBool("Active"));
		GameObject.Find("Ascenseur").SendMessage("OnMouseUp");
		Assert.True(On("Lampe_1"));
		Assert.True(zed.Replies("ActRemObj").Last().GetBool("Active"));
		Keys("left alt", "l");
		Assert.False(On("Lampe_1"));

		// After Zed switches the group on remotely, alt+l turns it off from that state and sends
		// false.
		zed.Send("ActRemObj", "ObjetParent", "Ascenseur", "RemovableGroup", "Lumieres", "Active", true);
		Frames(2);
		Assert.True(On("Lampe_1") && On("Lampe_2"));
		Keys("left alt", "l");
		Assert.False(On("Lampe_2"));
		Assert.False(zed.Replies("ActRemObj").Last().GetBool("Active"));
	}

	[Fact]
	public void Pilot_only_group_needs_its_vehicle_and_local_groups_stay_local()
	{
		Peer zed = Peer.InRoom("Zed", "C", "F");
		Arrive("Una", "111111");   // may pilot the flyship
		GameObject navette = GameObject.Find("Navette");
		// Before anyone is seated, the headlight command must leave Phare absent.
		navette.transform.Find("Commande_Phares").gameObject.SendMessage("OnMouseUp");
		Assert.False(On("Phare"));
		// Clicking chair00 seats Una. After 20 frames the Navette is the linked vehicle, the
		// command turns Phare on and Zed gets the group Phares.
		navette.transform.Find("chair00").gameObject.SendMessage("OnMouseUp");   // the pilot's seat
		Frames(20);
		Assert.Same(navette, VehiculeSeatController.vehicule_linked_to_player);
		navette.transform.Find("Commande_Phares").gameObject.SendMessage("OnMouseUp");
		Assert.True(On("Phare"));
		Assert.Equal("Phares", zed.Replies("ActRemObj").Single().GetUtfString("RemovableGroup"));
		// The Seat Off button is found by its trimmed label among active menu buttons; clicking it
		// clears the linked vehicle.
		Host.Click(Object.FindObjectsOfType<ButtonMenuController>().First(c => c.gameObject.activeInHierarchy && c.ButtonText.text.Trim() == "Seat Off").GetComponent<Button>());
		Frames(3);
		Assert.Null(VehiculeSeatController.vehicule_linked_to_player);

		GameObject salle = GameObject.Find("Salle");
		Frames(5);
		// Zed's remote collider entering Salle must leave Decor_Jour on. Only the local player's
		// collider swaps it for Decor_Nuit.
		salle.SendMessage("OnTriggerEnter", GameObject.Find("remote_" + zed.Id).GetComponent<Collider>());
		Assert.True(On("Decor_Jour"));
		salle.SendMessage("OnTriggerEnter", GameObject.Find("LocalPlayer").GetComponent<Collider>());
		Assert.False(On("Decor_Jour"));
		Assert.True(On("Decor_Nuit"));
		Keys("left alt", "d");
		Assert.True(On("Decor_Jour"));
		Assert.False(On("Decor_Nuit"));
		// alt+d swaps the decors back. Zed still holds only the one ActRemObj from the headlights,
		// so these local groups never reached him.
		Assert.Single(zed.Replies("ActRemObj"));
	}
}
