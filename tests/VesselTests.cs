// Vessels, seats, guided tours and things that carry the player, driven as a player drives them.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test logs in straight into a start scene and drives vessels, seats and moving things
/// through zone messages, clicks and keys. Peers stand in for the other users and read what the
/// server relays.
/// </summary>
public class VesselTests : World
{
	static GameObject Player { get { return GameObject.Find("LocalPlayer"); } }

	// logs in (offline or online, with a level), arrives in the scene and runs past the loading timer
	static void Arrive(string name, bool offline = false, string level = null, string scene = "Spatioport")
	{
		// Registers the account only when a level is given; the password typed at login is the one
		// registered here.
		if (level != null) Peer.Register(name, "pw", "M", level);
		// The start scene is set through the login settings and is Spatioport unless given.
		Host.LoginSettings = l => l.nom_scene_depart = scene;
		SceneManager.LoadScene("Login");
		Frames(3);
		InterfaceController ui = Find<InterfaceController>("Interface_PC");
		ui.isOffline.isOn = offline;
		ui.usernameField.text = name;
		if (level != null) ui.user_passwordField.text = "pw";
		// That level picks the other avatar button; the tests that pass it are the ones where the
		// player pilots.
		Host.Click(level == "111111" ? "Bt_Avatar_A" : "Bt_Avatar_MB");
		Assert.True(Until(() => Active == scene && Host.InWorld(), 1500));
		Frames(700);
		Debug.Logged.Clear();
	}

	// clicks the menu button showing that text, as the player does
	static void Menu(string text)
	{
		// Matches the trimmed button text among active menu buttons only; First throws if none
		// matches, failing the test.
		Button b = Object.FindObjectsOfType<ButtonMenuController>().Where(c => c.gameObject.activeInHierarchy && c.ButtonText.text.Trim() == text).Select(c => c.GetComponent<Button>()).First();
		Host.Click(b);
		Frames(3);
	}
	/// <summary>
	/// CharacterController is a Collider, so it can stand for the player in trigger handlers.
	/// </summary>
	static void Enter(string zone) { GameObject.Find(zone).SendMessage("OnTriggerEnter", Player.GetComponent<CharacterController>()); }
	static void Clic(string obj) { GameObject.Find(obj).SendMessage("OnMouseUp"); }
	/// <summary>
	/// Finds the seat named "chair0" plus the number, so Chair(2) is "chair02"; only single digits
	/// fit this pattern.
	/// </summary>
	static Transform Chair(int i, string v = "Vessel_Alpha") { return GameObject.Find(v).transform.Find("chair0" + i); }
	/// <summary>
	/// True for the seat itself and for anything at any depth below it.
	/// </summary>
	static bool On(GameObject who, Transform seat) { return who.transform.IsChildOf(seat); }
	static Peer InSpatioport(string name) { return Peer.InRoom(name, "C", "F", "Spatioport"); }
	/// <summary>
	/// The seat number is sent as a string: seat 1 sends "1".
	/// </summary>
	public static void Seat(Peer p, string ship, int seat) { p.Send("AdSt", "choosenSeat", seat.ToString(), "shipID", ship, "base", Application.productName); }
	static GameObject Remote(Peer p) { return GameObject.Find("remote_" + p.Id); }
	static bool Near(Vector3 a, Vector3 b, float d = 0.5f) { return Vector3.Distance(a, b) < d; }

	[Fact]
	public void Offline_boarding_seats_at_once_a_passenger_without_driving_rights()
	{
		Arrive("Ada", true);
		Enter("Embarquement_Alpha");
		Frames(20);
		// Offline, boarding seats a player without driving rights at once on chair01, not the
		// pilot's chair00, and locks his movement.
		Assert.True(On(Player, Chair(1)));
		Assert.Equal("passenger", Player.tag);
		Assert.False(Player.GetComponent<MoveController>().enabled);
		Assert.Equal(GameObject.Find("Vessel_Alpha"), VehiculeSeatController.vehicule_linked_to_player);

		Chair(0).SendMessage("OnMouseUp"); // already on board: nothing
		Frames(20);
		// The vessel is not parented to the player, so clicking the pilot's seat did not make him
		// pilot.
		Assert.Null(GameObject.Find("Vessel_Alpha").transform.parent);
		// Seat Off restores the tag, the movement and the vehicle link together.
		Menu("Seat Off");
		Assert.Null(Player.transform.parent);
		Assert.Equal("Player", Player.tag);
		Assert.True(Player.GetComponent<MoveController>().enabled);
		Assert.Null(VehiculeSeatController.vehicule_linked_to_player);
	}

