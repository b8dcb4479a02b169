using UnityEngine;

/// <summary>
/// Permet de déplacer un objet en utilisant des way points
/// </summary>
public class WaypointsQuabetra : MonoBehaviour
{
	#region Paramètres modifiables
	
	/// <summary>
	/// When false, Initialiser_visite then lancer_parcours must be called to start a tour. The
	/// moved object needs a CharacterController, used for every move.
	/// </summary>
	public bool demarrer_automatiquement = true; // si voulez définir les way points depuis un éditeur de niveau
	public bool deplacement_au_sol = true; // pour ne pas prendre en compte les déplacements verticaux

	public bool tourner_en_boucle = true; // pour recommencer le parcours
	public bool revenir_a_position_originale = true; // pour revenir à la position de départ en fin de parcours
	/// <summary>
	/// Units per second; scaled by Time.deltaTime each frame.
	/// </summary>
	public float vitesse_objet_a_deplacer = 50; 
	public GameObject objet_a_deplacer;
	private CharacterController controller; // pour le déplacement du perso
	/// <summary>
	/// Degrees per second, used as the RotateTowards step.
	/// </summary>
	public float vitesse_rotation_objet_a_deplacer = 50; // vitesse de rotation pour la vue le Joueur
	/// <summary>
	/// Percent of the current leg still remaining below which turning toward the following waypoint
	/// starts. For example, 25 on an 8-unit leg starts 2 units out.
	/// </summary>
	public float pourcentage_anticipation_rotation_avant_waypoint = 25; // lance la rotation en avance avant le passage du waypoint
	public Vector3 rotation_offset_objet_a_deplacer;
	
	public bool algorithme_generation_waypoints_intermediaires = true;  // permet de faire une interpolation pour avoir un mouvement plus fluide
	/// <summary>
	/// Each pass turns N waypoints into 2N-1, e.g. 4 -&gt; 7 -&gt; 13 over two passes; lists of two
	/// or fewer are left unchanged.
	/// </summary>
	public int nb_passage_algorythme = 1;
	/// <summary>
	/// Fractions along a segment where new points are placed. With 0.33/0.66 on a segment from x=0
	/// to x=3, points land at x=0.99 and x=1.98.
	/// </summary>
	public float facteur_interpolation_debut_trajectoire = 0.33f;
	public float facteur_interpolation_fin_trajectoire = 0.66f;
	
	public bool zoom_max_during_transport;
	
	#endregion
	
	#region Paramètres privés
	
	/// <summary>
	/// -1 until init_trajet starts a tour at 0.
	/// </summary>
	private int index_current_waypoint = -1;
	
	public GameObject[] Liste_waypoints;
	public GameObject[] Liste_waypoints_interpoles;
	private GameObject waypoint_dest; // prochain tronçon à atteindre
	private Transform parent_waypoints; // l'objet contenant tous les waypoints du parcours
	/// <summary>
	/// Full 3D length of the current leg, even when deplacement_au_sol flattens the remaining
	/// distance.
	/// </summary>
	private float distance_waypoints; // utilisé pour calculer le pourcentage de parcours effectué sur le chemin entre deux waypoints

	public bool visite_lancee;
	
	private Vector3 position_originale;
	private Quaternion rotation_originale;
	
	#endregion

