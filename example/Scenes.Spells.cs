// The host's part: spells, mounts and the out-of-body experience on the base scene, as the inspector set them:
// the SpellController lists (effects, avatar parts, personal spells, mounts and a personal shuttle) and their
// prefabs, the obe bodies, the camera's OBE effect and flash, the menus these scenes allow, and "Plage" in the
// scenes menu. No logic.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Host
{
	static void BuildSpells(GameObject camera)
	{
		GameObject ntwk = GameObject.FindWithTag("ntwkCtrl");
		MultiSceneControler msc = ntwk.GetComponent<MultiSceneControler>();
		msc.liste_scenes = msc.liste_scenes.Append(new SceneObject { nom_scene_UNITY = "Plage", nom_scene_AFFICHEENGAME = "Plage", nom_scenes_complementaires_UNITY = new string[0],
			image_chargement_scene_PC_WebGL = Sprite("Loading_Plage"), options_scene = new SceneInterfaceProperties { liste_noms_vestiaires = new string[0] } }).ToArray();
		SceneInterfaceProperties options = msc.options_scenes_defaut;
		options.Menu_OBE_actif = options.Menu_SpellsClassiques_actif = options.Menu_SpellsAvatarAActiver_actif = options.Menu_Spells_Perso_actif = true;

		// every avatar carries its wings, switched off
		PlayersSpawnController psc = ntwk.GetComponent<PlayersSpawnController>();
		foreach (FieldInfo f in typeof(PlayersSpawnController).GetFields())
			if (f.FieldType == typeof(Transform)) Obj("Wings", ((Transform)f.GetValue(psc)), false);

		SpellController sc = ntwk.GetComponent<SpellController>();
		sc.liste_spells_classiques.liste_spells_classiques = sc.liste_spells_classiques.liste_spells_classiques
			.Append(new Spell_classique { nom = "Aura", spell_prefab = SpellPrefab("Aura"), compatible_OBE = true }).ToArray();
		sc.liste_spells_avatar_a_activer.liste_spells_avatar_a_activer = sc.liste_spells_avatar_a_activer.liste_spells_avatar_a_activer
			.Append(new Spell_avatar_a_activer { nom = "Wings", code = "Wings", nom_GO_avatar = "Wings" }).ToArray();
		GameObject sparks = SpellPrefab("Sparks");
		sparks.AddComponent<SpellPersoFugace>().duree = 2f;
		var perso = new[] { new Spell_perso_avatar { nom = "Halo", spell_prefab = SpellPrefab("Halo") }, new Spell_perso_avatar { nom = "Sparks", spell_prefab = sparks } };
		foreach (FieldInfo f in typeof(Spells_perso_avatar).GetFields())
		{
			Liste_Spell_perso_avatar liste = (Liste_Spell_perso_avatar)f.GetValue(sc.spells_perso_avatar);
			liste.liste_spells_perso = liste.liste_spells_perso.Concat(perso).ToArray();
		}
		sc.liste_montures.liste_spells_montures = sc.liste_montures.liste_spells_montures.Concat(new[]
		{
			new Spell_monture
			{
				nom = "Horse", spell_prefab = MountPrefab("Horse_M"), spell_prefab_femme = MountPrefab("Horse_F"), spell_prefab_unitor = MountPrefab("Horse_U"),
				spell_Offset = new Vector3(2f, 0f, 0f), parametres_vitesse_vehicule = new Parametre_vitesse_vehicule { speed_f1 = 6f, rotateSpeed_f1 = 2f, verticMagnitude_f1 = 1f },
			},
			new Spell_monture
			{
				nom = "Shuttle", spell_prefab = ShuttlePrefab(), spell_Offset = new Vector3(4f, 0f, 0f),
				parametres_vitesse_vehicule = new Parametre_vitesse_vehicule { speed_f1 = 8f, rotateSpeed_f1 = 1f, verticMagnitude_f1 = 1f },
			},
		}).ToArray();

		// the out-of-body experience: the etheric bodies, the flash and the camera effect
		obe o = ntwk.GetComponent<obe>();
		GameObject ether_loc = EtherPrefab("etheric_Loc", true), ether_rem = EtherPrefab("etheric_Rem", false);
		foreach (FieldInfo f in typeof(obe).GetFields())
			if (f.Name.StartsWith("etheric_")) f.SetValue(o, f.Name.StartsWith("etheric_Loc") ? ether_loc : ether_rem);
		o.flashPrefab = Obj("Flash", camera.transform, false);
		o.flashPrefab.AddComponent<ParticleSystem>();
		o.etherOffset = new Vector3(0f, 0.5f, 0f);
		camera.AddComponent<Effet_OBE>().enabled = false;
	}

	static GameObject SpellPrefab(string name)
	{
		GameObject spell = Engine.CreatePrefab(name);
		spell.AddComponent<MA_SpellOwner>();
		spell.AddComponent<ParticleSystem>();
		spell.AddComponent<AudioSource>();
		return spell;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }
	static VehiculeAudioClip Sound(string name) { return new VehiculeAudioClip { Audio_clip = Clip(name), pitch = 1f, loop = true }; }

	// a mount: the rider's seat (clicked to ride it), its animator, sounds per gait and animations, its picture
	static GameObject MountPrefab(string name)
	{
		GameObject m = Engine.CreatePrefab(name);
		m.tag = "myVehicule";
		m.AddComponent<MA_SpellOwner>();
		m.AddComponent<BoxCollider>();
		m.AddComponent<CharacterController>().enabled = false;
		MountStates(m.AddComponent<Animator>());
		m.AddComponent<AudioSource>().enabled = false;
		VehiculeAudioController audio = m.AddComponent<VehiculeAudioController>();
		audio.Audio_vehicule_apparition = Sound("Neigh");
		audio.Audio_vehicule_walk_f1 = Sound("Walk"); audio.Audio_vehicule_walk_f2 = Sound("Trot"); audio.Audio_vehicule_walk_f3 = Sound("Gallop");
		audio.Audio_vehicule_fly_f1 = Sound("FlyWalk"); audio.Audio_vehicule_fly_f2 = Sound("FlyTrot"); audio.Audio_vehicule_fly_f3 = Sound("FlyGallop");
		audio.liste_Audio_vehicule_anims = new[] { Sound("Rear"), Sound("Prance") };
		m.AddComponent<VehiculeAnimatorController>();
		m.AddComponent<NetworkTransformSender>().enabled = false;
		m.AddComponent<NetworkTransformReceiver>().enabled = false;
		GameObject plume = Obj("Plume", m.transform, false);
		m.AddComponent<AnimsVehicule>().liste_animations = new[]
		{
			new AnimationVehicule { nom_animation = "Rear", est_fugace = true },
			new AnimationVehicule { nom_animation = "Prance", est_fugace = false, elements_a_activer_start_anim = new[] { plume }, elements_a_desactiver_stop_anim = new[] { plume } },
		};
		Profil_monture profil = m.AddComponent<Profil_monture>();
		profil.image_profil = Sprite("Horse"); profil.nom_monture = "Horse";
		GameObject seat = Obj("Seat", m.transform);
		seat.tag = "pilotSeat";
		seat.transform.localPosition = new Vector3(0f, 1f, 0f);
		seat.AddComponent<BoxCollider>();
		VehiculePersoSeatController vpsc = seat.AddComponent<VehiculePersoSeatController>();
		vpsc.vehicule = m;
		vpsc.type_seat = VehiculeSeatController.Type_seat.Califourchon;
		vpsc.controllerCenterOn = new Vector3(0f, 1f, 0f);
		return m;
	}

	// the mount's animator controller: a gait for each Speed, on the ground or in the air; a custom animation
	// ("Animations", played by name) lasts until "ExitAnim"
	static void MountStates(Animator a)
	{
		a.Declared.Add("ExitAnim");
		string[] gaits = { "idle", "walkB", "walk", "run", "galop", "flyidle", "flywalk", "flyrun", "flygalop" };
		float[] from = { 0f, -9f, 0.1f, 0.4f, 0.7f, -9f, 0.1f, 0.4f, 0.7f }, to = { 0.1f, 0f, 0.4f, 0.7f, 9f, 0.1f, 0.4f, 0.7f, 9f };
		for (int i = 0; i < gaits.Length; i++)
		{
			int g = i;
			a.States.Add(new KeyValuePair<string, Func<Animator, bool>>(gaits[g], x => (x.currentState != "Animations" || x.GetBool("ExitAnim"))
				&& x.GetBool("Grounded") == g < 5 && x.GetFloat("Speed") >= from[g] && x.GetFloat("Speed") < to[g]));
		}
	}

	// a personal shuttle: a small vessel piloted from chair00, moved and sent as a mount is, labelled with its owner's name
	static GameObject ShuttlePrefab()
	{
		GameObject s = Engine.CreatePrefab("Shuttle");
		s.tag = "Vessel";
		s.AddComponent<MA_SpellOwner>();
		VesselControllerScript vcs = s.AddComponent<VesselControllerScript>();
		vcs.vessel = s; vcs.Nb_Seats = 2; vcs.is_great_flyship = false;
		s.AddComponent<CharacterController>().enabled = false;
		s.AddComponent<NetworkTransformSender>().enabled = false;
		s.AddComponent<NetworkTransformReceiver>().enabled = false;
		for (int i = 0; i < 2; i++)
		{
			VesselSeatController chair = Add<VesselSeatController>("chair0" + i, s.transform);
			chair.vehicule = s; chair.isPilotSeat = i == 0;
			if (i == 0) chair.gameObject.tag = "pilotSeat";
		}
		DynamicOwnerLabel label = Add<DynamicOwnerLabel>("OwnerLabel", s.transform);
		label.gameObject.AddComponent<TextMesh>();
		label.parentObject = s.transform;
		return s;
	}

	// an etheric body: the avatar the player flies with while its formal body stays behind
	static GameObject EtherPrefab(string name, bool local)
	{
		GameObject e = AvatarPrefab(name, local).gameObject;
		e.tag = local ? "LocalEther" : "RemEther";
		Obj("Wings", e.transform, false);
		return e;
	}
}