	[Fact]
	public void Online_seat_click_asks_the_server_and_a_taken_seat_or_no_right_refuses()
	{
		Peer zed = InSpatioport("Zed");
		Seat(zed, "Vessel_Alpha", 1);
		Arrive("Ada");
		// A passenger seated before the player arrives already shows on chair01.
		Assert.True(On(Remote(zed), Chair(1)));

		Chair(1).SendMessage("OnMouseUp");
		Chair(0).SendMessage("OnMouseUp");
		Frames(20);
		// Neither the taken chair01 nor the pilot's chair00 produces a seat update for anyone but
		// the other user.
		Assert.DoesNotContain(zed.Replies("UpSt"), r => r.GetInt("sid") != zed.Id);
		Assert.Null(Player.transform.parent);

		Chair(2).SendMessage("OnMouseUp");
		Frames(20);
		// The server pads the seat to two digits, "02", and sends the player's own id.
		Assert.Contains(zed.Replies("UpSt"), r => r.GetUtfString("seat") == "02" && r.GetInt("sid") == StaticSwitches.sfs_id);
		Assert.True(On(Player, Chair(2)));

		zed.Send("DlSt", "choosenSeat", "1", "shipID", "Vessel_Alpha", "base", Application.productName);
		Frames(5);
		// When the other user leaves his seat, his avatar is freed here.
		Assert.Null(Remote(zed).transform.parent);
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}

	[Fact]
	public void Boarding_a_vessel_whose_passenger_seats_are_all_taken_seats_nobody_without_driving_rights()
	{
		Peer zed = InSpatioport("Zed"), yan = InSpatioport("Yan");
		Seat(zed, "Vessel_Alpha", 1);
		Seat(yan, "Vessel_Alpha", 2);
		Arrive("Ada");
		Enter("Embarquement_Alpha");
		Frames(20);
		// With both passenger seats taken, no seat is requested and the player stays on foot.
		Assert.DoesNotContain(zed.Replies("UpSt"), r => r.GetInt("sid") == StaticSwitches.sfs_id);
		Assert.Null(Player.transform.parent);
		Assert.Null(VehiculeSeatController.vehicule_linked_to_player);
		Assert.True(Player.GetComponent<MoveController>().enabled);
	}

	[Fact]
	public void Pilot_drives_with_the_keys_passengers_ride_along_and_the_seat_button_saves_the_position()
	{
		Peer zed = InSpatioport("Zed");
		Arrive("Una", level: "111111");
		Enter("Embarquement_Alpha");
		Frames(20);
		GameObject vessel = GameObject.Find("Vessel_Alpha");
		// Boarding as pilot makes the vessel a child of the player, the reverse of a passenger's
		// seating.
		Assert.Equal(Player.transform, vessel.transform.parent);
		Assert.True(Player.GetComponent<MoveController>().drivingVessel);
		// The pilot's seat is sent as "0" with the auto flag set.
		Assert.Contains(zed.Replies("UpSt"), r => r.GetUtfString("seat") == "0" && r.GetBool("auto"));

		Seat(zed, "Vessel_Alpha", 1);
		Frames(3);
		Assert.True(On(Remote(zed), Chair(1)));

		Vector3 start = vessel.transform.position, forward = Player.transform.forward;
		Input.SetAxis("Vertical", 1f);
		Frames(50);
		Input.SetAxis("Vertical", 0f);
		Frames(5);
		// 50 frames of full forward at F1 move the ship 10 m; at the stated 10 m/s, those 50
		// frames make one second.
		Assert.InRange(Vector3.Dot(vessel.transform.position - start, forward), 9.9f, 10.1f); // the flyship's F1: 10 m/s
		// F3 is pressed for one frame only, and the same 50 frames then give 30 m.
		Input.SetKey("f3", true); Frames(1); Input.SetKey("f3", false);
		start = vessel.transform.position;
		Input.SetAxis("Vertical", 1f);
		Frames(50);
		Input.SetAxis("Vertical", 0f);
		Frames(5);
		Assert.InRange(Vector3.Dot(vessel.transform.position - start, forward), 29.9f, 30.1f); // F3
		Assert.True(On(Remote(zed), Chair(1)));
		// The position the other user receives on x and z follows the pilot.
		Assert.True(Near(zed.Messages("t").Last().GetFloat("z") * Vector3.forward + zed.Messages("t").Last().GetFloat("x") * Vector3.right, new Vector3(Player.transform.position.x, 0f, Player.transform.position.z)));

		Menu("Seat Off");
		Assert.Null(vessel.transform.parent);
		// Leaving the pilot's seat detaches the vessel and reports seat "00".
		Assert.Contains(zed.Replies("DlSt"), r => r.GetUtfString("seat") == "00" && r.GetUtfString("shipID") == "Vessel_Alpha");
		zed.Send("GtVsslSc");
		var kept = zed.Replies("VsslSc").Single(r => r.GetUtfString("vesselId") == "Vessel_Alpha");
		// The server keeps where the pilot left the vessel, to within 0.01.
		Assert.True(Near(new Vector3(kept.GetFloat("x"), kept.GetFloat("y"), kept.GetFloat("z")), vessel.transform.position, 0.01f));
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}

