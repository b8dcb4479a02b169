/*
 * Keeps one vessel's seats, passenger list and position in step, either locally in single-player
 * mode or through SmartFox extension requests in multiplayer. Awake registers the vessel with the
 * network controller and subscribes to extension responses. Start then builds the seat arrays from
 * children named chairNN and may send the vessel's position. Seats are requested through
 * demander_attribution_siege_auto; server replies (UpSt, StLi, DlSt, VesPo) come back through
 * OnExtensionResponse, which filters by vessel name before seating, unseating or moving anything.
 * OnDestroy detaches the non-pilot occupants and removes the listener.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Util;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class VesselControllerScript : VehiculeControllerScript
{
    public GameObject vessel;
    public int Nb_Seats;
    /// <summary>
    /// Seat objects indexed by seat number; index 0 is treated as the pilot seat by
    /// get_index_seatlibre, detacher_joueurs_sieges_vesseldestroyed and Decrocher_remote.
    /// </summary>
    public GameObject[] Liste_seats;
    /// <summary>
    /// Parallel to Liste_seats, true meaning free; it is set only by init_seats and set_seat_libre
    /// and read only by the single-player seat choice.
    /// </summary>
    public bool[] Liste_seats_libres;
    public const string tag_vessel_libre = "Vessel";
    public const string tag_vessel_in_translation = "VesselInTranslation";
    private SmartFox smartFox;
    private NetworkTransform motion;
    private VesselSeatController seatInstallRmScript;
    private int seatN;
    /// <summary>
    /// Set before the GtSt request is sent, so CheckExistingVesselPassengers asks the server at
    /// most once per instance.
    /// </summary>
    private bool ExistingVesselPassengersChecked;
    private VesselSeatController script_pilotseat;
    /// <summary>
    /// Stored by demander_attribution_siege_auto and read later by the attribuer_siege coroutine,
    /// so the last request's value wins.
    /// </summary>
    private bool animation_teleport;
    /// <summary>
    /// SFS ids of remote passengers, added without duplicate checks and pruned by
    /// clean_liste_passagers to those still under the vessel.
    /// </summary>
    private List<int> liste_id_passagers = new List<int>();
    /// <summary>
    /// Cleared by init_from_externe to skip the position send in Start; Start puts it back to true
    /// when it skips.
    /// </summary>
    private bool GivingOrRetrievingVesselPosition_allowed = true;

    [Header("Parametres vessel :")]
    public bool is_great_flyship= true;
    public int id_pilote = -1;
    public bool position_flyship_at_start = true;
    /// <summary>
    /// Gates UpdateVesselPosition unless forced; detacher_joueurs_sieges_vesseldestroyed clears it
    /// briefly while the local pilot is unseated.
    /// </summary>
    public bool update_position_quand_seatoff = true;

    /// <summary>
    /// Needs smartFox to be assigned first; Awake calls it only when the SFS2X connection is
    /// initialized.
    /// </summary>
    private void SubscribeEvents()
    {
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    private void UnSubscribeEvents()
    {
        // smartFox stays null when Awake skipped the connection or returned early, so the removal
        // is guarded.
        if (smartFox != null)
        {
            smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        }
    }

    // Awake is called when the script instance is being loaded.
    private void Awake()
    {
        // Found by name; is_local_player_passenger and is_player_pilot default to this object.
        localPlayer = GameObject.Find("LocalPlayer");

        vehicule_enfant_du_player = is_vehicule_enfant_du_player();

        // A second vessel carrying the same name as the one already linked to the player removes
        // itself at once, before registration or subscription, so only the linked copy remains.
        GameObject vehicule_lie_au_player = VehiculeSeatController.vehicule_linked_to_player;
        if (vehicule_lie_au_player != null)
        {
            if (vehicule_lie_au_player.name.Equals(vessel.name))
            {
                Debug.Log("Le vehicule lie au joueur est : " + vehicule_lie_au_player.name + " , Le vaisseau " + vessel.name + "a ete detruit");
                DestroyImmediate(this.gameObject);
                return;
            }
        }

        // In multiplayer the vessel is added to the scene list held by the VesselController on the
        // object tagged ntwkCtrl.
        if (this.gameObject != null && !StaticSwitches.mode_monoplayer)
        {
            VesselController vesselctrl = GameObject.FindGameObjectWithTag("ntwkCtrl")
                                                .GetComponent<VesselController>();
            vesselctrl.ajouter_vessel_liste_vessels_scene(vessel);
        }

        // SFS2X
        if (SFS2X_Connection.IsInitialized)
        {
            smartFox = SFS2X_Connection.Connection;
            SubscribeEvents();
        }
    }

    // Use this for initialization
    private void Start()
    {
        // Seats are built first because the LaPo message sent next includes Nb_Seats.
        init_seats();

        // Only great flyships send their position here; when init_from_externe disabled the send,
        // this call is skipped and the permission is restored for later.
        if (is_great_flyship && GivingOrRetrievingVesselPosition_allowed)
        {
            // solution temporaire : envoi systematique de la position actuelle du vaisseau
            GivingOrRetrievingVesselPosition();
        }
        else
        {
            GivingOrRetrievingVesselPosition_allowed = true;
        }
    }

    /// <summary>
    /// Forces the flag to true for great flyships and never clears it; for other vessels it returns
    /// the inherited field unchanged.
    /// </summary>
    public bool is_vehicule_enfant_du_player()
    {
        if (is_great_flyship)
        {
            // c'est le vaisseau qui porte le player
            vehicule_enfant_du_player = true;
        }
        return vehicule_enfant_du_player;
    }

    /// <summary>
    /// Resets the passenger list and seats for reuse from outside; the permission argument decides
    /// whether a later Start sends the position.
    /// </summary>
    public void init_from_externe(bool GivingOrRetrievingVesselPosition_allowed)
    {
        vehicule_enfant_du_player = is_vehicule_enfant_du_player();
        liste_id_passagers = new List<int>();
        init_seats();
        this.GivingOrRetrievingVesselPosition_allowed = GivingOrRetrievingVesselPosition_allowed;

    }

    /// <summary>
    /// Names are zero-padded to two digits: i = 3 gives "chair03", i = 12 gives "chair12". Every
    /// seat starts free, and the pilot script is cached only when seat 0 carries a
    /// VesselSeatController marked isPilotSeat.
    /// </summary>
    private void init_seats() // initialisation des sieges / names entre 0 et 19
    {
        Liste_seats_libres = new bool[Nb_Seats];
        Liste_seats = new GameObject[Nb_Seats];

        // récupérer la première fonction : requêter le gameObject avec pour nom chair0+index ici pour remplir liste_seats
        for (int i = 0; i < Nb_Seats; i++)
        {
            string nom_seat = "chair";
            if (i < 10)
            {
                nom_seat += "0";
            }

            nom_seat += (i);

            GameObject chair = Tools_modele.FindInChildren(vessel, nom_seat);
            Liste_seats[i] = chair;
            Liste_seats_libres[i] = true;

            if (i == 0)
            {
                VesselSeatController pilot_seatControllerScript = chair.GetComponent<VesselSeatController>();
                if (pilot_seatControllerScript != null && pilot_seatControllerScript.isPilotSeat)
                {
                    script_pilotseat = pilot_seatControllerScript;
                }
            }
        }

        Nb_Seats = Liste_seats.Length;
    }

    public void set_seat_libre(int index, bool is_libre)
    {
        Liste_seats_libres[index] = is_libre;
    }

    /// <summary>
    /// index starts at -1 and is raised before each test, so the first element is seat 0. Seat 0 is
    /// returned only with driving rights; otherwise the first free seat from 1 up is returned, or
    /// -1. With [true, false, true], rights give 0 and no rights give 2.
    /// </summary>
    private int get_index_seatlibre(bool droits_conduite)
    {
        int index = -1;
        if (Liste_seats_libres.Length > 0)
        {
            foreach (bool is_libre in Liste_seats_libres)
            {
                index += 1;
                if (index == 0)
                {
                    // pilote test pour les droits de conduite
                    if (droits_conduite && is_libre)
                    {
                        return index;
                    }
                }
                if (is_libre == true && index > 0)
                {
                    return index;
                }

            }
        }
        return -1;
    }

    /// <summary>
    /// The local player's own id is skipped; only remote occupants are taken off the given seat.
    /// </summary>
    public void unseat_remote_passenger(int id_remote, int seatNr)
    {

        if (id_remote != StaticSwitches.sfs_id)
        {
            VesselSeatController unseateRmScript = Liste_seats[seatNr].GetComponent<VesselSeatController>();
            unseateRmScript.OffSeat_remote(id_remote);
        }

    }

    /// <summary>
    /// An automatic request with the teleport animation plays the Main Camera's Animation and waits
    /// one second; any other case waits 0.1 s before the seat script takes the seat.
    /// </summary>
    private IEnumerator attribuer_siege(VesselSeatController seatScript,bool auto)
    {
        if (auto && animation_teleport)
        {
            // playing camera animation
            GameObject came = GameObject.Find("Main Camera");
            came.GetComponent<Animation>().Play();

            yield return new WaitForSeconds(1f);
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
        }

        seatScript.attribuer_siege();
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Driving rights come from the seat 0 controller when one is present; without it they stay
    /// false, so the pilot seat is never picked.
    /// </summary>
    public void demander_attribution_siege_auto(bool animation_teleport=true)
	{

        this.animation_teleport = animation_teleport;

        bool droits_conduite = false;
        if (Liste_seats.Length > 0)
        {
            VesselSeatController pilot_seatControllerScript = Liste_seats[0].GetComponent<VesselSeatController>();
            if (pilot_seatControllerScript)
            {
                droits_conduite = pilot_seatControllerScript.check_droits_conduite();
            }
        }

        if (StaticSwitches.mode_monoplayer)
        {
			int index_seatLibre = get_index_seatlibre(droits_conduite);
            if (index_seatLibre != -1)
            {
                GameObject seatSelected = Liste_seats[index_seatLibre];
                VesselSeatController seatScript = seatSelected.GetComponent<VesselSeatController>();
                if (seatScript != null)
                {
                    // The seat is marked taken before the delayed coroutine runs, so a repeated
                    // request in the meantime picks another seat.
                    set_seat_libre(index_seatLibre, false);
                    StartCoroutine(attribuer_siege(seatScript,true));
                }
			}
        }
        else
        {
            // In multiplayer the choice is left to the server; the local player is seated when the
            // UpSt response arrives with this player's sid.
            ISFSObject parametres = new SFSObject();
            parametres.PutUtfString("cmd","AdStA");
            parametres.PutUtfString("shipID", vessel.name);
            parametres.PutUtfString("base", Application.productName);
            parametres.PutBool("droits_u", droits_conduite);
            smartFox.Send(new ExtensionRequest("AdStA", parametres));
        }
	}

    /// <summary>
    /// Moves this component's transform, and the raw x, y, z, w quaternion components are used in
    /// the same t, u, v, w order that LaPo and VePo send.
    /// </summary>
    public void PositioningVessel(float itemX, float itemY, float itemZ,
                                    float itemT, float itemU, float itemV, float itemW)
    {
        transform.position = new Vector3(itemX, itemY, itemZ);
        transform.rotation = new Quaternion(itemT, itemU, itemV, itemW);
    }

    /// <summary>
    /// Seat 0 is skipped unless detacher_pilote is true. A local occupant is removed through the
    /// interface's seat-off button handler; remote occupants are removed through their seat
    /// controller.
    /// </summary>
    public void detacher_joueurs_sieges_vesseldestroyed(bool detacher_pilote,bool send_message_passagers)
    {
        // on prend tout les players dans les sieges du vehicules
        for (int i = 0; i < Liste_seats.Length; i++)
        {
            GameObject seat = Liste_seats[i];
            VesselSeatController seatControllerScript = seat.GetComponent<VesselSeatController>();
            if (i == 0 && !detacher_pilote)
            {
                // on poursuit sans detacher le pilote
                continue;
            }

            if (seatControllerScript.seatBusy)
            {
                string nom_seat = seat.name;

                // on requete la position a l'interieur du vaisseau
                int id = seatControllerScript.get_id_seater();

                // For the local pilot, the position update flag is cleared around the seat-off
                // click so that no VePo is sent for the vessel, then restored to its earlier
                // value.
                if (id == StaticSwitches.sfs_id)
                {
                    // la voiture etant detruite, on bloque le retablissement de la position du vaisseau
                    bool status = update_position_quand_seatoff;
                    if (seatControllerScript.isPilotSeat)
                    {
                        update_position_quand_seatoff = false;
                    }

                    // puis on detache le joueur local, qu'il soit pilote ou passager
                    GameObject gicGO = GameObject.FindWithTag("GlobalInterfaceController");
                    if (gicGO != null)
                    {
                        GlobalInterfaceController gicScript = gicGO.GetComponent<GlobalInterfaceController>();
                        if (gicScript != null)
                        {
                            gicScript.current_interface_controller.Clic_bt_seatOff();
                        }
                    }
                    update_position_quand_seatoff = status;
                }
                else
                {
                    // le joueur est un joueur distant, donc c'est le passager
                    seatControllerScript.OffSeat_siege_passager(id);
                }
            }
        }

        // Passengers still under the vessel get a StOff object message in the last joined room;
        // the list is pruned by get_liste_passagers first.
        if (send_message_passagers)
        {
            // on doit envoyer un message a tous les passagers
            List<int> liste_passagers = get_liste_passagers();
            if (liste_passagers.Count > 0)
            {
                List<User> liste_passagers_user = new List<User>();
                foreach (int id_sfs in liste_passagers)
                {
                    User rm = smartFox.UserManager.GetUserById(id_sfs);
                    liste_passagers_user.Add(rm);
                }

                ISFSObject parametres = new SFSObject();
                parametres.PutUtfString("_cmd", "StOff");

                smartFox.Send(new ObjectMessageRequest(parametres, smartFox.LastJoinedRoom, liste_passagers_user));
            }
        }

    }

    /// <summary>
    /// Returns the first seat whose occupant id matches, skipping seats without a
    /// VesselSeatController, or null when none matches.
    /// </summary>
    public VesselSeatController get_seatScript(int player_ID)
    {
        foreach (GameObject seatGO in Liste_seats)
        {
            VesselSeatController seatScript = seatGO.GetComponent<VesselSeatController>();
            if (seatScript)
            {
                if (seatScript.get_id_seater() == player_ID)
                {
                    return seatScript;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Unlike init_seats, this uses Transform.Find with the name "chair00" and returns the base
    /// VehiculeSeatController type.
    /// </summary>
    public VehiculeSeatController get_pilotseatScript()
    {
        VehiculeSeatController pilotseatScript = null;
        GameObject pilotseatGO = vessel.transform.Find("chair00").gameObject;
        if (pilotseatGO != null)
        {
            pilotseatScript = pilotseatGO.GetComponent<VehiculeSeatController>();
        }

        return pilotseatScript;
    }

    /// <summary>
    /// In single-player mode a great flyship's pose is stored in the VesselController list by
    /// vessel name and active scene name, and other vessels are stored as a mount position through
    /// SpellController. In multiplayer a LaPo request carries the pose, the seat count and
    /// is_flyship as 0 or 1.
    /// </summary>
    public void GivingOrRetrievingVesselPosition()
    {
        // envoyer la position actuelle du vaisseau
        float x_pos = vessel.transform.position.x;
        float y_pos = vessel.transform.position.y;
        float z_pos = vessel.transform.position.z;
        float t_pos = vessel.transform.rotation.x;
        float u_pos = vessel.transform.rotation.y;
        float v_pos = vessel.transform.rotation.z;
        float w_pos = vessel.transform.rotation.w;

        if (StaticSwitches.mode_monoplayer)
        {
            if (is_great_flyship)
            {
                VesselController vesselScript = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();
                vesselScript.get_liste_positions_vessels_scenes().ajouter_ou_MAJPosVessel(vessel.name, new Vector3(x_pos, y_pos, z_pos),
                                                                                         new Quaternion(t_pos, u_pos, v_pos, w_pos),
                                                                                         SceneManager.GetActiveScene().name);
            }
            else
            {
                SpellController spellScript = GameObject.FindWithTag("ntwkCtrl").GetComponent<SpellController>();
                Position_spell ps = new Position_spell(vessel.transform.position, vessel.transform.rotation);
                spellScript.enregistrer_pos_spellMonture_local(vessel, ps);
            }
        }
        else
        {
            int isflyShip = 0;
            if (is_great_flyship)
            {
                isflyShip = 1;
            }

            ISFSObject parametres = new SFSObject();
            parametres.PutUtfString("cmd", "LaPo");
            parametres.PutUtfString("base", Application.productName);
            parametres.PutInt("is_flyship", isflyShip);
            parametres.PutUtfString("shipID", vessel.name);
            parametres.PutInt("nb_seats", Nb_Seats);
            parametres.PutFloat("x", x_pos);
            parametres.PutFloat("y", y_pos);
            parametres.PutFloat("z", z_pos);
            parametres.PutFloat("t", t_pos);
            parametres.PutFloat("u", u_pos);
            parametres.PutFloat("v", v_pos);
            parametres.PutFloat("w", w_pos);
            smartFox.Send(new ExtensionRequest("LaPo", parametres));
        }
    }

    /// <summary>
    /// Sends VePo only when seat-off updates are enabled or force is true; unlike LaPo it carries
    /// no flyship flag or seat count.
    /// </summary>
    public void UpdateVesselPosition(bool force=false)
    {

        if (update_position_quand_seatoff || force)
        {

            float x_pos = vessel.transform.position.x;
            float y_pos = vessel.transform.position.y;
            float z_pos = vessel.transform.position.z;
            float t_pos = vessel.transform.rotation.x;
            float u_pos = vessel.transform.rotation.y;
            float v_pos = vessel.transform.rotation.z;
            float w_pos = vessel.transform.rotation.w;

            ISFSObject parametres = new SFSObject();
            parametres.PutUtfString("cmd", "VePo");
            parametres.PutUtfString("shipID", vessel.name);
            parametres.PutUtfString("base", Application.productName);
            parametres.PutFloat("x", x_pos);
            parametres.PutFloat("y", y_pos);
            parametres.PutFloat("z", z_pos);
            parametres.PutFloat("t", t_pos);
            parametres.PutFloat("u", u_pos);
            parametres.PutFloat("v", v_pos);
            parametres.PutFloat("w", w_pos);
            smartFox.Send(new ExtensionRequest("VePo", parametres));
        }
    }

    public void CheckExistingVesselPassengers()
    {
        if (!ExistingVesselPassengersChecked)
        {
            ExistingVesselPassengersChecked = true;
            ISFSObject parametres = new SFSObject();
            parametres.PutUtfString("cmd", "GtSt");
            parametres.PutUtfString("shipID", vessel.name);
            parametres.PutUtfString("base", Application.productName);
            smartFox.Send(new ExtensionRequest("GtSt", parametres));
        }
    }

    /// <summary>
    /// For a vessel that travels with the player, the local player counts as aboard when its
    /// transform is under the vessel's. Otherwise the Transform returned for VesselSeatController
    /// decides, and only a non-pilot seat returns true.
    /// </summary>
    public bool is_local_player_passenger()
    {

        if (is_vehicule_enfant_du_player()) // le vaisseau se balade avec le joueur
        {
            if (localPlayer.transform.IsChildOf(vessel.transform))
            {
                // Le joueur est en general dans le siege du pilote
                return true;
            }
            return false;
        }

        Transform father_seat = Tools_modele.findInParents_Component(localPlayer.transform,"VesselSeatController");
        if (father_seat != null)
        {
            if (!father_seat.GetComponent<VesselSeatController>().isPilotSeat)
            {
                return true;
            }
            return false;
        }
        return false;

    }

    /// <summary>
    /// Defaults to the local player. For a travelling vessel the test is reversed from
    /// is_local_player_passenger: the vessel must be under the player's transform.
    /// </summary>
    public bool is_player_pilot(GameObject player = null)
    {

        if (player == null)
        {
            player = localPlayer;
        }

        if (is_vehicule_enfant_du_player()) // le vaisseau se balade avec le joueur
        {
            if (vessel.transform.IsChildOf(player.transform))
            {
                // Le joueur est en general dans le siege du pilote
                return true;
            }
            return false;
        }

        Transform father_seat = Tools_modele.findInParents_Component(player.transform, "VesselSeatController");
        if (father_seat != null)
        {
            if (father_seat.GetComponent<VesselSeatController>().isPilotSeat)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Remote players are found by the name "remote_" plus the id, so id 7 looks for "remote_7"; a
    /// missing object returns false.
    /// </summary>
    public bool is_remote_pilot(int rem_ID)
    {
        string nom_pilote = "remote_" + rem_ID;
        GameObject GO_pilote = GameObject.Find(nom_pilote);
        if (GO_pilote)
        {
            if (is_vehicule_enfant_du_player()) // le vaisseau se balade avec le joueur
            {
                if (vessel.transform.IsChildOf(GO_pilote.transform))
                {
                    // Le joueur est en general dans le siege du pilote
                    return true;
                }
                return false;
            }

            Transform father_seat = Tools_modele.findInParents_Component(GO_pilote.transform, "VesselSeatController");
            if (father_seat != null)
            {
                if (father_seat.GetComponent<VesselSeatController>().isPilotSeat)
                {
                    return true;
                }
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// With the default id_pilote of -1 this gives "remote_-1".
    /// </summary>
    public string get_nom_pilote()
    {
        string nom_pilote = "remote_" + id_pilote;
        return nom_pilote;
    }

    public void ajouter_liste_passager(int id)
    {
        liste_id_passagers.Add(id);
    }

    /// <summary>
    /// List.Remove takes out only the first match, so an id added twice stays once.
    /// </summary>
    public void supprimer_liste_passager(int id)
    {
        if (liste_id_passagers.Contains(id))
        {
            liste_id_passagers.Remove(id);
        }
    }

    public bool is_remote_passenger_of_vessel(int rem_Id)
    {
        return (liste_id_passagers.Contains(rem_Id));
    }

    public List<int> get_liste_passagers()
    {
        clean_liste_passagers();
        return liste_id_passagers;
    }

    /// <summary>
    /// Keeps non-negative ids whose remote object exists under the vessel's transform. The field is
    /// replaced with a new list, so lists returned earlier by get_liste_passagers are not updated.
    /// </summary>
    private void clean_liste_passagers()
    {
        List<int> liste_passagers_clean = new List<int>();
        foreach (int id in liste_id_passagers)
        {
            if (id >= 0)
            {
                GameObject rm = GameObject.Find("remote_" + id);
                if (rm != null && rm.transform.IsChildOf(vessel.transform))
                {
                    liste_passagers_clean.Add(id);
                }
            }
        }
        liste_id_passagers = liste_passagers_clean;
    }

    /// <summary>
    /// Null unless seat 0 was a pilot seat when init_seats last ran.
    /// </summary>
    public VesselSeatController get_script_pilotseat()
    {
        return script_pilotseat;
    }

    /// <summary>
    /// The pilot is taken off seat 0; a listed passenger is taken off through the seat found above
    /// its object; any other remote is left alone.
    /// </summary>
    public void Decrocher_remote(int rem_id)
    {
        GameObject rem_GO = GameObject.Find("remote_" + rem_id);
        if (rem_GO != null)
        {
            if (is_remote_pilot(rem_id))
            {
                unseat_remote_passenger(rem_id, 0); // le pilote est dans le siege 0
            }
            else if (is_remote_passenger_of_vessel(rem_id))
            {
                Transform father_seat = Tools_modele.findInParents_Component(rem_GO.transform, "VesselSeatController");
                if (father_seat != null)
                {
                    VesselSeatController seatScript = father_seat.GetComponent<VesselSeatController>();
                    seatScript.OffSeat_siege_passager(rem_id);
                }
            }
        }
    }

    /// <summary>
    /// Every subscribed vessel gets every extension response, so each case checks the shipID or
    /// vesselId against this vessel's name before acting.
    /// </summary>
    private void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params["cmd"];
        ISFSObject parametres = (SFSObject)evt.Params["params"];
        switch (cmd)
        {
            case "VesPo": // envoi position globale du vaisseau
                string vesselId = parametres.GetUtfString("vesselId");
                // The pose is applied only when start positioning is on, the name matches, and
                // this is not the vessel linked to the player; a pose for another room destroys
                // this vessel instead.
                if (vessel != null && position_flyship_at_start && vessel.name.Equals(vesselId) && vessel != VehiculeSeatController.vehicule_linked_to_player)
                {
                    float x = parametres.GetFloat("x");
                    float y = parametres.GetFloat("y");
                    float z = parametres.GetFloat("z");
                    float t = parametres.GetFloat("t");
                    float u = parametres.GetFloat("u");
                    float v = parametres.GetFloat("v");
                    float w = parametres.GetFloat("w");
                    int roomId = parametres.GetInt("ROOM");
                    if (smartFox.LastJoinedRoom.Id == roomId)
                    {
                        PositioningVessel(x, y, z, t, u, v, w);
                    }
                    else
                    {
                        Destroy(this.gameObject);
                    }
                }
                break;
            case "StLi": // prise du siege d'un remote
                string rm_name = parametres.GetUtfString("user_id");
                string seatInstallN = parametres.GetUtfString("seat");
                string vessel_name = parametres.GetUtfString("shipID");
                // seatN is parsed before the name check, and the remote is seated only when the
                // seat is not already busy.
                seatN = int.Parse(seatInstallN);
                if (vessel != null && vessel.name.Equals(vessel_name))
                {
                    seatInstallRmScript = Liste_seats[seatN].GetComponent<VesselSeatController>();
                    if (seatInstallRmScript != null && !seatInstallRmScript.seatBusy)
                    {
                        seatInstallRmScript.OnSeat_passager_remote(rm_name);
                    }
                }
                break;
            case "UpSt":
                // attribution siege
                string seatInstallstringtId = parametres.GetUtfString("seat");
                int sid = parametres.GetInt("sid");
                int seatInstallId = int.Parse(seatInstallstringtId);
                bool auto = parametres.GetBool("auto");
                string vessel_nameId = parametres.GetUtfString("shipID");

                if (vessel != null && vessel.name.Equals(vessel_nameId))
                {
                    VesselSeatController seatParam = Liste_seats[seatInstallId].GetComponent<VesselSeatController>();
                    if (seatParam != null)
                    {
                        // Another user's sid is shown as a remote passenger using the sid as text;
                        // the local player's sid starts the seat coroutine, with the camera
                        // animation only when auto is true.
                        if (sid != StaticSwitches.sfs_id)
                        {
                            seatParam.OnSeat_passager_remote("" + sid);
                        }
                        else
                        {
                            StartCoroutine(attribuer_siege(seatParam, auto));
                        }
                    }
                }
                break;
            case "DlSt":
                // SeatOff pour un remote
                int rm_sid = parametres.GetInt("sid");
                string seatUninstallstringId = parametres.GetUtfString("seat");
                int seatUninstallId = int.Parse(seatUninstallstringId);
                string vessel_name_rmunsit = parametres.GetUtfString("shipID");

                // unseat_remote_passenger ignores the local player's sid, so only remote occupants
                // are affected here.
                if (vessel != null && vessel.name.Equals(vessel_name_rmunsit))
                {
                    // si message pour moi --> deja traite dans Seatcontroller car socket sur allc
                    unseat_remote_passenger(rm_sid, seatUninstallId);
                }

                break;
        }


    }

    /// <summary>
    /// Non-pilot occupants are detached without messaging, and the listener is removed so this
    /// instance stops receiving responses.
    /// </summary>
    private void OnDestroy()
    {
        detacher_joueurs_sieges_vesseldestroyed(false,false);

        UnSubscribeEvents();
    }
}
