using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.UI;


public class Profil_monture : MonoBehaviour {
	
	public Sprite image_profil;
	public string nom_monture;

	private void Awake() {
	}

	void Update() {	//pour ecran tactile iphone : on recup les coord des touches (et non des click)
		if (Input.GetMouseButtonUp (0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) {

				Transform tr = hit.transform;
				// IsChildOf is also true for this transform itself, so a hit on the mount or any
				// of its children counts.
				if( tr.IsChildOf( transform ) ) {
					OnMouseUp();
				}
				
			}
		}
	}
	
	
	private void OnMouseUp() {
		afficher_profil_monture () ;
	}
	
	private void afficher_profil_monture(){
		string apellation = nom_monture ;

		MA_SpellOwner msco = GetComponent<MA_SpellOwner>();
		if (msco != null) {
			// With a spell owner, the title becomes, e.g., ownerName "Owner" and nom_monture
			// "Horse" give "Owner's Horse".
			apellation = msco.ownerName + "'s " + nom_monture;
		}

		// on affiche l image de profil si la fenetre est active
		GameObject playerprofil = GameObject.Find ( "PanelPlayerProfil" ) ;
		
		if (playerprofil != null){
			if (playerprofil.activeSelf == true && image_profil != null) {
				
				playerprofil.GetComponent<PicturePlayersController>().afficher_photo_profil (image_profil , apellation) ;
				
			}
		}
	}

	//on remet le player local a la place qu'il doit avoir
	public void OnDestroy () {
		// on affiche l image de profil si la fenetre est active
		GameObject playerprofil = GameObject.Find ( "PanelPlayerProfil" ) ;
		
		if (playerprofil != null){
			Sprite image_profil_localplayer = image_profil; 
			// The panel image is overwritten even when image_profil is null.
			playerprofil.GetComponent<PicturePlayersController>().image_profil.GetComponent<Image>().sprite = image_profil_localplayer ;
			// A Unity object converts to false when null or destroyed, so only a real sprite leads
			// to showing the local player's picture.
			if ( image_profil_localplayer ) {
				//on affiche la pp du player
				GameObject localplayer = GameObject.Find("LocalPlayer");
				// Needs an object named LocalPlayer carrying Profil_avatar.
				if (localplayer != null) {
					localplayer.GetComponent<Profil_avatar>().afficher_profil_localplayer ( );
				}
			}
		}
	}
}