	[Fact]
	public void Vessels_stand_where_the_server_keeps_them_and_the_init_option_puts_one_back()
	{
		Peer zed = Peer.InRoom("Zed", "C", "F", "Hangar");
		// Train's launch position is sent while the other user stands in Hangar, and Spatioport
		// then has no Train.
		zed.Send("LaPo", "base", Application.productName, "is_flyship", 1, "shipID", "Train", "nb_seats", 3, "x", 0f, "y", 0f, "z", 0f, "t", 0f, "u", 0f, "v", 0f, "w", 1f);
		zed.Sfs.Send(new Sfs2X.Requests.JoinRoomRequest("Spatioport"));
		zed.Send("LaPo", "base", Application.productName, "is_flyship", 1, "shipID", "Vessel_Alpha", "nb_seats", 3, "x", 1f, "y", 0f, "z", 2f, "t", 0f, "u", 0f, "v", 0f, "w", 1f);
		// VePo moves Vessel_Alpha from its launch point (1,0,2) to (9,0,9).
		zed.Send("VePo", "base", Application.productName, "shipID", "Vessel_Alpha", "x", 9f, "y", 0f, "z", 9f, "t", 0f, "u", 0f, "v", 0f, "w", 1f);
		zed.Send("LaPo", "base", Application.productName, "is_flyship", 1, "shipID", "Navette", "nb_seats", 2, "x", 5f, "y", 0f, "z", 5f, "t", 0f, "u", 0f, "v", 0f, "w", 1f);
		Arrive("Una", level: "111111");
		// Vessels stand at their kept position, not at their launch position.
		Assert.True(Near(new Vector3(9f, 0f, 9f), GameObject.Find("Vessel_Alpha").transform.position, 0.01f));
		Assert.Null(GameObject.Find("Train"));
		Assert.True(Near(new Vector3(5f, 0f, 5f), GameObject.Find("Navette").transform.position, 0.01f));

		Menu("Options");
		Host.Click("Bt_InitVessels");
		Frames(3);
		// The init list holds four vessels, compared in sorted order, including Train, which is
		// not in this scene.
		Assert.Equal(new[] { "Navette", "Train", "Vessel_Alpha", "Vessel_Tour" }, Object.FindObjectsOfType<ButtonMenuController>().Where(c => c.gameObject.activeInHierarchy && c.transform.IsChildOf(GameObject.Find("Panel_List_Vessels").transform)).Select(c => c.ButtonText.text.Trim()).OrderBy(n => n).ToArray());
		Menu("Vessel_Alpha");
		// Choosing a vessel puts it back at its launch point and tells the server with InitV.
		Assert.True(Near(new Vector3(1f, 0f, 2f), GameObject.Find("Vessel_Alpha").transform.position, 0.01f));
		Assert.Contains(zed.Replies("InitV"), r => r.GetUtfString("shipID") == "Vessel_Alpha");
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}

