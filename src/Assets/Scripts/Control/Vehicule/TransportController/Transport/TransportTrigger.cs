/*
 * Carries the player along a chain of waypoints once a collider enters this trigger. On Start, the
 * hand-placed waypoints can be smoothed by repeated passes that replace corners with intermediate
 * copies. On entering, the player's MoveController is disabled, the camera can be set to its
 * maximum zoom, and travel starts at index 0. Update then runs move_on each frame while moveOn is
 * set, and move_on calls deplacer_joueur to advance to the next waypoint. Past the last waypoint
 * the saved zoom is restored and the MoveController is re-enabled.
 */
using UnityEngine;

public class TransportTrigger : MonoBehaviour
    {
        private GameObject camera;

        private GameObject player;
        private CharacterController controller;

        private MoveController script_move;

        //vitesse 
        public float vitesse_player = 50.0f;

        /// <summary>
        /// Maximum turn in degrees per second, applied with Quaternion.RotateTowards.
        /// </summary>
        public float vitesse_rotation_player = 50.0f;

        /// <summary>
        /// Euler angles added to the facing direction, to tilt or turn the player's model relative
        /// to its path.
        /// </summary>
        public Vector3 rotation_offset_player;
        
        //anticipation blend rotation near waypoint
        public float pourcentage_anticipation_rotation_avant_waypoint = 25;
        
        //zoomer pendant le transport
        public bool zoom_max_during_transport;

        //waypoints
        public GameObject[] Liste_waypoints;
        /// <summary>
        /// The path actually followed; it starts as the same array as Liste_waypoints and each
        /// smoothing pass replaces it.
        /// </summary>
        public GameObject[] Liste_waypoints_interpoles;

        //pour generer
        public bool algorithme_generation_waypoints_intermediaires = true;
        public int nb_passage_algorythme = 1;
        /// <summary>
        /// Fractions along each segment where smoothing places its two new points; 0.33 and 0.66
        /// roughly split a segment into thirds.
        /// </summary>
        public float facteur_interpolation_debut_trajectoire = 0.33f;
        public float facteur_interpolation_fin_trajectoire = 0.66f;

        //paramètres de déplacement
        private GameObject waypoint_dest;
        private Transform parent_waypoints;
        /// <summary>
        /// Stays -1 until something enters the trigger, and only reaches 0 if the path is not
        /// empty.
        /// </summary>
        private int index_current_waypoint = -1;
        /// <summary>
        /// Length of the current leg, used to turn the remaining distance into a percentage.
        /// </summary>
        private float distance_waypoints;
        private bool moveOn;

        /// <summary>
        /// Zoom saved on entry so it can be restored at the end of the trip.
        /// </summary>
        private float zoom_distance = 0;

        private void Start()
        {
            // Set before the path is built; the raw layer number is used as is.
            gameObject.layer = 10;
            camera = GameObject.Find("Main Camera");

            // New waypoint objects are created here, once, when the scene starts.
            init_way_points();
        }

        void Update()
        {
            if (moveOn)
            {
                move_on();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // Whatever collider enters, the root of its hierarchy is treated as the player and
            // must carry a CharacterController.
            player = other.gameObject.transform.root.gameObject;
            controller = player.GetComponent<CharacterController>();

            if (zoom_max_during_transport)
            {
                zoom_distance = camera.GetComponent<WowCamera_003>().get_zoom_value();
                camera.GetComponent<WowCamera_003>().zoomer_maximum();
            }

            script_move = player.GetComponent<MoveController>();
            if (script_move != null)
            {
                // Puts the player in its flying idle state, then disables the script so player
                // input cannot fight the scripted motion.
                script_move.StartFlyIdle();
                script_move.enabled = false;
            }

            // With an empty path nothing moves, and the MoveController stays disabled.
            if (Liste_waypoints_interpoles.Length > 0)
            {
                index_current_waypoint = 0;
                deplacer_joueur();
            }
        }

        /// <summary>
        /// initialisation parametres waypoints pour deplacer le joueur
        /// </summary>
        private void init_way_points()
        {
            //init goals array
            Liste_waypoints_interpoles = Liste_waypoints;

            if (Liste_waypoints.Length > 0)
            {
                // Generated waypoints are placed under the first waypoint's parent, so they sit
                // beside the hand-placed ones.
                parent_waypoints = Liste_waypoints[0].transform.parent;
            }

            //on genere des waypoints
            if (algorithme_generation_waypoints_intermediaires)
            {
                for (int i = 0; i < nb_passage_algorythme; i++)
                {
                    generer_waypoints_intermediaires();
                }
            }
        }

        /// <summary>
        /// Genere les points tu drag and drop ( dans l'inspecteur) ainsi que des waypoints intermédiaires permettant de lisser la courbe de trajectoire
        /// </summary>
        private void generer_waypoints_intermediaires()
        {
            // Each pass turns n waypoints into 2n−1 (3 → 5 → 9). Paths of 2 or fewer waypoints are
            // left unchanged.
            if (Liste_waypoints_interpoles.Length > 2)
            {
                // Count check for n = 3: i = 0 adds 3 points and i = n−2 adds 2, giving 5.
                int taille_new_tableau = Liste_waypoints_interpoles.Length * 2 - 1;
                GameObject[] newTab = new GameObject[taille_new_tableau];

                //adding waypoints intermediaires
                int index = 0;
                for (int i = 0; i < Liste_waypoints_interpoles.Length - 1; i++)
                {
                    //ADD INTERM FROM END PLAYER

                    //waypoint pour la fin de la trajectoire du joueur
                    if (i == 0)
                    {
                        // The first new point lies between the trigger's own position and the
                        // first waypoint, so the trip starts with a smooth approach from the
                        // trigger.
                        GameObject wp1 = this.gameObject;
                        GameObject wp2 = Liste_waypoints_interpoles[0];

                        Vector3 vecteur_wp12 = (wp2.transform.position - wp1.transform.position) * facteur_interpolation_fin_trajectoire;
                        Vector3 new_pos = wp1.transform.position + vecteur_wp12;
                        GameObject new_wp = Instantiate(wp2, new_pos, wp2.transform.rotation);
                        newTab[index] = new_wp;
                        new_wp.transform.parent = parent_waypoints;
                        index++;

                        //waypoints debut de la trajetcoire du joueur
                        wp1 = Liste_waypoints_interpoles[0];
                        wp2 = Liste_waypoints_interpoles[1];

                        vecteur_wp12 = (wp2.transform.position - wp1.transform.position) * facteur_interpolation_debut_trajectoire;
                        new_pos = wp1.transform.position + vecteur_wp12;
                        // Interior originals are not copied into the new array. Each segment is
                        // instead represented by two clones at the start and end fractions, which
                        // rounds the corners.
                        new_wp = Instantiate(wp1, new_pos, wp2.transform.rotation);
                        newTab[index] = new_wp;
                        new_wp.transform.parent = parent_waypoints;
                        index++;

                        wp1 = Liste_waypoints_interpoles[0];
                        wp2 = Liste_waypoints_interpoles[1];
                        vecteur_wp12 = (wp2.transform.position - wp1.transform.position) * facteur_interpolation_fin_trajectoire;
                        new_pos = wp1.transform.position + vecteur_wp12;
                        new_wp = Instantiate(wp1, new_pos, wp2.transform.rotation);
                        newTab[index] = new_wp;
                        new_wp.transform.parent = parent_waypoints;
                        index++;
                    }
                    //ADD INTERM END
                    else if (i == Liste_waypoints_interpoles.Length - 2)
                    {
                        GameObject wp1 = Liste_waypoints_interpoles[i];
                        GameObject wp2 = Liste_waypoints_interpoles[i + 1];

                        Vector3 vecteur_wp12 = (wp2.transform.position - wp1.transform.position) * facteur_interpolation_debut_trajectoire;
                        Vector3 new_pos = wp1.transform.position + vecteur_wp12;
                        GameObject new_wp = Instantiate(wp1, new_pos, wp2.transform.rotation);
                        newTab[index] = new_wp;
                        new_wp.transform.parent = parent_waypoints;
                        index++;

                        // The last original waypoint is kept as the final destination; index is
                        // not advanced because this is the last slot.
                        newTab[index] = wp2;
                    }
                    else
                    {
                        GameObject wp1 = Liste_waypoints_interpoles[i];
                        GameObject wp2 = Liste_waypoints_interpoles[i + 1];

                        Vector3 vecteur_wp12 = (wp2.transform.position - wp1.transform.position) * facteur_interpolation_debut_trajectoire;
                        Vector3 new_pos = wp1.transform.position + vecteur_wp12;
                        GameObject new_wp = Instantiate(wp1, new_pos, wp2.transform.rotation);
                        newTab[index] = new_wp;
                        new_wp.transform.parent = parent_waypoints;
                        index++;

                        wp1 = Liste_waypoints_interpoles[i];
                        wp2 = Liste_waypoints_interpoles[i + 1];

                        vecteur_wp12 = (wp2.transform.position - wp1.transform.position) * facteur_interpolation_fin_trajectoire;
                        new_pos = wp1.transform.position + vecteur_wp12;
                        new_wp = Instantiate(wp1, new_pos, wp2.transform.rotation);
                        newTab[index] = new_wp;
                        new_wp.transform.parent = parent_waypoints;
                        index++;
                    }
                }

                Liste_waypoints_interpoles = newTab;
            }
        }

        /// <summary>
        /// deplace le joueur suivant un index de waypoints
        /// </summary>
        private void deplacer_joueur()
        {
            // When the index passes the end, the trip is over and control goes back to the player.
            if (index_current_waypoint < Liste_waypoints_interpoles.Length)
            {
                waypoint_dest = Liste_waypoints_interpoles[index_current_waypoint];

                //distance entre les 2
                if (index_current_waypoint == 0)
                {
                    // The first leg is measured from the player's actual position, because the
                    // player may enter from anywhere in the trigger.
                    distance_waypoints = Vector3.Distance(waypoint_dest.transform.position, player.transform.position);
                }
                else
                {
                    GameObject old_waypoint = Liste_waypoints_interpoles[index_current_waypoint - 1];
                    distance_waypoints = Vector3.Distance(waypoint_dest.transform.position, old_waypoint.transform.position);
                }

                moveOn = true;
            }
            //end reached
            else
            {
                //desactiver reglage zoom
                if (zoom_max_during_transport)
                {
                    // Restores the zoom value saved in OnTriggerEnter.
                    camera.GetComponent<WowCamera_003>().zoomer_to_value(zoom_distance);
                }

                //return controls to player
                if (script_move != null)
                {
                    script_move.enabled = true;
                }
            }
        }

        /// <summary>
        /// deplacement
        /// </summary>
        private void move_on()
        {
            //direction
            Vector3 direction = waypoint_dest.transform.position - player.transform.position;

            //distance restante
            float distance_restante = Vector3.Distance(waypoint_dest.transform.position, player.transform.position);
            // Remaining distance as a percentage of the leg. Example: on a 10-unit leg with 2
            // units left this is 20, below the default 25, so the player starts turning toward the
            // next waypoint.
            int pourcentage = (int)(distance_restante * 100 / distance_waypoints);

            //change target if close enough to one
            if (distance_restante < 0.3)
            {
                // Within 0.3 units the waypoint counts as reached; stop, advance the index, and
                // let deplacer_joueur choose the next leg or finish.
                moveOn = false;
                index_current_waypoint += 1;
                deplacer_joueur();
            }
            //sinon on se deplace
            else
            {
                //vecteur deplacement
                Vector3 move_vec = direction.normalized * vitesse_player * Time.deltaTime;
                // The squared lengths are compared to see whether a full step would overshoot the
                // waypoint. If it would, the else branch moves by the exact remaining vector
                // instead.
                if (move_vec.sqrMagnitude < direction.sqrMagnitude)
                {
                    //on anticipe tourner vers prochain waypoint
                    if (index_current_waypoint < Liste_waypoints_interpoles.Length - 1 && pourcentage < pourcentage_anticipation_rotation_avant_waypoint)
                    {
                        GameObject new_waypoint_dest = Liste_waypoints_interpoles[index_current_waypoint + 1];
                        Vector3 new_direction = new_waypoint_dest.transform.position - player.transform.position;
                        Vector3 new_move_vec = new_direction.normalized * vitesse_player * Time.deltaTime;

                        // Facing comes from LookRotation plus the Euler offset, and the turn is
                        // limited to vitesse_rotation_player degrees per second.
                        Quaternion rot = Quaternion.Euler(Quaternion.LookRotation(new_move_vec).eulerAngles + rotation_offset_player);
                        player.transform.rotation = Quaternion.RotateTowards(player.transform.rotation, rot, vitesse_rotation_player * Time.deltaTime);
                        controller.Move(move_vec);
                    }
                    //sinon normal
                    else
                    {
                        Quaternion rot = Quaternion.Euler(Quaternion.LookRotation(move_vec).eulerAngles + rotation_offset_player);
                        player.transform.rotation = Quaternion.RotateTowards(player.transform.rotation, rot, vitesse_rotation_player * Time.deltaTime);
                        controller.Move(move_vec);
                    }
                }
                else
                {
                    //on anticipe tourner vers prochain waypoint
                    if (index_current_waypoint < Liste_waypoints_interpoles.Length - 1 && pourcentage < pourcentage_anticipation_rotation_avant_waypoint)
                    {
                        GameObject new_waypoint_dest = Liste_waypoints_interpoles[index_current_waypoint + 1];
                        Vector3 new_direction = new_waypoint_dest.transform.position - player.transform.position;

                        Quaternion rot = Quaternion.Euler(Quaternion.LookRotation(new_direction).eulerAngles + rotation_offset_player);
                        player.transform.rotation = Quaternion.RotateTowards(player.transform.rotation, rot, vitesse_rotation_player * Time.deltaTime);
                        // Moving by the full remaining vector lands on the waypoint, so the next
                        // frame's distance check passes.
                        controller.Move(direction);
                    }
                    //sinon normal
                    else
                    {
                        Quaternion rot = Quaternion.Euler(Quaternion.LookRotation(direction).eulerAngles + rotation_offset_player);
                        player.transform.rotation = Quaternion.RotateTowards(player.transform.rotation, rot, vitesse_rotation_player * Time.deltaTime);
                        controller.Move(direction);
                    }
                }
            }
        }
    }
