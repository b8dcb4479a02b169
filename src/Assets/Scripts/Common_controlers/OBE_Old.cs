/*
 * Lets the local player enter and leave an out-of-body state, and shows the same state for remote
 * players through SmartFoxServer extension messages. EtherOn spawns an etheric body under the
 * player root, leaves the formal avatar standing where it was, and sends "ObSa". EtherOff sets
 * moveBack, so that Update calls MoveToPoint each frame to pull the player back to the formal
 * body; on arrival MoveToPoint undoes the setup and sends "ObSo". OnExtensionResponse splits each
 * remote "remote_<id>" object into a standby formal renamed "formalRemote_<id>" and a new etheric
 * body that takes over the "remote_<id>" name, and reverses this later. The name swap, ether_on,
 * moveBack, reintegrer_formal and formal are the state these paths share; Awake must subscribe
 * before Update pumps ProcessEvents, and Start must have found its references before EtherOn runs.
 */
using UnityEngine;
using System.Collections;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

/// <summary>
/// ExecuteInEditMode makes Unity also run Awake, Start and Update in the editor outside play mode,
/// so the tag lookups in Start and the event pump in Update run there too.
/// </summary>
[ExecuteInEditMode]
public class obe : MonoBehaviour
{
    /// <summary>
    /// Units per second that MoveToPoint moves the player toward the formal body; at 100 and 60
    /// frames per second one step is about 1.67 units.
    /// </summary>
    public float reintegrationSpeed = 100; // Vitesse à laquelle les formels se réintègrent.

    /// <summary>
    /// Local prefab pairs are chosen by SelectLocalTypeAndGenre from avatar type and genre; type A
    /// has only a male pair.
    /// </summary>
    [Header("Prefabs local players (formels + etheriques) :")]
    public GameObject formel_Loc_A_M;
    public GameObject etheric_Loc_A_M;

    public GameObject formel_Loc_B_M;
    public GameObject etheric_Loc_B_M;

    public GameObject formel_Loc_B_F;
    public GameObject etheric_Loc_B_F;

    public GameObject formel_Loc_C_M;
    public GameObject etheric_Loc_C_M;

    public GameObject formel_Loc_C_F;
    public GameObject etheric_Loc_C_F;

    public GameObject formel_Loc_D_M;
    public GameObject etheric_Loc_D_M;

    public GameObject formel_Loc_D_F;
    public GameObject etheric_Loc_D_F;

    public GameObject formel_Loc_E_M;
    public GameObject etheric_Loc_E_M;

    public GameObject formel_Loc_E_F;
    public GameObject etheric_Loc_E_F;

    /// <summary>
    /// Only the etheric_Rem_* prefabs are picked, by SelectRemoteTypeAndGenre, when a remote
    /// player's body is split.
    /// </summary>
    [Header("Prefabs remote players (formels + etheriques) :")]
    public GameObject formel_Rem_A_M;
    public GameObject etheric_Rem_A_M;

    public GameObject formel_Rem_B_M;
    public GameObject etheric_Rem_B_M;

    public GameObject formel_Rem_B_F;
    public GameObject etheric_Rem_B_F;

    public GameObject formel_Rem_C_M;
    public GameObject etheric_Rem_C_M;

    public GameObject formel_Rem_C_F;
    public GameObject etheric_Rem_C_F;

    public GameObject formel_Rem_D_M;
    public GameObject etheric_Rem_D_M;

    public GameObject formel_Rem_D_F;
    public GameObject etheric_Rem_D_F;

    public GameObject formel_Rem_E_M;
    public GameObject etheric_Rem_E_M;

    public GameObject formel_Rem_E_F;
    public GameObject etheric_Rem_E_F;

    [Header("Parametres :")]
    public GameObject flashPrefab;
    /// <summary>
    /// Added to the body position when an etheric body is spawned in EtherOn and
    /// StartRemoteSplitting; create_etheric_body_remote does not add it.
    /// </summary>
    public Vector3 etherOffset;

    /// <summary>
    /// Object tagged "Player", found in Start; its CharacterController is what MoveToPoint moves.
    /// </summary>
    private GameObject local_player;
    /// <summary>
    /// etheric holds the prefab chosen by SelectLocalTypeAndGenre; it keeps its old value if no
    /// case matches.
    /// </summary>
    private GameObject etheric, formel;
    private GameObject cam;
    /// <summary>
    /// Set by EtherOff, or by the "formal" response after a reload; Update calls MoveToPoint only
    /// while this and ether_on are both true, and arrival clears it.
    /// </summary>
    private bool moveBack;

