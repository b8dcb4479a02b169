// The in-world menus (PC and Android), options, HUD, AI zone and quitting, driven as a player drives them.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Helpers shared by the interface tests: arriving in PointCom and the menus' buttons.</summary>
public static class Inworld
{
	/// <summary>
	/// Found by tag on every access, so it follows whichever interface the current scenes hold.
	/// </summary>
	public static GlobalInterfaceController Global { get { return GameObject.FindWithTag("GlobalInterfaceController").GetComponent<GlobalInterfaceController>(); } }
	/// <summary>
	/// The PC menu controller held by the global interface.
	/// </summary>
	public static InterfaceMenuController_PC Pc { get { return Global.contr_PC; } }

	/// <summary>Logs in from the login scene until the base scene is loaded.</summary>
	public static void Login(string name, bool offline, string password = null, int language = 0, string avatar = "Bt_Avatar_MB")
	{
		SceneManager.LoadScene("Login");
		Engine.RunFrames(3);
		InterfaceController ui = Host.LoginPanel();
		ui.isOffline.isOn = offline;
		ui.usernameField.text = name;
		if (password != null) ui.user_passwordField.text = password;
		ui.dropdown_choix_langue.value = language;
		Host.Click(avatar);
		Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "scene_multi_00", 300));
	}
	public static void InPointCom()
	{
		// Both conditions are needed, because PointCom can already be the active scene while the
		// loading panel is still up; the wait allows up to 1000 polls.
		Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "PointCom" && !Host.LoadingPanel().activeSelf, 1000));
	}
	public static void Arrive(string name, bool offline = false, string password = null, string avatar = "Bt_Avatar_MB")
	{
		// Always logs in with language index 0.
		Login(name, offline, password, 0, avatar);
		InPointCom();
	}

	/// <summary>A phone: the device the player runs on, before the login scene is loaded.</summary>
	public static void Android() { Application.platform = RuntimePlatform.Android; }

	/// <summary>
	/// The button is looked up under the main menu panel's Content child; it returns null when no
	/// button has that name.
	/// </summary>
	public static Transform MenuButton(string name) { return Pc.Panel_MenuMain.transform.Find("Content/" + name); }
	public static string[] Buttons(Transform menu)
	{
		// Only texts whose parent is tagged Bouton_menu are counted, so titles and other labels in
		// the panel are skipped. The order is the hierarchy order that GetComponentsInChildren
		// returns.
		return menu.GetComponentsInChildren<Text>().Where(t => t.transform.parent.CompareTag("Bouton_menu")).Select(t => t.text).ToArray();
	}
	/// <summary>Clicks a button of the PC main menu; the menu is rebuilt at the end of the frame.</summary>
	public static void ClickMenu(string name)
	{
		Host.Click(MenuButton(name).GetComponent<Button>());
		// One frame is run so the next lookup finds the rebuilt menu.
		Engine.RunFrames(1);
	}
}

public class MenuTests : World
{
	/// <summary>
	/// Clears the world delegate so one test's scene edits cannot reach the next test, then runs
	/// the base cleanup.
	/// </summary>
	public override void Dispose() { Host.WorldSettings = null; base.Dispose(); }
	static InterfaceMenuController_PC Pc { get { return Inworld.Pc; } }
	/// <summary>
	/// The button's normal colour is what marks its panel as open: orange (1, 0.64, 0) while open
	/// and white while closed.
	/// </summary>
	static Color Normal(string button) { return Inworld.MenuButton(button).GetComponent<Button>().colors.normalColor; }

