/*
 * Switches groups of spell objects on item key combos and keeps them in step with other players
 * over SmartFox. Update, while spells__actifs is set, or activer_spell triggers a group locally,
 * instantiating or destroying its prefabs in liste_spells_owners. It then sends InsGS or SupGS
 * unless the game is in monoplayer mode. Extension responses carrying InsGS, SupGS or ElLiGS
 * replay the same steps for other owners. On each room join, every group is switched off and
 * GtElGS is sent.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;

public class ItemsSpellsController : MonoBehaviour
{
	public static bool spells__actifs = false;
	public ListeGlobalSpells liste_groupspells_items;
	private ListeGlobalSpellsOwner liste_spells_owners = new ListeGlobalSpellsOwner ();
	private DashboardController dashboard;

	private SmartFox smartFox;
	private void Awake()
	{
		// Listeners are registered only when the connection exists, and OnDestroy removes them
		// under the same condition.
		if (SFS2X_Connection.IsInitialized)
		{
			smartFox = SFS2X_Connection.Connection;
			smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
			smartFox.AddEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
		}
	}

	void Start () {
		GameObject interface_GO = GameObject.Find("Interface");
		GameObject dashboard_GO = Tools_modele.FindInChildrenComponent(interface_GO, "DashboardController");
		if (dashboard_GO != null) {
			dashboard = dashboard_GO.GetComponent<DashboardController>();
		}
	}

	void Update () {
		if (spells__actifs) {
			foreach (GlobalSpellGroup x in liste_groupspells_items.liste_groupspells) {
				// key_1 must be held while key_2 goes down this frame, and CheckRights must allow
				// the group.
				if (Input.GetKey (x.key_1) && Input.GetKeyDown (x.key_2) && x.CheckRights()) {
					if (dashboard != null && dashboard.gameObject.activeSelf) {
						dashboard.update_button_in_list (x.nom);
					}
					activer_groupspell (x);
				}
			}
		}
	}

	public void activer_spell(string nom)
	{
		GlobalSpellGroup group = liste_groupspells_items.get_groupspell (nom);
		if (group != null)
			activer_groupspell (group);
	}

	private void activer_groupspell(GlobalSpellGroup group) {
		if (group.est_fugace) { //action temporaire : on relance les spells, rien n est garde par le serveur
			lancer_spells (group, StaticSwitches.sfs_id);
		}
		else if (group.is_spell_actif ()) { //si actif, on desactive
			group.set_spell_actif (false);
			detruire_spells (group);
		}
		else { //si desactive, on active
			group.set_spell_actif (true);
			lancer_spells (group, StaticSwitches.sfs_id);
		}
		if (!StaticSwitches.mode_monoplayer) {
			ISFSObject data = new SFSObject();
			// The state was already toggled above, so a non-fugace group sends InsGS after
			// switching on and SupGS after switching off. A fugace group always sends InsGS.
			string cmd = group.est_fugace || group.is_spell_actif () ? "InsGS" : "SupGS";
			data.PutUtfString("cmd", cmd);
			data.PutUtfString("gspell", group.nom);
			data.PutBool("fugace", group.est_fugace);
			smartFox.Send(new Sfs2X.Requests.ExtensionRequest(cmd, data));
		}
	}

	//on instancie les spells du groupe pour leur owner
	private void lancer_spells(GlobalSpellGroup group, int owner_ID) {
		// Instances are matched by group, not by owner, so launching for any owner first removes
		// every instance of that group.
		detruire_spells (group);
		foreach (GameObject spell in group.spells) {
			liste_spells_owners.ajouter_groupspell_owner (Instantiate (spell), owner_ID, group);
		}
	}

	private void detruire_spells(GlobalSpellGroup group) {
		// FindAll returns a separate list, which lets the loop remove entries from
		// liste_spellsowners.
		foreach (GlobalSpellsOwner so in liste_spells_owners.liste_spellsowners.FindAll (s => s.spell_group_parent == group)) {
			if (so.spell != null)
				Destroy (so.spell);
			liste_spells_owners.liste_spellsowners.Remove (so);
		}
	}

	private void activer_spell_remote(string nom, int owner_ID, bool actif) {
		GlobalSpellGroup group = liste_groupspells_items.get_groupspell (nom);
		if (group == null)
			return;
		if (!group.est_fugace)
			group.set_spell_actif (actif);
		if (actif)
			lancer_spells (group, owner_ID);
		else
			detruire_spells (group);
	}

	//arrivee dans une room : les spells de la scene precedente sont partis avec elle, on demande ceux de la room
	private void OnJoinRoom(BaseEvent evt)
	{
		foreach (GlobalSpellGroup x in liste_groupspells_items.liste_groupspells) {
			x.set_spell_actif (false);
			detruire_spells (x);
		}
		ISFSObject data = new SFSObject();
		data.PutUtfString("cmd", "GtElGS");
		smartFox.Send(new Sfs2X.Requests.ExtensionRequest("GtElGS", data));
	}

	private void OnExtensionResponse(BaseEvent evt)
	{
		string cmd = (string)evt.Params["cmd"];
		ISFSObject data = (SFSObject)evt.Params["params"];
		switch (cmd)
		{
		case "ElLiGS":
		case "InsGS":
		case "SupGS":
			int sid = data.GetInt("sid");
			// Our own InsGS and SupGS echoes are skipped because they were already applied
			// locally, while ElLiGS entries apply even with our sid. For example, InsGS with sid
			// equal to StaticSwitches.sfs_id does nothing.
			if (cmd == "ElLiGS" || sid != StaticSwitches.sfs_id) {
				activer_spell_remote (data.GetUtfString("gspell"), sid, cmd != "SupGS");
			}
			break;
		}
	}

	void OnDestroy()
	{
		if (smartFox != null) {
			smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
			smartFox.RemoveEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
		}
	}
}
