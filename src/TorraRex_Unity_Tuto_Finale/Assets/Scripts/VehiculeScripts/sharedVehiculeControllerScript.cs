/*
 * Tracks the seats of a shared vessel, which of them are free, and a list of passenger ids, and
 * keeps them in step with other clients through SmartFox extension messages. Start builds the seat
 * arrays from the vessel's child objects and records the vessel pose, either locally or with
 * "LaPo". Outside mono-player mode it then asks the server for current occupants with "GtSt".
 * Replies named StLi, UpSt and DlSt reach OnExtensionResponse, are ignored unless their shipID
 * equals the vessel's name, and are routed to the VesselSeatController on the indexed seat. Seat
 * requests start in demander_attribution_siege_auto.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class sharedVehiculeControllerScript : MonoBehaviour {

    [Header("Parametres vehicule :")]
    public GameObject vessel;
    /// <summary>
    /// Number of seats to look up under the vessel. init_seats overwrites both arrays below at
    /// Start, so values set in the inspector are discarded.
    /// </summary>
    public int Nb_Seats;
    public GameObject[] Liste_seats;
    /// <summary>
    /// Parallel to Liste_seats: true means the seat at that index is free. It is only updated
    /// locally in mono-player mode.
    /// </summary>
    public bool[] Liste_seats_libres;

    [Header("Parametres vitesse particuliers (optionnel) :")]
    public bool Parametres_vitesse_particuliers;
    public Parametre_vitesse_vehicule Parametres_vitesse;

    private GameObject localPlayer;

    /// <summary>
    /// Stays -1 until something assigns it. get_nom_pilote builds a name from it, so the default
    /// gives "remote_-1".
    /// </summary>
    public int id_pilote = -1; //user id of the player having boarded the vessel

    private List<int> liste_id_passagers;

    private SmartFox smartFox;

    private NetworkTransform motion;

    private VesselSeatController seatInstallRmScript;
    /// <summary>
    /// Seat index parsed from the last StLi message. It is set even when that message is for
    /// another vessel.
    /// </summary>
    private int seatN;
    
    /* ************************************************************************************************ */
    /* *** SMARTFOX Awake ***************************** */
    /* ************************************************************************************************ */
    private void SubscribeEvents() {
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
    }

    /// <summary>
    /// smartFox stays null when the connection is not initialized, so no listeners are added.
    /// OnDestroy checks for that null.
    /// </summary>
    void Awake() {
        if(SFS2X_Connection.IsInitialized){
            smartFox = SFS2X_Connection.Connection;
            SubscribeEvents();
        }
    }

    void OnDestroy() {
        if(smartFox != null) {
            smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
            smartFox.RemoveEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        }
    }

    void Start() {
        init_seats();

        liste_id_passagers = new List<int>();

        localPlayer = GameObject.FindWithTag("Player");

        RecordVehicule();

        if(!StaticSwitches.mode_monoplayer) {
            CheckExistingVesselPassengers();
        }
    }

    /// <summary>
    /// Each seat must be a direct child named "chair" plus a zero and the index when the index is
    /// below 10. For example, 3 gives "chair03" and 12 gives "chair12". A missing child makes Find
    /// return null, and reading .gameObject then throws.
    /// </summary>
    void init_seats() {
        Liste_seats_libres = new bool[Nb_Seats];
        Liste_seats = new GameObject[Nb_Seats];
        for( int i = 0; i < Nb_Seats; ++i){
            string nom_chair = "chair";
            if(i<10){nom_chair+="0";}
            nom_chair+=i;

            GameObject seat_i = vessel.transform.Find(nom_chair).gameObject;
            Liste_seats[i] = seat_i;
            Liste_seats_libres[i]=true;
        }
        Nb_Seats = Liste_seats.Length;
    }

    public void set_seat_libre(int index,bool is_libre) {
        Liste_seats_libres[index] = is_libre;
    }

    /// <summary>
    /// index starts at -1 and is incremented before each test, so it equals the position of the
    /// seat being tested. For [false, true, true] the result is 1. All seats occupied, or no seats,
    /// gives -1.
    /// </summary>
    int get_index_seatlibre() {
        int index = -1; //occupé par défaut
        if(Liste_seats_libres.Length>0)
        {
            foreach( bool seat_libre in Liste_seats_libres ){
                index+=1;
                if(seat_libre) {
                    return index;
                }
            }
        }
        return -1;
    }

    void Update () {

    }

    private void OnExtensionResponse(BaseEvent evt) {
        string cmd = (string) evt.Params[SFSExtension.MESSAGE_TYPE];
        ISFSObject dt = (SFSObject) evt.Params[SFSExtension.MESSAGE_DATA];
        switch (cmd) {
            // StLi: another user is seated. The user id arrives as a string and is passed on
            // unchanged.
            case "StLi" :
                string u_id = dt.GetUtfString("user_id");
                string se_id= dt.GetUtfString("seat");
                string ship_id= dt.GetUtfString("shipID");

                seatN = int.Parse(se_id);
                if(vessel!=null && vessel.name.Equals(ship_id)) {
                    seatInstallRmScript = Liste_seats[seatN].GetComponent<VesselSeatController>(); 
                
                    if(seatInstallRmScript==null) {
                        Debug.Log(" pas de script dbVesselseatmanagement ");
                    }else{
                        seatInstallRmScript.OnSeat_passager_remote(u_id);
                    }
                }
                break;
            // UpSt: a seat was granted. For another user it only shows that user seated. For the
            // local user (sid equals sfs_id) it runs the seating coroutine, with the camera
            // animation when auto is true.
            case "UpSt" :
                string siege_id2= dt.GetUtfString("seat");
                int user_id2 = dt.GetInt("sid");
                int seat_n=int.Parse(siege_id2);
                bool auto=dt.GetBool("auto");
                string ship_id2= dt.GetUtfString("shipID");
                if(vessel!=null && vessel.name.Equals(ship_id2)) {
                    VesselSeatController seatScript = Liste_seats[seat_n].GetComponent<VesselSeatController>();
                    if(seatScript!=null) {
                        if(user_id2!=StaticSwitches.sfs_id){
                            seatScript.OnSeat_passager_remote(user_id2.ToString());
                        }else{
                            StartCoroutine(attribuer_siege(seatScript,auto));
                        }
                    }
                }

            break;
            
            // DlSt: a seat was freed. The local user is skipped, as the existing note says. Unlike
            // the other cases, this one has no null check on the seat script.
            case "DlSt" :
                int user_id= dt.GetInt("sid");
                string siege_id= dt.GetUtfString("seat");
                int placeA_liberer = int.Parse(siege_id);
                string base_name = dt.GetUtfString("shipID");

                if(vessel!=null && vessel.name.Equals(base_name)) {
                    if(user_id!=StaticSwitches.sfs_id){ //déja fait côté user
                        VesselSeatController seatScript = Liste_seats[placeA_liberer].GetComponent<VesselSeatController>();
                        seatScript.OffSeat_remote(user_id);
                    }
                }
                
            break;
        }
    }

    /// <summary>
    /// When auto is true, it plays the Animation on the object named "Main Camera" and waits one
    /// second before seating. The final 0.1 s wait has nothing after it.
    /// </summary>
    IEnumerator attribuer_siege(VesselSeatController seatScript,bool auto) {
        if(auto) {
            GameObject came = GameObject.Find("Main Camera");
            came.GetComponent<Animation>().Play();
            yield return new WaitForSeconds(1f);
        }
        seatScript.attribuer_siege();
        yield return new WaitForSeconds(.1f);
    }

    public void demander_attribution_siege_auto() {
        if(StaticSwitches.mode_monoplayer) {
            // The seat is marked occupied before the one-second coroutine starts, so a second
            // request during that delay gets the next free index.
            int seatLibre = get_index_seatlibre();
            if(seatLibre!=-1) {
                VesselSeatController newSeatScript = Liste_seats[seatLibre].GetComponent<VesselSeatController>();
                if(newSeatScript!=null) {
                    set_seat_libre(seatLibre,false);
                    StartCoroutine(attribuer_siege(newSeatScript,true));
                }
            }
        }else{
            // The request carries the vessel name as shipID and the product name as base, the same
            // keys used by LaPo and GtSt.
            SFSObject obj_req = new SFSObject();
            obj_req.PutUtfString("cmd","AdStA");
            obj_req.PutUtfString("shipID",vessel.name);
            obj_req.PutUtfString("base", Application.productName);
            obj_req.PutBool("droits_u",true); //is the user allow to take a seat 
            smartFox.Send(new ExtensionRequest("AdStA",obj_req));
        }
    }

    /// <summary>
    /// Moves this component's own transform, not the vessel's. The four rotation values are used as
    /// raw quaternion x, y, z, w, in the t, u, v, w order that RecordVehicule sends.
    /// </summary>
    public void PositioningVessel(float itemX, float itemY, float itemZ, float itemT, float itemU, float itemV, float itemW) {
        transform.position = new Vector3(itemX,itemY,itemZ);
        transform.rotation = new Quaternion(itemT,itemU,itemV,itemW);
    }

    public void detacher_joueurs_sieges() {
        // Every seat must carry a VesselSeatController, because vscript is used without a null
        // check. The local player leaves through the interface's seat-off button handler, and
        // everyone else through OffSeat_siege_passager.
        for( int i = 0; i < Liste_seats.Length; i++ ){

            GameObject seat = Liste_seats[i];
            VesselSeatController vscript = seat.GetComponent<VesselSeatController>();

            if(vscript.seatBusy) {
                int sid = vscript.get_id_seater();

                if(sid==StaticSwitches.sfs_id) { 
                    GameObject gic = GameObject.FindWithTag("GlobalInterfaceController");
                    var GICS = gic.GetComponent<GlobalInterfaceController>();
                    GICS.current_interface_controller.Clic_bt_seatOff();
                }else{
                    vscript.OffSeat_siege_passager(sid);

                }
            }
        }

        // Notifies the users in the passenger list with a "StOff" object message in the last
        // joined room. The list is read only after the unseating loop above has run.
        List<int> liste_pass = get_liste_passagers();
        if(liste_pass.Count>0) {
            List<User> Userlist = new List<User>();
            foreach( int pass_id in liste_pass ){
                User userI = smartFox.UserManager.GetUserById(pass_id);
                Userlist.Add(userI);
            }
            ISFSObject wrapObj = new SFSObject();
            wrapObj.PutUtfString("_cmd","StOff");

            smartFox.Send(new ObjectMessageRequest(wrapObj,smartFox.LastJoinedRoom,Userlist));
        }
    }

    /// <summary>
    /// Returns the first seat whose seater id matches, skipping seats without a
    /// VesselSeatController, or null if no seat matches.
    /// </summary>
    public VesselSeatController get_seatScript(int player_ID) {
        foreach( GameObject chair in Liste_seats ){
            VesselSeatController vscript = chair.GetComponent<VesselSeatController>();
            if(vscript){
                if(vscript.get_id_seater() == player_ID) {
                    return vscript;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Looks up "chair00" by name rather than through Liste_seats. It returns the base
    /// VehiculeSeatController type, or null if the child or the component is missing.
    /// </summary>
    public VehiculeSeatController get_pilotseatScript() {
        VehiculeSeatController pseatScript = null;

        Transform pchair = vessel.transform.Find("chair00");

        if(pchair!=null){
            pseatScript = pchair.gameObject.GetComponent<VehiculeSeatController>();
        }

        return pseatScript;
    }

    /// <summary>
    /// The rotation is stored as quaternion components (x, y, z, w), not Euler angles, so
    /// PositioningVessel can rebuild it directly.
    /// </summary>
    public void RecordVehicule() {

        /* vehicule position : ancre */
        float itemX = vessel.transform.position.x;
        float itemY = vessel.transform.position.y;
        float itemZ = vessel.transform.position.z;
        /* vehicule rotation : ancre */
        float itemT = vessel.transform.rotation.x;
        float itemU = vessel.transform.rotation.y;
        float itemV = vessel.transform.rotation.z;
        float itemW = vessel.transform.rotation.w;

        if(StaticSwitches.mode_monoplayer){
            // In mono-player mode the pose is stored on the VesselController tagged "ntwkCtrl".
            // The entry is keyed by vessel name and carries the active scene's name.
            VesselController obj_controller = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();
            obj_controller.get_liste_positions_vessels_scenes().ajouter_ou_MAJPosVessel(
                vessel.name,
                new Vector3(itemX,itemY,itemZ),
                new Quaternion(itemT,itemU,itemV,itemW),
                UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }else{
            SFSObject req_data = new SFSObject();
            req_data.PutUtfString("cmd", "LaPo");
            req_data.PutUtfString("base", Application.productName);
            req_data.PutUtfString("shipID",vessel.name);
            req_data.PutInt("nb_seats",Nb_Seats);
            req_data.PutFloat("x", itemX);
            req_data.PutFloat("y", itemY);
            req_data.PutFloat("z", itemZ);
            req_data.PutFloat("t", itemT);
            req_data.PutFloat("u", itemU);
            req_data.PutFloat("v", itemV);
            req_data.PutFloat("w", itemW);
            smartFox.Send(new ExtensionRequest("LaPo",req_data));
        }
    }

    /// <summary>
    /// Sent once from Start, only outside mono-player mode. Occupants come back through
    /// OnExtensionResponse.
    /// </summary>
    private void CheckExistingVesselPassengers() {
        SFSObject obj_req = new SFSObject();
        obj_req.PutUtfString("cmd","GtSt");
        obj_req.PutUtfString("shipID",vessel.name);
        obj_req.PutUtfString("base",Application.productName);
        smartFox.Send(new ExtensionRequest("GtSt",obj_req));
    }

    /// <summary>
    /// Role is read from the hierarchy: a passenger sits below the vessel, while a pilot has the
    /// vessel below them. IsChildOf is also true when both transforms are the same.
    /// </summary>
    public bool is_local_player_passenger() {
        if(localPlayer.transform.IsChildOf(vessel.transform)) {
            return true;
        }
        return false;
    }

    public bool is_player_pilot(GameObject player=null) {
        if(player==null){
            player = localPlayer;
        }
        if(vessel.transform.IsChildOf(player.transform)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Remote players are found by the object name "remote_" plus their id. If no such object
    /// exists, the result is false.
    /// </summary>
    public bool is_remote_pilot(int rem_ID) {
        string remote_name = "remote_"+rem_ID;
        GameObject remotePlayer = GameObject.Find(remote_name);
        if(remotePlayer) {
            if(vessel.transform.IsChildOf(remotePlayer.transform)) {
                return true;
            }else{
                return false;
            }
        }else{
            return false;
        }
    }

    public string get_nom_pilote(){
        string obj_name = "remote_"+id_pilote;
        return obj_name;
    }

    /// <summary>
    /// The list allows duplicates, and Remove deletes only the first matching id.
    /// </summary>
    public void ajouter_liste_passager(int id) {
        liste_id_passagers.Add(id);
    }
    public void supprimer_liste_passager(int id) {
        liste_id_passagers.Remove(id);
    }

    public bool is_remote_passenger_of_vessel(int rem_Id) {
        return liste_id_passagers.Contains(rem_Id);
    }

    /// <summary>
    /// Returns the live list, not a copy, so callers that change it change this object's state.
    /// </summary>
    public List<int> get_liste_passagers(){
        return liste_id_passagers;
    }

    public void OnConnectionLost(BaseEvent evt) {
        User deconnectedUser = evt.Params.ContainsKey("user") ? (User)evt.Params["user"] : null;
        if(deconnectedUser != null && deconnectedUser.Id!=StaticSwitches.sfs_id) {
            string remote_player_name = "remote_"+deconnectedUser.Id;
            GameObject deconnectedPlayer = GameObject.Find(remote_player_name);
            if(deconnectedPlayer) {
                // Pilot case: every seat lies under the vessel, which lies under this player, so
                // the first seat checked (index 0) matches and is freed.
                if(vessel.transform.IsChildOf(deconnectedPlayer.transform)) {//Cas où le pilote quitte le jeu
                    for (int i = 0; i < Nb_Seats; i++) {
                        GameObject seat = Liste_seats[i];
                        if(seat.transform.IsChildOf(deconnectedPlayer.transform)) {
                            VesselSeatController seat_script = seat.GetComponent<VesselSeatController>();
                            seat_script.OffSeat_siege_passager(deconnectedUser.Id);
                            break;
                        }
                    }
                }else if(deconnectedPlayer.transform.IsChildOf(vessel.transform)) {//Cas où le passager du vessel quitte le jeu
                    for (int i = 0; i < Nb_Seats; i++) {
                        GameObject seat = Liste_seats[i];
                        if(deconnectedPlayer.transform.IsChildOf(seat.transform)) {
                            VesselSeatController seat_script = seat.GetComponent<VesselSeatController>();
                            seat_script.OffSeat_siege_passager(deconnectedUser.Id);
                            Destroy(deconnectedPlayer);
                            break;
                        }
                    }
                }
            }
        }
        // This runs on every connection-lost event, even one without a matching user. It removes
        // all listeners on the shared connection, not only this script's two.
        smartFox.RemoveAllEventListeners();
    }
}
