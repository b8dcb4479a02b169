/*
 * Shows a password prompt for one scene, asks a SmartFoxServer extension whether the entered
 * password is right, and teleports on success. afficher_panel_access stores both the display name
 * and the Unity scene name, then opens the panel. confirm sends a "PassSc" extension request with
 * the Unity name and the trimmed password. OnExtensionResponse passes the reply to
 * valider_password, which acts only when the returned scene name matches the stored one. The
 * listener is added in Awake, on the shared connection when SFS2X_Connection is initialized and
 * otherwise on a new SmartFox, and removed in OnDestroy.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AccessSceneController : MonoBehaviour
{
    public Text title;
    public GameObject panel_password;
    public Text password_field;
    public Text info;
    public GameObject panel_Access;
    /// <summary>
    /// Set by afficher_panel_access and sent by confirm; valider_password compares the reply's
    /// scene name with it.
    /// </summary>
    private string nom_scene_UNITY;
    private string nom_scene_AFFICHE;
    private SmartFox smartFox;
    public MultiSceneControler multiscctrlr;

    private void Awake()
    {
        if (SFS2X_Connection.IsInitialized)
        {
            smartFox = SFS2X_Connection.Connection;
        }
        else
        {
            // Falls back to a new instance so smartFox is not null for AddEventListener here and
            // RemoveEventListener in OnDestroy.
            smartFox = new SmartFox();
        }
        SubscribeEvents();
    }
    private void SubscribeEvents()
    {
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }
    private void OnDestroy()
    {
        if (smartFox != null)
            smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }
    // ////////////////////////     ////////////////////////////////

    void Update()
    {

    }
    public void afficher_panel_access(string nom_sc_AFFICHE, string nom_sc_UNITY)
    {
        // In the initial multiscene the base menus are disabled while the prompt is up;
        // valider_password enables them again, but only after a correct password.
        if (SceneManager.GetActiveScene().name.Equals(SFS_Login.nom_scene_initiale_multiscene))
        {
            GameObject globalinterfacectrlr_go = GameObject.FindWithTag("GlobalInterfaceController");
            GlobalInterfaceController globalinterfacectrlr = globalinterfacectrlr_go.GetComponent<GlobalInterfaceController>();
            InterfaceMenuController IMCtrlr = globalinterfacectrlr.current_interface_controller;
            IMCtrlr.desactiver_menus_base();
        }
        panel_password.SetActive(true);
        title.text = nom_sc_AFFICHE;
        // Clears the previous attempt's password and message so a reopened prompt starts empty.
        password_field.text = string.Empty;
        info.text = string.Empty;
        nom_scene_UNITY = nom_sc_UNITY;
        nom_scene_AFFICHE = nom_sc_AFFICHE;
        panel_Access.SetActive(true);
    }

    public void afficher_panel_WarnSceneNotLoaded(string nom_sc_AFFICHE)
    {
        // Warning mode hides the password input, leaving only the title and the message.
        panel_password.SetActive(false);
        title.text = nom_sc_AFFICHE;
        info.text = "The Scene could'nt be loaded !";
        panel_Access.SetActive(true);
    }

    public void cancel()
    {
        panel_Access.SetActive(false);
    }
    public void confirm()
    {
        SFSObject obj = new SFSObject();
        obj.PutUtfString("cmd", "PassSc");
        obj.PutUtfString("nom_sc", nom_scene_UNITY);
        // Surrounding spaces are trimmed, so " abc " and "abc" are sent the same way.
        obj.PutUtfString("passwd", password_field.text.Trim());
        smartFox.Send(new ExtensionRequest("PassSc", obj));
    }
    public void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params["cmd"];
        // The reply payload is read through an SFSObject cast; only the "PassSc" command is
        // handled and any other cmd is ignored.
        ISFSObject objIn = (SFSObject)evt.Params["params"];
        switch (cmd)
        {
            case "PassSc":
                string nom_scene = objIn.GetUtfString("nom_scene");
                bool pass = objIn.GetBool("passOk");
                valider_password(nom_scene, pass);
                break;
        }
    }

    private void valider_password(string nom_scene, bool pass)
    {
        // A reply for any other scene name has no effect, so the prompt stays as it is.
        if (nom_scene.Equals(nom_scene_UNITY)) {
            if (pass) {
                info.text = string.Empty;
                panel_Access.SetActive(false);
                if (SceneManager.GetActiveScene().name.Equals(SFS_Login.nom_scene_initiale_multiscene)) {
                    GameObject globalinterfacectrlr_go = GameObject.FindWithTag("GlobalInterfaceController");
                    GlobalInterfaceController globalinterfacectrlr = globalinterfacectrlr_go.GetComponent<GlobalInterfaceController>();
                    InterfaceMenuController IMCtrlr = globalinterfacectrlr.current_interface_controller;
                    IMCtrlr.activer_menus_base();
                    IAMessageController.DemandeAmiChaqueJourScene_00();
                }
                // Teleports by display name, not by the Unity name that was checked with the
                // server.
                multiscctrlr.teleport_to_scene(nom_scene_AFFICHE);
            } else {
                info.text = "Wrong password for scene :\n" + nom_scene_AFFICHE;
            }
        }
    }
}
