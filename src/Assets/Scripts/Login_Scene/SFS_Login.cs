/*
 * Drives a SmartFoxServer login screen: it picks the PC or Android interface, then opens a fresh
 * connection for each task and logs in either under a random temporary name or with the typed
 * credentials. Before connecting, a public method raises one flag (level check, fetching
 * registered players, sending centralisateurs, registering, creating or logging a player), and
 * OnLogin runs the task of the first raised flag. Extension responses fill the registered-player
 * cache, accept or refuse usernames, or report the user's subscription level. Entering the world
 * logs out and back in under the chosen name, starts UDP and loads the first multiscene scene,
 * with player data passed through StaticSwitches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Sfs2X;
using Sfs2X.Util;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SFS_Login : MonoBehaviour
{
    /// <summary>
    /// Static so the values survive scene loads; Awake overwrites nom_scene and serverIP from the
    /// inspector fields.
    /// </summary>
    public static string nom_scene = "PointCom";
    public static string nom_scene_initiale_multiscene = "scene_multi_00";
    public static string zone = "Prepa_Monoscene_III";
    public static string serverIP = "203.0.113.10";
    /// <summary>
    /// Port given to InitUDP once the final login succeeds; TCP uses the serverPort string instead.
    /// </summary>
    public static int serverPort_UDP = 9933;

    // Abonnement 
    public const string niveau_free = "free";
    public const string niveau_minimum = "minimum";
    public const string niveau_medium = "medium";
    public const string niveau_premium = "premium";

    /// <summary>
    /// Numbers only order the levels for reading; valider_niveau switches on the names and never
    /// compares the numeric values.
    /// </summary>
    public enum Type_abonnement { Free = 1, Minimum = 2, Medium = 3, Premium = 4 };

    [Header("Niveau permis pour ce monde :")]
    public Type_abonnement niveau_monde = Type_abonnement.Free;
    /// <summary>
    /// When set, the login and registration panel only appears after the server has confirmed that
    /// the saved or typed club account has a high enough level.
    /// </summary>
    public bool verifier_niveau_utilisateur;
    /// <summary>
    /// Inspector toggle that Update watches: setting it at run time erases the saved credentials
    /// and restarts the account check.
    /// </summary>
    public bool reinitialiser_donnees_authententification;

    [Header("Parametres specifiques pour ce monde :")]
    public string nom_responsable_monde;
    public bool definir_password_scene_depart;
    /// <summary>
    /// When set, level codes come from this world's own centralisateur list rather than from the
    /// player's stored level code (see get_level_code_player).
    /// </summary>
    public bool centralisateurs_specifiques_pour_le_monde;

    [Header("Parametres login :")]
    public bool tester_en_local;
    public string ip_server = "203.0.113.10";
    public string nom_scene_depart;
    /// <summary>
    /// Gives every new instant player the fixed level code in PrepareDataInstantPlayer; a
    /// registered player's own code replaces it.
    /// </summary>
    public bool donner_droits_unitor;
    
    public bool choix_hommes = true;
    public bool choix_femmes = true;

    public bool option_register = true;
    
    [Header("Interface PC :")]
    public GameObject interface_PC;
    public InterfaceController controller_PC;
    [Header("Interface Android :")]
    public GameObject interface_android;
    public InterfaceController controller_Android;

    /// <summary>
    /// The controller matching the platform, picked in Start; every message and form field is read
    /// through it.
    /// </summary>
    private InterfaceController current_controller;

    /// <summary>
    /// Raised by AddLoginDataToDB so that the GdUsr, WrgUsr and default replies are acted on once
    /// per request, then lowered.
    /// </summary>
    private bool login_phase = false;

    private bool mode_monoplayer = false;
    private SmartFox sfs;

    /// <summary>
    /// Not read anywhere here; the credentials are kept in PlayerPrefs under "UserAthentification"
    /// instead.
    /// </summary>
    public const string chemin_fichier_authentification = "./Auth.data";

    /// <summary>
    /// Cache of players filled one entry per AskPR reply; cleared each time the list is requested
    /// again.
    /// </summary>
    private List<PlayerRegistered> liste_players_registered = new List<PlayerRegistered>();

    private string ipField;
    private string portField;

    private bool multiscene = true;
    private string serverPort = "9933";
    private string serverPort_WebGL = "8080";
    private string username = string.Empty;
    private string password = string.Empty;
    private string genre_avatar = string.Empty;
    private string type_avatar = string.Empty;

    private string username_auth = string.Empty;
    private string password_auth = string.Empty;

    /// <summary>
    /// Task flags read by OnLogin in a fixed order; the first one set decides what happens after
    /// the login succeeds, and each branch lowers its own flag.
    /// </summary>
    private bool create_user = false;
    private bool register_user = false;
    private bool log_user = false;
    private bool player_ready = false;
    private bool ask_liste_players_registered = false;
    private bool seulement_centralisateurs = false;
    private bool check_niveau_utilisateur = false;

    /// <summary>
    /// Usernames waiting to be sent as centralisateurs once the next login succeeds; cleared after
    /// sending.
    /// </summary>
    List<string> centralisateurs_envoyes;
    /// <summary>
    /// Null means the starting scene's password is left unchanged.
    /// </summary>
    string password_first_scene;
    bool send_centralisateur = false;

    /// <summary>
    /// When true, OnLogin skips the UDP setup and loads the scene directly.
    /// </summary>
    bool webgl_on = false;

    

    public void set_mode_monoplayer(bool mode_monoplayer)
    {
        this.mode_monoplayer = mode_monoplayer;
    }

    public bool get_mode_monoplayer()
    {
        return mode_monoplayer;
    }

    public void set_genre_avatar(string genre_avatar)
    {
        this.genre_avatar = genre_avatar;
    }

    public void set_log_user(bool log_user)
    {
        this.log_user = log_user;
    }


    private void Awake()
    {
        // On rentre l'ip du serveur dans la variable globale serverIP
        if (tester_en_local)
        {
            serverIP = "127.0.0.1";
        }
        else
            serverIP = ip_server;

        // Called before the static scene name and monoplayer switch are set for this session.
        DontDestroyOnLoadManager.DestroyAll();
        
        // An empty inspector value keeps the previous static scene name.
        if (!nom_scene_depart.Equals(string.Empty))
        {
            nom_scene = nom_scene_depart;
        }

        StaticSwitches.mode_monoplayer = mode_monoplayer;
    }

    // Use this for initialization
    public void Start()
    {
        ipField = serverIP;
        portField = serverPort;

        // default to PC interface
        interface_PC.SetActive(true);

        // Android gets its own interface; every other platform uses the PC one.
        interface_PC.SetActive(Application.platform != RuntimePlatform.Android);
        interface_android.SetActive(Application.platform == RuntimePlatform.Android);
        current_controller = Application.platform == RuntimePlatform.Android ? controller_Android : controller_PC;

        // Opens a first connection at once so the registered-player cache is filled before the
        // user types a name, which lets later lookups tell a wrong password from an unknown user.
        DemanderListePlayersRegistered(false);

        check_account_club();
    }


    /// <summary>
    /// Creates a new client for every task; the old one is disconnected first if it is still
    /// connected. Callers must register the callbacks again on the new instance.
    /// </summary>
    private void create_sfs2x()
    {
        if (sfs != null)
        {
            if (sfs.IsConnected)
                sfs.Disconnect();

        }
        sfs = new SmartFox();
        // With thread-safe mode the client queues its events, and they reach the handlers only
        // when ProcessEvents runs, which Update does every frame.
        sfs.ThreadSafeMode = true;
    }


    /// <summary>
    /// Add callbacks to the SmartFoxServer event handler
    /// </summary>
    private void RegisterSFSSceneCallbacks()
    {
        sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
        sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
        sfs.AddEventListener(SFSEvent.UDP_INIT, onUdpInit);
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        sfs.AddEventListener(SFSEvent.LOGOUT, OnLogOUt);

    }

    private void UnregisterSFSSceneCallbacks()
    {
        sfs.RemoveEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.RemoveEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        sfs.RemoveEventListener(SFSEvent.LOGIN, OnLogin);
        sfs.RemoveEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
        sfs.RemoveEventListener(SFSEvent.UDP_INIT, onUdpInit);
        sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        sfs.RemoveEventListener(SFSEvent.LOGOUT, OnLogOUt);
    }

    void Update()
    {
        if (sfs != null)
        {
            // Delivers the queued server events on Unity's main thread, so every handler below can
            // touch UI objects.
            sfs.ProcessEvents();
        }

        // Clears the flag after acting on it, so the reset runs only once per toggle.
        if (reinitialiser_donnees_authententification)
        {
            PlayerPrefs.DeleteKey("UserAthentification");
            reinitialiser_donnees_authententification = false;
            check_account_club();
        }
    }

    public void SFS2X_Connect()
    {
        ConfigData cfg = new ConfigData();
        cfg.Host = ipField;
        // portField holds the serverPort string, so a non-numeric value would make Convert.ToInt32
        // throw here; some callers wrap the call in try/catch.
        cfg.Port = Convert.ToInt32(portField);
        cfg.Zone = zone;
        Debug.Log("Host : '" + cfg.Host + "'");
        Debug.Log("Port : '" + cfg.Port + "'");
        Debug.Log("Zone : '" + cfg.Zone + "'");
        Debug.Log("sfssafethreadmode : '" + sfs.ThreadSafeMode + "'");
        sfs.Connect(cfg);
        sfs.ProcessEvents();
    }


    public void OnConnection(BaseEvent evt)
    {
        if ((bool)evt.Params["success"])
        {
            // Shares the live connection with code outside this class, so it stays usable after
            // this scene is left.
            SFS2X_Connection.Connection = sfs;
            // le panneau du responsable du monde se connecte sous son nom : le serveur verifie son mot de passe
            if (seulement_centralisateurs || send_centralisateur)
                sfs.Send(new LoginRequest(current_controller.usernameField.text.Trim(), current_controller.user_passwordField.text));
            else
                sfs.Send(new LoginRequest(getrandomstring(), "temporary_user"));
        }
        else
        {
            string errorMessage = (string)evt.Params["error"];
            // Breaks the server's error text into lines of at most 20 characters to fit the
            // message box.
            errorMessage = SplitToLines(errorMessage, 20);
            current_controller.messageText.text = errorMessage;
        }

    }

    /// <summary>
    /// Path.GetRandomFileName gives eight random characters, a dot and three more; removing the dot
    /// leaves an 11-character name used as a throwaway login name.
    /// </summary>
    public string getrandomstring()
    {
        string path = Path.GetRandomFileName();
        path = path.Replace(".", string.Empty);
        return path;
    }


    public void Exit()
    {
        Debug.Log("Exit Button Clicked!");
        Application.Quit();
    }

    /// <summary>
    /// Branch order matters: a level check beats a list request, which beats centralisateur
    /// sending, registration, then player creation or login. Each branch clears its flag, so a
    /// later login, such as the one after ImmediateLogin, reaches the next case.
    /// </summary>
    public void OnLogin(BaseEvent evt)
    {
        if (check_niveau_utilisateur)
        {
            checker_niveau_utilisateur();
            check_niveau_utilisateur = false;
        }
        else if (ask_liste_players_registered)
        {
            // Also clears seulement_centralisateurs, so a later failed login no longer hides the
            // centralisateur panel.
            SendListePlayersRegistered();
            ask_liste_players_registered = false;
            seulement_centralisateurs = false;

        }
        else if (send_centralisateur)
        {
            Envoyer_statut_centralisateurs_DB();
            send_centralisateur = false;
        }
        else if (register_user)
        {
            RegisterDataPlayer();
            register_user = false;
        }
        else if (create_user || log_user)
        {
            PrepareDataInstantPlayer();
            create_user = false;
            log_user = false;
        }
        else if (player_ready)
        {
            // Stores the server-assigned user id for the next scenes before loading them.
            StaticSwitches.sfs_id = sfs.MySelf.Id;
            if (!webgl_on)
                sfs.InitUDP(ipField, serverPort_UDP);
            else
                charger_scene(nom_scene);

            player_ready = false;
        }
    }


    public void OnLoginError(BaseEvent evt)
    {
        string message = "Login failed:  " + (string)evt.Params["errorMessage"];
        // A server message containing "nobody" means the credentials were refused; the local cache
        // then tells a wrong password for a known name from an unknown name.
        if (message.Contains("nobody"))
        {
            message = "There is nobody \nwith this username \nand/or password, \nPlease retry or\nCreate a New Player !";
            if (is_player_registered(current_controller.usernameField.text) != null)
                message = "Password for " + current_controller.usernameField.text + " \n is not correct !";
        }
        else
            message = SplitToLines(message, 20);

        current_controller.messageText.text = message;
        // A refused responsible login cancels the centralisateur task and closes its panel, so the
        // next login is not treated as that task.
        if (seulement_centralisateurs || send_centralisateur)
        {
            ask_liste_players_registered = seulement_centralisateurs = send_centralisateur = false;
            current_controller.panel_centralisateurs.SetActive(false);
        }
    }

    private void onUdpInit(BaseEvent evt)
    {
        if ((bool)evt.Params["success"])
        {
            Debug.Log("UDP operationnel");
            charger_scene(nom_scene);
        }
        else
        {
            Debug.Log("Probleme connection UDP");
            // On failure it tries again with the same host and port; the scene loads only after a
            // success.
            sfs.InitUDP(ipField, serverPort_UDP);
        }
    }

    private void OnConnectionLost(BaseEvent evt)
    {
        string message = "Connection lost :  \nno connection to server";
        message = SplitToLines(message, 20);
        current_controller.messageText.text = message;
    }

    /// <summary>
    /// In monoplayer mode no connection is made. Otherwise create_user is raised unless a login was
    /// already requested, so OnLogin calls PrepareDataInstantPlayer once the temporary login
    /// succeeds.
    /// </summary>
    public void connect_and_log(string type)
    {
        type_avatar = type;
        if (StaticSwitches.mode_monoplayer)
        {
            PrepareDataInstantPlayer();
        }
        else
        {
            if(!log_user)
                create_user = true;

            create_sfs2x();
            RegisterSFSSceneCallbacks();

            if (sfs.IsConnected)
            {
                PrepareDataInstantPlayer();
            }
            else
            {
                
                SFS2X_Connect();
            }
        }
    }
    /// <summary>
    /// With seulement_centralisateurs true, OnConnection logs in with the typed responsible
    /// credentials and the request asks the server for centralisateurs only.
    /// </summary>
    public void DemanderListePlayersRegistered(bool seulement_centralisateurs = false)
    {
        try
        {
            ask_liste_players_registered = true;
            this.seulement_centralisateurs = seulement_centralisateurs;
            create_sfs2x();
            RegisterSFSSceneCallbacks();
            SFS2X_Connect();
        }
        catch(Exception)
        {
        }
    }


    /****** Creation d'un nouveau joueur log automatique ************/
    public void PrepareDataInstantPlayer()
    {
        Debug.Log("in PrepareDataNewPlayer");

        username = current_controller.usernameField.text;
        string levelCode = string.Empty;

        if (donner_droits_unitor)
        {
            levelCode = "111111";
        }
        
        // The typed text is compared untrimmed against the trimmed cached names.
        PlayerRegistered play_reg = is_player_registered(current_controller.usernameField.text);

        if (play_reg != null)
        {
            password = current_controller.user_passwordField.text;
            // sans mot de passe recu du serveur (AskPR), c'est le serveur qui le verifie au login (OnLoginError)
            if (play_reg.password == null || password.Equals(play_reg.password))
            {
                // A registered player's code replaces the inspector one.
                levelCode = get_level_code_player(play_reg);
                genre_avatar = play_reg.avatar_genre;
                StaticSwitches.avatarName = username;
                StaticSwitches.avatarType = type_avatar;
                StaticSwitches.avatarGenre = genre_avatar;
                StaticSwitches.levelCode = levelCode;
                // The language is the label of the option currently picked in the dropdown.
                StaticSwitches.langue = current_controller.dropdown_choix_langue.options[current_controller.dropdown_choix_langue.value].text;

                if (StaticSwitches.mode_monoplayer)
                {
                    charger_scene_monoplayer(username, type_avatar, genre_avatar, levelCode);
                }
                else
                {
                    player_ready = true;
                    // player_ready plus the logout-then-login in ImmediateLogin and OnLogOUt turns
                    // the temporary session into one under this player's name.
                    ImmediateLogin();
                }
            }
            else
            {
                current_controller.messageText.text = "Password for " + current_controller.usernameField.text + " \n is not correct !";
            }
        }
        else if (!username.Trim().Equals(string.Empty))
        {
            // A new instant player gets the trimmed username as password, and the same value is
            // used for the login after GdUsr.
            password = current_controller.usernameField.text.Trim();
            StaticSwitches.avatarName = username;
            StaticSwitches.avatarType = type_avatar;
            StaticSwitches.avatarGenre = genre_avatar;
            StaticSwitches.levelCode = levelCode;
            StaticSwitches.langue = current_controller.dropdown_choix_langue.options[current_controller.dropdown_choix_langue.value].text;

            if (StaticSwitches.mode_monoplayer)
            {
                charger_scene_monoplayer(username, type_avatar, genre_avatar, levelCode);
            }
            else
            {
                player_ready = true;
                // The login under the new name waits for the server's GdUsr reply, which calls
                // ImmediateLogin.
                AddLoginDataToDB(username, password, type_avatar, genre_avatar, levelCode, true);
            }
        }
        else
        {
            current_controller.messageText.text = "Please, fill entirely \nthe Username !";
        }
    }

    /// <summary>
    /// With world-specific centralisateurs only the fixed full-rights code is kept; any other
    /// player gets "Centralisateur" when the cache marks them for this world, or an empty code.
    /// Example: a cached player with code "12" and the flag set gets "Centralisateur"; without the
    /// flag, "". With the option off the stored code is returned unchanged.
    /// </summary>
    private string get_level_code_player(PlayerRegistered play_reg)
    {
        if (centralisateurs_specifiques_pour_le_monde)
        {
            if (play_reg.levelcode.Equals("111111"))
                return play_reg.levelcode;
            else
            {
                foreach (PlayerRegistered play in liste_players_registered)
                {
                    if (play.username.Equals(play_reg.username) && play.is_centralisateur_specifique)
                    {
                        return "Centralisateur";
                    }
                }
                return string.Empty;
            }

        }
        else
            return play_reg.levelcode;
    }

    /// <summary>
    /// Sends the "nwLg" extension request; insP is 1 for an instant player and 0 for a
    /// registration. The answer comes back as GdUsr, WrgUsr or another command in
    /// OnExtensionResponse.
    /// </summary>
    public void AddLoginDataToDB(string username, string password, string type_avatar, string genre_avatar, string levelCode, bool is_instant_player)
    {
        login_phase = true;
        int instant_player = 0;
        if (is_instant_player)
        {
            instant_player = 1;
        }
        SFSObject outObj = new SFSObject();
        outObj.PutUtfString("cmd", "nwLg");
        outObj.PutInt("insP", instant_player);
        outObj.PutUtfString("username", username);
        outObj.PutUtfString("password", password);
        outObj.PutUtfString("avatar", type_avatar);
        outObj.PutUtfString("gender", genre_avatar);
        outObj.PutUtfString("levelcode", levelCode);
        outObj.PutUtfString("langue", StaticSwitches.langue);
        sfs.Send(new ExtensionRequest("nwLg", outObj));
    }

    /// <summary>
    /// The login under the real name happens in OnLogOUt, once the server confirms the logout of
    /// the current session.
    /// </summary>
    public void ImmediateLogin()
    {
        sfs.Send(new LogoutRequest());
    }

    public void OnLogOUt(BaseEvent evt)
    {
        // Only re-logs when a player task is pending, so logouts from other paths do not trigger a
        // login.
        if (create_user || log_user || player_ready)
        {
            sfs.Send(new LoginRequest(username, password));
        }
    }

    /// <summary>
    /// Tells the server which base the avatar is entering, then loads the first multiscene scene
    /// whatever name is passed in.
    /// </summary>
    public void charger_scene(string scene_name)
    {
        current_controller.messageText.text = "You are directed to \nthe Base!  \n....... Please wait!";

        //Envoyer la mise a jour de la nouvelle base au serveur
        SFSObject data = new SFSObject();
        data.PutUtfString("cmd", "UpdBase");
        data.PutUtfString("base", Application.productName);
        data.PutUtfString("username", StaticSwitches.avatarName);
        data.PutUtfString("type", StaticSwitches.avatarType);
        sfs.Send(new ExtensionRequest("UpdBase", data));

        StaticSwitches.multiscene_on = true;

        SceneManager.LoadScene(nom_scene_initiale_multiscene);
        
        // Drops this screen's handlers so events on the shared connection no longer reach this
        // login object once the scene changes.
        sfs.RemoveAllEventListeners();
    }


    private void charger_scene_monoplayer(string username, string type_avatar, string genre_avatar, string levelCode)
    {
        StaticSwitches.avatarName = username;
        StaticSwitches.avatarType = type_avatar;
        StaticSwitches.avatarGenre = genre_avatar;
        StaticSwitches.levelCode = levelCode;
        // No server id exists offline, so a fixed id of 1 is used.
        StaticSwitches.sfs_id = 1;
        current_controller.messageText.text = "You are directed to \nthe Base!  \n....... Please wait!";
        SceneManager.LoadScene(nom_scene_initiale_multiscene);
    }

    /**************** Recuperation de liste de players deja enregistres *********/

    public void SendListePlayersRegistered()
    {
        if (definir_password_scene_depart)
        {
            // The scene password request goes first, on the same connection, when the world
            // defines one.
            send_ask_password_scene();
        }
        ask_liste_players_registered = false;
        liste_players_registered = new List<PlayerRegistered>();
        
        SFSObject outObj = new SFSObject();
        outObj.PutUtfString("cmd", "AskPR");
        outObj.PutBool("CSpec", centralisateurs_specifiques_pour_le_monde);
        outObj.PutUtfString("base", Application.productName);
        outObj.PutBool("JustCentr", seulement_centralisateurs);
        sfs.Send(new ExtensionRequest("AskPR", outObj));
    }

    private void send_ask_password_scene()
    {
        SFSObject outObj = new SFSObject();
        outObj.PutUtfString("cmd", "PassSc");
        outObj.PutUtfString("nom_sc", nom_scene_depart);
        sfs.Send(new ExtensionRequest("PassSc", outObj));
    }


    /// <summary>
    /// Stores what to send and opens a new connection; OnConnection logs in with the responsible's
    /// typed credentials, and OnLogin then calls Envoyer_statut_centralisateurs_DB.
    /// </summary>
    public void Envoyer_statut_centralisateur(List<string> usernames, string password_first_scene = null)
    {
        try
        {
            this.centralisateurs_envoyes = usernames;
            this.password_first_scene = password_first_scene;
            send_centralisateur = true;
            create_sfs2x();
            RegisterSFSSceneCallbacks();
            SFS2X_Connect();
        }
        catch(Exception)
        {
        }
    }

    /// <summary>
    /// centralisateurs_envoyes must be non-null here, as set by Envoyer_statut_centralisateur. Only
    /// the first username is sent with is_first true; for ["a","b"] two requests go out, true then
    /// false. An empty list sends one request with an empty name and is_first true.
    /// </summary>
    private void Envoyer_statut_centralisateurs_DB()
    {
        send_centralisateur = false;

        if(password_first_scene != null)
        {
            SFSObject outObj = new SFSObject();
            outObj.PutUtfString("cmd", "ChPswdSc");
            outObj.PutUtfString("scene", nom_scene_depart);
            outObj.PutUtfString("password", password_first_scene);
            sfs.Send(new ExtensionRequest("ChPswdSc", outObj));
        }

        if (centralisateurs_envoyes.Count > 0)
        {
            int compteur = 0;
            foreach (string username in centralisateurs_envoyes)
            {
                bool is_first = false;
                if (compteur == 0)
                {
                    is_first = true;
                }
                SFSObject outObj = new SFSObject();
                outObj.PutUtfString("cmd", "SendCentr");
                outObj.PutUtfString("username", username);
                outObj.PutUtfString("base", Application.productName);
                outObj.PutBool("is_first", is_first);
                sfs.Send(new ExtensionRequest("SendCentr", outObj));
                compteur++;
            }
        }
        else
        {
            SFSObject outObj = new SFSObject();
            outObj.PutUtfString("cmd", "SendCentr");
            outObj.PutUtfString("username", string.Empty);
            outObj.PutUtfString("base", Application.productName);
            outObj.PutBool("is_first", true);
            sfs.Send(new ExtensionRequest("SendCentr", outObj));
        }
        // Mirrors the sent list into the local cache so the level codes computed later match
        // without asking the server again.
        MAJ_liste_players_registered(centralisateurs_envoyes);
        centralisateurs_envoyes = null;
    }

    /// <summary>
    /// Flags are recomputed from scratch: a player keeps or gets the flag only if their trimmed
    /// name equals a trimmed sent name, and every other player loses it.
    /// </summary>
    private void MAJ_liste_players_registered(List<string> centralisateurs_envoyes)
    {
        foreach (PlayerRegistered play_reg in liste_players_registered)
        {
            play_reg.is_centralisateur_specifique = false;

            foreach (string centralis in centralisateurs_envoyes)
            {
                if (play_reg.username.Trim().Equals(centralis.Trim()))
                {
                    play_reg.is_centralisateur_specifique = true;
                    break;
                }
            }
        }
    }

    /********************* Enregistrement d'un nouveau joueur *****************/
    public void register_new_player()
    {
        register_user = true;
        create_sfs2x();
        RegisterSFSSceneCallbacks();

        if (sfs.IsConnected)
        {
            RegisterDataPlayer();
        }
        else
        {
            SFS2X_Connect();
        }
    }

    private void RegisterDataPlayer()
    {
        username = current_controller.usernameField_reg.text;
        password = current_controller.password_reg.text;
        StaticSwitches.langue = current_controller.dropdown_choix_langue_reg.options[current_controller.dropdown_choix_langue_reg.value].text;

        string levelCode = string.Empty;

        // Both the username and the password must contain more than whitespace; otherwise nothing
        // is sent.
        if (!username.Trim().Equals(string.Empty) && !password.Trim().Equals(string.Empty))
        {
            // Registration sends an empty avatar type and level code; a rejected name comes back
            // as WrgUsr.
            AddLoginDataToDB(username, password, string.Empty, genre_avatar, levelCode, false);
        }
        else
        {
            current_controller.messageText.text = "Please, fill entirely \nthe Username and Password!";
        }
        register_user = false;
    }

    /// <summary>
    /// An empty file name from the controller means there is no photo, and nothing is uploaded.
    /// </summary>
    public void upload_photo_sur_server(string nom_avatar)
    {
        string fichier = current_controller.MAJ_Nom_photo(nom_avatar);
        if (!fichier.Equals(string.Empty))
        {

            string uploadURL = sfs.HttpUploadURI;

            UploadFile(fichier, uploadURL);
        }
    }

    private void UploadFile(string localFileName, string uploadURL)
    {
        StartCoroutine(UploadFileCo(localFileName, uploadURL));
    }

    //Upload functions
    private IEnumerator UploadFileCo(string localFileName, string uploadURL)
    {
        WWW localFile = new WWW("file:///" + localFileName);
        yield return localFile;
        try
        {
            if (File.Exists(localFileName))
            {
                // If file found, delete it once read
                File.Delete(localFileName);
            }
        }
        catch (IOException)
        {
        }
        // The file is deleted before the read error is checked, so a failed read does not keep it.
        if (localFile.error != null)
        {
            Debug.Log("Open file error: " + localFile.error);
            sfs_disconnect();
            yield break; // stop the coroutine here
        }
        WWWForm postForm = new WWWForm();
        postForm.AddBinaryData("theFile", localFile.bytes, Path.GetFileName(localFileName), "application/octet-stream");

        WWW upload = new WWW(uploadURL, postForm);
        yield return upload;
        if (upload.error == null)
            Debug.Log("Upload done :" + upload.text);
        else
            Debug.Log("Error during upload: " + upload.error);

        sfs_disconnect();
    }

    /******************** CheckAccount club messagerie *****************/

    private void check_account_club()
    {
        if (verifier_niveau_utilisateur)
        {
            if (reinitialiser_donnees_authententification)
            {
                PlayerPrefs.DeleteKey("UserAthentification");
                current_controller.init_panel_login_club();
            }
            else
            {
                bool donnees_authentification = donnees_authentification_user_existantes();
                if (donnees_authentification)
                {
                    check_niveau_actuel_utilisateur();
                }
                else
                {
                    current_controller.init_panel_login_club();
                }
            }
        }
        else
        {
            current_controller.init_panel_login_and_reg();
        }
    }

    public bool donnees_authentification_user_existantes()
    {
        // PlayerPrefs.GetString returns an empty string for a missing key, so empty means nothing
        // was saved.
        string donnees = PlayerPrefs.GetString("UserAthentification");
        if (donnees.Equals(string.Empty))
            return false;
        return true;
    }

    public void check_niveau_actuel_utilisateur()
    {
        string donnees = PlayerPrefs.GetString("UserAthentification");

        if (donnees != null)
        {
            // Parses the JSON written by enregistrer_donnees_auth.
            DataAuthentification data = JsonUtility.FromJson<DataAuthentification>(donnees);
            username_auth = data.username;
            password_auth = data.password;
            valider_login_club(username_auth, password_auth);
        }
    }

    /// <summary>
    /// Stores the pair as JSON under the key read back by check_niveau_actuel_utilisateur, so the
    /// check can run without typing on the next start.
    /// </summary>
    public void enregistrer_donnees_auth(string username, string password)
    {
        DataAuthentification data = new DataAuthentification(username, password);
        string data_json = JsonUtility.ToJson(data);
        PlayerPrefs.SetString("UserAthentification", data_json);
    }

    public string get_niveau_monde_str()
    {
        switch (niveau_monde)
        {
            case Type_abonnement.Free:
                return "Free";
            case Type_abonnement.Minimum:
                return "Minimum";
            case Type_abonnement.Medium:
                return "Medium";
            case Type_abonnement.Premium:
                return "Premium";
            default:
                return string.Empty;
        }
    }


    /// <summary>
    /// A Free world accepts any level, including an empty one; higher worlds accept their own level
    /// and those above. Example: in a Medium world "premium" passes and "minimum" fails. Matching
    /// is exact, so "Medium" with a capital fails.
    /// </summary>
    public bool valider_niveau(string niveau_joueur)
    {
        switch (niveau_monde)
        {
            case Type_abonnement.Free:
                return true;
            case Type_abonnement.Minimum:
                if (niveau_joueur.Equals(niveau_minimum) || niveau_joueur.Equals(niveau_medium) || niveau_joueur.Equals(niveau_premium))
                    return true;
                else
                    return false;
            case Type_abonnement.Medium:
                if (niveau_joueur.Equals(niveau_medium) || niveau_joueur.Equals(niveau_premium))
                    return true;
                else
                    return false;
            case Type_abonnement.Premium:
                if (niveau_joueur.Equals(niveau_premium))
                    return true;
                else
                    return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// Sent after the temporary login; the "ChNivU" reply is handled in OnExtensionResponse.
    /// </summary>
    private void checker_niveau_utilisateur()
    {
        SFSObject outObj = new SFSObject();
        outObj.PutUtfString("cmd", "ChNivU");
        outObj.PutUtfString("user", username_auth);
        outObj.PutUtfString("pass", password_auth);
        sfs.Send(new ExtensionRequest("ChNivU", outObj));
    }

    /// <summary>
    /// Null arguments keep the credentials already stored in username_auth and password_auth.
    /// </summary>
    public void valider_login_club(string username = null, string password = null)
    {
        if(username != null && password != null)
        {
            username_auth = username;
            password_auth = password;
        }
        try
        {
            check_niveau_utilisateur = true;
            create_sfs2x();
            RegisterSFSSceneCallbacks();
            SFS2X_Connect();
        }
        catch(Exception)
        {
        }
    }

    /// <summary>
    /// It is important to check what type of response we received from the server. This informs us what
    /// the data contains and how to handle it.
    /// </summary>
    public void OnExtensionResponse(BaseEvent evt)
    {
        // Each case reads the keys that the matching request's reply carries.
        string cmd = (string)evt.Params["cmd"];
        ISFSObject data = (SFSObject)evt.Params["params"];


        switch (cmd)
        {
            case "ChNivU":
                string username_auth = data.GetUtfString("user");
                string user_pass = data.GetUtfString("pass");
                bool exist_user = data.GetBool("exist");
                bool valid_user = data.GetBool("passOk");
                string niveau = data.GetUtfString("niveau");

                if (exist_user)
                {
                    if (valid_user)
                    {
                        // Credentials are saved as soon as the password is accepted, even when the
                        // level turns out too low.
                        enregistrer_donnees_auth(username_auth, user_pass);
                        if(valider_niveau(niveau))
                        {
                            current_controller.init_panel_login_and_reg();
                        }
                        else
                        {
                            current_controller.infos_login_club.text = SplitToLines("Your account (" + username_auth + ") on MineRa doesnt have the rights for this virtual world (you are level " + niveau + ") . Please update your account !", 25);
                        }
                    }
                    else
                        current_controller.infos_login_club.text = SplitToLines("The password entered for the account : " + username_auth + " on MineRa is not correct, please enter a valid one !", 25);
                }
                else
                    current_controller.infos_login_club.text = SplitToLines("Your account (" + username_auth + ") on MineRa couldnt be found, please log in !", 25);

                // Every level-check outcome closes the connection.
                sfs_disconnect();

                break;

            case "AskPR":
                string player_name = data.GetUtfString("user");
                string player_pass = data.GetUtfString("pass");
                string player_genre = data.GetUtfString("genre");
                string player_levelCode = data.GetUtfString("levelcode");
                string player_langue = data.GetUtfString("langue");
                string avatar = data.GetUtfString("type");
                bool is_centralisateur = data.GetBool("is_centr");

                PlayerRegistered play_reg = new PlayerRegistered(player_name, player_pass, player_genre, player_langue, player_levelCode, is_centralisateur);
                liste_players_registered.Add(play_reg);

                // The entry is shown live in the centralisateur list when the PC panel is open.
                if (controller_PC.panel_centralisateurs.activeSelf)
                {
                    controller_PC.ajouter_centralisateur_a_la_liste(play_reg);
                }

                break;
            case "GdUsr":
                // Replies are ignored unless a nwLg request is pending.
                if (login_phase)
                {
                    if (current_controller.panel_register.activeSelf)
                    {
                        // Adds the new player to the cache at once so that logging in later finds
                        // it without a new list request.
                        liste_players_registered.Add(new PlayerRegistered(username, password, genre_avatar, StaticSwitches.langue, string.Empty, false));
                        current_controller.init_login_interface(username, password, genre_avatar, StaticSwitches.langue);
                        
                        string message = SplitToLines("The UserName has correctly been recorded. Please choose an avatar to log in!", 25);

                        current_controller.messageText.text = message;
                        
                        string nom_fichier = current_controller.get_chemin_photo();

                        if (nom_fichier != string.Empty)
                        {
                            upload_photo_sur_server(username);
                            
                        }
                        else
                        {
                            sfs_disconnect();
                        }
                    }
                    else
                    {
                        // Outside registration, GdUsr means the instant player was recorded; the
                        // session switches to that name.
                        ImmediateLogin();
                    }
                }
                login_phase = false;
                break;
            case "WrgUsr":
                if (login_phase)
                {
                    string message = SplitToLines("The UserName already exists! Please choose a different one!", 20);
                    if (current_controller.panel_register.activeSelf)
                    {
                        current_controller.messageText_reg.text = message;
                    }
                    else
                        current_controller.messageText.text = message;
                    
                    sfs_disconnect();
                    login_phase = false;
                }
                break;
            case "PassSc":
                string nom_sc = data.GetUtfString("nom_scene");
                string passwd = data.GetUtfString("passwd");
                current_controller.set_password_scene(passwd);
                break;
            // Any other command while a nwLg request is pending is treated as a refused username.
            default:
                if (login_phase)
                {

                    string message = SplitToLines(" Please choose a different UserName!", 20);
                    current_controller.messageText.text = message;
                    sfs_disconnect();
                    login_phase = false;
                }
                break;

        }

    }

    /// <summary>
    /// Returns the first cached player whose trimmed name equals the given text, or null.
    /// </summary>
    public PlayerRegistered is_player_registered(string username)
    {
        foreach (PlayerRegistered play in liste_players_registered)
        {
            if (play.username.Trim().Equals(username))
            {
                return play;
            }
        }
        return null;
    }

    /// <summary>
    /// Nulls the client so Update stops processing events; a second call does nothing.
    /// </summary>
    public void sfs_disconnect()
    {
        if (sfs != null)
        {
            sfs.RemoveAllEventListeners();
            sfs.Disconnect();
            sfs = null;
        }
    }

    private void OnApplicationQuit()
    {
        // Handlers are removed but the connection is not closed here.
        if (sfs != null)
        {
            sfs.RemoveAllEventListeners();
        }
    }

    /// <summary>
    /// Inserts a line break after each run of 1 to N characters that ends at whitespace or at the
    /// end of the text. Example with N=5: "abc def ghi" becomes "abc\ndef\nghi\n"; "abcdefg"
    /// becomes "ab" then "cdefg\n", since no word boundary falls within the first five characters.
    /// </summary>
    public string SplitToLines(string stringToSplit, int maximumLineLength)
    {
        if (stringToSplit == null) return string.Empty;
        return Regex.Replace(stringToSplit, "(.{1," + maximumLineLength + "})(?:\\s|$)", "$1\n");
    }


}
