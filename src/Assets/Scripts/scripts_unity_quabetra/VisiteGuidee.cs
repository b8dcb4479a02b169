/*
 * Moves a GameObject along a list of waypoints as a guided tour, and keeps players seated on a
 * moving vehicle in step across a SmartFoxServer session. When enabled, the hand-placed route is
 * first refined by cloning points at set fractions along each segment, so the path cuts its
 * corners. The tour then advances one waypoint at a time in FixedUpdate through a
 * CharacterController, turning toward the next waypoint shortly before reaching the current one.
 * init_visite_guidee teleports the local player's root to the arrival point, points the camera at
 * the vehicle and, after short waits, moves the vehicle; lancer_visite_guidee_vehicule_conduit
 * moves the local player object instead. When the local player touches the vehicle it is parented
 * to it, its transform sending is paused, and a "ChildV" extension message makes other clients
 * seat the matching remote avatar the same way; leaving reverses all of this.
 */
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using UnityEngine;

public class VisiteGuidee : MonoBehaviour
{
    /// <summary>
    /// Taken in Awake only when SFS2X_Connection is initialized and left null otherwise; OnDestroy
    /// relies on that null to skip unsubscribing.
    /// </summary>
    private SmartFox smartFox;

    /// <summary>
    /// Vehicle that players sit on, and the moved object in the non-driven tour; its name is the
    /// only key matched against "nom_v" in ChildV messages, so seating is mirrored only where the
    /// names match.
    /// </summary>
    public GameObject vehicule;
    /// <summary>
    /// Object actually moved by move_on: vehicule or the local player, chosen by the two
    /// lancer_visite_guidee_* entry points; it must carry a CharacterController.
    /// </summary>
    private GameObject vehicule_a_deplacer;

    /// <summary>
    /// When on, touching the vehicle parents the local player, or its "myVehicule" ancestor, to
    /// vehicule and broadcasts this; leaving undoes it. Every contact handler checks this flag
    /// first.
    /// </summary>
    [Header("Gestion collisions players (player fils du vehicule) ")]
    [Header("(ne pas activer pour le flyship) ")]
    public bool activer_gestion_collisions;
    /// <summary>
    /// Spot where players are placed: the local player by deplacer_joueur, remote players by
    /// sit_on_vehicle with a random spread.
    /// </summary>
    public GameObject point_arrivee_players;
    /// <summary>
    /// Half-widths in x and z of the random spread around point_arrivee_players, used to tenths of
    /// a unit; y is ignored. Values must not be negative, since Random.Next throws when its lower
    /// bound exceeds its upper bound.
    /// </summary>
    public Vector3 offsets_zone_arrivee_players;


    /// <summary>
    /// With activer_trajet_waypoints off, no route is built and lancer_visite_guidee does nothing.
    /// </summary>
    [Header("Gestion waypoints visite guidee ")]
    public bool activer_trajet_waypoints;
    /// <summary>
    /// When true, reaching the last waypoint makes FixedUpdate turn the moved object back to the
    /// rotation saved at launch.
    /// </summary>
    public bool revenir_a_rotation_originale_a_la_fin;
    /// <summary>
    /// Euler angles in degrees added to every look-at rotation before the object turns toward it.
    /// </summary>
    public Vector3 rotation_offset_vehicule;
    /// <summary>
    /// Units per second; inside FixedUpdate Time.deltaTime is the fixed step, so with a 0.02 s step
    /// the default 10 gives 0.2 units per step.
    /// </summary>
    public float vitesse_vehicule = 10f;
    /// <summary>
    /// Degrees per second for Quaternion.RotateTowards, so a 90 degree turn at the default 25 takes
    /// 3.6 s.
    /// </summary>
    public float vitesse_rotation_vehicule = 25f;
    /// <summary>
    /// Remaining share of the current segment, in percent, below which the object starts turning
    /// toward the next waypoint; at 10, a 20-unit segment turns ahead in its last 2 units.
    /// </summary>
    public float pourcentage_anticipation_rotation_avant_waypoint = 10f;
    /// <summary>
    /// Hand-placed route; the parent of its first entry also becomes the parent of every generated
    /// waypoint.
    /// </summary>
    public GameObject[] Liste_waypoints;
    /// <summary>
    /// Route actually followed; it starts as the same array as Liste_waypoints and is replaced
    /// after each refinement pass.
    /// </summary>
    private GameObject[] Liste_waypoints_interpoles;
    /// <summary>
    /// Found by the name "LocalPlayer" in Start.
    /// </summary>
    private GameObject player;
    /// <summary>
    /// Object currently seated for this client: the local player or its tagged ancestor on contact,
    /// or the player's root in deplacer_joueur; the exit handlers act only when the leaving object
    /// equals it.
    /// </summary>
    private GameObject playerP;
    private GameObject came;
    /// <summary>
    /// Taken from vehicule_a_deplacer at launch, enabled for the tour and disabled at the end
    /// unless the local player was the moved object.
    /// </summary>
    CharacterController controller;
    private WowCamera_003 camera_ctrlr;

