/*
 * Seat controller for a personal vehicle. On Start it runs the base setup, looks up the vehicle's
 * type name, then either stores its position and rotation locally or sends its last state over the
 * network. Sitting goes through OnSeat_vehiculeperso(true).
 */
using UnityEngine;

public class VehiculePersoSeatController : VehiculeSeatController {

    public override void Start() {
        base.Start();
        nom_type_vehicule = SpellController.liste_spells_owners.get_nom_spellModele_monture(vehicule);
        
        if(StaticSwitches.mode_monoplayer) {
            Position_spell myPosM = new Position_spell(vehicule.transform.position,vehicule.transform.rotation);
            spell_ctrlr.enregistrer_pos_spellMonture_local(vehicule,myPosM);
        }else{
            SendNetworkLastVehiculeState(); //les autres joueurs sont déjà chargés
        }
    }

    public override void OnSeat() {
        OnSeat_vehiculeperso(true);
    }

    public override void OffSeat() {
        base.OffSeat();
    }
}
