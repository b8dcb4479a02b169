/*
 * Drives the club-login, login and registration screens of a Unity UI by switching panels on and
 * off and passing entered values to an SFS_Login component, which holds the connection and player
 * state. Editing the username looks the player up through sfs_login and reshapes the form. A known
 * player gets password and language fields and their stored avatar panel. An unknown name gets the
 * gender choice and the register button instead. The M/F gender toggles push "M" or "F" to
 * sfs_login. A registration profile photo is picked with SimpleFileBrowser, resized to 200x270,
 * saved as a JPEG, shown as a sprite and later moved by MAJ_Nom_photo; chemin_photo carries the
 * file path between these steps.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SimpleFileBrowser;


public class InterfaceController : MonoBehaviour
{
    private bool create_user;

    [Header("Interface Login mineRa :")]
    public GameObject panel_login_club;
    public Text info_niveau_monde;
    public Text infos_login_club;
    public InputField usernameField_club;
    public InputField password_club;
    public SFS_Login sfs_login;

    [Header("Interface Login :")]
    [Header("Interface global :")]
    public GameObject panel_login;
    public GameObject panel_centralisateurs;
    public Text messageText;
    public InputField usernameField;
    public GameObject bt_register;
    public GameObject bt_params;
    public GameObject bt_exit;

    [Header("Interface unitor :")]
    public GameObject panelUnitor;

    [Header("Interface users :")]
    public GameObject panelTempUsers;
    public GameObject password_GO;
    public GameObject gender_GO;
    public InputField user_passwordField;
    public GameObject choix_langue_GO;
    public Dropdown dropdown_choix_langue;
    public Toggle isMale_0;
    public Toggle isFemale_0;
    public GameObject panelusersMale;
    public GameObject panelusersFemale;

    [Header("Interface connexion :")]
    public Toggle isOnline;
    public Toggle isOffline;

    [Header("Interface Register :")]
    public GameObject panel_register;
    public InputField usernameField_reg;
    public InputField password_reg;
    public Dropdown dropdown_choix_langue_reg;
    public Toggle isMale_0_reg;
    public Toggle isFemale_0_reg;
    public Text messageText_reg;
    public GameObject image_profil;
    public GameObject bt_validate_reg;
    public GameObject bt_cancel_reg;

    private string username = string.Empty;
    private string password = string.Empty;
    private string genre_avatar = string.Empty;
    private string type_avatar = string.Empty;
    /// <summary>
    /// Path of the resized profile JPEG currently shown, or empty when there is none.
    /// UploaderImageProfile deletes that file before a new pick, and MAJ_Nom_photo moves it into
    /// the temp folder.
    /// </summary>
    private string chemin_photo = string.Empty;
    /// <summary>
    /// Full path of the file last chosen in the browser; it is the source that gets resized.
    /// </summary>
    private string chemin_dir_photo = string.Empty;

    public string get_chemin_photo()
    {
        return chemin_photo;
    }

    void Awake()
    {

    }

    // Use this for initialization
    public void Start()
    {

    }

    public void init_panel_login_club()
    {
        panel_login_club.SetActive(true);
        panel_login.SetActive(false);
        panel_register.SetActive(false);
        // The world level text comes from sfs_login, so that component must be set before this
        // panel opens.
        info_niveau_monde.text = sfs_login.get_niveau_monde_str();
    }

    public void valider_login_club()
    {
        // Field values go to sfs_login as typed, without trimming, unlike the main login path.
        string username = usernameField_club.text;
        string password = password_club.text;
        sfs_login.valider_login_club(username,password);
    }

    public void init_panel_login_and_reg()
    {
        panel_login_club.SetActive(false);
        panel_login.SetActive(true);
        panel_register.SetActive(false);

        if (panel_centralisateurs != null)
        {
            panel_centralisateurs.SetActive(false);
        }
        if(!sfs_login.option_register)
        {
            bt_register.SetActive(false);
        }

        // Resets the form to defaults: first language, male, online. The sfs_login gender options
        // then override the gender toggles.
        dropdown_choix_langue.value = 0;

        isMale_0.isOn = true;
        select_gender();
        // Both methods call set_genre_avatar, so when a registration toggle is on, its value is
        // the one sfs_login keeps.
        select_gender_reg();

        if (!sfs_login.choix_hommes)
        {
            panelusersMale.SetActive(false);
            // When only one gender is allowed, the selector named "Gender" is hidden.
            // GameObject.Find only finds active objects.
            GameObject.Find("Gender").SetActive(false);
            isMale_0.isOn = false;
            isFemale_0.isOn = true;
        }

        if (!sfs_login.choix_femmes)
        {
            panelusersFemale.SetActive(false);
            GameObject.Find("Gender").SetActive(false);
            isMale_0.isOn = true;
            isFemale_0.isOn = false;
        }

        isOnline.isOn = true;
        isOffline.isOn = false;

        StaticSwitches.multiscene_on = true;

        panelUnitor.SetActive(false);
        panelTempUsers.SetActive(true);
        // A null player gives the unknown-user layout until a name is typed.
        init_interface_users(null);
    }

    public void username_changed_value()
    {
        // Trimming lets " name " match "name". Every edit repeats the lookup and rebuilds the
        // form.
        string username = usernameField.text.Trim();
        PlayerRegistered player=sfs_login.is_player_registered(username);
        init_interface_users(player);
    }
    public void init_interface_users(PlayerRegistered player_registered)
    {
        messageText.text = string.Empty;
        if (player_registered!=null)
        {
            // The params button appears only if the world uses its own centralisers and the
            // world's manager name is not blank and matches this player after trimming.
            if (sfs_login.centralisateurs_specifiques_pour_le_monde &&
                !sfs_login.nom_responsable_monde.Trim().Equals(string.Empty) &&
                sfs_login.nom_responsable_monde.Trim().Equals(player_registered.username.Trim()))
            {
                bt_params.SetActive(true);
            }
            bt_register.SetActive(false);
            password_GO.SetActive(true);
            choix_langue_GO.SetActive(true);
            // Sets the language dropdown to the player's stored language. init_login_interface may
            // override it afterwards.
            select_langue(dropdown_choix_langue, player_registered.langue);
            gender_GO.SetActive(false);
            sfs_login.set_log_user(true);
            if (player_registered.is_unitor)
            {
                panelusersMale.SetActive(false);
                panelusersFemale.SetActive(false);
                panelUnitor.SetActive(true);
            }
            else
            {
                // An avatar_genre other than "M" or "F" leaves all avatar panels as they were.
                switch(player_registered.avatar_genre)
                {
                    case "M":
                        panelusersMale.SetActive(true);
                        panelusersFemale.SetActive(false);
                        panelUnitor.SetActive(false);
                        break;
                    case "F":
                        panelusersMale.SetActive(false);
                        panelusersFemale.SetActive(true);
                        panelUnitor.SetActive(false);
                        break;
                }
            }
    
        }
        else
        {
            bt_params.SetActive(false);
            bt_register.SetActive(true);
            password_GO.SetActive(false);
            choix_langue_GO.SetActive(true);
            gender_GO.SetActive(true);
            // Brings the visible avatar panel and the genre in sfs_login back in line with the
            // current toggles.
            select_gender();
        }
    }
    public void select_gender()
    {

        // If neither toggle is on, nothing changes.
        if (isMale_0.isOn)
        {
            Debug.Log("Male is selected!");
            sfs_login.set_genre_avatar("M");
            panelusersFemale.SetActive(false);
            panelusersMale.SetActive(true);
        }
        else if (isFemale_0.isOn)
        {
            Debug.Log("Female is selected!");
            sfs_login.set_genre_avatar("F");
            panelusersMale.SetActive(false);
            panelusersFemale.SetActive(true);
        }
    }
    /// <summary>
    /// Clears the opposite toggle before setting the wanted one, then reuses select_gender. Any
    /// other string is ignored.
    /// </summary>
    public void select_gender(string genre)
    {
        switch (genre)
        {
            case "M":
                isFemale_0.isOn = false;
                isMale_0.isOn = true;
                select_gender();
                break;
            case "F":
                isMale_0.isOn = false;
                isFemale_0.isOn = true;
                select_gender();
                break;
        }
    }

    public void select_langue(Dropdown dropdwn, string langue)
    {
        // i tracks the option index. The first option whose text equals langue exactly becomes the
        // value, e.g. options [English, Français] with "Français" gives 1. With no match the value
        // stays unchanged.
        int i = -1;
        foreach(Dropdown.OptionData option in dropdwn.options)
        {
            i++;
            if (option.text.Equals(langue))
            {
                dropdwn.value = i;
                break;
            }
        }
    }

    public void Select_connexion()
    {
        if (isOffline.isOn)
        {
            sfs_login.set_mode_monoplayer(true);
            // Offline play hides registration. Online play shows it only if sfs_login allows
            // registering.
            bt_register.SetActive(false);
        }
        else if (isOnline.isOn)
        {
            sfs_login.set_mode_monoplayer(false);
            if (sfs_login.option_register)
            {
                bt_register.SetActive(true);
            }
        }
        // Copied after the branch so StaticSwitches matches sfs_login even when neither toggle is
        // on.
        StaticSwitches.mode_monoplayer = sfs_login.get_mode_monoplayer();
    }

    public void init_login_interface(string username, string password,string genre,string langue)
    {
        panel_login.SetActive(true);
        panel_register.SetActive(false);
        usernameField.text = username.Trim();
        // The lookup reshapes the form before password, gender and language are filled in. Those
        // passed values therefore win over the ones set by init_interface_users.
        username_changed_value();
        user_passwordField.text = password;
        select_gender(genre);
        select_langue(dropdown_choix_langue, langue);
    }

    public void register_clic()
    {
        panel_login.SetActive(false);
        panel_register.SetActive(true);
        select_gender_reg();
    }

    public void exit()
    {
        Application.Quit();
    }

    public void afficher_liste_centralisateurs()
    {
        panel_centralisateurs.SetActive(true);
        CentralisatorsControllers scr_panel = panel_centralisateurs.GetComponent<CentralisatorsControllers>();
        // The centralisers panel must carry a CentralisatorsControllers component, or this call
        // fails.
        scr_panel.init_panneau_paramtres();
    }
    public void set_password_scene(string passwd)
    {
        panel_centralisateurs.GetComponent<CentralisatorsControllers>().set_password_scene(passwd);
    }

    public void ajouter_centralisateur_a_la_liste(PlayerRegistered player)
    {
        // Players arriving while the panel is hidden are not added.
        if (panel_centralisateurs.activeSelf)
        {
            panel_centralisateurs.GetComponent<CentralisatorsControllers>().ajouter_centralisateur(player.username, player.is_centralisateur_specifique);
        }
    }

    //
    //Enregistrement de nouvel utilisateur :
    //
    public void select_gender_reg()
    {

        // Unlike select_gender, this only sets the genre in sfs_login and does not switch avatar
        // panels.
        if (isMale_0_reg.isOn)
        {
            Debug.Log("Male is selected!");
            sfs_login.set_genre_avatar("M");
        }
        else if (isFemale_0_reg.isOn)
        {
            Debug.Log("Female is selected!");
            sfs_login.set_genre_avatar("F");
        }
    }
    public void cancel_register_clic()
    {
        panel_login.SetActive(true);
        panel_register.SetActive(false);
        // Sets the genre back from the login toggles, since the registration toggles may have
        // changed it, then disconnects.
        select_gender();
        sfs_login.sfs_disconnect();
    }

    public void validate_register()
    {
        sfs_login.register_new_player();
    }

    public void load_photo()
    {
        string[] images_filters = new string[] { ".jpg", ".png" };
        SimpleFileBrowser.FileBrowser.SetFilters(true, new SimpleFileBrowser.FileBrowser.Filter("Images", images_filters));
        SimpleFileBrowser.FileBrowser.AddQuickLink("Users", "C:\\Users", null);
        // The dialog spans several frames, so the upload runs as a coroutine.
        StartCoroutine(UploaderImageProfile());
    }

    IEnumerator UploaderImageProfile()
    {
        if (!chemin_photo.Equals(string.Empty))
        {
            // A failed delete is ignored, but the path and sprite are still cleared below.
            try
            {
                if (File.Exists(chemin_photo))
                {
                    File.Delete(chemin_photo);
                }
            }
            catch (IOException)
            {
            }
            chemin_photo = string.Empty;
            image_profil.GetComponent<Image>().sprite = null;
        }

        // Waits until the dialog closes. When Result is null, nothing else happens and the earlier
        // photo stays cleared.
        yield return FileBrowser.WaitForLoadDialog(false, null, "Load File", "Load");

        if (FileBrowser.Result != null)
        {
            chemin_dir_photo = FileBrowser.Result;
            String nom_photo = Path.GetFileName(chemin_dir_photo);
            // The resized copy is written next to the chosen file under this fixed name, so each
            // new pick in the same folder overwrites it.
            string name_bis = "zxzxzxzxxzxz.jpg";
            string path_source = Path.GetDirectoryName(chemin_dir_photo);

            string path_dest = Path.Combine(path_source, name_bis);
            resize_image(chemin_dir_photo, path_dest);

            // Same path as path_dest, rebuilt from the same parts.
            string path_bis = Path.Combine(Path.GetDirectoryName(FileBrowser.Result), name_bis);
            Sprite avatar_sprite = LoadNewSprite(path_bis, 100.0f);
            image_profil.GetComponent<Image>().sprite = avatar_sprite;
            chemin_photo = path_bis;
        }
    }

    /// <summary>
    /// Moves the photo into the temp folder as the avatar name with spaces replaced by underscores,
    /// e.g. "red fox" becomes "&lt;temp&gt;/red_fox.jpg". chemin_photo must name an existing file
    /// for the move to work.
    /// </summary>
    public string MAJ_Nom_photo(string nom_avatar)
    {
        nom_avatar = nom_avatar.Replace(' ', '_');
        string new_name = nom_avatar + ".jpg";
        string path_source = Path.GetTempPath();
        string path_dest = Path.Combine(path_source, new_name);

        if (!chemin_photo.Equals(path_dest))
        {
            // File.Move fails when the destination exists, so any older file with that name is
            // removed first.
            File.Delete(path_dest);
            File.Move(chemin_photo, path_dest);
            chemin_photo = path_dest;
        }
        return chemin_photo;
    }

    private Sprite LoadNewSprite(string FilePath, float PixelsPerUnit = 100.0f)
    {
        Sprite NewSprite = null;
        Texture2D SpriteTexture = LoadTexture(FilePath);
        // Uses the whole texture with its pivot at the bottom-left corner.
        NewSprite = Sprite.Create(SpriteTexture, new Rect(0, 0, SpriteTexture.width, SpriteTexture.height), new Vector2(0, 0), PixelsPerUnit);
        return NewSprite;
    }

    private Texture2D LoadTexture(string FilePath)
    {
        if (File.Exists(FilePath))
        {
            Texture2D Tex2D;
            byte[] FileData;
            FileData = File.ReadAllBytes(FilePath);
            // The 2x2 size is only a placeholder. LoadImage replaces it with the decoded image's
            // size, and a failed decode returns null.
            Tex2D = new Texture2D(2, 2);
            if (Tex2D.LoadImage(FileData))
                return Tex2D;
        }
        return null;
    }

    private void resize_image(string path_image_source, string path_image_dest)
    {
        Texture2D texture = LoadImageIntoTexture(path_image_source);
        // Stretches to exactly 200x270 whatever the source aspect ratio.
        Texture2D newtex = ResizeTexture(texture, 200, 270);
        
        byte[] bytes = newtex.EncodeToJPG();
        File.WriteAllBytes(path_image_dest, bytes);
        // Both textures are destroyed after the JPEG is written, which frees their memory.
        Destroy(texture);
        Destroy(newtex);
    }

    public Texture2D LoadImageIntoTexture(string filePath)
    {
        Texture2D tex = null;
        if (File.Exists(filePath))
        {
            byte[] fileData = File.ReadAllBytes(filePath);
            tex = new Texture2D(2, 2);
            // Unlike LoadTexture, this returns the texture even if decoding fails.
            tex.LoadImage(fileData);
        }
        return tex;
    }

    public Texture2D Resize(Texture2D source, int newWidth, int newHeight)
    {
        // A GPU resize: point filtering blits the source into a temporary render texture, then the
        // pixels are read back. The active render target is reset and the temporary texture
        // released afterwards.
        source.filterMode = FilterMode.Point;
        RenderTexture rt = RenderTexture.GetTemporary(newWidth, newHeight);
        rt.filterMode = FilterMode.Point;
        RenderTexture.active = rt;
        Graphics.Blit(source, rt);
        Texture2D nTex = new Texture2D(newWidth, newHeight);
        nTex.ReadPixels(new Rect(0, 0, newWidth, newHeight), 0, 0);
        nTex.Apply();
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(rt);
        return nTex;
    }

    /// <summary>
    /// A CPU nearest-neighbour resample of mip level 0 into an RGBA32 texture of the requested
    /// size.
    /// </summary>
    private Texture2D ResizeTexture(Texture2D pSource, int width, int height)
    {
        int i;

        //*** Variables
        Color[] aSourceColor = pSource.GetPixels(0);
        Vector2 vSourceSize = new Vector2(pSource.width, pSource.height);

        //*** New Texture
        Texture2D result = new Texture2D(width, height, TextureFormat.RGBA32, false);
        //*** Make New
        int xLength = width * height;
        Color[] rColors = new Color[xLength];

        Vector2 vPixelSize = new Vector2(vSourceSize.x / width, vSourceSize.y / height);

        //*** Loop through result
        for (i = 0; i < xLength; i++)
        {
            //*** Get Source Size
            float dx = (float)i % (float)width;
            // Turns the flat index into column and row, e.g. with width 200, i = 405 gives dx 5,
            // dy 2.
            float dy = Mathf.Floor((float)i / (float)width);

            //*** Calculate Source XY
            Vector2 vSourcePos = new Vector2();
            vSourcePos.x = (dx / width) * vSourceSize.x;
            // Scales the output position to source coordinates by the ratio of the sizes.
            vSourcePos.y = (dy / height) * vSourceSize.y;

            //we want the midpoint of the src pixel for better interpolation
            vSourcePos.x = Mathf.Min(Mathf.Round(vSourcePos.x), vSourceSize.x - 1);
            // The clamp keeps rounding inside the source. Upscaling a 3-pixel-wide source to 200,
            // column 199 maps to 2.985, which rounds to 3 and is clamped to 2.
            vSourcePos.y = Mathf.Min(Mathf.Round(vSourcePos.y), vSourceSize.y - 1);

            // GetPixels and SetPixels both use row-major order, so this index reads the matching
            // source pixel without flipping the image.
            int nPixel = (int)(vSourcePos.y * vSourceSize.x + vSourcePos.x);
            rColors[i] = aSourceColor[nPixel];
        }

        result.SetPixels(rColors);
        result.Apply();

        return result;
    }
}