    private Quaternion rotation_originale;
    /// <summary>
    /// Waypoint being approached; when it becomes null, for example after the GameObject is
    /// destroyed, move_on ends the tour.
    /// </summary>
    private GameObject waypoint_dest;
    private Vector3 lastmovDir;
    /// <summary>
    /// Gates move_on in FixedUpdate; cleared on each arrival and set again by deplacer_vehicule,
    /// and toggled to pause or resume.
    /// </summary>
    private bool moveOn;
    /// <summary>
    /// Set at the end of a tour when revenir_a_rotation_originale_a_la_fin is on; cleared once the
    /// rotation matches.
    /// </summary>
    private bool rotate_vehicle_back;
    /// <summary>
    /// True from launch until the route is finished or lost; while it is true, Initialiser_visite
    /// keeps the current route and a launch call only toggles the pause.
    /// </summary>
    public bool visite_lancee;
    /// <summary>
    /// Length of the current segment, the denominator of the anticipation percentage in move_on.
    /// </summary>
    private float distance_waypoints;
    public bool algorithme_generation_waypoints_intermediaires = true;
    private Transform parent_waypoints;
    /// <summary>
    /// Number of refinement passes; each pass takes n waypoints to 2n-1, so 4 waypoints become 7
    /// after one pass and 13 after two.
    /// </summary>
    public int nb_passage_algorythme = 1;
    /// <summary>
    /// Fraction of a segment's length for the point placed near its start; with 0.33 and 0.66, each
    /// inner segment gets points at about one third and two thirds of its length.
    /// </summary>
    public float facteur_interpolation_debut_trajectoire = 0.33f;
    public float facteur_interpolation_fin_trajectoire = 0.66f;

    public Vector3 Offset_camera;
    /// <summary>
    /// Camera offset saved before switching to the vehicle and restored on trigger exit; it is
    /// Vector3.zero until deplacer_joueur has run.
    /// </summary>
    private Vector3 Offset_camera_origin;

    /// <summary>
    /// Position in Liste_waypoints_interpoles; -1 before the first launch.
    /// </summary>
    private int index_current_waypoint = -1;

