using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the vehicle dashboard panel: the camera and tractor-beam button, guided-tour buttons and
/// vehicle movement. Everything is rebuilt each time the panel is enabled.
/// </summary>
public class DashboardVesselController : MonoBehaviour
{
    //PANNEAU DASHBOARD RAYON TRACTEUR
    [Header("Rayon Tracteur :")]
    //image rayon tracteur
    public RawImage image_camera;
    //bt activer rayon
    public Button bt_activer_rayon_tracteur;
    //PANNEAU DASHBOARD VISITES GUIDEES VEHICULE
    [Header("Visites Guidees :")]
    public GameObject bt_template_visite;
    public const string nom_bt_activer_rayon_tracteur = "Tractor Beam";
    //variables
    //rappel de la vitesse de deplacement du vehicule si existant
    float vitesse_deplacement = 0f;
    CharacterController controler_move;
    //rappel de l'objet rayon tracteur
    GameObject rayon_trateur_GO;
    //controleur du vehicule
    VesselDashboardController vess_dash_ctrlr;
    //rappel du vaisseau lie au joueur
    GameObject vessel;
    VesselControllerScript vess_ctrlr_script;
    //asserv bouton rayon tracteur
    InterfaceMenuController controller_Interface_menu;
    //controleur visites guidees
    VisitesGuideesController visite_ctrlr;
    GameObject local_player;

    /// <summary>
    /// The tour button template is hidden here so it is never mistaken for a live tour button.
    /// init_visites_guidees only destroys active children, so the inactive template survives every
    /// rebuild.
    /// </summary>
    void Awake()
    {
        // Looked up by name, so an object named "LocalPlayer" must already exist when this panel
        // wakes. Movement and the beam both depend on it.
        local_player = GameObject.Find("LocalPlayer");
        //on rajoute le menu controller pour gerer le rayon tracteur comme n importe quel vaisseau
        GameObject goj_globalitctrlr = GameObject.FindWithTag("GlobalInterfaceController");
        // This reference is captured once. If current_interface_controller is swapped later, this
        // panel keeps the old one.
        controller_Interface_menu = goj_globalitctrlr.GetComponent<GlobalInterfaceController>().current_interface_controller;
        //on desactive le modele de bouton des visites guidees
        bt_template_visite.SetActive(false);
    }
    void Start()
    {

    }
    /// <summary>
    /// Enabling and disabling the panel is what turns the vessel camera on and off.
    /// </summary>
    void OnEnable()
    {
        InitPanneauDashboardVessel();

    }
    void OnDisable()
    {
        ExitPanneauDasboardVessel();
    }

