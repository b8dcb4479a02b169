/*
 * Toggles a named group of scene objects on and off and keeps that state in step with other
 * SmartFox clients. Triggers, mouse clicks or a two-key shortcut call activer_removablegroup,
 * which flips the stored flag and every object, then sends the new state as an "ActRemObj"
 * extension request. Responses from other clients pass through OnExtensionResponse into
 * activer_removable_remote, which applies the state without sending it back. In single-player mode
 * nothing is sent.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class RemovableActivationObjects : MonoBehaviour {

	[Header("Objet Parent -> nom unique ")]
	public GameObject objet_parent;

	[Header("Declenchement :")]
	public bool declenchement_trigger = false;
	public bool declenchement_clic = false;
	public bool declenchement_raccourci_clavier = false;

	[Header("Activer seulement si pilote du vehicule (objet parent) :")]
	public bool activer_seulement_si_pilote_objet_parent = false;

	[Header("Check statut removables at start :")]
	public bool check_statut = false;

	[Header("Objets a activer :")]

	public GroupObjAActiver groupe_objets_a_activer;

	private SmartFox smartFox;

	/// <summary>
	/// Events are subscribed only when a connection already exists, so smartFox stays null
	/// otherwise and OnDestroy skips unsubscribing.
	/// </summary>
	void Awake(){
		if (SFS2X_Connection.IsInitialized) {
			this.smartFox = SFS2X_Connection.Connection;

			SubscribeEvents ();
		}
	}

	void SubscribeEvents(){
		smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}

	void UnSubscribeEvents(){
		smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}

	// Use this for initialization
	void Start () {
		if (check_statut) {
			get_status_removable ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (declenchement_raccourci_clavier && check_droits ()) {
			// key_1 must be held while key_2 is pressed during this frame, so holding both keys
			// toggles only once.
			if (Input.GetKey (groupe_objets_a_activer.key_1) && Input.GetKeyDown (groupe_objets_a_activer.key_2)) {
				activer_removablegroup ();
			}
		}
	}

	void OnTriggerEnter(Collider other){	
		if (declenchement_trigger && check_droits ()) {
			activer_removablegroup ();
		}
	}

	//mouse click = built in GUI
	void OnMouseUp (){
		if (declenchement_clic && check_droits ()) {
			activer_removablegroup ();
		}
	}

	//DEBUG - FORCE ACTIVE
	public void force_activer_removable_group(bool activer){
		// Stores the opposite of the requested state so the toggle that follows lands on it and
		// sends it. For example, true stores false, then the toggle sets true.
		this.groupe_objets_a_activer.setactive (!activer);
		activer_removablegroup ();
	}

	//active the removable objects and send it to the DB or Server
	private void activer_removablegroup (bool send_db = true){
		if (this.groupe_objets_a_activer.isactive ()) {
			this.groupe_objets_a_activer.setactive(false);
			foreach (GameObject selected_obj in groupe_objets_a_activer.gameobjects) {
				selected_obj.SetActive(false);
			}
		} else {
			this.groupe_objets_a_activer.setactive(true);
			foreach (GameObject selected_obj in groupe_objets_a_activer.gameobjects) {
				selected_obj.SetActive(true);
			}
		}
		if (send_db) {
			send_DB ();
		}
	}
		

	//Activer groupe RemovableGroup by REMOTE command
	private void activer_removable_remote(bool Active){
		// Setting Active and then toggling leaves the group at !Active, which is why the caller
		// passes the negated received value.
		this.groupe_objets_a_activer.setactive(Active);
		activer_removablegroup (false);
	}

	/// <summary>
	/// When restricted, the player's current vehicle must be objet_parent. If that vehicle has a
	/// VesselControllerScript, the player must also be its pilot; without one, being in the vehicle
	/// is enough.
	/// </summary>
	private bool check_droits(){
		if (this.activer_seulement_si_pilote_objet_parent) {
			GameObject current_vehicule = VehiculeSeatController.vehicule_linked_to_player;
			if (current_vehicule != null) {
				if (current_vehicule == this.objet_parent) {
					VesselControllerScript vehicule_script = current_vehicule.GetComponent<VesselControllerScript> ();
					if (vehicule_script != null) {
						if (vehicule_script.is_player_pilot (null)) {
							return true;
						} else {
							return false;
						}
					} else {
						return true;
					}
				} else {
					return false;
				}
			} else {
				//braqué un objet
				return false;
			}
		} else {
			//pas obligé d'etre aux commandes
			return true;
		}
	}	

	//sfs method
	private void send_DB(){
		if (!StaticSwitches.mode_monoplayer) {
			SFSObject obj = new SFSObject ();
			obj.PutUtfString ("cmd", "ActRemObj");
			obj.PutUtfString ("ObjetParent", this.objet_parent.name);
			obj.PutUtfString ("RemovableGroup", this.groupe_objets_a_activer.nom);
			// Sent after the toggle, so this is the new state.
			obj.PutBool ("Active", this.groupe_objets_a_activer.isactive ());
			smartFox.Send (new ExtensionRequest ("ActRemObj", obj));
		}
	}

	//sfs method
	private void get_status_removable(){
		if (!StaticSwitches.mode_monoplayer) {
			SFSObject obj = new SFSObject ();
			obj.PutUtfString ("cmd", "GetStatActRemObj");
			obj.PutUtfString ("ObjetParent", this.objet_parent.name);
			obj.PutUtfString ("RemovableGroup", this.groupe_objets_a_activer.nom);
			smartFox.Send (new ExtensionRequest ("GetStatActRemObj", obj));
		}
	}

	//private method
	private void OnExtensionResponse(BaseEvent evt){
		string cmd = (string)evt.Params ["cmd"];
		ISFSObject SFS_params = (SFSObject)evt.Params["params"];

		//on traite les différents types de réponses
		switch(cmd){
		case "ActRemObj" :
			int id_sender = SFS_params.GetInt("id_sender");
			string ObjetParent = SFS_params.GetUtfString("ObjetParent");
			string RemovableGroup = SFS_params.GetUtfString("RemovableGroup");
			bool Active = SFS_params.GetBool ("Active");
			// Ignores this client's own echo by comparing id_sender, and acts only when both the
			// parent object name and the group name match. Only "ActRemObj" responses are handled
			// here.
			if (this.objet_parent != null && id_sender != StaticSwitches.sfs_id && this.objet_parent.name.Equals(ObjetParent) && this.groupe_objets_a_activer.nom.Equals(RemovableGroup)) {
				// Received true becomes false here, then the toggle sets the group to true,
				// matching the sender.
				activer_removable_remote (!Active);
			}
			break;
		}
	}

	// Unscribe incoming events  
	private void OnDestroy () {
		if (smartFox != null) {
			UnSubscribeEvents();
		}
	}

}
