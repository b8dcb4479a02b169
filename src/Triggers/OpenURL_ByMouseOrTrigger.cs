/*
 * Plays the main camera's animation and waits one second. It then moves the player to destination,
 * unless destination is null, and opens URL_ToOpen, unless the URL is empty. EnterWithMouse picks
 * whether a Player entering the collider or a mouse click starts this. Without a MainCamera found
 * in Start, neither step runs.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;   //dll import
using UnityEngine.Networking;           //unitywebrequest

public class OpenURL_ByMouseOrTrigger: MonoBehaviour
{
	public bool EnterWithMouse = false;
	public Transform destination;
	public string URL_ToOpen = "";

	GameObject cam;
	private GameObject player;

	// Use this for initialization
	void Start () {
		cam = GameObject.FindWithTag("MainCamera");
		player = GameObject.FindWithTag ("Player");
	}

	/// <summary>
	/// Returning IEnumerator makes Unity run this as a coroutine so the waits can pause it. A
	/// passenger entering only replays the animation.
	/// </summary>
	IEnumerator OnTriggerEnter (Collider other)
	{
		if (!EnterWithMouse) {
			if (other.CompareTag ("Player")) {
				if (cam) {
					cam.GetComponent<Animation> ().Play ();     
					yield return new WaitForSeconds (1f);
					if (destination != null) {
						other.transform.position = destination.transform.position;	  
					}

					if (!string.IsNullOrEmpty (URL_ToOpen)) {
						Application.OpenURL (URL_ToOpen);
					}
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
	/// After the move and URL, the animation replays once per passenger-tagged object present at
	/// click time.
	/// </summary>
	IEnumerator OnMouseDown(){
		if (EnterWithMouse) {
			if (cam) {
				cam.GetComponent<Animation> ().Play ();     
				yield return new WaitForSeconds (1f);
				if (destination != null) {
					player.transform.position = destination.transform.position; 
				}

				if (!string.IsNullOrEmpty (URL_ToOpen)) {
					Application.OpenURL (URL_ToOpen);
				}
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
