/*
 * Toggles named groups of removable scene objects from key chords and keeps other players in step
 * through SmartFox extension requests. A local toggle changes the group first, then sends InsR or
 * SupR unless in monoplayer mode. Incoming InsR and SupR that carry this client's own sid are
 * ignored so the change is not applied twice. At start it requests the groups already present
 * (GtElR) and applies each ElLiR reply through the same remote path.
 */
using System;
using UnityEngine;
using Sfs2X.Util;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

public class RemovablesController :MonoBehaviour {
	private bool update_x = false;
	public RemovableGroup[] removable_groups;
	private DashboardController dashboard;

	private SmartFox smartFox;
	/// <summary>
	/// Listening starts only when the shared connection is initialized; otherwise smartFox stays
	/// null and OnDestroy skips unsubscribing.
	/// </summary>
	private void Awake()
	{
		if (SFS2X_Connection.IsInitialized)
		{
			smartFox = SFS2X_Connection.Connection;

			// Subscribe events
			this.SubscribeEvents();
		}

	}

	private void SubscribeEvents()
	{ smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse); }
	private void UnSubscribeEvents()
	{ smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse); }
	void Start () {
		if (!StaticSwitches.mode_monoplayer) {
			AskForElementsPresenceAtArrival ();
		}

		GameObject interface_GO = GameObject.Find("Interface");
		GameObject dashboard_GO = Tools_modele.FindInChildrenComponent(interface_GO, "DashboardController");
		if (dashboard_GO != null) {
			dashboard = dashboard_GO.GetComponent<DashboardController>();
		}
	}

	/// <summary>
	/// When update_x is set, the array is replaced by its elements 4 to 11, eight groups, which
	/// needs at least twelve groups. A chord fires on the frame key_2 goes down while key_1 is
	/// held, only while spells are enabled and the group's rights check passes.
	/// </summary>
	void Update () {
		if (update_x) {
			RemovableGroup[] removable_groups_2 = new RemovableGroup[8];
			int i = 0;
			for (int k=4; k<=11; k++) {
				removable_groups_2[i] = removable_groups[k];
				i++;
			}
			removable_groups = removable_groups_2;
			update_x = false;
		}
		if (ItemsSpellsController.spells__actifs) {
			foreach (RemovableGroup x in removable_groups) {
				if (Input.GetKey (x.key_1) && Input.GetKeyDown (x.key_2)  && x.CheckRights()) {
					if (dashboard != null && dashboard.gameObject.activeSelf) {
						dashboard.update_button_in_list (x.nom);
					}
					activer_removablegroup (x);
				}
				
			}
		}
		
	}

	/// <summary>
	/// Toggles each group whose nom equals nom, using the same path as a key press.
	/// </summary>
	public void activer_removable(string nom, bool force = false, bool force_true_false = false) {
		foreach (RemovableGroup x in removable_groups) {
			if (x.nom.Equals (nom)) {
				if (force) {
					activer_removablegroup (x);
				}
				else {
					activer_removablegroup (x);

				}
			}
		}
	}

	/// <summary>
	/// A fugace group is never marked active: its removables are applied with true and it is
	/// announced with fugace true. Any other group flips its flag and applies its removables with
	/// false, then sends SupR when turned off or InsR when turned on.
	/// </summary>
	private void activer_removablegroup(RemovableGroup remgroup) {
		if (remgroup.est_fugace)
		{
			remgroup.setactive(false);
			//on active les removables actifs
			remgroup.activer_removables (true);
			if (!StaticSwitches.mode_monoplayer) 
			{ 
				InsertOneRemovable (remgroup.nom,true); 
			}
		}
		else if (remgroup.isactive ()) { //si actif, on désactive
			remgroup.setactive(false);
			//on desactive les removables
			remgroup.activer_removables(false);
			if (!StaticSwitches.mode_monoplayer) 
			{ 
				SuppressOneRemovable (remgroup.nom); 
			}
		}
		else if (!remgroup.isactive ()) { //si désactivé, on active
			remgroup.setactive(true);
			//on active les removables actifs
			remgroup.activer_removables (false);
			if (!StaticSwitches.mode_monoplayer) 
			{ 
				InsertOneRemovable (remgroup.nom, remgroup.est_fugace); 
			}
		}
		
	}

	/// <summary>
	/// Mirrors a remote toggle: a non-fugace group flips its flag, then its removables are applied
	/// with the group's own est_fugace value, matching what the sender did. Unknown names are
	/// ignored.
	/// </summary>
	private void activer_removable_remote(string nom) {
		RemovableGroup remgroup = get_removablegroup (nom);
		if (remgroup != null && !remgroup.est_fugace) remgroup.setactive (!remgroup.isactive ());
		if (remgroup != null)
			remgroup.activer_removables (remgroup.est_fugace);
	}

	private RemovableGroup get_removablegroup(string nom) {
		foreach (RemovableGroup x in removable_groups) {
			if (x.nom.Equals (nom)) {
				return x;
			}
		}
		return null;
		
	}

	
	private void SuppressOneRemovable(string remov) {
		ISFSObject data = new SFSObject();
		data.PutUtfString("cmd", "SupR");
		data.PutUtfString("remov", remov);
		smartFox.Send(new Sfs2X.Requests.ExtensionRequest("SupR", data));
	}
	
	private void InsertOneRemovable(string remov, bool fugace) {
		ISFSObject data = new SFSObject();
		data.PutUtfString("cmd", "InsR");
		data.PutUtfString("remov", remov);
		data.PutBool("fugace", fugace);
		smartFox.Send(new Sfs2X.Requests.ExtensionRequest("InsR", data));
	}

	public void AskForElementsPresenceAtArrival() {
		ISFSObject data = new SFSObject();
		data.PutUtfString("cmd", "GtElR");
		smartFox.Send(new Sfs2X.Requests.ExtensionRequest("GtElR", data));
	}
	
	private void OnExtensionResponse(BaseEvent evt)
	{
		// Every extension response reaches this handler; commands not in the switch are ignored.
		string cmd = (string)evt.Params["cmd"];
		ISFSObject data = (SFSObject)evt.Params["params"];
		
		switch (cmd)
		{
		case "ElLiR":

			string remov = data.GetUtfString("remov");
			activer_removable_remote (remov);
			break;
		case "SupR":
			int id_supr = data.GetInt("sid");
			if (id_supr != StaticSwitches.sfs_id) {
				string remov_supr = data.GetUtfString("remov");
				activer_removable_remote (remov_supr);
			}
			break;
		case "InsR":
			int id_insr = data.GetInt("sid");
			if (id_insr != StaticSwitches.sfs_id) {
				string remov_insr = data.GetUtfString("remov");
				activer_removable_remote (remov_insr);
			}
			break;

		}
		
	}

	public static void reinit_removables (SmartFox smartFox) {
		ISFSObject data = new SFSObject();
		data.PutUtfString("cmd", "InitR");
		smartFox.Send(new Sfs2X.Requests.ExtensionRequest("InitR", data));
	}

	void OnDestroy()
	{
		// Remove SFS2X listeners
		if (smartFox != null)
			this.UnSubscribeEvents();
	}
}
