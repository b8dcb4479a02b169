/*
 * Runs an advanced registration screen over a SmartFoxServer connection. Gender and hierarchy
 * toggles pick an avatar letter pair and preview sprites, and the register action sends an "nwLg"
 * extension request. The shared connection is taken in Awake, or polled in FixedUpdate until it
 * appears; once listeners are subscribed, FixedUpdate pumps queued events so the handlers run.
 * "GdUsr" and "WrgUsr" replies set wrongUsr, which Update reads each frame to choose which button
 * to show. Immediate login and Back both send a logout first, and OnLogOut then reads a flag to
 * either log in with the stored credentials or return the supervisor to the Login menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Requests;
using Sfs2X.Core;
using UnityEngine.SceneManagement;
using Sfs2X.Entities.Data;

/// <summary>
/// Username and password pair; the constructor copies both arguments unchanged.
/// </summary>
public class DataAuthentification
{
    public string username;
    public string password;

    public DataAuthentification(string username, string password)
    {
        this.username = username;
        this.password = password;
    }
}
/// <summary>
/// Profile of a registered player, with is_unitor derived from levelcode in the constructor.
/// </summary>
public class PlayerRegistered
{
    public string username;
    public string password;
    public string avatar_genre;
    public string langue;
    public string levelcode;
    public bool is_centralisateur_specifique;

    //behaviour
    public bool is_unitor;
    
    /// <summary>
    /// Copies all six arguments; is_unitor becomes true only when levelcode equals "111111" exactly
    /// and otherwise keeps its default false; a null levelcode throws NullReferenceException
    /// because Equals is called on it.
    /// </summary>
    public PlayerRegistered(string username, string password, string avatar_genre , string langue, string levelcode, bool is_centralisateur_specifique)
    {
        this.username = username;
        this.password = password;
        this.avatar_genre = avatar_genre;
        this.langue = langue;
        this.levelcode = levelcode;
        this.is_centralisateur_specifique = is_centralisateur_specifique;

        //utils
        if (levelcode.Equals("111111"))
        {
            this.is_unitor = true;
        }

    }
}

public class SFS_AdvancedRegister : MonoBehaviour
{

    public bool debug = true;
    private string username = string.Empty;
    private string password = string.Empty;
    private string levelCode = string.Empty;
    private string avG = string.Empty;
    private string av = string.Empty;

    public Canvas canvas_UI_Log_Reg;

    private string[] roomStrings;
    private int sfs_Id;
    private SFS_Supervisor scrp_sfsSupervisor;
    private SFS_Login scrpt_NwLog;
    /// <summary>
    /// Set once both listeners are subscribed; FixedUpdate uses it to choose between polling for a
    /// connection and pumping events, and it prevents subscribing twice.
    /// </summary>
    private bool started;
    /// <summary>
    /// Read by OnLogOut to send a new login after the logout completes; cleared once used.
    /// </summary>
    private bool immediate_login_Adv;
    /// <summary>
    /// Starts true, so the create button is visible until a "GdUsr" reply arrives.
    /// </summary>
    private bool wrongUsr = true;
    /// <summary>
    /// Read by OnLogOut to switch the supervisor back to Login; cleared once used.
    /// </summary>
    private bool back_Adv;

    public InputField usernameField_1;
    public InputField passwordField_1;
    public Toggle isMale_1, isFemale_1;
    public Toggle isUnitaire_1, isAlliance_1, isGuilde_1, isTribe_1, isHorde_1;
    public GameObject createNP_Button_1, immLoginButton_1;
    public Text messageText_1;

    /////////////////////////////  For image avatars
    public GameObject panel_image_avatar;
    public GameObject panel_image_avatar2;
    public Sprite guiStyleAvatarMB;
    public Sprite guiStyleAvatarMB2;
    public Sprite guiStyleAvatarMC;
    public Sprite guiStyleAvatarMC2;
    public Sprite guiStyleAvatarMD;
    public Sprite guiStyleAvatarMD2;
    public Sprite guiStyleAvatarME;
    public Sprite guiStyleAvatarME2;
    public Sprite guiStyleAvatarFB;
    public Sprite guiStyleAvatarFB2;
    public Sprite guiStyleAvatarFC;
    public Sprite guiStyleAvatarFC2;
    public Sprite guiStyleAvatarFD;
    public Sprite guiStyleAvatarFD2;
    public Sprite guiStyleAvatarFE;
    public Sprite guiStyleAvatarFE2;
    /// <summary>
    /// 4x2 grids indexed [type, gender]: rows are Alliance, Guilde, Tribe, Horde (0 to 3), columns
    /// are male (0) and female (1).
    /// </summary>
    private Sprite[,] liste_images_types_avatars, liste_images_types_avatars2;
    /// <summary>
    /// -1 means not chosen yet; the preview is refreshed only when both indices are 0 or more.
    /// </summary>
    private int no_genre_avatar = -1, no_type_avatar = -1;

    private SmartFox sfs;

    /// <summary>
    /// The same two handlers are removed in OnDestroy.
    /// </summary>
    void SubscribeEvents()
    {
        sfs.AddEventListener(SFSEvent.LOGOUT, OnLogOut);
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    /// <summary>
    /// Awake runs before Start, so sfs can be ready there; if the connection is not initialized,
    /// sfs stays null and FixedUpdate keeps retrying.
    /// </summary>
    public void Awake()
    {
        Application.runInBackground = true;   // pour permettre de travailler en tache de fond

        if (SFS2X_Connection.IsInitialized)
            sfs = SFS2X_Connection.Connection;

        // OnLogOut uses this supervisor to change the menu state.
        scrp_sfsSupervisor = canvas_UI_Log_Reg.GetComponentInChildren<SFS_Supervisor>();
    }

    // Use this for initialization
    void Start()
    {
        Application.runInBackground = true;   // pour permettre de travailler en tache de fond

        print("transform.name = " + transform.name);
        scrpt_NwLog = transform.GetComponentInChildren<SFS_Login>();

        // Subscribes here only if Awake found the connection; otherwise FixedUpdate subscribes
        // later.
        if (sfs != null)
        {
            SubscribeEvents();
            started = true;
        }

        // set the picture avatars
        liste_images_types_avatars = new Sprite[,]{ { guiStyleAvatarMB, guiStyleAvatarFB }, { guiStyleAvatarMC, guiStyleAvatarFC }, { guiStyleAvatarMD, guiStyleAvatarFD }, { guiStyleAvatarME, guiStyleAvatarFE } };
        liste_images_types_avatars2 = new Sprite[,]{ { guiStyleAvatarMB2, guiStyleAvatarFB2 }, { guiStyleAvatarMC2, guiStyleAvatarFC2 }, { guiStyleAvatarMD2, guiStyleAvatarFD2 }, { guiStyleAvatarME2, guiStyleAvatarFE2 } };


        // Sets Male and Horde as defaults, then refreshes av, avG and the preview.
        isMale_1.isOn = true;
        isHorde_1.isOn = true;
        MAJ_gender_type();
    }

    // Update is called once per frame
    void Update()
    {
        // Shows exactly one of the two buttons, driven by the last server reply.
        if (wrongUsr)
        {
            createNP_Button_1.SetActive(true);
            immLoginButton_1.SetActive(false);
        }
        else
        {
            createNP_Button_1.SetActive(false);
            immLoginButton_1.SetActive(true);
        }
    }

    void FixedUpdate()
    {
        if (!started)
        {

            // Polled on every physics step until a connection is available.
            sfs = SFS2X_Connection.Connection;

            if (sfs != null)
            {
                SubscribeEvents();
                started = true;
            }
        }
        else
        {
            if (sfs != null)
            {
                // Dispatches SmartFox's queued events, so OnLogOut and OnExtensionResponse run on
                // Unity's main thread.
                sfs.ProcessEvents();
            }
        }
    }
    // Pour les Register Advanced

    public void MAJ_gender_type()
    {
        // Example: with Female and Tribe on, avG becomes "F" (genre 1) and av becomes "D" (type
        // 2), so the preview uses index [2,1], guiStyleAvatarFD; if no gender toggle is on, the
        // previous values stay.
        if (isMale_1.isOn)
        {
            Debug.Log("Male_1 is selected!");
            avG = "M";
            no_genre_avatar = 0;
        }
        else if (isFemale_1.isOn)
        {
            Debug.Log("Female_1 is selected!");
            avG = "F";
            no_genre_avatar = 1;
        }

        if (isAlliance_1.isOn)
        {
            Debug.Log("Alliance_1 is selected!");
            av = "B";
            no_type_avatar = 0;
        }
        else if (isGuilde_1.isOn)
        {
            Debug.Log("Guilde_1 is selected!");
            av = "C";
            no_type_avatar = 1;
        }

        else if (isTribe_1.isOn)
        {
            Debug.Log("Tribe_1 is selected!");
            av = "D";
            no_type_avatar = 2;
        }
        else if (isHorde_1.isOn)
        {
            Debug.Log("Horde_1 is selected!");
            av = "E";
            no_type_avatar = 3;
        }

        if (no_type_avatar >= 0 && no_genre_avatar >= 0)
            MAJ_Image_avatar();
    }

    private void MAJ_Image_avatar()
    {
        // Both panels take their sprites from the same pair of indices, one from each grid.
        panel_image_avatar.GetComponent<Image>().sprite = liste_images_types_avatars[no_type_avatar, no_genre_avatar];
        panel_image_avatar2.GetComponent<Image>().sprite = liste_images_types_avatars2[no_type_avatar, no_genre_avatar];
    }




    // Pour les Register Advanced
    public void PrepareDataForAdvancedPlayer()
    {
        UnityEngine.Debug.Log("in PrepareDataAdvancedPlayer");
        // Stored in fields so OnLogOut can reuse them for an immediate login.
        username = this.usernameField_1.text;
        password = this.passwordField_1.text;
        // The hierarchy name is computed from av only for the log line.
        string choosedHierarchy = MakeHierarchyName(av);
        Debug.Log("username = " + username + ", choosed Hierarchy = " + choosedHierarchy + ", Gender is " + avG);


        if ((!(string.IsNullOrEmpty(username)) && !(string.IsNullOrEmpty(password))) || (!isAlliance_1 && !isGuilde_1 && !isTribe_1 && !isHorde_1))
        {
            Debug.Log("je fais un advanced register");
            AddLoginDataToDB(username, password, av, avG);
        }
        else
        {
            // Only this message changes in this branch; no request is sent.
            this.messageText_1.text = "Please, fill entirely \nthe Username and \nPassword fields !";
        }
    }

    /// <summary>
    /// Maps letters "A" to "E" to hierarchy names; any other letter yields string.Empty.
    /// </summary>
    private string MakeHierarchyName(string letter)
    {
        string hierarchyType = string.Empty;
        switch (letter)
        {
            case "A":
                hierarchyType = "Unitaire";
                break;
            case "B":
                hierarchyType = "Alliance";
                break;
            case "C":
                hierarchyType = "Guilde";
                break;
            case "D":
                hierarchyType = "Tribe";
                break;
            case "E":
                hierarchyType = "Horde";
                break;
        }
        return hierarchyType;
    }

    /// <summary>
    /// Packs the fields into an SFSObject and sends it under the extension command "nwLg", which
    /// also appears as the "cmd" entry; this needs a non-null sfs.
    /// </summary>
    public void AddLoginDataToDB(string username, string password, string av, string avG)
    {
        SFSObject sfsRQObject = new SFSObject();
        sfsRQObject.PutUtfString("cmd", "nwLg");
        sfsRQObject.PutUtfString("username", username);
        sfsRQObject.PutUtfString("password", password);
        sfsRQObject.PutUtfString("avatar", av);
        sfsRQObject.PutUtfString("gender", avG);
        sfsRQObject.PutUtfString("levelcode", levelCode);

        sfs.Send(new ExtensionRequest("nwLg", sfsRQObject));
    }

    //methode pour une IHM + legere
    public void OnDebugMessage(string message)
    {
        Debug.Log("[SFS DEBUG] " + message);
    }

    // Methode pour effectuer un immediate login
    public void ImmediateLogin()
    {
        // The flag must be set before the logout is sent so that OnLogOut knows to log in again
        // with the credentials last read by PrepareDataForAdvancedPlayer.
        immediate_login_Adv = true;
        sfs.Send(new LogoutRequest());
    }

    //methode pour un LogOut
    public void OnLogOut(BaseEvent evt)
    {
        Debug.Log("Logged out Successfully");

        // If both flags are set, the immediate login takes priority and back_Adv stays set.
        if (immediate_login_Adv)
        {
            messageText_1.text = "You are directed to \nthe Base!  \n....... Please wait!";
            sfs.Send(new LoginRequest(username, password));
            immediate_login_Adv = false;
        }
        else if (back_Adv)
        {
            scrp_sfsSupervisor.currentState = SFS_Supervisor.MenuStates.Login;
            back_Adv = false;
        }
    }

    public void OnExtensionResponse(BaseEvent evt)
    {
        // Both entries are read with casts; command names other than the two below are ignored.
        string cmd = (string)evt.Params["cmd"];
        ISFSObject responseParams_enpile = (SFSObject)evt.Params["params"];

        switch (cmd)
        {
            case "GdUsr":
                messageText_1.text = "The UserName is free! \nYou can proceed further";
                // Allows the immediate-login button to appear on the next Update.
                wrongUsr = false;
                StartCoroutine(GiveSomeDelay(1));
                break;
            case "WrgUsr":
                messageText_1.text = "The UserName already exists! \nPlease choose a different one!";
                wrongUsr = true;
                StartCoroutine(GiveSomeDelay(1));
                break;
        }
    }

    /// <summary>
    /// Coroutine that waits waitTime seconds and then ends.
    /// </summary>
    IEnumerator GiveSomeDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
    }
    // Methode pour les Register Advanced
    public void bt_Back_clic()
    {
        Debug.Log("back Button Clicked!");
        // Set before the logout so that OnLogOut returns to the Login menu.
        back_Adv = true;
        sfs.Send(new LogoutRequest());
    }

    ///   Methode pour les tous_ou__login_log_reg ////
    public void Exit()
    {
        Debug.Log("Exit Button Clicked!");
        Application.Quit();
    }

    // Pour se deconnecter auto du serveur quand on quitte le jeu
    private void OnApplicationQuit()
    {
        // Removes every listener on the shared connection, including any registered by other
        // components.
        if (sfs != null)
            sfs.RemoveAllEventListeners();
    }

    /// <summary>
    /// Removes only this component's two handlers, leaving the rest of the shared connection's
    /// listeners in place.
    /// </summary>
    private void OnDestroy()
    {
        if (sfs != null)
        {
            sfs.RemoveEventListener(SFSEvent.LOGOUT, OnLogOut);
            sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        }
    }
}
