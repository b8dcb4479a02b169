/*
 * Keeps the client's vessels in step with a SmartFox server extension. Request methods send
 * extension commands that ask for scene vessels, zone lists, position resets and room updates.
 * OnExtensionResponse handles the "ListV", "VsslSc", "InitV" and "SeatVsslScRem" replies: it
 * spawns missing vessels from a prefab table, repositions or destroys existing ones, and seats
 * remote players. Vessels are found by GameObject name, which holds the vessel id, by the
 * "VesselInTranslation" tag, and through the static
 * VehiculeSeatController.vehicule_linked_to_player. Awake must run before any request method,
 * because the connection is captured only there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using Sfs2X.Logging;

public class VesselController : MonoBehaviour {

	
	
    public static string nom_vessel = "Vessel";

    /// <summary>
    /// Assigned only in Awake, and only when SFS2X_Connection is already initialized; every Send
    /// below needs it to be non-null.
    /// </summary>
    Sfs2X.SmartFox smartFox;

    /// <summary>
    /// Lookup table for get_PrefabVessel, matched by each entry's nom_vessel; entry 0 also serves
    /// as the fallback prefab for unknown ids.
    /// </summary>
    [Header("Prefabs vessels")]
    public PrefabVessel[] liste_prefabs_vessels;

    /// <summary>
    /// Built in Awake with this controller passed in, and handed out unchanged by the getter below.
    /// </summary>
    private Liste_Positions_Vessels_scenes liste_positions_vessels_scenes = null;

    /// <summary>
    /// Only filled through ajouter_vessel_liste_vessels_scene; vessels spawned by the response
    /// handlers are not added here by this class, and destroyed vessels linger as null entries
    /// until the next pruning.
    /// </summary>
    List<GameObject> liste_vessels_scene = new List<GameObject>();



    public Liste_Positions_Vessels_scenes get_liste_positions_vessels_scenes()
    {
        return liste_positions_vessels_scenes;
    }

    void SubscribeEvents() {
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    void Awake() {

        // When the connection is not ready yet, no listener is registered, so no server replies
        // reach this controller.
        if (SFS2X_Connection.IsInitialized)
        {
            smartFox = SFS2X_Connection.Connection;

            // We listen for events
            SubscribeEvents();
        }
        
        // Created whether or not the connection exists, so the getter never returns null after
        // Awake.
        liste_positions_vessels_scenes = new Liste_Positions_Vessels_scenes(this);
    }

    void Start () {
		
	}

    /// <summary>
    /// Linear search using exact string equality; for a table [A, B] and id "X", nothing matches
    /// and A's prefab is returned, while an empty table yields null.
    /// </summary>
    private GameObject get_PrefabVessel(string id_vessel)
    {
        foreach (PrefabVessel pv in liste_prefabs_vessels)
        {
            if (pv.nom_vessel.Equals(id_vessel))
            {
                return pv.prefab_vessel;
            }
        }

        if (liste_prefabs_vessels.Length > 0)
        {
            return liste_prefabs_vessels[0].prefab_vessel;
        }
        return null;
    }

    // on parcour la liste des vessels dans la scene et on supprime les entrées où l'ojet vessel est null
    public void clear_liste_vessels_scene()
    {
        // Copies the live entries into a new list instead of removing in place, since removing
        // during the foreach would throw; Unity's null test also treats destroyed objects as null.
        List<GameObject> liste_normal = new List<GameObject>();

        foreach(GameObject v in liste_vessels_scene)
        {
            if (v != null)
            {
                liste_normal.Add(v);
            }
        }
        liste_vessels_scene = liste_normal;
        
    }

    public void ajouter_vessel_liste_vessels_scene(GameObject vessel)
    {
        clear_liste_vessels_scene(); // on clear la liste avant d'insérer un vessel pour eviter de se balader avec des comp null dans la liste
        // No duplicate check, so adding the same vessel twice leaves two entries.
        liste_vessels_scene.Add(vessel);
    }

    // cette méthode permet de checker si il n'y a pas de joueurs présents dans des vessels, sans la présence du menu pc généralement
    public void CheckExistingVesselsPassengers()
    {
        // Null and destroyed entries, and vessels without a VesselControllerScript, are skipped so
        // one bad entry does not stop the others from being checked.
        foreach (GameObject vessel in liste_vessels_scene)
        {
            if (vessel != null)
            {
                VesselControllerScript vessel_script_controller = vessel.GetComponent<VesselControllerScript>();

                if(vessel_script_controller != null)
                {
                    vessel_script_controller.CheckExistingVesselPassengers();
                }
                
            }
        }
    }

    /// <summary>
    /// Seats a remote on seat No_seat. For seat 0 on a vessel flagged vehicule_enfant_du_player,
    /// the vessel is first snapped to the remote's pose, so the pilot seat ends up where the remote
    /// already stands.
    /// </summary>
    private void placer_remote_siege_vessel(GameObject vessel, int No_seat, GameObject remote, int remote_id)
    {
        VesselControllerScript vessel_script_controller = vessel.GetComponent<VesselControllerScript>();
        Vector3 pos_dest = remote.transform.position;
        Quaternion rot_dest = remote.transform.rotation;

        if (No_seat == 0 && vessel_script_controller.vehicule_enfant_du_player)
        {
            vessel.transform.position = pos_dest;
            vessel.transform.rotation = rot_dest;
        }

        // Seat numbers past the end of Liste_seats are ignored without seating anyone.
        if (No_seat < vessel_script_controller.Liste_seats.Length)
        {
            VesselSeatController vesselSeatCont = vessel_script_controller.Liste_seats[No_seat].GetComponent<VesselSeatController>();

            // Runs the seat's Start directly so its setup is finished before the remote is seated,
            // even when the vessel was instantiated this frame and Unity has not called Start yet.
            vesselSeatCont.Start();
            // on positionne le remote et on l'enfante
            vesselSeatCont.OnSeat_passager_remote(remote_id.ToString()); // tag et root update
        }
    }

    /// <summary>
    /// Unknown ids spawn the fallback prefab; unlike the response handlers, the object keeps
    /// Unity's clone name rather than the vessel id, so GameObject.Find(vesselId) will not locate
    /// it.
    /// </summary>
    public GameObject instancier_vessel(string vesselId, Vector3 pos, Quaternion rot)
    {
        GameObject vessel_prefab = get_PrefabVessel(vesselId);

        GameObject vessel = Instantiate(vessel_prefab, pos, rot);

        return vessel;
    }


    // méthodes liées aux interactions avec les vessels en translation, celui auquel on est connecté actuellement

    public bool is_remote_passenger_of_vesselInTranslation(int rem_Id)
    {
        // Only a tagged vessel that is also the local player's linked vehicle is tested, so a
        // remote riding some other translating vessel gives false.
        GameObject[] arr_vessels = GameObject.FindGameObjectsWithTag("VesselInTranslation"); // on récupère une liste avec le gameobject avec le tag qui nous intéresse (il ne peut avoir qu'un seul vehicule en translation)

        foreach (GameObject vess in arr_vessels)
        {
            if (vess != null)
            {
                if (vess == VehiculeSeatController.vehicule_linked_to_player) // on doit checker si l'objet de la boucle est le maitre de translation
                {
                    bool is_rempass = vess.GetComponent<VesselControllerScript>().is_remote_passenger_of_vessel(rem_Id);
                    if (is_rempass)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public bool is_local_player_passenger_of_vesselInTranslation() // on recherche le gameobject avec le tag qui nous intéresse (il ne peut avoir qu'un seul vehicule en translation), permet de savoir si le vehicule linké au local player est en translation
    {
        // No tag search here: the linked vehicle is read directly and counts only while it carries
        // the translation tag.
        GameObject vessel = VehiculeSeatController.vehicule_linked_to_player;

        if ((vessel != null) && vessel.tag.Equals("VesselInTranslation"))
        {
            bool is_locplayer = vessel.GetComponent<VesselControllerScript>().is_local_player_passenger();
            if (is_locplayer)
            {
                return true;
            }
        }
        return false;
    }

    public bool is_remote_pilot_of_vesselInTranslation(int rem_ID)
    {
        // Same filter as the passenger check above: only the translating vessel that the local
        // player is linked to is asked about the pilot seat.
        GameObject[] arr_vessels = GameObject.FindGameObjectsWithTag("VesselInTranslation");

        foreach (GameObject vess in arr_vessels)
        {
            if (vess != null)
            {
                if (vess == VehiculeSeatController.vehicule_linked_to_player)
                {
                    bool is_rempil = vess.GetComponent<VesselControllerScript>().is_remote_pilot(rem_ID);
                    if (is_rempil)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Unlike the checks above, this does not require the vessel to be linked to the local player;
    /// it returns the first translating vessel where the remote pilots or rides, or null when none
    /// matches.
    /// </summary>
    public VesselControllerScript get_vessctrlescript_remote_pilot_or_passenger_of_vessel(int rem_ID)
    {
        GameObject[] arr_vessels = GameObject.FindGameObjectsWithTag("VesselInTranslation");

        foreach (GameObject vess in arr_vessels)
        {
            if (vess != null)
            {
                VesselControllerScript vcs = vess.GetComponent<VesselControllerScript>();

                if (vcs.is_remote_pilot(rem_ID) || vcs.is_remote_passenger_of_vessel(rem_ID))
                {
                    return vcs;
                }
            }
        }

        return null;
    }

    public bool is_local_player_pilot_of_vesselInTranslation() // on recherche le gameobject avec le tag qui nous intéresse (il ne peut avoir qu'un seul vehicule en translation), permet de savoir si le vehicule linké au local player est en translation
    {
        GameObject vessel = VehiculeSeatController.vehicule_linked_to_player;

        if ( (vessel != null) && vessel.tag.Equals("VesselInTranslation"))
        {
            bool is_locplayer = vessel.GetComponent<VesselControllerScript>().is_player_pilot(null);
            if (is_locplayer)
            {
                return true;
            }
        }
        return false;
    }

    public string get_nom_pilote_vesselInTranslation()
    {
        // est appelée en post kill remote
        GameObject vessel = GameObject.FindGameObjectWithTag("VesselInTranslation");
        // FindGameObjectWithTag returns a single tagged object even if several exist; an empty
        // string is returned when none is found or the local player is not its passenger.
        if (vessel != null)
        {
            if (vessel.GetComponent<VesselControllerScript>().is_local_player_passenger())
            {
                return vessel.GetComponent<VesselControllerScript>().get_nom_pilote();
            }
        }
        return string.Empty;
    }

    // fin

    public void MAJ_room_vessel_in_translation() // est déclenché par vesselController.script.localPlayerEntry et vesselController.script.localPlayerExit, affecte le vesselController.script de la vessel en translation
    {
        // The vessel's GameObject name is sent as shipID, which matches the server's id only
        // because the handlers name spawned vessels after their id; with no tagged vessel nothing
        // is sent.
        GameObject vessel = GameObject.FindGameObjectWithTag("VesselInTranslation");
        if (vessel != null)
        {
            ISFSObject objOut = new SFSObject();
            // The "cmd" field repeats the extension command name, a pattern shared by every
            // request method here.
            objOut.PutUtfString("cmd", "UpRoomV");
            objOut.PutUtfString("shipID", vessel.name);
            objOut.PutUtfString("base", Application.productName);

            smartFox.Send(new ExtensionRequest("UpRoomV", objOut));
        }
    }


    public void Get_Vessels_Scene() // cette méthode est appelée par gameController start (addScène ?) 
    {
        // Unlike ListV, InitV and UpRoomV, the two scene requests send no "base" field.
        ISFSObject objOut = new SFSObject();
        objOut.PutUtfString("cmd", "GtVsslSc");

        smartFox.Send(new ExtensionRequest("GtVsslSc", objOut));
    }

    public void Get_VesselsPerso_Scene()
    {
        ISFSObject objOut = new SFSObject();
        objOut.PutUtfString("cmd", "GtVsslPersSc");

        smartFox.Send(new ExtensionRequest("GtVsslPersSc", objOut));
    }


    /// <summary>
    /// The matching "ListV" reply is handled in OnExtensionResponse, which hands the result to the
    /// PC menu.
    /// </summary>
    public void ask_list_vessels_in_zone()
    {
        ISFSObject objOut = new SFSObject();
        objOut.PutUtfString("cmd", "ListV");
        objOut.PutUtfString("base", Application.productName);

        smartFox.Send(new ExtensionRequest("ListV", objOut));
    }

    /// <summary>
    /// The "InitV" reply either repositions the named vessel, destroys it when another room owns
    /// it, or spawns it if absent.
    /// </summary>
    public void initialiserPositionVessel(string vesselID)
    {
        ISFSObject objOut = new SFSObject();
        objOut.PutUtfString("cmd", "InitV");
        objOut.PutUtfString("shipID", vesselID);
        objOut.PutUtfString("base", Application.productName);

        smartFox.Send(new ExtensionRequest("InitV", objOut));
    }



    /// <summary>
    /// Branches on whether the id is the local player's own SFS id. For the local player, action is
    /// taken only while piloting or riding the translating linked vehicle: a great flyship only
    /// gets the seat-off click, and any other vessel also detaches all its seated players.
    /// </summary>
    public void player_disconnect(int rem_id)
    {

        if (rem_id == StaticSwitches.sfs_id)
        {

            if (is_local_player_pilot_of_vesselInTranslation() || is_local_player_passenger_of_vesselInTranslation())
            {
                
                GameObject vessel_gobj = VehiculeSeatController.vehicule_linked_to_player; // récupère le vaisseau actuel si possible

                if (vessel_gobj != null)
                {
                    VesselControllerScript vcs = vessel_gobj.GetComponent<VesselControllerScript>();

                    if (vcs != null)
                    {
                        if (vcs.is_great_flyship)
                        {
                            GameObject glInteCo = GameObject.FindWithTag("GlobalInterfaceController");
                            GlobalInterfaceController gic = glInteCo.GetComponent<GlobalInterfaceController>();
                            gic.current_interface_controller.Clic_bt_seatOff();

                        } else
                        {
                            GameObject glInteCo = GameObject.FindWithTag("GlobalInterfaceController");
                            GlobalInterfaceController gic = glInteCo.GetComponent<GlobalInterfaceController>();
                            gic.current_interface_controller.Clic_bt_seatOff();
                            vcs.detacher_joueurs_sieges_vesseldestroyed(false, true);

                        }

                    }
                    
                }
            }
        } else
        {
            // Remote players are looked up by the "remote_" + id naming scheme; if no such object
            // exists, nothing is done.
            GameObject remote = GameObject.Find("remote_" + rem_id);

            if (remote != null)
            {
                GameObject[] arr_vessels = GameObject.FindGameObjectsWithTag("VesselInTranslation");

                // Every translating vessel is scanned, not just the first match, so the remote is
                // unhooked from each vessel that still lists it as pilot or passenger.
                foreach (GameObject vessel in arr_vessels)
                {
                    if (vessel != null)
                    {
                        VesselControllerScript vessCont = vessel.GetComponent<VesselControllerScript>();

                        if (vessCont != null)
                        {
                            if (vessCont.is_remote_pilot(rem_id) || vessCont.is_remote_passenger_of_vessel(rem_id))
                            {
                                vessCont.Decrocher_remote(rem_id);
                            }
                        }
                    }
                }
            }

        }

        


    }

    // Listen events
    void OnExtensionResponse(BaseEvent evt)
    {
        // This listener receives every extension response on the connection, so each case keys on
        // the "cmd" value the server returned.
        string cmd = (string)evt.Params["cmd"];
        ISFSObject dataObj = (SFSObject)evt.Params["params"];

        switch (cmd)
        {

            case "ListV":

                // The whole "vesselId" string is passed to the PC menu as-is; any splitting into
                // names happens there.
                string VesselNames = dataObj.GetUtfString("vesselId");

                GameObject gInterC_P = GameObject.FindWithTag("GlobalInterfaceController");
                GlobalInterfaceController gicp = gInterC_P.GetComponent<GlobalInterfaceController>();

                gicp.contr_PC.init_and_display_PosVessels_Menu(VesselNames);

                break;
            case "VsslSc":
                string id_vessel = dataObj.GetUtfString("vesselId");

                // A vessel is spawned only when no object already has that name; an existing
                // vessel is not moved by this reply.
                GameObject vessel_in_scene = GameObject.Find(id_vessel);

                if (vessel_in_scene == null) 
                {
                    float o1 = dataObj.GetFloat("x");
                    float o2 = dataObj.GetFloat("y");
                    float o3 = dataObj.GetFloat("z");

                    // Fields t, u, v and w are passed as the quaternion's x, y, z and w
                    // components, in that order, after the x, y, z position.
                    float r1 = dataObj.GetFloat("t");
                    float r2 = dataObj.GetFloat("u");
                    float r3 = dataObj.GetFloat("v");
                    float r4 = dataObj.GetFloat("w");


                    GameObject vessel_prefab = get_PrefabVessel(id_vessel);

                    GameObject vessel = Instantiate(vessel_prefab, new Vector3(o1, o2, o3), new Quaternion(r1, r2, r3, r4));
                    // Renaming to the id is what lets later GameObject.Find(id) lookups in this
                    // class locate the vessel.
                    vessel.name = id_vessel;

                }


                break;

            case "InitV": // positionner le vaisseau de manière static en taffichant un message d'alerte "la position n'a pas changé"

                string shipID = dataObj.GetUtfString("shipID");

                float f1 = dataObj.GetFloat("x");
                float f2 = dataObj.GetFloat("y");
                float f3 = dataObj.GetFloat("z");

                float h1 = dataObj.GetFloat("t");
                float h2 = dataObj.GetFloat("u");
                float h3 = dataObj.GetFloat("v");
                float h4 = dataObj.GetFloat("w");

                // Room id the server ties to this vessel, compared below with the room this client
                // last joined.
                int ROOM = dataObj.GetInt("ROOM");

                GameObject vessel_gobj = GameObject.Find(shipID);

                if (vessel_gobj != null)
                {
                    VesselControllerScript vesselScript = vessel_gobj.GetComponent<VesselControllerScript>();

                    // The vessel the local player is linked to is left untouched. For any other
                    // vessel, all seated players are detached first; it is then repositioned when
                    // ROOM equals the last joined room (for example 5 and 5), or destroyed when
                    // they differ (7 against 5).
                    if ((shipID.Equals(vessel_gobj.name)) && (vessel_gobj != VehiculeSeatController.vehicule_linked_to_player))
                    {
                        vesselScript.detacher_joueurs_sieges_vesseldestroyed(true, true);

                        if (ROOM == smartFox.LastJoinedRoom.Id)
                        {
                            vesselScript.PositioningVessel(f1, f2, f3, h1, h2, h3, h4);
                        } else
                        {
                            Destroy(vessel_gobj);
                        }

                        
                    }
                    
                } else
                {
                    // A vessel not yet present is spawned at the given pose whatever ROOM says.
                    GameObject vessel_prefab = get_PrefabVessel(shipID);

                    GameObject vessel = Instantiate(vessel_prefab, new Vector3(f1, f2, f3), new Quaternion(h1, h2, h3, h4));
                    vessel.name = shipID;
                }
                    

                break;

            case "SeatVsslScRem":

                int remid = dataObj.GetInt("remid");
                string vesselId = dataObj.GetUtfString("vesselId");
                string siege = dataObj.GetUtfString("seat");

                // Seating messages for a remote with no "remote_" object in the scene are dropped.
                GameObject remote_gobj = GameObject.Find("remote_"+remid);

                if (remote_gobj != null)
                {
                    GameObject vessel = GameObject.Find(vesselId);

                    if (vessel == null)
                    {
                        GameObject vessel_prefab = get_PrefabVessel(vesselId);
                        // The name is set right away so this vessel is found by id later; seating
                        // on seat 0 may then move it onto the remote's pose.
                        vessel = Instantiate(vessel_prefab, new Vector3(100000, 100000, 100000), Quaternion.identity); // init static pos
                        vessel.name = vesselId;

                        int no_seat = -1;

                        // A seat string that does not parse leaves the vessel spawned but with
                        // nobody seated.
                        if (int.TryParse(siege, out no_seat)) // check car peut ne pas contenir que des chiffres
                        {
                            VesselControllerScript script_vessel = vessel.GetComponent<VesselControllerScript>();

                            // Runs the script's external initialisation before seats are read,
                            // since the vessel was created just now.
                            script_vessel.init_from_externe(false);

                            if (no_seat < script_vessel.Liste_seats.Length)
                            {
                                VesselSeatController vesselSeatCont = script_vessel.Liste_seats[no_seat].GetComponent<VesselSeatController>();
                                // Awake and Start are run by hand on the chosen seat so it is set
                                // up before placer_remote_siege_vessel seats the remote on it.
                                vesselSeatCont.Awake();
                                vesselSeatCont.Start();

                                placer_remote_siege_vessel(vessel, no_seat, remote_gobj, remid);

                            }


                        }




                    }
                    else // on instancie pas le vessel parce qu'il existe
                    {

                        VesselControllerScript script_vessel = vessel.GetComponent<VesselControllerScript>();

                        // A remote already listed as pilot or passenger is skipped, so a repeated
                        // message does not seat it again; this branch also skips the
                        // init_from_externe and seat Awake calls used for a fresh vessel.
                        if ( ! (script_vessel.is_remote_passenger_of_vessel(remid) || script_vessel.is_remote_pilot(remid)) ) // on ne handle pas le cas où le joueur change de siège, il faut une méthode dédiée entre deux vaisseaux
                        {
                            int no_seat = -1;
                            if (int.TryParse(siege, out no_seat)) // check car peut ne pas contenir que des chiffres
                            {
                                placer_remote_siege_vessel(vessel, no_seat, remote_gobj, remid);
                            }

                        }
                    }
                }
                
                break;
            // Replies for commands handled by other listeners fall through here and are ignored.
            default:
                break;
        }

    }

}
