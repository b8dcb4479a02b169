/*
 * Defines a spell that spawns a prefab on a player, plus a serializable list of such spells
 * searchable by name. The prefab's name is the spell code for HasCode and getCode. It is also the
 * key desactiver_spell uses to fetch the spawned copy from SpellController.liste_spells_owners.
 * activer_spell instantiates the prefab at the player, records its owner, and parents it to the
 * player object; desactiver_spell removes the registry entry and destroys that copy.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Spell_perso_avatar : GlobalSpell
{
    [Header("Prefab spell perso :")]
    public GameObject spell_prefab;

    public override bool HasCode(string code)
    {
        // A missing prefab matches no code.
        if (spell_prefab != null)
            if (spell_prefab.name.Equals(code))
                return true;

        return false;
    }

    public override string getCode(Player_properties player_prop)
    {
        return spell_prefab.name;
    }

    public override bool is_spell_fugace()
    {
        // Checks the prefab asset itself, not a spawned copy, so the answer depends only on how
        // the prefab is set up.
        SpellPersoFugace spell_perso_fugace = spell_prefab.GetComponent<SpellPersoFugace>();
        if (spell_perso_fugace != null)
        {
            if (spell_perso_fugace.enabled == true)
            {
                return true;
            }
        }
        return false;
    }

    public override IEnumerator activer_spell(Player_properties player_prop, Spell_properties spell_prop)
    {
        Vector3 position_spell = player_prop.player_GO.transform.position;
        Quaternion rotation_spell = player_prop.player_GO.transform.rotation;
        Position_spell position_spell_obj = new Position_spell(position_spell, rotation_spell);
        GameObject spell = SpellController.instancier_spell(spell_prefab, position_spell_obj.position, position_spell_obj.rotation);
        if (spell.GetComponentInChildren<AudioSource>() != null)
        {
            bool audioOn = true;
            // With no spell properties the sound stays on; otherwise audioOn decides. Only the
            // first AudioSource found in the spawned hierarchy is switched.
            if (spell_prop != null)
            {
                audioOn = spell_prop.audioOn;
            }
            spell.GetComponentInChildren<AudioSource>().enabled = audioOn;
        }

        SpellController.liste_spells_owners.ajouter_spellowner(new SpellOwner(nom, spell, this, player_prop.player_ID));
        MA_SpellOwner myScript1 = spell.GetComponent<MA_SpellOwner>();
        // Owner ID and name are copied onto the spawned object so it carries its owner's identity.
        myScript1.ownerCode = player_prop.player_ID;
        myScript1.ownerName = player_prop.player_name;

        // Parenting comes after spawning at the player's position and rotation, so the spell
        // starts where the player stands and then moves with it.
        spell.transform.parent = player_prop.player_GO.transform;
        yield return null;
    }

    public override void desactiver_spell(Player_properties player_prop, Spell_properties spell_prop)
    {
        GameObject prefab = spell_prefab;
        GameObject spell = SpellController.liste_spells_owners.GetSpell(prefab.name, player_prop.player_ID);
        if (spell != null)
        {
            SpellController.liste_spells_owners.retirerSpell(spell);
            SpellController.detruire_spell(spell);
        }
    }
}

[System.Serializable]
public class Liste_Spell_perso_avatar
{
    public Spell_perso_avatar[] liste_spells_perso;

    public Spell_perso_avatar get_Spell_perso(string nom)
    {
        foreach (Spell_perso_avatar spell in liste_spells_perso)
        {
            if (spell.nom.Equals(nom))
            {
                return spell;
            }
        }
        return null;
    }

    public string[] get_liste_noms_spells()
    {
        string[] liste_noms = new string[liste_spells_perso.Length];
        // Starts at -1 because it is incremented before each write, so the first name lands at
        // index 0 and the array is filled exactly.
        int index = -1;
        foreach (Spell_perso_avatar spell in liste_spells_perso)
        {
            index++;
            liste_noms[index] = spell.nom;
        }
        return liste_noms;
    }
}