	// Use this for initialization
	void Start ()
	{
		if (demarrer_automatiquement) {
			controller = objet_a_deplacer.GetComponent<CharacterController> (); // nécessaire si on utilise un character controller
			position_originale = objet_a_deplacer.transform.position;
			rotation_originale = objet_a_deplacer.transform.rotation;
			init_way_points ();
			init_trajet ();
			
			visite_lancee = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{

		if (visite_lancee) {
			move_on ();
		
		}
	}
	
	public void Initialiser_visite (GameObject vess, GameObject[] Liste_wp)
	{
		// Ignored while a tour is running.
		if (!visite_lancee) {
			objet_a_deplacer = vess;
			position_originale = objet_a_deplacer.transform.position;
			rotation_originale = objet_a_deplacer.transform.rotation;
			Liste_waypoints = Liste_wp;
			controller = vess.GetComponent<CharacterController> ();
			init_way_points ();
		}
	}
	
	public void lancer_parcours ()
	{
		init_trajet ();
		visite_lancee = true;
	}
	
	
	// lance la visite en partant du premier waypoint
	
	private void init_trajet ()
	{
		// With no waypoints the index and destination are left unchanged.
		if (Liste_waypoints_interpoles.Length > 0) {
			index_current_waypoint = 0;
			deplacer_objet ();
		}
	}

	private void init_way_points ()
	{
		// Without interpolation this is the same array as Liste_waypoints, not a copy.
		Liste_waypoints_interpoles = Liste_waypoints;

		if (Liste_waypoints.Length > 0) {
			// Generated points are parented under the first waypoint's parent.
			parent_waypoints = Liste_waypoints [0].transform.parent;
		}

		if (algorithme_generation_waypoints_intermediaires) {

			// on répète l'algorythme pour plus de précision
			for (int i = 0; i < nb_passage_algorythme; i++) {
				generer_waypoints_intermediaires ();
			}			
		}
	}
	
	private void generer_waypoints_intermediaires ()
	{
		// Except for the final waypoint, the originals are not kept: the result holds only new
		// clones, which cuts the corners.
		if (Liste_waypoints_interpoles.Length > 2) {
			int num_new_length = Liste_waypoints_interpoles.Length * 2 - 1;
			
			GameObject[] temp_arr = new GameObject[num_new_length];
			int index_temp_arr = 0;
			for (int j = 0; j < Liste_waypoints_interpoles.Length - 1; j++) {

				// The first leg starts from the object's current position, so the result depends
				// on where it stands when init_way_points runs.
				if (j == 0) {

					GameObject wp_debut_nouveau_tronçon = objet_a_deplacer;
					GameObject wp_fin_nouveau_tronçon = Liste_waypoints_interpoles [0];
					
					// on veut un point au début (extrapolé à partir de la position du  waypoint de début)
					Vector3 direction_vector = (wp_fin_nouveau_tronçon.transform.position - wp_debut_nouveau_tronçon.transform.position) * facteur_interpolation_fin_trajectoire;
					Vector3 position_waypoint_intermediaire_début_trajectoire = wp_debut_nouveau_tronçon.transform.position + direction_vector;					
					
					// Clones take the rotation of their segment's end waypoint.
					GameObject new_waypoint = Instantiate (wp_fin_nouveau_tronçon, position_waypoint_intermediaire_début_trajectoire, wp_fin_nouveau_tronçon.transform.rotation);
					temp_arr [index_temp_arr] = new_waypoint;
					new_waypoint.transform.parent = parent_waypoints;
					index_temp_arr++;


					// point d'interpolation milieu 1 

					wp_debut_nouveau_tronçon = Liste_waypoints_interpoles [0];
					wp_fin_nouveau_tronçon = Liste_waypoints_interpoles [1];

					direction_vector = (wp_fin_nouveau_tronçon.transform.position - wp_debut_nouveau_tronçon.transform.position) * facteur_interpolation_debut_trajectoire;
					Vector3 new_wf_position = wp_debut_nouveau_tronçon.transform.position + direction_vector;
					
					new_waypoint = Instantiate (wp_debut_nouveau_tronçon, new_wf_position, wp_fin_nouveau_tronçon.transform.rotation);
					temp_arr [index_temp_arr] = new_waypoint;
					new_waypoint.transform.parent = parent_waypoints;
					index_temp_arr++;
					

					// point d'interpolation milieu 2

					wp_debut_nouveau_tronçon = Liste_waypoints_interpoles [0];
					wp_fin_nouveau_tronçon = Liste_waypoints_interpoles [1];
					direction_vector = (wp_fin_nouveau_tronçon.transform.position - wp_debut_nouveau_tronçon.transform.position) * facteur_interpolation_fin_trajectoire;
					new_wf_position = wp_debut_nouveau_tronçon.transform.position + direction_vector;
					
					new_waypoint = Instantiate (wp_debut_nouveau_tronçon, new_wf_position, wp_fin_nouveau_tronçon.transform.rotation);
					temp_arr [index_temp_arr] = new_waypoint;
					new_waypoint.transform.parent = parent_waypoints;
					index_temp_arr++;


				} else if (j == Liste_waypoints_interpoles.Length - 2) {

					// on veut un point à la fin (extrapolé à partir de la position du avant-dernier waypoint)
		
					GameObject wp_debut_nouveau_tronçon = Liste_waypoints_interpoles [j];
					GameObject wp_fin_nouveau_tronçon = Liste_waypoints_interpoles [j + 1];
					
					Vector3 direction_vector = (wp_fin_nouveau_tronçon.transform.position - wp_debut_nouveau_tronçon.transform.position) * facteur_interpolation_debut_trajectoire;
					Vector3 new_wf_position = wp_debut_nouveau_tronçon.transform.position + direction_vector;
					
					GameObject new_waypoint = Instantiate (wp_debut_nouveau_tronçon, new_wf_position, wp_fin_nouveau_tronçon.transform.rotation);
					temp_arr [index_temp_arr] = new_waypoint;
					new_waypoint.transform.parent = parent_waypoints;
					index_temp_arr++;

					// Stored without advancing the index; it fills the last slot, 2N-2.
					temp_arr [index_temp_arr] = wp_fin_nouveau_tronçon;

				} else {
					// sinon on met un point entre les deux waypoints

					GameObject wp_debut_nouveau_tronçon = Liste_waypoints_interpoles [j];
					GameObject wp_fin_nouveau_tronçon = Liste_waypoints_interpoles [j + 1];
					
					Vector3 direction_vector = (wp_fin_nouveau_tronçon.transform.position - wp_debut_nouveau_tronçon.transform.position) * facteur_interpolation_debut_trajectoire;
					Vector3 new_wf_position = wp_debut_nouveau_tronçon.transform.position + direction_vector;
					
					GameObject new_waypoint = Instantiate (wp_debut_nouveau_tronçon, new_wf_position, wp_fin_nouveau_tronçon.transform.rotation);
					temp_arr [index_temp_arr] = new_waypoint;
					new_waypoint.transform.parent = parent_waypoints;
					index_temp_arr++;

					// point d'interpolation milieu 2

					wp_debut_nouveau_tronçon = Liste_waypoints_interpoles [j];
					wp_fin_nouveau_tronçon = Liste_waypoints_interpoles [j + 1];

					direction_vector = (wp_fin_nouveau_tronçon.transform.position - wp_debut_nouveau_tronçon.transform.position) * facteur_interpolation_fin_trajectoire;
					new_wf_position = wp_debut_nouveau_tronçon.transform.position + direction_vector;
					
					new_waypoint = Instantiate (wp_debut_nouveau_tronçon, new_wf_position, wp_fin_nouveau_tronçon.transform.rotation);
					temp_arr [index_temp_arr] = new_waypoint;
					new_waypoint.transform.parent = parent_waypoints;
					index_temp_arr++;
				}
			}
			
			Liste_waypoints_interpoles = temp_arr;
		}
	}
	
	private void deplacer_objet ()
	{
		// Past the last waypoint: optionally snap back to the starting pose, then restart at index
		// 0 if looping. Otherwise visite_lancee stays false from move_on and the tour stops.
		if (index_current_waypoint < Liste_waypoints_interpoles.Length) { // on a pas fini le trajet
			waypoint_dest = Liste_waypoints_interpoles [index_current_waypoint];
			
			if (index_current_waypoint == 0) {
				// The first leg is measured from the object itself.
				distance_waypoints = Vector3.Distance (waypoint_dest.transform.position, objet_a_deplacer.transform.position);
			} else {
				GameObject way_point_départ = Liste_waypoints_interpoles [index_current_waypoint - 1];
				distance_waypoints = Vector3.Distance (waypoint_dest.transform.position, way_point_départ.transform.position);
			}
			
			visite_lancee = true;
			
		} else {
			
			if (revenir_a_position_originale == true) {
				objet_a_deplacer.transform.position = position_originale;
				objet_a_deplacer.transform.rotation = rotation_originale;
			}
			
			if (tourner_en_boucle == true) {
				init_trajet ();
			}
		}
	}
	
	private void move_on ()
	{
		// The move keeps its vertical component; only the arrival and progress checks ignore
		// height.
		Vector3 vitesse = waypoint_dest.transform.position - objet_a_deplacer.transform.position;
		
		// pour les vérifications, on ne prend pas en compte les déplacements verticaux
		Vector3 pos_current = objet_a_deplacer.transform.position;
		Vector3 pos_wp_dest = waypoint_dest.transform.position;
		
		if (deplacement_au_sol) {
			pos_current = new Vector3 (pos_current.x, 0, pos_current.z);
			pos_wp_dest = new Vector3 (pos_wp_dest.x, 0, pos_wp_dest.z);	
		}
		
		float distance_restante = Vector3.Distance (pos_wp_dest, pos_current);
		// Remaining distance as a truncated whole percent of the leg. For example, 2 units left of
		// an 8-unit leg gives 25; lower means closer.
		int pourcentage_avancement = (int)(distance_restante * 100 / distance_waypoints);
		
		// Arrival within 0.3 units, measured horizontally when deplacement_au_sol is set.
		if (distance_restante < 0.3) {// on est arrivés au waypoint
			// Cleared here and set again by deplacer_objet only if another waypoint remains.
			visite_lancee = false;
			index_current_waypoint++;
			deplacer_objet ();
			
		} else {
			// sinon on continue le chemin
			Vector3 vitesse_vraie = vitesse.normalized * vitesse_objet_a_deplacer * Time.deltaTime;
			
			// A full frame step still fits before the waypoint. Otherwise the object moves by the
			// exact remaining vector so it does not overshoot.
			if (vitesse_vraie.sqrMagnitude < vitesse.sqrMagnitude) {
				
				// SI ON A PAS DEPASSE LE DERNIER WAYPOINT
				if (index_current_waypoint < Liste_waypoints_interpoles.Length - 1 && pourcentage_avancement < pourcentage_anticipation_rotation_avant_waypoint) {
					// on commence à tourner vers le prochain
					GameObject next_waypoint_dest = Liste_waypoints_interpoles [index_current_waypoint + 1];
					// Within the anticipation percentage and not on the last waypoint: face the
					// next waypoint while still moving toward the current one.
					Vector3 vitesse_next = next_waypoint_dest.transform.position - objet_a_deplacer.transform.position;
					
					Vector3 vitesse_vraie_next = vitesse_next.normalized * vitesse_objet_a_deplacer * Time.deltaTime;
					// rotation_offset_objet_a_deplacer is added in Euler degrees to the facing
					// direction.
					Quaternion nextrotation = Quaternion.Euler (Quaternion.LookRotation (vitesse_vraie_next).eulerAngles + rotation_offset_objet_a_deplacer);
					
					objet_a_deplacer.transform.rotation = Quaternion.RotateTowards (objet_a_deplacer.transform.rotation,
			                                         nextrotation, vitesse_rotation_objet_a_deplacer * Time.deltaTime);
					
				
					
					controller.Move (vitesse_vraie); 
					
					
				} else {
					// on est pas encore arrivé près du waypoint ou on l'a dépassé
					Quaternion rotEnCours = Quaternion.Euler (Quaternion.LookRotation (vitesse_vraie).eulerAngles +	rotation_offset_objet_a_deplacer);
					
					// si on veut changer l'orientation lentement
					objet_a_deplacer.transform.rotation = Quaternion.RotateTowards (objet_a_deplacer.transform.rotation, rotEnCours, vitesse_rotation_objet_a_deplacer * Time.deltaTime);
			

					controller.Move (vitesse_vraie); 
				}
				
			} else { 
				// si la vitesse laisse la place pour le prochain way point, c'est que le 
				// modèle de la trajectoire est super rapide
				// dans ce cas, on voit l'objet pivoter d'un axe sur l'autre
				// pour corriger cet effet, on anticipe un passage WP
				if (index_current_waypoint < Liste_waypoints_interpoles.Length - 1 && pourcentage_avancement < pourcentage_anticipation_rotation_avant_waypoint) { 
					
					// on commence à tourner vers le prochain
					GameObject next_waypoint_dest = Liste_waypoints_interpoles [index_current_waypoint + 1];
					Vector3 vitesse_next = next_waypoint_dest.transform.position - objet_a_deplacer.transform.position;
					
					Quaternion nextrotation = Quaternion.Euler (Quaternion.LookRotation (vitesse_next).eulerAngles + 
			                                            rotation_offset_objet_a_deplacer);
					
					// si on veut changer l'orientation lentement
					objet_a_deplacer.transform.rotation = Quaternion.RotateTowards (objet_a_deplacer.transform.rotation, nextrotation, 
																vitesse_rotation_objet_a_deplacer * Time.deltaTime);
					
					
					controller.Move (vitesse); 
					

				} else {
					
					Quaternion rotEnCours = Quaternion.Euler (Quaternion.LookRotation (vitesse).eulerAngles +	rotation_offset_objet_a_deplacer);
					
					// si on veut changer l'orientation lentement
					objet_a_deplacer.transform.rotation = Quaternion.RotateTowards (objet_a_deplacer.transform.rotation, rotEnCours, vitesse_rotation_objet_a_deplacer * Time.deltaTime);
				
			
					controller.Move (vitesse); 
					
				}
				
				
			}
		}
	}
}
