// The host's part: the world scenes, built as the inspector set them (engine scenes are not written).
// "scene_multi_00" is the base scene: the local player, the network controller object (tagged "ntwkCtrl") and its
// controllers, the loading canvas, the in-world interface and the camera; those that live on from scene to scene
// carry DontDestroyOnLoadManager. "PointCom" is the start world scene with its spawn points. The avatars are
// prefabs (local and remote, for every race and gender). No logic: only objects, fields and wiring.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
	/// <summary>
	/// All three asset bundle URLs of MultiSceneControler are set to this one base.
	/// </summary>
	public const string AssetBundlesUrl = "http://127.0.0.1:8080/assetbundles/";
	/// <summary>
	/// The order of this array fixes the spawn point names in BuildPointCom. Index r gives the
	/// prefix r+2, so RaceBlanche gets SpawnPoint_201 to _203 and RaceRouge gets SpawnPoint_501 to
	/// _503.
	/// </summary>
	public static readonly string[] Races = { "RaceBlanche", "RaceJaune", "RaceNoire", "RaceRouge" };

	/// <summary>
	/// Each scene name is mapped to the method that builds it. BuildPointCom serves PointCom,
	/// Plage, Spatioport and Hangar (through their own builders), and the travel scenes registered
	/// in RegisterTravelScenes.
	/// </summary>
	static void RegisterWorldScenes()
	{
		Engine.RegisterScene("scene_multi_00", BuildBaseScene);
		Engine.RegisterScene("PointCom", BuildPointCom);
		RegisterTravelScenes();
		Engine.RegisterScene("Centrale", BuildCentrale);
		Engine.RegisterScene("LegacyAvatars", BuildLegacyAvatars);
		Engine.RegisterScene("Spatioport", BuildSpatioport); Engine.RegisterScene("Hangar", BuildHangar);
		Engine.RegisterScene("Plage", BuildPointCom); // a second world scene laid out as PointCom
	}

	// ---- scene_multi_00 ----
	public static void BuildBaseScene()
	{
		// The camera is tagged "MainCamera". DontDestroyOnLoadManager is added to it, as it is to
		// the player, the loading canvas, the interface and the network controller.
		GameObject camera = Obj("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
		camera.AddComponent<SkyboxSwitch>();
		// The camera gets an Animation whose clip is named "Teleport".
		camera.AddComponent<Animation>().clip = new AnimationClip { name = "Teleport" };
		camera.AddComponent<DontDestroyOnLoadManager>();

		// The player must exist before WowCamera_003 is added, because its target is set from the
		// player right after.
		GameObject player = BuildLocalPlayer();
		WowCamera_003 wow = camera.AddComponent<WowCamera_003>();
		wow.target = player.transform;

		// The order of these calls matters. BuildInterface must run before BuildNetworkController,
		// because BuildTravelScenes at its end looks up
		// "Interface/Interface_PC/Panel_AccessScene". Both must run before
		// BuildCloakroomAndProfile, which finds the tags "GlobalInterfaceController" and
		// "ntwkCtrl". AddVessels then needs "NetworkController", "Interface_PC" and its
		// Panel_Dashboard.
		BuildLoadingCanvas();
		BuildInterface(player, camera);
		BuildNetworkController();
		BuildCloakroomAndProfile(GameObject.FindWithTag("GlobalInterfaceController"));
		BuildMovement(camera);
		// AddVessels appends Spatioport and Hangar after the travel scenes. The final list is
		// therefore PointCom, then the travel scenes, then the vessel scenes.
		AddVessels();
		BuildSpells(camera);
		// The null-conditional call skips the callback when no handler is set.
		WorldSettings?.Invoke(GameObject.FindWithTag("ntwkCtrl").GetComponent<MultiSceneControler>()); // once every part stands
		// LoadSceneInit is added last, after every other object of the base scene exists.
		Add<InitLoadScene>("LoadSceneInit");
	}

	/// <summary>
	/// The local player is never given a NetworkTransformReceiver; only the remote avatar prefabs
	/// get one.
	/// </summary>
	static GameObject BuildLocalPlayer()
	{
		GameObject player = Obj("LocalPlayer");
		player.tag = "Player";
		player.AddComponent<CharacterController>();
		player.AddComponent<MoveController>();
		player.AddComponent<NetworkTransformSender>();
		PlayerTeleportFadeGlobal fade = player.AddComponent<PlayerTeleportFadeGlobal>();
		// Both teleport shaders are looked up by name.
		fade.shader_teleport = Shader.Find("Custom/Teleport");
		fade.shader_teleport_ether = Shader.Find("Custom/TeleportEther");
		fade.texture_teleport = new Texture2D(4, 4) { name = "Dissolve" };
		// Each particle prefab gets its own ParticleSystem, and that component is what the fade
		// stores.
		fade.prefab_fadeOutParticle = Engine.CreatePrefab("FadeOutParticle").AddComponent<ParticleSystem>();
		fade.prefab_fadeInParticle = Engine.CreatePrefab("FadeInParticle").AddComponent<ParticleSystem>();
		fade.rise_power = 1f; fade.twist_power = 1f; fade.spread_power = 1f;
		// The fade height equals the object height, both 2.
		fade.object_height = 2f; fade.object_fade_height = 2f;
		player.AddComponent<DontDestroyOnLoadManager>();
		return player;
	}

	static void BuildLoadingCanvas()
	{
		GameObject canvas = Obj("CanvasLoadingImage");
		canvas.AddComponent<Canvas>();
		PanelLoading loading = canvas.AddComponent<PanelLoading>();
		// The loading panel and its TextLoading share one object: panel_image_chargement points to
		// the same Panel_loading.
		loading.Panel_loading = Add<Image>("Panel_Loading", canvas.transform).gameObject;
		loading.Text_loading_progress = Label("Text_Loading_Progress", loading.Panel_loading.transform);
		loading.Text_Error = Label("Text_Error", loading.Panel_loading.transform);
		TextLoading text = Add<TextLoading>("TextLoading", loading.Panel_loading.transform);
		// The Text is added on TextLoading's own object, not on a separate child.
		text.txt_loading = text.gameObject.AddComponent<Text>();
		text.panel_image_chargement = loading.Panel_loading;
		canvas.AddComponent<DontDestroyOnLoadManager>();
	}

	static void BuildNetworkController()
	{
		GameObject ntwk = Obj("NetworkController");
		ntwk.tag = "ntwkCtrl";
		MultiSceneControler msc = ntwk.AddComponent<MultiSceneControler>();
		// This chained assignment sets all three bundle URLs to the same base.
		msc.url_assetbundle_1 = msc.url_assetbundle_2 = msc.url_assetbundle_3 = AssetBundlesUrl;
		msc.image_chargement_defaut_PC_WebGL = Sprite("Loading_PC");
		msc.image_chargement_defaut_Android = Sprite("Loading_Android");
		// These defaults list only the Gala and Rythmo wardrobes, two of the three in Wardrobes.
		msc.options_scenes_defaut = new SceneInterfaceProperties
		{
			inclure_dans_menu_scenes_tous = true, activer_fly = true, Menu_SceneTeleport_actif = true,
			Menu_Anims_actif = true, Menu_Effects_actif = true, Menu_Mounts_actif = true,
			Menu_Vestiaire_actif = true, liste_noms_vestiaires = new[] { "Gala", "Rythmo" },
		};
		// The list starts with PointCom alone. BuildTravelScenes, called at the end of this
		// method, and AddVessels both grow it by concatenation.
		msc.liste_scenes = new[]
		{
			new SceneObject
			{
				// The complementary scenes are an empty array, not null.
				nom_scene_UNITY = "PointCom", nom_scene_AFFICHEENGAME = "Point Com", nom_scenes_complementaires_UNITY = new string[0],
				image_chargement_scene_PC_WebGL = Sprite("Loading_PointCom"), image_chargement_scene_Android = Sprite("Loading_PointCom_Android"),
				options_scene = new SceneInterfaceProperties { liste_noms_vestiaires = new string[0] },
			},
		};

		// There are twenty avatar prefabs: local and remote, each with unitary plus four races,
		// each male and female. The bool only chooses the tag and whether the remote-only
		// components are added.
		PlayersSpawnController psc = ntwk.AddComponent<PlayersSpawnController>();
		psc.loc_unitaryM = AvatarPrefab("loc_unitaryM", true); psc.loc_unitaryF = AvatarPrefab("loc_unitaryF", true);
		psc.loc_RaceBlancheM = AvatarPrefab("loc_RaceBlancheM", true); psc.loc_RaceBlancheF = AvatarPrefab("loc_RaceBlancheF", true);
		psc.loc_RaceJauneM = AvatarPrefab("loc_RaceJauneM", true); psc.loc_RaceJauneF = AvatarPrefab("loc_RaceJauneF", true);
		psc.loc_RaceNoireM = AvatarPrefab("loc_RaceNoireM", true); psc.loc_RaceNoireF = AvatarPrefab("loc_RaceNoireF", true);
		psc.loc_RaceRougeM = AvatarPrefab("loc_RaceRougeM", true); psc.loc_RaceRougeF = AvatarPrefab("loc_RaceRougeF", true);
		psc.rem_unitaryM = AvatarPrefab("rem_unitaryM", false); psc.rem_unitaryF = AvatarPrefab("rem_unitaryF", false);
		psc.rem_RaceBlancheM = AvatarPrefab("rem_RaceBlancheM", false); psc.rem_RaceBlancheF = AvatarPrefab("rem_RaceBlancheF", false);
		psc.rem_RaceJauneM = AvatarPrefab("rem_RaceJauneM", false); psc.rem_RaceJauneF = AvatarPrefab("rem_RaceJauneF", false);
		psc.rem_RaceNoireM = AvatarPrefab("rem_RaceNoireM", false); psc.rem_RaceNoireF = AvatarPrefab("rem_RaceNoireF", false);
		psc.rem_RaceRougeM = AvatarPrefab("rem_RaceRougeM", false); psc.rem_RaceRougeF = AvatarPrefab("rem_RaceRougeF", false);

		ntwk.AddComponent<SpellController>();
		ntwk.AddComponent<VesselController>();
		ntwk.AddComponent<NetworkController>();
		ntwk.AddComponent<RemovablesController>();
		ntwk.AddComponent<ItemsSpellsController>();
		ntwk.AddComponent<CentralizationController>();
		BuildDashboardItems(ntwk);
		Vitesse vitesse = ntwk.AddComponent<Vitesse>();
		vitesse.parametres_vitesse_avatar = new Parametre_vitesse_vehicule { speed_f1 = 3f, rotateSpeed_f1 = 3f, verticMagnitude_f1 = 1f };
		vitesse.parametres_vitesse_greatshuttle = new Parametre_vitesse_vehicule { speed_f1 = 10f, rotateSpeed_f1 = 1f, verticMagnitude_f1 = 1f };
		// The loop gives the factors their names and values. For example, f = 0 gives "f2" with
		// factor 2, and f = 3 gives "f5" with factor 5. Rotation and vertical factors stay at 1.
		vitesse.liste_facteurs_parametres_vehicules = new Facteur_Parametre_vitesse_vehicule[4]; // f2 .. f5
		for (int f = 0; f < 4; f++)
			vitesse.liste_facteurs_parametres_vehicules[f] = new Facteur_Parametre_vitesse_vehicule { nom_facteur_vitesse = "f" + (f + 2), facteur_vitesse = f + 2, facteur_rotate = 1f, facteur_verticMagnitude = 1f };
		ntwk.AddComponent<obe>();
		ntwk.AddComponent<HomeController>();
		ntwk.AddComponent<Vestiaire_controller>();
		ntwk.AddComponent<TerrainGeneratorController>();
		ntwk.AddComponent<DontDestroyOnLoadManager>();
		// This call stays last because it appends to liste_scenes after that list is first
		// assigned above.
		BuildTravelScenes(msc);
	}

	// ---- the in-world interface ----
	static void BuildInterface(GameObject player, GameObject camera)
	{
		GameObject ui = Obj("Interface");
		// BuildCloakroomAndProfile finds this object by this tag.
		ui.tag = "GlobalInterfaceController";
		ui.AddComponent<Canvas>();
		ui.AddComponent<CanvasScaler>();
		ui.AddComponent<InputInterfaceManager>();
		Add<UnityEngine.EventSystems.EventSystem>("EventSystem", ui.transform);
		GlobalInterfaceController global = ui.AddComponent<GlobalInterfaceController>();

		GameObject pc_go = Obj("Interface_PC", ui.transform);
		InterfaceMenuController_PC pc = pc_go.AddComponent<InterfaceMenuController_PC>();
		pc.local_player = player; pc.main_camera = camera;
		pc.controler_chat_PC = pc_go.AddComponent<ChatController>();
		Transform t = pc_go.transform;
		pc.Panel_MenuMain = Obj("Panel_MenuMain", t);
		// Each menu panel gets its template under its own "Content" child.
		pc.Button_Template_MenuMain = MenuButtonTemplate(pc, pc.Panel_MenuMain.transform);
		pc.Panel_MenuAnims = Obj("Panel_MenuAnims", t);
		pc.MenuAnims_title = Label("Title", pc.Panel_MenuAnims.transform);
		pc.Button_Template_MenuAnims = MenuButtonTemplate(pc, pc.Panel_MenuAnims.transform);
		pc.Panel_MenuMounts = Obj("Panel_MenuMounts", t);
		pc.Button_Template_MenuMounts = MenuButtonTemplate(pc, pc.Panel_MenuMounts.transform);
		// Three panels each get a child named "Scrollbar", so these can only be told apart through
		// their panel.
		pc.Scrollbar_mounts = Obj("Scrollbar", pc.Panel_MenuMounts.transform);
		pc.Panel_MenuEffects = Obj("Panel_MenuEffects", t);
		pc.Button_Template_MenuEffects = MenuButtonTemplate(pc, pc.Panel_MenuEffects.transform);
		pc.Scrollbar_effects = Obj("Scrollbar", pc.Panel_MenuEffects.transform);
		pc.Panel_MenuVestiaire = Obj("Panel_MenuVestiaire", t);
		pc.txt_type_vestiaire = Label("Txt_Type_Vestiaire", pc.Panel_MenuVestiaire.transform);
		pc.BtsPrevNext_MenuVestiaire = Obj("BtsPrevNext", pc.Panel_MenuVestiaire.transform);
		pc.Panel_MenuSceneTeleport = Obj("Panel_MenuSceneTeleport", t);
		pc.Button_Template_MenuSceneTeleport = MenuButtonTemplate(pc, pc.Panel_MenuSceneTeleport.transform);
		pc.Scrollbar_teleport = Obj("Scrollbar", pc.Panel_MenuSceneTeleport.transform);
		pc.Panel_AccessScene = Obj("Panel_AccessScene", t);
		pc.Button_Template_AccessScene = MenuButtonTemplate(pc, pc.Panel_AccessScene.transform);
		AccessSceneController access = pc.Panel_AccessScene.AddComponent<AccessSceneController>();
		access.title = Label("Title", pc.Panel_AccessScene.transform);
		access.info = Label("Info", pc.Panel_AccessScene.transform);
		access.panel_Access = pc.Panel_AccessScene; // the panel the PC menu never opens itself
		access.panel_password = Obj("Panel_Password", pc.Panel_AccessScene.transform);
		access.password_field = Label("Password", access.panel_password.transform);
		pc.panel_carte = Obj("Panel_Carte", t);

		pc.Panel_MenuOptions = Obj("Panel_MenuOptions", t);
		Transform o = pc.Panel_MenuOptions.transform;
		// The "Text" lookup below assumes Button creates a child of that name. Otherwise Find
		// returns null and the .gameObject access throws.
		pc.Panel_MenuOptions_Time = Button("Bt_Time", o, pc.launch_time).gameObject;
		pc.Panel_MenuOptions_profile = Button("Bt_Profile", o, pc.edit_profile).gameObject;
		pc.TXT_Button_MenuOptions_profile = pc.Panel_MenuOptions_profile.transform.Find("Text").gameObject;
		pc.Panel_MenuOptions_photoplayer = Obj("Photoplayer", o);
		pc.Panel_MenuOptions_photoplayer_toogle = Toggle("Toggle_Photoplayer", pc.Panel_MenuOptions_photoplayer.transform, false);
		// Both listeners ignore the toggle's new value and only call the on/off method.
		pc.Panel_MenuOptions_photoplayer_toogle.onValueChanged.AddListener(v => pc.picture_players_on_off());
		pc.Panel_MenuOptions_detachCamera_toogle = Toggle("Toggle_DetachCamera", o, false);
		pc.Panel_MenuOptions_detachCamera_toogle.onValueChanged.AddListener(v => pc.detach_camera_on_off());
		pc.Panel_MenuOptions_init_vessels = Button("Bt_InitVessels", o, pc.init_vessels_position).gameObject;
		pc.TXT_Button_MenuOptions_List_vessels = pc.Panel_MenuOptions_init_vessels.transform.Find("Text").gameObject;
		pc.Panel_List_vessels = Obj("Panel_List_Vessels", o);
		pc.Button_Template_MenuInitPosVessel = MenuButtonTemplate(pc, pc.Panel_List_vessels.transform);
		pc.Panel_profile = Obj("Panel_Profile", t);
		pc.Panel_photoplayer = Obj("PanelPlayerProfil", t);

		pc.Panel_Chat = Obj("Panel_Chat", t);
		pc.Panel_IA = Obj("Panel_IA", t);
		pc.Panel_IAMessage = Obj("Panel_IAMessage", t);
		pc.Panel_Zappette = Obj("Panel_Zappette", t);
		pc.Panel_Dashboard = Obj("Panel_Dashboard", t);
		BuildDashboard(pc);
		pc.Panel_Confirm = Obj("Panel_Confirm", t);
		pc.Button_Template_MenuConfirm = MenuButtonTemplate(pc, pc.Panel_Confirm.transform);

		// the Android interface, off on a computer (GlobalInterfaceController keeps it inactive)
		GameObject android_go = Obj("Interface_Android", ui.transform, false);
		InterfaceMenuController_Android android = android_go.AddComponent<InterfaceMenuController_Android>();
		android.local_player = player; android.main_camera = camera;
		Transform a = android_go.transform;
		android.PanelMenu = UiObj("PanelMenu", a);
		android.Button_Template = Add<Button>("Button_Template", android.PanelMenu.transform).gameObject;
		android.menu_title = Label("Menu_Title", android.PanelMenu.transform);
		android.MenuPanelAnim = android.PanelMenu.AddComponent<Animator>();
		android.PanelJoystick = Obj("PanelJoystick", a);
		android.bt_main_menu = Add<Button>("Bt_Main_Menu", a).gameObject;
		android.bt_joystick = Add<Button>("Bt_Joystick", a).gameObject;
		android.Button_chat = Add<Button>("Bt_Chat", a).gameObject;
		android.panel_options = Obj("Panel_Options", a);
		android.Panel_photoplayer = Obj("PanelPlayerProfil", a);
		android.Panel_MenuOptions_photoplayer_toogle = Toggle("Toggle_Photoplayer", android.panel_options.transform, false);
		android.Panel_AccessScene = Obj("Panel_AccessScene", a);
		android.Button_Template_AccessScene = Add<Button>("Button_Template", android.Panel_AccessScene.transform).gameObject;
		android.Panel_MenuVestiaire = UiObj("Panel_MenuVestiaire", a);
		android.txt_type_vestiaire = Label("Txt_Type_Vestiaire", android.Panel_MenuVestiaire.transform);
		android.BtsPrevNext_MenuVestiaire = Obj("BtsPrevNext", android.Panel_MenuVestiaire.transform);
		android.Panel_zapette = UiObj("Panel_Zappette", a);
		android.image_bt = Sprite("Bt"); android.image_bt_clicked = Sprite("Bt_Clicked");

		// GlobalInterfaceController gets both interfaces and their controllers.
		global.Panel_interface_PC_WebGL = pc_go; global.contr_PC = pc;
		global.Panel_interface_Android = android_go; global.contr_Android = android;
		BuildInterfaceParts(ui, pc, android, camera, player);
		ui.AddComponent<DontDestroyOnLoadManager>();
	}

	// a menu's button template: the controller clones it for each entry of the menu
	static GameObject MenuButtonTemplate(InterfaceMenuController_PC pc, Transform menu)
	{
		// The template sits under a "Content" child of the menu, which is where its clones go.
		Button b = Add<Button>("Button_Template", Obj("Content", menu).transform);
		ButtonMenuController c = b.gameObject.AddComponent<ButtonMenuController>();
		c.ButtonText = Label("Text", b.transform);
		c.menu_controller = pc;
		// Orange marks a button that is on, and white one that is off. The vessel dashboard uses
		// the same colours.
		c.color_bt_on = new Color(1f, 0.64f, 0f); c.color_bt_off = Color.white;
		// Clicks go through ButtonMenuController, which holds the PC menu controller set just
		// above.
		b.onClick.AddListener(c.Button_Click);
		return b.gameObject;
	}

	// ---- avatars ----
	static Transform AvatarPrefab(string name, bool local)
	{
		GameObject av = Engine.CreatePrefab(name);
		// Local avatars are tagged "localAvatar" and remote ones "Humanoid".
		av.tag = local ? "localAvatar" : "Humanoid";
		AvatarStates(av.AddComponent<Animator>());
		av.AddComponent<AvatarAnimController>();
		av.AddComponent<CapsuleCollider>();
		GameObject body = Obj("Body", av.transform);
		// Each prefab gets its own skin material, named after the prefab.
		body.AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = name + "_Skin" };
		Footsteps(av.transform);
		if (!local)
		{
			av.AddComponent<NetworkTransformReceiver>();
			// Profil_avatar is added before Clothes runs, so Clothes finds it on remote avatars
			// and sets their default picture. Local avatars have none, so Clothes skips that step.
			av.AddComponent<Profil_avatar>().text_name_skin = ScriptableObject.CreateInstance<GUISkin>();
		}
		// Clothes adds the body parts and the slots for outfits and accessories.
		Clothes(av, name);
		return av.transform;
	}

	// the avatar's animator controller: a gait for each Speed, on the ground or in the air; lotus and sitting while their
	// bool holds; "PlayerAnims" (small anims and dances), played by name, lasts while one of them is set
	static void AvatarStates(Animator a)
	{
		// The Speed ranges are half-open, [from, to). The first five gaits need Grounded; flyidle
		// and fly need it false. For example, Speed 0.5 on the ground gives jog, and in the air it
		// gives fly. A Speed of 9 or more, or below −9, matches no gait.
		string[] gaits = { "idle", "walkB", "walk", "jog", "run", "flyidle", "fly" };
		float[] from = { 0f, -9f, 0.1f, 0.4f, 0.7f, -9f, 0.5f }, to = { 0.1f, 0f, 0.4f, 0.7f, 9f, 0.5f, 9f };
		for (int i = 0; i < gaits.Length; i++)
		{
			// Each lambda captures this copy. The for variable is shared across iterations, so
			// capturing it directly would leave every lambda reading i == 7.
			int g = i;
			// A gait is chosen only when lotus, sitting, a small anim (NoPAnim) and a dance
			// (NoDanse) are all off.
			a.States.Add(new KeyValuePair<string, Func<Animator, bool>>(gaits[g], x => !x.GetBool("Lotus") && !x.GetBool("SitOnSeat") && x.GetFloat("NoPAnim") == 0f
				&& x.GetFloat("NoDanse") == 0f && x.GetBool("Grounded") == g < 5 && x.GetFloat("Speed") >= from[g] && x.GetFloat("Speed") < to[g]));
		}
		// These two states hold only while their bool is set. Each gait's condition requires both
		// bools false, so the gaits never hold at the same time.
		a.States.Add(new KeyValuePair<string, Func<Animator, bool>>("lotus", x => x.GetBool("Lotus")));
		a.States.Add(new KeyValuePair<string, Func<Animator, bool>>("sit", x => x.GetBool("SitOnSeat")));
		// This condition returns false for every animator, so the parameters never select this
		// state.
		a.States.Add(new KeyValuePair<string, Func<Animator, bool>>("PlayerAnims", x => false));
	}

	// ---- PointCom: the start world scene ----
	public static void BuildPointCom()
	{
		BuildPointComZones();
		// The ground is a 200 by 200 box collider, 0.1 thick.
		Obj("Ground").AddComponent<BoxCollider>().size = new Vector3(200f, 0.1f, 200f);
		BuildPointComMovement();
		Transform spawns = Obj("SpawnPointsGroups_monoScene").transform;
		// SpawnPoint_101 at the origin stands apart from the race groups.
		SpawnPoint("SpawnPoint_101", spawns, new Vector3(0f, 0f, 0f));
		for (int r = 0; r < Races.Length; r++)
		{
			Transform group = Obj("SpawnPointGroup_" + Races[r], spawns).transform;
			for (int i = 0; i < 3; i++)
				SpawnPoint("SpawnPoint_" + (r + 2) + "0" + (i + 1), group, new Vector3(20f * (r + 1), 0f, 4f * i));
		}
		BuildTeleportsAndLinks();
		BuildRemovables();
		BuildCloakroomZone();
	}

	/// <summary>
	/// Each spawn point is an empty Transform placed at its position, with a child sphere that has
	/// a collider and a renderer.
	/// </summary>
	static void SpawnPoint(string name, Transform parent, Vector3 position)
	{
		Transform point = Obj(name, parent).transform;
		point.position = position;
		GameObject sphere = Obj("Sphere", point);
		sphere.AddComponent<SphereCollider>();
		sphere.AddComponent<MeshRenderer>();
	}
}