    /// <summary>
    /// Root pose captured at EtherOn and sent in "ObSa", so others can place the standby body.
    /// </summary>
    private Vector3 formalPos = Vector3.zero;
    private Quaternion formalRot = Quaternion.identity;
    private Vector3 formallocalPos;
    private Vector3 moveDirection = Vector3.zero;

    private Effet_OBE glowScrpt;
    private GameObject ethericCreature;
    /// <summary>
    /// Detached local avatar (tag "localAvatar") that the player returns to; when EtherOff finds it
    /// null, it is rebuilt through the "formal" response.
    /// </summary>
    private GameObject formal;

    private AvatarAnimController formalSimpleScrpt;
    private MoveController playerMavUnvMove_script;
    private Animator formalanim;
    private AvatarAnimController etherSimpleScrpt;
    private CharacterController char_controller;
    private NetworkTransformSender ntwtrsender;
    /// <summary>
    /// Fly flag as it was before EtherOn forced it on; on arrival MoveToPoint switches fly off only
    /// if it was off before.
    /// </summary>
    private bool activation_fly_original;

    /// <summary>
    /// True from EtherOn until arrival in MoveToPoint; the "oball" handler checks it so that a
    /// toggle never runs twice.
    /// </summary>
    public bool ether_on = false;
    /// <summary>
    /// Set when EtherOff has no formal body to return to; the next "formal" response clears it and
    /// starts the return.
    /// </summary>
    private bool reintegrer_formal = false;

    private VesselController VessCtrler;
    private Vitesse vitesse_controller;
    private SpellController spell_controller;

    // Reference Sfs
    private SmartFox smartFox = new SmartFox();

