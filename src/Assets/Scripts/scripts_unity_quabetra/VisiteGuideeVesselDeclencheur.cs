/*
 * When this object is clicked or something enters its trigger, the script finds a vessel by name
 * and runs a coroutine. The coroutine can seat the player aboard and then drive the vessel's
 * VisiteGuidee component. Start takes the vessel name from the object that
 * Tools_modele.FindInParentsWithTag returns for the "Vessel" tag. Seating first releases any other
 * vehicle's seat through the global interface controller. In the same step the waypoint list is
 * passed to the tour, followed by a one-second wait. A later activation pauses or resumes a
 * running tour, or starts a new one if the player is piloting.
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

public class VisiteGuideeVesselDeclencheur : MonoBehaviour
{
    [Header("Nom vessel Unity (doit etre unique !)")]
    public string nom_vessel_unity;
    [Header("Options :")]
    public bool placement_onboard;
    public bool lancer_visite_guidee;
    /// <summary>
    /// Set by each handler through GameObject.Find and read by the coroutine that the handler then
    /// starts.
    /// </summary>
    private GameObject vessel;
    [Header("Initialisation visite :")]
    public GameObject[] Liste_waypoints;
    [Header("Declenchement trigger :")]
    public bool declencher_on_clic = true;
    public bool declencher_on_trigger = true;

    void Start()
    {
        // This local shadows the field; only the name is stored here.
        GameObject vessel = Tools_modele.FindInParentsWithTag(gameObject, "Vessel");
        if (vessel!= null)
        {
            nom_vessel_unity = vessel.name;
        }
    }

    void OnMouseUp()
    {
        if (declencher_on_clic)
        {
            vessel = GameObject.Find(nom_vessel_unity);
            // Neither handler checks for null before starting the coroutine; the coroutine's first
            // test ends it when no vessel was found.
            StartCoroutine(welcome_on_board());
            
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (declencher_on_trigger)
        {
            vessel = GameObject.Find(nom_vessel_unity);
            StartCoroutine(welcome_on_board());
        }
    }

    IEnumerator welcome_on_board()
    {
        if (vessel != null)
        {
            // Read once and may be null; both the waypoint setup and the tour branch test it.
            VisiteGuidee visite = vessel.GetComponent<VisiteGuidee>();
            if (placement_onboard)
            {
                if (VehiculeSeatController.vehicule_linked_to_player != vessel)
                {
                    if (VehiculeSeatController.vehicule_linked_to_player != null)
                    {
                        GameObject gCtrl = GameObject.FindWithTag("GlobalInterfaceController");
                        GlobalInterfaceController gCtrl_script = gCtrl.GetComponent<GlobalInterfaceController>();
                        gCtrl_script.current_interface_controller.Clic_bt_seatOff();
                    }
                    VesselControllerScript vessel_script = vessel.GetComponent<VesselControllerScript>();
                    vessel_script.demander_attribution_siege_auto(true);
                    // Waypoints are handed over only in the call that seats the player; if the
                    // player is already aboard this vessel, the tour keeps whatever list it had.
                    if (Liste_waypoints.Length > 0 && visite != null)
                    {
                        visite.Initialiser_visite(vessel, Liste_waypoints);
                    }
                    yield return new WaitForSeconds(1.0f);
                }
            }
            if (lancer_visite_guidee && visite != null)
            {
                

                // Activating again while a tour runs toggles it between interrupted and resumed
                // instead of restarting it.
                if (visite.visite_lancee)
                {
                    visite.interrompre_reprendre_visite();
                }
                else
                {
                    // A new tour starts only when is_player_pilot, called with a null argument,
                    // returns true; otherwise nothing happens.
                    bool pilot = vessel.GetComponent<VesselControllerScript>().is_player_pilot(null);
                    if (pilot)
                    {
                        visite.lancer_visite_guidee_vehicule_conduit();
                    }
                }
            }
        }
    }
}