	[Fact]
	public void A_shared_vehicle_takes_the_lost_connection_without_an_error()
	{
		Arrive("Ada");
		GameObject car = new GameObject("Charrette");
		// A shared vehicle built in code must get through the connection closing without logging
		// an exception.
		car.AddComponent<sharedVehiculeControllerScript>().vessel = car;
		Frames(2);
		SFS2X_Connection.Connection.Disconnect();
		Frames(5);
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}

	[Fact]
	public void Pilot_changing_scene_takes_the_passengers_and_the_vessel_to_the_new_room()
	{
		Peer zed = InSpatioport("Zed");
		Arrive("Una", level: "111111");
		Enter("Embarquement_Alpha");
		// The passenger sits down after the pilot has boarded.
		Seat(zed, "Vessel_Alpha", 1);
		Frames(20);
		Menu("Scenes");
		Menu("Hangar");
		Assert.True(Until(() => Active == "Hangar" && Host.InWorld(), 1500));
		// The other user is told of the pilot's scene change with CSc.
		Assert.Contains(zed.Messages("CSc"), m => m.GetUtfString("_scene") == "Hangar");
		// The vessel arrives still carried by the pilot, in the Hangar room.
		Assert.Equal(Player.transform, GameObject.Find("Vessel_Alpha").transform.parent);
		Assert.Equal("Hangar", SFS2X_Connection.Connection.LastJoinedRoom.Name);

		Menu("Seat Off");
		Peer yan = Peer.InRoom("Yan", "C", "F", "Hangar");
		foreach (Peer p in new[] { yan, zed }) p.Send("GtVsslSc");
		Assert.Contains(yan.Replies("VsslSc"), r => r.GetUtfString("vesselId") == "Vessel_Alpha");
		// After Seat Off in Hangar, the vessel is listed for a user in Hangar and not for one who
		// stayed in Spatioport.
		Assert.DoesNotContain(zed.Replies("VsslSc"), r => r.GetUtfString("vesselId") == "Vessel_Alpha");
	}

	[Fact]
	public void Passenger_follows_the_pilot_and_the_pilot_leaving_takes_the_vessel_from_the_others()
	{
		Peer zed = InSpatioport("Zed");
		Seat(zed, "Vessel_Alpha", 0);
		Arrive("Ada");
		GameObject vessel = GameObject.Find("Vessel_Alpha");
		// A remote pilot carries the vessel as a child of his avatar.
		Assert.Equal(Remote(zed).transform, vessel.transform.parent);
		Chair(2).SendMessage("OnMouseUp");
		Frames(20);
		Assert.True(On(Player, Chair(2)));

		// The pilot's CSc and his joining Hangar take the seated passenger's client to Hangar too.
		zed.Message("CSc", "_room", "Hangar", "_scene", "Hangar");
		zed.Sfs.Send(new Sfs2X.Requests.JoinRoomRequest("Hangar"));
		Assert.True(Until(() => Active == "Hangar" && SFS2X_Connection.Connection.LastJoinedRoom.Name == "Hangar", 1500));
		Frames(700);
		Assert.True(On(Player, Chair(2)));
		Assert.Equal(Remote(zed).transform, GameObject.Find("Vessel_Alpha").transform.parent);

		Peer yan = Peer.InRoom("Yan", "E", "M", "Hangar");
		// Kept before disconnecting, since the remote avatar disappears with the pilot.
		string pilot = Remote(zed).name; int zed_id = zed.Id;
		zed.Sfs.Disconnect();
		Frames(5);
		Assert.Null(GameObject.Find(pilot));
		Assert.Null(GameObject.Find("Vessel_Alpha").transform.parent); // left where the pilot was
		Assert.True(On(Player, Chair(2)));
		// The vessel no longer counts him as its remote pilot.
		Assert.False(GameObject.Find("Vessel_Alpha").GetComponent<VesselControllerScript>().is_remote_pilot(zed_id));
	}

