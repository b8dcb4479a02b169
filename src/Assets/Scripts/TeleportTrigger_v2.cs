using UnityEngine;
using System.Collections;

public class TeleportTrigger_v2 : MonoBehaviour {
	
	[Header("Destination teleport :")]
	public GameObject Destination;


	[Header("Options :")]
	public bool autoriser_flyship = false;
	public bool autoriser_monture_perso = false;
	public bool autoriser_corps_etherique_OBE = false;
	public bool animation_teleportation = false;
	
	// sert juste a definir si on fait la téléportation a cote du pt destination, sinon la téléportation est exacte sur le pt
	public bool teleporter_a_cote_du_pt_destination = false;


	/// <summary>
	/// Used only with teleporter_a_cote_du_pt_destination. Components must be non-negative, and
	/// each is cast to int, so 2.9 acts as 2.
	/// </summary>
	public Vector3 distance_max_a_cote_du_pt_destination; // gere écart max sur axe X, Y et Z


	
	GameObject localPlayer;
	GameObject cam;
	
	// Use this for initialization
	void Start () {
		// The layer is changed only when OBE bodies are allowed; otherwise it keeps its scene
		// value.
		if (autoriser_corps_etherique_OBE)
		{
			transform.gameObject.layer = 10; // dedie a OBE
		}
		localPlayer = GameObject.Find("LocalPlayer");
		cam = GameObject.FindWithTag ("MainCamera");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.transform.IsChildOf(localPlayer.transform) || localPlayer.transform.IsChildOf(other.transform))
			StartCoroutine(this.deplacer_joueur());
	}
	
	IEnumerator deplacer_joueur()
	{
        // on recupere la destination dans le trigger
        Vector3 destpos = Destination.transform.position;

        // on teleporte a proximité de cette destination si besoin
        if (this.teleporter_a_cote_du_pt_destination)
	    {
		    System.Random r = new System.Random();
		    // Next excludes its upper bound, so a component of 3 gives offsets -3 to 2, and 0
		    // gives none. Ceil then rounds up, so 10.4 + 2 gives 13.
		    int x2 = (int)Mathf.Ceil(destpos.x + r.Next((int)-distance_max_a_cote_du_pt_destination.x, (int)distance_max_a_cote_du_pt_destination.x)); 
		    int y2 = (int)Mathf.Ceil(destpos.y + r.Next((int)-distance_max_a_cote_du_pt_destination.y, (int)distance_max_a_cote_du_pt_destination.y));
			int z2 = (int)Mathf.Ceil(destpos.z + r.Next((int)-distance_max_a_cote_du_pt_destination.z, (int)distance_max_a_cote_du_pt_destination.z));
		
			Vector3 newpos = new Vector3(x2, y2, z2);

			destpos = newpos;
		}

		// on joue l'animation si besoin
		if(this.animation_teleportation)
		{
			cam.GetComponent<Animation>().Play();
			yield return new WaitForSeconds(1);
		}
		
        // on declare l'objet qui sera téléporté sur le pt destination
		GameObject objet_a_transporter = this.get_objet_a_transporter();
		
		// on déplace l'objet
        objet_a_transporter.transform.position = destpos;
        // The carried object is chosen after the animation wait, so a seat change during that
        // second counts. Rotation always comes from Destination, even when an offset is applied.
        objet_a_transporter.transform.rotation = Destination.transform.rotation;
		
        // on gere le network sender et receiver (sauf pour le player qui est synchro en permanence, donc pas de sender qui lui est associé)
		NetworkTransformSender ntwts = objet_a_transporter.GetComponent<NetworkTransformSender>();
		// The forced send is skipped when the moved object has no NetworkTransformSender.
		if(ntwts != null)
		{
        	ntwts.ForceSendTransform();
		}

		yield return new WaitForSeconds(0.05f);
	}
	
	/// <summary>
	/// Returns the player unless a linked mount should travel instead. A great flyship with
	/// flyships allowed moves the player. When personal mounts are allowed, any other mount moves
	/// the player if its vehicule_enfant_du_player flag is set, and the mount itself otherwise. If
	/// personal mounts are not allowed, the player is unseated and moved alone.
	/// </summary>
	private GameObject get_objet_a_transporter()
	{
		GameObject objet_a_transporter = this.localPlayer;

		GameObject monture_liee = VehiculeSeatController.vehicule_linked_to_player;
		
		// si le joueur possede bien une monture ou véhicule
		if(monture_liee != null)
		{
			// On vérifie si il s'agit d'un vaisseau
			VesselControllerScript vessel_script = monture_liee.GetComponent<VesselControllerScript>();
			
			// si il s'agit bien d'un véhicule de type vaisseau
			if(vessel_script != null)
			{
				// c'est un flyship et les flyship sont autorisés, alors on prend le player en objet a telepoter
				if(vessel_script.is_great_flyship && this.autoriser_flyship)
				{
					objet_a_transporter = this.localPlayer;
				}
				else // sinon on regarde si les montures perso sont autorisées
				{
					// si c'est un vaisseau perso et que l'on autorise les téléportations sur monture perso
					if(this.autoriser_monture_perso)
					{
						// on recupere le parent, si c'est le player on prend le player comme objet a transorter
						if( vessel_script.vehicule_enfant_du_player )
						{
							objet_a_transporter = this.localPlayer;
						}
						else // si ce n'est pas le player, on prend le véhicule
						{
							// on prend le véhicule en objet a transporter
							objet_a_transporter = monture_liee;
						}
					}
					else // sinon on perd le vaisseau a la téléportation
					{
						this.detacher_joueur_seat();
						objet_a_transporter = this.localPlayer;
					}
				}
			}
			else // sinon c'est un véhicule de monture
			{
				// on regarde si on a le droit aux moutures
				if(this.autoriser_monture_perso)
				{
					// on recupere le script vehicule
					VehiculeControllerScript vehicule_script = monture_liee.GetComponent<VehiculeControllerScript>();

					// si cela correspond a un vehicule perso
					if(vehicule_script != null)
					{
						// on recupere le parent, si c'est le player on prend le player comme objet a transorter
						if( vehicule_script.vehicule_enfant_du_player )
						{
							objet_a_transporter = this.localPlayer;
						}
						else // si ce n'est pas le player, on prend le véhicule
						{
							objet_a_transporter = monture_liee;
						}
					}
					else
					{
						// A non-vessel mount without VehiculeControllerScript is always moved
						// itself.
						objet_a_transporter = monture_liee;
					}
				}
				else // on perd nos moutures
				{
					this.detacher_joueur_seat();
					objet_a_transporter = this.localPlayer;
				}
			}
		}
		
		return objet_a_transporter;
	}
	
	private void detacher_joueur_seat()
	{
		// Requires an object tagged GlobalInterfaceController in the scene.
		GameObject gic_go = GameObject.FindWithTag ("GlobalInterfaceController");
		GlobalInterfaceController global_script = gic_go.GetComponent<GlobalInterfaceController> ();
		global_script.current_interface_controller.Clic_bt_seatOff();
	}
}
