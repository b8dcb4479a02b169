/*
 * Holds animation settings for a vehicle, edited in the Inspector. Each AnimationVehicule lists
 * objects to switch on when its animation starts and objects to switch off when it stops.
 * AnimsVehicule only exposes the array, and its Start and Update do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationVehicule {
	public string nom_animation;
	public bool activer_au_demarrage;
	[Header("Elements a activer / desactiver en cas de non fugacite:")]
	public GameObject[] elements_a_activer_start_anim;
	public GameObject[] elements_a_desactiver_stop_anim;
	public bool est_fugace = true;

	public void activer_spells_demarrage () {
		// An empty array makes this a no-op, and unassigned slots are skipped.
		foreach (GameObject elem in elements_a_activer_start_anim) {
			if (elem != null) {
				elem.SetActive (true);
			}
		}
	}

	public void desactiver_spells_arret () {
		foreach (GameObject elem in elements_a_desactiver_stop_anim) {
			if (elem != null) {
				elem.SetActive (false);
			}
		}
	}

}

public class AnimsVehicule : MonoBehaviour {

	[Header("Animations propres au vehicule")]
	public AnimationVehicule[] liste_animations;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