	[Fact]
	public void Pilot_of_a_small_vessel_leaving_takes_it_away_with_its_passenger_set_free()
	{
		Peer zed = InSpatioport("Zed");
		Arrive("Ada");
		// The Shuttle effect spawns a small vessel named "Shuttle_" plus its owner's id.
		zed.Send("AdTSp", "effect", "Shuttle", "destinary", "", "fugace", false);
		string ship = "Shuttle_" + zed.Id;
		Frames(3);
		Seat(zed, ship, 0);
		Frames(3);
		GameObject shuttle = GameObject.Find(ship);
		// A small vessel: unlike Vessel_Alpha above, it is removed when its pilot leaves.
		Assert.False(shuttle.GetComponent<VesselControllerScript>().is_great_flyship);
		Assert.True(On(Remote(zed), shuttle.transform.Find("chair00")));
		shuttle.transform.Find("chair01").SendMessage("OnMouseUp");
		Frames(20);
		Assert.True(On(Player, shuttle.transform.Find("chair01")));

		zed.Sfs.Disconnect();
		Frames(5);
		// The shuttle is gone and the passenger is freed with movement back on.
		Assert.Null(GameObject.Find(ship));
		Assert.Null(Player.transform.parent);
		Assert.Null(VehiculeSeatController.vehicule_linked_to_player);
		Assert.True(Player.GetComponent<MoveController>().enabled);
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}

	[Fact]
	public void Vessel_dashboard_drives_the_beam_its_camera_nudges_and_lists_the_tours_once()
	{
		Peer zed = InSpatioport("Zed");
		Arrive("Una", level: "111111");
		DashboardController dash = GameObject.Find("Interface_PC").transform.Find("Panel_Dashboard").GetComponent<DashboardController>();
		// Opens the dashboard and steps back one page, returning that page's title. Each call
		// clicks Dashboard, so the test clicks it once more between its two calls.
		System.Func<string> last_page = () => { Host.Click("Dashboard"); Frames(2); Host.Click("Bt_Prev"); Frames(2); return dash.title_list.text; };
		// On foot the last page is Destroy Vehicules; on board it becomes the vessel page.
		Assert.Equal("Destroy Vehicules", last_page()); // on foot
		Host.Click("Dashboard");
		Enter("Embarquement_Alpha");
		Frames(20);
		GameObject vessel = GameObject.Find("Vessel_Alpha"), beam = vessel.transform.Find("Rayon/RayonTracteur").gameObject;
		Camera cam = vessel.transform.Find("CameraRayon").GetComponent<Camera>();
		GameObject panel = GameObject.Find("Interface_PC").transform.Find("Panel_Dashboard_Vessel").gameObject;
		// The tour names on the vessel panel's active Visites buttons.
		System.Func<string[]> tours = () => panel.transform.Find("Visites").Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponentInChildren<Text>().text).ToArray();
		Assert.Equal("Dashboard Vehicule", last_page());
		Assert.True(panel.activeInHierarchy);
		Assert.True(cam.enabled && cam.gameObject.activeSelf);
		Assert.Equal(new[] { "Tour des quais", "Tour du port" }, tours());

		Host.Click(panel.transform.Find("Bt_Rayon").GetComponent<Button>());
		Assert.True(beam.activeSelf);
		// Single means exactly one ActRemObj reply so far, with the beam on.
		Assert.True(zed.Replies("ActRemObj").Single().GetBool("Active"));
		Host.Click(panel.transform.Find("Bt_Rayon").GetComponent<Button>());
		Assert.False(beam.activeSelf);

		var up = panel.transform.Find("Bt_liftup").GetComponent<ButtonDashboardCameraVesselController>();
		Vector3 start = vessel.transform.position;
		// Holding the lift button for 10 frames raises the vessel by about 5 units.
		up.OnPointerDown(null);
		Frames(10);
		up.OnPointerUp(null);
		Frames(10);
		Assert.InRange(vessel.transform.position.y - start.y, 4.5f, 5.5f);