	[Fact]
	public void Pc_main_menu_buttons_open_and_close_their_panels()
	{
		Inworld.Arrive("Ada", offline: true);
		// The full button list, in order, for an offline player with the default scene options.
		Assert.Equal(new[] { "Chat", "Options", "Scenes", "Player Anims", "Effects", "Mounts", "Cloakroom", "Dashboard", "Home", "Quit" }, Inworld.Buttons(Pc.Panel_MenuMain.transform));
		var panels = new[] { ("Chat", Pc.Panel_Chat), ("Scenes", Pc.Panel_MenuSceneTeleport), ("Options", Pc.Panel_MenuOptions),
			("Player Anims", Pc.Panel_MenuAnims), ("Effects", Pc.Panel_MenuEffects), ("Mounts", Pc.Panel_MenuMounts), ("Cloakroom", Pc.Panel_MenuVestiaire), ("Dashboard", Pc.Panel_Dashboard) };
		// For each button, a first click opens its panel and turns the button orange; a second
		// click closes the panel and turns it white again.
		foreach (var (button, panel) in panels)
		{
			Inworld.ClickMenu(button);
			Assert.True(panel.activeSelf, button);
			// Only the first three entries of the anims panel are checked.
			if (button == "Player Anims") Assert.Equal(new[] { "Dance", "Blow Kiss", "Idle Question" }, Inworld.Buttons(panel.transform).Take(3));
			Assert.Equal(new Color(1f, 0.64f, 0f), Normal(button));
			Inworld.ClickMenu(button);
			Assert.False(panel.activeSelf, button);
			Assert.Equal(Color.white, Normal(button));
		}

		// another menu closes the open one
		Inworld.ClickMenu("Options");
		// Opening the Dashboard closes Options without Options being clicked, and resets its
		// colour.
		Inworld.ClickMenu("Dashboard");
		Assert.False(Pc.Panel_MenuOptions.activeSelf);
		Assert.Equal(Color.white, Normal("Options"));
		Assert.Equal("Centralize", Pc.Panel_Dashboard.GetComponent<DashboardController>().title_list.text);
	}

	[Fact]
	public void Scene_options_and_rights_decide_the_buttons()
	{
		// The delegate edits the scene options and the scene list before the login, so the menu is
		// built from the edited values.
		Host.WorldSettings = msc =>
		{
			// Anims and Mounts are switched off, so both are missing from the button list checked
			// below.
			msc.options_scenes_defaut.Menu_Anims_actif = msc.options_scenes_defaut.Menu_Mounts_actif = false;
			msc.options_scenes_defaut.Menu_Vestiaire_actif = true;
			// With an empty cloakroom list, the Cloakroom panel still opens but its previous and
			// next buttons stay hidden.
			msc.GetComponent<Vestiaire_controller>().vestiaires = new Vestiaire[0];
			// Two scenes that are hidden from everyone's menu, one shown to unitors and the other
			// shown to centralisers.
			msc.liste_scenes = msc.liste_scenes.Concat(new[] {
				new SceneObject { nom_scene_UNITY = "Salle_U", nom_scene_AFFICHEENGAME = "Unitors' hall", options_scene = new SceneInterfaceProperties { inclure_dans_menu_scenes_tous = false, inclure_dans_menu_scenes_unitor = true } },
				new SceneObject { nom_scene_UNITY = "Salle_C", nom_scene_AFFICHEENGAME = "Centralisers' hall", options_scene = new SceneInterfaceProperties { inclure_dans_menu_scenes_tous = false, inclure_dans_menu_scenes_centralisateurs = true } } }).ToArray();
		};
		// The fourth argument is "Centralisateur", so this player sees the centralisers' hall but
		// not the unitors' hall.
		Peer.Register("Cec", "pw", "M", "Centralisateur");
		Inworld.Arrive("Cec", offline: true, password: "pw");
		Assert.Equal(new[] { "Chat", "Options", "Scenes", "Effects", "Cloakroom", "Dashboard", "Home", "Quit" }, Inworld.Buttons(Pc.Panel_MenuMain.transform));
		Inworld.ClickMenu("Cloakroom");
		Assert.True(Pc.Panel_MenuVestiaire.activeSelf);
		Assert.False(Pc.BtsPrevNext_MenuVestiaire.activeSelf);
		Inworld.ClickMenu("Scenes");
		Assert.Contains("Centralisers' hall", Inworld.Buttons(Pc.Panel_MenuSceneTeleport.transform));
		Assert.DoesNotContain("Unitors' hall", Inworld.Buttons(Pc.Panel_MenuSceneTeleport.transform));
		Assert.False(Pc.Panel_MenuOptions_init_vessels.activeSelf); // the unitors' only, online

		GameObject.Find("Selle").SendMessage("OnMouseUp"); // the horse of PointCom, with no anims button in the menu
		Engine.RunFrames(2);
		// Clicking the saddle links the player to a vehicle even though the menu has no Mounts
		// button.
		Assert.NotNull(VehiculeSeatController.vehicule_linked_to_player);
		GameObject.Find("Teleport_v2_Walkers").SendMessage("OnTriggerEnter", GameObject.Find("LocalPlayer").GetComponent<Collider>()); // off the horse
		Engine.RunFrames(2);
		// The teleport trigger unlinks the player from the horse.
		Assert.Null(VehiculeSeatController.vehicule_linked_to_player);
	}

