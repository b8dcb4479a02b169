/*
 * Shows a player's profile picture and name. On start it looks for an InterfaceController object
 * among its grandparent's children and, if one is found, has its ProfileController load the local
 * player's photo into the image and shows the stored avatar name. afficher_photo_profil lets other
 * code set both values directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class PicturePlayersController : MonoBehaviour {
    
    public GameObject image_profil;
    public Text txt_player_name;

    // Use this for initialization
    void Start () {
        
        // Find searches only the grandparent's direct children by name.
        Transform interface_transform = transform.parent.parent.Find("InterfaceController");
        GameObject interface_contr = interface_transform != null ? interface_transform.gameObject : null;
        if (interface_contr != null) {
            ProfileController profile_contr = interface_contr.GetComponent<ProfileController>();
            profile_contr.download_photo_localPlayer(image_profil); // on récupere l'image de profil du joueur local 
            txt_player_name.text = StaticSwitches.avatarName;
        }
       

    }

    // Update is called once per frame
    void Update () {
		
	}



    public void afficher_photo_profil(Sprite image, string nom)
    {
        // image_profil must carry an Image component for the sprite to be set.
        image_profil.GetComponent<Image>().sprite = image;
        txt_player_name.text = nom;
    }
}