    /// <summary>
    /// Every extension response on the connection reaches OnExtensionResponse, which filters on its
    /// "cmd" parameter.
    /// </summary>
    private void SubscribeEvents()
    {
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    private void Awake()
    {
        if (SFS2X_Connection.IsInitialized)
        {
            smartFox = SFS2X_Connection.Connection;
            SubscribeEvents();
        }
    }

    private void OnDestroy()
    {
        if (smartFox != null)
            smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    /// <summary>
    /// Builds the route once at scene start; Initialiser_visite can rebuild it later. An object
    /// tagged MainCamera carrying WowCamera_003 must exist.
    /// </summary>
    void Start()
    {

        came = GameObject.Find("Main Camera");
        player = GameObject.Find("LocalPlayer");
        GameObject player_cam = GameObject.FindWithTag("MainCamera");
        camera_ctrlr = player_cam.GetComponent<WowCamera_003>();
        init_way_points();


    }

    /// <summary>
    /// Travel and the final turn back both run on the physics step; both run in the same step only
    /// if a new tour starts before the turn back has finished.
    /// </summary>
    private void FixedUpdate()
    {
        if (moveOn)
        {
            move_on();
        }
        if (rotate_vehicle_back)
        {
            rotate_vehicule(rotation_originale);
        }
    }

    /// <summary>
    /// Replaces the vehicle at any time, but the route only when no tour is running; a new route is
    /// refined again from its hand-placed points.
    /// </summary>
    public void Initialiser_visite(GameObject vess, GameObject[] Liste_wp)
    {
        vehicule = vess;
        if (!visite_lancee)
        {
            Liste_waypoints = Liste_wp;
            init_way_points();
        }
    }

    /// <summary>
    /// force_stop only pauses: visite_lancee stays true, so a later call without it, or
    /// lancer_visite_guidee, resumes toward the same waypoint. Without force_stop the call toggles
    /// motion, and does nothing when no tour is running.
    /// </summary>
    public void interrompre_reprendre_visite(bool force_stop=false)
    {
        if (force_stop)
        {
            moveOn = false;
        }
        else if (visite_lancee)
        {
            if (moveOn)
            {
                moveOn = false;
            }
            else
            {
                moveOn = true;
            }
        }
    }

    /// <summary>
    /// Each refinement pass works on the result of the previous one; the hand-placed array itself
    /// is never changed.
    /// </summary>
    void init_way_points()
    {
        if (activer_trajet_waypoints)
        {
            Liste_waypoints_interpoles = Liste_waypoints;
            if (Liste_waypoints.Length > 0)
            {
                // Read before refinement, so clones from every pass are parented next to the
                // original waypoints.
                parent_waypoints = Liste_waypoints[0].transform.parent;
            }
            if (algorithme_generation_waypoints_intermediaires)
            {
                for (int x = 0; x < nb_passage_algorythme; x++)
                {
                    generer_waypoints_intermediaires();
                }
            }
        }
    }


    /// <summary>
    /// Needs at least three waypoints; with fewer, the route is kept as it is. The segment from the
    /// vehicle to the first waypoint gets one point at the end factor, the first
    /// waypoint-to-waypoint segment gets points at both factors, each middle segment gets two, and
    /// the last segment gets one point at the start factor followed by the unchanged last waypoint.
    /// All original waypoints except the last are left out, so the route cuts every corner.
    /// </summary>
    void generer_waypoints_intermediaires()
    {
        if (Liste_waypoints_interpoles.Length > 2)
        {
            // Count check: 3 points from the first segment, 2 from each of the n-3 middle
            // segments, then 1 plus the last waypoint, so 3 + 2(n-3) + 2 = 2n-1; for n = 3 this is
            // 3 + 2 = 5.
            int new_length = (Liste_waypoints_interpoles.Length * 2) - 1;
            GameObject[] new_array_waypoints = new GameObject[new_length];
            int index_new_array = 0;
            for (int i = 0; i < Liste_waypoints_interpoles.Length - 1; i++)
            {
                if (i == 0)
                {
                    // The vehicle's current position starts this segment. Example: vehicle at
                    // (0,0,0), first waypoint at (3,0,0) and factor 0.66 give a point at
                    // (1.98,0,0).
                    GameObject current_wp = vehicule;
                    GameObject next_wp = Liste_waypoints_interpoles[0];

                    Vector3 orientation_wp = (next_wp.transform.position - current_wp.transform.position) * facteur_interpolation_fin_trajectoire;
                    Vector3 position_wp = current_wp.transform.position + orientation_wp;
                    // Each clone copies a whole waypoint object and takes the rotation of its
                    // segment's end waypoint; this first clone copies next_wp, every other clone
                    // copies current_wp.
                    GameObject new_wp = Instantiate(next_wp, position_wp, next_wp.transform.rotation);
                    new_array_waypoints[index_new_array] = new_wp;
                    new_wp.transform.parent = parent_waypoints;
                    index_new_array++;


                    GameObject current_wp2 = Liste_waypoints_interpoles[0];
                    GameObject next_wp2 = Liste_waypoints_interpoles[1];

                    // Continuing the example, with the second waypoint at (3,0,3) the two points
                    // on this segment land at (3,0,0.99) and (3,0,1.98).
                    Vector3 orientation_wp2 = (next_wp2.transform.position - current_wp2.transform.position) * facteur_interpolation_debut_trajectoire;
                    Vector3 position_wp2 = current_wp2.transform.position + orientation_wp2;
                    GameObject new_wp2 = Instantiate(current_wp2, position_wp2, next_wp2.transform.rotation);
                    new_array_waypoints[index_new_array] = new_wp2;
                    new_wp2.transform.parent = parent_waypoints;
                    index_new_array++;


                    GameObject current_wp3 = Liste_waypoints_interpoles[0];
                    GameObject next_wp3 = Liste_waypoints_interpoles[1];

                    Vector3 orientation_wp3 = (next_wp3.transform.position - current_wp3.transform.position) * facteur_interpolation_fin_trajectoire;
                    Vector3 position_wp3 = current_wp3.transform.position + orientation_wp3;
                    GameObject new_wp3 = Instantiate(current_wp3, position_wp3, next_wp3.transform.rotation);
                    new_array_waypoints[index_new_array] = new_wp3;
                    new_wp3.transform.parent = parent_waypoints;
                    index_new_array++;

                }
                else if (i == Liste_waypoints_interpoles.Length - 2)
                {
                    // Last segment: one point near its start, then the original last waypoint
                    // fills the final slot without being cloned, so the route still ends exactly
                    // there.
                    GameObject current_wp = Liste_waypoints_interpoles[i];
                    GameObject next_wp = Liste_waypoints_interpoles[i + 1];

                    Vector3 orientation_wp = (next_wp.transform.position - current_wp.transform.position) * facteur_interpolation_debut_trajectoire;
                    Vector3 position_wp = current_wp.transform.position + orientation_wp;
                    GameObject new_wp = Instantiate(current_wp, position_wp, next_wp.transform.rotation);

                    new_array_waypoints[index_new_array] = new_wp;
                    new_wp.transform.parent = parent_waypoints;
                    index_new_array++;
                    new_array_waypoints[index_new_array] = next_wp;
                }
                else
                {
                    // A middle segment gets two clones of current_wp, at the start and end
                    // factors.
                    GameObject current_wp = Liste_waypoints_interpoles[i];
                    GameObject next_wp = Liste_waypoints_interpoles[i + 1];

                    Vector3 orientation_wp = (next_wp.transform.position - current_wp.transform.position) * facteur_interpolation_debut_trajectoire;
                    Vector3 position_wp = current_wp.transform.position + orientation_wp;
                    GameObject new_wp = Instantiate(current_wp, position_wp, next_wp.transform.rotation);
                    new_array_waypoints[index_new_array] = new_wp;
                    new_wp.transform.parent = parent_waypoints;
                    index_new_array++;

                    GameObject current_wp2 = Liste_waypoints_interpoles[i];
                    GameObject next_wp2 = Liste_waypoints_interpoles[i + 1];

                    Vector3 orientation_wp2 = (next_wp2.transform.position - current_wp2.transform.position) * facteur_interpolation_fin_trajectoire;
                    Vector3 position_wp2 = current_wp2.transform.position + orientation_wp2;
                    GameObject new_wp2 = Instantiate(current_wp, position_wp2, next_wp2.transform.rotation);
                    new_array_waypoints[index_new_array] = new_wp2;
                    new_wp2.transform.parent = parent_waypoints;
                    index_new_array++;
                }
            }
            // Swapped in only after the loop, so every segment in this pass is measured between
            // the previous pass's points.
            Liste_waypoints_interpoles = new_array_waypoints;
        }
    }

    /// <summary>
    /// Acts when the colliding object is the local player or one of its ancestors, but not the
    /// vehicle itself. The local player is parented when it collided directly; otherwise the object
    /// comes from findInParents_ContainInTag on the player with "myVehicule", and nothing happens
    /// if that returns null.
    /// </summary>
    private void OnCollisionEnter(Collision col)
    {
        if (activer_gestion_collisions)
        {
            if (player.transform.IsChildOf(col.gameObject.transform) || player.transform == col.gameObject.transform)
            {
                if (col.gameObject.transform != vehicule.transform)
                {
                    playerP = null;
                    if (player.transform == col.gameObject.transform)
                    {
                        playerP = player;
                    }
                    else
                    {
                        Transform playerPTr = Tools_modele.findInParents_ContainInTag(player.transform, "myVehicule");
                        if (playerPTr != null)
                        {
                            playerP = playerPTr.gameObject;
                        }
                    }
                    if (playerP != null)
                    {
                        // Broadcasting of this object's transform stops while it rides; other
                        // clients instead receive ChildV and park the matching remote under their
                        // own vehicule.
                        NetworkTransformSender playerP_sender = playerP.GetComponent<NetworkTransformSender>();
                        if (playerP_sender)
                        {
                            playerP_sender.enabled = false;
                        }
                        // Parenting makes the seated object follow the vehicle's motion with no
                        // per-step code here.
                        playerP.transform.parent = vehicule.transform;
                        // In single-player mode nothing is sent, so smartFox is not used on that
                        // path.
                        if (!StaticSwitches.mode_monoplayer)
                        {
                            send_child_vehicle(true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Undoes the seating only for the object recorded in playerP while it is still under the
    /// vehicle: the parent is cleared, the message is sent, and then the transform sender is
    /// enabled and restarted.
    /// </summary>
    private void OnCollisionExit(Collision col)
    {
        if (activer_gestion_collisions && col.gameObject.transform.IsChildOf(vehicule.transform) && col.gameObject.gameObject == playerP)
        {

                playerP.transform.parent = null;
                if (!StaticSwitches.mode_monoplayer)
                {
                    send_child_vehicle(false);
                }
                NetworkTransformSender playerP_sender = playerP.GetComponent<NetworkTransformSender>();
                if (playerP_sender)
                {
                    playerP_sender.enabled = true;
                    playerP_sender.StartSending();
                }
        }
    }

    /// <summary>
    /// Same seating logic as OnCollisionEnter, for trigger colliders.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (activer_gestion_collisions)
        {
            if (player.transform.IsChildOf(other.transform) || player.transform == other.transform)
            {
                if (other.transform != vehicule.transform)
                {
                    playerP = null;
                    if (player.transform == other.transform)
                    {
                        playerP = player;
                    }
                    else
                    {
                        Transform playerPTr = Tools_modele.findInParents_ContainInTag(player.transform, "myVehicule");
                        if (playerPTr != null)
                        {
                            playerP = playerPTr.gameObject;
                        }
                    }
                    if (playerP != null)
                    {
                        NetworkTransformSender playerP_sender = playerP.GetComponent<NetworkTransformSender>();
                        if (playerP_sender)
                        {
                            playerP_sender.enabled = false;
                        }
                        playerP.transform.parent = vehicule.transform;
                        if (!StaticSwitches.mode_monoplayer)
                        {
                            send_child_vehicle(true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same release as OnCollisionExit, and also hands the camera back to the released object with
    /// the offset saved by deplacer_joueur.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (activer_gestion_collisions && other.transform.IsChildOf(vehicule.transform) && other.gameObject == playerP)
        {
            playerP.transform.parent = null;
            if (!StaticSwitches.mode_monoplayer)
            {
                send_child_vehicle(false);
            }
            NetworkTransformSender playerP_sender = playerP.GetComponent<NetworkTransformSender>();
            if (playerP_sender)
            {
                playerP_sender.enabled = true;
                playerP_sender.StartSending();
            }
            camera_ctrlr.target = playerP.transform;
            camera_ctrlr.targetOffset = Offset_camera_origin;
        }
    }



    /// <summary>
    /// When the local player is not yet under the vehicle, its root is moved to the arrival point
    /// and lowered to the ground, and the camera switches to the vehicle. The 1 s wait before the
    /// move happens only when no tour is running; the 1.5 s wait before launch always happens, so a
    /// player already on board starts after 1.5 s.
    /// </summary>
    IEnumerator deplacer_joueur()
    {
        if (player.transform.IsChildOf(vehicule.transform))
        {
        }
        else
        {
            // Moving the root carries along every object above the local player in the hierarchy.
            playerP = player.transform.root.gameObject;

                came.GetComponent<Animation>().Play();
                if (!visite_lancee)
                {
                yield return new WaitForSeconds(1.0f);
                }
                playerP.transform.position = point_arrivee_players.transform.position;
                playerP.transform.rotation = point_arrivee_players.transform.rotation;
                descendre_joueur_au_sol(playerP.transform);

                camera_ctrlr.target = vehicule.transform;
                // Saved before being overwritten, so OnTriggerExit can restore it.
                Offset_camera_origin = camera_ctrlr.targetOffset;
                camera_ctrlr.targetOffset = Offset_camera;
        }
        yield return new WaitForSeconds(1.5f);
        // If a tour is already running, this call toggles its pause instead of restarting it.
        lancer_visite_guidee_vehicule_non_conduit();
    }

    /// <summary>
    /// Entry point for a tour in which the vehicle moves with the player on board; it returns at
    /// once while the coroutine runs.
    /// </summary>
    public void init_visite_guidee()
    {
        StartCoroutine(deplacer_joueur());
    }

    /// <summary>
    /// Entry point for a tour in which the local player object itself is moved; this path has no
    /// teleport and no camera change.
    /// </summary>
    public void lancer_visite_guidee_vehicule_conduit()
    {
        vehicule_a_deplacer = player;
        lancer_visite_guidee();
    }

    void lancer_visite_guidee_vehicule_non_conduit()
    {
        vehicule_a_deplacer = vehicule;
        lancer_visite_guidee();
    }

      /// <summary>
      /// With no tour running, saves the rotation, enables the moved object's CharacterController
      /// and heads for waypoint 0; with a tour running, flips moveOn to pause or resume. Nothing
      /// happens while activer_trajet_waypoints is off.
      /// </summary>
      void lancer_visite_guidee() {
        if ((!visite_lancee && activer_trajet_waypoints))
        {
            rotation_originale = vehicule_a_deplacer.transform.rotation;
            visite_lancee = true;
            controller = vehicule_a_deplacer.GetComponent<CharacterController>();
            controller.enabled = true;
            if (Liste_waypoints_interpoles.Length>0) {
                index_current_waypoint = 0;
                deplacer_vehicule();
            }
            
        }
        else if ((visite_lancee && !moveOn && activer_trajet_waypoints))
        {
            moveOn = true;
        }
        else if ((visite_lancee && moveOn && activer_trajet_waypoints))
        {
            moveOn = false;
        }


    }

    /// <summary>
    /// Picks the next waypoint or ends the tour. The segment length is measured from the moved
    /// object for waypoint 0 and from the previous waypoint after that, so the anticipation
    /// percentage is relative to the planned segment.
    /// </summary>
    void deplacer_vehicule()
    {
        if (index_current_waypoint < Liste_waypoints_interpoles.Length)
        {
            waypoint_dest = Liste_waypoints_interpoles[index_current_waypoint];
            if (index_current_waypoint == 0)
            {
                distance_waypoints = Vector3.Distance(waypoint_dest.transform.position, vehicule_a_deplacer.transform.position);
            } 
            else
            {
                GameObject old_wp = Liste_waypoints_interpoles[index_current_waypoint-1];
                distance_waypoints = Vector3.Distance(waypoint_dest.transform.position, old_wp.transform.position);
            }
            moveOn = true;
        }
        else
        {
            // The CharacterController is turned off only on a moved vehicle, not on the local
            // player; the optional turn back then runs in FixedUpdate.
            if (vehicule_a_deplacer != player)
            {
                controller.enabled = false;
            }
            visite_lancee = false;
            if (revenir_a_rotation_originale_a_la_fin == true)
            {
                rotate_vehicle_back = true;
            }
        }
    }

    /// <summary>
    /// Turns by at most vitesse_rotation_vehicule * Time.deltaTime degrees per call and clears
    /// rotate_vehicle_back once Unity's quaternion equality reports a match.
    /// </summary>
    void rotate_vehicule(Quaternion rot_finale)
    {
        vehicule_a_deplacer.transform.rotation = Quaternion.RotateTowards(vehicule_a_deplacer.transform.rotation, rot_finale, vitesse_rotation_vehicule * Time.deltaTime);
        if (vehicule_a_deplacer.transform.rotation == rot_finale)
        {
            rotate_vehicle_back = false;
        }
    }


    /// <summary>
    /// One physics step of travel. Arrival means a distance below 0.3 units; it advances the index
    /// and fetches the next target in the same step. Otherwise the object moves through
    /// CharacterController.Move, so colliders can shorten or block the step.
    /// </summary>
    void move_on()
    {
        if (waypoint_dest != null)
        {

            Vector3 movDir;
            Vector3 vecteur_directeur = waypoint_dest.transform.position - vehicule_a_deplacer.transform.position;
            float distance = Vector3.Distance(waypoint_dest.transform.position, vehicule_a_deplacer.transform.position);
            // Share of the segment still to travel, truncated to an integer: 1.5 units left on a
            // 20-unit segment gives 7, below the default threshold of 10.
            int pourcentage = (int)((distance * 100) / distance_waypoints);
            
            if (distance<0.3)
            {
                // Cleared first because deplacer_vehicule sets it again only when a waypoint
                // remains.
                moveOn = false;
                index_current_waypoint++;
                deplacer_vehicule();
                
            }
            else
            {
                movDir = vecteur_directeur.normalized;
                movDir *= vitesse_vehicule;
                movDir *= Time.deltaTime;

                Quaternion targetRotation;

                // When a full step is shorter than the remaining gap, the object moves one step;
                // otherwise it moves exactly the remaining vector and does not overshoot the
                // waypoint.
                if (movDir.sqrMagnitude<vecteur_directeur.sqrMagnitude)
                {
                    //si pas le dernier wp et objectif presque atteint, anticiper le wp suivant
                    if (index_current_waypoint < Liste_waypoints_interpoles.Length - 1 && (pourcentage < pourcentage_anticipation_rotation_avant_waypoint))
                    {
                        // Near the end of a segment only the facing anticipates the next waypoint;
                        // the object still travels along movDir toward the current one.
                        GameObject wp_suivant = Liste_waypoints_interpoles[index_current_waypoint + 1];
                        Vector3 vecteur_directeur_wp_suivant = wp_suivant.transform.position - vehicule_a_deplacer.transform.position;
                        Vector3 movDir_wp_suivant;
                        movDir_wp_suivant = vecteur_directeur_wp_suivant.normalized;
                        movDir_wp_suivant *= vitesse_vehicule;
                        movDir_wp_suivant *= Time.deltaTime;

                        targetRotation = Quaternion.Euler((Quaternion.LookRotation(movDir_wp_suivant).eulerAngles + rotation_offset_vehicule));
                        targetRotation.x = 0;
                        targetRotation.z = 0;
                        vehicule_a_deplacer.transform.rotation = Quaternion.RotateTowards(vehicule_a_deplacer.transform.rotation, targetRotation, vitesse_rotation_vehicule * Time.deltaTime);

                        controller.Move(movDir);
                    }
                    else
                    {
                        targetRotation = Quaternion.Euler((Quaternion.LookRotation(movDir).eulerAngles + rotation_offset_vehicule));
                        targetRotation.x = 0;
                        targetRotation.z = 0;
                        vehicule_a_deplacer.transform.rotation = Quaternion.RotateTowards(vehicule_a_deplacer.transform.rotation, targetRotation, vitesse_rotation_vehicule * Time.deltaTime);

                        controller.Move(movDir);
                    }

                }
                else
                {
                    //si pas le dernier wp et objectif presque atteint, anticiper le wp suivant
                    if (index_current_waypoint < Liste_waypoints_interpoles.Length - 1 && (pourcentage < pourcentage_anticipation_rotation_avant_waypoint))
                    {
                        GameObject wp_suivant = Liste_waypoints_interpoles[index_current_waypoint + 1];
                        Vector3 vecteur_directeur_wp_suivant = wp_suivant.transform.position - vehicule_a_deplacer.transform.position;
                        targetRotation = Quaternion.Euler((Quaternion.LookRotation(vecteur_directeur_wp_suivant).eulerAngles + rotation_offset_vehicule));
                        targetRotation.x = 0;
                        targetRotation.z = 0;
                        vehicule_a_deplacer.transform.rotation = Quaternion.RotateTowards(vehicule_a_deplacer.transform.rotation, targetRotation, vitesse_rotation_vehicule * Time.deltaTime);
                        
                        // Moving the whole remaining vector lands on the waypoint unless a
                        // collider is in the way, and the next step then detects the arrival.
                        controller.Move(vecteur_directeur);
                    }
                    else
                    {
                        targetRotation = Quaternion.Euler((Quaternion.LookRotation(vecteur_directeur).eulerAngles + rotation_offset_vehicule));
                        targetRotation.x = 0;
                        targetRotation.z = 0;
                        vehicule_a_deplacer.transform.rotation = Quaternion.RotateTowards(vehicule_a_deplacer.transform.rotation, targetRotation, vitesse_rotation_vehicule * Time.deltaTime);

                        controller.Move(vecteur_directeur);
                    }
                }

            }
        }
        else
        {
            // A lost target ends the tour without the optional turn back.
            if (vehicule_a_deplacer != player)
            {
                controller.enabled = false;
            }
            visite_lancee = false;
            moveOn = false;
        }
    }

    /// <summary>
    /// Tells the server that this client's player sat on (true) or left (false) vehicule, which is
    /// identified only by its name.
    /// </summary>
    private void send_child_vehicle(bool on)
    {
        ISFSObject obj = new SFSObject();
        obj.PutUtfString("cmd", "ChildV");
        obj.PutUtfString("nom_v", vehicule.name);
        obj.PutBool("on", on);
        smartFox.Send(new ExtensionRequest("ChildV", obj));
    }

    /// <summary>
    /// Only "ChildV" is acted on, and only when it names this vehicle and comes from another
    /// player, so this client's own broadcast is ignored if the server echoes it.
    /// </summary>
    private void OnExtensionResponse(BaseEvent evt)
    {
        //retrieve command
        string cmd = (string)evt.Params["cmd"];
        //received an object
        ISFSObject dataObj = (SFSObject)evt.Params["params"];

        switch (cmd)
        {
            case "ChildV":
                // sid identifies the player who sat or left; it is compared with this client's
                // StaticSwitches.sfs_id.
                int id_player = dataObj.GetInt("sid");
                string nom_vehicule = dataObj.GetUtfString("nom_v");
                bool child_on = dataObj.GetBool("on");
                if (vehicule != null)
                {
                    if (nom_vehicule.Equals(vehicule.name))
                    {
                        if (id_player != StaticSwitches.sfs_id)
                        {
                            sit_on_vehicle(id_player, child_on);
                        }
                    }
                }

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Mirrors seating for a remote player found by the name "remote_" plus its id; nothing happens
    /// if no such object exists. The object moved is the remote's "myVehicule" ancestor when
    /// findInParents_ContainInTag finds one, otherwise the remote itself. Its
    /// NetworkTransformReceiver is disabled while seated and restarted on leaving.
    /// </summary>
    void sit_on_vehicle(int rem_id, bool on)
    {
        GameObject dest = GameObject.Find("remote_" + rem_id);
        if (dest)
        {
            if (on)
            {
                Transform dest_vehicule_test = Tools_modele.findInParents_ContainInTag(dest.transform, "myVehicule");
                GameObject dest_vehicule;
                if (dest_vehicule_test != null)
                {
                    NetworkTransformReceiver dest_receiver = dest_vehicule_test.GetComponent<NetworkTransformReceiver>();
                    if (dest_receiver)
                    {
                        dest_receiver.enabled = false;
                    }
                    dest_vehicule = dest_vehicule_test.gameObject;
                }
                else
                {
                    NetworkTransformReceiver dest_receiver = dest.GetComponent<NetworkTransformReceiver>();
                    if (dest_receiver)
                    {
                        dest_receiver.enabled = false;
                    }
                    dest_vehicule = dest;
                }
                // Spread in tenths: an offset of 1.5 gives 15, and Random.Next(-15, 15) excludes
                // its upper bound, so x varies from -1.5 to 1.4 in steps of 0.1; an offset of 0
                // gives no spread.
                int ecart_x = (int)(offsets_zone_arrivee_players.x * 10);
                int ecart_z = (int)(offsets_zone_arrivee_players.z * 10);
                System.Random r = new System.Random();
                Vector3 pos_origine = point_arrivee_players.transform.position;
                float pos_origine_x = pos_origine.x + (r.Next(-ecart_x, ecart_x))/10f;
                float pos_origine_y = pos_origine.y;
                float pos_origine_z = pos_origine.z + (r.Next(-ecart_z, ecart_z))/10f;
                Vector3 pos_dest_vehicule = new Vector3(pos_origine_x, pos_origine_y, pos_origine_z);

                dest_vehicule.transform.position = pos_dest_vehicule;
                dest_vehicule.transform.rotation = point_arrivee_players.transform.rotation;


                // Setting Transform.parent keeps the world position just set, so the remote
                // appears at the arrival spot and then follows the vehicle.
                dest_vehicule.transform.parent = vehicule.transform;
                descendre_joueur_au_sol(dest_vehicule.transform);
            }
            else
            {
                // Leaving looks up the object the same way, unparents it and restarts its
                // receiver.
                Transform dest_vehicule_test = Tools_modele.findInParents_ContainInTag(dest.transform, "myVehicule");
                if (dest_vehicule_test != null)
                {
                    dest_vehicule_test.parent = null;
                    NetworkTransformReceiver dest_receiver = dest_vehicule_test.GetComponent<NetworkTransformReceiver>();
                    if (dest_receiver)
                    {
                        dest_receiver.enabled = true;
                        dest_receiver.StartReceiving();
                    }
                }
                else
                {
                    dest.transform.parent = null;
                    NetworkTransformReceiver dest_receiver = dest.GetComponent<NetworkTransformReceiver>();
                    if (dest_receiver)
                    {
                        dest_receiver.enabled = true;
                        dest_receiver.StartReceiving();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lowers the transform in 0.05-unit steps within one call, until a short downward ray hits
    /// something or the drop reaches 5 units, which takes about 100 steps. On a hit it sets idle
    /// animations on any VehiculeAnimatorController or AvatarAnimController found on the transform;
    /// otherwise the transform returns to its starting height. The parameter named player hides the
    /// field of the same name.
    /// </summary>
    private void descendre_joueur_au_sol(Transform player)
    {
        Vector3 pos_origine = player.position;
        float delta_dist = 0.0f;
        float dist_max = 5f;
        bool collision_detectee = is_touching_the_ground(player);
        while(!collision_detectee && delta_dist< dist_max)
        {
            player.position = new Vector3(player.position.x, player.position.y-0.05f, player.position.z);
            collision_detectee = is_touching_the_ground(player);
            // Only y changes, so this distance is the total drop so far.
            delta_dist = Vector3.Distance(player.position, pos_origine);
        }

        if (collision_detectee)
        {
            VehiculeAnimatorController controller_animator_vehicule = player.GetComponent<VehiculeAnimatorController>(); 
            AvatarAnimController controller_animator_avatar = player.GetComponent<AvatarAnimController>();
            if (controller_animator_vehicule)
            {
                controller_animator_vehicule.walk_idle_vehicule();
            }
            if (controller_animator_avatar)
            {
                controller_animator_avatar.walk_idle_avatar();
            }
        }
        else
        {
            if (delta_dist>= dist_max)
            {
                player.position = pos_origine;
            }
        }
    }

    /// <summary>
    /// True when a 0.2-unit ray straight down from the transform's pivot hits any collider on the
    /// default raycast layers; descendre_joueur_au_sol therefore stops with the pivot less than 0.2
    /// units above a surface.
    /// </summary>
    bool is_touching_the_ground(Transform player)
    {
        RaycastHit hit;

        Vector3 orientation = Vector3.down;
        float longueur_raycast = 0.2f;
        if (Physics.Raycast(player.position, orientation, out hit, longueur_raycast))
        {
            return true;
        }
        return false;
    }
}
