/*
 * Spawns a mount or vehicle prefab next to a player, registers it in
 * SpellController.liste_spells_owners, and later finds and destroys it. A companion list looks
 * mounts up by prefab name and builds the names for the mounts menu. get_prefab_levelcode_et_genre
 * picks the prefab from the level code and gender, and activation, deactivation, getCode and
 * is_spell_fugace all rely on it. A vessel prefab (one with VesselControllerScript) is registered
 * under nom + "_" + player ID, and any other prefab under its own name. activer_spell and
 * desactiver_spell must build the same key, or the spawned object cannot be found again.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Spell_monture : GlobalSpell
{
    //*******************************************************
    // Description classe Spell_Monture :
    // Spell qui active un vaisseau ou monture (velo, hoverboard ...) qui se déplace dans l´environnment avec le joueur
    //*******************************************************


    [Header("Spell specifique player")]
    public bool spell_unitor;
    /// <summary>
    /// When any of these three flags is set, get_noms_liste_spells_montures lists the spell only if
    /// it matches. spell_unitor matches level code "111111", spell_centralisateur matches level
    /// code "Centralisateur", and spell_specifique_player matches an avatar name in
    /// liste_noms_players.
    /// </summary>
    public bool spell_centralisateur;
    public bool spell_specifique_player;
    public string[] liste_noms_players;


    [Header("Spawn au point d arrivee vaisseau :")]
    public bool is_a_vessel = false;

    [Header("Prefabs spell (ne pas renseigner le prefab femme / unitor si c est le meme pour tous)")]
    public GameObject spell_prefab;
    /// <summary>
    /// Optional variants; when one is null, get_prefab_levelcode_et_genre falls back to
    /// spell_prefab.
    /// </summary>
    public GameObject spell_prefab_femme;
    public GameObject spell_prefab_unitor;

    [Header("Offset position lors de l´apparition ")]
    public Vector3 spell_Offset;

    [Header("Delai avant l´apparition (s) ")]
    public float delai_temps_apparition;

    [Header("Particules apparition (ne pas renseigner si pas de particules) ")]
    public GameObject particules;

    [Header("Parametres vitesse vehicule (F1)")]
    public Parametre_vitesse_vehicule parametres_vitesse_vehicule;

    [Header("Inclure dans le menu mounts")]
    public bool inclure_dans_menu_mount = true;

    /// <summary>
    /// Priority order: the unitor prefab when the level code is "111111", then the femme prefab
    /// when the genre is "F", then spell_prefab. A null variant is skipped. Example: level
    /// "111111", genre "F", unitor prefab null and femme prefab set gives the femme prefab. Returns
    /// null if every prefab is null.
    /// </summary>
    public GameObject get_prefab_levelcode_et_genre(string level_code, string genre)
    {
        if (level_code.Equals("111111"))
        {
            if (spell_prefab_unitor != null)
                return spell_prefab_unitor;
        }
        if (genre.Equals("F"))
        {
            if (spell_prefab_femme != null)
                return spell_prefab_femme;
        }
        if (spell_prefab != null)
            return spell_prefab;
        return null;
    }

    /// <summary>
    /// Matches any of the three prefab names, so the code returned by getCode for any player
    /// variant leads back to this spell.
    /// </summary>
    public override bool HasCode(string code)
    {
        if (spell_prefab != null)
            if (spell_prefab.name.Equals(code))
                return true;
        if (spell_prefab_femme != null)
            if (spell_prefab_femme.name.Equals(code))
                return true;
        if (spell_prefab_unitor != null)
            if (spell_prefab_unitor.name.Equals(code))
                return true;

        return false;
    }

    public override string getCode(Player_properties player_prop)
    {
        GameObject spell_recherche = get_prefab_levelcode_et_genre(player_prop.level_code, player_prop.genre);
        return spell_recherche.name;
    }

    public override IEnumerator activer_spell(Player_properties player_prop, Spell_properties spell_prop)
    {
        GameObject spell_recherche = get_prefab_levelcode_et_genre(player_prop.level_code, player_prop.genre);
        if (spell_recherche != null)
        {
            GameObject spell_existant = SpellController.liste_spells_owners.GetSpell(spell_recherche.GetComponent<VesselControllerScript>() != null ? nom + "_" + player_prop.player_ID : spell_recherche.name, player_prop.player_ID);
            // Nothing happens if this player already owns this mount under that key.
            if (spell_existant == null)
            {
                bool particule_on = true;
                bool position_spell_renseignee = false;
                bool audioOn = true;
                // With no spell_prop, particles and audio stay on and the position is computed
                // from the player.
                if (spell_prop != null)
                {
                    if (spell_prop.pos_spell != null)
                    {
                        position_spell_renseignee = true;
                    }
                    particule_on = spell_prop.particulesOn;
                    audioOn = spell_prop.audioOn;
                }

                Position_spell position_spell_obj;
                if (position_spell_renseignee)
                {
                    position_spell_obj = spell_prop.pos_spell;
                }
                else
                {
                    // Example: player at (0,0,0) facing +z with offset (2,1,5) gives a spawn point
                    // of (0,1,2); the rotation is copied from the player.
                    Vector3 position_spell = player_prop.player_GO.transform.position + player_prop.player_GO.transform.forward * spell_Offset.x + Vector3.up * spell_Offset.y;
                    Quaternion rotation_spell = player_prop.player_GO.transform.rotation;
                    position_spell_obj = new Position_spell(position_spell, rotation_spell);
                }

                if (this.particules != null)
                {
                    if (particule_on)
                    {
                        SpellController.instancier_spell(this.particules, position_spell_obj.position, position_spell_obj.rotation);
                        // Only this branch waits, so without particles the mount appears at once.
                        yield return new WaitForSeconds(delai_temps_apparition);
                    }
                }

                GameObject prefab = get_prefab_levelcode_et_genre(player_prop.level_code, player_prop.genre);
                GameObject spell = SpellController.instancier_spell(prefab, position_spell_obj.position, position_spell_obj.rotation);
                if (spell.GetComponent<AudioSource>() != null)
                {
                    spell.GetComponent<AudioSource>().enabled = audioOn;
                }
                VesselControllerScript vessel_ctrl = spell.GetComponent<VesselControllerScript>();
                if (vessel_ctrl != null)
                {
                    // The rename makes later GetSpell lookups with nom + "_" + player ID find this
                    // instance.
                    spell.name = nom + "_" + player_prop.player_ID;
                    SpellController.liste_spells_owners.ajouter_spellowner(new SpellOwner(nom, spell, this, player_prop.player_ID));
                    VesselControllerScript vesselcontroller = spell.GetComponent<VesselControllerScript>();
                    // Called only after registration, in this order: vessel position first, then
                    // existing passengers.
                    vesselcontroller.GivingOrRetrievingVesselPosition();
                    vesselcontroller.CheckExistingVesselPassengers();
                }
                else
                {
                    spell.name = prefab.name;
                    SpellController.liste_spells_owners.ajouter_spellowner(new SpellOwner(nom, spell, this, player_prop.player_ID));
                }

                // Every spawned prefab is expected to carry MA_SpellOwner; it records which player
                // owns the mount.
                MA_SpellOwner myScript1 = spell.GetComponent<MA_SpellOwner>();
                myScript1.ownerCode = player_prop.player_ID;
                myScript1.ownerName = player_prop.player_name;

                // Spells of other players go to the first branch; the local player's spell
                // (matching StaticSwitches.sfs_id) goes to the else branch.
                if (player_prop.player_ID != StaticSwitches.sfs_id)
                {

                    if (spell_prop != null)
                    {
                        // For a remote player with linked == 1, the mount is snapped onto the
                        // player. A mount without a vessel controller then seats that player with
                        // state 1; desactiver_spell later sends 0.
                        if (spell_prop.linked == 1)
                        {
                            spell.transform.position = player_prop.player_GO.transform.position;
                            spell.transform.rotation = player_prop.player_GO.transform.rotation;
                            VesselControllerScript vessel_control = spell.GetComponent<VesselControllerScript>();
                            if (vessel_control == null)
                            {
                                VehiculeSeatController seat_controller = spell.GetComponentInChildren<VehiculeSeatController>();
                                if (seat_controller != null)
                                {
                                    seat_controller.ManageRemotePlayersOnSeat(player_prop.player_ID, 1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Starts the animations flagged to play at startup. Only the local player's
                    // instance does this.
                    AnimsVehicule anims_vehicule = spell.GetComponent<AnimsVehicule>();
                    if (anims_vehicule != null)
                    {
                        int animIndex = 0;
                        foreach (AnimationVehicule anim in anims_vehicule.liste_animations)
                        {
                            // animIndex is incremented before the check, so the indices start at
                            // 1: the first list entry is animation 1.
                            animIndex++;
                            if (anim.activer_au_demarrage)
                            {
                                VehiculeAnimController controller_vehicule = spell.GetComponent<VehiculeAnimController>();
                                // Short-lived animations go through Jouer_Animation. The others go
                                // through Lancer_Animation, which also receives the animation
                                // name.
                                if (anim.est_fugace)
                                {
                                    controller_vehicule.Jouer_Animation("Anim", animIndex, false, string.Empty);
                                }
                                else
                                {
                                    controller_vehicule.Lancer_Animation(true, "Anim", animIndex, true, anim.nom_animation);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public override void desactiver_spell(Player_properties player_prop, Spell_properties spell_prop)
    {
        // The key is rebuilt the same way as in activer_spell, based on whether the chosen prefab
        // has a VesselControllerScript.
        GameObject spell_recherche = get_prefab_levelcode_et_genre(player_prop.level_code, player_prop.genre);
        string nom_spell = string.Empty;
        VesselControllerScript vessel_ctrl = spell_recherche.GetComponent<VesselControllerScript>();
        if (vessel_ctrl != null)
            nom_spell = nom + "_" + player_prop.player_ID;
        else
            nom_spell = spell_recherche.name;


        GameObject spell = SpellController.liste_spells_owners.GetSpell(nom_spell, player_prop.player_ID);
        if (spell != null)
        {
            if (this.particules != null)
            {
                // Particles appear at the mount's current position, with no delay before removal.
                SpellController.instancier_spell(this.particules, spell.transform.position, spell.transform.rotation);
            }

            // Unity's GetComponentInChildren also checks the object itself, so a controller on the
            // root is found.
            VesselControllerScript vessel_child_ctrl = spell.GetComponentInChildren<VesselControllerScript>();
            if (vessel_child_ctrl != null)
            {
                // If the local player is seated on this vessel, the seat is released through the
                // interface first. Then every seat occupant is detached.
                if (VehiculeSeatController.vehicule_linked_to_player == spell)
                {
                    GameObject global_interface_controller_g = GameObject.FindWithTag("GlobalInterfaceController");
                    GlobalInterfaceController global_interface_controller_p = global_interface_controller_g.GetComponent<GlobalInterfaceController>();
                    global_interface_controller_p.current_interface_controller.Clic_bt_seatOff();

                }
                vessel_child_ctrl.detacher_joueurs_sieges_vesseldestroyed(true, false);
            }
            else
            {
                // For a non-vessel mount linked to the player, the local player leaves the seat
                // through the interface button. A remote player is unseated with state 0, which
                // mirrors the 1 used at activation.
                if (VehiculeSeatController.vehicule_linked_to_player == spell)
                {
                    VehiculePersoSeatController siege_vehicule_perso = spell.GetComponentInChildren<VehiculePersoSeatController>();

                    if (player_prop.player_ID == StaticSwitches.sfs_id)
                    {
                        GameObject global_interface_controller_g = GameObject.FindWithTag("GlobalInterfaceController");
                        GlobalInterfaceController global_interface_controller_p = global_interface_controller_g.GetComponent<GlobalInterfaceController>();
                        global_interface_controller_p.current_interface_controller.Clic_bt_seatOff();

                    }
                    else
                    {
                        siege_vehicule_perso.ManageRemotePlayersOnSeat(player_prop.player_ID, 0);
                    }
                }

            }
            // The entry is removed from the owner registry before the object is destroyed, so
            // lookups stop returning it.
            SpellController.liste_spells_owners.retirerSpell(spell);
            SpellController.detruire_spell(spell);
        }
    }

    public override bool is_spell_fugace()
    {
        // Uses the local avatar's level code and gender, not a given player's. It returns true
        // only if the chosen prefab has an enabled SpellPersoFugace component.
        GameObject spell_recherche = get_prefab_levelcode_et_genre(StaticSwitches.levelCode, StaticSwitches.avatarGenre);
        SpellPersoFugace spell_fugace = spell_recherche.GetComponent<SpellPersoFugace>();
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
public class Liste_Spells_montures
{
    public Spell_monture[] liste_spells_montures;

    /// <summary>
    /// Searches in array order and returns the first spell with any prefab name equal to code, or
    /// null if none matches.
    /// </summary>
    public Spell_monture get_Spell_monture(string code)
    {
        foreach (Spell_monture spell in liste_spells_montures)
        {
            if (spell.spell_prefab != null)
            {
                if (spell.spell_prefab.name.Equals(code))
                {
                    return spell;
                }
            }
            if (spell.spell_prefab_femme != null)
            {
                if (spell.spell_prefab_femme.name.Equals(code))
                {
                    return spell;
                }
            }
            if (spell.spell_prefab_unitor != null)
            {
                if (spell.spell_prefab_unitor.name.Equals(code))
                {
                    return spell;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// A mount with inclure_dans_menu_mount set to false is never listed. Mounts with no
    /// restriction flag are always listed. With actives false, restricted mounts are listed too;
    /// with actives true, they are listed only when they match the current level or avatar.
    /// </summary>
    public List<string> get_noms_liste_spells_montures(bool actives)
    {
        List<string> liste_noms = new List<string>();
        foreach (Spell_monture spell in liste_spells_montures)
        {
            if (spell.inclure_dans_menu_mount)
            {
                if (spell.spell_unitor || spell.spell_centralisateur || spell.spell_specifique_player)
                {
                    if (actives)
                    {
                        // The else-if chain plus the break adds each spell at most once. Example:
                        // level "111111" with spell_unitor false and spell_specifique_player true,
                        // listing "A": avatar "A" gets the spell.
                        if (StaticSwitches.levelCode.Equals("111111") && spell.spell_unitor)
                        {
                            liste_noms.Add(spell.nom);
                        }
                        else if (StaticSwitches.levelCode.Equals("Centralisateur") && spell.spell_centralisateur)
                        {
                            liste_noms.Add(spell.nom);
                        }
                        else if (spell.spell_specifique_player)
                        {
                            foreach (string player_name in spell.liste_noms_players)
                            {
                                if (player_name.Equals(StaticSwitches.avatarName))
                                {
                                    liste_noms.Add(spell.nom);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        liste_noms.Add(spell.nom);
                    }

                }
                else
                    liste_noms.Add(spell.nom);
            }

        }
        return liste_noms;
    }



}
