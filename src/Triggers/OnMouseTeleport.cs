/*
 * Moves the Player to the destination transform after playing the main camera's animation.
 * EnterWithMouse picks what starts it: the Player entering this collider, or a mouse click on the
 * object. The camera and player are looked up by tag in Start, and if no MainCamera is found no
 * move happens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

using Sfs2X;
using Sfs2X.Util;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class OnMouseTeleport : MonoBehaviour {

	public Transform destination;
	public bool EnterWithMouse = false;

	private GameObject cam;
	private GameObject flyship;
	private GameObject player;


	void Awake () {		
	}

	// Use this for initialization
	void Start () {
		cam = GameObject.FindWithTag("MainCamera");
		flyship = GameObject.FindWithTag("Vessel");
		player = GameObject.FindWithTag ("Player");
	}
	
	// Update is called once per frame
	void Update () {		
	}

	/// <summary>
	/// Unity runs this as a coroutine because it returns IEnumerator; the one-second wait lets the
	/// camera animation play before the move. An entering passenger only replays the animation.
	/// </summary>
	IEnumerator OnTriggerEnter(Collider other){
		if (!EnterWithMouse) {
			if (other.CompareTag ("Player")) {
				if (cam) {
					cam.GetComponent<Animation> ().Play ();     
					yield return new WaitForSeconds (1f);

					other.transform.position = destination.transform.position;

					yield return new WaitForSeconds (0.05f);
				}
			}
			if (other.CompareTag ("passenger")) {
				if (cam) {
					cam.GetComponent<Animation> ().Play ();
				}
			}
		}
	}

	/// <summary>
	/// In click mode, once the player is moved, the animation replays once for each
	/// passenger-tagged object found at that moment.
	/// </summary>
	IEnumerator OnMouseDown(){
		if (EnterWithMouse) {
			Debug.Log ("c'est avec le click de la souris que je m'active! ");
			if (cam) {
				cam.GetComponent<Animation> ().Play ();     
				yield return new WaitForSeconds (1f);

				player.transform.position = destination.transform.position;
				yield return new WaitForSeconds (0.05f);
			}

			//go with the passengers
			GameObject [] pas = GameObject.FindGameObjectsWithTag("passenger");
			foreach (GameObject passenger in pas){
				if (cam) {
					cam.GetComponent<Animation> ().Play ();     
				}
			}
		}
	}
	
}
