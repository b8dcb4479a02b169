/*
 * Holds the spell models and the registries that track spawned spells for each player. GlobalSpell
 * is the base model. Spell_classique picks a prefab by level code and gender, spawns it after an
 * optional particle effect and delay, and records the instance as a SpellOwner in
 * SpellController.liste_spells_owners; its desactiver_spell later finds that instance there by
 * prefab name. Liste_SpellOwner is that shared instance list: other code queries it by player, by
 * GameObject or by model type, and prunes it when players leave or disconnect.
 * Liste_Position_spell_scene keeps one saved position and scene per Spell_monture, so that
 * instancier_spells_scene can respawn those spells for the local player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Caster data passed to activer_spell: player_GO is used for placement and parenting, player_ID is
/// the owner key, and level_code and genre choose the prefab variant.
/// </summary>
public class Player_properties {
	public GameObject player_GO;
	public int player_ID;
	public string player_name;
	public string level_code;
	public string genre;

	public Player_properties(GameObject pGO, int pID, string pname, string lvl_code, string genr) {
		player_GO = pGO;
		player_ID = pID;
		player_name = pname;
		level_code = lvl_code;
		genre = genr;
	}

}

/// <summary>
/// One entry of Liste_Position_spell_scene, identified by its spell reference.
/// </summary>
public class Position_spellMonture_scene {
	public Spell_monture spell;
	public Position_spell pos_spell;
	public string nom_scene;
	public Position_spellMonture_scene(Spell_monture spell, Position_spell pos_spell, string nom_scene) {
		this.spell = spell;
		this.pos_spell = pos_spell;
		this.nom_scene= nom_scene;
	}
}

public class Liste_Position_spell_scene {
	private List<Position_spellMonture_scene> liste_positions_spells_scenes = new List<Position_spellMonture_scene>();
	
	/// <summary>
	/// If an entry already holds this exact spell reference, it is updated in place, so a spell
	/// saved again for another scene is remembered only for the new scene. Otherwise a new entry is
	/// appended, which keeps at most one entry per spell.
	/// </summary>
	public void ajouter_ou_modifier(Spell_monture spell, Position_spell pos_spell, string nom_scene) {
		foreach (Position_spellMonture_scene pos_spell_scene in liste_positions_spells_scenes) {
			if (pos_spell_scene.spell == spell) {
				pos_spell_scene.pos_spell = pos_spell;
				pos_spell_scene.nom_scene = nom_scene;
				return;
			}
		}
		Position_spellMonture_scene nouv_pos_spell_scene = new Position_spellMonture_scene(spell, pos_spell, nom_scene);
		liste_positions_spells_scenes.Add(nouv_pos_spell_scene);
	}

	/// <summary>
	/// Removes only the first matching entry. Returning right after Remove stops the foreach before
	/// it steps over the changed list, which would throw.
	/// </summary>
	public void retirer(Spell_monture spell) {
		foreach (Position_spellMonture_scene pos_spell_scene1 in liste_positions_spells_scenes) {
			if (pos_spell_scene1.spell == spell) {
				liste_positions_spells_scenes.Remove(pos_spell_scene1);
				return;
			}
		}
	}

	/// <summary>
	/// Respawns every saved spell whose nom_scene equals scene, each in its own coroutine on
	/// instance. The caster is always the local player built from StaticSwitches, whoever saved the
	/// entry. linked is 0 and particulesOn is false.
	/// </summary>
	public void instancier_spells_scene(string scene, SpellController instance) {
		foreach (Position_spellMonture_scene pos_spell_scene in liste_positions_spells_scenes) {
			if (pos_spell_scene.nom_scene.Equals(scene)) {
				Spell_monture spell = pos_spell_scene.spell;
				if (spell != null) {
					Player_properties player_prop = new Player_properties(instance.get_local_player().transform.gameObject, StaticSwitches.sfs_id, StaticSwitches.avatarName, StaticSwitches.levelCode, StaticSwitches.avatarGenre);

					Spell_properties spell_prop = new Spell_properties(pos_spell_scene.pos_spell, 0, false);
					
					instance.StartCoroutine (spell.activer_spell(player_prop, spell_prop));
				}
			}
		}
	}
}

/// <summary>
/// Optional overrides for activer_spell. A null pos_spell means placing relative to the caster.
/// Audio defaults off and particles on unless a constructor sets them; when spell_prop itself is
/// null, Spell_classique turns both on.
/// </summary>
public class Spell_properties {
	public Position_spell pos_spell;
	public int linked;
	public bool audioOn = false;
	public bool particulesOn = true;

	public Spell_properties() {
	}

	public Spell_properties(Position_spell pos_spell, bool particulesOn) {
		this.pos_spell = pos_spell;
		this.particulesOn = particulesOn;
	}

	public Spell_properties(Position_spell pos_spell, int linked, bool particulesOn) {
		this.pos_spell = pos_spell;
		this.linked = linked;
		this.particulesOn = particulesOn;
	}
}

public class Position_spell {
	public Vector3 position;
	public Quaternion rotation;

	public Position_spell(Vector3 pos, Quaternion rot) {
		position = pos;
		rotation = rot;
	}
}


/// <summary>
/// Links a spawned GameObject to the model that created it and to the owner's id. The lists below
/// match entries by GameObject reference, by player_ID and by the exact runtime type of
/// spell_modele.
/// </summary>
public class SpellOwner {
	public string nom_spell;
	public GameObject spell;
	public GlobalSpell spell_modele;
	public int player_ID;
	
	public SpellOwner(string nom_sp , GameObject sp, GlobalSpell sp_modele, int pID){
		nom_spell = nom_sp;
		spell = sp;
		spell_modele = sp_modele;
		player_ID = pID;
	}
}

public class Liste_SpellOwner {
	//liste des spells dans la scene actuelle, window ou dome
	public List<SpellOwner> liste_spells_owners = new List<SpellOwner>();
	
	public void ajouter_spellowner(SpellOwner spo) {
		liste_spells_owners.Add(spo);
	}

	/// <summary>
	/// Finds the first entry holding this exact GameObject and removes it after the loop, so the
	/// list is not changed while it is being enumerated. Does nothing when no entry matches.
	/// </summary>
	public void retirerSpell(GameObject spell) {
		SpellOwner spo1 = null;
		foreach (SpellOwner spo in liste_spells_owners) {
			if (spo.spell == spell) {
				spo1 = spo;
				break;
			}
		}
		if (spo1 != null) {
			liste_spells_owners.Remove (spo1);
		}
	}

	/// <summary>
	/// Returns the player's first live spell in insertion order whose instance name contains
	/// code_spell. Destroyed instances fail the null check. Because the test is Contains, code
	/// "Aura" matches both "Aura(Clone)" and "AuraBig".
	/// </summary>
	public GameObject GetSpell(string code_spell, int player_ID)
	{
		foreach (SpellOwner spo in liste_spells_owners) {

			if ((spo.player_ID == player_ID) && (spo.spell != null)
				&& spo.spell.name.Contains(code_spell))
				return spo.spell;

		}

		return null;
	}

	/// <summary>
	/// Returns the model only when its runtime type is exactly Spell_monture; GetType().Equals does
	/// not accept subclasses.
	/// </summary>
	public Spell_monture getSpell_monture(GameObject monture) {
		foreach (SpellOwner spo in liste_spells_owners) {
			if (spo.spell == monture && spo.spell_modele.GetType ().Equals (typeof(Spell_monture))) {
				return (Spell_monture)spo.spell_modele;
			}
		}
		return null;
	}

	/// <summary>
	/// Collects the matches first and removes them in a second loop, since removing inside the
	/// foreach would break the enumerator. Only the bookkeeping is dropped; no GameObject is
	/// destroyed here.
	/// </summary>
	public void supprimer_tous_les_spells_player(int player_ID)
	{
		List<SpellOwner> spos2 = new List<SpellOwner> ();
		foreach (SpellOwner spo in liste_spells_owners) {
			
			if (spo.player_ID == player_ID) {
				spos2.Add (spo);
				
			}
		}
		foreach (SpellOwner spo2 in spos2) {
			liste_spells_owners.Remove (spo2);
		}
	}

	//lorsqu'un utilisateur quitte la room on supprime tous ses spells
	public void retirer_spells_player_exitroom(int idplayer)
	{
		// All entries to drop go into spos2 and are removed after the loops. Apart from the vessel
		// detach call below, nothing is destroyed here.
		List<SpellOwner> spos2 = new List<SpellOwner> ();
		// Local player leaving: drop destroyed entries, the local player's classic spells that are
		// not parented to the player, and any mount other than the vehicle the player is linked
		// to. Other players' entries are kept only if they pilot or ride the linked vessel while
		// it is tagged VesselInTranslation; even then their unparented classic spells and other
		// mounts go. Entries of other model types are kept.
		if (idplayer == StaticSwitches.sfs_id) {
			foreach (SpellOwner spo in liste_spells_owners) {
				if(spo.spell == null){ //on retire les nullref
					spos2.Add (spo);
				}
				else if (spo.player_ID == StaticSwitches.sfs_id) {

					if (spo.spell_modele.GetType ().Equals (typeof(Spell_classique))) {
						Spell_classique spl = (Spell_classique)spo.spell_modele;
						if (spl.spell_enfant == false) {
							spos2.Add (spo);
						}
					} else if (spo.spell_modele.GetType ().Equals (typeof(Spell_monture))) {

						if (spo.spell != VehiculeSeatController.vehicule_linked_to_player) {
							spos2.Add (spo);
						}
					}
				}
				else {
					int player_id = spo.player_ID;
					if (VehiculeSeatController.vehicule_linked_to_player != null) {
						GameObject vessel_go = VehiculeSeatController.vehicule_linked_to_player;
						if (vessel_go.tag.Equals ("VesselInTranslation")) {
							VesselControllerScript vessel = vessel_go.GetComponent<VesselControllerScript> ();
							if (vessel.is_remote_pilot (player_id) || vessel.is_remote_passenger_of_vessel (player_id)) {
								//on ne retire pas les spells sauf pour spell_monture
								if (spo.spell_modele.GetType ().Equals (typeof(Spell_classique))) {
									Spell_classique spl = (Spell_classique)spo.spell_modele;
									if (spl.spell_enfant == false) {
										spos2.Add (spo);
									}
								} else if (spo.spell_modele.GetType ().Equals (typeof(Spell_monture))) {
									if (spo.spell != vessel_go)				
										spos2.Add (spo);
								}

							} else {
								spos2.Add (spo);
							}
						} else {
							spos2.Add (spo);
						}
					} else {
						spos2.Add (spo);
					}
				}
			}
		} else {
			// Another player leaving: only that player's entries are examined. All of them are
			// kept when both players share a vessel in translation as passenger and passenger,
			// local pilot and remote passenger, or remote pilot and local passenger. Otherwise the
			// player's classic spells parented to the player are dropped, mounts are dropped only
			// when they and the remote avatar are parent and child, and entries of any other type
			// are always dropped.
			foreach (SpellOwner spo in liste_spells_owners)
			{
				if (spo.player_ID == idplayer) {
					if (spo.spell == null) {
						spos2.Add (spo);
					} else {
						VesselController vesselcontroller = GameObject.FindGameObjectWithTag ("ntwkCtrl").GetComponent<VesselController>();
						//si le local player et le joueur remote sont passagers du meme vessel en translation, on ne retire pas
						if ((vesselcontroller.is_local_player_passenger_of_vesselInTranslation () && vesselcontroller.is_remote_passenger_of_vesselInTranslation (spo.player_ID) )
						    || (vesselcontroller.is_local_player_pilot_of_vesselInTranslation () && vesselcontroller.is_remote_passenger_of_vesselInTranslation (spo.player_ID))
						    || (vesselcontroller.is_remote_pilot_of_vesselInTranslation (spo.player_ID) && vesselcontroller.is_local_player_passenger_of_vesselInTranslation ())
							) {
							continue;
						} else {
							// Remote avatars are found by name, "remote_" followed by the player
							// id, e.g. "remote_42".
							GameObject remote_go = GameObject.Find ("remote_" + spo.player_ID);
							if (spo.spell_modele.GetType ().Equals (typeof(Spell_classique))) {
								Spell_classique spl = (Spell_classique)spo.spell_modele;
								if (spl.spell_enfant == true) {
									spos2.Add (spo);
								}
							} else if (spo.spell_modele.GetType ().Equals (typeof(Spell_monture))) {
								//ici le spell monture est vessel et le player est remote passager, pas le pilote
								//on met le spell vessel hors du player remote pour destroy remote
								//plus tard le vesseltranslation enverra un message au player remote avec le spell monture pour attacher le remote au vessel en translation
								if (remote_go != null) {
									// The test runs both ways because either the avatar or the
									// vessel may be the parent. Seats are detached before the
									// entry is dropped so the avatar leaves the vessel hierarchy,
									// as the comments above describe.
									if (spo.spell.transform.IsChildOf (remote_go.transform) || remote_go.transform.IsChildOf (spo.spell.transform)) {
										VesselControllerScript vessel_script = spo.spell.GetComponent<VesselControllerScript> ();
										if (vessel_script != null) {
											//destroys the vessel parenting to player from spell player is child of, to destroy player
											vessel_script.detacher_joueurs_sieges_vesseldestroyed (false, false);
										}

										spos2.Add (spo);
									}
								}
							} else {
								spos2.Add (spo);
							}
						}
					}
				}
			}
		}
		
		foreach (SpellOwner spo2 in spos2) {
			liste_spells_owners.Remove(spo2);
		}
	}

	/// <summary>
	/// Destroys the remote avatar found by name first, then every still-live GameObject the player
	/// owns, and drops all of that player's entries whether or not their GameObject is still alive.
	/// </summary>
	public void desactiver_spells_players_disconnect(int id_player) {
		GameObject remote_GO = GameObject.Find ("remote_" + id_player);
		if (remote_GO != null)
			SpellController.detruire_spell (remote_GO);
		List<SpellOwner> spos2 = new List<SpellOwner>();
		foreach (SpellOwner spo in liste_spells_owners) {
			if (spo.player_ID == id_player) {
				if (spo.spell != null)
					SpellController.detruire_spell (spo.spell);
				spos2.Add (spo);
			}
		}

		foreach (SpellOwner spo2 in spos2) {
			liste_spells_owners.Remove(spo2);
		}
	}

	/// <summary>
	/// Returns the nom_spell recorded for this vehicle, but only from an entry owned by the local
	/// player; otherwise returns an empty string.
	/// </summary>
	public string get_nom_spell_monture(GameObject vehicule) {
		foreach (SpellOwner spo in liste_spells_owners)
		{
			if (spo.spell == vehicule && spo.player_ID == StaticSwitches.sfs_id)
				return spo.nom_spell;
		}
		return String.Empty;
	}

	/// <summary>
	/// Unlike get_nom_spell_monture, this accepts any owner and takes the name from the model, and
	/// only when the model is exactly a Spell_monture.
	/// </summary>
	public string get_nom_spellModele_monture(GameObject vehicule) {
		if (liste_spells_owners != null) { //nullref si le joueur est expulsé avant d'avoir fini l'activation de ses spells ; la suppression de ses spells est effectuée par masterclient (LevelCode111111Controller)
			foreach (SpellOwner spo in liste_spells_owners) {
				if (spo.spell == vehicule) {
					if (spo.spell_modele.GetType ().Equals (typeof(Spell_monture))) {
						return spo.spell_modele.nom;
					}
				}

			}
		}

		return String.Empty;
	}

	/// <summary>
	/// Returns vehicule itself when it is recorded as a Spell_monture of player_id, otherwise null,
	/// so a caller can test ownership of a mount.
	/// </summary>
	public GameObject get_spellMonture_actif(int player_id, GameObject vehicule) {
		foreach (SpellOwner spo in liste_spells_owners)
		{
			if (spo.spell == vehicule && spo.player_ID == player_id && spo.spell_modele.GetType().Equals(typeof(Spell_monture)))
				return spo.spell;
		}
		return null;
	}

	/// <summary>
	/// type_spell is resolved with Type.GetType, so it must be a name this assembly resolves, e.g.
	/// "Spell_classique". An unresolved name gives null, which matches nothing, and the result is
	/// an empty list.
	/// </summary>
	public List<SpellOwner> get_liste_spells_type(int id_player, string type_spell) {
		List<SpellOwner> lspos = new List<SpellOwner>();
		foreach (SpellOwner spo in liste_spells_owners) {
			if (spo.player_ID == id_player && spo.spell_modele.GetType().Equals(Type.GetType(type_spell))) {
				lspos.Add (spo);
			}
		}
		return lspos;
	}

	/// <summary>
	/// Matches by model reference, so two models with the same nom still count as different spells.
	/// </summary>
	public bool contient_spell(GlobalSpell spell, int player_id) {
		foreach (SpellOwner spo in liste_spells_owners) {
			if (spo.spell_modele == spell && spo.player_ID == player_id)
				return true;
		}
		return false;
	}

}

/// <summary>
/// Base model whose virtual members do nothing: HasCode returns false, getCode returns empty,
/// activer_spell returns a null enumerator and desactiver_spell is empty, so subclasses supply the
/// behaviour. no_spell stays -1 until Liste_GlobalSpells.ajouter_spell assigns a number.
/// </summary>
[Serializable]
public class GlobalSpell {

	[Header("Nom du spell")]
	public string nom;
	private int no_spell = -1;

	public void set_no_spell (int no) {
		no_spell = no;
	}

	public int get_no_spell() {
		return no_spell;
	}

	public virtual bool HasCode(string code)
	{
		return false;
	}

	public virtual string getCode(Player_properties player_prop)
	{
		return String.Empty;
	}

	public virtual IEnumerator activer_spell(Player_properties player_prop, Spell_properties spell_prop)
	{
		return null;
	}

	public virtual void desactiver_spell(Player_properties player_prop, Spell_properties spell_prop)
	{
	
	}
	

	public virtual bool is_spell_fugace() {
		return false;
	}

	/// <summary>
	/// True only for an exact Spell_monture whose prefab, chosen for the current StaticSwitches
	/// level code and gender, carries a VesselControllerScript. Any other type returns false
	/// without touching a prefab.
	/// </summary>
	public bool est_un_vessel() {
		if (this.GetType ().Equals (typeof(Spell_monture))) {
			Spell_monture sp = (Spell_monture)this;
			GameObject spell_prefab = sp.get_prefab_levelcode_et_genre (StaticSwitches.levelCode, StaticSwitches.avatarGenre);
			VesselControllerScript vessel_test = spell_prefab.GetComponent<VesselControllerScript> ();
			if (vessel_test != null)
				return true;
		}
		return false;

	}
}

public class Liste_GlobalSpells {
	//liste des spells dans la scene actuelle, window ou dome

	public List<GlobalSpell> liste_spells = new List<GlobalSpell>();

	/// <summary>
	/// Holds the last number handed out. It starts at -1 so the first spell gets 0, and it never
	/// goes back, so numbers are not reused. Adding A and B, removing A and adding C leaves B as 1
	/// and C as 2.
	/// </summary>
	private int index_spell = -1;
	
	public void ajouter_spell(GlobalSpell s) {
		index_spell++;
		s.set_no_spell (index_spell);
		liste_spells.Add(s);
	}

	/// <summary>
	/// Collects every occurrence of s first, then calls Remove once per occurrence, so all copies
	/// are gone and the list is never changed during enumeration.
	/// </summary>
	public void supprimer_spell(GlobalSpell s) {
		List<GlobalSpell> gspells = new List<GlobalSpell> ();
		foreach (GlobalSpell gspell in liste_spells) {
			if (gspell == s) {
				gspells.Add (gspell);
			}
		}
		foreach (GlobalSpell gspell2 in gspells) {
			liste_spells.Remove (s);
		}
	}

	public bool Contains(GlobalSpell s) {
		return liste_spells.Contains (s);
	}
	
	public GlobalSpell get_spell_by_nom(string nom) {
		foreach (GlobalSpell gspell in liste_spells) {
			string gspell_nom = gspell.nom;
			if (gspell_nom.Equals(nom)) {
				return gspell;
			}
		}
		return null;
	}

	/// <summary>
	/// Relies on each model's HasCode, so a base GlobalSpell never matches and a Spell_classique
	/// matches any of its three prefab names.
	/// </summary>
	public GlobalSpell get_spell_by_code(string code) {
		
		foreach (GlobalSpell gspell in liste_spells) {
			if (gspell.HasCode(code)) {
				return gspell;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Joins the spell numbers in list order with ';': numbers 0, 2 and 5 give "0;2;5". An empty
	/// list gives an empty string.
	/// </summary>
	public string get_no_spells() {
		string res = string.Empty;
		int i = -1;
		foreach (GlobalSpell gspell in liste_spells) {
			i++;
			if (i != 0) {
				res += ";";
			}
			res += gspell.get_no_spell ();

		}
		return res;
	}
}

[Serializable]
public class Spell_classique : GlobalSpell {
	[Header("Spell uniquement pour Unitor ou centralisateur")]
	public bool spell_unitor;
	public bool spell_centralisateur;
	[Header("Spell compatible avec l OBE (ex : aura)")]
	public bool compatible_OBE;
	[Header("Prefabs spell (ne pas renseigner le prefab femme / unitor si c est le meme pour tous)")]
	public GameObject spell_prefab;
	public GameObject spell_prefab_femme;
	public GameObject spell_prefab_unitor;
	[Header("Offset position lors de l´apparition ")]
	public Vector3 spell_Offset;
	[Header("Delai avant l´apparition (s) ")]
	public float delai_temps_apparition;
	[Header("Particules apparition (ne pas renseigner si pas de particules) ")]
	public GameObject particules;
	[Header("Spell enfant du localplayer")]
	public bool spell_enfant = true;

	/// <summary>
	/// Returns the Unitor prefab when level_code is "111111" and that prefab is set, else the
	/// female prefab for genre "F" when set, else the default. Level "111111" with genre "F" and no
	/// Unitor prefab therefore gives the female prefab.
	/// </summary>
	public GameObject get_prefab_levelcode_et_genre(string level_code, string genre) {
		if (level_code.Equals ("111111") && spell_prefab_unitor != null) {//Unitor
			return spell_prefab_unitor;
		} else if (genre.Equals ("F") && spell_prefab_femme != null) {
			return spell_prefab_femme;
		} else {
			return spell_prefab;
		}
	}
	

	/// <summary>
	/// True when code equals the name of any non-null prefab variant, so a code recorded for one
	/// gender or level still resolves to this model.
	/// </summary>
	public override bool HasCode(string code)
	{
		if (spell_prefab != null && spell_prefab.name.Equals(code))
		                           return true;
		if (spell_prefab_femme != null && spell_prefab_femme.name.Equals(code))
			return true;
		if (spell_prefab_unitor != null && spell_prefab_unitor.name.Equals(code))
			return true;
	                           return false;
	}

	/// <summary>
	/// The code is the name of the prefab this caster would spawn; desactiver_spell looks up
	/// instances by that same name.
	/// </summary>
	public override string getCode(Player_properties player_prop)
	{
		GameObject spell_prefab1 = get_prefab_levelcode_et_genre( player_prop.level_code, player_prop.genre);
		return spell_prefab1.name;
	}

	/// <summary>
	/// Without a pos_spell, the spell is placed spell_Offset.x along the caster's forward and
	/// spell_Offset.y straight up, with z ignored, and takes the caster's rotation. Offset (2, 1,
	/// 0) for a caster at the origin facing +z gives (0, 1, 2).
	/// </summary>
	public override IEnumerator activer_spell(Player_properties player_prop, Spell_properties spell_prop)
	{
		bool particule_on = true;
		bool position_spell_renseignee = false;
		bool audioOn = true;
		if (spell_prop != null) {
			if (spell_prop.pos_spell != null) {
				position_spell_renseignee = true;
			}
			particule_on = spell_prop.particulesOn;
			audioOn = spell_prop.audioOn;
		}

		Position_spell position_spell_obj;

		if (position_spell_renseignee) {
			position_spell_obj = spell_prop.pos_spell;
		}
		else {
			Vector3 position = player_prop.player_GO.transform.position  + player_prop.player_GO.transform.forward * spell_Offset.x + Vector3.up * spell_Offset.y;
			Quaternion rotation = player_prop.player_GO.transform.rotation ;
			position_spell_obj = new Position_spell (position, rotation);
		}
				
		// The particles spawn before the delay so they play ahead of the spell. The position is
		// fixed before the wait, so a caster who moves meanwhile does not move the spawn point.
		if (particules != null && particule_on) {
			SpellController.instancier_spell (particules, position_spell_obj.position, position_spell_obj.rotation);
		}
		yield return new WaitForSeconds (delai_temps_apparition);

		// The prefab is chosen only after the wait. The instance must carry an MA_SpellOwner
		// component, which is then given the owner's id and name.
		GameObject prefab = get_prefab_levelcode_et_genre( player_prop.level_code, player_prop.genre);
		GameObject spell = SpellController.instancier_spell (prefab, position_spell_obj.position, position_spell_obj.rotation);
		if (spell.GetComponent<AudioSource> () != null) {
			spell.GetComponent<AudioSource> ().enabled = audioOn;
		}
		SpellController.liste_spells_owners.ajouter_spellowner(new SpellOwner(nom, spell, this, player_prop.player_ID));
		MA_SpellOwner myScript1 = spell.GetComponent<MA_SpellOwner>();
		myScript1.ownerCode = player_prop.player_ID;
		myScript1.ownerName = player_prop.player_name;

		// Parenting comes after world placement, and assigning transform.parent keeps the world
		// position, so the instance stays where it spawned.
		if (spell_enfant) {
			spell.transform.parent = player_prop.player_GO.transform;
		}
	}

	/// <summary>
	/// Finds the caster's instance through GetSpell by the prefab name for the same level and
	/// gender, plays the particles at its last transform, then unregisters and destroys it. Nothing
	/// happens when no live instance matches.
	/// </summary>
	public override void desactiver_spell(Player_properties player_prop, Spell_properties spell_prop) {
		GameObject prefab = get_prefab_levelcode_et_genre( player_prop.level_code, player_prop.genre);
		GameObject spell_go = SpellController.liste_spells_owners.GetSpell (prefab.name, player_prop.player_ID);
		if (spell_go != null) {
			if (particules != null) {
				SpellController.instancier_spell (particules, spell_go.transform.position, spell_go.transform.rotation);
			}
			SpellController.liste_spells_owners.retirerSpell (spell_go);
			SpellController.detruire_spell (spell_go);
		}
	}

	/// <summary>
	/// Checks the prefab for the local StaticSwitches level and gender, not for any caster, looking
	/// for an enabled SpellPersoFugace component.
	/// </summary>
	public override bool is_spell_fugace() {
		SpellPersoFugace spellpf =  get_prefab_levelcode_et_genre (StaticSwitches.levelCode, StaticSwitches.avatarGenre).GetComponent<SpellPersoFugace>();
		if (spellpf != null && spellpf.enabled)
			return true;
		return false;
	}
}

[Serializable]
public class Liste_Spells_classique {
	public Spell_classique[] liste_spells_classiques;
	public Liste_Spells_classique(){
		
	}
	
	/// <summary>
	/// Matches only the default spell_prefab name, unlike HasCode, which also checks the female and
	/// Unitor variants.
	/// </summary>
	public Spell_classique get_Spell_classique(string code) {
		
		foreach (Spell_classique sp in liste_spells_classiques) {
			if (sp.spell_prefab != null && sp.spell_prefab.name.Equals (code)) {
				return sp;
			}
		}
		return null;
	}

	/// <summary>
	/// Spells flagged spell_unitor or spell_centralisateur are listed only when the level code fits
	/// their flag: "111111" for spell_unitor, "Centralisateur" for spell_centralisateur. Unflagged
	/// spells are always listed. Since &amp;&amp; binds before ||, each flag is paired with its own
	/// level code.
	/// </summary>
	public List<string> get_noms_liste_spells_classiques() {
		List<string> liste_noms = new List<string> ();

		foreach (Spell_classique sp in liste_spells_classiques) {
			if (sp.spell_unitor || sp.spell_centralisateur) {
				if (StaticSwitches.levelCode.Equals ("111111") && sp.spell_unitor || StaticSwitches.levelCode.Equals ("Centralisateur") && sp.spell_centralisateur) {
					liste_noms.Add (sp.nom);
				}

			} else {
				liste_noms.Add (sp.nom);
			}
		}
		return liste_noms;
	}

}
