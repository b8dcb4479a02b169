/*
 * Holds a named group of scene objects, two keyboard key names that toggle it, and whether the
 * group is currently active.
 */
using UnityEngine;

[System.Serializable]
public class GroupObjAActiver {

	[Header("Nom du groupe d'objets a activer :")]
	public string nom;

	[Header("Groupe d objets :")]
	public GameObject[] gameobjects;

	[Header("Raccourci clavier :")]
	public string key_1;
	public string key_2;

	private bool is_active = false;

	public bool isactive(){
		return this.is_active;
	}

	public void setactive(bool actif){
		this.is_active = actif;
	}
}
