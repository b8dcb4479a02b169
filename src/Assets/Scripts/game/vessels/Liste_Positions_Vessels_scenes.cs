using System;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

[Serializable]
public class PrefabVessel {
	public string nom_vessel;
	public GameObject prefab_vessel;
}

public class Position_Vessel_scene {
	public string nom_vessel;
	public Position_spell pos_spell;
	public string nom_scene;

	public Position_Vessel_scene(string nom_vessel, Position_spell pos_spell, string nom_scene) {
		this.nom_vessel = nom_vessel;
		this.pos_spell = pos_spell;
		this.nom_scene = nom_scene;
	}
}

/// <summary>
/// Stores one saved pose and scene per vessel name. Entries are looked up by name; the first match
/// wins.
/// </summary>
public class Liste_Positions_Vessels_scenes {
	private VesselController vess_ctrller;
	private List<Position_Vessel_scene> liste_positions_vessels_scenes = new List<Position_Vessel_scene>();

	public Liste_Positions_Vessels_scenes(VesselController vess_ctrller) {
		this.vess_ctrller = vess_ctrller;
	}

	public void ajouter_ou_MAJPosVessel(string nom_vessel, Vector3 pos, Quaternion rot, string nom_scene) {
		//On parcourt la liste pour voir si le vessel existe déjà
		foreach (Position_Vessel_scene pos_spell in liste_positions_vessels_scenes) {
			if (pos_spell.nom_vessel.Equals(nom_vessel)) {
				//On update la position
				pos_spell.pos_spell.position = pos;
				// Only the pose is updated; nom_scene keeps the value from the first add.
				pos_spell.pos_spell.rotation = rot;
				return;
			}
		}
		//On l'ajoute
		Position_spell posspell = new Position_spell(pos, rot);
		ajouter(nom_vessel, posspell, nom_scene);
	}

	public void supprimer(string nom_vessel) {
		// Matches are collected first and removed afterwards, because removing from a List inside
		// its own foreach throws InvalidOperationException. Every entry with that name goes.
		List<Position_Vessel_scene> positions_vessels_scenes_list = new List<Position_Vessel_scene>();

		//on parcourt la liste pour supprimer l'objet spell
		foreach (Position_Vessel_scene pos_spell in liste_positions_vessels_scenes) {
			if (pos_spell.nom_vessel.Equals(nom_vessel)) {
				positions_vessels_scenes_list.Add(pos_spell);
			}
		}

		//On les supprime
		foreach (Position_Vessel_scene pos_spell in positions_vessels_scenes_list) {
			liste_positions_vessels_scenes.Remove(pos_spell);
		}
	}

	private void ajouter(string nom_vessel, Position_spell pos_spell, string nom_scene) {
		Position_Vessel_scene p = new Position_Vessel_scene(nom_vessel, pos_spell, nom_scene);
		liste_positions_vessels_scenes.Add(p);
	}

	//On instancie les vessels qui se trouvent dans la scène actuelle
	public void instancier_vessels_scene(string scene, MonoBehaviour instance) {
		//On parcourt la liste des positions
		foreach (Position_Vessel_scene pos_spell in liste_positions_vessels_scenes) {
			if (pos_spell.nom_scene.Equals(scene)) {
				string nom_vessel = pos_spell.nom_vessel;

				// Lookup is by GameObject name, so a spawned vessel must be named exactly
				// nom_vessel to be found and not spawned twice.
				GameObject vessel = GameObject.Find(nom_vessel);

				// A vessel tagged VesselInTranslation is left alone, so the saved pose does not
				// override a teleport in progress.
				if (vessel == null || !vessel.tag.Equals("VesselInTranslation")) {		//On intancie ou on positionne seulement si c'est pas une embarcation qui est en train de se téléporter
					creer_ou_positionner_vessel(nom_vessel, pos_spell.pos_spell.position, pos_spell.pos_spell.rotation);
				}
			}
		}
	}

	private void creer_ou_positionner_vessel(string nom_vessel, Vector3 pos, Quaternion rot) {
		GameObject g = GameObject.Find(nom_vessel);

		//on vérifie si l'objet est déjà instancé dans la scène
		if (g == null) {
			//on le crée
			g = vess_ctrller.instancier_vessel(nom_vessel, pos, rot);
		} else {
			//on le positionne
			VesselControllerScript g_vess_script = g.GetComponent<VesselControllerScript>();
			// An existing vessel is moved only when position_flyship_at_start is set. It must
			// carry a VesselControllerScript, since the result is read without a null check.
			if (g_vess_script.position_flyship_at_start) {
				g.transform.position = pos;
				g.transform.rotation = rot;
			}
		}
	}
}
