/*
 * When a collider tagged Player enters this trigger, plays the main camera's animation, waits one
 * second, then moves that collider to the destination. A collider tagged passenger only starts the
 * camera animation. Both cases need the MainCamera object that Start finds by tag.
 */
using UnityEngine;
using System.Collections;
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using System.Collections.Generic;

public class TeleportAllianceTemple : MonoBehaviour {

	public Transform destination;

	GameObject cam;
	GameObject flyship;
	GameObject player;

	NetworkTransformSender scriptNTS;
	NetworkTransformReceiver scriptNTR;

	SmartFox smartFox;
	
	private string extensionName1 = "SA";
	public bool debug = true;
	private string loginErrorMessage = string.Empty;
	
	// Use this for initialization
	void Awake () {
		smartFox = SFS2X_Connection.Connection;
	}
	
	// Use this for initialization
	void Start () {
		cam = GameObject.FindWithTag ("MainCamera");
		flyship = GameObject.FindWithTag ("Vessel");
		player = GameObject.FindWithTag ("Player");
	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Returning IEnumerator makes Unity run this as a coroutine, so the waits delay the move
	/// without stalling the frame.
	/// </summary>
	IEnumerator OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("Player") && cam)
		{
			cam.GetComponent<Animation>().Play();

			yield return new WaitForSeconds (1);

			// With no destination set, the animation still plays but the player stays where it is.
			if(destination != null){
				other.transform.position = destination.transform.position;
			}

			yield return new WaitForSeconds (0.05f);
		}

		if(other.CompareTag ("passenger") && cam)
		{
			cam.GetComponent<Animation>().Play();
		}
	}
}
