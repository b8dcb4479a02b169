/*
 * Defines a spell that turns a named child object of a player's avatar on or off, plus a
 * serializable list that finds these spells by code and filters their names by the current level
 * code. Activation and deactivation both go through setActive. It searches either the local
 * player's tagged objects or a remote player's named objects for the child, toggles every copy it
 * finds, and adds or removes an entry in SpellController.liste_spells_owners. is_spell_fugace
 * looks up the same child under the object tagged Player and reports whether it carries an enabled
 * SpellPersoFugace component.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Spell_avatar_a_activer : GlobalSpell
{
    //*******************************************************
    // Description classe Spell_activer_avatar :
    // Spell qui active un emplacement dans l´avatar du joueur; ex emplacement VR visiere, emplacement siege ...
    //*******************************************************


    [Header("Spell uniquement pour Unitor ou centralisateur")]
    public bool spell_unitor;
    /// <summary>
    /// When neither flag is set the spell is listed at every level; setting one limits it to the
    /// matching level code, as filtered in get_noms_liste_spells_avatar_a_activer.
    /// </summary>
    public bool spell_centralisateur;

    [Header("Code du spell")]
    public string code;

    [Header("Nom de l´emplacement a activer dans l avatar")]
    public string nom_GO_avatar;

    public override bool HasCode(string code)
    {
        if (this.code.Equals(code))
        {
            return true;
            
        }
        return false;
    }

    public override string getCode(Player_properties player_prop)
    {
        return code;
    }

    public override IEnumerator activer_spell(Player_properties player_prop, Spell_properties spell_prop)
    {
        setActive(player_prop, true);
        // Activation is complete within one frame: the object is toggled before the coroutine
        // yields once.
        yield return null;
    }

    public override void desactiver_spell(Player_properties player_prop, Spell_properties spell_prop)
    {
        setActive(player_prop, false);
    }

    private void setActive(Player_properties player_prop, bool activer)
    {
        GameObject parent = null;
        // The local player is recognised by comparing its ID with StaticSwitches.sfs_id. Its
        // avatar is found by tag, while a remote player's objects are found by names built from
        // its ID, for example ID 42 gives formalRemote_42 and remote_42.
        if (player_prop.player_ID == StaticSwitches.sfs_id)
        {
            GameObject localEther = GameObject.FindGameObjectWithTag("LocalEther");
            if (localEther != null)
            {
                parent = Tools_modele.FindInChildren(localEther, nom_GO_avatar);
                if (parent != null)
                {
                    parent.SetActive(activer);
                }
            }
            GameObject localAvatar = GameObject.FindGameObjectWithTag("localAvatar");
            if (localAvatar != null)
            {
                parent = Tools_modele.FindInChildren(localAvatar, nom_GO_avatar);
                if (parent != null)
                {
                    parent.SetActive(activer);
                }
            }
        }
        else
        {
            GameObject globalRemote = GameObject.Find("formalRemote_" + player_prop.player_ID);
            if (globalRemote != null)
            {
                parent = Tools_modele.FindInChildren(globalRemote, nom_GO_avatar);
                if (parent != null)
                {
                    parent.SetActive(activer);
                }
            }
            GameObject remote = GameObject.Find("remote_" + player_prop.player_ID);
            if (remote != null)
            {
                parent = Tools_modele.FindInChildren(remote, nom_GO_avatar);
                if (parent != null)
                {
                    parent.SetActive(activer);
                }
            }
        }
        // parent keeps the result of the last lookup that ran, so when both roots exist the owner
        // entry refers to the copy under localAvatar or remote_ID. Removal passes that same object
        // as its key.
        if(activer)
            SpellController.liste_spells_owners.ajouter_spellowner(new SpellOwner(nom, parent, this, player_prop.player_ID));
        else
            SpellController.liste_spells_owners.retirerSpell(parent);
    }

    public override bool is_spell_fugace()
    {
        GameObject player = GameObject.FindWithTag("Player");
        // The child is searched under the object tagged Player, not under the avatar roots that
        // setActive uses.
        GameObject parent = Tools_modele.FindInChildren(player, nom_GO_avatar);
        SpellPersoFugace spell_fugace = parent.GetComponent<SpellPersoFugace>();
        if (spell_fugace != null)
        {
            if (spell_fugace.enabled == true)
            {
                return true;
            }
        }
        return false;
    }
}

[System.Serializable]
public class Liste_Spell_avatar_a_activer
{
    public Spell_avatar_a_activer[] liste_spells_avatar_a_activer;

    public Spell_avatar_a_activer get_Spell_avatar_a_activer(string code)
    {
        // Returns the first spell whose code matches with a case-sensitive string.Equals, or null
        // when none matches.
        foreach (Spell_avatar_a_activer spell in liste_spells_avatar_a_activer)
        {
            if (spell.code.Equals(code))
            {
                return spell;
            }
        }
        return null;
    }

    public List<string> get_noms_liste_spells_avatar_a_activer()
    {
        List<string> liste_noms = new List<string>();
        foreach (Spell_avatar_a_activer spell in liste_spells_avatar_a_activer)
        {
            if (spell.spell_unitor || spell.spell_centralisateur)
            {
                // && binds tighter than ||, so a restricted spell is kept only at its own level:
                // spell_unitor when levelCode is 111111, spell_centralisateur when it is
                // Centralisateur. A spell with only spell_centralisateur set is therefore dropped
                // at level 111111.
                if (StaticSwitches.levelCode.Equals("111111") && spell.spell_unitor || StaticSwitches.levelCode.Equals("Centralisateur") && spell.spell_centralisateur)
                {
                    liste_noms.Add(spell.nom);
                }
            }
            else
                liste_noms.Add(spell.nom);
        }
        return liste_noms;
    }



}
