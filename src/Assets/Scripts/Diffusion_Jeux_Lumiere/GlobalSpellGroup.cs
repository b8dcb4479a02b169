/*
 * Describes named groups of spell objects that are set in the inspector, each with an active flag,
 * a flag for temporary actions, a rights flag and two shortcut keys. ListeGlobalSpells finds a
 * group by its name. ListeGlobalSpellsOwner keeps spell objects paired with an owner ID and their
 * parent group, and finds or removes them by spell name plus owner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GlobalSpellGroup {

	[Header("Nom du groupe de spells (obligatoire et unique) :")]
	public string nom;
	[Header("Spells a enclencher :")]
	public GameObject[] spells;
	[Header("Est fugace : action temporaire, n est pas inscrit dans la base de donnees")]
	public bool est_fugace;

	[Header("Droits :")]
	public bool droits_chefs_de_region;

	[Header("Raccourci clavier :")]
	public string key_1;
	public string key_2;

	private bool spell_actif;

	public bool is_spell_actif () {
		return spell_actif;
	}
	public void set_spell_actif (bool actif) {
		spell_actif = actif;
	}

	/// <summary>
	/// Any level code containing 01Reg is reduced to 01Reg. Only 111111 is always granted; region
	/// chiefs pass only when droits_chefs_de_region is set, and every other code is refused.
	/// </summary>
	public bool CheckRights () {
		string nfi = StaticSwitches.levelCode;
		if (nfi.Contains ("01Reg")) {
			nfi = "01Reg";
		}
		switch (nfi) {
		case "111111" : //admin
			return true;
		case "01Reg" : //Chef de Region
			if (droits_chefs_de_region) {
				return true;
			}
			return false;
		default:
			return false;
		}
	}
		
}

[Serializable]
public class ListeGlobalSpells {

	public GlobalSpellGroup[] liste_groupspells;

	/// <summary>
	/// Returns the first group whose nom matches exactly, or null if none does, so a later group
	/// with a duplicate name is never returned.
	/// </summary>
	public GlobalSpellGroup get_groupspell (string nom_groupspell) {
		foreach (GlobalSpellGroup group in liste_groupspells) {
			if (group.nom.Equals (nom_groupspell)) {
				return group;
			}
		}
		return null;
	}
}

[Serializable]
public class GlobalSpellsOwner { //Utilse pour stocker dans un sous-element les groupesspells et previendre l'owner.

	public GameObject spell;
	public int spell_owner_ID;
	public GlobalSpellGroup spell_group_parent;

	public GlobalSpellsOwner (GameObject sp, int own_ID, GlobalSpellGroup spell_group) {
		spell = sp;
		spell_owner_ID = own_ID;
		spell_group_parent = spell_group;
	}
}

[Serializable]
public class ListeGlobalSpellsOwner {

	public List<GlobalSpellsOwner> liste_spellsowners= new List<GlobalSpellsOwner>();

	/// <summary>
	/// Matches on both the spell object's name and the owner ID, so the same spell can be listed
	/// once for each owner.
	/// </summary>
	public GlobalSpellsOwner get_spell_owner (string nom_spell, int own_ID) {

		foreach (GlobalSpellsOwner spell_own in liste_spellsowners) {
			if (spell_own.spell.name.Equals (nom_spell) && spell_own.spell_owner_ID == own_ID) {
				return spell_own;
			}
		}
		return null;
	}

	public void ajouter_groupspell_owner (GameObject spell, int own_ID, GlobalSpellGroup spell_group) {
		GlobalSpellsOwner so = new GlobalSpellsOwner (spell, own_ID, spell_group);
		liste_spellsowners.Add (so);
	}

	/// <summary>
	/// Removes only the first matching entry and does nothing when none matches.
	/// </summary>
	public void supprimer_spell_owner (string nom_spell, int own_ID) {
		GlobalSpellsOwner so = get_spell_owner (nom_spell, own_ID);
		if (so != null) {
			liste_spellsowners.Remove (so);
		}
	}
}