	[Fact]
	public void Unitor_online_gets_the_unitors_scenes_and_the_vessels_reset()
	{
		Host.WorldSettings = msc => msc.liste_scenes = msc.liste_scenes.Append(
			new SceneObject { nom_scene_UNITY = "Salle_U", nom_scene_AFFICHEENGAME = "Unitors' hall", options_scene = new SceneInterfaceProperties { inclure_dans_menu_scenes_tous = false, inclure_dans_menu_scenes_unitor = true } }).ToArray();
		// Registered with 111111 as the fourth argument and logged in online with Bt_Avatar_A; as
		// a unitor, this player gets the vessels reset option and the unitors' hall.
		Peer.Register("Una", "pw", "F", "111111");
		Inworld.Arrive("Una", password: "pw", avatar: "Bt_Avatar_A");
		Inworld.ClickMenu("Options");
		Assert.True(Pc.Panel_MenuOptions_init_vessels.activeSelf);
		Inworld.ClickMenu("Scenes");
		Assert.Contains("Unitors' hall", Inworld.Buttons(Pc.Panel_MenuSceneTeleport.transform));
	}

	[Fact]
	public void Android_menu_slides_in_with_its_submenus()
	{
		// The mounts list is replaced by a single Hoverboard entry that is included in the mount
		// menu, so the Mounts submenu holds exactly that entry and Main Menu.
		Host.WorldSettings = msc => msc.GetComponent<SpellController>().liste_montures.liste_spells_montures = new[] { new Spell_monture { nom = "Hoverboard", inclure_dans_menu_mount = true } };
		// Set before the login scene loads, so the scene builds the Android login panel instead of
		// the PC one.
		Inworld.Android();
		SceneManager.LoadScene("Login");
		Frames(3);
		Assert.Null(GameObject.Find("Interface_PC")); // the login panel of a phone
		Assert.NotNull(GameObject.Find("Interface_Android"));
		Inworld.Login("Ada", true);
		Inworld.InPointCom();
		InterfaceMenuController_Android android = Inworld.Global.contr_Android;
		// The Android controller becomes the current interface, and the PC/WebGL panel is hidden.
		Assert.Same(android, Inworld.Global.current_interface_controller);
		Assert.False(Inworld.Global.Panel_interface_PC_WebGL.activeSelf);
		Assert.True(android.PanelJoystick.activeSelf);
		// The main menu button opens the sliding panel, sets the menuOpen animator flag, hides the
		// joystick and switches the button sprite to Bt_Clicked.
		Host.Click("Interface/Interface_Android/Bt_Main_Menu");
		Assert.True(android.PanelMenu.activeSelf);
		Assert.True(android.MenuPanelAnim.GetBool("menuOpen"));
		Assert.False(android.PanelJoystick.activeSelf);
		Assert.Equal("Bt_Clicked", android.bt_main_menu.GetComponent<Image>().sprite.name);
		Assert.Equal("Menu", android.menu_title.text);
		// Unlike the PC menu, the list has no Chat or Dashboard button.
		Assert.Equal(new[] { "Options", "Scenes", "Player Anims", "Effects", "Mounts", "Cloakroom", "Home", "Quit" }, Inworld.Buttons(android.PanelMenu.transform));

		// A submenu takes its button's label as title and ends with a Main Menu button that leads
		// back to the "Menu" title.
		ClickAndroid(android, "Player Anims");
		Assert.Equal("Player Anims", android.menu_title.text);
		Assert.Equal("Main Menu", Inworld.Buttons(android.PanelMenu.transform).Last());
		ClickAndroid(android, "Main Menu");
		Assert.Equal("Menu", android.menu_title.text);
		ClickAndroid(android, "Mounts");
		Assert.Equal(new[] { "Hoverboard On", "Main Menu" }, Inworld.Buttons(android.PanelMenu.transform));
		// Choosing a mount closes the panel; when it is reopened, the same entry reads Off instead
		// of On.
		ClickAndroid(android, "Hoverboard On");
		Assert.False(android.PanelMenu.activeSelf);
		Host.Click("Interface/Interface_Android/Bt_Main_Menu");
		ClickAndroid(android, "Mounts");
		Assert.Equal("Hoverboard Off", Inworld.Buttons(android.PanelMenu.transform)[0]);
		ClickAndroid(android, "Main Menu");
		// Quit replaces the list with Cancel and Confirm; Cancel closes the panel and restores the
		// "Bt" sprite.
		ClickAndroid(android, "Quit");
		Assert.Equal(new[] { "Cancel", "Confirm" }, Inworld.Buttons(android.PanelMenu.transform));
		ClickAndroid(android, "Cancel");
		Assert.False(android.PanelMenu.activeSelf);
		Assert.Equal("Bt", android.bt_main_menu.GetComponent<Image>().sprite.name);

		Host.Click("Interface/Interface_Android/Bt_Main_Menu");
		// Options opens its own panel and closes the menu panel.
		ClickAndroid(android, "Options");
		Assert.True(android.panel_options.activeSelf);
		Assert.False(android.PanelMenu.activeSelf);
		android.Panel_MenuOptions_photoplayer_toogle.isOn = true;
		Assert.True(android.Panel_photoplayer.activeSelf);
		Host.Click("Interface/Interface_Android/Panel_Options/Bt_Time");
		// One click from the starting sky gives Sky_Soir, the same as the first PC click below.
		Assert.Equal("Sky_Soir", RenderSettings.skybox.name);
	}

