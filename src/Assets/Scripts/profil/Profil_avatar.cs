using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.UI;

using System;

public class Profil_avatar : MonoBehaviour {
	/// <summary>
	/// Static, so one switch shows or hides the name labels of every avatar at once.
	/// </summary>
	public  static bool display = true ;

	public Sprite image_profil;
	public GUISkin text_name_skin;
	private float NameFieldPosX = 0f ;
	/// <summary>
	/// The label is anchored 2.6 world units above the avatar's transform position.
	/// </summary>
	private float NameFieldPosY = 2.6f ;		//positions du cadre blanc de l 'affichage du nom de l'avatar
	private float NameFieldPosZ = 0f ;

	public bool profil_downloade;

	private string nom_remote = string.Empty;
	private Toggle toogle_menu_option_display_picture;
	private bool is_local_player;

	private void Awake() {

		// The tag is read once in Awake; retagging later does not change local or remote status.
		if( gameObject.tag.Equals( "Player" ) ){
			is_local_player = true;
		}
	}

	private void Start() {
		
		GameObject mg_inter_ctrlr = GameObject.FindWithTag( "GlobalInterfaceController" ) ;
		GlobalInterfaceController glob_inter_ctrlr = mg_inter_ctrlr.GetComponent<GlobalInterfaceController>() ;
		InterfaceMenuController cmp_inter_ctrlr = glob_inter_ctrlr.current_interface_controller ;

		// The toggle is read without a null check by Update and OnMouseUp. This needs an object
		// tagged GlobalInterfaceController with a current interface controller by Start.
		toogle_menu_option_display_picture = cmp_inter_ctrlr.get_toggle_menu_option_display_picture () ;
		
	}

	void OnGUI() {	//pour l 'affichage du label "nom joueur distants"

		if (is_local_player == false) { //si c est un joueur distant
						//set the depth (-1 into the background, 0+ into the foreground
						GUI.depth = 0; 
						// Only remote players with a non-empty name get a label; OnGUI can run
						// several times per frame.
						if (display && nom_remote != string.Empty)
						{   //on applique le style local au joueur en cours
								GUI.skin = text_name_skin;
						
								//le nom du joueur distant a afficher
								GUIContent content = new GUIContent (nom_remote);
						
								//we need to know exactly how large the content will be, the result is put into a Vector2 and returned
								Vector2 fieldSize = text_name_skin.GetStyle ("Box").CalcSize (content); 
						
								//setting the position of the field
								Vector3 overlayPos = gameObject.transform.position + new Vector3 (NameFieldPosX, NameFieldPosY, NameFieldPosZ);
						
								//translate a point from 3d world space into screen space
								Vector3 n = Camera.main.WorldToScreenPoint (overlayPos);
						
								// n.z >= 0 rejects points behind the camera, whose projected x and
								// y can still fall inside the screen.
								if (n.x >= 0 && n.x <= Screen.width && n.y >= 0 && n.y <= Screen.height && n.z >= 0) {
										
										//GUIs are rendered from the top left, WorldToScreenPoint takes the bottom left as its reference point
										Vector2 v = GUIUtility.ScreenToGUIPoint (new Vector2 (n.x, Screen.height - n.y));
										// GUI y is measured from the top: on a 1080-high screen,
										// n.y 1000 becomes 80. The box is padded 5 px wider and 20
										// px taller than the text.
										GUI.Box (new Rect (v.x, v.y, fieldSize.x + 5, fieldSize.y + 20), content); //rect = x,y,width,height
								}
						}
				}

	}

	/// <summary>
	/// Touch input raises no OnMouseUp, so the release point is raycast and the message forwarded
	/// to the collider that was hit.
	/// </summary>
	void Update() {	//pour ecran tactile iphone : on recup les coord des touches (et non des click)
		if (Input.GetMouseButtonUp (0) && toogle_menu_option_display_picture.isOn ) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) {
				
				string tag_collider = hit.collider.tag;
				// SendMessage without options requires a receiver, so these tagged objects must
				// have an OnMouseUp method or Unity logs an error.
				if( tag_collider.Equals("Humanoid") || tag_collider.Equals("RemEther") || tag_collider.Equals("LocalEther") || tag_collider.Equals("localAvatar") ) {
					//je catch le raycast dans collider.tag et je le redirige vers l 'avatar
					hit.collider.SendMessage("OnMouseUp");
				}
						
			}
		}
	}
	

	private void OnMouseUp() {
		if( toogle_menu_option_display_picture.isOn ){
			if (is_local_player) { //si l 'avatar concerne est le player lui-meme
				afficher_profil_localplayer ();
			} else {
				// The first click only starts the download. The picture is shown on a later click,
				// once profil_downloade is true.
				if( ! profil_downloade ){ //on telecharge les image de profil des remote players
					ProfileController.download_photo_remotePlayer( gameObject , nom_remote , this , SFS2X_Connection.Connection );
				} else {
						// on affiche l image de profil : au cas ou on arriverait sur le champ de joueurs déja alimenté en rem players
						GameObject playerprofil = GameObject.Find ( "PanelPlayerProfil" ) ;
						
						if (playerprofil != null){
								if (playerprofil.activeSelf == true && image_profil != null) {
										playerprofil.GetComponent<PicturePlayersController>().afficher_photo_profil (image_profil , nom_remote) ;
								}
						}
				}
			}
		}//sinon on ne fait rien : on ne cherche pas a afficher l 'image de profil du player distant
	}

	public void afficher_profil_localplayer(){
		// on affiche l image de profil si la fenetre est active
		GameObject playerprofil = GameObject.Find ( "PanelPlayerProfil" ) ;
				
		if (playerprofil != null){
			// Requires an object named InterfaceController with a ProfileController whose
			// image_profil has an Image.
			Sprite image_profil_localplayer = GameObject.Find("InterfaceController").GetComponent<ProfileController>().image_profil.GetComponent<Image>().sprite ;
			if (playerprofil.activeSelf == true && image_profil_localplayer != null) {

				playerprofil.GetComponent<PicturePlayersController>().afficher_photo_profil (image_profil_localplayer , StaticSwitches.avatarName) ;

			}
		}
	}


	public void SetAvatarName ( string str) { nom_remote = str; }

	public string GetAvatarName ( ) { return nom_remote; }
}