    public void InitPanneauDashboardVessel()
    {
        //recuperation du controleur du dashboard du vaisseau en question
        vessel = VehiculeSeatController.vehicule_linked_to_player;
        // With no linked vehicle, or no VesselControllerScript on it, nothing is reinitialised.
        // The fields keep whatever the previous activation set.
        if (vessel != null)
        {
            //je recupere le script du vaisseau en questions
            vess_ctrlr_script = vessel.GetComponent<VesselControllerScript>();
            if (vess_ctrlr_script != null)
            {
                //on init le rayon tracteur
                init_rayon_tracteur();
                //on init les visites guidees
                init_visites_guidees();
            }

        }
    }
    public void init_rayon_tracteur()
    {
        //on recupere selon le type de vaisseau le character controller
        if (vess_ctrlr_script.vehicule_enfant_du_player)
        {
            // When the vehicle is parented to the player, moving the player's CharacterController
            // carries the vehicle with it. Otherwise the vehicle moves itself.
            controler_move = local_player.GetComponent<CharacterController>();
        }
        else
        {
            controler_move = vessel.GetComponent<CharacterController>();
        }
        //on recupere le controleur du dashboaord pour la camera/rayon tracteur
        vess_dash_ctrlr = vessel.GetComponent<VesselDashboardController>();
        if (vess_dash_ctrlr != null)
        {
            //on allume la camera
            vess_dash_ctrlr.activer_camera(true);
            //on recupture la vitesse
            vitesse_deplacement = vess_dash_ctrlr.vitesse_deplacement;
            //on recupere le rayon tracteur
            rayon_trateur_GO = vess_dash_ctrlr.rayon_trateur_GO;
            bt_activer_rayon_tracteur.GetComponent<ButtonDashboardController>().init(nom_bt_activer_rayon_tracteur, false);
            if (rayon_trateur_GO.activeSelf)
            {
                bt_activer_rayon_tracteur.GetComponent<ButtonDashboardController>().Update_Button_screen();
            }
        }

    }
    public void init_visites_guidees()
    {
        //on detruit tous les anciens visites guidees
        foreach (Transform child in bt_template_visite.transform.parent)
        {
            // Only active children sharing the template's tag are removed. Destroy is deferred to
            // the end of the frame, so walking the parent's children while destroying is allowed.
            if (child.gameObject.activeSelf && child.gameObject.tag.Equals(bt_template_visite.tag))
            {
                Destroy(child.gameObject);
            }
        }

        GameObject goj_visitectrlr = GameObject.FindGameObjectWithTag("VisiteGuidee_ctrlr");
        if (goj_visitectrlr != null)
        {
            visite_ctrlr = goj_visitectrlr.GetComponent<VisitesGuideesController>();
            if (visite_ctrlr != null)
            {
                //on reconstruit toutes les visites guidees
                foreach (VisiteGuideeVessel item in visite_ctrlr.visites_guidees)
                {
                    string nom_visitguidee = item.nom;
                    GameObject new_visit = Instantiate(bt_template_visite, bt_template_visite.transform.parent);
                    // includeInactive is needed because a clone of the inactive template starts
                    // inactive until the next line.
                    new_visit.GetComponentInChildren<Text>(true).text = nom_visitguidee;
                    new_visit.SetActive(true);
                }

            }
        }
    }
    /// <summary>
    /// The direction is taken in the local player's frame, not the vessel's. Each call moves
    /// exactly vitesse_deplacement units, with no scaling by frame time. For example, with a speed
    /// of 0.5, "right" moves 0.5 units along the player's right. controler_move and the speed are
    /// only set by init_rayon_tracteur, so before that a call either moves by zero or has no
    /// controller.
    /// </summary>
    public void vessel_move(string dir)
    {
        Vector3 dir_locale;
        switch (dir)
        {
            case ("up"):
                dir_locale = Vector3.forward;
                break;
            case ("down"):
                dir_locale = Vector3.back;
                break;
            case ("right"):
                dir_locale = Vector3.right;
                break;
            case ("left"):
                dir_locale = Vector3.left;
                break;
            case ("liftup"):
                dir_locale = Vector3.up;
                break;
            case ("liftdown"):
                dir_locale = Vector3.down;
                break;
            default:
                // Any unrecognised direction string moves forward.
                dir_locale = Vector3.forward;
                break;
        }
        //transforme le vector en cordonnees universelles a partir du systeme de cordonnees local
        Vector3 dir_GM = local_player.transform.TransformDirection(dir_locale);
        //application du mouvement sur le vaisseau
        controler_move.Move(dir_GM * vitesse_deplacement);
    }

    /// <summary>
    /// A great flyship toggles the removable group that owns the beam object. Any other vehicle
    /// plays the "Light Beam" animation. In both cases the network controller then resends the
    /// player transform.
    /// </summary>
    public void activer_rayon_tracteur()
    {
        //on appelle cette fonction car le bouton peut aussi bien activer le rayon tracteur du vehicule enfant ou du mecanisme
        if (vess_ctrlr_script.is_great_flyship)
        {
            //cas vehicule enfant on envoi true au removable group
            RemovableActivationObjects removable_activation = rayon_trateur_GO.transform.parent.GetComponent<RemovableActivationObjects>();
            if (rayon_trateur_GO.activeSelf)
            {
                removable_activation.force_activer_removable_group(false);
            }
            else
            {
                //l'envoi se fait via network controller qui gere le passage du network transform du gj au network du player
                local_player.GetComponent<NetworkTransformSender>().ForceSendTransform();
                removable_activation.force_activer_removable_group(true);
            }

        }
        else
        {
            //cas mecanisme classique
            controller_Interface_menu.activer_animation("Light Beam");
        }

        //on force l'envoi des cordonnees du player
        GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<NetworkController>().ForceSendTransform();
    }
    public void lancer_visite_guidee(string nom_visite)
    {
    }
    public void ExitPanneauDasboardVessel()
    {
        //on eteint la camera a la sortie du panel
        if (vess_dash_ctrlr != null)
        {
            // The camera is switched off only if a dashboard controller was found at init.
            vess_dash_ctrlr.activer_camera(false);
        }
    }
}
