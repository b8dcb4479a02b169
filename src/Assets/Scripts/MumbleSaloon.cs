using UnityEngine;
using UnityEngine.SceneManagement;

public class MumbleSaloon : MonoBehaviour {
	public string nom_salon_mumble;

	private GameObject mumble_object;
	private MumbleComponent mblecpnt;
	private bool channel_changed; //certains evenements peuvent deplacer le joueur hors du perimetre (attaque, supergate ...).
	//Pour eviter de demander de multiples changes inutiles, on utilise channel_changed pour detecte si le salon est deja set et donc on ne change pas.

	void Awake() {
		GameObject globUi = GameObject.FindWithTag ("GlobalInterfaceController");
		GlobalInterfaceController globInterface = globUi.GetComponent<GlobalInterfaceController> ();
		InterfaceMenuController currUi = globInterface.current_interface_controller;
		mumble_object = currUi.get_mumble_object ();
		mblecpnt = mumble_object.GetComponent<MumbleComponent> ();
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider other) { //La collision est definie comme un contact et non pas une collision physique.
		if (mumble_object.activeSelf && !channel_changed) {
			mblecpnt.change_channel (nom_salon_mumble);
			channel_changed = true;
		}
	}

	void OnTriggerStay(Collider other) { //La collision est definie comme un contact et non pas une collision physique.
		if (mumble_object.activeSelf && !channel_changed) {
			mblecpnt.change_channel (nom_salon_mumble);
			channel_changed = true;
		}
	}

	void OnTriggerExit(Collider other) { //La collision est definie comme un contact et non pas une collision physique.
		if (mumble_object.activeSelf) {
			mblecpnt.change_channel (SceneManager.GetActiveScene ().name);
			channel_changed = false;
		}
	}
}
