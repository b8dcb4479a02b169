/*
 * Lets the player board the vessel held in vehicule, either by clicking this object or by a
 * collider entering its trigger; each path has its own flag. Both paths call welcome_on_board. If
 * the player is already linked to a different vehicle, it first leaves that seat through the
 * active interface controller, then asks the new vessel to assign a seat automatically.
 */
using UnityEngine;

public class VesselSeatDeclencheur : MonoBehaviour {
    public GameObject vehicule;

    [Header("Declenchement trigger :")]
    public bool declencher_on_clic = true;
    public bool declencher_on_trigger = true;

    bool placement_onboard = true;


    void Start()
    {

    }

    private void OnMouseUp()
    {
        if (declencher_on_clic)
        {
            welcome_on_board();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (declencher_on_trigger)
        {
            welcome_on_board();
        }
    }

    public void welcome_on_board()
    {
        if ((vehicule != null) && placement_onboard)
        {
            // Boarding the vehicle the player already occupies does nothing.
            if (VehiculeSeatController.vehicule_linked_to_player != vehicule)
            {
                //Afficher le bouton pour tout quitter :
                if (VehiculeSeatController.vehicule_linked_to_player != null)
                {
                    GameObject igc = GameObject.FindWithTag("GlobalInterfaceController");
                    GlobalInterfaceController gics = igc.GetComponent<GlobalInterfaceController>();
                    // Leaving the current seat first keeps the player linked to one vehicle at a
                    // time.
                    gics.current_interface_controller.Clic_bt_seatOff();
                }

                VesselControllerScript vcs = vehicule.GetComponent<VesselControllerScript>();
                vcs.demander_attribution_siege_auto(false);
            }
        }
    }
}