		Host.Click("Bt_Next");
		Frames(2);
		// Leaving the page turns the vessel camera off.
		Assert.False(cam.enabled);
		Host.Click("Bt_Prev");
		Frames(2);
		// Coming back still lists each tour only once.
		Assert.Equal(new[] { "Tour des quais", "Tour du port" }, tours());
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}

	[Fact]
	public void Bus_tour_drives_itself_along_its_waypoints_with_the_players_on_board()
	{
		Peer zed = InSpatioport("Zed");
		Arrive("Ada");
		GameObject bus = GameObject.Find("Bus");
		Clic("Arret_Bus");
		Frames(55);
		// The bus stop click brings the player to the bus's Arrivee point and points the camera at
		// the bus.
		Assert.True(Near(bus.transform.Find("Arrivee").position, Player.transform.position));
		Assert.Equal(bus.transform, Camera.main.GetComponent<WowCamera_003>().target);
		bus.SendMessage("OnTriggerEnter", Player.GetComponent<CharacterController>()); // the player stands in the bus
		Assert.Equal(bus.transform, Player.transform.parent);
		// Standing in the bus is relayed to the others with ChildV on.
		Assert.Contains(zed.Replies("ChildV"), r => r.GetUtfString("nom_v") == "Bus" && r.GetBool("on"));
		zed.Send("ChildV", "nom_v", "Bus", "on", true);
		Frames(2);
		// The other user's ChildV puts his avatar in the bus here too.
		Assert.Equal(bus.transform, Remote(zed).transform.parent);

		// The bus drives to (-40,0,100) and stays there with both players aboard.
		Assert.True(Until(() => Near(bus.transform.position, new Vector3(-40f, 0f, 100f)), 1500));
		Frames(50);
		Assert.True(Near(bus.transform.position, new Vector3(-40f, 0f, 100f)));
		Assert.Equal(bus.transform, Player.transform.parent);
		Assert.Equal(bus.transform, Remote(zed).transform.parent);
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}

	[Fact]
	public void Vessel_tour_boards_then_the_pilot_starts_and_pauses_it()
	{
		Arrive("Ada", true);
		GameObject vessel = GameObject.Find("Vessel_Tour");
		// The first click boards as pilot, the second starts the tour, the third pauses and the
		// fourth goes on.
		Clic("Declencheur_Visite");
		Frames(60);
		Assert.Equal(Player.transform, vessel.transform.parent); // boarded as its pilot
		Assert.False(VisiteOf(vessel).visite_lancee);
		Vector3 p0 = Player.transform.position;
		Clic("Declencheur_Visite"); // the pilot starts the tour
		Frames(20);
		Assert.True(VisiteOf(vessel).visite_lancee);
		Assert.True(Vector3.Distance(Player.transform.position, p0) > 1f);

		Clic("Declencheur_Visite"); // pause
		Frames(2);
		Vector3 paused = Player.transform.position;
		Frames(20);
		// No movement at all while paused.
		Assert.Equal(paused, Player.transform.position);
		Clic("Declencheur_Visite"); // go on
		// The tour ends near (100,0,100) with the player still piloting.
		Assert.True(Until(() => Near(Player.transform.position, new Vector3(100f, 0f, 100f)), 1500));
		Assert.Equal(Player.transform, vessel.transform.parent);
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}
	static VisiteGuidee VisiteOf(GameObject v) { return v.GetComponent<VisiteGuidee>(); }

	[Fact]
	public void Train_boarding_starts_its_run_with_the_player_seated()
	{
		Arrive("Ada", true);
		GameObject train = GameObject.Find("Train");
		Clic("Quai");
		Frames(60);
		// Clicking the quay seats the player on the train's chair01 and starts its run.
		Assert.True(On(Player, Chair(1, "Train")));
		Assert.True(train.GetComponent<WaypointsQuabetra>().visite_lancee);
		Assert.True(Until(() => Near(train.transform.position, new Vector3(-60f, 0f, 60f)), 1500));
		Frames(20);
		// At (-60,0,60) the run has ended and the player is still exactly on his chair.
		Assert.False(train.GetComponent<WaypointsQuabetra>().visite_lancee);
		Assert.True(On(Player, Chair(1, "Train")));
		Assert.True(Near(Player.transform.position, Chair(1, "Train").position, 0.01f));
	}

	[Fact]
	public void A_route_set_on_a_post_drives_the_object_it_names_from_where_that_object_stands()
	{
		Arrive("Ada", true);
		GameObject gondole = new GameObject("Gondole"), poste = new GameObject("Poste_Gondole");
		gondole.AddComponent<CharacterController>();
		// The post stands at (-50,0,-50) while the gondola starts at the origin, so a route taken
		// from the post would head towards negative z.
		poste.transform.position = new Vector3(-50f, 0f, -50f);
		WaypointsQuabetra wq = poste.AddComponent<WaypointsQuabetra>();
		wq.objet_a_deplacer = gondole; wq.tourner_en_boucle = wq.revenir_a_position_originale = false; wq.vitesse_objet_a_deplacer = 10f;
		// From the origin the route runs 10, about 14.1 and 10 units, about 34 in all, ending at
		// (20,0,20).
		wq.Liste_waypoints = new[] { new Vector3(0f, 0f, 10f), new Vector3(10f, 0f, 20f), new Vector3(20f, 0f, 20f) }
			.Select(p => { GameObject wp = new GameObject("WP"); wp.transform.position = p; return wp; }).ToArray();
		// Up to 1500 frames, stopping once the gondola reaches the last waypoint.
		for (int i = 0; i < 1500 && !Near(gondole.transform.position, new Vector3(20f, 0f, 20f)); i++)
		{
			Frames(1);
			Assert.True(gondole.transform.position.z > -1f); // never off towards the post
		}
		Assert.True(Near(gondole.transform.position, new Vector3(20f, 0f, 20f)));
	}

	[Fact]
	public void Ferry_post_relaunches_its_crossing_and_the_base_loops()
	{
		Arrive("Ada", true);
		GameObject bac = GameObject.Find("Bac"), plateforme = GameObject.Find("Plateforme");
		Vector3 quai = new Vector3(-20f, 0f, -30f);
		Assert.True(Near(bac.transform.position, quai, 0.01f)); // crossed once at the start, back at its quay
		Clic("Borne_Bac");
		Frames(30);
		// The post click sends the ferry away from its quay.
		Assert.False(Near(bac.transform.position, quai, 1f));
		// It comes back and stays there.
		Assert.True(Until(() => Near(bac.transform.position, quai, 0.01f), 1500));
		Frames(30);
		Assert.True(Near(bac.transform.position, quai, 0.01f));

		Vector3 b0 = plateforme.transform.position;
		Frames(3);
		// The base moves by itself: more than 0.3 in 3 frames.
		Assert.False(Near(plateforme.transform.position, b0, 0.3f));
	}

	[Fact]
	public void Transport_path_carries_the_player_with_movement_off_and_camera_zoomed_out_then_gives_all_back()
	{
		Arrive("Ada", true);
		WowCamera_003 cam = Camera.main.GetComponent<WowCamera_003>();
		float zoom = cam.get_zoom_value();
		Enter("Transport");
		Frames(2);
		Assert.False(Player.GetComponent<MoveController>().enabled);
		// On the path, movement is off and the camera is at its farthest zoom.
		Assert.Equal(cam.maxDistance, cam.get_zoom_value());
		Assert.True(Until(() => Player.GetComponent<MoveController>().enabled, 1500));
		Assert.True(Near(Player.transform.position, new Vector3(10f, 10f, -40f)));
		// At the end the player stands at (10,10,-40), with movement back on and the earlier zoom
		// restored.
		Assert.Equal(zoom, cam.get_zoom_value());
	}

	[Fact]
	public void Car_zone_and_moving_base_carry_the_player_and_the_others_see_it()
	{
		Peer zed = InSpatioport("Zed");
		Arrive("Ada");
		GameObject bac = GameObject.Find("Bac"), plateforme = GameObject.Find("Plateforme");
		Enter("Pont");
		Assert.Equal(bac.transform, Player.transform.parent);
		// Entering the bridge zone puts the player in the ferry and stops his own transform
		// sender.
		Assert.False(Player.GetComponent<NetworkTransformSender>().enabled);
		Assert.Contains(zed.Replies("ChildV"), r => r.GetUtfString("nom_v") == "Bac" && r.GetBool("on"));
		zed.Send("ChildV", "nom_v", "Bac", "on", true);
		Frames(2);
		// The others are told with ChildV on, and their ChildV puts their avatar in the ferry
		// here.
		Assert.Equal(bac.transform, Remote(zed).transform.parent);
		Vector3 p0 = Player.transform.localPosition;
		Clic("Borne_Bac");
		Frames(30);
		// The ferry travels more than 3 units from its quay while the player's place in it holds
		// to within 0.01.
		Assert.True(Near(Player.transform.localPosition, p0, 0.01f) && Vector3.Distance(bac.transform.position, new Vector3(-20f, 0f, -30f)) > 3f);
		GameObject.Find("Pont").SendMessage("OnTriggerExit", Player.GetComponent<CharacterController>());
		Assert.Null(Player.transform.parent);
		Assert.True(Player.GetComponent<NetworkTransformSender>().enabled);
		// Leaving sends ChildV off and turns the sender back on.
		Assert.Contains(zed.Replies("ChildV"), r => !r.GetBool("on"));

		plateforme.SendMessage("OnTriggerEnter", Player.GetComponent<CharacterController>());
		Assert.Equal(plateforme.transform, Player.transform.parent);
		Vector3 offset = Player.transform.localPosition;
		float run = 0f;
		// Adds up the base's movement frame by frame over 20 frames.
		for (int i = 0; i < 20; i++) { Vector3 b = plateforme.transform.position; Frames(1); run += Vector3.Distance(b, plateforme.transform.position); }
		Assert.True(run > 2f);
		// Scaling by (1,0,1) drops the height, so only horizontal drift counts; it must stay under
		// 0.01 while the base runs more than 2 units.
		Assert.True(Near(Vector3.Scale(Player.transform.localPosition - offset, new Vector3(1f, 0f, 1f)), Vector3.zero, 0.01f));
		plateforme.SendMessage("OnTriggerExit", Player.GetComponent<CharacterController>());
		Assert.Null(Player.transform.parent);
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}

	[Fact]
	public void Pilot_locks_a_cargo_on_his_ship_and_unlocks_it()
	{
		Arrive("Ada", true);
		// Offline, clicking the pilot's seat boards the player as pilot, who then takes the vessel
		// to Hangar.
		Chair(0).SendMessage("OnMouseUp");
		Frames(20);
		Menu("Scenes");
		Menu("Hangar");
		Assert.True(Until(() => Active == "Hangar" && Host.InWorld(), 1500));
		Frames(700);
		GameObject zone = GameObject.Find("Zone_Cargo"), cargo = GameObject.Find("Cargo");
		zone.SendMessage("OnTriggerEnter", Player.GetComponent<CharacterController>());
		Frames(1);
		// Standing in the cargo zone draws a LOCK button.
		Assert.Contains("LOCK", GUI.Drawn);
		GUI.Click("LOCK");
		Frames(1);
		// The test sends OnTriggerStay after the click, before checking that the cargo sits on the
		// ship.
		zone.SendMessage("OnTriggerStay", Player.GetComponent<CharacterController>());
		Assert.Equal(GameObject.Find("Vessel_Alpha").transform, cargo.transform.parent);
		Frames(1);
		// Once locked, the button reads "UN\nLOCK" on two lines, and clicking it detaches the
		// cargo.
		Assert.Contains("UN\nLOCK", GUI.Drawn);
		GUI.Click("UN\nLOCK");
		Frames(1);
		Assert.Null(cargo.transform.parent);
	}

	[Fact]
	public void Waggon_seats_the_player_on_a_free_numbered_seat_once()
	{
		Peer zed = InSpatioport("Zed");
		Arrive("Ada");
		// Seat numbers start at 0 while the seat names start at 1, so seat "0" is Siege1.
		zed.Send("AdSt", "choosenSeat", "0", "shipID", "Waggon", "base", Application.productName);
		Frames(3);
		Assert.Equal(GameObject.Find("Siege1").transform, Remote(zed).transform.parent);
		GameObject.Find("Siege1").SendMessage("OnMouseDown"); // taken
		Frames(3);
		Assert.Null(Player.transform.parent);
		GameObject.Find("Siege2").SendMessage("OnMouseDown");
		Frames(3);
		Assert.Equal(GameObject.Find("Siege2").transform, Player.transform.parent);
		Assert.False(Player.GetComponent<MoveController>().enabled);
		// The free Siege2 is therefore reported as seat "1" with the player's id.
		Assert.Contains(zed.Replies("UpSt"), r => r.GetUtfString("shipID") == "Waggon" && r.GetUtfString("seat") == "1" && r.GetInt("sid") == StaticSwitches.sfs_id);
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}
}
