// The host's part for removables, light shows, the admin dashboard and centralisation, as the inspector set them:
// the dashboard panel of the PC interface, the global spell groups and the unicorn mount of the network controller,
// the removable groups, activation objects and light shows of PointCom, and "Centrale", a world scene to be
// gathered into. No logic: only objects, fields and wiring.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
	// ---- the dashboard panel (Panel_Dashboard of the PC interface) ----
	static void BuildDashboard(InterfaceMenuController_PC pc)
	{
		// Panel_Dashboard must already exist on the PC menu controller. The dashboard controller
		// lives on that panel, and every object below is parented under it or under its
		// Panel_Global child.
		DashboardController dash = pc.Panel_Dashboard.AddComponent<DashboardController>();
		Transform d = pc.Panel_Dashboard.transform;
		dash.panel_dashboard_global = Obj("Panel_Global", d);
		Transform g = dash.panel_dashboard_global.transform;
		dash.title_list = Label("Title", g);
		dash.scrollbar = Obj("Scrollbar", g);
		dash.content_grid_layout = Add<GridLayoutGroup>("Content", g);

		// The template gets a null handler, so Button() adds no listener here. The click is wired
		// at 231, once the ButtonDashboardController exists. Button() names the label child
		// "Text", which is the name that 228 looks up.
		Button bt = Button("Button_Template", dash.content_grid_layout.transform, null);
		ButtonDashboardController bdc = bt.gameObject.AddComponent<ButtonDashboardController>();
		bdc.ButtonText = bt.transform.Find("Text").GetComponent<Text>();
		bdc.global_spells_ctrlr = dash;
		// The button turns orange (1, 0.64, 0) when on and white when off.
		bdc.color_bt_on = new Color(1f, 0.64f, 0f); bdc.color_bt_off = Color.white;
		bt.onClick.AddListener(bdc.Button_Click);
		// The template is switched off only after all of its wiring is done. dash holds it through
		// bouton_template.
		bt.gameObject.SetActive(false);
		dash.bouton_template = bt.gameObject;

		// a player's picture and name in the Centralize page; a click centralises him (or asks, for "Ask Centralization")
		Button player = Add<Button>("Player_Template", dash.content_grid_layout.transform);
		// The photo Image is created as a child but is not stored in any field.
		Add<Image>("PlayerPhoto", player.transform);
		PlayerProfile profile = player.gameObject.AddComponent<PlayerProfile>();
		profile.player_name = Label("PlayerName", player.transform);
		profile.dashboard = dash;
		player.onClick.AddListener(profile.centralise);
		player.gameObject.SetActive(false);
		dash.Panel_profile_player_Template = player.gameObject;
		dash.image_demande_centralisation = Sprite("Ask_Centralization");

		dash.pannel_choix_mode_players_profile = Obj("Panel_Mode_Players", d);
		// Both mode toggles start off. Any change of value, either way, calls init_panneau, and
		// the bool it receives is ignored.
		dash.toggle_choix_mode_players_profile_modegame = Toggle("Toggle_Game", dash.pannel_choix_mode_players_profile.transform, false);
		dash.toggle_choix_mode_players_profile_modegame.onValueChanged.AddListener(v => dash.init_panneau());
		dash.pannel_choix_type_vehicule = Obj("Panel_Type_Vehicule", d);
		dash.toggle_choix_vehicule_shuttle = Toggle("Toggle_Shuttle", dash.pannel_choix_type_vehicule.transform, false);
		dash.toggle_choix_vehicule_shuttle.onValueChanged.AddListener(v => dash.init_panneau());
		// panel_dashboard_vessel: the vessel dashboard (Scenes.Vessels.cs)
		dash.panel_bt_spellkeys = Obj("Panel_SpellKeys", d);
		// TXT_Button_s_spellkeys holds the label's GameObject, found by the name "Text", not the
		// Button. Its first text is "Spell Keys On".
		pc.TXT_Button_s_spellkeys = Button("Bt_SpellKeys", dash.panel_bt_spellkeys.transform, pc.activer_spellkeys, "Spell Keys On").transform.Find("Text").gameObject;
		// Prev and Next sit directly on the dashboard panel, and their labels default to their
		// object names.
		Button("Bt_Prev", d, dash.prev_panneau);
		Button("Bt_Next", d, dash.next_panneau);
	}

	// ---- on the network controller: global spell groups, the unicorn mount, the scene "Centrale" ----
	static void BuildDashboardItems(GameObject ntwk)
	{
		GameObject aurore = Engine.CreatePrefab("Aurore_Boreale");
		aurore.AddComponent<ParticleSystem>();
		GameObject feu = Engine.CreatePrefab("Feu_Artifice");
		feu.AddComponent<ParticleSystem>();
		// The firework group is fugace, and its effect's own temps_fugace is 4 seconds.
		feu.AddComponent<SpellGlobalFugace>().temps_fugace = 4f;
		// This assignment replaces the whole group list, so it holds exactly these two groups.
		// Aurore also carries the region-chief right.
		ntwk.GetComponent<ItemsSpellsController>().liste_groupspells_items.liste_groupspells = new[]
		{
			new GlobalSpellGroup { nom = "Aurore", spells = new[] { aurore }, droits_chefs_de_region = true, key_1 = "left ctrl", key_2 = "g" },
			new GlobalSpellGroup { nom = "Feu d'artifice", spells = new[] { feu }, est_fugace = true, key_1 = "left ctrl", key_2 = "h" },
		};

		// Unlike MountPrefab in Scenes.Spells.cs, this mount gets only the myVehicule tag and
		// MA_SpellOwner, with no seat, animator or sounds.
		GameObject licorne = Engine.CreatePrefab("153");
		licorne.tag = "myVehicule";
		licorne.AddComponent<MA_SpellOwner>();
		Liste_Spells_montures montures = ntwk.GetComponent<SpellController>().liste_montures;
		// Append followed by ToArray keeps the mounts already listed and adds Licorne last.
		montures.liste_spells_montures = montures.liste_spells_montures.Append(new Spell_monture { nom = "Licorne", spell_prefab = licorne,
			parametres_vitesse_vehicule = new Parametre_vitesse_vehicule { speed_f1 = 4f, rotateSpeed_f1 = 2f, verticMagnitude_f1 = 1f } }).ToArray();

		MultiSceneControler msc = ntwk.GetComponent<MultiSceneControler>();
		// Centrale is appended to the scene list. Its complementary scenes and vestiaire names are
		// empty arrays rather than null.
		msc.liste_scenes = msc.liste_scenes.Append(new SceneObject
		{
			nom_scene_UNITY = "Centrale", nom_scene_AFFICHEENGAME = "Centrale", nom_scenes_complementaires_UNITY = new string[0],
			image_chargement_scene_PC_WebGL = Sprite("Loading_Centrale"), image_chargement_scene_Android = Sprite("Loading_Centrale_Android"),
			options_scene = new SceneInterfaceProperties { liste_noms_vestiaires = new string[0] },
		}).ToArray();
	}

	// ---- in PointCom: removable groups, activation objects and light shows ----
	static void BuildRemovables()
	{
		// The fountain starts inactive at the root, with no parent.
		GameObject fontaine = Obj("Fontaine_Eau", null, false);
		GameObject scene_spectacle = Obj("Scene_Spectacle");
		GameObject eclair = Engine.CreatePrefab("Eclair");
		eclair.AddComponent<SpellGlobalFugace>();
		// Both sequences start inactive. Eclair fires at 2 s for 3 s, ending at 5 s of a 10 s
		// show. Projecteurs start at 1 s for 4 s, also ending at 5 s, of an 8 s show.
		SequenceSpells spells = Add<SequenceSpells>("Spectacle_Spells", null, false);
		spells.duree_totale_secondes = 10;
		spells.liste_spells = new[] { new LancementSpell { nom = "Eclair", emplacement = scene_spectacle, spell = eclair, temps_declenchement_secondes = 2, duree_secondes = 3 } };
		SequenceRemovables lumieres = Add<SequenceRemovables>("Spectacle_Lumieres", null, false);
		lumieres.duree_totale_secondes = 8;
		lumieres.liste_removables = new[] { new LancementRemovable { nom = "Projecteurs", temps_declenchement_secondes = 1, duree_secondes = 4,
			removable_group = new RemovableGroupSequence { removables = new[] { Obj("Projecteur", null, false) } } } };

		// The controller is tagged Removables_ctrlr. The fugace Spectacle group lists both
		// sequence objects, so toggling it switches both shows together.
		RemovablesController removables = Add<RemovablesController>("Removables");
		removables.gameObject.tag = "Removables_ctrlr";
		removables.removable_groups = new[]
		{
			new RemovableGroup { nom = "Fontaine", droits_centralisateurs = true, removables = new[] { fontaine }, key_1 = "left ctrl", key_2 = "f" },
			new RemovableGroup { nom = "Spectacle", est_fugace = true, removables = new[] { spells.gameObject, lumieres.gameObject }, key_1 = "left ctrl", key_2 = "s" },
		};

		// The BoxCollider gives the elevator something to hit for trigger and click activation.
		// All four modes are set true in one chained assignment.
		GameObject ascenseur = Obj("Ascenseur");
		ascenseur.AddComponent<BoxCollider>();
		RemovableActivationObjects bouton = ascenseur.AddComponent<RemovableActivationObjects>();
		bouton.objet_parent = ascenseur;
		bouton.declenchement_trigger = bouton.declenchement_clic = bouton.declenchement_raccourci_clavier = bouton.check_statut = true;
		bouton.groupe_objets_a_activer = new GroupObjAActiver { nom = "Lumieres", gameobjects = new[] { Obj("Lampe_1", null, false), Obj("Lampe_2", null, false) }, key_1 = "left alt", key_2 = "l" };

		// Navette must already exist in the scene when this runs. If Find returns null,
		// navette.transform at 320 throws a NullReferenceException.
		GameObject navette = GameObject.Find("Navette"); // PointCom's flyship (Scenes.Teleports.cs)
		RemovableActivationObjects phares = Add<RemovableActivationObjects>("Commande_Phares", navette.transform);
		phares.objet_parent = navette;
		// The headlights respond to clicks only, and only while the player pilots the ship.
		phares.declenchement_clic = phares.activer_seulement_si_pilote_objet_parent = true;
		phares.groupe_objets_a_activer = new GroupObjAActiver { nom = "Phares", gameobjects = new[] { Obj("Phare", navette.transform, false) } };

		ActivateGameObjects salle = Add<ActivateGameObjects>("Salle");
		salle.gameObject.AddComponent<BoxCollider>();
		salle.activer_par_raccourci = true;
		// Decor_Jour starts active and Decor_Nuit inactive. The group's shortcut is left alt and
		// d.
		salle.groupes_objets_a_activer = new[] { new GroupObjectsToActivate { nom = "Decor", gameobjects = new[] { Obj("Decor_Jour"), Obj("Decor_Nuit", null, false) }, key_1 = "left alt", key_2 = "d" } };
	}

	// ---- Centrale: a world scene with its spawn points ----
	static void BuildCentrale()
	{
		// The ground is a flat 200 by 0.1 by 200 collider.
		Obj("Ground").AddComponent<BoxCollider>().size = new Vector3(200f, 0.1f, 200f);
		// SpawnPointOf in Run.cs searches under this exact object name for a "Sphere" child at the
		// avatar's position.
		Transform spawns = Obj("SpawnPointsGroups_monoScene").transform;
		SpawnPoint("SpawnPoint_101", spawns, new Vector3(50f, 0f, 50f));
		// Each race r gets its own group. For r = 0 this gives SpawnPoint_201 at (50, 0, 60); for
		// r = 1 it gives SpawnPoint_301 at (55, 0, 60).
		for (int r = 0; r < Races.Length; r++)
			SpawnPoint("SpawnPoint_" + (r + 2) + "01", Obj("SpawnPointGroup_" + Races[r], spawns).transform, new Vector3(50f + 5f * r, 0f, 60f));
	}
}