	[Fact]
	public void Android_centralize_list_shows_the_others_only_in_its_own_menu()
	{
		// The Centralize menu is switched on, and another user is already in the room for the list
		// to show.
		Host.WorldSettings = msc => msc.options_scenes_defaut.Menu_Centralize_actif = true;
		Peer.Register("Cec", "pw", "M", "Centralisateur");
		Peer.InRoom("Zed", "C", "F");
		Inworld.Android();
		Inworld.Arrive("Cec", password: "pw");
		InterfaceMenuController_Android android = Inworld.Global.contr_Android;
		Host.Click("Interface/Interface_Android/Bt_Main_Menu");
		ClickAndroid(android, "Centralise");
		Frames(2);
		// The list holds the other user and Main Menu.
		Assert.Equal(new[] { "Zed", "Main Menu" }, Inworld.Buttons(android.PanelMenu.transform));
		ClickAndroid(android, "Main Menu");
		// the list asked again, then Main Menu and Player Anims clicked before it comes
		foreach (string label in new[] { "Centralise", "Main Menu", "Player Anims" })
			Host.Click(android.PanelMenu.GetComponentsInChildren<ButtonMenuController_Android>().Last(b => b.ButtonText.text == label).GetComponent<Button>());
		// All three clicks happen within one frame, each on the last button with that label,
		// because an older button with the same label may still be present. The late list reply
		// must not be drawn over the Player Anims submenu that was opened last.
		Frames(3);
		Assert.Equal("Player Anims", android.menu_title.text);
		Assert.DoesNotContain("Zed", Inworld.Buttons(android.PanelMenu.transform));
	}

