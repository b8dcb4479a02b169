/*
 * Lets the view detach from the player and fly freely: this object becomes the camera's target,
 * and its CharacterController and transform are passed to the player's MoveController through
 * prendre_controle_vehicule. Activer saves the camera target and offset, the drivingVessel and
 * gravityField flags, whether MoveController was enabled and whether the player pilots a vehicle.
 * Desactiver restores all of these, so the two calls must be paired with Activer first. Start must
 * run before either one because it looks up every reference they use. While the camera is
 * detached, Escape unticks the menu's detach toggle and calls the menu's detach handler.
 */
using UnityEngine;

public class CameraLibreController : MonoBehaviour
{
    GameObject localPlayer;
    WowCamera_003 camera_ctrlr;

    CharacterController controller_localPlayer;
    CharacterController controller_cameralibre;

    MoveController mav_localplayer;
    AvatarAnimController av_anim_ctrl;

    GameObject interf;
    InterfaceMenuController_PC interface_menu_ctrlr;
    CharacterController controller_vehicule;
    VehiculeAnimController vehiculeanimctrlr;
    Transform body_vehicule;

    Transform camera_target;
    Vector3 camera_offset;

    /// <summary>
    /// True only between Activer and Desactiver; Update checks for Escape only in that window.
    /// </summary>
    bool actif = false;
    bool driving_vehicule_parent = false;
    /// <summary>
    /// Computed once in Activer and reused by Desactiver, so the restore takes the same branch even
    /// if the vehicle link changes in between.
    /// </summary>
    bool player_pilote_vehicule_parent;
    bool move_controller_actif = false;
    /// <summary>
    /// Copies of the MoveController flags taken in Activer and written back in Desactiver.
    /// </summary>
    bool DrivingVessel,gravityField;

    public void Init()
    {
    }

    void Start()
    {
        // Use this for initialization
        localPlayer = GameObject.FindWithTag("Player");
        // Start expects objects tagged Player, MainCamera and GlobalInterfaceController and one
        // named GameInterface; if any is missing, a NullReferenceException is thrown here or on
        // later use.
        mav_localplayer = localPlayer.GetComponent<MoveController>();
        camera_ctrlr = GameObject.FindWithTag("MainCamera").GetComponent<WowCamera_003>();
        controller_localPlayer = localPlayer.GetComponent<CharacterController>();
        controller_cameralibre = GetComponent<CharacterController>();
        interf = GameObject.Find("GameInterface");
        GameObject g = GameObject.FindWithTag("GlobalInterfaceController");
        GlobalInterfaceController glob_contr = g.GetComponent<GlobalInterfaceController>();
        interface_menu_ctrlr = glob_contr.contr_PC;
        transform.gameObject.layer = 9;
    }

