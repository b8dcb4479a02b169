using UnityEngine;
using System.Collections;

public class TeleportTrigger : MonoBehaviour {

	public GameObject Destination;

	GameObject localPlayer;
	GameObject cam;
	
	// Use this for initialization
	void Start () {
		transform.gameObject.layer = 10; // dedie a OBE
		// An object named LocalPlayer and a MainCamera must exist when Start runs; they are never
		// looked up again.
		localPlayer = GameObject.Find("LocalPlayer");
		cam = GameObject.FindWithTag ("MainCamera");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.transform.IsChildOf(localPlayer.transform) || localPlayer.transform.IsChildOf(other.transform))
			StartCoroutine(this.deplacer_joueur());
	}

	IEnumerator deplacer_joueur()
	{
		System.Random r = new System.Random();
        // on recupere la destination dans le trigger
        Vector3 destpos = Destination.transform.position;
		// r.Next(3) adds 0, 1 or 2 before Ceil, so x = 4.2 + 1 gives 6. Y gets no offset.
		int x2 = (int)Mathf.Ceil(destpos.x + r.Next(3));
		int y2 = (int)Mathf.Ceil(destpos.y);
		int z2 = (int)Mathf.Ceil(destpos.z + r.Next(3));

		Vector3 newpos = new Vector3(x2, y2, z2);

		cam.GetComponent<Animation>().Play();
		
		// The player is moved only after this one-second camera animation. Each trigger entry
		// starts its own coroutine.
		yield return new WaitForSeconds(1);
        
        // on déplace le player
        localPlayer.transform.position = newpos;
        localPlayer.transform.rotation = Destination.transform.rotation;
        
        // on gere le network sender
        NetworkTransformSender ntwts = localPlayer.GetComponent<NetworkTransformSender>();
        ntwts.ForceSendTransform();
		yield return new WaitForSeconds(0.05f);
        
	}
}