	[Fact]
	public void A_draggable_panel_follows_the_pointer_dragged_over_it()
	{
		// A bare RectTransform object with no canvas or event system; OnDrag is called directly on
		// each drag handler it holds.
		GameObject panel = new GameObject("Panel_Draggable", typeof(RectTransform));
		panel.AddComponent<MakeItDraggable>();
		// the event system sends each move of the held pointer to the drag handlers under it
		foreach (Vector2 move in new[] { new Vector2(30f, -10f), new Vector2(5f, 5f) })
			foreach (UnityEngine.EventSystems.IDragHandler handler in panel.GetComponents<UnityEngine.EventSystems.IDragHandler>())
				handler.OnDrag(new UnityEngine.EventSystems.PointerEventData(null) { delta = move });
		// The deltas add up to (30 + 5, -10 + 5) = (35, -5) from the origin, so the panel moves by
		// the raw pointer delta.
		Assert.Equal(new Vector3(35f, -5f, 0f), panel.transform.position);
	}

	static void ClickAndroid(InterfaceMenuController_Android android, string label)
	{
		// Single() fails when the label is missing or appears twice; one frame runs after the
		// click.
		Host.Click(android.PanelMenu.GetComponentsInChildren<ButtonMenuController_Android>().Single(b => b.ButtonText.text == label).GetComponent<Button>());
		Frames(1);
	}

	[Fact]
	public void Options_time_spell_keys_profile_pictures_and_free_camera()
	{
		Peer.Register("Cec", "pw", "M", "Centralisateur"); // the spell keys button stands on the removables page
		Inworld.Arrive("Cec", offline: true, password: "pw");
		Inworld.ClickMenu("Options");
		// Three clicks, each read straight away: Soir, then Nuit, then back to Jour.
		string[] skies = Enumerable.Range(0, 3).Select(i => { Host.Click("Interface/Interface_PC/Panel_MenuOptions/Bt_Time"); return RenderSettings.skybox.name; }).ToArray();
		Assert.Equal(new[] { "Sky_Soir", "Sky_Nuit", "Sky_Jour" }, skies); // round

		Host.Click("Interface/Interface_PC/Panel_MenuOptions/Bt_Profile");
		Assert.True(Pc.Panel_profile.activeSelf);
		Host.Click("Interface/Interface_PC/Panel_MenuOptions/Bt_Profile");
		Assert.False(Pc.Panel_profile.activeSelf);
		Pc.Panel_MenuOptions_photoplayer_toogle.isOn = true;
		Assert.True(Pc.Panel_photoplayer.activeSelf);
		Pc.Panel_MenuOptions_photoplayer_toogle.isOn = false;
		Assert.False(Pc.Panel_photoplayer.activeSelf);

		WowCamera_003 camera = GameObject.FindWithTag("MainCamera").GetComponent<WowCamera_003>();
		// Detaching the camera retargets it to CameraLibre and removes GameInterface; one frame of
		// Escape turns the toggle off, returns the target to LocalPlayer and brings GameInterface
		// back.
		Pc.Panel_MenuOptions_detachCamera_toogle.isOn = true;
		Assert.Equal("CameraLibre", camera.target.name);
		Assert.Null(GameObject.Find("GameInterface"));
		Input.SetKey(KeyCode.Escape, true);
		Frames(1);
		Input.SetKey(KeyCode.Escape, false);
		Assert.False(Pc.Panel_MenuOptions_detachCamera_toogle.isOn);
		Assert.Equal("LocalPlayer", camera.target.name);
		Assert.NotNull(GameObject.Find("GameInterface"));

		Inworld.ClickMenu("Dashboard");
		// The label names the next action: once the keys are on, it reads "Spell Keys Off".
		Host.Click("Interface/Interface_PC/Panel_Dashboard/Panel_SpellKeys/Bt_SpellKeys");
		Assert.True(ItemsSpellsController.spells__actifs);
		Assert.Equal("Spell Keys Off", Pc.TXT_Button_s_spellkeys.GetComponent<Text>().text);
		Host.Click("Interface/Interface_PC/Panel_Dashboard/Panel_SpellKeys/Bt_SpellKeys");
		Assert.False(ItemsSpellsController.spells__actifs);
		Assert.Equal("Spell Keys On", Pc.TXT_Button_s_spellkeys.GetComponent<Text>().text);
	}

