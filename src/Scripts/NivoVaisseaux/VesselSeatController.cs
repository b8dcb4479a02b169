/*
 * Manages one seat of a flying vessel, seating and unseating either the local player or a remote
 * player as pilot or as passenger. In single-player mode OnSeat claims the seat at once through
 * attribuer_siege; in multiplayer it only sends an "AdSt" request, while OnSeat_passager_remote
 * and OffSeat_remote apply a seat change for a given player id. Seat state lives in the inherited
 * seatBusy and id_seater fields and in the global StaticSwitches flags LinkedToVehicule and
 * LinkedToVessel. Every seat number is taken from the seat object's name with its first five
 * characters removed.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class VesselSeatController : VehiculeSeatController {
    /// <summary>
    /// Chooses the pilot path (vehicle driving, id_pilote, remote seat handling) over the passenger
    /// path in attribuer_siege, OffSeat, OffSeat_remote and OnSeat_passager_remote, and makes
    /// demander_attribution_siege check driving rights first.
    /// </summary>
    [Header("Est le siege pilote (conduite du vehicule)")]
    // Pilotage :
    public bool isPilotSeat = false;

    /// <summary>
    /// Read only by check_droits_conduite; the all-players flag also covers the Centralisateur
    /// level.
    /// </summary>
    [Header("Autoriser la conduite a : ")]
    public bool autoriser_conduite_tous = false;
    public bool autoriser_conduite_centralisateurs = false;

    /// <summary>
    /// Cached in Start and used by OffSeat and UpdateVesselPosition.
    /// </summary>
    VesselControllerScript vsctrlscpt;

    /// <summary>
    /// Set from transform.name in Start; Remove(0, 5) then yields the seat number, e.g. "Seat_3"
    /// gives "3", and a name shorter than five characters makes Remove throw.
    /// </summary>
    private string seatName = string.Empty;

    public override void Start()
    {
        base.Start();

        // Defaults to true, so a vehicle with no VesselControllerScript is handled as a great
        // vessel.
        est_un_grand_vessel = true;

        // Verifier si le vehicule est un Alcor ou un Petit vessel, et donc NON GreatVessel
        if (vehicule.GetComponent<VesselControllerScript>() != null)
        {
            est_un_grand_vessel = vehicule.GetComponent<VesselControllerScript>().is_great_flyship;
        }

        if (est_un_grand_vessel)
        {
            // Type vehicule :
            nom_type_vehicule = "GreatShuttle";
        }
        else
        {
            nom_type_vehicule = "Vessel";
        }

        seatName = transform.name;

        vsctrlscpt = vehicule.GetComponent<VesselControllerScript>();
    }

    public override void OnSeat()
    {
        // In single-player the seat is taken only if the player is not already linked to some
        // vehicle.
        if (StaticSwitches.mode_monoplayer)
        {
            if (!StaticSwitches.LinkedToVehicule)
            {
                // Si c'est le pilote, il ya deja le check de OnSeat_vehiculeperso (dans le cast de vehiculecontrollerscript.
                attribuer_siege();
            }
        }
        else
        { 
            // In multiplayer nothing is seated here; only a request goes out.
            demander_attribution_siege();
        }
    }

    /// <summary>
    /// Sends no request when the local player already sits in a vehicle or this seat is busy; for a
    /// pilot seat it also needs check_droits_conduite to pass.
    /// </summary>
    private void demander_attribution_siege()
    {
        bool siege_pilote_dispo = true;
        if (!StaticSwitches.LinkedToVehicule && !seatBusy)
        {
            if (isPilotSeat)
            {
                siege_pilote_dispo = check_droits_conduite();
            }

            if (siege_pilote_dispo)
            {
                SendChoosenSeat(seatName);
            }
        }
    }

    /// <summary>
    /// Checks in order: vehicle owner (MA_SpellOwner.ownerCode equal to the local sfs_id), then
    /// level "111111", then level "Centralisateur" with either permission flag, then any other
    /// level with autoriser_conduite_tous. E.g. a non-owner at level "Centralisateur" with only
    /// autoriser_conduite_tous set gets true; the same player with only the centralisateur flag but
    /// another level gets false.
    /// </summary>
    public bool check_droits_conduite()
    {
        MA_SpellOwner msor = vehicule.GetComponent<MA_SpellOwner>();

        if ((msor != null) && (StaticSwitches.sfs_id == msor.ownerCode))
        {
            return true;
        }

        if (StaticSwitches.levelCode.Equals("111111"))
        {
            return true;
        }

        if (StaticSwitches.levelCode.Equals("Centralisateur"))
        {
            if (autoriser_conduite_centralisateurs || autoriser_conduite_tous)
            {
                return true;
            }
        }
        else
        {
            if (autoriser_conduite_tous)
            {
                return true;
            }
        }


        return false;
    }


    /// <summary>
    /// Seats a passenger: for the local player it sets the link flags, stops movement, collision
    /// and position sending, and notifies the interface; for a remote player it stops that avatar's
    /// incoming network transform. Both keep the object across scene loads, then attach the avatar
    /// to the seat.
    /// </summary>
    public void OnSeat_siege_passager(int id_player)
    {
        GameObject worldAvatar;

        if (id_player == StaticSwitches.sfs_id)
        {
            VehiculeSeatController.vehicule_linked_to_player = vehicule;
            StaticSwitches.LinkedToVessel = true;
            StaticSwitches.LinkedToVehicule = true;

            localPlayer.tag = "passenger";

            // Mise à l'arret du : MoveController et du NetworkController
            localPlayer.GetComponent<MoveController>().enabled = false;
            localPlayer.GetComponent<NetworkTransformSender>().enabled = false;

            worldAvatar = localPlayer;

            localPlayer.GetComponent<MoveController>().enabled = false;
            localPlayer.GetComponent<CharacterController>().enabled = false;

            GameObject igc = GameObject.FindWithTag("GlobalInterfaceController");
            GlobalInterfaceController gcs = igc.GetComponent<GlobalInterfaceController>();
            gcs.current_interface_controller.SeatOn_vehicule(this);

            // On retire le vehicule de la list des objects a detruire :
            DontDestroyOnLoadManager.remove_from_list__objects_to_destroy(vehicule);
        }
        else
        {
            string current_remote = "remote_" + id_player;
            // Remote avatars are found by name, e.g. id 42 gives "remote_42"; when none exists
            // worldAvatar is null and the seat stays free.
            worldAvatar = GameObject.Find(current_remote);

            if (worldAvatar != null)
            {
                worldAvatar.GetComponent<NetworkTransformReceiver>().enabled = false;
            }


            // On retire le remote de la list des objects a detruire :
            DontDestroyOnLoadManager.remove_from_list__objects_to_destroy(worldAvatar);
        }

        if (worldAvatar != null)
        {
            worldAvatar.transform.position = transform.position;
            // Seat Euler angles plus offset_rotation_seat_player, component by component.
            worldAvatar.transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x + offset_rotation_seat_player.x, transform.rotation.eulerAngles.y + offset_rotation_seat_player.y, transform.rotation.eulerAngles.z + offset_rotation_seat_player.z));

            // An intermediate child of the seat carries the rotation offset so the avatar follows
            // the seat while keeping offset_seat_player as its local position;
            // OffSeat_siege_passager destroys this object.
            GameObject offsetRotation = new GameObject();
            offsetRotation.transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x + offset_rotation_seat_player.x, transform.rotation.eulerAngles.y + offset_rotation_seat_player.y, transform.rotation.eulerAngles.z + offset_rotation_seat_player.z));
            offsetRotation.transform.SetParent(transform);
            offsetRotation.transform.localPosition = new Vector3(0, 0, 0);

            worldAvatar.transform.parent = offsetRotation.transform;
            worldAvatar.transform.localPosition = offset_seat_player;

            AvatarAnimController AAC = worldAvatar.GetComponentInChildren<AvatarAnimController>();
            if (AAC)
            {
                AAC.sit_avatar(no_type_seat);
            }

            // The seat becomes busy only once an avatar was actually placed.
            id_seater = id_player;
            seatBusy = true;
        }
    }



    /// <summary>
    /// Reverses OnSeat_siege_passager: restores movement and network sending or receiving, puts the
    /// object back on the destroy list, drops the id from the vehicle's passenger list and frees
    /// the seat even when no avatar is found.
    /// </summary>
    public void OffSeat_siege_passager(int id_player)
    {
        GameObject worldAvatar;

        if (id_player == StaticSwitches.sfs_id)
        {
            VehiculeSeatController.vehicule_linked_to_player = null;

            StaticSwitches.LinkedToVessel = false;
            StaticSwitches.LinkedToVehicule = false;
            localPlayer.tag = "Player";

            // Mise en marche des MoveControllers :
            localPlayer.GetComponent<MoveController>().enabled = true;
            localPlayer.GetComponent<NetworkTransformSender>().enabled = true;
            localPlayer.GetComponent<NetworkTransformSender>().StartSending();

            worldAvatar = localPlayer;

            localPlayer.GetComponent<MoveController>().enabled = true;
            localPlayer.GetComponent<CharacterController>().enabled = true;

            // On remet le vehicule dans la list des objects a detruire :
            DontDestroyOnLoadManager.add_to_list__objects_to_destroy(vehicule);
        }
        else
        {
            string current_remote = "remote_" + id_player;
            worldAvatar = GameObject.Find(current_remote);

            if (worldAvatar != null)
            {
                worldAvatar.GetComponent<NetworkTransformReceiver>().enabled = true;
                worldAvatar.GetComponent<NetworkTransformReceiver>().StartReceiving();

                // On remet le remote dans la list des objects a detruire :
                DontDestroyOnLoadManager.add_to_list__objects_to_destroy(worldAvatar);
            }
        }

        // On retire cet id de la liste des passagers de ce vehicule :
        vehicule.GetComponent<VesselControllerScript>().supprimer_liste_passager(id_player);

        id_seater = -1;
        seatBusy = false;



        if (worldAvatar !=null)
        {
            // Only a parent that is a direct child of this seat is destroyed, i.e. the offset
            // object made when seating.
            Transform offsetRotation = worldAvatar.transform.parent;
            worldAvatar.transform.parent = null;
            if (offsetRotation != null && offsetRotation.parent == transform)
            {
                Destroy(offsetRotation.gameObject);
            }

            AvatarAnimController AAC = worldAvatar.GetComponentInChildren<AvatarAnimController>();
            if (AAC)
            {
                AAC.walk_idle_avatar();
            }
        }
    }



    /// <summary>
    /// Returns true when the seat is taken now or is already held by the local player, false when
    /// another player holds it.
    /// </summary>
    public bool attribuer_siege()
    {
        if (!seatBusy)
        {
            // The vehicle tag is changed before either branch, so a passenger seat also marks the
            // vehicle as in translation.
            vehicule.tag = "VesselInTranslation";
            if (StaticSwitches.mode_monoplayer)
            {
                // Retirer l'id du siege :
                string numero_siege_string = seatName.Remove(0, 5);
                int numero_siege = -1;
                if (int.TryParse(numero_siege_string, out numero_siege))
                {
                    VesselControllerScript vsctrlscpt = vehicule.GetComponent<VesselControllerScript>();
                    if (vsctrlscpt)
                    {
                        vsctrlscpt.set_seat_libre(numero_siege, false);
                    }
                }
            }

            // The pilot records itself as id_pilote and hands over to the inherited
            // OnSeat_vehiculeperso for driving.
            if (isPilotSeat)
            {
                id_seater = StaticSwitches.sfs_id;
                vehicule.GetComponent<VesselControllerScript>().id_pilote = id_seater;
                StaticSwitches.LinkedToVessel = true;

                OnSeat_vehiculeperso(false);
                return true;
            }
            else
            {
                OnSeat_siege_passager(StaticSwitches.sfs_id);
                return true;
            }
        }
        else
        {
            if (seatBusy && id_seater == StaticSwitches.sfs_id)
            {
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// Message fields: seat number string, vehicle name as ship id and Application.productName as
    /// base.
    /// </summary>
    private void SendChoosenSeat(string seatName)
    {
        string numero_siege_string = seatName.Remove(0, 5);

        ISFSObject dataSfs = new SFSObject();

        dataSfs.PutUtfString("cmd", "AdSt");
        dataSfs.PutUtfString("choosenSeat", numero_siege_string);
        dataSfs.PutUtfString("shipID", vehicule.name);
        dataSfs.PutUtfString("base", Application.productName);
        smartFox.Send(new ExtensionRequest("AdSt", dataSfs));
    }



    /// <summary>
    /// Unseats the local player: restores the tag, the destroy list and LinkedToVessel first, frees
    /// the single-player seat, then runs the pilot or passenger exit and in multiplayer sends
    /// "DlSt".
    /// </summary>
    public override void OffSeat()
    {
        vehicule.tag = "Vessel";
        // On remet le vehicule dans la list des objects a detruire :
        DontDestroyOnLoadManager.add_to_list__objects_to_destroy(vehicule);
        // On change les signaux de translation :
        StaticSwitches.LinkedToVessel = false;

        if (StaticSwitches.mode_monoplayer)
        {
            // Retirer l'id du siege :
            string numero_siege_string = seatName.Remove(0, 5);
            int numero_siege = -1;
            if (int.TryParse(numero_siege_string, out numero_siege))
            {
                if (vsctrlscpt)
                {
                    vsctrlscpt.set_seat_libre(numero_siege, true);
                }
            }
        }

        // Pilot exit also resumes an attached VisiteGuidee tour and, if the vessel asks for it,
        // saves its position.
        if (isPilotSeat)
        {
            Seat_off(false);
            if (!StaticSwitches.mode_monoplayer)
            {
                DB_Unseat();
            }

            VisiteGuidee vsg = vehicule.GetComponent<VisiteGuidee>();
            if (vsg != null)
            {
                vsg.interrompre_reprendre_visite(true);
            }

            if (vsctrlscpt.update_position_quand_seatoff)
            {
                UpdateVesselPosition();
            }
            
        }
        else
        {
            OffSeat_siege_passager(StaticSwitches.sfs_id);
            if (!StaticSwitches.mode_monoplayer)
            {
                DB_Unseat();
            }
        }
    }


    /// <summary>
    /// Unseats a remote player; the pilot case resets id_pilote to -1 and the vehicle tag.
    /// </summary>
    public void OffSeat_remote(int id_remote)
    {
        if (isPilotSeat)
        {
            // Second argument 0 here, against 1 in OnSeat_passager_remote for seating.
            ManageRemotePlayersOnSeat(id_remote, 0);
            vehicule.GetComponent<VesselControllerScript>().id_pilote = -1;
            vehicule.tag = "Vessel";
        }
        else
        {
            OffSeat_siege_passager(id_remote);
            vehicule.GetComponent<VesselControllerScript>().supprimer_liste_passager(id_remote);
        }
    }


    // Database
    private void DB_Unseat()
    {
        string numero_siege_string = seatName.Remove(0, 5);

        ISFSObject dataSfs = new SFSObject();

        dataSfs.PutUtfString("cmd", "DlSt");
        dataSfs.PutUtfString("choosenSeat", numero_siege_string);
        dataSfs.PutUtfString("shipID", vehicule.name);
        dataSfs.PutUtfString("base", Application.productName);
        smartFox.Send(new ExtensionRequest("DlSt", dataSfs));
    }

    /// <summary>
    /// Saves the vessel's pose: single-player great vessels go to VesselController's list keyed by
    /// vessel name and active scene, other single-player vessels go through spell_ctrlr, and
    /// multiplayer sends "VePo".
    /// </summary>
    public void UpdateVesselPosition()
    {
        float x = vehicule.transform.position.x;
        float y = vehicule.transform.position.y;
        float z = vehicule.transform.position.z;

        // These are the quaternion components, not Euler angles; they are sent as t, u, v and w.
        float tx = vehicule.transform.rotation.x;
        float ty = vehicule.transform.rotation.y;
        float tz = vehicule.transform.rotation.z;
        float tw = vehicule.transform.rotation.w;

        // En monoplayer 
        if (StaticSwitches.mode_monoplayer)
        {
            if (vsctrlscpt.is_great_flyship)
            {
                VesselController vsc = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();
                vsc.get_liste_positions_vessels_scenes().ajouter_ou_MAJPosVessel(vehicule.name, new Vector3(x, y, z), new Quaternion(tx, ty, tz, tw), UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            }
            else
            {
                Position_spell pos_spe = new Position_spell(vehicule.transform.position, vehicule.transform.rotation);
                spell_ctrlr.enregistrer_pos_spellMonture_local(vehicule, pos_spe);
            }
        }
        else
        { 
            ISFSObject dataSfs = new SFSObject();
            dataSfs.PutUtfString("cmd", "VePo");
            dataSfs.PutUtfString("shipID", vehicule.name);
            dataSfs.PutUtfString("base", Application.productName);
            dataSfs.PutFloat("x", x);
            dataSfs.PutFloat("y", y);
            dataSfs.PutFloat("z", z);

            dataSfs.PutFloat("t", tx);
            dataSfs.PutFloat("u", ty);
            dataSfs.PutFloat("v", tz);
            dataSfs.PutFloat("w", tw);

            smartFox.Send(new ExtensionRequest("VePo", dataSfs));
        }
    }


    /// <summary>
    /// Seats a remote player from a string id; int.Parse throws on a non-numeric id before any
    /// state changes.
    /// </summary>
    public void OnSeat_passager_remote(string remote_id)
    {
        id_seater = int.Parse(remote_id);
        if (isPilotSeat)
        {
            ManageRemotePlayersOnSeat(id_seater, 1);
            vehicule.GetComponent<VesselControllerScript>().id_pilote = id_seater;
            vehicule.tag = "VesselInTranslation";
        }
        else
        {
            // Passengers go through the same seating as the local player, then join the vehicle's
            // passenger list.
            OnSeat_siege_passager(id_seater);
            // On ajoute cet id a la liste des passagers de ce vehicule :
            vehicule.GetComponent<VesselControllerScript>().ajouter_liste_passager(id_seater);
        }
    }
}
