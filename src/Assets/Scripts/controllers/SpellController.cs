using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class SpellController : MonoBehaviour {

	[Header ("--------------- Effets : -----------------------------")]
	[Header ("Spells classiques (ex : aura.) :")]
	public Liste_Spells_classique liste_spells_classiques;
	[Header ("Spells a activer dans l´avatar (ex : ailes) :")]
	public Liste_Spell_avatar_a_activer liste_spells_avatar_a_activer;
	[Header ("Spells persos avatars :")]
	public Spells_perso_avatar spells_perso_avatar;
	[Header ("--------------- Montures : -----------------------------")]
	public Liste_Spells_montures liste_montures;
	public Liste_Spells_montures liste_montures_nominatives;

	private Sfs2X.SmartFox smartFox;

	public Liste_GlobalSpells liste_generale_spells;		// Toutes les spells XXX.prefab connues dans l'application
	private Liste_GlobalSpells liste_spells_actifs_local;	// Sous liste de liste_generale_spells listant les spells actifs localement
	/// <summary>
	/// Static and reassigned in every Awake, so a newly created SpellController clears the owner
	/// list shared by all code that reads it.
	/// </summary>
	public static Liste_SpellOwner liste_spells_owners;		// Relie une instance de spell à son owner

	public Liste_Position_spell_scene liste_position_spell_scene;	// Relie la position d'un spell à une scene

	private GameObject local_player;

	public GameObject get_local_player()
	{
		return local_player;
	}

	// Use this for initialization
	void Awake ()
	{
		if (SFS2X_Connection.IsInitialized)
		{
			smartFox = SFS2X_Connection.Connection;
			SubscribeEvents();	
		}
		local_player = GameObject.FindWithTag ("Player");

		init_index_spells();

		liste_spells_actifs_local = new Liste_GlobalSpells();

		liste_spells_owners = new Liste_SpellOwner ();

		liste_position_spell_scene = new Liste_Position_spell_scene();
	}
	
	// Register as a listener for all events, so we can handle them when they arrive
	private void SubscribeEvents()
	{
		smartFox.AddEventListener(Sfs2X.Core.SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);	
	}

	void Update ()
	{
		if (smartFox != null)
		{
			// SmartFox only dispatches queued events to listeners during ProcessEvents, so
			// OnExtensionResponse always runs here on the Unity main thread. With no connection at
			// Awake, no server message is ever handled.
			smartFox.ProcessEvents();
		}
	}
		
	//-------------------- INITIALISATION -----------------------
	// On ajoute dans la liste globale tous les effets XXX.prefab connus dans l´application
	private void init_index_spells()
	{
		// Rebuilt on every Awake, overwriting any value set in the inspector. Every list field
		// must be assigned, or this throws during Awake.
		liste_generale_spells = new Liste_GlobalSpells();
		foreach(Spell_classique sp in liste_spells_classiques.liste_spells_classiques)
		{
			liste_generale_spells.ajouter_spell(sp);
		}

		foreach(Spell_monture sp in liste_montures.liste_spells_montures)
		{
			liste_generale_spells.ajouter_spell(sp);
		}
		foreach(Spell_monture sp in liste_montures_nominatives.liste_spells_montures)
		{
			liste_generale_spells.ajouter_spell(sp);
		}

		foreach(Spell_avatar_a_activer sp in liste_spells_avatar_a_activer.liste_spells_avatar_a_activer)
		{
			liste_generale_spells.ajouter_spell(sp);
		}

		// The nine perso lists by race and genre are all registered, whatever the current avatar.
		List<Liste_Spell_perso_avatar> ListSpellOfList = new List<Liste_Spell_perso_avatar>();
		ListSpellOfList.Add (spells_perso_avatar.ListeSpells_unitaryM);
		ListSpellOfList.Add (spells_perso_avatar.ListeSpells_RaceBlancheF);
		ListSpellOfList.Add (spells_perso_avatar.ListeSpells_RaceBlancheM);
		ListSpellOfList.Add (spells_perso_avatar.ListeSpells_RaceJauneF);
		ListSpellOfList.Add (spells_perso_avatar.ListeSpells_RaceJauneM);
		ListSpellOfList.Add (spells_perso_avatar.ListeSpells_RaceNoireF);
		ListSpellOfList.Add (spells_perso_avatar.ListeSpells_RaceNoireM);
		ListSpellOfList.Add (spells_perso_avatar.ListeSpells_RaceRougeF);
		ListSpellOfList.Add (spells_perso_avatar.ListeSpells_RaceRougeM);
		foreach(Liste_Spell_perso_avatar list_group in ListSpellOfList)
		{
			foreach(Spell_perso_avatar sp in list_group.liste_spells_perso)
			{
				liste_generale_spells.ajouter_spell(sp);
			}
		}

	}

	// ----------------- GESTION DES EFFETS SUR L´AVATAR ----------------------
	// Lancer un spell en fonction de son nom.
	public void lancer_spell(string nom)
	{
		GlobalSpell spell = liste_generale_spells.get_spell_by_nom(nom);
		lancer_spell (spell);
	}
	// Le script calcule tout seul les spécificité du spell (soit un effet soit un véhicule.)
	private void lancer_spell(GlobalSpell spell)
	{
		if(spell != null)
		{
			Player_properties local_player_properties = new Player_properties (this.local_player,StaticSwitches.sfs_id, StaticSwitches.avatarName,StaticSwitches.levelCode,StaticSwitches.avatarGenre);
			
			// Toggle: calling with an active spell deactivates it; otherwise it activates it.
			if (this.liste_spells_actifs_local.Contains(spell))	// On desactive le spell
			{
				spell.desactiver_spell(local_player_properties,null);	// on ne passe pas le code level car il est issu
				// des ressources locals.
				if(StaticSwitches.mode_monoplayer)
				{
					// In monoplayer there is no server to notify, so only the stored scene
					// position of the mount is cleared.
					retirer_pos_spellMonture_local(spell);
				}
				else
				{
					DeleteNetworkPersonalSpell(spell, local_player_properties);
				}

				this.liste_spells_actifs_local.supprimer_spell(spell);

			}
			else		// On active le spell
			{
				// activer_spell runs as a coroutine, while the spell is added to the active list
				// immediately, before the coroutine completes.
				StartCoroutine(spell.activer_spell(local_player_properties,null));	// on ne passe pas le code level car il est issu
				// des ressources locals.
				this.liste_spells_actifs_local.ajouter_spell(spell);
				if(!StaticSwitches.mode_monoplayer)
				{
					SendNetworkPersonalSpell(spell, local_player_properties);
				}

			}
		}
	}

	private void force_desactiver_spell(GlobalSpell spell)
	{
		if(spell != null)
		{
			Player_properties local_player_properties = new Player_properties (this.local_player,StaticSwitches.sfs_id, StaticSwitches.avatarName,StaticSwitches.levelCode,StaticSwitches.avatarGenre);
			
			if (this.liste_spells_actifs_local.Contains(spell))	// Force de desactivation
			{
				spell.desactiver_spell(local_player_properties,null);	

				this.liste_spells_actifs_local.supprimer_spell(spell);

				// Requires an object tagged GlobalInterfaceController; FindWithTag returns null
				// otherwise and the next line throws.
				GameObject controleur_global_interface = GameObject.FindWithTag("GlobalInterfaceController");
				GlobalInterfaceController gic = controleur_global_interface.GetComponent<GlobalInterfaceController> ();
				// Exact type comparison: subclasses of Spell_classique or Spell_monture match
				// neither branch.
				if(spell.GetType().Equals(typeof(Spell_classique)))
				{
					// POUR L'INSTANT, LES SPELLS CLASSIQUES N'AFFECTE PAS LE BOUTON DE LA MENU DES MONTURES.
				}
				else if(spell.GetType().Equals(typeof(Spell_monture)))
				{
					gic.current_interface_controller.MAJ_Bt_Mount(spell.nom, false);
				}

			}

		}

	}

	/// <summary>
	/// Deactivates the spell locally, then on every remote owner. When the owner's avatar is gone,
	/// its instance is destroyed and the owner entry dropped.
	/// </summary>
	private void force_desactiver_all_spells(GlobalSpell spell)
	{
		// On desactive le spell localement s´il est actif
		force_desactiver_spell(spell);
		// On desactive le spell sur les joueurs distants s´il est actif
		List<SpellOwner> list_to_delete_spellOwner = new List<SpellOwner>();
		// Matches are collected first and removed in a second loop, because removing from
		// liste_spells_owners while enumerating it would throw InvalidOperationException.
		foreach(SpellOwner sp in liste_spells_owners.liste_spells_owners)
		{
			if(sp.spell_modele == spell)
			{
				list_to_delete_spellOwner.Add(sp);
			}
		}
		foreach(SpellOwner sp in list_to_delete_spellOwner)
		{
			// Remote avatars are found by the name "remote_" plus the SmartFox id, e.g.
			// "remote_42".
			string NomGoPlayerRemote = "remote_"+sp.player_ID;
			GameObject playerRemote = GameObject.Find(NomGoPlayerRemote);
			if(playerRemote != null)
			{
				// Name, level code and genre are left empty for remote deactivation.
				Player_properties player_remote_properties = new Player_properties (playerRemote,sp.player_ID, string.Empty,string.Empty,string.Empty);
				spell.desactiver_spell(player_remote_properties,null);	
			}
			else
			{
				// Le player n´existe plus, il faut alors détruire le spell.
				if(sp.spell != null)
				{
					SpellController.detruire_spell(sp.spell);
				}
				liste_spells_owners.liste_spells_owners.Remove(sp);
			}
		}
	}

	// Cette procedure attend que le joueur distant existe. (ex, l´un rejoin l´autre dans le monde.)
	private IEnumerator loop_SpLi_until_remote_instanciated(string nom_spell, int spellOwnerId, string spellOwnerName, string levelcode, string genre, Position_spell position_spell, int linked)
	{
		string NomGoPlayerRemote = "remote_"+spellOwnerId;
		GameObject playerRemote = GameObject.Find(NomGoPlayerRemote);
		int nb_counts = 0;
		// Polls every 0.5 s for at most 10 tries, so about 5 s in all. If the remote is still
		// missing after that, the spell is silently dropped.
		while((playerRemote == null)&&(nb_counts < 10))
		{
			yield return new WaitForSeconds(0.5f);
			nb_counts += 1;
			playerRemote = GameObject.Find(NomGoPlayerRemote);
		}
		if(playerRemote != null)
		{
			// Lookup by code first, then by name, so the server may send either.
			GlobalSpell spell = liste_generale_spells.get_spell_by_code(nom_spell);
			if(spell == null)
			{
				spell = liste_generale_spells.get_spell_by_nom(nom_spell);
			}
			// Skips activation when this owner already holds an instance, avoiding duplicates when
			// "SpLi" arrives more than once.
			if((spell != null)&&(!liste_spells_owners.contient_spell(spell, spellOwnerId)))
			{
				Player_properties playerRemotePlayer_properties = new Player_properties (playerRemote, spellOwnerId, spellOwnerName, levelcode, genre);
				Spell_properties sp = new Spell_properties(position_spell,linked, false);
				StartCoroutine(spell.activer_spell(playerRemotePlayer_properties,sp));
			}
		}
	}
		
	public string get_no_spells_actifs_localplayer()
	{
		return liste_spells_actifs_local.get_no_spells();
	}

	public Liste_GlobalSpells get_spells_actifs_localplayer()
	{
		return liste_spells_actifs_local;
	}

	public GlobalSpell get_spell_actif_localplayer_by_nom(string nom)
	{
		return liste_spells_actifs_local.get_spell_by_nom(nom);
	}

	//-------------------- DESTRUCTION INSTANCE D´UN SPELL -----------------------
	public static GameObject instancier_spell(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		return Instantiate(prefab, position, rotation);
	}
	/// <summary>
	/// Null instances are ignored. Destroy is deferred to the end of the frame.
	/// </summary>
	public static void detruire_spell(GameObject spell)
	{ 
		if(spell != null)
		{ 
			Destroy(spell);
		}
	}

	// ----------------- GESTION ETHERE ON/OFF : DISPARITION ET RETOUR ----------------------
	// Gère les spells en fonction de leur compatibilité OBE
	// NOTE : LES SPELLS CLASSIQUES ET LES VEHICULES SONT ACCROCHEES AUX ANCÊTRES DU PERSONNAGE :
	// SI AVANT LA DISPARITION, LE SPELL ÉTAIT ACCROCHÉ AVEC player, IL FAUT QU'APRÈS LA DISPARITION 
	// IL SOIT ACCROCHÉ AVEC player_formal, ET RÉCIPROQUEMENT.
	public void gestion_spells_etherOnOff(int ID_player, GameObject player, GameObject player_formal, bool ether_on)
	{
		// Target body: local player with ether on uses player; remote player with ether on uses
		// player_formal; ether off always uses player_formal.
		bool is_local_player = true;
		if(ID_player != StaticSwitches.sfs_id) { is_local_player = false; }

		// Détermine si la monture est la monture normale (player) ou la monture formal (player_formal)
		GameObject player_cible;
		if(ether_on){
			if(is_local_player){
				player_cible = player;
			}
			else{
				player_cible = player_formal;
			}
		}
		else{
			player_cible = player_formal;
		} 


		// Cas où le vaisseau sur lequel est la cible est un vaisseau : GreatShuttle. On ne peut pas utiliser ContainInParents, il faut étudier les child
		bool is_GreatShuttle = false;
		GameObject vehiculeParent = Tools_modele.findInParents_ContainInTags (player_cible, new string[2] {"Vessel","VesselInTranslation"});
		GameObject vehiculeChild = Tools_modele.findInChilds_ContainInTags (player_cible, new string[2] {"Vessel","VesselInTranslation"});
		GameObject vaisseau = null;
		if((vehiculeParent != null)||(vehiculeChild != null))
		{
			if(vehiculeParent != null)
			{
				vaisseau = vehiculeParent;
			}
			else{
				vaisseau = vehiculeChild;
			}
			if(vaisseau.GetComponent<VesselControllerScript>().is_great_flyship)
			{
				is_GreatShuttle = true;
			}
		}
		// When a GreatShuttle is found, the Spell_monture pass below is skipped entirely.
		if((vaisseau!=null)&&(is_GreatShuttle))
		{
			ether_OnOff_depuis_monture(vaisseau, ID_player, player_cible, player, player_formal, "Vessel", "GreatShuttle", is_local_player, ether_on);
		}
		else
		{
			// Cas où le player est un player monture avec un véhicule Monture (Spell_monture) - Dont le Vessel !
			List<SpellOwner> owners_montures = liste_spells_owners.get_liste_spells_type(ID_player,"Spell_monture");
			foreach(SpellOwner sp in owners_montures)
			{
				Spell_monture monture_modele = (Spell_monture) sp.spell_modele;
				GameObject vehicule_monture = sp.spell;
				// A mount can sit either above the player in the hierarchy (player seated on it)
				// or below it (player carrying it), so both directions are tested.
				if((player_cible.transform.IsChildOf(vehicule_monture.transform))|| (vehicule_monture.transform.IsChildOf(player_cible.transform)))
				{
					ether_OnOff_depuis_monture(vehicule_monture, ID_player, player_cible, player, player_formal, monture_modele.nom, monture_modele.nom, is_local_player, ether_on);
					// Only the first matching mount is handled.
					break;
				}
			}
		}

		// Cas où le player porte un spell de type Effet en dehors d´une monture : Spell_classique
		List<SpellOwner> owners_classiques = liste_spells_owners.get_liste_spells_type(ID_player,"Spell_classique");
		foreach(SpellOwner sp_own in owners_classiques)
		{
			Spell_classique spell_modele = (Spell_classique) sp_own.spell_modele;
			GameObject spell = sp_own.spell;
			// Setting transform.parent keeps the world position, so the local offset is saved here
			// and restored after reparenting; the effect then sits at the same offset on its new
			// parent body.
			Vector3 local_pos = spell.transform.localPosition;
			if(ether_on){
				// While ether is on, a local spell that is not OBE-compatible follows
				// player_formal, and a remote OBE-compatible spell follows player. Ether off
				// reverses both.
				if((is_local_player)&&(!spell_modele.compatible_OBE)){
					spell.transform.parent = player_formal.transform;
				}
				else if((!is_local_player)&&(spell_modele.compatible_OBE)){
					spell.transform.parent = player.transform;
				}
			}
			else{
				if((is_local_player)&&(!spell_modele.compatible_OBE)){
					spell.transform.parent = player.transform;
				}
				else if((!is_local_player)&&(spell_modele.compatible_OBE)){
					spell.transform.parent = player_formal.transform;
				}
			}
			spell.transform.localPosition = local_pos;
		}

		// Cas où le player porte un spell à activer dans son avatar : Spell_avatar_a_activer	
		List<SpellOwner> owners_avatar_a_activer = liste_spells_owners.get_liste_spells_type(ID_player,"Spell_avatar_a_activer");
		foreach(SpellOwner sp_own in owners_avatar_a_activer)
		{
			Spell_avatar_a_activer spell_modele = (Spell_avatar_a_activer) sp_own.spell_modele;
			string nom_GO = spell_modele.nom_GO_avatar;
			// Both branches activate the named child; only the body searched differs, player when
			// ether is on and player_formal otherwise.
			if(ether_on){
				GameObject GO_a_activer = Tools_modele.FindInChildren(player, nom_GO);
				if(GO_a_activer){
					GO_a_activer.SetActive(true);
				}
			}
			else{
				GameObject GO_a_activer = Tools_modele.FindInChildren(player_formal, nom_GO);
				if(GO_a_activer){
					GO_a_activer.SetActive(true);
				}
			}
		}

		// Cas où le player porte un spell classique : Spell_perso_avatar	
		List<SpellOwner> owners_perso_avatar = liste_spells_owners.get_liste_spells_type(ID_player,"Spell_perso_avatar");
		foreach(SpellOwner sp_own in owners_perso_avatar)
		{
			Spell_perso_avatar spell_modele = (Spell_perso_avatar) sp_own.spell_modele;
			GameObject spell = sp_own.spell;
			// Only remote players' perso spells are reparented; the local player's are left in
			// place.
			if(ether_on){
				if(!is_local_player){
					spell.transform.parent = player.transform;
				}
			}
			else{
				if(!is_local_player){
					spell.transform.parent = player_formal.transform;
				}
			}
		}

	}


	// ----------------- GESTION DES SPELLS "NON VALIDES" DANS CLASSE OWNERSPELL ----------------------

	public void activer_vessel_perso(int player_ID, Vector3 spell_Pos, Quaternion spell_Rot)
	{
		Position_spell position_spell = new Position_spell(spell_Pos, spell_Rot);

		GameObject player;
		if(player_ID ==StaticSwitches.sfs_id){ 
			player = this.local_player; 
		}
		else{ 
			string NomGoPlayerRemote = "remote_"+player_ID;
			player = GameObject.Find(NomGoPlayerRemote); 
		}

		GlobalSpell vessel = liste_generale_spells.get_spell_by_nom("Vessel");
		if((player != null) && (vessel!=null))
		{
			// Fixed level code and genre with an empty name; per the comment below, the Vessel
			// does not use the level code.
			Player_properties playerRemotePlayer_properties = new Player_properties (player, player_ID, string.Empty, "11111", "M");
			// Level code inutile pour le vessel
			Spell_properties sp = new Spell_properties(position_spell, 0, false);
			StartCoroutine(vessel.activer_spell(playerRemotePlayer_properties,sp));

		}
	}

	// Champs utilisés UNIQUEMENT dans cette classe Controller
	public void enregistrer_pos_spellMonture_local(GameObject monture, Position_spell pos_spell)
	{
		// Null when the GameObject is not a registered mount instance; nothing is stored then.
		Spell_monture spell = liste_spells_owners.getSpell_monture (monture);
		if(spell != null)
		{
			// Positions are keyed by the active scene name, so instancier_spellMontures_scene can
			// restore mounts per scene.
			this.liste_position_spell_scene.ajouter_ou_modifier(spell, pos_spell, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		}
	}
	public void retirer_pos_spellMonture_local(GameObject monture)
	{
		Spell_monture spell = liste_spells_owners.getSpell_monture (monture);
		if(spell != null)
		{
			this.liste_position_spell_scene.retirer(spell);
		}
	}
	public void retirer_pos_spellMonture_local(GlobalSpell spell)
	{
		// Exact type check; only a Spell_monture itself has a stored scene position to remove.
		if(spell.GetType().Equals(typeof(Spell_monture)))
		{
			this.liste_position_spell_scene.retirer((Spell_monture)spell);
		}
	}
	public void instancier_spellMontures_scene(string nom_scene)
	{
		this.liste_position_spell_scene.instancier_spells_scene(nom_scene, this);
	}

	//-------------------- FORCE SUPPRIMER visuelle des spell Monture -----------------------
	private void force_supprimer_monture(string code_spell, int id_owner, bool supress_all)
	{
		// La monture sur la scene.
		List<GameObject> listGO = new List<GameObject>();
		GameObject[] vehicules = GameObject.FindGameObjectsWithTag("myVehicule");
		foreach(GameObject veh in vehicules)
		{
			// Vehicles are matched by GameObject name equal to the spell code. When supress_all is
			// false, only vehicles whose MA_SpellOwner.ownerCode equals id_owner are removed;
			// vehicles without that component are skipped.
			if(veh.name.Equals(code_spell))
			{
				if(supress_all)
				{
					listGO.Add(veh);
				}
				else
				{
					MA_SpellOwner MAparticuliers =veh.GetComponent <MA_SpellOwner> ();
					if(MAparticuliers!=null)
					{
						if(MAparticuliers.ownerCode == id_owner)
						{
							listGO.Add(veh);
						}
					}
				}
			}

		}
		// Vehicles are collected first, then destroyed. DestroyImmediate removes them in the same
		// frame, so later tag or name lookups this frame no longer find them.
		foreach(GameObject veh in listGO)
		{
			DestroyImmediate(veh);
		}
	}



	// COTE LOCAL PLAYER - LES SPELLS PERSO SCRIPTABLE OBJECTS.

	public void lancer_spell_perso(int no_spell)
	{
		Liste_Spell_perso_avatar liste = spells_perso_avatar.get_liste_spells_perso (StaticSwitches.avatarGenre, StaticSwitches.avatarType, StaticSwitches.levelCode);
		// no_spell must be a valid index into the perso list for the current genre, type and level
		// code.
		GlobalSpell spell = liste.liste_spells_perso [no_spell];

		// Toggle rule: every local perso spell is switched off first. If the requested one was
		// already active it stays off; otherwise it is launched. So at most one perso spell is
		// active at a time.
		bool deja_active = false;
		if(liste_spells_actifs_local.Contains(spell)){
			deja_active = true;
		}
		desactiver_Local_spells_perso();

		if(!deja_active)
			lancer_spell (spell);

	}

	// On ne peut pas prévoir quel spell perso est actif car le changement de scene peut avoir modifié la liste.
	public void desactiver_Local_spells_perso()
	{
		// On détermine la liste des spells perso à supprimer :
		List<SpellOwner> liste_to_del = new List<SpellOwner>();
		// Keeps exact Spell_perso_avatar owners belonging to the local sfs_id only.
		foreach(SpellOwner spOwn in liste_spells_owners.liste_spells_owners)
		{
			if((spOwn.spell_modele.GetType().Equals(typeof(Spell_perso_avatar)))&&(spOwn.player_ID == StaticSwitches.sfs_id))
			{
				liste_to_del.Add( spOwn );
			}
		}
		// Tangible , visuel et physique
		foreach( SpellOwner spOwn in liste_to_del)
		{
			Player_properties local_player_properties = new Player_properties (this.local_player,StaticSwitches.sfs_id, StaticSwitches.avatarName,StaticSwitches.levelCode,StaticSwitches.avatarGenre);
			GlobalSpell spell = spOwn.spell_modele; 
			spell.desactiver_spell(local_player_properties,null);
			liste_spells_actifs_local.supprimer_spell(spell);

			if(!StaticSwitches.mode_monoplayer)
			{
				// Passes null properties, unlike lancer_spell, which passes the built ones to
				// getCode.
				DeleteNetworkPersonalSpell(spell, null);
			}

		}
	}


	// PROCEDURES COTE LOCAL PLAYER TOUTES CONFONDUES
	//------------------------------------------------
	// Procedure ether_OnOff_depuis_monture utilisé pour GreatShuttle et pour Vessel
	private void ether_OnOff_depuis_monture(GameObject vehicule, int ID_player, GameObject player_on_monture, GameObject player, GameObject player_formal, string type_monture, string nom_monture,
		bool is_local_player, bool ether_on)
	{
		// Two layouts: the vehicle is under the player (carried), or the player is under the
		// vehicle (seated).
		if(vehicule.transform.IsChildOf(player_on_monture.transform))
		{			
			VesselControllerScript vcs = vehicule.GetComponent <VesselControllerScript> ();
			VehiculeSeatController pilotseatScript;
			if(type_monture.Equals("Vessel")){
				pilotseatScript = vcs.get_pilotseatScript();
			}
			else{
				pilotseatScript = vehicule.GetComponentInChildren <VehiculePersoSeatController>();
			}
			if(ether_on){
				if(is_local_player){
					vehicule.transform.parent = player_formal.transform; 
					pilotseatScript.controler_vehicule_off();
				}
			}
			else{
				if(is_local_player){
					// The player is moved to player_formal's pose before the vehicle is
					// reattached, so the vehicle reappears where the formal body was.
					player.transform.position = player_formal.transform.position;
					player.transform.rotation = player_formal.transform.rotation;
					vehicule.transform.parent = player.transform;
					pilotseatScript.controler_vehicule_on();

					AvatarAnimController aac = player.GetComponentInChildren <AvatarAnimController> ();
					aac.sit_avatar(pilotseatScript.get_no_type_seat());
				}
			} 
		}
		else if(player_on_monture.transform.IsChildOf(vehicule.transform))
		{
			if(ether_on){
				if(is_local_player){
					// LocalPlayer monture

					player_formal.transform.parent = player.transform.parent;
					player.transform.parent = null;

					if(type_monture.Equals("Vessel")){

						// For the Vessel, movement and transform sending are given back to the
						// avatar and the static vehicle link is cleared.
						player.GetComponent <MoveController> ().enabled = true;
						player.GetComponent <MoveController> ().start_stop_Obe(null); // On anime le perso.

						player.GetComponent <NetworkTransformSender> ().enabled = true;
						StaticSwitches.LinkedToVehicule = false;
						VehiculeSeatController.vehicule_linked_to_player = null;
					}
					else{
						VehiculePersoSeatController vpsc = vehicule.GetComponentInChildren <VehiculePersoSeatController> ();
						vpsc.controler_vehicule_off();
					}
				}
				else if(!type_monture.Equals("Vessel")){
					// A remote non-Vessel mount stops applying network transforms while ether is
					// on.
					vehicule.GetComponent <NetworkTransformReceiver> ().enabled = false;
				}
			}
			else{
				if(is_local_player){
					// localPlayer Monture

					player.transform.parent = player_formal.transform.parent; 
					player.transform.position = player_formal.transform.position;
					player.transform.rotation = player_formal.transform.rotation;

					player_formal.transform.parent = null;
					VehiculeSeatController vsc;

					if(type_monture.Equals("Vessel")){
						// For the Vessel, the seat controller is searched among the player's
						// parents; a null result would throw here.
						Transform vehi = Tools_modele.findInParents_Component (player.transform,"VehiculeSeatController");
						vsc = vehi.GetComponent <VehiculeSeatController>();
					}
					else{
						vsc = vehicule.GetComponentInChildren <VehiculeSeatController>();
					}

					if(type_monture.Equals("Vessel")){
						player.GetComponent <MoveController> ().enabled = false;
						player.GetComponent <NetworkTransformSender> ().enabled = false;
						StaticSwitches.LinkedToVehicule = true;
						VehiculeSeatController.vehicule_linked_to_player = vehicule;
					}
					else{
						vsc.controler_vehicule_on();
					}

					AvatarAnimController aac = player.GetComponentInChildren <AvatarAnimController> ();
					aac.sit_avatar(vsc.get_no_type_seat());
				}
				else{
					// Remote caché par le local
					if(!type_monture.Equals("Vessel")){
						// Receiving is re-enabled and restarted on the mount, and the formal body
						// stops following network transforms.
						vehicule.GetComponent <NetworkTransformReceiver> ().enabled = true;
						vehicule.GetComponent <NetworkTransformReceiver> ().StartReceiving();
					}
					player_formal.GetComponent <NetworkTransformReceiver> ().enabled = false;
				}
			}
		}

		// Interface and idle state are only updated for the local player.
		if(is_local_player){
			if(ether_on){
				MoveController move_controller = local_player.GetComponent<MoveController>();
				if(move_controller.grounded){
					move_controller.StartIdle();
				}
				else{
					move_controller.StartFlyIdle();
				}
				GameObject controleur_global_interface = GameObject.FindWithTag("GlobalInterfaceController");
				GlobalInterfaceController gic = controleur_global_interface.GetComponent<GlobalInterfaceController> ();
				gic.current_interface_controller.MAJ_bt_seatOff(false);
				gic.current_interface_controller.activer_menu_Mounts(false);
			}
			else{
				GameObject controleur_global_interface = GameObject.FindWithTag("GlobalInterfaceController");
				GlobalInterfaceController gic = controleur_global_interface.GetComponent<GlobalInterfaceController> ();
				gic.current_interface_controller.MAJ_bt_seatOff(false);
				gic.current_interface_controller.activer_menu_Mounts(true);
			}
		}
	}


	// ----------------- GESTION DES SERVEURS ----------------------
	// On additionne et enregistre dans le serveur les spells personnels.
	private void SendNetworkPersonalSpell(GlobalSpell spell, Player_properties pp)
	{
		// Pour certains spells il faut que la position soit envoyé dès l´initialisation.
		NetworkController networkGO_controller = gameObject.GetComponent<NetworkController>();
		// The transform is pushed before the add request so the server already has the position
		// when the spell is registered.
		networkGO_controller.ForceSendTransform();

		// Pour les Vessels.
		if(spell.est_un_vessel())
		{
			// The vessel id is the spell name plus the local sfs_id, e.g. "Vessel" and id 42 give
			// "Vessel_42". DeleteNetworkPersonalSpell builds the same string, so both formats must
			// stay identical.
			string nme = spell.nom+"_"+StaticSwitches.sfs_id;
			GameObject prefab = ((Spell_monture)spell).get_prefab_levelcode_et_genre(StaticSwitches.levelCode, StaticSwitches.avatarGenre);
			VesselControllerScript VCS = prefab.GetComponent <VesselControllerScript>();
			SFSObject aob = new SFSObject();
			aob.PutUtfString("cmd", "AdVessel");
			aob.PutUtfString("idvessel", nme);
			aob.PutUtfString("base", Application.productName);
			aob.PutUtfString("levelcode", StaticSwitches.levelCode);
			aob.PutUtfString("genre", StaticSwitches.avatarGenre);
			aob.PutUtfString("effect", spell.getCode(pp));
			aob.PutInt("nb_seats", VCS.Nb_Seats);
			smartFox.Send(new ExtensionRequest("AdVessel", aob));
		}
		else
		{
			string spell_code = spell.getCode(pp);
			// Assumes the code from getCode is registered in liste_generale_spells; otherwise this
			// dereference throws.
			bool fugace = liste_generale_spells.get_spell_by_code(spell_code).is_spell_fugace();

			SFSObject aob = new SFSObject();
			aob.PutUtfString("cmd", "AdTSp");
			aob.PutUtfString("effect", spell_code);
			aob.PutUtfString("destinary", string.Empty); // envoyé à tous
			aob.PutBool("fugace", fugace);
			smartFox.Send(new ExtensionRequest("AdTSp", aob));
		}
	}
	private void DeleteNetworkPersonalSpell(GlobalSpell spell, Player_properties pp)
	{
		if(!StaticSwitches.mode_monoplayer)
		{
			// Pour les Vessels.
			if(spell.est_un_vessel())
			{
				// Must match the id format used in SendNetworkPersonalSpell, or the server
				// receives a delete for a vessel it never registered.
				string nme = spell.nom+"_"+StaticSwitches.sfs_id;
				SFSObject aob = new SFSObject();
				aob.PutUtfString("cmd", "DlVessel");
				aob.PutUtfString("idvessel", nme);
				aob.PutUtfString("base", Application.productName);
				aob.PutUtfString("effect", spell.getCode(pp));
				smartFox.Send(new ExtensionRequest("DlVessel", aob));
			}
			else
			{
				// la clé de supression dépend entièrement de l´effet SPELL.
				string spell_code = spell.getCode(pp);
				SFSObject aob = new SFSObject();
				aob.PutUtfString("cmd", "DlSp");
				aob.PutUtfString("effect", spell_code);
				smartFox.Send(new ExtensionRequest("DlSp", aob));
			}
		}
	}

	public void RequestPlayerPersonalSpells()
	{
		if(!StaticSwitches.mode_monoplayer)
		{
			SFSObject aob = new SFSObject();
			aob.PutUtfString("cmd", "SpVPl"); 
			smartFox.Send(new ExtensionRequest("SpVPl", aob));
		}
	}

	public void RequestMissingRemotesPersonalVehicles()
	{
		if(!StaticSwitches.mode_monoplayer)
		{
			SFSObject aob = new SFSObject();
			aob.PutUtfString("cmd", "SpMissRem");
			aob.PutUtfString("base", Application.productName);
			smartFox.Send(new ExtensionRequest("SpMissRem", aob));
		}
	}

	/// <summary>
	/// The server answers with "DFSpPerso", which OnExtensionResponse handles on every client,
	/// sender included.
	/// </summary>
	public void SendDestroyForceSpellPerso(int id_owner, string spell_code, bool destroy_all)
	{
		// le serveur notifie tout les joueurs du retour de ce jouer à la suite de ses actions avant de quitter
		if(!StaticSwitches.mode_monoplayer)
		{
			SFSObject aob = new SFSObject();
			aob.PutUtfString("cmd", "DFSpPerso"); 
			aob.PutInt("sid", id_owner);
			aob.PutUtfString("spell_code", spell_code);
			aob.PutBool("DestroyAll", destroy_all);
			smartFox.Send(new ExtensionRequest("DFSpPerso", aob));
		}
	}

	/// <summary>
	/// Receivers ignore messages carrying their own sid, so the sender never replays its own
	/// animation.
	/// </summary>
	public void SendSpellMontureAnimation(string spell_code, bool anim_on, float no_anim, string nom_anim)
	{
		if(!StaticSwitches.mode_monoplayer)
		{
			SFSObject aob = new SFSObject();
			aob.PutUtfString("cmd", "AnimMont"); 
			aob.PutInt("sid", StaticSwitches.sfs_id);
			aob.PutUtfString("spell_code", spell_code);
			aob.PutBool("anim_on", anim_on);
			aob.PutFloat("no_anim", no_anim);
			aob.PutUtfString("nom_anim", nom_anim);
			smartFox.Send(new ExtensionRequest("AnimMont", aob));
		}
	}

	// On rentre des spells envoyé par le serveur :
	public void OnExtensionResponse(Sfs2X.Core.BaseEvent evt)
	{
		// SmartFox puts the command name under "cmd" and the payload under "params" in extension
		// responses.
		string cmd = (string)evt.Params ["cmd"];
		SFSObject dataObj = (SFSObject)evt.Params ["params"];
		switch (cmd) {
		case "DFSpPerso":
			bool DestroyAll = dataObj.GetBool ("DestroyAll");
			string spell_code = dataObj.GetUtfString ("spell_code");
			if (DestroyAll) {
				GlobalSpell spell = liste_generale_spells.get_spell_by_code (spell_code);
				if (spell != null) {
					force_desactiver_all_spells (spell);
				}
				// Runs even when the code is unknown to liste_generale_spells. The owner id 0 is
				// ignored because supress_all is true.
				force_supprimer_monture (spell_code,0, true);
			} else {
				int id_owner = dataObj.GetInt ("sid");
				if(id_owner != StaticSwitches.sfs_id)
				{
					string NomGoPlayerRemote = "remote_" + id_owner;
					GameObject playerRemote = GameObject.Find (NomGoPlayerRemote);

					GlobalSpell spell = liste_generale_spells.get_spell_by_code (spell_code);
					if (spell != null) {
						Player_properties player_remote_properties = new Player_properties (playerRemote, id_owner, string.Empty, string.Empty, string.Empty);
						spell.desactiver_spell (player_remote_properties, null);
					}
				}
				else
				{
					GlobalSpell spell = liste_generale_spells.get_spell_by_code (spell_code);
					if (spell != null) {
						force_desactiver_spell (spell);
					}
				}
				force_supprimer_monture (spell_code,id_owner, false);
			}
			break;
		case "Sp":
			// On active un spell chez le joueur distant
			int sid = dataObj.GetInt ("sid");
			// Own echoes are ignored. For "SpLi", in contrast, the own sid activates the spell on
			// the local player at the position sent by the server.
			if(sid != StaticSwitches.sfs_id)
			{
				string effect = dataObj.GetUtfString ("effect");
				string snme = dataObj.GetUtfString ("snme");
				string levelcode = dataObj.GetUtfString ("levelcode");
				string genre = dataObj.GetUtfString ("genre");

				string NomGoPlayerRemote = "remote_"+sid;
				GameObject playerRemote = GameObject.Find(NomGoPlayerRemote);

				GlobalSpell spell = liste_generale_spells.get_spell_by_code(effect);
				if((playerRemote != null)&&(spell!=null))
				{
					Player_properties playerRemotePlayer_properties = new Player_properties (playerRemote, sid, snme, levelcode, genre);
					Spell_properties spell_properties = new Spell_properties();
					StartCoroutine(spell.activer_spell(playerRemotePlayer_properties,spell_properties));
				}
			}
			break;
		case "DSp":	
			// On desactive le spell dans le joueur - careful : La racine est specifique au type de spell, il faut le determiner !! - Le suffixe est l´id du joueur qui a lancé la commande
			// On recherche le suffixe.
			int id = dataObj.GetInt ("sid");
			if(id != StaticSwitches.sfs_id)
			{
				string snme = dataObj.GetUtfString ("snme");
				string spell_code_1 = dataObj.GetUtfString ("effect");

				string NomGoPlayerRemote = "remote_"+id;
				GameObject playerRemote = GameObject.Find(NomGoPlayerRemote);

				GlobalSpell spell = liste_generale_spells.get_spell_by_code(spell_code_1);
				if((playerRemote != null)&&(spell!=null))
				{
					Player_properties playerRemotePlayer_properties = new Player_properties (playerRemote, id, snme, dataObj.GetUtfString ("levelcode"), dataObj.GetUtfString ("genre"));
					spell.desactiver_spell(playerRemotePlayer_properties,null); 
				}
			}
			break;	
		case "DlAllSp":
			// On desactive  tous les spells du joueur distant quittant !
			int user_ID = dataObj.GetInt ("usr_ID");
			liste_spells_owners.desactiver_spells_players_disconnect(user_ID);
			break;	
		case "AnimMont":
			// On active ou desactive une animation de la monture.
			int sid1 = dataObj.GetInt ("sid");
			string spell_code1 = dataObj.GetUtfString ("spell_code");
			bool anim_on = dataObj.GetBool ("anim_on");
			float no_anim = dataObj.GetFloat ("no_anim");
			string nom_anim = dataObj.GetUtfString ("nom_anim");
			if(sid1 != StaticSwitches.sfs_id)
			{
				GameObject monture = liste_spells_owners.GetSpell(spell_code1, sid1);
				if(monture != null)
				{
					VehiculeAnimatorController VAC = monture.GetComponent <VehiculeAnimatorController>();
					if(VAC != null)
					{
						if(anim_on){
							VAC.Jouer_Animation("Anim", no_anim, true, nom_anim);
						}else{
							VAC.Stopper_Animation(nom_anim);
						}
					}
				}
			}
			break;	
		case "SpLi":
			// On active un spell chez le joueur distant ou on envoie la position du spell vessel dans le cas du vessel
			string effect_1 = dataObj.GetUtfString ("effect");
			int sid2 = dataObj.GetInt ("sid");
			string snme_1 = dataObj.GetUtfString ("snme");
			int linked = dataObj.GetInt ("linked");
			string levelcode_1 = dataObj.GetUtfString ("levelcode");
			string genre_1 = dataObj.GetUtfString ("genre");
			int last_rb_anim = dataObj.GetInt ("last_rb_anim");
			if(sid2 != StaticSwitches.sfs_id)
			{
				Position_spell ps = null;
				// Only linked == 2 carries a position. For any other value ps stays null and the
				// spell places itself.
				if(linked == 2)
				{
					// SpLi coordonées sont des flottants
					float X = dataObj.GetFloat ("X");
					float Y = dataObj.GetFloat("Y");
					float Z = dataObj.GetFloat("Z");

					float T = dataObj.GetFloat("T");
					float U = dataObj.GetFloat("U");
					float V = dataObj.GetFloat("V");
					float W = dataObj.GetFloat("W");

					Vector3 dv3 = new Vector3(X, Y, Z);
					Quaternion dqu = new Quaternion(T, U, V, W);
					ps = new Position_spell(dv3, dqu);
				}

				string NomGoPlayerRemote = "remote_"+sid2;
				GameObject playerRemote = GameObject.Find(NomGoPlayerRemote);

				if(playerRemote != null)
				{
					GlobalSpell spell = liste_generale_spells.get_spell_by_code(effect_1);
					if(spell == null)
					{
						spell = liste_generale_spells.get_spell_by_nom(effect_1);
					}
					
					if((spell!=null)&&(!liste_spells_owners.contient_spell(spell, sid2)))
					{
						
						
						Player_properties playerRemotePlayer_properties = new Player_properties (playerRemote, sid2, snme_1, levelcode_1, genre_1);
						Spell_properties spell_properties = new Spell_properties(ps, linked,false);
						StartCoroutine(spell.activer_spell(playerRemotePlayer_properties,spell_properties));
					}
				}
				else
				{
					// The remote avatar may not be instantiated yet, for example when joining a
					// scene where a mount is already out, so activation is retried by the
					// coroutine.
					StartCoroutine(loop_SpLi_until_remote_instanciated(effect_1, sid2, snme_1, levelcode_1, genre_1, ps, linked));
					// Release pour envoyer par exemple la position de la monture quand un joueur arrive dans une scene ou une monture est lancée.
				}
			}
			else
			{
				// SpLi coordonées sont des flottants
				float X = dataObj.GetFloat ("X");
				float Y = dataObj.GetFloat("Y");
				float Z = dataObj.GetFloat("Z");

				float T = dataObj.GetFloat("T");
				float U = dataObj.GetFloat("U");
				float V = dataObj.GetFloat("V");
				float W = dataObj.GetFloat("W");

				Vector3 dv3 = new Vector3(X, Y, Z);
				Quaternion dqu = new Quaternion(T, U, V, W);
				Position_spell ps = new Position_spell(dv3, dqu);

				GlobalSpell spell = liste_generale_spells.get_spell_by_code(effect_1);
				if(spell!=null)
				{
					Player_properties local_player_properties = new Player_properties (this.local_player,sid2, snme_1, levelcode_1,genre_1); 
					Spell_properties spell_properties = new Spell_properties(ps, 0,false);
					StartCoroutine(spell.activer_spell(local_player_properties,spell_properties));
				}
				
			}
			break;
		}
	}

	// OnUserLeaveRoom : important, on desactive tous les spell du sid :
	public void OnUserLeaveRoom(int player_ID)
	{
		// Room exit goes through retirer_spells_player_exitroom, while a disconnect ("DlAllSp")
		// goes through desactiver_spells_players_disconnect.
		liste_spells_owners.retirer_spells_player_exitroom(player_ID);
	}

}
