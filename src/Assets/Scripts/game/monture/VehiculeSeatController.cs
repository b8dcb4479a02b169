/*
 * Seats the local player in a vehicle, hands movement, camera, network transform sending and speed
 * settings over to it, and undoes all of that on leaving. It has two layouts: if the vehicle is a
 * child of the player, the vehicle is reparented under the player and the player's own controller
 * drives it. Otherwise the player is parented to the seat, and the vehicle's CharacterController
 * and NetworkTransformSender take over. The static vehicule_linked_to_player marks the one vehicle
 * currently linked, which blocks sitting anywhere else. In multiplayer, seat changes go to the
 * SmartFox server as "onSt" requests, and "OnSt" responses from the vehicle's owner are applied to
 * remote player objects. Start must have run before any seating, since it gathers the components
 * the seat methods use.
 */
using System;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class VehiculeSeatController : MonoBehaviour {
    public GameObject vehicule; // "Prefab" du véhicule ou se trouve ce siège
    /// <summary>
    /// Set in Start from the vehicle's VesselControllerScript or VehiculeControllerScript; it picks
    /// which of the two parenting and control layouts every seat and release method follows.
    /// </summary>
    protected bool vehicule_enfant_du_player = false; // le véhicule est un enfant du player ("prefab")

    // déplacement du "player" lors de l'utilisation du siège
    public Vector3 controllerCenterOn;
    /// <summary>
    /// In the child layout this is added to the player's world position; in the other layout it
    /// becomes the player's local position under the pilot seat.
    /// </summary>
    public Vector3 offset_seat_player = new Vector3(0, 0, 0);
    /// <summary>
    /// Holds the player's CharacterController center from before seating, so controler_vehicule_off
    /// can restore it; only written in the child layout.
    /// </summary>
    protected Vector3 controllerCenterOff;
    public Vector3 offset_rotation_seat_player = Vector3.zero; // rotation du siège

    // camera
    private Vector3 Offset_camera;
    /// <summary>
    /// Camera target offset from before seating, restored on release in the non-child layout.
    /// </summary>
    private Vector3 Offset_camera_origin;

    public bool seatBusy = false; // je suis occupé
    /// <summary>
    /// Owner code from MA_SpellOwner, or the local sfs id for large vessels; seating goes ahead
    /// only when it equals the local sfs id.
    /// </summary>
    protected int vehicule_ID = 0; // je possède le véhicule
    protected string nom_type_vehicule;
    protected bool est_un_grand_vessel = false;
    /// <summary>
    /// Shared by every seat instance; while non-null, OnSeat_vehiculeperso refuses to seat the
    /// player anywhere, so only one vehicle is linked at a time.
    /// </summary>
    public static GameObject vehicule_linked_to_player = null; // en cas de grand vessel

    //Siège - ces variables sont utilisées pour gérer les animations qui sont attachées à la position du player quand il est assis
    public enum Type_seat { 
		Chaise = 1, 
		Califourchon = 2, 
		Lotus = 3
	};
    public Type_seat type_seat = Type_seat.Chaise; // choix dans l'inspector pour le type d'animation à appliquer plus tard
	/// <summary>
	/// Copied from type_seat in Start with the same numbers as the enum, e.g. Lotus gives 3, and
	/// passed to sit_avatar.
	/// </summary>
	protected int no_type_seat; // lors du siège, il faut synchro avec l'animation qui se trouve dans AvatarAnimController
    public bool seat_only_on_idle = true; // seat_only_on_idle si on est assis uniquement quand le véhicule est idle

    /// <summary>
    /// sfs id of whoever sits here; set to -1 when a remote player leaves.
    /// </summary>
    protected int id_seater = 0;
    /// <summary>
    /// The vehicle's object name, read in Start; incoming OnSt responses must carry this code to be
    /// handled, and SpSt requests send it.
    /// </summary>
    protected string spell_code_vehicule;

    //Composants
    protected GameObject localPlayer;
    protected GameObject networkcntroller;
    protected CharacterController controller_localPlayer;
    protected CharacterController controller_vehicule;
    protected NetworkTransformSender ntwkTrSender_localPlayer;
    protected NetworkTransformSender ntwkTrSender_vehicule;
    protected MoveController mav_localplayer;
    protected WowCamera_003 camera_ctrlr;
    protected AvatarAnimController avatar_anim_controller;
    protected SpellController spell_ctrlr;

    protected SmartFox smartFox;

    /// <summary>
    /// Subscribes only when the connection is already initialized; otherwise smartFox stays null,
    /// and Update and OnDestroy skip it.
    /// </summary>
    public void Awake() {
        if (SFS2X_Connection.IsInitialized) {
            smartFox = SFS2X_Connection.Connection;
            SubscribeEvents();
        }
    }

    private void SubscribeEvents() {
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    private void UnSubscribeEvents() {
        smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    // Use this for initialization
    public virtual void Start () {
        localPlayer = GameObject.Find("LocalPlayer");
        networkcntroller = GameObject.FindWithTag("ntwkCtrl");

        mav_localplayer = localPlayer.GetComponent<MoveController>();
        controller_localPlayer = localPlayer.GetComponent<CharacterController>();
        controller_vehicule = vehicule.GetComponent<CharacterController>();
		ntwkTrSender_localPlayer = localPlayer.GetComponent<NetworkTransformSender>();
		ntwkTrSender_vehicule = vehicule.GetComponent<NetworkTransformSender>();

        spell_ctrlr = networkcntroller.GetComponent<SpellController>();
        camera_ctrlr = GameObject.FindWithTag("MainCamera").GetComponent<WowCamera_003>();

        vehicule_enfant_du_player = is_vehicule_enfant_du_player();
        spell_code_vehicule = vehicule.name;

        switch (type_seat) {
            case Type_seat.Chaise:
                no_type_seat = 1;
                break;
            case Type_seat.Califourchon:
                no_type_seat = 2;
                break;
            case Type_seat.Lotus:
                no_type_seat = 3;
                break;
        }
    }

    /// <summary>
    /// Dispatches queued SmartFox events from the frame loop, which is how OnExtensionResponse gets
    /// called here.
    /// </summary>
    void  Update () {
        if(smartFox != null) {
            smartFox.ProcessEvents();
        }
    }

    /// <summary>
    /// VesselControllerScript is checked first, then VehiculeControllerScript; a vehicle with
    /// neither is treated as not a child of the player.
    /// </summary>
    bool is_vehicule_enfant_du_player () {
        VesselControllerScript vess_script = vehicule.GetComponent<VesselControllerScript>();
        if (vess_script != null) {
            return vess_script.is_vehicule_enfant_du_player();
        } else {
			VehiculeControllerScript vehic_script = vehicule.GetComponent<VehiculeControllerScript>();
            if (vehic_script != null) {
                return vehic_script.vehicule_enfant_du_player;
            } else {
                return false;
            }
        }
    }

    /// <summary>
    /// Returns the integer seat type widened to float.
    /// </summary>
    public float get_no_type_seat() {
        return no_type_seat;
    }
    public bool is_seatBusy() {
        return seatBusy;
    }

    public void set_seatBusy (bool busy) {
        seatBusy = busy;
    }

    public int get_id_seater() {
        return id_seater;
    }

    /// <summary>
    /// A click on this object's collider calls the virtual OnSeat, which is empty in this class.
    /// </summary>
    void OnMouseUp() {
        OnSeat();
    }

    public virtual void OnSeat() {
    }

    /// <summary>
    /// Refuses if a vehicle is already linked or the idle check fails. A large vessel counts as
    /// owned by the local player; any other vehicle needs an MA_SpellOwner whose ownerCode matches
    /// the local sfs id, and the seat must be free. Example: ownerCode 12 and local id 12 seats the
    /// player; local id 7 does nothing. With send_DB, monoplayer mode removes the saved mount
    /// position, and multiplayer sends onSt with onOf 1.
    /// </summary>
    protected void OnSeat_vehiculeperso(bool send_DB) {

        if (vehicule_linked_to_player == null && check_conditions_particulieres_seatOnVehicule()) {
            MA_SpellOwner ownersc = vehicule.GetComponent<MA_SpellOwner>();
            
            if (ownersc != null || est_un_grand_vessel) {
                if (est_un_grand_vessel) {
                    vehicule_ID = StaticSwitches.sfs_id;
                } else {
                    vehicule_ID = ownersc.ownerCode;
                }

                if (vehicule_ID == StaticSwitches.sfs_id && !seatBusy) {
					// The player is snapped to the tagged pilot seat and turned like the vehicle
					// root before any reparenting, so both layouts start from the seat pose.
					GameObject seatPos = Tools_modele.FindInChildrenwithTag(vehicule, "pilotSeat");
					localPlayer.transform.position = seatPos.transform.position;
					localPlayer.transform.rotation = transform.root.rotation;
					seatBusy = true;
                    id_seater = StaticSwitches.sfs_id;

                    avatar_anim_controller = localPlayer.GetComponentInChildren<AvatarAnimController>();
                    avatar_anim_controller.sit_avatar(no_type_seat); // le choix est dans l'inspector (voir Type_seat)
                    
                    //Sortant
                    if (vehicule_enfant_du_player) {
                        localPlayer.transform.position += offset_seat_player; // decalage pour être correctement assis
                        vehicule.transform.parent = localPlayer.transform; //on deplace le véhicule pour être dans le parent
                    } else {
                        localPlayer.transform.parent = seatPos.transform;
                        localPlayer.transform.localPosition = offset_seat_player;
                    }
					
					controler_vehicule_on();
                    
                    
                    //on prévient l'interface
                    GameObject GIC_go = GameObject.FindWithTag("GlobalInterfaceController");
                    GlobalInterfaceController GIC = GIC_go.GetComponent<GlobalInterfaceController>();
                    GIC.current_interface_controller.SeatOn_vehicule(this);

                    //on synchro pour eclairage IsInvisible
                    NetworkController ntwkCTRL = networkcntroller.GetComponent<NetworkController>();
                    if (ntwkCTRL)
                        ntwkCTRL.ForceSendTransform();

                    // Keeps the vehicle through scene loads while seated; MakeThePlayerFree puts
                    // it back on the destroy list.
                    DontDestroyOnLoadManager.remove_from_list__objects_to_destroy(vehicule);

                    if (send_DB) {
                        if (StaticSwitches.mode_monoplayer) {
                            spell_ctrlr.retirer_pos_spellMonture_local(vehicule); //effacer le spell de la monture dans la bd, pour le remettre plus tard quand on le liberera
                        } else {
                            //envoyer state du vehicule : seated
                            SendNetworkSeatOnPilotSeat(true);
                        }
                    }
				}
			}
        }
    }

	/// <summary>
	/// Records the static link and enables driver animation and audio. In the child layout it swaps
	/// the player's controller center to controllerCenterOn and saves the old one. Otherwise it
	/// disables the player's controller and sender, enables the vehicle's, gives the vehicle to
	/// MoveController, and points the camera at the vehicle. It ends by activating the speed
	/// profile.
	/// </summary>
	public void controler_vehicule_on() {
		vehicule_linked_to_player = vehicule;
		StaticSwitches.LinkedToVehicule = true;

		VehiculeAnimController anim_ctrl = vehicule.GetComponent<VehiculeAnimController>();
        if (anim_ctrl != null) {
            anim_ctrl.setdriver_vehicule(true);
        }

        if (vehicule.GetComponent<AudioSource>() != null) {
            vehicule.GetComponent<AudioSource>().enabled = true;
		}

		VehiculeAudioController audio_ctrl = vehicule.GetComponent<VehiculeAudioController>();
        if (audio_ctrl != null) {
            audio_ctrl.setdriver_vehicule(true);
        }


        //suivant si le véhicule est un enfant du player ou pas
        if (vehicule_enfant_du_player) { //Sortant
            StaticSwitches.DrivingVessel = true;

            //-------- nouveau systeme
            mav_localplayer.drivingVessel = true;
            mav_localplayer.gravityField = false;
            controllerCenterOff = controller_localPlayer.center;
            controller_localPlayer.center = controllerCenterOn;

        } else { //Entrant
            controller_vehicule.center = controllerCenterOn;
            controller_localPlayer.enabled = false;
            controller_vehicule.enabled = true;
            ntwkTrSender_localPlayer.enabled = false;
            ntwkTrSender_vehicule.enabled = true;
            ntwkTrSender_vehicule.StartSending();

            mav_localplayer.prendre_controle_vehicule(controller_vehicule, anim_ctrl, vehicule.transform, true);
            
            //on remplace la camera
            camera_ctrlr.target = vehicule.transform;
            Offset_camera_origin = camera_ctrlr.targetOffset;
            // Offset from the vehicle to this seat, so the camera aims at the seat. Example: seat
            // at (0,2,1) and vehicle at (0,0,0) gives (0,2,1).
            Offset_camera = transform.position - controller_vehicule.transform.position;
            camera_ctrlr.targetOffset = Offset_camera;
        }


        // The speed profile key is nom_type_vehicule by default. A large vessel with particular
        // speed parameters uses its object name instead, and those parameters are registered under
        // that name before activation.
        string type_vitesse = nom_type_vehicule;

        if(est_un_grand_vessel) {
            VesselControllerScript vess = vehicule.GetComponent<VesselControllerScript>();
            if (vess != null && vess.Parametres_vitesse_particuliers) {
                type_vitesse = vehicule.name;
                vess.Parametres_vitesse.set_nom_vehicule(type_vitesse);
                networkcntroller.GetComponent<Vitesse>().ajouter_parametre_particulier_vehicule(vess.Parametres_vitesse);
            }
        }
        networkcntroller.GetComponent<Vitesse>().activate_vitesse_vehicule(type_vitesse);
    }

    /// <summary>
    /// Mirrors controler_vehicule_on and relies on the center and camera offset saved there, so it
    /// must follow a seating on the same instance.
    /// </summary>
    public void controler_vehicule_off() {
		vehicule_linked_to_player = null;
		StaticSwitches.LinkedToVehicule = false;

        //suivant si le véhicule est un enfant du player ou pas
        if (vehicule_enfant_du_player) { //Entrant
			StaticSwitches.DrivingVessel = false;
			controller_localPlayer.center = controllerCenterOff;
            
            //-------- nouveau systeme
            mav_localplayer.drivingVessel = false;
            mav_localplayer.gravityField = true;

        } else { //Sortant
            controller_vehicule.enabled = false;
            controller_localPlayer.enabled = true;
            ntwkTrSender_vehicule.enabled = false;
            ntwkTrSender_localPlayer.enabled = true;
            ntwkTrSender_localPlayer.SendMessage("StartSending");

            // Re-initialises MoveController after controler_vehicule_on handed it the vehicle's
            // controller.
            mav_localplayer.InitComponents();
            
            //on remplace la camera
            camera_ctrlr.target = localPlayer.transform;
            camera_ctrlr.targetOffset = Offset_camera_origin;
        }

        //on prévient les animations
        VehiculeAnimController anim_ctrl = vehicule.GetComponent<VehiculeAnimController>();
        if (anim_ctrl != null) {
            anim_ctrl.setdriver_vehicule(false);
        }
		
        if (vehicule.GetComponent<AudioSource>() != null) {
            vehicule.GetComponent<AudioSource>().enabled = false;
        }

		VehiculeAudioController audio_ctrl = vehicule.GetComponent<VehiculeAudioController>();
        if (audio_ctrl != null) {
            audio_ctrl.setdriver_vehicule(false);
        }
		
		
        // A large vessel's particular speed parameters are removed before switching back to the
        // avatar speed.
        if (est_un_grand_vessel) {
            VesselControllerScript vess = vehicule.GetComponent<VesselControllerScript>();
            if (vess != null && vess.Parametres_vitesse_particuliers) {
                networkcntroller.GetComponent<Vitesse>().supprimer_parametre_particulier_vehicule(vess.Parametres_vitesse);
            }
        }

        networkcntroller.GetComponent<Vitesse>().activate_vitesse_avatar();
    }

    public virtual void OffSeat() {
        Seat_off(true);
    }

    /// <summary>
    /// Acts only while the seat is busy. In monoplayer mode it saves the vehicle pose so the mount
    /// reappears there after a reload. In multiplayer, MakeThePlayerFree has already sent onSt with
    /// onOf 2, and SpSt follows it.
    /// </summary>
    public virtual void Seat_off(bool send_DB) {
        if (seatBusy) {
            MakeThePlayerFree ();

            if (send_DB) {
                if (StaticSwitches.mode_monoplayer) {
                    Position_spell pos_spell = new Position_spell(vehicule.transform.position, vehicule.transform.rotation);
                    spell_ctrlr.enregistrer_pos_spellMonture_local(vehicule, pos_spell); // sauver le spell de la monture dans la bd, pour le remettre a sa position quand on recharge l'appli
                } else {
                    //envoyer state du vehicule : last position
                    SendNetworkLastVehiculeState();
                }
            }			
		}
    }

    /// <summary>
    /// Sends the vehicle's current movement animation number (empty if it has no AnimController),
    /// its position, and its rotation quaternion as t, u, v, w.
    /// </summary>
    public void SendNetworkLastVehiculeState() {
        string anim = string.Empty;

        AnimController ac = vehicule.GetComponent<AnimController>();
        if (ac) {
            anim = string.Empty + ac.get_no_current_anim_mvnt();
        }

        float x, y, z, q1, q2, q3, q4;

        x = vehicule.transform.position.x;
        y = vehicule.transform.position.y;
        z = vehicule.transform.position.z;
        q1 = vehicule.transform.rotation.x;
        q2 = vehicule.transform.rotation.y;
        q3 = vehicule.transform.rotation.z;
        q4 = vehicule.transform.rotation.w;

        int link = 2; // envoi PAS le OnSt

        ISFSObject dataMob = new SFSObject();
        dataMob.PutUtfString("cmd", "SpSt");
        dataMob.PutUtfString("anim", anim);
        dataMob.PutUtfString("spellCode", spell_code_vehicule);

        dataMob.PutFloat("x", x);
        dataMob.PutFloat("y", y);
        dataMob.PutFloat("z", z);
        dataMob.PutFloat("t", q1);
        dataMob.PutFloat("u", q2);
        dataMob.PutFloat("v", q3);
        dataMob.PutFloat("w", q4);

        dataMob.PutInt("link", link);

        smartFox.Send(new ExtensionRequest("SpSt", dataMob));
    }

    /// <summary>
    /// Unparents according to the layout before restoring controls, then clears seatBusy and plays
    /// walk/idle. It needs avatar_anim_controller, which is only set by OnSeat_vehiculeperso.
    /// </summary>
    public void MakeThePlayerFree() {
		if (vehicule_enfant_du_player) { // Entrant
            vehicule.transform.parent = null;
        } else { //Sortant
            localPlayer.transform.parent = null;
        }		
		
		controler_vehicule_off ();
		seatBusy = false;
		
		avatar_anim_controller.walk_idle_avatar();

        DontDestroyOnLoadManager.add_to_list__objects_to_destroy(vehicule);

        if(!StaticSwitches.mode_monoplayer)
            SendNetworkSeatOnPilotSeat(false);
    }

    /// <summary>
    /// onOf is 1 for seated and 2 for freed; ManageRemotePlayersOnSeat treats 1 as sitting and any
    /// other value as leaving.
    /// </summary>
    private void SendNetworkSeatOnPilotSeat(bool assis) {

        int onoff = 0;
        if (assis)      onoff = 1;
        else            onoff = 2;

        string spellcode = vehicule.name;

        ISFSObject dataMob = new SFSObject();
        dataMob.PutUtfString("cmd", "onSt");
        dataMob.PutInt("onOf", onoff);
        dataMob.PutUtfString("spellCode", spellcode);

        smartFox.Send(new ExtensionRequest("onSt", dataMob));
    }

    /// <summary>
    /// Finds the remote object by the name "remote_" plus the id (42 gives "remote_42") and does
    /// nothing if it is absent. It places that player on this seat object itself, not on the tagged
    /// pilot seat. In the non-child layout the player's transform receiver is turned off and the
    /// vehicle's is turned on, so the vehicle's network updates carry both.
    /// </summary>
    public void ManageRemotePlayersOnSeat(int remotePlayerId, int state) {
        string remotePlayerName = "remote_" + remotePlayerId;
        GameObject remotePlayer_go = GameObject.Find(remotePlayerName);
        if (remotePlayer_go != null) {

            // gameObject is never null here, so the check below always passes.
            GameObject seatPos = gameObject;

            if (state == 1) { //on sit

                if (seatPos != null) {
                    remotePlayer_go.transform.position = seatPos.transform.position;
                    remotePlayer_go.transform.rotation = transform.root.rotation;
                    seatBusy = true;
                    id_seater = remotePlayerId;

                    //Sortant
                    if (vehicule_enfant_du_player) {
                        remotePlayer_go.transform.position += offset_seat_player; // decalage pour être correctement assis
                        vehicule.transform.parent = remotePlayer_go.transform;
                        DontDestroyOnLoadManager.remove_from_list__objects_to_destroy(remotePlayer_go);
                        DontDestroyOnLoadManager.DontDestroyOnLoad(remotePlayer_go);
                    } else { //Entrant
                        remotePlayer_go.transform.parent = seatPos.transform;
                        remotePlayer_go.transform.localPosition = offset_seat_player;

                        NetworkTransformReceiver ntwkTrRecever_remotePlayer = remotePlayer_go.GetComponent<NetworkTransformReceiver>();
                        ntwkTrRecever_remotePlayer.enabled = false;

                        NetworkTransformReceiver ntwkTrRecever_vehicule = vehicule.GetComponent<NetworkTransformReceiver>();
                        ntwkTrRecever_vehicule.enabled = true;
                        ntwkTrRecever_vehicule.StartReceiving();

                        //mettre le vehicule en lisse (pour beaucoup de monde sur ce siège)
                        AudioSource audio_vehicule = vehicule.GetComponent<AudioSource>();
                        if (audio_vehicule != null) {
                            // Unity priorities run from 0 (most important) to 256, so 60 ranks the
                            // vehicle sound above the default of 128.
                            audio_vehicule.priority = 60;
                        }
                    }

                    //set the anim
                    AvatarAnimController av_anim_ctrl = remotePlayer_go.GetComponentInChildren<AvatarAnimController>();
                    av_anim_ctrl.sit_avatar(no_type_seat); // le choix est dans l'inspector (voir Type_seat)


                }
            } else { //on free

                // Freeing sets id_seater to -1 and reverses the layout-specific parenting and
                // receiver switches made when sitting.
                seatBusy = false;
                id_seater = -1;

                if (vehicule_enfant_du_player) { //Entrant
                    vehicule.transform.parent = null;
                    DontDestroyOnLoadManager.add_to_list__objects_to_destroy(remotePlayer_go);
                } else { //Sortant
                    remotePlayer_go.transform.parent = null;
                    NetworkTransformReceiver ntwkTrRecever_vehicule = vehicule.GetComponent<NetworkTransformReceiver>();
                    ntwkTrRecever_vehicule.enabled = false;

                    NetworkTransformReceiver ntwkTrRecever_remotePlayer = remotePlayer_go.GetComponent<NetworkTransformReceiver>();
                    ntwkTrRecever_remotePlayer.enabled = true;
                    ntwkTrRecever_remotePlayer.StartReceiving();
                }

                //set the anim
                AvatarAnimController av_anim_ctrl = remotePlayer_go.GetComponentInChildren<AvatarAnimController>();
                av_anim_ctrl.walk_idle_avatar();
                
            }
			
			// Runs for both sit and free, so the remote player's corrected position is sent after
			// the change.
			GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<NetworkController>().ForceRemotePlayerToSendTransform(remotePlayerId);
		}
    }

    //condition particulieres pour s'asseoir dans le véhicule
    private bool check_conditions_particulieres_seatOnVehicule() {
        if(seat_only_on_idle) {
            Animator anim = vehicule.GetComponent<Animator>();
            if (anim && anim.GetCurrentAnimatorClipInfo(0).Length >0) {
                string name = anim.GetCurrentAnimatorClipInfo(0)[0].clip.name.ToLower();
                //si le véhicule n'est pas en anim idle, alors on peut pas s'asseoir
                if (!name.Contains("idle")) {
                    return false;
                }
            }
        }
        
        return true;
    }

    /// <summary>
    /// Handles only "OnSt". It ignores messages about the local player, about another vehicle's
    /// code, or from anyone but this vehicle's MA_SpellOwner owner.
    /// </summary>
    private void OnExtensionResponse(BaseEvent evt) {
        string cmd = (string)evt.Params["cmd"];
        ISFSObject dt = (SFSObject)evt.Params["params"];

        switch (cmd) {
            case "OnSt":
                int remotePlayerId = dt.GetInt("sid");
                string spellCode = dt.GetUtfString("spellCode");
                int state = dt.GetInt("onOf");

                // information from us excepted
                if (remotePlayerId != StaticSwitches.sfs_id && vehicule != null && spellCode.Equals(spell_code_vehicule)) {
                    MA_SpellOwner ownersc = vehicule.GetComponent<MA_SpellOwner>();
                    if (ownersc != null && ownersc.ownerCode == remotePlayerId) {
                        ManageRemotePlayersOnSeat(remotePlayerId, state);
                    }
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Removes the listener so the server no longer calls back into a destroyed seat.
    /// </summary>
    void OnDestroy() {
        if (smartFox != null)
            UnSubscribeEvents();
    }

}