    /// <summary>
    /// Called only from Awake, and only for the shared connection, so the handlers are added once
    /// per component.
    /// </summary>
    private void SubscribeEvents()
    {
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        smartFox.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserLeaveRoom);
    }

    void Awake()
    {
        // Without an initialized connection no handler is added, so server responses never reach
        // this component.
        if (SFS2X_Connection.IsInitialized)
        {
            smartFox = SFS2X_Connection.Connection;
            // We handle SmartFoxServer events in this class along with the MoveController class
            SubscribeEvents();
        }
    }
    // Use this for initialization
    void Start()
    {
        // These tagged objects must exist when Start runs; FindWithTag returns null otherwise and
        // the GetComponent calls after it would throw.
        local_player = GameObject.FindGameObjectWithTag("Player");
        cam = GameObject.FindWithTag("MainCamera");
        glowScrpt = cam.GetComponent<Effet_OBE>();

        //character controller :
        char_controller = local_player.transform.GetComponent<CharacterController>();

        // VesselController, Vitesse and SpellController all come from the same object tagged
        // "ntwkCtrl".
        VessCtrler = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();

        vitesse_controller = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<Vitesse>();

        spell_controller = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<SpellController>();
    }

    // Update is called once per frame
    void Update()
    {
        // The return needs both flags, so clearing ether_on on arrival also stops the per-frame
        // calls.
        if (ether_on && moveBack)
        {
            MoveToPoint();

        }
        // ProcessEvents dispatches queued server events, so OnExtensionResponse and
        // OnUserLeaveRoom run inside Update.
        if (smartFox != null)
        {
            smartFox.ProcessEvents();
        }
    }

    // Toute la séquence pour activer l'ether :
	
	
	/*
	############################################################################################# 	
	 EtherOn
	#############################################################################################
	*/
    public void EtherOn()
    {
        // Set first, so that a second "oball" activation during this call is ignored.
        ether_on = true;
        // The pose is taken from the player root before the formal avatar is detached from it.
        formalPos = local_player.transform.position;
        formalRot = local_player.transform.rotation;

        // The formal avatar is looked up by tag, and it has to exist; it is the body the player
        // later returns to.
        formal = GameObject.FindGameObjectWithTag("localAvatar");
        formallocalPos = formal.transform.localPosition;
        formalSimpleScrpt = formal.GetComponent<AvatarAnimController>();
        string genre = StaticSwitches.avatarGenre;
        string type = StaticSwitches.avatarType; 
        // Type and genre come from StaticSwitches; a pair that matches no case leaves etheric as
        // it was, which is null on the first use.
        SelectLocalTypeAndGenre(type, genre);
        // Spawned at the player position plus etherOffset, with the player rotation.
        ethericCreature = Instantiate(etheric, local_player.transform.position + etherOffset, local_player.transform.rotation) as GameObject;
        Animator ethericAnimator = ethericCreature.GetComponent<Animator>();
        if (ethericAnimator != null)
        {
            // The "Ether" animator bool is set only when the prefab has an Animator.
            ethericAnimator.SetBool("Ether", true);
        }
        flashPrefab.SetActive(true);
        glowScrpt.enabled = true;
        playerMavUnvMove_script = local_player.GetComponent<MoveController>();
        // The formal body is frozen and its controller disabled; then it is unparented so that it
        // stays at this world position while the root moves with its new etheric child.
        formalSimpleScrpt.Obe_avatar(true);
        formalSimpleScrpt.enabled = false;
        formal.transform.parent = null;
        ethericCreature.transform.parent = local_player.transform;

        // The same MoveController call runs again on arrival in MoveToPoint.
        playerMavUnvMove_script.start_stop_Obe();

        // The sender is cached here because MoveToPoint refreshes it again after the etheric body
        // is removed.
        ntwtrsender = local_player.GetComponent<NetworkTransformSender>();
        ntwtrsender.MAJ_AnimationController();

        // Layer 9 while the player is etheric; EtherOff sets 11 during the return and arrival sets
        // 0.
        local_player.transform.gameObject.layer = 9;
        // "ObSa" carries the pose captured before the split and the formal body's current movement
        // animation number.
        if (!StaticSwitches.mode_monoplayer)
            this.SendOBE_Start(formalPos, formalRot, type, genre, formalSimpleScrpt.get_no_current_anim_mvnt());
        // Spell state goes into ether mode (true) for the local sfs_id; MoveToPoint calls it with
        // false on arrival.
        spell_controller.gestion_spells_etherOnOff(StaticSwitches.sfs_id,local_player, formal, true);
        vitesse_controller.activate_vitesse_avatar();
        // The flag is saved before it is forced on, so that arrival can restore it.
        activation_fly_original = playerMavUnvMove_script.activate_fly;
        
        if(activation_fly_original==false)
            playerMavUnvMove_script.activate_fly = true;

        // The formal body's root joins DontDestroyOnLoadManager's list; MoveToPoint removes it
        // again on arrival.
        DontDestroyOnLoadManager.add_to_list__objects_to_destroy(formal.transform.root.gameObject);
    }
    // Toute la séquence pour désactiver l'ether :




	/*
	############################################################################################# 	
	 EtherOff
	#############################################################################################
	*/	
    public void EtherOff()
    {
        // Layer 11 marks the return phase, until MoveToPoint sets 0.
        local_player.transform.gameObject.layer = 11;

        // If a vehicle is linked to the player, the seat is left through the current interface
        // before the return starts.
        if (VehiculeSeatController.vehicule_linked_to_player != null)
        {
            GameObject GlobalICGameObject = GameObject.FindWithTag("GlobalInterfaceController");
            GlobalInterfaceController global_ic_ctrl = GlobalICGameObject.GetComponent<GlobalInterfaceController>();
            global_ic_ctrl.current_interface_controller.Clic_bt_seatOff();
        }

        // With no formal body, the body is reloaded through ChargerFormalScene_Obe;
        // reintegrer_formal then makes the "formal" response start the return.
        if (formal == null)
        {
            reintegrer_formal = true;
            MultiSceneControler multisceneScript = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<MultiSceneControler>();
            multisceneScript.ChargerFormalScene_Obe();
        }
        else
        {
            // The flash is turned on and off in the same frame.
            flashPrefab.SetActive(true);
            flashPrefab.SetActive(false);
            // From now on Update calls MoveToPoint each frame, because ether_on is still true.
            moveBack = true;
        }
    }

    void MoveToPoint()
    {
        // Vector from the player root to the formal body; its length is the distance left to
        // cover.
        Vector3 movDiff = formal.transform.position - local_player.transform.position;
        float distanceBefore = Vector3.Distance(formal.transform.position, local_player.transform.position);
        // The player counts as arrived within 0.3 units; the steps below reverse EtherOn.
        if (distanceBefore < 0.3)
        {
            // The formal root leaves the destroy list before it is reparented to the player.
            DontDestroyOnLoadManager.remove_from_list__objects_to_destroy(formal.transform.root.gameObject);
            spell_controller.gestion_spells_etherOnOff(StaticSwitches.sfs_id, local_player, formal, false);

            // Snapping to the player closes the remaining gap of up to 0.3 units before the body
            // is reattached.
            formal.transform.position = local_player.transform.position;
            ether_on = false;            
            flashPrefab.SetActive(false);
            glowScrpt.enabled = false;
            // Removes the etheric body by tag and, in multiplayer, sends "ObSo"; ether_on is
            // already false, so Update stops calling this method.
            DestroyEthericBody();
            ntwtrsender.MAJ_AnimationController();
            // Reparented with the player rotation, which reverses the detachment done in EtherOn.
            formal.transform.parent = local_player.transform;
            formal.transform.rotation = local_player.transform.rotation;
            formalSimpleScrpt.enabled = true;
            formalSimpleScrpt.Obe_avatar(false);
            playerMavUnvMove_script.start_stop_Obe();
            moveBack = false;
            // Layer 0 ends the return phase that began with layer 11.
            local_player.transform.gameObject.layer = 0;
            
            // Fly is switched off only if EtherOn had forced it on.
            if (activation_fly_original == false)
                playerMavUnvMove_script.activate_fly = false;
        }
        else
        {
            LastmovDiff = movDiff;
            // Step length is reintegrationSpeed times deltaTime: at 100 and 0.02 s that is 2
            // units, so 10 units left gives a 2-unit step.
            Vector3 moveDirection = movDiff.normalized * reintegrationSpeed * Time.deltaTime;

            // The squared lengths are compared to avoid overshooting: with 1.5 units left, 4 >
            // 2.25, so the player moves exactly movDiff and arrives on the next frame.
            if (moveDirection.sqrMagnitude < movDiff.sqrMagnitude)
            {
                // CharacterController.Move respects collisions and can stop short; the next frame
                // just tries again.
                char_controller.Move(moveDirection);
            }
            else
            {
                char_controller.Move(movDiff);
            }
        }
    }
    Vector3 LastmovDiff;

    //Supression du corpers éthérique instantiés :
    void DestroyEthericBody()
    {
        // The local name hides the ethericCreature field; the body is found by tag "LocalEther",
        // so the local etheric prefab must carry that tag.
        GameObject ethericCreature = GameObject.FindWithTag("LocalEther");

        if (ethericCreature != null)
        {
            // Immediate destruction removes the body in this frame, before MoveToPoint refreshes
            // the animation sender; if no body is found, no "ObSo" is sent.
            DestroyImmediate(ethericCreature);
            if (!StaticSwitches.mode_monoplayer)
                this.SendOBE_Stop();
        }
    }




	/*
	############################################################################################# 	
	 SelectLocalTypeAndGenre
	#############################################################################################
	*/
    //Sélection des corps éthériques en fonction du type d'avatar du player :
    void SelectLocalTypeAndGenre(string type, string genre)
    {
        // Example: type "C" with genre "F" selects formel_Loc_C_F and etheric_Loc_C_F, and type A
        // ignores genre. Case B tests the genre parameter and the other cases read
        // StaticSwitches.avatarGenre, which is the value EtherOn passes anyway.
        switch (type)
        {
            case "A":
                {
                    formel = formel_Loc_A_M;
                    etheric = etheric_Loc_A_M;
                    break;
                }
            case "B":
                {
                    if (genre.Equals("M"))
                    {
                        formel = formel_Loc_B_M;
                        etheric = etheric_Loc_B_M;
                    }
                    else if (StaticSwitches.avatarGenre.Equals("F"))
                    {
                        formel = formel_Loc_B_F;
                        etheric = etheric_Loc_B_F;
                    }
                    break;
                }
            case "C":
                {
                    if (StaticSwitches.avatarGenre.Equals("M"))
                    {
                        formel = formel_Loc_C_M;
                        etheric = etheric_Loc_C_M;
                    }
                    else if (StaticSwitches.avatarGenre.Equals("F"))
                    {
                        formel = formel_Loc_C_F;
                        etheric = etheric_Loc_C_F;
                    }
                    break;
                }
            case "D":
                {
                    if (StaticSwitches.avatarGenre.Equals("M"))
                    {
                        formel = formel_Loc_D_M;
                        etheric = etheric_Loc_D_M;
                    }
                    else if (StaticSwitches.avatarGenre.Equals("F"))
                    {
                        formel = formel_Loc_D_F;
                        etheric = etheric_Loc_D_F;
                    }
                    break;
                }
            case "E":
                {
                    if (StaticSwitches.avatarGenre.Equals("M"))
                    {
                        formel = formel_Loc_E_M;
                        etheric = etheric_Loc_E_M;
                    }
                    else if (StaticSwitches.avatarGenre.Equals("F"))
                    {
                        formel = formel_Loc_E_F;
                        etheric = etheric_Loc_E_F;
                    }
                    break;
                }
        }
    }

    // Toutes les fonctions permettant de gérer les splooter-OBE remote :

    // Seeeeeend...
    void SendOBE_Start(Vector3 pos, Quaternion rot, string type, string genre, int no_anim)
    {
        // "cmd" repeats the extension name; x/y/z hold the position, t/u/v/w the quaternion
        // components, "an" the animation number and "nom_sc" the active scene name.
        SFSObject sfsObject = new SFSObject();
        sfsObject.PutUtfString("cmd", "ObSa");
        sfsObject.PutUtfString("type", type);
        sfsObject.PutUtfString("genre", genre);
        sfsObject.PutFloat("x", pos.x);
        sfsObject.PutFloat("y", pos.y);
        sfsObject.PutFloat("z", pos.z);
        sfsObject.PutFloat("t", rot.x);
        sfsObject.PutFloat("u", rot.y);
        sfsObject.PutFloat("v", rot.z);
        sfsObject.PutFloat("w", rot.w);
        sfsObject.PutInt("an", no_anim);
        sfsObject.PutUtfString("nom_sc", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        smartFox.Send(new ExtensionRequest("ObSa", sfsObject));
    }

    /// <summary>
    /// Carries only the command, with no position or id.
    /// </summary>
    void SendOBE_Stop()
    {
        SFSObject sfsObject = new SFSObject();
        sfsObject.PutUtfString("cmd", "ObSo");
        smartFox.Send(new ExtensionRequest("ObSo", sfsObject));
    }

    /// <summary>
    /// Sends "ObAll" with the flag; "oball" responses are handled in OnExtensionResponse.
    /// </summary>
    public void SendOBEforall(bool activer)
    {
        SFSObject sfsObject = new SFSObject();
        sfsObject.PutUtfString("cmd", "ObAll");
        sfsObject.PutBool("activer", activer);
        smartFox.Send(new ExtensionRequest("ObAll", sfsObject));
    }

    /// <summary>
    /// The request is sent only while a "LocalEther" child exists under the player; the "formal"
    /// response rebuilds the local formal body.
    /// </summary>
    public void RequestFormalBodyInScene()
    {
        GameObject etherBody = Tools_modele.FindInChildrenwithTag(local_player, "LocalEther");
        if (etherBody != null)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutUtfString("cmd", "formal");
            smartFox.Send(new ExtensionRequest("formal", sfsObject));
        }
    }

    /// <summary>
    /// Every response has "cmd" and "params"; the received names are lowercase and differ from the
    /// names sent.
    /// </summary>
    public void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params["cmd"];
        ISFSObject dataObject = (SFSObject)evt.Params["params"];
        switch (cmd)
        {
            // Turns on only when off and off only when on, and updates the "OBE" interface button
            // to match.
            case "oball":
                {
                    bool activer = dataObject.GetBool("activer");
                    if (activer == true)
                    {
                        if (ether_on == false)
                        {
                            EtherOn();
                            GameObject GlobalICGameObject = GameObject.FindWithTag("GlobalInterfaceController");
                            GlobalInterfaceController global_ic_ctrl = GlobalICGameObject.GetComponent<GlobalInterfaceController>();
                            global_ic_ctrl.current_interface_controller.MAJ_Bt_Effect("OBE", true);
                        }
                    }
                    else if (ether_on == true)
                    {
                        EtherOff();
                        GameObject GlobalICGameObject = GameObject.FindWithTag("GlobalInterfaceController");
                        GlobalInterfaceController global_ic_ctrl = GlobalICGameObject.GetComponent<GlobalInterfaceController>();
                        global_ic_ctrl.current_interface_controller.MAJ_Bt_Effect("OBE", false);
                    }
                }
                break;
            // The local formal body is rebuilt with PlayersSpawnController on this object and
            // frozen as in EtherOn; if EtherOff was waiting for it, the return starts.
            case "formal":
                {
                    int rem_id = dataObject.GetInt("sid");
                    string room_name = dataObject.GetUtfString("name");
                    int room_id = dataObject.GetInt("room_id");

                    string type = dataObject.GetUtfString("type");
                    string genre = dataObject.GetUtfString("genre");

                    float px = dataObject.GetFloat("x");
                    float py = dataObject.GetFloat("y");
                    float pz = dataObject.GetFloat("z");

                    float rx = dataObject.GetFloat("t");
                    float ry = dataObject.GetFloat("u");
                    float rz = dataObject.GetFloat("v");
                    float rw = dataObject.GetFloat("w");

                    int wings = dataObject.GetInt("wings");
                    int anim = dataObject.GetInt("anim");
                    Transform new_local_formal_transform = GetComponent<PlayersSpawnController>().CreateLocalFormal(genre, type, px, py, pz, rx, ry, rz, rw);
                    formal = new_local_formal_transform.gameObject;
                    formalSimpleScrpt = formal.GetComponent<AvatarAnimController>();
                    playerMavUnvMove_script = local_player.GetComponent<MoveController>();
                    formalSimpleScrpt.Obe_avatar(true);
                    formalSimpleScrpt.enabled = false;
                    playerMavUnvMove_script.start_stop_Obe();

                    if (reintegrer_formal)
                    {
                        reintegrer_formal = false;
                        moveBack = true;
                    }
                }
                break;
            // Splits the sender's remote body at once, except when the message concerns this
            // client's own sfs_id.
            case "oba":
                {
                    int rem_id = dataObject.GetInt("sid");
                    string room_name = dataObject.GetUtfString("name");
                    int room_id = dataObject.GetInt("room_id");

                    string type = dataObject.GetUtfString("type");
                    string genre = dataObject.GetUtfString("genre");

                    float px = dataObject.GetFloat("x");
                    float py = dataObject.GetFloat("y");
                    float pz = dataObject.GetFloat("z");

                    float rx = dataObject.GetFloat("t");
                    float ry = dataObject.GetFloat("u");
                    float rz = dataObject.GetFloat("v");
                    float rw = dataObject.GetFloat("w");

                    Vector3 RemPos = new Vector3(px, py, pz);
                    Quaternion RemRot = new Quaternion(rx, ry, rz, rw);

                    // Soustraction des remotes en fonction de leur genre et type :
                    if (rem_id != StaticSwitches.sfs_id)
                        StartRemoteSplitting(rem_id, type, genre, RemPos, RemRot);
                }
                break;

            // Ignores this client and remote passengers of a vessel in translation. Without a
            // standby "formalRemote_<id>", the remote plays the given animation and is split 2
            // seconds later; with one, only the visible "remote_<id>" is swapped for an etheric
            // body.
            case "obu":
                {
                    int obuOwnerId = dataObject.GetInt("sid");
                    string room_name = dataObject.GetUtfString("name");
                    int room_id = dataObject.GetInt("room_id");

                    string type = dataObject.GetUtfString("type");
                    string genre = dataObject.GetUtfString("genre");

                    float px = dataObject.GetFloat("x");
                    float py = dataObject.GetFloat("y");
                    float pz = dataObject.GetFloat("z");

                    float rx = dataObject.GetFloat("t");
                    float ry = dataObject.GetFloat("u");
                    float rz = dataObject.GetFloat("v");
                    float rw = dataObject.GetFloat("w");

                    int wings = dataObject.GetInt("wings");

                    int forwardMvnt = dataObject.GetInt("anim");
                    if ((!VessCtrler.is_remote_passenger_of_vesselInTranslation(obuOwnerId))&&(obuOwnerId != StaticSwitches.sfs_id))
                    {
                        string nomFormal = "formalRemote_" + obuOwnerId;
                        GameObject alreadyFormal = GameObject.Find(nomFormal);

                        if (alreadyFormal == null)
                        {
                            Vector3 RemPos = new Vector3(px, py, pz);
                            Quaternion RemRot = new Quaternion(rx, ry, rz, rw);
                            string nomPlayerConnected = "remote_" + obuOwnerId;
                            GameObject actualPlayerConnected = GameObject.Find(nomPlayerConnected);

                            if (actualPlayerConnected != null)
                            {
                                AvatarAnimController actualPlayerConnectedWings = actualPlayerConnected.GetComponent<AvatarAnimController>();
                                actualPlayerConnectedWings.playAnimation_remote(forwardMvnt);
                            }
                            StartCoroutine(DelayedRemoteSplit(2f, obuOwnerId, obuOwnerId, type, genre, RemPos, RemRot));
                        }
                        else
                        {
                            create_etheric_body_remote(obuOwnerId, type, genre);
                        }
                    }
                }
                break;

            // Remote reintegration waits 2.5 seconds, and is skipped for this client's own id.
            case "obo":
                {
                    int obuOwnerId = dataObject.GetInt("sid");
                    string room_name = dataObject.GetUtfString("name");
                    int room_id = dataObject.GetInt("room_id");

                    if (obuOwnerId != StaticSwitches.sfs_id)
                        StartCoroutine(DelayedReintegrateTheRemoteFormal(2.5f, obuOwnerId));
                }
                break;

            // Only the standby formal is removed here; "remote_<id>" objects are handled by
            // OnUserLeaveRoom.
            case "usrleave":
                {
                    int userId = dataObject.GetInt("sid");
                    string nomFormal = "formalRemote_" + userId;
                    GameObject formalAvatar = GameObject.Find(nomFormal);

                    if (formalAvatar != null)
                    {
                        Destroy(formalAvatar);
                    }
                }
                break;
        }
    }


    /// <summary>
    /// The caller passes the same id twice; right after the split the remote player is asked to
    /// send its transform.
    /// </summary>
    IEnumerator DelayedRemoteSplit(float sec, int obuOwnerId, int remID, string hierarchy, string gender, Vector3 formal_pos, Quaternion formal_rot)
    {
        yield return new WaitForSeconds(sec);
        StartRemoteSplitting(remID, hierarchy, gender, formal_pos, formal_rot);
        GameObject ntwrkCtrlr = GameObject.FindWithTag("ntwkCtrl");
        ntwrkCtrlr.GetComponent<NetworkController>().ForceRemotePlayerToSendTransform(obuOwnerId);
    }

    /// <summary>
    /// Waits the given delay and then calls ReintegrateTheRemoteFormal.
    /// </summary>
    IEnumerator DelayedReintegrateTheRemoteFormal(float sec, int obuOwnerId)
    {
        yield return new WaitForSeconds(sec);
        ReintegrateTheRemoteFormal(obuOwnerId);
    }



    // Creation du corps etherique en watch-mode :
    void create_etheric_body_remote(int obuOwnerId, string hierarchy, string gender)
    {
        // Replaces the "remote_<id>" object with an etheric body at the same pose, without
        // etherOffset; it takes the same name and the "Humanoid" tag.
        string nomFormel = "remote_" + obuOwnerId;
        GameObject actualFormal = GameObject.Find(nomFormel);

        if (actualFormal != null)
        {
            GameObject ethericPrefab = SelectRemoteTypeAndGenre(hierarchy, gender);
            GameObject remoteEther = Instantiate(ethericPrefab, actualFormal.transform.position, actualFormal.transform.rotation) as GameObject;

            /*** Animator ***/
            Animator remoteEtherAnimator = remoteEther.GetComponent<Animator>();
            if (remoteEtherAnimator != null)
            {
                remoteEtherAnimator.SetBool("Ether", true);
            }

            /*** Finalisation creation avatar Ether ***/
            remoteEther.name = nomFormel;
            remoteEther.tag = "Humanoid";

            // Immediate destruction ensures that a later Find for "remote_<id>" returns only the
            // new etheric body.
            DestroyImmediate(actualFormal);
        }

    }



    // On soustrait l'avatar d'un remote en envoyant ce fameux éther dans la nature :
    void StartRemoteSplitting(int remID, string hierarchy, string gender, Vector3 formal_pos, Quaternion formal_rot)
    {
        // Does nothing if no "remote_<id>" object exists when this runs, for example after the
        // 2-second delay.
        string nomFormel = "remote_" + remID;
        GameObject actualFormal = GameObject.Find(nomFormel);

        if (actualFormal != null)
        {
            // The body is placed at the server pose, and its receiver is disabled so network
            // updates stop moving it.
            actualFormal.transform.position = formal_pos;
            actualFormal.transform.rotation = formal_rot;
            actualFormal.GetComponent<NetworkTransformReceiver>().enabled = false;
            actualFormal.GetComponent<AvatarAnimController>().Obe_avatar(true);

            GameObject ethericPrefab = SelectRemoteTypeAndGenre(hierarchy, gender);
            GameObject remoteEther = Instantiate(ethericPrefab, actualFormal.transform.position + etherOffset, actualFormal.transform.rotation) as GameObject;

            /*** Animator ***/
            Animator remoteEtherAnimator = remoteEther.GetComponent<Animator>();
            if (remoteEtherAnimator != null)
            {
                remoteEtherAnimator.SetBool("Ether", true);
            }

            // The name is copied only when the etheric prefab has Profil_avatar; the formal body
            // is then expected to have one too.
            if (remoteEther.GetComponent<Profil_avatar>() != null)
            {
                string username = actualFormal.GetComponent<Profil_avatar>().GetAvatarName();
                remoteEther.GetComponent<Profil_avatar>().SetAvatarName(username);
            }

            /*** Finalisation creation avatar Ether ***/
            remoteEther.name = "remote_" + remID;
            remoteEther.tag = "Humanoid";

            /*** On change le nom du formel en "formalRemote_" + remID ***/
            actualFormal.name = "formalRemote_" + remID;
            actualFormal.tag = "Standby";
            NetworkTransformReceiver lastNtwrkForml = actualFormal.GetComponent<NetworkTransformReceiver>();
            lastNtwrkForml.enabled = false;
            // The etheric body's receiver starts taking the remote's transform stream.
            NetworkTransformReceiver currentEthericNtwrkForml = remoteEther.GetComponent<NetworkTransformReceiver>();
            currentEthericNtwrkForml.enabled = true;
            currentEthericNtwrkForml.StartReceiving();

            // Spell state goes into ether mode for the remote id, with the etheric body and the
            // standby formal.
            spell_controller.gestion_spells_etherOnOff(remID, remoteEther, actualFormal, true);
        }

    }
    // On reintegre l'ether d'un remote pour lui rendre sa véritable forme :
    void ReintegrateTheRemoteFormal(int rem_id)
    {
        //on cherche le formel
        string nomFormel = "formalRemote_" + rem_id;
        // Reverses StartRemoteSplitting; nothing happens when no standby formal exists.
        GameObject actualHumanFormal = GameObject.Find(nomFormel);

        //on cherche le remote et on le detruit
        string remoteNameEther = "remote_" + rem_id;
        GameObject etherEthericFormal = GameObject.Find(remoteNameEther);

        if (actualHumanFormal != null)
        {
            AvatarAnimController actualHumanFormal_script = actualHumanFormal.GetComponent<AvatarAnimController>();
            actualHumanFormal_script.enabled = true;
            actualHumanFormal_script.Obe_avatar(false);
            actualHumanFormal.name = "remote_" + rem_id;
            actualHumanFormal.tag = "Humanoid";
            // The etheric "remote_<id>" is expected to exist whenever the standby formal does,
            // because its receiver is used without a null check.
            NetworkTransformReceiver etherEthericFormal_ntwrkTrRcvr = etherEthericFormal.GetComponent<NetworkTransformReceiver>();
            etherEthericFormal_ntwrkTrRcvr.enabled = false;

            NetworkTransformReceiver ntwrkTrRcvr = actualHumanFormal.GetComponent<NetworkTransformReceiver>();
            ntwrkTrRcvr.enabled = true;
            // The restored body resumes receiving the remote's transforms.
            ntwrkTrRcvr.StartReceiving();
            spell_controller.gestion_spells_etherOnOff(rem_id, etherEthericFormal, actualHumanFormal, false);

            // Destroy takes effect at the end of the frame, so until then two objects are named
            // "remote_<id>".
            Destroy(etherEthericFormal);
        }

    }

    //selection du corps etherique appelé :
    GameObject SelectRemoteTypeAndGenre(string type, string genre)
    {
        // An unmatched genre returns null; an unknown type falls to the E prefabs, so "Z" with "F"
        // gives etheric_Rem_E_F. Every call writes type and genre to the log.
        GameObject ethericForm = null;

        Debug.Log("type = "+type+", genre = "+genre);
        switch (type)
        {
            case "A":
                {
                    ethericForm = etheric_Rem_A_M;
                    break;
                }
            case "B":
                {
                    if (genre.Equals("M"))
                    {
                        ethericForm = etheric_Rem_B_M;
                    }
                    else if (genre.Equals("F"))
                    {
                        ethericForm = etheric_Rem_B_F;
                    }
                    break;
                }
            case "C":
                {
                    if (genre.Equals("M"))
                    {
                        ethericForm = etheric_Rem_C_M;
                    }
                    else if (genre.Equals("F"))
                    {
                        ethericForm = etheric_Rem_C_F;
                    }
                    break;
                }
             case "D":
                {
                    if (genre.Equals("M"))
                    {
                        ethericForm = etheric_Rem_D_M;
                    }
                    else if (genre.Equals("F"))
                    {
                        ethericForm = etheric_Rem_D_F;
                    }
                    break;
                }
           case "E":
                {
                    if (genre.Equals("M"))
                    {
                        ethericForm = etheric_Rem_E_M;
                    }
                    else if (genre.Equals("F"))
                    {
                        ethericForm = etheric_Rem_E_F;
                    }
                    break;
                }
           default:
                {
                    if (genre.Equals("M"))
                    {
                        ethericForm = etheric_Rem_E_M;
                    }
                    else if (genre.Equals("F"))
                    {
                        ethericForm = etheric_Rem_E_F;
                    }
                    break;
                }
        }

        return ethericForm;

    }

    public void OnUserLeaveRoom(BaseEvent evt)
    {
        // A "remote_<id>" object is destroyed only when tagged "RemEther", whereas the etheric
        // bodies this class creates are tagged "Humanoid"; a standby "formalRemote_<id>" is always
        // destroyed.
        User user = (User)evt.Params["user"];
        GameObject remote = GameObject.Find("remote_" + user.Id);
        if (remote != null)
        {
            if (remote.tag.Equals("RemEther"))
            {
                Destroy(remote);
            }
        }
        GameObject remoteFormal = GameObject.Find("formalRemote_" + user.Id);
        if (remoteFormal != null)
        {
            Destroy(remoteFormal);
        }
    }
}