    void Update()
    {
        if (actif)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // The toggle is unticked before the handler runs so the menu checkbox matches the
                // reattached camera.
                interface_menu_ctrlr.Panel_MenuOptions_detachCamera_toogle.isOn = false;
                interface_menu_ctrlr.detach_camera_on_off();
            }
        }
    }

    public void Activer()
    {
        desactiver_interface();
        // Saved before being overwritten below so Desactiver can put them back.
        camera_target = camera_ctrlr.target;
        camera_offset = camera_ctrlr.targetOffset;
        DrivingVessel = mav_localplayer.drivingVessel;
        gravityField = mav_localplayer.gravityField;
        player_pilote_vehicule_parent = is_player_pilote_vehicule_parent();

        // Disables whichever CharacterController was moving the player: the piloted vehicle's own
        // controller, or else the player's.
        if (player_pilote_vehicule_parent)
        {
            GameObject vehicule = VehiculeSeatController.vehicule_linked_to_player;
            av_anim_ctrl = null;

            vehiculeanimctrlr = vehicule.GetComponent<VehiculeAnimController>();
            body_vehicule = vehicule.transform;
            controller_vehicule = vehicule.GetComponent<CharacterController>();
            if (controller_vehicule != null)
            {
                controller_vehicule.enabled = false;
            }
        }
        else
        {
            controller_localPlayer.enabled = false;
        }

        // MoveController is forced on for the free camera; its earlier state is kept so Desactiver
        // can restore it.
        move_controller_actif = localPlayer.GetComponent<MoveController>().enabled;
        if (!move_controller_actif)
        {
            localPlayer.GetComponent<MoveController>().enabled = true;
        }

        camera_ctrlr.target = transform;
        camera_ctrlr.targetOffset = new Vector3(0.0f, 0.0f, 0.0f);

        // The free camera starts at the player's position and rotation.
        transform.rotation = localPlayer.transform.rotation;
        transform.position = localPlayer.transform.position;
        controller_cameralibre.enabled = true;
        mav_localplayer.prendre_controle_vehicule(controller_cameralibre, null, transform, false);
        StaticSwitches.DrivingVessel = true;
        mav_localplayer.drivingVessel = true;
        mav_localplayer.gravityField = false;

        actif = true;
    }

    public void Desactiver()
    {
        activer_interface();

        transform.rotation = localPlayer.transform.rotation;
        camera_ctrlr.target = camera_target;
        camera_ctrlr.targetOffset = camera_offset;
        controller_cameralibre.enabled = false;
        localPlayer.GetComponent<MoveController>().enabled = move_controller_actif;
        if (player_pilote_vehicule_parent)
        {
            if (controller_vehicule != null)
            {
                controller_vehicule.enabled = true;
            }
            // Control is handed back to the vehicle only when both its controller and its
            // transform were found in Activer.
            if (controller_vehicule != null && body_vehicule != null)
            {
                mav_localplayer.prendre_controle_vehicule(controller_vehicule, vehiculeanimctrlr, body_vehicule, true);
            }
        }
        else
        {
            controller_localPlayer.enabled = true;
            if (av_anim_ctrl != null)
            {
                av_anim_ctrl.enabled = true;
            }
            // On-foot case: MoveController reinitialises its components after the camera object
            // held control.
            mav_localplayer.InitComponents();
        }
        StaticSwitches.DrivingVessel = DrivingVessel;
        mav_localplayer.drivingVessel = DrivingVessel;
        mav_localplayer.gravityField = gravityField;

        actif = false;
    }

    /// <summary>
    /// Returns false when no vehicle is linked. If the vehicle has a VesselControllerScript,
    /// returns true only when vehicule_enfant_du_player is false and is_player_pilot(null) returns
    /// true. Otherwise, if it has a VehiculeControllerScript, returns true when
    /// vehicule_enfant_du_player is false. A linked vehicle with neither script returns true.
    /// </summary>
    bool is_player_pilote_vehicule_parent()
    {
        bool pilote = false;
        GameObject vehicule_linked_to_player = VehiculeSeatController.vehicule_linked_to_player;
        if (vehicule_linked_to_player != null)
        {
            VesselControllerScript vesselcontroller = vehicule_linked_to_player.GetComponent<VesselControllerScript>();
            if (vesselcontroller != null)
            {
                if (!vesselcontroller.vehicule_enfant_du_player)
                {
                    if (vesselcontroller.is_player_pilot(null))
                    {
                        pilote = true;
                    }
                }
            }
            else
            {
                VehiculeControllerScript terrestrecontroller = vehicule_linked_to_player.GetComponent<VehiculeControllerScript>();
                if (terrestrecontroller != null)
                {
                    if (!terrestrecontroller.vehicule_enfant_du_player)
                    {
                        pilote = true;
                    }
                }
                else
                {
                    pilote = true;
                }
            }
        }
        return pilote;
    }

    /// <summary>
    /// Called by Desactiver to show the game interface again after Activer hid it.
    /// </summary>
    void activer_interface()
    {
        interf.SetActive(true);
        Profil_avatar.display = true;
    }

    void desactiver_interface()
    {
        interf.SetActive(false);
        Profil_avatar.display = false;
    }
}
