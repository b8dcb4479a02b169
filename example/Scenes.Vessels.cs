// The host's part: the vessels' world scenes, built as the inspector set them. "Spatioport": great flyships with
// their chairs (chair00 = pilot), a boarding zone, a vessel and a bus on guided tours, a train, a ferry, a moving
// base, a transport path, a car zone and a waggon with numbered seats. "Hangar": a cargo that a pilot locks on his
// ship. In the base scene: the vessel prefab and the tour list panel of the vessel dashboard.
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
	public static readonly string[] VesselScenes = { "Spatioport", "Hangar" };

	// called from the base scene's builder, once its objects stand
	static void AddVessels()
	{
		GameObject ntwk = GameObject.Find("NetworkController");
		MultiSceneControler msc = ntwk.GetComponent<MultiSceneControler>();
		var scenes = new System.Collections.Generic.List<SceneObject>(msc.liste_scenes);
		foreach (string s in VesselScenes)
			scenes.Add(new SceneObject
			{
				nom_scene_UNITY = s, nom_scene_AFFICHEENGAME = s, nom_scenes_complementaires_UNITY = new string[0],
				image_chargement_scene_PC_WebGL = Sprite("Loading_" + s), image_chargement_scene_Android = Sprite("Loading_" + s),
				options_scene = new SceneInterfaceProperties { liste_noms_vestiaires = new string[0] },
			});
		msc.liste_scenes = scenes.ToArray();
		GameObject navette = Vessel("Navette", null, Vector3.zero, 2, true);
		ntwk.GetComponent<VesselController>().liste_prefabs_vessels = new[] { new PrefabVessel { nom_vessel = "Navette", prefab_vessel = navette } };

		// the vessel dashboard (tractor beam, its camera, the tours), a panel of the PC interface
		GameObject pc = GameObject.Find("Interface_PC");
		GameObject panel = Obj("Panel_Dashboard_Vessel", pc.transform, false);
		DashboardVesselController dash = panel.AddComponent<DashboardVesselController>();
		dash.image_camera = Add<RawImage>("Image_Camera", panel.transform);
		dash.bt_activer_rayon_tracteur = Button("Bt_Rayon", panel.transform, dash.activer_rayon_tracteur);
		ButtonDashboardController bdc = dash.bt_activer_rayon_tracteur.gameObject.AddComponent<ButtonDashboardController>();
		bdc.ButtonText = dash.bt_activer_rayon_tracteur.transform.Find("Text").GetComponent<Text>();
		bdc.color_bt_on = new Color(1f, 0.64f, 0f); bdc.color_bt_off = Color.white;
		dash.bt_template_visite = Button("Bt_Template_Visite", Obj("Visites", panel.transform).transform, null).gameObject;
		dash.bt_template_visite.tag = "BtVisite";
		foreach (string dir in new[] { "up", "down", "right", "left", "liftup", "liftdown" })
		{
			ButtonDashboardCameraVesselController b = Add<ButtonDashboardCameraVesselController>("Bt_" + dir, panel.transform);
			b.dash_vess_ctrlr = dash; b.direction = dir;
		}
		pc.transform.Find("Panel_Dashboard").GetComponent<DashboardController>().panel_dashboard_vessel = panel;
	}

	// a great flyship: chairNN seats (chair00 the pilot's), its tractor beam and the beam's camera
	public static GameObject Vessel(string name, Transform parent, Vector3 position, int seats, bool prefab = false, bool everyone_drives = false)
	{
		GameObject v = prefab ? Engine.CreatePrefab(name) : Obj(name, parent);
		v.tag = "Vessel";
		v.transform.position = position;
		v.AddComponent<CharacterController>();
		v.AddComponent<NetworkTransformSender>(); v.AddComponent<NetworkTransformReceiver>();
		VesselControllerScript vcs = v.AddComponent<VesselControllerScript>();
		vcs.vessel = v; vcs.Nb_Seats = seats;
		vcs.Liste_seats = new GameObject[0]; vcs.Liste_seats_libres = new bool[0];
		for (int i = 0; i < seats; i++)
		{
			GameObject chair = Obj("chair0" + i, v.transform);
			chair.transform.localPosition = new Vector3(0f, 1f, 2f - i);
			chair.AddComponent<BoxCollider>();
			if (i == 0) chair.tag = "pilotSeat";
			VesselSeatController seat = chair.AddComponent<VesselSeatController>();
			seat.vehicule = v; seat.isPilotSeat = i == 0; seat.autoriser_conduite_tous = everyone_drives;
		}
		GameObject rayon = Obj("Rayon", v.transform);
		RemovableActivationObjects rao = rayon.AddComponent<RemovableActivationObjects>();
		GameObject beam = Obj("RayonTracteur", rayon.transform, false);
		rao.objet_parent = v;
		rao.groupe_objets_a_activer = new GroupObjAActiver { nom = "Rayon", gameobjects = new[] { beam }, key_1 = "", key_2 = "" };
		VesselDashboardController vdc = v.AddComponent<VesselDashboardController>();
		vdc.rayon_trateur_GO = beam;
		vdc.camera_rayon_tracteur = Obj("CameraRayon", v.transform);
		vdc.camera_rayon_tracteur.AddComponent<Camera>();
		vdc.vitesse_deplacement = 0.5f;
		return v;
	}

	static GameObject[] Waypoints(string name, params Vector3[] points)
	{
		Transform group = Obj(name).transform;
		var wps = new GameObject[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			wps[i] = Obj("WP" + (i + 1), group);
			wps[i].transform.position = points[i];
		}
		return wps;
	}

	static T Zone<T>(string name, Transform parent, Vector3 position) where T : Component
	{
		GameObject z = Obj(name, parent);
		z.transform.position = position;
		z.AddComponent<BoxCollider>().isTrigger = true;
		return z.AddComponent<T>();
	}

	static WaypointsQuabetra Route(GameObject mover, bool auto, bool loop, bool back, GameObject[] wps)
	{
		mover.AddComponent<CharacterController>();
		WaypointsQuabetra wq = mover.AddComponent<WaypointsQuabetra>();
		wq.demarrer_automatiquement = auto; wq.tourner_en_boucle = loop; wq.revenir_a_position_originale = back;
		wq.objet_a_deplacer = mover; wq.Liste_waypoints = wps; wq.Liste_waypoints_interpoles = new GameObject[0];
		wq.vitesse_objet_a_deplacer = 10f; wq.vitesse_rotation_objet_a_deplacer = 90f;
		return wq;
	}

	public static void BuildSpatioport()
	{
		BuildPointCom();
		// a vessel that only its rightful pilots drive, and its boarding zone
		Vessel("Vessel_Alpha", null, new Vector3(40f, 0f, 30f), 3);
		Zone<VesselSeatDeclencheur>("Embarquement_Alpha", null, new Vector3(30f, 0f, 30f)).vehicule = GameObject.Find("Vessel_Alpha");

		// a vessel on a guided tour, driven by whoever boards it first
		GameObject tour = Vessel("Vessel_Tour", null, new Vector3(60f, 0f, 60f), 3, false, true);
		VisiteGuidee vg = tour.AddComponent<VisiteGuidee>();
		vg.vehicule = tour; vg.activer_trajet_waypoints = true; vg.Liste_waypoints = new GameObject[0];
		VisiteGuideeVesselDeclencheur vgd = Zone<VisiteGuideeVesselDeclencheur>("Declencheur_Visite", tour.transform, new Vector3(60f, 0f, 57f));
		vgd.placement_onboard = true; vgd.lancer_visite_guidee = true;
		vgd.Liste_waypoints = Waypoints("Waypoints_Tour", new Vector3(60f, 0f, 80f), new Vector3(80f, 0f, 100f), new Vector3(100f, 0f, 100f));
		VisitesGuideesController vgc = Add<VisitesGuideesController>("VisitesGuidees");
		vgc.tag = "VisiteGuidee_ctrlr";
		vgc.visites_guidees = new[] { new VisiteGuideeVessel { nom = "Tour des quais", waypoints = vgd.Liste_waypoints }, new VisiteGuideeVessel { nom = "Tour du port", waypoints = new GameObject[0] } };

		// a bus that drives itself along its waypoints, players on board
		GameObject bus = Obj("Bus");
		bus.transform.position = new Vector3(0f, 0f, 60f);
		bus.AddComponent<CharacterController>();
		bus.AddComponent<BoxCollider>().isTrigger = true;
		VisiteGuidee bvg = bus.AddComponent<VisiteGuidee>();
		bvg.vehicule = bus; bvg.activer_trajet_waypoints = true; bvg.activer_gestion_collisions = true;
		bvg.point_arrivee_players = Obj("Arrivee", bus.transform);
		bvg.point_arrivee_players.transform.localPosition = new Vector3(0f, 0.5f, 0f);
		bvg.offsets_zone_arrivee_players = new Vector3(1f, 0f, 1f);
		bvg.Offset_camera = new Vector3(0f, 4f, 0f);
		bvg.Liste_waypoints = Waypoints("Waypoints_Bus", new Vector3(0f, 0f, 80f), new Vector3(-20f, 0f, 100f), new Vector3(-40f, 0f, 100f));
		Zone<VisiteGuideeDeclencheur>("Arret_Bus", null, new Vector3(5f, 0f, 55f)).objet_visite_guidee = bus;

		// a train on rails: boarding starts its run
		GameObject train = Vessel("Train", null, new Vector3(-40f, 0f, 0f), 3);
		Route(train, false, false, false, new GameObject[0]);
		VisiteGuideeVehiculeDeclencheur vvd = Zone<VisiteGuideeVehiculeDeclencheur>("Quai", train.transform, new Vector3(-40f, 0f, -3f));
		vvd.placement_onboard = true; vvd.lancer_visite_guidee = true;
		vvd.Liste_waypoints = Waypoints("Rails", new Vector3(-40f, 0f, 20f), new Vector3(-40f, 0f, 40f), new Vector3(-60f, 0f, 60f));

		// a ferry that crosses once and comes back to its quay, with its deck where players step on
		GameObject bac = Obj("Bac");
		bac.transform.position = new Vector3(-20f, 0f, -30f);
		Route(bac, true, false, true, Waypoints("Traversee", new Vector3(-20f, 0f, -50f), new Vector3(-30f, 0f, -70f), new Vector3(-40f, 0f, -90f)));
		MonterDansVehicule pont = Zone<MonterDansVehicule>("Pont", bac.transform, new Vector3(-20f, 0.5f, -30f));
		pont.vehicule = bac; pont.point_arrivee_players = Obj("Arrivee", bac.transform); pont.offsets_zone_arrivee_players = new Vector3(1f, 0f, 1f);
		Zone<WayPointQuabetraDeclencheur>("Borne_Bac", null, new Vector3(-15f, 0f, -25f)).Objet_waypoint = bac;

		// a base going round in a loop
		GameObject plateforme = Obj("Plateforme");
		plateforme.transform.position = new Vector3(10f, 0f, -40f);
		Route(plateforme, true, true, false, Waypoints("Circuit", new Vector3(10f, 0f, -60f), new Vector3(30f, 0f, -60f)));
		plateforme.AddComponent<BoxCollider>().isTrigger = true;
		plateforme.AddComponent<AttachPlayersOnBase>().onDiskPositionOffset = new Vector3(0f, 0.2f, 0f);

		// a transport path
		TransportTrigger tt = Zone<TransportTrigger>("Transport", null, new Vector3(0f, 0f, -10f));
		tt.zoom_max_during_transport = true;
		tt.Liste_waypoints = Waypoints("Chemin", new Vector3(0f, 0f, -20f), new Vector3(0f, 10f, -30f), new Vector3(10f, 10f, -40f));

		// a waggon with numbered seats
		GameObject waggon = Obj("Waggon");
		waggon.transform.position = new Vector3(50f, 0f, -10f);
		waggon.AddComponent<DB_SeatOnMyOwnObject>();
		for (int i = 1; i <= 2; i++)
		{
			GameObject siege = Obj("Siege" + i, waggon.transform);
			siege.tag = "pilotSeat";
			siege.transform.localPosition = new Vector3(i, 1f, 0f);
			siege.AddComponent<BoxCollider>();
			siege.AddComponent<SeatOnMySeat>().no_siege = i;
		}
	}

	public static void BuildHangar()
	{
		BuildPointCom();
		GameObject cargo = Obj("Cargo");
		cargo.transform.position = new Vector3(20f, 0f, 20f);
		AttachTrigger at = Zone<AttachTrigger>("Zone_Cargo", null, new Vector3(20f, 0f, 18f));
		at.elementToAttach = cargo.transform;
		at.gSkin = ScriptableObject.CreateInstance<GUISkin>();
	}
}
