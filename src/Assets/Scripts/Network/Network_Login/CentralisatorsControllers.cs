/*
 * Lets the world's manager tick centralisators among the registered players and set the starting
 * scene's password. init_panneau_paramtres clears the previous toggles and asks sfs_login for the
 * player list; ajouter_centralisateur adds one clone of a hidden template toggle per player.
 * enregistrer_centralisateurs sends the ticked names and possibly a new password, then hides the
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Panneau du responsable du monde : choix des centralisateurs parmi les joueurs enregistres
// et mot de passe de la scene de depart.
public class CentralisatorsControllers : MonoBehaviour
{
    public SFS_Login sfs_login;
    public InputField password_scene;
    public Transform liste_centralisateurs;
    public Toggle modele_centralisateur;

    private string password_scene_depart = string.Empty;
    private List<Toggle> toggles_centralisateurs = new List<Toggle>();

    public void init_panneau_paramtres()
    {
        foreach (Toggle toggle in toggles_centralisateurs)
        {
            Destroy(toggle.gameObject);
        }
        toggles_centralisateurs.Clear();
        // The template stays hidden; only clones are shown.
        modele_centralisateur.gameObject.SetActive(false);
        password_scene.text = password_scene_depart;
        sfs_login.DemanderListePlayersRegistered(true);
    }

    public void set_password_scene(string password)
    {
        // Stored even when the field is absent, and written back into it on each init.
        password_scene_depart = password;
        if (password_scene != null)
        {
            password_scene.text = password;
        }
    }

    public void ajouter_centralisateur(string username, bool is_centralisateur)
    {
        Toggle toggle = Instantiate(modele_centralisateur, liste_centralisateurs);
        // The object name carries the username, read back on save.
        toggle.gameObject.name = username;
        toggle.gameObject.SetActive(true);
        toggle.GetComponentInChildren<Text>().text = username;
        toggle.isOn = is_centralisateur;
        toggles_centralisateurs.Add(toggle);
    }

    public void enregistrer_centralisateurs()
    {
        List<string> usernames = new List<string>();
        foreach (Toggle toggle in toggles_centralisateurs)
        {
            if (toggle.isOn)
            {
                usernames.Add(toggle.gameObject.name);
            }
        }
        // Stays null when no new password is to be sent.
        string password = null;
        // le serveur ne renvoie pas le mot de passe de la scene : un champ vide garde celui enregistre
        if (sfs_login.definir_password_scene_depart && password_scene.text != string.Empty)
        {
            password = password_scene.text;
            // Kept so the next init refills the field with it.
            password_scene_depart = password;
        }
        sfs_login.Envoyer_statut_centralisateur(usernames, password);
        gameObject.SetActive(false);
    }

    public void fermer_panneau()
    {
        gameObject.SetActive(false);
    }
}
