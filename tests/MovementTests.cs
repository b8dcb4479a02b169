// Moving the avatar, driven as a player drives it: keys and axes, on-screen buttons, the menus, then frames run.
using System.Linq;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MovementTests : World
{
	/// <summary>
	/// Path prefix of the PC interface menus; the tests append a panel and button name to it and
	/// hand the whole path to Host.Click.
	/// </summary>
	const string Menu = "Interface/Interface_PC/";

	/// <summary>
	/// Logs in from the Login scene and waits until the player stands in the world. An empty
	/// password picks the Bt_Avatar_MB button and any other password the Bt_Avatar_A button. atBase
	/// runs once the active scene reads scene_multi_00 and before the wait for InWorld, so a test
	/// can change scene options before the avatar is placed.
	/// </summary>
	static void Arrive(string name = "Ada", bool offline = true, string password = "", System.Action atBase = null)
	{
		SceneManager.LoadScene("Login");
		// Three frames let the Login scene build its panel before LoginPanel looks it up.
		Frames(3);
		InterfaceController ui = Host.LoginPanel();
		ui.isOffline.isOn = offline;
		ui.usernameField.text = name;
		ui.user_passwordField.text = password;
		Host.Click(password == "" ? "Bt_Avatar_MB" : "Bt_Avatar_A");
		Assert.True(Until(() => Active == "scene_multi_00", 300));
		atBase?.Invoke();
		Assert.True(Until(Host.InWorld, 1500));
		Frames(700); // past the loading timer and the fade in
		// Clearing the log here leaves only lines from the test's own steps for AssertNoException
		// to check.
		Debug.Logged.Clear();
	}

	/// <summary>
	/// Each access looks the object up again, so these properties follow a player, avatar or camera
	/// that was replaced since the last call.
	/// </summary>
	static Transform Player { get { return GameObject.Find("LocalPlayer").transform; } }
	static Animator Anim { get { return Host.LocalAvatar().GetComponent<Animator>(); } }
	static WowCamera_003 Cam { get { return Find<WowCamera_003>("Main Camera"); } }
	/// <summary>
	/// Holds the key for the given frames, releases it and runs one more frame so the release is
	/// seen before the next step.
	/// </summary>
	static void Press(string key, int frames = 1) { Input.SetKey(key, true); Frames(frames); Input.SetKey(key, false); Frames(1); }
	static void Press(KeyCode key, int frames = 1) { Input.SetKey(key, true); Frames(frames); Input.SetKey(key, false); Frames(1); }
	/// <summary>
	/// Returns the straight-line distance covered while the vertical axis is held at 1 for the
	/// given frames, counting the one frame after release. At 50 frames a second, Walk(50) at 3 m/s
	/// gives about 3 m, so each pace in these tests reads as metres per second.
	/// </summary>
	static float Walk(int frames)
	{
		Vector3 start = Player.position;
		Input.SetAxis("Vertical", 1f); Frames(frames); Input.SetAxis("Vertical", 0f); Frames(1);
		return Vector3.Distance(start, Player.position);
	}
	/// <summary>
	/// Both the exact height 0 and the Animator flag must hold. An avatar that is down but still
	/// flagged as flying fails, and so does one flagged grounded above the floor.
	/// </summary>
	static bool Grounded() { return Player.position.y == 0f && Anim.GetBool("Grounded"); }
	/// <summary>
	/// Matches any logged line that contains the word Exception, whatever its log level.
	/// </summary>
	static void AssertNoException() { Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception")); }

	[Fact]
	public void Walking_turning_and_stopping_move_the_avatar_and_set_its_Animator()
	{
		Arrive();
		Input.SetAxis("Vertical", 1f);
		Frames(50);
		Assert.Equal(0.1f, Anim.GetFloat("Speed")); // walking at gear F1
		Assert.True(Anim.GetBool("Grounded"));
		Input.SetAxis("Vertical", 0f);
		Frames(1);
		Assert.Equal(0f, Anim.GetFloat("Speed"));
		Assert.Equal(0f, Player.eulerAngles.y, 3);

		Input.SetAxis("Horizontal", 1f);
		Frames(10);
		Input.SetAxis("Horizontal", 0f);
		Assert.Equal(30f, Player.eulerAngles.y, 2); // rotateSpeed 3 per step, once
		Assert.InRange(Walk(50), 2.9f, 3.1f); // 3 m/s, forward where it faces
		// The 30-degree heading sends part of the walk along +x: 3 m × sin 30° = 1.5 m.
		Assert.True(Player.position.x > 20.5f);
		Assert.True(Grounded());
		AssertNoException();
	}

	[Fact]
	public void Speed_gears_F1_to_F5_set_the_pace()
	{
		Arrive();
		// Press runs a frame after the release, so gear F3 is in effect before the axis is set.
		Press("f3");
		Input.SetAxis("Vertical", 1f);
		Frames(50);
		Assert.Equal(1f, Anim.GetFloat("Speed")); // running
		Input.SetAxis("Vertical", 0f);
		Press("f2");
		// Each Walk(50) covers the pace of one second: about 6 m at F2, 15 m at F5 and 3 m at F1.
		Assert.InRange(Walk(50), 5.9f, 6.1f);
		Press("f5");
		Assert.InRange(Walk(50), 14.9f, 15.1f);
		Press("f1");
		Assert.InRange(Walk(50), 2.9f, 3.1f);
	}

	[Fact]
	public void Space_flies_and_hovers_down_lands_x_sits_in_lotus_and_up_stands()
	{
		Arrive();
		// Holding space for 50 frames lifts the avatar to about 1 m. Precision 1 compares the
		// height to one decimal.
		Press("space", 50);
		Assert.Equal(1f, Player.position.y, 1);
		Assert.False(Anim.GetBool("Grounded"));
		// A further 100 frames with no key held check that the height stays put instead of falling
		// back.
		Frames(100);
		Assert.Equal(1f, Player.position.y, 1); // hovers
		Input.SetAxis("Vertical", 1f);
		Frames(5);
		Input.SetAxis("Vertical", 0f);
		// Speed 1 while airborne, against 0.1 when walking at F1, tells flight apart from walking.
		Assert.Equal(1f, Anim.GetFloat("Speed")); // flying forward

		// The down button is held rather than pressed, since the descent takes many frames; Until
		// allows up to 100 of them.
		Input.SetKey(KeyCode.JoystickButton1, true); // down
		Assert.True(Until(Grounded, 100));
		Input.SetKey(KeyCode.JoystickButton1, false);
		Frames(5);
		Assert.False(Anim.GetBool("Lotus"));

		Press("x");
		Assert.True(Anim.GetBool("Lotus"));
		// The up button pressed on the ground ends lotus, and the avatar stays grounded instead of
		// lifting off.
		Press(KeyCode.JoystickButton0); // up: stands
		Assert.False(Anim.GetBool("Lotus"));
		Assert.True(Grounded());
		Press("x");
		Input.SetAxis("Vertical", 1f); // walking off also stands
		Frames(2);
		Input.SetAxis("Vertical", 0f);
		Assert.False(Anim.GetBool("Lotus"));
		AssertNoException();
	}

	[Fact]
	public void Where_the_scene_forbids_flying_space_only_jumps_and_gravity_brings_the_avatar_down()
	{
		// PointCom takes the default scene options: flying off
		Arrive(atBase: () => Find<MultiSceneControler>("NetworkController").options_scenes_defaut.activer_fly = false);
		// Checks that the option set in atBase has reached the player's MoveController before any
		// input is given.
		Assert.False(Player.GetComponent<MoveController>().activate_fly);
		Input.SetKey("space", true);
		Frames(25);
		// top records the height reached while space is still held. With flying off it only has to
		// pass 0.2.
		float top = Player.position.y;
		Assert.True(top > 0.2f);
		Input.SetKey("space", false);
		// Once space is released, the avatar must come back to height 0 and grounded within 150
		// frames without any down key.
		Assert.True(Until(Grounded, 150));
	}

	[Fact]
	public void In_the_water_moving_swims_with_the_swim_collider_down_and_landing_ends_the_swim()
	{
		Arrive();
		// Twenty-five frames of space lift the avatar off the ground first, so the swim starts in
		// the air.
		Press("space", 25);
		StaticSwitches.swimming = true; // what the lake's water volume does (no script of the project sets it)
		Input.SetAxis("Vertical", 1f);
		Frames(5);
		Input.SetAxis("Vertical", 0f);
		// Moving while swimming must set the WaterTrig box collider's center to (0, -0.0151, 0).
		Assert.Equal(new Vector3(0f, -0.0151f, 0f), GameObject.FindWithTag("WaterTrig").GetComponent<BoxCollider>().center);
		Assert.Equal(0f, Anim.GetFloat("Speed")); // no flying animation
		// Holding x brings the avatar down. Reaching the ground must clear the static swimming
		// flag.
		Input.SetKey("x", true);
		Assert.True(Until(Grounded, 100));
		Input.SetKey("x", false);
		Assert.False(StaticSwitches.swimming);
	}

	[Fact]
	public void Android_buttons_fly_zoom_and_gear_and_chat_menu_and_joystick_stay_exclusive_and_freeze_moves()
	{
		// The Android interface is switched on before login; the rest of the test reads the
		// Android panel of the Interface object.
		Inworld.Android();
		Arrive();
		GameObject android = Find<GlobalInterfaceController>("Interface").Panel_interface_Android;
		InterfaceMenuController_Android menu = android.GetComponent<InterfaceMenuController_Android>();
		Assert.True(menu.PanelJoystick.activeSelf);
		// While the joystick panel shows, horizontal mouse orbit on the camera stays off.
		Assert.False(Cam.allowMouseInputX);

		var up = Find<Button_Joystick_up>("Bt_Up");
		// The pointer handlers are called directly with a null event. Holding up for 50 frames
		// lifts the avatar to about 1 m, as 50 frames of space do.
		up.OnPointerDown(null); Frames(50); up.OnPointerUp(null); Frames(2);
		Assert.Equal(1f, Player.position.y, 1);
		var down = Find<Button_Joystick_down>("Bt_Down");
		down.OnPointerDown(null);
		Assert.True(Until(Grounded, 100));
		down.OnPointerUp(null); Frames(2);

		// The zoom is read before zooming. Ten frames held on zoom in must bring the camera
		// exactly 1 unit nearer, not 1 unit per frame.
		float distance = Cam.get_zoom_value();
		var zoom_in = Find<Button_Joystick_zoom_in>("Bt_ZoomIn");
		zoom_in.OnPointerDown(null); Frames(10); zoom_in.OnPointerUp(null); Frames(5);
		Assert.Equal(distance - 1f, Cam.get_zoom_value(), 3);

		Host.Click("Bt_F3");
		// After the click, Bt_F3 shows the clicked sprite while Bt_F1 shows the plain one.
		Assert.Same(menu.image_bt_clicked, Find<Image>("Bt_F3").sprite);
		Assert.Same(menu.image_bt, Find<Image>("Bt_F1").sprite);
		// On Android, F3 covers about 9 m in 50 frames, a pace of 9 m/s.
		Assert.InRange(Walk(50), 8.9f, 9.1f);

		Host.Click("Bt_Main_Menu"); // the menu closes the joystick and freezes movement and camera
		Assert.True(menu.PanelMenu.activeSelf);
		Assert.False(menu.PanelJoystick.activeSelf);
		Assert.False(Cam.enabled);
		// While the menu is open, Walk must return exactly 0.
		Assert.Equal(0f, Walk(20));
		Host.Click("Bt_Chat"); // the chat closes the menu, still frozen
		Assert.False(menu.PanelMenu.activeSelf);
		Assert.True(Find<Animator>("Panel_Chat").GetBool("panelOpen"));
		Assert.Equal(0f, Walk(20));
		Host.Click("Bt_Joystick"); // the joystick closes the chat: free again
		Assert.False(Find<Animator>("Panel_Chat").GetBool("panelOpen"));
		Assert.True(menu.PanelJoystick.activeSelf);
		Assert.True(Cam.enabled);
		// Gear F3 still holds after the panels close: 20 frames at 9 m/s is 20 / 50 × 9 = 3.6 m,
		// inside 3.5 to 3.7.
		Assert.InRange(Walk(20), 3.5f, 3.7f);
		AssertNoException();
	}

	// a second user in PointCom, seen here as "remote_<id>"
	static Peer Bob()
	{
		// Registers Bob and logs him in as a Peer, then sends UpdBase with his name and type B and
		// joins PointCom. It waits up to 100 frames for his "remote_" object to appear here, and
		// runs 5 more frames before returning him.
		Peer.Register("Bob", "pw");
		var bob = new Peer("Bob");
		bob.Send("UpdBase", "username", "Bob", "base", "", "type", "B");
		bob.Sfs.Send(new Sfs2X.Requests.JoinRoomRequest("PointCom"));
		Assert.True(Until(() => GameObject.Find("remote_" + bob.Sfs.MySelf.Id) != null, 100));
		Frames(5);
		return bob;
	}

	static ISFSObject LastTransform(Peer peer)
	{
		// Scans every object message the peer received and returns the last one whose _cmd is "t",
		// or null when none arrived.
		return peer.Events.Where(e => e.Type == Sfs2X.Core.SFSEvent.OBJECT_MESSAGE).Select(e => (ISFSObject)e.Params["message"])
			.LastOrDefault(m => m.GetUtfString("_cmd") == "t");
	}

	[Fact]
	public void Anims_and_dances_from_the_menu_play_here_go_out_with_the_transform_and_play_on_the_others_avatars()
	{
		Arrive(offline: false);
		Peer bob = Bob();
		Host.Click(Menu + "Panel_MenuMain/Content/Player Anims");
		Host.Click(Menu + "Panel_MenuAnims/Content/Wave");
		Assert.Equal(5f, Anim.GetFloat("NoPAnim"));
		Assert.Equal("PlayerAnims", Anim.currentState);
		Assert.Equal(105, LastTransform(bob).GetInt("anim"));
		Host.Click(Menu + "Panel_MenuAnims/Content/Dance");
		Host.Click(Menu + "Panel_MenuAnims/Content/Salsa 2");
		Assert.Equal(2f, Anim.GetFloat("NoDanse"));
		Assert.Equal(202, LastTransform(bob).GetInt("anim"));

		// Bob dances: his avatar here plays the dance where he stands
		var t = new SFSObject();
		t.PutUtfString("_cmd", "t");
		// NetworkTransform writes position (21, 0, 3), an identity rotation and anim 204 into t,
		// next to the _cmd key. Bob sends it to his last joined room.
		new NetworkTransform(new Vector3(21f, 0f, 3f), Quaternion.identity, 204).ToSFSObject(t);
		bob.Sfs.Send(new Sfs2X.Requests.ObjectMessageRequest(t, bob.Sfs.LastJoinedRoom));
		Frames(30);
		Animator remote = GameObject.Find("remote_" + bob.Sfs.MySelf.Id).GetComponent<Animator>();
		Assert.Equal(4f, remote.GetFloat("NoDanse"));
		Assert.Equal("PlayerAnims", remote.currentState);
		// After 30 frames Bob's avatar here must be dancing in the PlayerAnims state, at the x of
		// 21 that the message carried.
		Assert.Equal(21f, remote.transform.position.x, 1);
		AssertNoException();
	}

	[Fact]
	public void The_legacy_clip_avatar_sits_on_a_chair_and_plays_its_clips()
	{
		// Loads a scene of avatars driven by legacy Animation components and runs two frames so
		// their start clips play.
		SceneManager.LoadScene("LegacyAvatars");
		Frames(2);
		Assert.Equal("sit", Find<Animation>("SimpleMove06_Assis").playing);
		Animation standing = Find<Animation>("SimpleMove06");
		Assert.Equal("idle", standing.clip.name);
		Assert.Null(standing.playing);
		// SendMessage calls Dance1 on the object's components, and the Animation then plays the
		// dance1 clip.
		standing.SendMessage("Dance1");
		Assert.Equal("dance1", standing.playing);
	}

	[Fact]
	public void Free_camera_leaves_the_avatar_flies_with_the_keys_hides_the_interface_and_Escape_brings_all_back()
	{
		Arrive();
		Vector3 stand = Player.position;
		Host.Click(Menu + "Panel_MenuMain/Content/Options");
		// The toggle is clicked through OnPointerClick with a null event. One frame later the
		// camera follows CameraLibre, GameInterface is gone and the profile display is off.
		Find<Toggle>("Toggle_DetachCamera").OnPointerClick(null);
		Frames(1);
		Transform libre = GameObject.Find("CameraLibre").transform;
		Assert.Same(libre, Cam.target);
		Assert.Null(GameObject.Find("GameInterface"));
		Assert.False(Profil_avatar.display);
		// Walk measures the avatar, which must not move while the free camera has the keys.
		Assert.Equal(0f, Walk(50));
		Press("space", 25);
		// Space lifts the free camera above 0.4, and it ends up more than 3 units from where the
		// avatar stands.
		Assert.True(libre.position.y > 0.4f && Vector3.Distance(libre.position, stand) > 3f);
		// The camera keeps its zoom distance to the free-camera target.
		Assert.Equal(Cam.get_zoom_value(), Vector3.Distance(Cam.transform.position, libre.position), 2);

		// Escape restores each part: the camera target is back on the player, the interface and
		// profile display return, the toggle is off and walking is at F1 pace.
		Press(KeyCode.Escape);
		Assert.Same(Player, Cam.target);
		Assert.NotNull(GameObject.Find("GameInterface"));
		Assert.True(Profil_avatar.display);
		Assert.False(Find<Toggle>("Toggle_DetachCamera").isOn);
		Assert.InRange(Walk(50), 2.9f, 3.1f);
		Assert.True(Grounded());
		AssertNoException();
	}

	[Fact]
	public void Home_takes_the_player_to_ArriveeHomeLamda_and_sends_the_position()
	{
		Arrive(offline: false);
		Peer bob = Bob();
		Host.Click(Menu + "Panel_MenuMain/Content/Home");
		Assert.Equal("Teleport", Find<Animation>("Main Camera").playing); // the camera's one fade clip
		// The clip is checked right after the click; the move itself comes within the 60 frames
		// that follow.
		Frames(60);
		Assert.Equal(GameObject.Find("ArriveeHomeLamda").transform.position, Player.position);
		ISFSObject sent = LastTransform(bob);
		// The sent position is rebuilt from the x, y and z floats of the last "t" message Bob got.
		Assert.Equal(new Vector3(10f, 0f, -40f), new Vector3(sent.GetFloat("x"), sent.GetFloat("y"), sent.GetFloat("z")));
	}

	[Fact]
	public void Home_of_a_level_111111_player_is_ArriveeGM_and_a_vehicle_he_rides_goes_with_him()
	{
		// Una is registered at level 111111 and logs in with a password, which makes Arrive click
		// Bt_Avatar_A.
		Peer.Register("Una", "pw", "F", "111111");
		Arrive("Una", password: "pw");
		GameObject cart = new GameObject("Chariot"); // the player rides it, as a seat leaves him
		cart.transform.position = Player.position;
		// With the player parented to the cart and the cart set as the linked vehicle, Home must
		// move the cart to ArriveeGM, and the player, as its child, ends at the same point.
		Player.SetParent(cart.transform);
		VehiculeSeatController.vehicule_linked_to_player = cart;
		Host.Click(Menu + "Panel_MenuMain/Content/Home");
		Frames(60);
		Assert.Equal(GameObject.Find("ArriveeGM").transform.position, cart.transform.position);
		Assert.Equal(cart.transform.position, Player.position);
	}

	[Fact]
	public void Footsteps_sound_when_the_ground_enters_the_foot_and_not_for_other_colliders()
	{
		Arrive();
		// The Foot source is looked up under the local avatar; played lists the clips it has
		// played.
		AudioSource foot = Host.LocalAvatar().Find("Foot").GetComponent<AudioSource>();
		// OnTriggerEnter is sent by hand. The Sphere's collider must play nothing, while the
		// Ground's collider must play exactly one clip, named Footstep.
		foot.SendMessage("OnTriggerEnter", GameObject.Find("Sphere").GetComponent<Collider>());
		Assert.Empty(foot.played);
		foot.SendMessage("OnTriggerEnter", GameObject.Find("Ground").GetComponent<Collider>());
		Assert.Equal("Footstep", foot.played.Single().name);
	}

	[Fact]
	public void Camera_follows_behind_orbits_on_right_drag_when_allowed_zooms_within_bounds_and_comes_back_behind()
	{
		Arrive();
		WowCamera_003 cam = Cam;
		// At arrival the camera sits 5 units from the player's position plus targetOffset.
		Assert.Equal(5f, Vector3.Distance(cam.transform.position, Player.position + cam.targetOffset), 2);
		Input.SetAxis("Horizontal", 1f); // turning and walking: the camera eases back behind
		Frames(15);
		Input.SetAxis("Horizontal", 0f);
		Walk(100);
		// Precision 0 compares the yaws to whole degrees, so after 100 frames of walking the
		// camera must be fully back behind the player.
		Assert.Equal(Player.eulerAngles.y, cam.transform.eulerAngles.y, 0);

		float yaw = cam.transform.eulerAngles.y;
		// With allowMouseInputX false, a right drag must leave the yaw unchanged. Once it is
		// allowed, five frames of Mouse X at 1 turn the camera 20 degrees, 4 degrees a frame.
		cam.allowMouseInputX = false;
		Input.SetMouseButton(1, true); Input.SetAxis("Mouse X", 1f);
		Frames(1);
		Assert.Equal(yaw, cam.transform.eulerAngles.y, 2);
		cam.allowMouseInputX = true;
		Frames(5);
		Input.SetMouseButton(1, false); Input.SetAxis("Mouse X", 0f);
		Assert.Equal(yaw + 20f, cam.transform.eulerAngles.y, 2);
		// init_pos_camera puts the camera's yaw back on the player's at once, with no frames run.
		cam.init_pos_camera();
		Assert.Equal(Player.eulerAngles.y, cam.transform.eulerAngles.y, 2);

		Input.SetAxis("Mouse ScrollWheel", 1f);
		Frames(5);
		Input.SetAxis("Mouse ScrollWheel", 0f);
		// Five frames of scroll wheel at 1 stop at minDistance. zoomer_to_value(50) is held to
		// maxDistance.
		Assert.Equal(cam.minDistance, cam.get_zoom_value());
		cam.zoomer_to_value(50f);
		Assert.Equal(cam.maxDistance, cam.get_zoom_value());
		Frames(1);
		// One frame later the camera really stands at maxDistance from the target point, not just
		// reporting it.
		Assert.Equal(cam.maxDistance, Vector3.Distance(cam.transform.position, Player.position + cam.targetOffset), 2);
	}
}