	[Fact]
	public void Language_zone_access_teleports_and_shows_only_that_zone()
	{
		Inworld.Arrive("Ada", offline: true);
		GameObject.Find("Acces_English").SendMessage("OnMouseUp");
		// The click starts the camera's Teleport clip; after 55 frames the player stands at (130,
		// 0, 100).
		Assert.Equal("Teleport", GameObject.FindWithTag("MainCamera").GetComponent<Animation>().playing); // the camera's one fade clip
		Frames(55);
		Assert.Equal(new Vector3(130f, 0f, 100f), GameObject.Find("LocalPlayer").transform.position);
		// Cast<Transform> walks only the direct children, and exactly one language zone is left
		// active.
		Assert.Equal(new[] { "Zone_English" }, GameObject.Find("Zones_Langues").transform.Cast<Transform>().Where(z => z.gameObject.activeSelf).Select(z => z.name));
	}

	[Fact]
	public void Ai_zone_freezes_the_player_and_answers_questions_until_he_leaves()
	{
		// Online this time, so a peer in the room can check that no IAResp reply is sent.
		Inworld.Arrive("Ada");
		MoveController move = GameObject.Find("LocalPlayer").GetComponent<MoveController>();
		Collider avatar = Host.LocalAvatar().GetComponent<Collider>();
		IAController ia = Pc.Panel_IA.GetComponent<IAController>();
		// The ground's collider entering the zone must neither open the panel nor freeze movement;
		// only the avatar's collider does that.
		GameObject.Find("Zone_IA").SendMessage("OnTriggerEnter", GameObject.Find("Ground").GetComponent<Collider>()); // not the player
		Frames(15);
		Assert.False(Pc.Panel_IA.activeSelf);
		Assert.True(move.enabled);
		GameObject.Find("Zone_IA").SendMessage("OnTriggerEnter", avatar);
		Frames(15);
		Assert.True(Pc.Panel_IA.activeSelf);
		Assert.False(move.enabled);

		var peer = new Peer("Spy");
		// A question made only of spaces leaves the answer empty.
		ia.question_field.text = "   ";
		Host.Click("Interface/Interface_PC/Panel_IA/Bt_Ok");
		Frames(2);
		Assert.Equal("", ia.reponse_text.text);
		ia.question_field.text = "What does the sky teach me today?";
		Host.Click("Interface/Interface_PC/Panel_IA/Bt_Ok");
		Frames(2);
		Assert.StartsWith("Take a moment to look at the sky today", ia.reponse_text.text);
		// The answer is shown without the other client receiving any IAResp reply.
		Assert.Empty(peer.Replies("IAResp"));
		// The ground leaving the zone does not release the player.
		GameObject.Find("Zone_IA").SendMessage("OnTriggerExit", GameObject.Find("Ground").GetComponent<Collider>());
		Frames(15);
		Assert.True(Pc.Panel_IA.activeSelf);
		Assert.False(move.enabled);

		// Only the avatar leaving closes the panel and gives movement back.
		GameObject.Find("Zone_IA").SendMessage("OnTriggerExit", avatar);
		Frames(15);
		Assert.False(Pc.Panel_IA.activeSelf);
		Assert.True(move.enabled);
	}

