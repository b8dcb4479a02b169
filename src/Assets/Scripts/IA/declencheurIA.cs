using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class declencheurIA : MonoBehaviour {

	private Boolean actif;
	private InterfaceMenuController_PC imc;

	void Awake() {
		actif = true;
		// Needs an object tagged InterfaceController whose Panel_IA carries an IAController. This
		// trigger registers itself there.
		imc = GameObject.FindGameObjectWithTag ("InterfaceController").GetComponent<InterfaceMenuController_PC> ();
		imc.Panel_IA.GetComponent<IAController> ().setdeclencheur (this);
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// enterKey changes at once; movement is enabled or disabled only after 0.2 s. Entering sets
	/// idle before movement is switched off.
	/// </summary>
	IEnumerator ControlMove(bool inv){
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		MoveController mytargetScript = player.GetComponent<MoveController>();	
		mytargetScript.enterKey = !inv;
		yield return new WaitForSeconds(0.2f);
		if(inv){
			mytargetScript.enabled = true;
		}
		else{
			mytargetScript.StartIdle();
			mytargetScript.enabled = false;
		}
	}

	void OnTriggerEnter(Collider other) { //La collision est definie comme un contact et non pas une collision physique.
		// Only colliders inside the Player-tagged hierarchy open the panel.
		if (actif && other.transform.IsChildOf (GameObject.FindGameObjectWithTag ("Player").transform)) {
			StartCoroutine(ControlMove(false));
			imc.ouvrir_pannel_IA ();
		}
	}

	public void exit(){
		StartCoroutine(ControlMove(true));
		imc.fermer_panel_IA ();
	}

	void OnTriggerExit(Collider other) { //La collision est definie comme un contact et non pas une collision physique.
		if (actif && other.transform.IsChildOf (GameObject.FindGameObjectWithTag ("Player").transform)) {
			exit();
		}
	}

}
