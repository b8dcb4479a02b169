/*
 * Builds and maintains the in-game menu model for the local player. Each menu is a List_bt_menu of
 * Button_menu entries whose on and enabled states are kept here, while drawing and click handling
 * are left to subclasses through the empty virtual hooks. Start builds the first menus from the
 * default flags. Later, MAJ_options_scene copies a scene's SceneInterfaceProperties into the
 * protected flags, first switching off what the new scene forbids, then rebuilding the menus. Most
 * rebuilds create a fresh list but carry over existing buttons by name, so toggle states survive.
 * The static levelCod drives check_player_rights, and VehiculeSeatController's static linked
 * vehicle decides between avatar and vehicle animation menus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InterfaceMenuController : MonoBehaviour {

	/// <summary>
	/// Button names double as the keys passed to get_button and ButtonClicked, so changing a value
	/// renames the entry and breaks every get_button lookup that uses it.
	/// </summary>
	public const string Menu_Main_bt_Chat = "Chat";
	public const string Menu_Main_bt_Centralize = "Centralise";
	public const string Menu_Main_bt_SceneTeleport = "Scenes";
	public const string Menu_Main_bt_Options = "Options";
	public const string Menu_Main_bt_Player_Anims = "Player Anims";
	public const string Menu_Main_bt_Effects = "Effects";
	public const string Menu_Main_bt_Cloackroom = "Cloakroom";
	public const string Menu_Main_bt_Mounts = "Mounts";
	public const string Menu_Main_bt_GlobalSpells = "Dashboard";
	/// <summary>
	/// The button for this key is created in init_Main_Menu with Seat as its original text,
	/// starting on but disabled, and is then carried over by every later rebuild.
	/// </summary>
	public const string Menu_Main_bt_Vehicule_seat = "Vehicule_seat";
	public const string Menu_Main_bt_Home = "Home";
	public const string Menu_Main_bt_Quit = "Quit";

	/// <summary>
	/// These option keys have no menu of their own here; they are only used as inputs to
	/// check_player_rights.
	/// </summary>
	public const string Menu_Options_list_AllplayersProfile = "AllPlayersProfile";
	public const string Menu_Options_bt_init_vessels = "InitVessels";
	public const string Menu_Options_spellkeysUnitor = "SpellkeysUnitor";

	/// <summary>
	/// The two suffixed keys are rights keys checked while filtering scenes; Lofts is the entry
	/// appended to the scene menu when at least one loft is listed.
	/// </summary>
	public const string Menu_Scenes_bt_SceneTeleport_unitor = "Scenes_unitor";
	public const string Menu_Scenes_bt_SceneTeleport_centralisateurs = "Scenes_centralisateurs";
	public const string Menu_Scenes_bt_SceneTeleport_Lofts = "Lofts";

	/// <summary>
	/// Values accepted by init_Menu_AccessScene to choose which buttons the access dialog shows.
	/// </summary>
	public const string Menu_AccessScene_type_WarnSceneNotLoaded = "SceneNotLoaded";
	public const string Menu_AccessScene_type_AccessScene = "AccessScene";
	/// <summary>
	/// This value equals Menu_Confirm_Quit_bt_Cancel, so the button name alone cannot tell the two
	/// dialogs apart.
	/// </summary>
	public const string Menu_AccessScene_bt_Cancel = "Cancel";
	public const string Menu_AccessScene_bt_Confirm = "Ok";
	public const string Menu_AccessScene_bt_Exit = "Exit";

	public const string Menu_Effects_bt_OBE = "OBE";
	public const string Menu_Effects_bt_Spells = "Spells";


	/// <summary>
	/// Avatar animation names, shown in Menu_anims_avatar in the order init_Anims_avatar_Menu adds
	/// them.
	/// </summary>
	public const string Menu_Anims_AV_bt_Anim1 = "Dance";
	public const string Menu_Anims_AV_bt_Anim2 = "Blow Kiss";
	public const string Menu_Anims_AV_bt_Anim5 = "Idle Question";
	public const string Menu_Anims_AV_bt_Anim6 = "Kneel";
	public const string Menu_Anims_AV_bt_Anim7 = "Wave";
	public const string Menu_Anims_AV_bt_Anim8 = "Lotus Medit";
	public const string Menu_Anims_AV_bt_Anim9= "Turn";
	public const string Menu_Anims_AV_bt_Anim10 = "Circle";
	public const string Menu_Anims_AV_bt_Anim11 = "Clean Aura";
	public const string Menu_Anims_AV_bt_Anim12 = "Connect";
	public const string Menu_Anims_AV_bt_Anim13 = "Jump";
	public const string Menu_Anims_AV_bt_Anim14 = "Sleep";
	public const string Menu_Anims_AV_bt_Anim15 = "Transat";

	/// <summary>
	/// Used when StaticSwitches.avatarGenre is M; any other value, including an unexpected one,
	/// selects the F list below.
	/// </summary>
	public const string Menu_Anims_Dance_AV_H_bt_Dance1 = "Salsa";
	public const string Menu_Anims_Dance_AV_H_bt_Dance2 = "Salsa 2";
	public const string Menu_Anims_Dance_AV_H_bt_Dance3 = "Onplace";
	public const string Menu_Anims_Dance_AV_H_bt_Dance4 = "Rumba";
	public const string Menu_Anims_Dance_AV_H_bt_Dance5 = "Sautille";
	public const string Menu_Anims_Dance_AV_H_bt_Dance6 = "Jackson";
	public const string Menu_Anims_Dance_AV_H_bt_Dance7 = "Moonwalk";
	public const string Menu_Anims_Dance_AV_H_bt_Dance8 = "Disco";
	public const string Menu_Anims_Dance_AV_H_bt_Dance9 = "Disco 2";
	public const string Menu_Anims_Dance_AV_H_bt_Dance10 = "Disco 3";
	public const string Menu_Anims_Dance_AV_H_bt_Dance11 = "Disco 4";
	public const string Menu_Anims_Dance_AV_H_bt_Dance12 = "Valse";

	public const string Menu_Anims_Dance_AV_F_bt_Dance1 = "Sexy";
	public const string Menu_Anims_Dance_AV_F_bt_Dance2 = "Salsa";
	public const string Menu_Anims_Dance_AV_F_bt_Dance3 = "Onplace";
	public const string Menu_Anims_Dance_AV_F_bt_Dance4 = "Rumba";
	public const string Menu_Anims_Dance_AV_F_bt_Dance5 = "Sautille";
	public const string Menu_Anims_Dance_AV_F_bt_Dance6 = "Jackson";
	public const string Menu_Anims_Dance_AV_F_bt_Dance7 = "Moonwalk";
	public const string Menu_Anims_Dance_AV_F_bt_Dance8 = "Disco";
	public const string Menu_Anims_Dance_AV_F_bt_Dance9 = "Samba 1";
	public const string Menu_Anims_Dance_AV_F_bt_Dance10 = "Samba 2";
	public const string Menu_Anims_Dance_AV_F_bt_Dance11 = "Valse";


	/// <summary>
	/// Rights keys for dashboard sections, used here only through check_player_rights.
	/// </summary>
	public const string Menu_GlobalSpells_spells = "GlobalSpells_spells";
	public const string Menu_GlobalSpells_removables = "GlobalSpells_removables";
	public const string Menu_GlobalSpells_actions = "GlobalSpells_actions";
	public const string Menu_GlobalSpells_destroyvehicules = "GlobalSpells_destroyvehicules";
	public const string Menu_GlobalSpells_centralize = "GlobalSpells_centralize";
	public const string Menu_Confirm_Quit_bt_Cancel = "Cancel";
	public const string Menu_Confirm_Quit_bt_Confirm = "Confirm";

	/// <summary>
	/// Per-scene visibility flags. Of those defaulting to true, only Menu_Centralize_actif is
	/// overwritten by MAJ_options_scene; the rest start false and follow each scene's options, so
	/// the first main menu built in Start holds only Options, Seat and Home.
	/// </summary>
	protected bool Menu_SceneTeleport_actif;
	protected bool Menu_Centralize_actif = true;
	protected bool Menu_Chat_actif = true;
	protected bool Menu_Options_actif = true;
	protected bool Menu_Time_actif = true;
	protected bool Menu_Profile_actif = true;
	protected bool Menu_PlayersPicture_actif = true;
	protected bool Menu_ListPlayersPicture_actif = true;
	protected bool Menu_InitPositionVessels_actif = true;
	protected bool Menu_spellkeysUnitor_actif = true;
	protected bool Menu_Home_actif = true;
	protected bool Menu_Anims_actif;
	protected bool Menu_Effects_actif;
	protected bool Menu_OBE_actif;
	protected bool Menu_SpellsClassiques_actif;
	protected bool Menu_SpellsAvatarsAActiver_actif;
	protected bool Menu_Spells_actif;
	protected bool Menu_Mounts_actif;
	protected bool Menu_Vestiaire_actif;
	/// <summary>
	/// Cloakroom names allowed by the current scene, copied from its options; nothing here reads
	/// it, and init_Cloackroom is the hook where a subclass can use it.
	/// </summary>
	protected string[] liste_vestiaires_autorises;

	public GameObject local_player;
	public GameObject main_camera;
	public GameObject network_controller;
	/// <summary>
	/// Static copy of StaticSwitches.levelCode, shared by all instances and read by the static
	/// check_player_rights; it is null until the first Start has run.
	/// </summary>
	public static string levelCod;

	/// <summary>
	/// Components of the object tagged ntwkCtrl (and of main_camera for classe_time), looked up
	/// once in Awake.
	/// </summary>
	protected obe classe_obe;
	protected SpellController classe_spells;
	protected SkyboxSwitch classe_time;
	protected HomeController classe_home;
	protected CentralizationController classe_centralize;
	/// <summary>
	/// Set through setSeatScript or SeatOn_vehicule; detacher_player_vessel_si_passager casts it to
	/// VesselSeatController.
	/// </summary>
	protected VehiculeSeatController vehicule_seat_script;
	protected MultiSceneControler scene_ctrler;
	protected Vestiaire_controller vest_ctrlr;

	/// <summary>
	/// Sibling UI objects hidden by desactiver_menus_base and shown again by activer_menus_base; it
	/// is null until desactiver_menus_base has run once.
	/// </summary>
	protected List<GameObject> menus_base;	

	//Contient les boutons du menu cours en cours d'affichage 
	protected List_bt_menu Menu_main = new List_bt_menu();
	protected List_bt_menu Menu_init_pos_vessels = new List_bt_menu();
	protected List_bt_menu Menu_anims_avatar = new List_bt_menu();
	protected List_bt_menu Menu_anims_dance = new List_bt_menu();
	protected List_bt_menu Menu_centralize = new List_bt_menu();
	protected List_bt_menu Menu_SceneTeleport = new List_bt_menu();
	protected List_bt_menu Menu_SceneTeleport_Lofts = new List_bt_menu();
	protected List_bt_menu Menu_AccessScene = new List_bt_menu();
	protected List_bt_menu Menu_effects = new List_bt_menu();
	protected List_bt_menu Menu_effects_spells = new List_bt_menu();
	protected List_bt_menu Menu_mounts = new List_bt_menu();
	/// <summary>
	/// Current animation menu, pointing either at Menu_anims_avatar or at a menu built for the
	/// player's vehicle; it stays null until MAJ_menu_anims assigns it.
	/// </summary>
	protected List_bt_menu Menu_anims;
	protected List_bt_menu Menu_quit = new List_bt_menu();

	/// <summary>
	/// Players gathered from replies to AskOnGamePlayers; cleared before each request.
	/// </summary>
	protected List<Player> playerList = new List<Player>();
	/// <summary>
	/// Vehicle name recorded by MAJ_bt_seat_vehicule; only written in this class.
	/// </summary>
	protected string nom_vehicule  = string.Empty;

	/// <summary>
	/// Runs before Start, so these components are cached before any menu is built; the
	/// ntwkCtrl-tagged object and main_camera must already be present, because every lookup
	/// dereferences them.
	/// </summary>
	protected void Awake(){
		network_controller = GameObject.FindWithTag ("ntwkCtrl");
		classe_obe = network_controller.GetComponent <obe>();
		classe_spells = network_controller.GetComponent <SpellController> ();
		classe_time = main_camera.GetComponent <SkyboxSwitch> ();
		classe_home = network_controller.GetComponent <HomeController>();
		classe_centralize = network_controller.GetComponent<CentralizationController> ();
		scene_ctrler = network_controller.GetComponent <MultiSceneControler>();
		vest_ctrlr = network_controller.GetComponent <Vestiaire_controller> ();
	}

	// Use this for initialization
	protected virtual void Start () {
		// Refreshed each time an instance starts, so the last instance to start decides what
		// check_player_rights sees. Scene teleport, access and quit menus are not built here but
		// by their own init methods when needed.
		levelCod = StaticSwitches.levelCode;
		init_Main_Menu ();
		init_Centralize_Menu ();
		init_Anims_avatar_Menu ();
		init_Anims_dance_avatar_Menu ();
		init_Effects_Menu ();
        init_menu_Spells();
        init_Mounts_Menu();

	}


	/// <summary>
	/// Rebuilds the main menu from the current flags in a fixed order, Options first and Home last.
	/// A fresh list is filled and then swapped in, so the old list can still be read while
	/// building: the existing seat button object is carried over with its on and enabled state, and
	/// it is only created on the very first build.
	/// </summary>
	protected virtual void init_Main_Menu(){
		List_bt_menu new_Menu_main = new List_bt_menu ();
		new_Menu_main.setTitle ("Menu");
		new_Menu_main.setTypeMenu (List_bt_menu.type_Menu_main);
		if (Menu_Options_actif) {
			new_Menu_main.Add_bt_menu (Menu_Main_bt_Options, Button_menu.type_bt_sousmenu);
		}
		if (Menu_SceneTeleport_actif) {
			new_Menu_main.Add_bt_menu (Menu_Main_bt_SceneTeleport, Button_menu.type_bt_sousmenu);
		}
		if (Menu_Anims_actif){
			new_Menu_main.Add_bt_menu (Menu_Main_bt_Player_Anims, Button_menu.type_bt_sousmenu);
		}
		if (Menu_Effects_actif) {
			new_Menu_main.Add_bt_menu (Menu_Main_bt_Effects, Button_menu.type_bt_sousmenu);
		}
		if (Menu_Mounts_actif) {
			new_Menu_main.Add_bt_menu (Menu_Main_bt_Mounts, Button_menu.type_bt_sousmenu);
		}
		if (Menu_Vestiaire_actif) {
			new_Menu_main.Add_bt_menu (Menu_Main_bt_Cloackroom, Button_menu.type_bt_sousmenu);
		}
		if (Menu_main.get_button (Menu_Main_bt_Vehicule_seat) != null) {
			new_Menu_main.Add (Menu_main.get_button (Menu_Main_bt_Vehicule_seat)); 
		} else {
			new_Menu_main.Add_bt_menu (Menu_Main_bt_Vehicule_seat, "Seat", true, Button_menu.type_bt_toggle, false); 
		}
		if (Menu_Home_actif) {
			new_Menu_main.Add_bt_menu (Menu_Main_bt_Home, Button_menu.type_bt_action);
		}

		// On supprime l'ancien menu	
		Menu_main.clear_menu ();
		//On active le nouveau
		Menu_main = new_Menu_main;
	}

	/// <summary>
	/// Appends without clearing the list; Start is its only caller here, so it runs once per
	/// instance.
	/// </summary>
	protected virtual void init_Anims_avatar_Menu(){
		Menu_anims_avatar.setTitle (Menu_Main_bt_Player_Anims);
		Menu_anims_avatar.setTypeMenu (List_bt_menu.type_Menu_anims);
		Menu_anims_avatar.Add_bt_menu (Menu_Anims_AV_bt_Anim1, Button_menu.type_bt_action);	
		Menu_anims_avatar.Add_bt_menu (Menu_Anims_AV_bt_Anim2, Button_menu.type_bt_action);	
		Menu_anims_avatar.Add_bt_menu (Menu_Anims_AV_bt_Anim5, Button_menu.type_bt_action);	
		Menu_anims_avatar.Add_bt_menu (Menu_Anims_AV_bt_Anim6, Button_menu.type_bt_action);	
		Menu_anims_avatar.Add_bt_menu (Menu_Anims_AV_bt_Anim7, Button_menu.type_bt_action);	
		Menu_anims_avatar.Add_bt_menu (Menu_Anims_AV_bt_Anim8, Button_menu.type_bt_action);	
		Menu_anims_avatar.Add_bt_menu (Menu_Anims_AV_bt_Anim9, Button_menu.type_bt_action);	
		Menu_anims_avatar.Add_bt_menu (Menu_Anims_AV_bt_Anim10, Button_menu.type_bt_action);
		Menu_anims_avatar.Add_bt_menu (Menu_Anims_AV_bt_Anim11, Button_menu.type_bt_action);
		Menu_anims_avatar.Add_bt_menu (Menu_Anims_AV_bt_Anim12, Button_menu.type_bt_action);
		Menu_anims_avatar.Add_bt_menu (Menu_Anims_AV_bt_Anim13, Button_menu.type_bt_action);
		Menu_anims_avatar.Add_bt_menu (Menu_Anims_AV_bt_Anim14, Button_menu.type_bt_action);
		Menu_anims_avatar.Add_bt_menu (Menu_Anims_AV_bt_Anim15, Button_menu.type_bt_action);
	}

	/// <summary>
	/// Rebuilds the effects menu from the current flags and spell lists, reusing any existing
	/// Button_menu with the same name so toggles that are on stay on. Entries are ordered OBE,
	/// classic spells, avatar spells, then Spells; a spell hidden by its flag simply does not
	/// appear. For example, with only Menu_Spells_actif true the menu holds just the Spells action
	/// button.
	/// </summary>
	protected virtual void init_Effects_Menu(){
		List_bt_menu new_Menu_effects = new List_bt_menu ();
		new_Menu_effects.setTitle (Menu_Main_bt_Effects);
		new_Menu_effects.setTypeMenu (List_bt_menu.type_Menu_effects);
		if (Menu_OBE_actif) {
			if (Menu_effects.get_button (Menu_Effects_bt_OBE) != null) {
				new_Menu_effects.Add (Menu_effects.get_button (Menu_Effects_bt_OBE));
			} else {
				new_Menu_effects.Add_bt_menu (Menu_Effects_bt_OBE, Button_menu.type_bt_toggle);
			}
		}
		if (Menu_SpellsClassiques_actif) {
			List<string> liste_noms_sc = classe_spells.liste_spells_classiques.get_noms_liste_spells_classiques ();
			foreach (string nom_sc in liste_noms_sc) {
				if (Menu_effects.get_button (nom_sc) != null) {
					new_Menu_effects.Add (Menu_effects.get_button (nom_sc));
				} else {
					new_Menu_effects.Add_bt_menu (nom_sc, Button_menu.type_bt_toggle);
				}
			}
		}
		if (Menu_SpellsAvatarsAActiver_actif) {
			List<string> liste_noms_saaa = classe_spells.liste_spells_avatar_a_activer.get_noms_liste_spells_avatar_a_activer ();
			foreach (string nom_saaa in liste_noms_saaa) {
				if (Menu_effects.get_button (nom_saaa) != null) {
					new_Menu_effects.Add (Menu_effects.get_button (nom_saaa));
				} else {
					new_Menu_effects.Add_bt_menu (nom_saaa, Button_menu.type_bt_toggle);
				}
			}
		}
		if (Menu_Spells_actif) {
			if (Menu_effects.get_button (Menu_Effects_bt_Spells) != null) {
				new_Menu_effects.Add (Menu_effects.get_button (Menu_Effects_bt_Spells));
			} else {
				new_Menu_effects.Add_bt_menu (Menu_Effects_bt_Spells, Button_menu.type_bt_action);
			}
		}
		// Clearing the old list leaves the reused button objects intact, since the new list now
		// references them too.
		Menu_effects.clear_menu ();
		Menu_effects = new_Menu_effects;
	}

    /// <summary>
    /// Lists the local player's personal spells as toggles. Unlike the other rebuilds it reuses no
    /// old buttons, so every spell starts off, and only Start calls it.
    /// </summary>
    protected virtual void init_menu_Spells()
    {
        List_bt_menu new_Menu_effets_spells = new List_bt_menu();
        new_Menu_effets_spells.setTitle(Menu_Effects_bt_Spells);
        new_Menu_effets_spells.setTypeMenu(List_bt_menu.type_Menu_effets_spells);
        string[] liste_spells_perso_localplayer = classe_spells.spells_perso_avatar.get_liste_noms_spells_perso_localplayer();
        foreach (string nom in liste_spells_perso_localplayer)
            new_Menu_effets_spells.Add_bt_menu(nom, Button_menu.type_bt_toggle);
        Menu_effects_spells.clear_menu();
        Menu_effects_spells = new_Menu_effets_spells;
    }

	/// <summary>
	/// Combines the mount list with the player's named mounts, reusing existing buttons by name so
	/// an active mount stays on after a scene change; a mount no longer listed loses its entry.
	/// </summary>
	protected virtual void init_Mounts_Menu(){
		List_bt_menu new_Menu_mounts = new List_bt_menu ();
		new_Menu_mounts.setTitle (Menu_Main_bt_Mounts);
		new_Menu_mounts.setTypeMenu (List_bt_menu.type_Menu_mounts);
		List<string> liste_noms_montures_avecdelais = classe_spells.liste_montures.get_noms_liste_spells_montures (true);
		foreach (string nom_monture in liste_noms_montures_avecdelais) {
			if (Menu_mounts.get_button (nom_monture) != null) {
				new_Menu_mounts.Add (Menu_mounts.get_button (nom_monture));
			} else {
				new_Menu_mounts.Add_bt_menu (nom_monture, Button_menu.type_bt_toggle);
			}
		}
		List<string> liste_noms_montures_persos = classe_spells.liste_montures_nominatives.get_noms_liste_spells_montures (true);
		foreach (string nom_monture_perso in liste_noms_montures_persos) {
			if (Menu_mounts.get_button (nom_monture_perso) != null) {
				new_Menu_mounts.Add (Menu_mounts.get_button (nom_monture_perso));
			} else {
				new_Menu_mounts.Add_bt_menu (nom_monture_perso, Button_menu.type_bt_toggle);
			}
		}
		Menu_mounts.clear_menu ();
		Menu_mounts = new_Menu_mounts;
	}

	/// <summary>
	/// Empty hook called by Reinitialiser_menus_scene after each scene change.
	/// </summary>
	protected virtual void init_Cloackroom(){
	}

	/// <summary>
	/// Replaces the dance menu outright; avatarGenre is read only here, so a later change takes
	/// effect only when this runs again.
	/// </summary>
	protected virtual void init_Anims_dance_avatar_Menu(){
		Menu_anims_dance = new List_bt_menu ();
		Menu_anims_dance.setTitle (Menu_Main_bt_Player_Anims);
		Menu_anims_dance.setTypeMenu (List_bt_menu.type_Menu_anims_dance);
		if (StaticSwitches.avatarGenre.Equals ("M")) {
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_H_bt_Dance1, Button_menu.type_bt_action);
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_H_bt_Dance2, Button_menu.type_bt_action);
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_H_bt_Dance3, Button_menu.type_bt_action);	
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_H_bt_Dance4, Button_menu.type_bt_action);
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_H_bt_Dance5, Button_menu.type_bt_action);	
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_H_bt_Dance6, Button_menu.type_bt_action);	
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_H_bt_Dance7, Button_menu.type_bt_action);	
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_H_bt_Dance8, Button_menu.type_bt_action);	
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_H_bt_Dance9, Button_menu.type_bt_action);	
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_H_bt_Dance10, Button_menu.type_bt_action);	
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_H_bt_Dance11, Button_menu.type_bt_action);	
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_H_bt_Dance12, Button_menu.type_bt_action);	
		} else {
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_F_bt_Dance1, Button_menu.type_bt_action);
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_F_bt_Dance2, Button_menu.type_bt_action);
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_F_bt_Dance3, Button_menu.type_bt_action);	
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_F_bt_Dance4, Button_menu.type_bt_action);
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_F_bt_Dance5, Button_menu.type_bt_action);	
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_F_bt_Dance6, Button_menu.type_bt_action);	
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_F_bt_Dance7, Button_menu.type_bt_action);	
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_F_bt_Dance8, Button_menu.type_bt_action);	
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_F_bt_Dance9, Button_menu.type_bt_action);	
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_F_bt_Dance10, Button_menu.type_bt_action);	
			Menu_anims_dance.Add_bt_menu (Menu_Anims_Dance_AV_F_bt_Dance11, Button_menu.type_bt_action);	
		}
	}

	/// <summary>
	/// Not called in this class; builds a two-button confirmation, Cancel then Confirm.
	/// </summary>
	protected virtual void init_Menu_Quit(){
		Menu_quit = new List_bt_menu ();
		Menu_quit.setTitle ("Quit ?");
		Menu_quit.setTypeMenu (List_bt_menu.type_Menu_quit_confirm);
		Menu_quit.Add_bt_menu (Menu_Confirm_Quit_bt_Cancel, Button_menu.type_bt_action);
		Menu_quit.Add_bt_menu (Menu_Confirm_Quit_bt_Confirm, Button_menu.type_bt_action);
	}

	/// <summary>
	/// Builds the access dialog for the given type. A not-loaded warning offers only Exit. An
	/// access request offers Cancel then Ok, but Cancel is left out while the active scene is the
	/// initial multiscene scene named by SFS_Login, so there the player can only confirm. Any other
	/// type leaves a titled menu with no buttons.
	/// </summary>
	protected virtual void init_Menu_AccessScene(string type){
		Menu_AccessScene = new List_bt_menu ();
		Menu_AccessScene.setTitle ("Access Scene");
		Menu_AccessScene.setTypeMenu(List_bt_menu.type_Menu_AccessScene);
		switch (type) {
		case Menu_AccessScene_type_WarnSceneNotLoaded:
			Menu_AccessScene.Add_bt_menu (Menu_AccessScene_bt_Exit, Button_menu.type_bt_action);
			return;
		case Menu_AccessScene_type_AccessScene:			
			if (!SceneManager.GetActiveScene ().name.Equals (SFS_Login.nom_scene_initiale_multiscene)) {
				Menu_AccessScene.Add_bt_menu (Menu_AccessScene_bt_Cancel, Button_menu.type_bt_action);
			}
			Menu_AccessScene.Add_bt_menu (Menu_AccessScene_bt_Confirm, Button_menu.type_bt_action);
			return;
		}
	}


	/// <summary>
	/// Unlike the other builders, it keeps the same list object and empties it in place, adding no
	/// buttons.
	/// </summary>
	protected virtual void init_Centralize_Menu(){
		Menu_centralize.Clear ();
		Menu_centralize.setTitle ("Centralize");
		Menu_centralize.setTypeMenu (List_bt_menu.type_Menu_centralize);
	}

	/// <summary>
	/// Lists every known scene except the active one when its options allow it for everyone, for
	/// holders of the unitor right, or for holders of the centralisateur right. Lofts go to their
	/// own menu, and one Lofts entry is appended last to the scene menu when any loft passed. For
	/// example, two allowed scenes plus one loft give the two scene names followed by Lofts.
	/// </summary>
	protected virtual void init_SceneTeleport_Menu(){
		Menu_SceneTeleport = new List_bt_menu ();
		Menu_SceneTeleport_Lofts = new List_bt_menu ();
		Menu_SceneTeleport.setTitle ("Scene Teleport");
		Menu_SceneTeleport_Lofts.setTitle ("Lofts Teleport");
		Menu_SceneTeleport.setTypeMenu (List_bt_menu.type_Menu_SceneTeleport);
		Menu_SceneTeleport_Lofts.setTypeMenu (List_bt_menu.type_Menu_SceneTeleport_lofts);
		String nom_scene_active = SceneManager.GetActiveScene ().name;
		foreach (SceneObject une_scene in scene_ctrler.liste_scenes) {
			if (!une_scene.nom_scene_UNITY.Equals (nom_scene_active)) {
				string nom_AFFICHEENGAME = une_scene.nom_scene_AFFICHEENGAME;
				SceneInterfaceProperties options_scene = une_scene.options_scene;
				if (options_scene.inclure_dans_menu_scenes_tous || (options_scene.inclure_dans_menu_scenes_unitor && check_player_rights(Menu_Scenes_bt_SceneTeleport_unitor)) || (options_scene.inclure_dans_menu_scenes_centralisateurs && check_player_rights(Menu_Scenes_bt_SceneTeleport_centralisateurs))) {
				if (options_scene.est_un_loft)
					Menu_SceneTeleport_Lofts.Add_bt_menu (nom_AFFICHEENGAME, Button_menu.type_bt_action);
				else
					Menu_SceneTeleport.Add_bt_menu (nom_AFFICHEENGAME, Button_menu.type_bt_action);
				}
			}
		}
		if (Menu_SceneTeleport_Lofts.Count > 0)
			Menu_SceneTeleport.Add_bt_menu (Menu_Scenes_bt_SceneTeleport_Lofts, Button_menu.type_bt_action);
	}

	/// <summary>
	/// Maps a button or section key to an access decision using only the static levelCod. Each case
	/// compares the code with fixed values, and the centralize case also accepts any code
	/// containing 01Reg. Any key not listed, such as Chat, returns false.
	/// </summary>
	public static bool check_player_rights(String nom_bt){
		switch (nom_bt){ 
		case Menu_Options_spellkeysUnitor:
			if (levelCod == "111111") {
				return true;
			} else {
				return false;
			}
		case Menu_Options_list_AllplayersProfile:
			if (levelCod == "111111" || levelCod == "Centralisateur") {
				return true;
			} else {
				return false;
			}
		case Menu_Options_bt_init_vessels:
			if (levelCod == "111111") {
				return true;
			} else {
				return false;
			}
		case Menu_Main_bt_Centralize:
			if (levelCod == "111111" || levelCod.Contains("01Reg") || levelCod == "Centralisateur") {
				return true;
			} else {
				return false;
			}
		case Menu_Main_bt_GlobalSpells:
			if (levelCod == "111111" || levelCod == "Centralisateur") {
				return true;
			} else {
				return false;
			}
		case Menu_GlobalSpells_spells:
			if (levelCod == "111111" || levelCod == "Centralisateur") {
				return true;
			} else {
				return false;
			}
		case Menu_GlobalSpells_removables:
			if (levelCod == "111111" || levelCod == "Centralisateur") {
				return true;
			} else {
				return false;
			}
		case Menu_GlobalSpells_actions:
			if (levelCod == "111111") {
				return true;
			} else {
				return false;
			} 
		case Menu_GlobalSpells_centralize:
			if (levelCod == "111111" || levelCod == "Centralisateur") {
				return true;
			} else {
				return false;
			}  
		case Menu_GlobalSpells_destroyvehicules:
			if (levelCod == "111111" || levelCod == "Centralisateur") {
				return true;
			} else {
				return false;
			}  
		// The two scene keys accept disjoint codes, so a scene flagged for both rights is shown to
		// holders of either.
		case Menu_Scenes_bt_SceneTeleport_unitor:
			if (levelCod == "111111") {
				return true;
			} else {
				return false;
			}
		case Menu_Scenes_bt_SceneTeleport_centralisateurs:
			if (levelCod == "Centralisateur") {
				return true;
			} else {
				return false;
			}
		default:
			{
				return false;
			}
		}
	}

	/////// Fonctions à réécrire dans les classes filles pour activer / desactiver les différents boutons/

	public virtual void fermer_menus(){

	}

	/// <summary>
	/// Must follow desactiver_menus_base, which fills menus_base; it sets the canvas back to
	/// sorting order -10 and reactivates exactly the objects that were hidden.
	/// </summary>
	public void activer_menus_base(){
		transform.parent.GetComponent<Canvas> ().sortingOrder = -10;
		foreach (GameObject object_interface in menus_base) {
			object_interface.SetActive (true);
		}
	}

	/// <summary>
	/// Snapshots the active siblings before hiding them, so activer_menus_base restores only those;
	/// the canvas is raised to sorting order 100 so it draws over canvases with a lower order.
	/// </summary>
	public void desactiver_menus_base() {
		menus_base = get_activated_interfaces ();
		foreach (GameObject object_interface in menus_base) {
			object_interface.SetActive (false);
		}
		transform.parent.GetComponent<Canvas> ().sortingOrder = 100;
	}

	/// <summary>
	/// Returns the direct children of this object's parent, excluding itself and any EventSystem.
	/// GetComponentsInChildren without arguments skips inactive objects, so only currently active
	/// siblings are listed; deeper descendants are dropped by the parent check.
	/// </summary>
	public List<GameObject> get_activated_interfaces(){
		List<GameObject> list_actived_interface = new List<GameObject> ();
		foreach (Transform child in transform.parent.GetComponentsInChildren<Transform>()){
			if (child.parent == transform.parent && child != transform && child.gameObject.GetComponent<UnityEngine.EventSystems.EventSystem> () == null)
				list_actived_interface.Add (child.gameObject);
		}
		return list_actived_interface;
	}

	/// <summary>
	/// Keeps personal spells mutually exclusive: every spell toggle except the named one is
	/// switched off, and the named one is left unchanged.
	/// </summary>
	public virtual void MAJ_bts_spells(string nom_bt_active){
		foreach (Button_menu bt_menu_spell in Menu_effects_spells){
			if (!bt_menu_spell.Name.Equals (nom_bt_active))
				bt_menu_spell.SetIsOn (false);
		}
	}



	/// <summary>
	/// Hook called with false when the player takes a seat or enters a scene while linked to a
	/// vehicle; the base does nothing.
	/// </summary>
	public virtual void activer_menu_Mounts(bool actif){

	}

	/// <summary>
	/// Points Menu_anims at the right menu and relabels the main Anims button. With no linked
	/// vehicle it uses the avatar menu. With a vehicle that has AnimsVehicule it builds a fresh
	/// menu titled after the mount spell plus Anims; short-lived animations become action buttons
	/// and the rest toggles, turned on if VehiculeAnimController reports them running. A vehicle
	/// without AnimsVehicule disables the button and leaves Menu_anims unchanged.
	/// </summary>
	public virtual void MAJ_menu_anims(){
		if (Menu_Anims_actif) {
			string animText = Menu_Main_bt_Player_Anims;
			// Menu_Anims_actif also makes init_Main_Menu add this button, and MAJ_options_scene
			// rebuilds the main menu before calling here, so the lookup finds it.
			Button_menu Menu_Anims_button = Menu_main.get_button (Menu_Main_bt_Player_Anims);
			GameObject animObject = VehiculeSeatController.vehicule_linked_to_player;
			if (animObject != null) {
				AnimsVehicule animScript = animObject.GetComponent <AnimsVehicule>();
				if (animScript != null) {
					string Spellname = SpellController.liste_spells_owners.get_nom_spell_monture (animObject);
					animText = Spellname + " Anims";
					Menu_Anims_button.SetActif (true);
					VehiculeAnimController animPlayer = animObject.GetComponent<VehiculeAnimController> ();
					List_bt_menu newMenu_anim = new List_bt_menu ();
					newMenu_anim.setTypeMenu (List_bt_menu.type_Menu_anims);
					newMenu_anim.setTitle (animText);
					foreach (AnimationVehicule anim in animScript.liste_animations) {
						if (anim.est_fugace) {
							newMenu_anim.Add_bt_menu (anim.nom_animation, Button_menu.type_bt_action);
						} else {
							newMenu_anim.Add_bt_menu (anim.nom_animation, Button_menu.type_bt_toggle);
							if (animPlayer != null && animPlayer.est_animation_en_cours (anim.nom_animation)) {
								Button_menu newMenu_btn =  newMenu_anim.get_button (anim.nom_animation);
								newMenu_btn.SetIsOn (true);
							}
						}
					}
					Menu_anims = newMenu_anim;
				} else {
					Menu_Anims_button.SetActif (false);
				}
			} else {
				Menu_Anims_button.SetActif (true);
				Menu_anims = Menu_anims_avatar;
				animText = Menu_Main_bt_Player_Anims;
			}
			Menu_Anims_button.SetText (animText);
			// The null-conditional covers a vehicle without AnimsVehicule when no menu had been
			// assigned yet.
			Menu_anims?.setTitle (animText);
		}
	}

	/// <summary>
	/// Mirrors a user click: flips the button's state, then forwards the name with the animation
	/// menu type to ButtonClicked; the name must exist in Menu_anims.
	/// </summary>
	public void activer_animation(String nom_anim){
		Button_menu bt_menu = Menu_anims.get_button (nom_anim);
		bt_menu.SetIsOn (!bt_menu.IsOn);
		ButtonClicked (nom_anim, new Integer(List_bt_menu.type_Menu_anims));
	}

	public virtual void Clic_bt_seat(){
	}

	public virtual void Clic_bt_effect(string name){
	}

	/// <summary>
	/// Flips the seat button's enabled state on each call rather than setting it, so calls must
	/// alternate between seating and leaving; changer_etat also flips its on state. The Anims
	/// button is then disabled when the linked vehicle has no AnimsVehicule and re-enabled when no
	/// vehicle is linked.
	/// </summary>
	public virtual void MAJ_bt_seatOff(bool changer_etat){
		Button_menu Menu_Vehicule_button = Menu_main.get_button (Menu_Main_bt_Vehicule_seat);
		Menu_Vehicule_button.SetActif (!Menu_Vehicule_button.IsActif ());
		if (changer_etat)
			Menu_Vehicule_button.SetIsOn (!Menu_Vehicule_button.IsOn);
		if (VehiculeSeatController.vehicule_linked_to_player != null){
			AnimsVehicule animScript = VehiculeSeatController.vehicule_linked_to_player.GetComponent <AnimsVehicule>();
			if (animScript == null)
				Menu_main.get_button (Menu_Main_bt_Player_Anims)?.SetActif (false);
		} else {
			Menu_main.get_button (Menu_Main_bt_Player_Anims)?.SetActif (true);
		}

	}

	/// <summary>
	/// Records the vehicle name, then runs the same seat-button update.
	/// </summary>
	public void MAJ_bt_seat_vehicule(bool changer_etat,String nom_v){
		nom_vehicule = nom_v;
		MAJ_bt_seatOff (changer_etat);
	}

	/// <summary>
	/// The base version only releases the player from a vessel in translation; the scene change
	/// itself is not done here.
	/// </summary>
	public virtual void acceder_a_scene(String nom_affiche){
		detacher_player_vessel_si_passager ();
	}
	
	/// <summary>
	/// Translates a Unity scene name into its display name; a name with no display name (null) is
	/// ignored.
	/// </summary>
	public virtual void acceder_a_scene_nom_scene_UNITY(String nom_scene_UNITY){
		String nom_AFFICHEENGAME = scene_ctrler.get_nom_scene_AFFICHEE (nom_scene_UNITY);
		if(nom_AFFICHEENGAME != null)
			acceder_a_scene (nom_AFFICHEENGAME);
	}

	/// <summary>
	/// True only when both lookups by display name succeed and the options set mot_de_passe; an
	/// unknown name gives false.
	/// </summary>
	protected bool is_scene_motdepasse(String nom_affiche){
		SceneInterfaceProperties scene_options = scene_ctrler.get_options_scene_AFFICHEE (nom_affiche);
		string nom_scene_unity = scene_ctrler.get_nom_scene_UNITY (nom_affiche);
		if (scene_options != null && nom_scene_unity != null) {
			if (scene_options.mot_de_passe)
				return true;
			else
				return false;
		}
		else
			return false;
	}

	/// <summary>
	/// Acts on what the incoming scene forbids by comparing the current flags with options_scene,
	/// so it must run before those flags are overwritten. An item whose button is on is handled
	/// when its category was shown and the new scene hides it, or when the new scene hides Effects
	/// altogether. Example: OBE on, current OBE flag true, new scene OBE false with Effects true
	/// gives EtherOff. Spells go through lancer_spell and mounts through Clic_bt_menu_Mount, the
	/// click path.
	/// </summary>
	public void desactiver_spells_si_necessaire(SceneInterfaceProperties options_scene){
		if ((Menu_OBE_actif && !options_scene.Menu_OBE_actif && Menu_effects.Button_IsOn (Menu_Effects_bt_OBE)) || (Menu_effects.Button_IsOn (Menu_Effects_bt_OBE) && !options_scene.Menu_Effects_actif)) {
			classe_obe.EtherOff ();
		}
		List<string> liste_noms_sc = classe_spells.liste_spells_classiques.get_noms_liste_spells_classiques ();
		foreach (string nom_sc in liste_noms_sc) {
			if ((Menu_SpellsClassiques_actif && !options_scene.Menu_SpellsClassiques_actif && Menu_effects.Button_IsOn (nom_sc)) || (Menu_effects.Button_IsOn (nom_sc) && !options_scene.Menu_Effects_actif)) { 
				classe_spells.lancer_spell (nom_sc);
			}
		}
		liste_noms_sc = classe_spells.liste_spells_avatar_a_activer.get_noms_liste_spells_avatar_a_activer ();
		foreach (string nom_sc in liste_noms_sc) {
			if ((Menu_SpellsAvatarsAActiver_actif && !options_scene.Menu_SpellsAvatarAActiver_actif && Menu_effects.Button_IsOn (nom_sc)) || (Menu_effects.Button_IsOn (nom_sc) && !options_scene.Menu_Effects_actif)) { 
				classe_spells.lancer_spell (nom_sc);
			}
		}
		// Personal spells are handled without checking any button state, whenever their category
		// goes from shown to hidden or Effects is hidden.
		if ((Menu_Spells_actif && !options_scene.Menu_Spells_Perso_actif) || !options_scene.Menu_Effects_actif) {
			classe_spells.desactiver_Local_spells_perso ();
		}
		List<string> liste_noms_montures = classe_spells.liste_montures.get_noms_liste_spells_montures (true);
		foreach (string nom_monture in liste_noms_montures) {
			if ((Menu_Mounts_actif && !options_scene.Menu_Mounts_actif && Menu_mounts.Button_IsOn (nom_monture)) || (Menu_mounts.Button_IsOn (nom_monture) && !options_scene.Menu_Mounts_actif)) { 
				Clic_bt_menu_Mount (nom_monture);
			}
		}
	}

	/// <summary>
	/// Order matters: desactiver_spells_si_necessaire needs the old flags, the flags are copied
	/// next, and only then are the menus rebuilt from them.
	/// </summary>
	public void MAJ_options_scene(SceneInterfaceProperties options_scene){
		desactiver_spells_si_necessaire (options_scene);
		Menu_SceneTeleport_actif = options_scene.Menu_SceneTeleport_actif;
		Menu_Centralize_actif = options_scene.Menu_Centralize_actif;
		Menu_Anims_actif = options_scene.Menu_Anims_actif;
		Menu_Effects_actif = options_scene.Menu_Effects_actif;
		Menu_OBE_actif = options_scene.Menu_OBE_actif;
		Menu_SpellsClassiques_actif = options_scene.Menu_SpellsClassiques_actif;
		Menu_SpellsAvatarsAActiver_actif = options_scene.Menu_SpellsAvatarAActiver_actif;
		Menu_Spells_actif = options_scene.Menu_Spells_Perso_actif;
		Menu_Mounts_actif = options_scene.Menu_Mounts_actif;
		Menu_Vestiaire_actif = options_scene.Menu_Vestiaire_actif;
		liste_vestiaires_autorises = options_scene.liste_noms_vestiaires;
		Reinitialiser_menus_scene ();
        // A player still linked to a vehicle has the mounts menu disabled again after the rebuild.
        if (StaticSwitches.LinkedToVehicule)
			activer_menu_Mounts (false);
	}

	/// <summary>
	/// Rebuilds only the scene-dependent menus; the avatar, dance and personal spell menus stay as
	/// Start built them.
	/// </summary>
	protected virtual void Reinitialiser_menus_scene(){
		init_Main_Menu ();
		init_Effects_Menu ();
		init_Mounts_Menu ();
		init_Cloackroom ();
		MAJ_menu_anims();
	}
	public void setSeatScript(VehiculeSeatController seat_script){
		vehicule_seat_script = seat_script;
	}
	public VehiculeSeatController getSeatScript(){
		return vehicule_seat_script;
	}

	/// <summary>
	/// Updates the seat button without flipping its on state, stores the seat script, disables
	/// mounts, then switches the Anims menu to the vehicle's animations.
	/// </summary>
	public void SeatOn_vehicule(VehiculeSeatController script_seat){
		MAJ_bt_seatOff (false);
		setSeatScript (script_seat);
		activer_menu_Mounts (false);
		MAJ_menu_anims();
	}

	/// <summary>
	/// Acts only when a vehicle is linked: the pilot of a vessel in translation has its guided
	/// visit interrupted if the vessel has one, and a passenger is unseated through the seat hook.
	/// The cast requires the stored seat script to be a VesselSeatController.
	/// </summary>
	private void detacher_player_vessel_si_passager(){
		if (VehiculeSeatController.vehicule_linked_to_player != null) {
			VesselController vessel_ctrlr = GameObject.FindGameObjectWithTag ("ntwkCtrl").GetComponent<VesselController> ();
			if(vessel_ctrlr.is_local_player_pilot_of_vesselInTranslation()){
                VisiteGuidee visite_guidee_ctrlr = ((VesselSeatController)vehicule_seat_script).vehicule.GetComponent<VisiteGuidee>();
				if(visite_guidee_ctrlr != null)
					visite_guidee_ctrlr.interrompre_reprendre_visite(true);
			}else if(vessel_ctrlr.is_local_player_passenger_of_vesselInTranslation()){
				Clic_bt_seatOff ();
			}
		}
	}
		

	/// <summary>
	/// Simulates a click on a mount toggle; the state is flipped before ButtonClicked runs, so the
	/// handler sees the new state. The name must exist in Menu_mounts.
	/// </summary>
	public void Clic_bt_menu_Mount(string nom_spell){
		Button_menu bt_menu = Menu_mounts.get_button(nom_spell);
		bt_menu.SetIsOn (!bt_menu.IsOn);
		ButtonClicked (nom_spell,new Integer(List_bt_menu.type_Menu_mounts));
	}
	/// <summary>
	/// Public entry to the Clic_bt_seat hook, also used when a passenger leaves a vessel before a
	/// scene change.
	/// </summary>
	public void Clic_bt_seatOff(){
		Clic_bt_seat ();
	}
		
	/// <summary>
	/// Sets the state directly; unlike Clic_bt_menu_Mount it does not call ButtonClicked.
	/// </summary>
	public virtual void MAJ_Bt_Mount(string nom, bool on){
		Button_menu bt_menu = Menu_mounts.get_button (nom);
		bt_menu.SetIsOn (on);
	}

	/// <summary>
	/// Same direct update for effect buttons; the name must exist in Menu_effects.
	/// </summary>
	public virtual void MAJ_Bt_Effect(string nom, bool on){
		Button_menu bt_menu = Menu_effects.get_button (nom);
		bt_menu.SetIsOn (on);
	}

	/// <summary>
	/// Empties the list before requesting on-game players, so replies to this request are counted
	/// from zero.
	/// </summary>
	public void launch_menu_centralize() {
		playerList.Clear ();
		classe_centralize.AskOnGamePlayers ("Centralize", "mono");
	}

	public void launch_menu_player_profile(String mode){
		playerList.Clear ();
		classe_centralize.AskOnGamePlayers ("Profiles",mode);
	}
	/// <summary>
	/// Called once per reply; when the count reaches nb_joueurs exactly, the list is sorted by
	/// username and the panel refreshed. Example: with nb_joueurs 3, the third call sorts and
	/// refreshes. The two last Player fields are filled with empty strings.
	/// </summary>
	public void Centralize_add_player_to_playerlist(String user,String sfs_id,String room_id,int nb_joueurs){
		playerList.Add (new Player(user,sfs_id,room_id,string.Empty,string.Empty));
		if (playerList.Count == nb_joueurs) {
			playerList = playerList.OrderBy(un_player => un_player.username).ToList ();
			MAJ_Panel_centralize ();
		}
	}

	protected virtual void MAJ_Panel_centralize(){
	}

	/// <summary>
	/// Linear search returning the first player with that username, or null.
	/// </summary>
	protected Player get_player_in_list(string nom){
		foreach (Player this_player in playerList) {
			if (nom.Equals (this_player.username))
    			return this_player;
		}
		return null;
	}

	/// <summary>
	/// Same linear search by sfs_ID, returning null when none matches.
	/// </summary>
	protected Player get_player_in_list(int id){
		foreach (Player this_player in playerList) {
			if (id.Equals (this_player.sfs_ID))
				return this_player;
		}
		return null;
	}

		
	//Affichage des demandes de centralisations arrivant à un centralisateur 
	//Quand un joueur fait une demande de centralisation ou retire la demande
	public virtual void recevoir_demande_centralisation(String player_name, Boolean demande_centralisation){
	}

	//Le centralisateur choisi les joueurs a centraliser dans la liste des demandes
	public virtual void valider_centralisation(){
	}

	/// <summary>
	/// The base getters return null, so callers must handle null when no subclass overrides them.
	/// </summary>
	public virtual GameObject get_panel_player_profile(){
		return null;
	}

	public virtual Toggle get_toggle_menu_option_display_picture(){
		return null;
	}

	public virtual GameObject get_Panel_Zappette(){
		return null;
	}

	public virtual void afficher_carte(String titre_carte,Texture2D texture_carte,int type_carte){
	}

	public virtual void ouvrir_vestiaire(){
	}

	public virtual void fermer_vestiaire(){
	}

	public virtual Text get_txt_type_vestiaire(){
		return null;
	}

	public virtual GameObject get_mumble_object(){
		return null;
	}

	/// <summary>
	/// Enables the player camera script on main_camera; unactivate_camera_player disables it again.
	/// </summary>
	public void activate_camera_player(){
		main_camera.GetComponent <WowCamera_003> ().enabled = true;
	}

	public void unactivate_camera_player(){
		main_camera.GetComponent <WowCamera_003> ().enabled = false;
	}
		
	public virtual void warn_scene_not_loaded(String nom_scene){
	}

	/// <summary>
	/// Central click hook; menu_parent_int carries a List_bt_menu type constant, such as
	/// type_Menu_mounts from Clic_bt_menu_Mount, and is null for callers that omit it.
	/// </summary>
	public virtual void ButtonClicked(String nom, Integer menu_parent_int = null){
	}

	/// <summary>
	/// A list of buttons with a title and a type constant identifying which menu it is; the
	/// constants are the values passed on to ButtonClicked.
	/// </summary>
	protected class List_bt_menu : List<Button_menu> {
		public const int type_Menu_main = 1;
		public const int type_Menu_centralize = 2;
		public const int type_Menu_anims = 3;
		public const int type_Menu_anims_dance = 4;
		public const int type_Menu_effects = 5;
		public const int type_Menu_mounts = 6;
		public const int type_Menu_quit_confirm = 7;
		public const int type_Menu_init_pos_vessels = 8;
		public const int type_Menu_effets_spells = 9;
		public const int type_Menu_SceneTeleport = 10;
		public const int type_Menu_SceneTeleport_lofts = 11;
		public const int type_Menu_AccessScene = 12;

		private int type_menu;
		private string title = string.Empty;

		public List_bt_menu(){
		}

		public void Add_bt_menu(Button_menu bt){
			base.Add (bt);
		}
		/// <summary>
		/// Toggle buttons get an On suffix on their shown text, so a toggle named OBE shows OBE On
		/// while an action named Kneel shows Kneel; each new button starts off and enabled.
		/// </summary>
		public void Add_bt_menu(string name, int type){
			string affichage = name;
			if (type == Button_menu.type_bt_toggle)
				affichage = affichage + " On";
			base.Add (new Button_menu(){Name=name,Text=affichage,IsOn=false,Type=type,Actif=true,Text_origine=string.Empty});
		}

		/// <summary>
		/// Same as Add_bt_menu but inserted at a zero-based position, shifting later entries.
		/// </summary>
		public void Insert_bt_menu(string name, int type, int no_place_liste){
			string affichage = name;
			if (type == Button_menu.type_bt_toggle)
				affichage = affichage + " On";
			base.Insert (no_place_liste,new Button_menu(){Name=name,Text=affichage,IsOn=false,Type=type,Actif=true,Text_origine=string.Empty});
		}

		/// <summary>
		/// Same as the two-argument overload, but the caller chooses whether the button starts
		/// enabled.
		/// </summary>
		public void Add_bt_menu(string name, int type, bool actif){
			string affichage = name;
			if (type == Button_menu.type_bt_toggle)
				affichage = affichage + " On";
			base.Add (new Button_menu(){Name=name,Text=affichage,IsOn=false,Type=type,Actif=actif,Text_origine=string.Empty});
		}

		/// <summary>
		/// Unlike the other overloads, it adds no On suffix, takes the initial state and original
		/// text from the caller, and also calls SetIsOn so any work it does for the starting state
		/// runs.
		/// </summary>
		public void Add_bt_menu(String name,string txt_origine,bool ison,int type,bool actif){
			Button_menu un_bouton = new Button_menu(){Name=name,Text=name,IsOn=ison,Type=type,Actif=actif,Text_origine=txt_origine};
			un_bouton.SetIsOn (ison);
			base.Add (un_bouton);
		}

		/// <summary>
		/// A missing name reads as off, so callers can test buttons that the current scene has
		/// hidden.
		/// </summary>
		public bool Button_IsOn(string name){
			bool etat = false;
			Button_menu bt_menu = get_button (name);
			if (bt_menu != null) {
				etat = bt_menu.IsOn;	
			}
			return etat;
		}

		/// <summary>
		/// Linear scan returning the first button with that name, or null; later buttons with the
		/// same name are never found.
		/// </summary>
		public Button_menu get_button(String name){
			foreach (Button_menu bt_menu in this) {
				if (bt_menu.Name.Equals (name)) {
					return bt_menu;
				}
			}
			return null;
		}

		/// <summary>
		/// The position is one-based: the first button gives 1, and a missing name gives -1.
		/// </summary>
		public int get_no_button(String name){
			int no = 0;
			foreach (Button_menu bt_menu in this) {
				no++;
				if (bt_menu.Name.Equals (name)) {
					return no;
				}
			}
			return -1;
		}

		public void setTitle(string text){
			title = text;
		}
		public string getTitle(){
			return title;
		}

		public void setTypeMenu (int t){
			type_menu = t;
		}

		public int getTypeMenu (){
			return type_menu;
		}

		/// <summary>
		/// Empties the list without touching the Button_menu objects, so any still referenced by
		/// another list keep their state.
		/// </summary>
		public void clear_menu(){
			base.Clear ();
		}
	}

}
