/*
 * When this object is clicked or something enters its trigger, the script finds a vehicle by name
 * and runs a coroutine. The coroutine can seat the player aboard that vehicle, then start a
 * waypoint route on it. Start fills in the vehicle name from the object that
 * Tools_modele.FindInParentsWithTag returns for the "Vessel" tag. If the player is linked to a
 * different vehicle, they leave that seat through the global interface controller before an
 * automatic seat is requested. The route starts one second after that request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

public class VisiteGuideeVehiculeDeclencheur : MonoBehaviour
{
    [Header("Nom vehicule Unity (doit etre unique !)")]
    public string nom_vehicule_unity;
    [Header("Options :")]
    public bool placement_onboard;
    public bool lancer_visite_guidee;
    /// <summary>
    /// Each handler sets this from nom_vehicule_unity just before it starts the coroutine, which
    /// then reads it.
    /// </summary>
    private GameObject vehicule;
    [Header("Initialisation visite :")]
    public GameObject[] Liste_waypoints;
    [Header("Declenchement trigger :")]
    public bool declencher_on_clic = true;
    public bool declencher_on_trigger = true;

    void Start()
    {
        // This local shadows the field, so Start keeps only the name; the field is filled later,
        // at click or trigger time.
        GameObject vehicule = Tools_modele.FindInParentsWithTag(gameObject, "Vessel");
        if (vehicule!= null)
        {
            nom_vehicule_unity = vehicule.name;
        }
    }

    void OnMouseUp()
    {
        if (declencher_on_clic)
        {
            // GameObject.Find matches by name and returns only active objects, so the name must
            // point to a single active vehicle.
            vehicule = GameObject.Find(nom_vehicule_unity);
            if (vehicule != null)
            {
                StartCoroutine(welcome_on_board());

            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (declencher_on_trigger)
        {
            vehicule = GameObject.Find(nom_vehicule_unity);
            // Unlike the click path, this one has no null check; a missing vehicle is caught by
            // the coroutine's first test.
            StartCoroutine(welcome_on_board());
        }
    }

    IEnumerator welcome_on_board()
    {
        if (vehicule != null)
        {
            if (placement_onboard)
            {
                // Seating is skipped when the player is already linked to this vehicle, so a
                // repeat activation does not reseat them.
                if (VehiculeSeatController.vehicule_linked_to_player != vehicule)
                {
                    if (VehiculeSeatController.vehicule_linked_to_player != null)
                    {
                        GameObject gCtrl = GameObject.FindWithTag("GlobalInterfaceController");
                        GlobalInterfaceController gCtrl_script = gCtrl.GetComponent<GlobalInterfaceController>();
                        gCtrl_script.current_interface_controller.Clic_bt_seatOff();
                    }
                    VesselControllerScript vehicule_script = vehicule.GetComponent<VesselControllerScript>();
                    vehicule_script.demander_attribution_siege_auto(true);
                    yield return new WaitForSeconds(1.0f);
                }
            }
            if (lancer_visite_guidee)
            {
                WaypointsQuabetra script_visit = vehicule.GetComponent<WaypointsQuabetra>();
                if (script_visit != null)
                {
                    // The route starts only when none is running and at least one waypoint is set;
                    // Initialiser_visite must come before lancer_parcours.
                    if (!script_visit.visite_lancee && Liste_waypoints.Length > 0)
                    {
                        script_visit.Initialiser_visite(vehicule, Liste_waypoints);
                        script_visit.lancer_parcours();
                    }
                }
            }
        }
    }
}