	[Fact]
	public void Hud_keys_toggle_the_imgui_buttons_and_the_interface()
	{
		Inworld.Arrive("Ada", offline: true);
		Frames(1);
		// GUI.Drawn records the labels of the IMGUI buttons drawn; the Chat and Web labels appear
		// in that order.
		Assert.Equal(new[] { "Chat\nOn", "Web\nOn" }, GUI.Drawn.Where(l => l.StartsWith("Chat") || l.StartsWith("Web")));
		// Clicking the Chat button turns chatOnOff on and flips its label to Off.
		GUI.Click("Chat\nOn");
		Frames(2);
		Assert.True(StaticSwitches.chatOnOff);
		Assert.Contains("Chat\nOff", GUI.Drawn);

		// Ctrl+Alt hides the Web button, and a second Ctrl+Alt shows it again.
		Hold(KeyCode.LeftControl, KeyCode.LeftAlt);
		Assert.DoesNotContain("Web\nOn", GUI.Drawn);
		Hold(KeyCode.LeftControl, KeyCode.LeftAlt);
		Assert.Contains("Web\nOn", GUI.Drawn);

		// Ctrl+Shift hides the whole PC interface and the avatar profiles, and a second Ctrl+Shift
		// shows them again.
		Hold(KeyCode.LeftControl, KeyCode.LeftShift);
		Assert.False(Pc.gameObject.activeSelf);
		Assert.False(Profil_avatar.display);
		Hold(KeyCode.LeftControl, KeyCode.LeftShift);
		Assert.True(Pc.gameObject.activeSelf);
		Assert.True(Profil_avatar.display);
	}

	// a player presses the keys together for a few frames, then lets go
	static void Hold(KeyCode first, KeyCode second)
	{
		// The first key is held alone for one frame, both keys together for four, then both are
		// released and one more frame runs before the caller asserts.
		Input.SetKey(first, true);
		Frames(1);
		Input.SetKey(second, true);
		Frames(4);
		Input.SetKey(second, false);
		Input.SetKey(first, false);
		Frames(1);
	}

	[Fact]
	public void A_players_card_shows_its_title_and_image()
	{
		Inworld.Arrive("Ada", offline: true);
		var image = new Texture2D(4, 4);
		// Called on whichever controller is current. On the PC it fills panel_carte's Titre text
		// and shows the very same texture instance in Image_Carte.
		Inworld.Global.current_interface_controller.afficher_carte("Carte de Bea", image, 1);
		Assert.True(Pc.panel_carte.activeSelf);
		Assert.Equal("Carte de Bea", Pc.panel_carte.transform.Find("Titre").GetComponent<Text>().text);
		Assert.Same(image, Pc.panel_carte.transform.Find("Image_Carte").GetComponent<RawImage>().texture);
	}

	[Fact]
	public void Quit_asks_then_quits()
	{
		Inworld.Arrive("Ada", offline: true);
		Inworld.ClickMenu("Quit");
		// Quit only opens the confirmation; Cancel closes it without quitting, and Confirm then
		// quits.
		Assert.True(Pc.Panel_Confirm.activeSelf);
		Host.Click(Pc.Panel_Confirm.transform.Find("Content/Cancel").GetComponent<Button>());
		Assert.False(Pc.Panel_Confirm.activeSelf);
		Assert.False(Application.QuitCalled);
		Inworld.ClickMenu("Quit");
		Host.Click(Pc.Panel_Confirm.transform.Find("Content/Confirm").GetComponent<Button>());
		Assert.True(Application.QuitCalled);
	}
}
