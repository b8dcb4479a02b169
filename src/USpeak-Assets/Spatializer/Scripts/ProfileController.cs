using SimpleFileBrowser;
using Sfs2X;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ProfileController : MonoBehaviour
{

    /// <summary>
    /// Target whose Image component shows the local player's picture, both after a download and
    /// after a new file is chosen.
    /// </summary>
    public GameObject image_profil;
    /// <summary>
    /// Set only in Awake when the shared connection is initialized; the local download and the
    /// upload both read their address from it.
    /// </summary>
    private SmartFox smartFox;
    /// <summary>
    /// Default sprites are chosen by get_image_profil_defaut. The letter after "profil_defaut_"
    /// matches genre "M" or "F", and the last letter matches an avatar type; U serves both genres
    /// of type "A".
    /// </summary>
    public Sprite profil_defaut_U;
    public Sprite profil_defaut_MB;
    public Sprite profil_defaut_FB;
    public Sprite profil_defaut_MJ;
    public Sprite profil_defaut_FJ;
    public Sprite profil_defaut_MN;
    public Sprite profil_defaut_FN;
    public Sprite profil_defaut_MR;
    public Sprite profil_defaut_FR;

    /// <summary>
    /// Path of the resized JPG in the temp folder, or empty before any file is chosen. It is kept
    /// after the upload deletes the file, so the next selection only deletes it if it still exists.
    /// </summary>
    private string chemin_photo = string.Empty;

    private void Awake()
    {

        // Without an initialized connection nothing is fetched, and the image keeps whatever
        // sprite it already has.
        if (SFS2X_Connection.IsInitialized)
        {
            smartFox = SFS2X_Connection.Connection;
            download_photo_localPlayer(image_profil);
        }
            
     
    }

    // Use this for initialization
    private void Start()
    {

        // Set filters (optional)
        // It is sufficient to set the filters just once (instead of each time before showing the file browser dialog), 
        // if all the dialogs will be using the same filters
        FileBrowser.SetFilters(true, new FileBrowser.Filter("Images", ".jpg", ".png"));

        // Add quick links (optional)
        // It is sufficient to add the quick links just once
        // Name: Users
        // Path: C:\Users
        // Icon: default (folder icon)
        FileBrowser.AddQuickLink("Users", "C:\\Users", null);
     
    }



    //_____________ load photo join lobby______________


    public void load_photo()
    {
      
        // Runs the choose, resize, display and upload sequence as a coroutine, because it waits on
        // the file browser dialog.
        StartCoroutine(UploaderImageProfile());
    }

    //___________ download photo joueurs_________________


    public void download_photo_localPlayer(GameObject image_profil)
    {

        // In single-player mode there is no server to query, so the default sprite for the current
        // avatar is shown directly.
        if (StaticSwitches.mode_monoplayer)
        {

            Sprite profileSprite = get_image_profil_defaut();
            image_profil.GetComponent<Image>().sprite = profileSprite;
        }
        else {
            StartCoroutine(download_photo_LocalPlayer_from_server(image_profil));
        }
       
    }


    /// <summary>
    /// Static methods cannot start coroutines themselves, so the caller passes a MonoBehaviour to
    /// host the download.
    /// </summary>
    public static void download_photo_remotePlayer(GameObject remote, string name, MonoBehaviour instance, SmartFox smartfox)
    {

        instance.StartCoroutine(download_photo_remotePlayer_from_server(remote, name, smartfox));
    }



    private IEnumerator download_photo_LocalPlayer_from_server(GameObject image_profil)
    {


        // Spaces become underscores to build the file name, the same rule the upload uses when
        // naming the file, so "Jean Dupont" is fetched as ".../Jean_Dupont.jpg".
        string player_name = StaticSwitches.avatarName;
        player_name = player_name.Replace(' ', '_');

        string nom_fichier_image_player = "http://" + smartFox.CurrentIp + ":8080/images_profil_avatars/" + player_name;
        // Only the .jpg name is tried here; the upload always writes a .jpg, whereas the remote
        // and list downloads also try .png.
        string extension = ".jpg";
        string url_image_player = nom_fichier_image_player + extension;
        
        bool file_ok = false;
        WWW www = new WWW(url_image_player);

        // Yields one frame per check and logs the progress on each frame until the request ends.
        while (!www.isDone)
        {
            Debug.Log("Download image on progress" + www.progress);
            yield return null;
        }


        if (www.error != null)
        {
        }
        else {
            file_ok = true;
        }



        if (file_ok)
        {
            
            // The 1x1 size is temporary; LoadImageIntoTexture replaces it with the downloaded
            // image's real dimensions.
            Texture2D tx = new Texture2D(1, 1);
            www.LoadImageIntoTexture(tx);

            // A pivot of Vector2.zero places the sprite's origin at its bottom-left corner.
            Sprite newsprite = Sprite.Create(tx, new Rect(0, 0, tx.width, tx.height), Vector2.zero);
            image_profil.GetComponent<Image>().sprite = newsprite;
        }
        else // image est null
        {
            image_profil.GetComponent<Image>().sprite = get_image_profil_defaut();
        }




    }


    /// <summary>
    /// With no arguments the current avatar's type and gender are used. If either argument is
    /// given, both are taken as passed, so a null one matches no case. Example: type "C" and genre
    /// "F" return profil_defaut_FJ. Any unmatched pair, including an unknown type, breaks out of
    /// the switch and ends at profil_defaut_MB.
    /// </summary>
    private Sprite get_image_profil_defaut(string type = null, string genre = null) {

        string _type ="";
        string _genre ="";
        if (type == null && genre == null)
        {

            _type = StaticSwitches.avatarType;
            _genre = StaticSwitches.avatarGenre;
        }
        else {
            _type = type;
            _genre = genre;
        }

        
        // A switch on a null string matches no case and simply falls through to the final return.
        switch (_type)
        {

            case "A":
                switch (_genre)
                {
                    case "M":
                         return profil_defaut_U;
                    case "F":
                        return profil_defaut_U;
                }
                break;

            case "B":
                switch (_genre)
                {
                    case "M":
                        return profil_defaut_MB;
                    case "F":
                        return profil_defaut_FB;
                }
                break;

            case "C":
                switch (_genre)
                {
                    case "M":
                        return profil_defaut_MJ;
                    case "F":
                        return profil_defaut_FJ;
                }
                break;

            case "D":
                switch (_genre)
                {
                    case "M":
                        return profil_defaut_MN;
                    case "F":
                        return profil_defaut_FN;
                }
                break;

            case "E":
                switch (_genre)
                {
                    case "M":
                        return profil_defaut_MR;
                    case "F":
                        return profil_defaut_FR;
                }
                break;

        }



        return profil_defaut_MB;

    }

    /// <summary>
    /// Tries "&lt;name&gt;.jpg", then "&lt;name&gt;.png" if the first request fails. The result
    /// goes to the remote avatar's Profil_avatar component and, when it is open, to the profile
    /// panel.
    /// </summary>
    private static IEnumerator download_photo_remotePlayer_from_server(GameObject remote, string name, SmartFox smartfox)
    {


        string player_name = name.Replace(' ', '_');

        string nom_fichier_image_player = "http://" + smartfox.CurrentIp + ":8080/images_profil_avatars/" + player_name;
        string extension = ".jpg";
        string url_image_player = nom_fichier_image_player + extension;

        bool file_ok = false;
        WWW www = new WWW(url_image_player);

        while (!www.isDone)
            yield return null;


        if (www.error != null)
        {
               // A second WWW request replaces the first, so the checks and texture load below use
               // whichever request ran last.
               extension = ".png";
               url_image_player = nom_fichier_image_player + extension;
 
               www = new WWW(url_image_player);
               
               while (!www.isDone)
               yield return null;

               if (www.error == null)
               {
                   file_ok = true;
               }
               
        }
        else
        {
            file_ok = true;

        }
  


        if (file_ok)
        {


            Texture2D tx = new Texture2D(1, 1);
            www.LoadImageIntoTexture(tx);

            Sprite newsprite = Sprite.Create(tx, new Rect(0, 0, tx.width, tx.height), Vector2.zero);


            // The avatar may have been destroyed while the request was running, so the component
            // is only updated if the object still exists.
            if (remote != null)
            {
                Profil_avatar pp = remote.GetComponent<Profil_avatar>();
                pp.image_profil = newsprite;
                // Marks the picture as fetched, alongside the sprite stored just above.
                pp.profil_downloade = true;
            }

            // GameObject.Find only returns active objects, so the panel is found only while it is
            // displayed.
            GameObject panel = GameObject.Find("PanelPlayerProfil");
            if (panel != null && panel.activeSelf)
            {

                panel.GetComponent<PicturePlayersController>().afficher_photo_profil(newsprite, name);
            }

        }
        else // image est null
        {


            // On failure the panel is given whatever sprite the avatar already holds, so it still
            // shows something for that player.
            GameObject panel = GameObject.Find("PanelPlayerProfil");
            if (panel != null && remote != null)
            {

                Sprite image = remote.GetComponent<Profil_avatar>().image_profil;
                if (panel.activeSelf)
                {

                    panel.GetComponent<PicturePlayersController>().afficher_photo_profil(image, name);
                }
            }

                
        }


    }


    //****** download player images for the list of players of a profile ***********


    public static void download_photo_Player_list_profiles(MonoBehaviour instance, GameObject panel_image, string name, string type, string genre, SmartFox smartfox)
    {

        // Fills one entry of a player list. The type and gender are passed in because a listed
        // player's avatar details are not those held in StaticSwitches.
        instance.StartCoroutine(download_photo_Player__list_profiles_from_server(panel_image, name, type, genre, smartfox));
    }

    /// <summary>
    /// Same .jpg then .png attempt as the remote download, but the result is written straight into
    /// the given panel's Image.
    /// </summary>
    private static IEnumerator download_photo_Player__list_profiles_from_server(GameObject panel_image, string name, string type, string genre, SmartFox smartfox)
    {


        string player_name = name.Replace(' ', '_');

        string nom_fichier_image_player = "http://" + smartfox.CurrentIp + ":8080/images_profil_avatars/" + player_name;
        string extension = ".jpg";
        string url_image_player = nom_fichier_image_player + extension;

        bool file_ok = false;
        WWW www = new WWW(url_image_player);

        while (!www.isDone)
            yield return null;


        if (www.error != null)
        {
            extension = ".png";
            url_image_player = nom_fichier_image_player + extension;

            www = new WWW(url_image_player);

            while (!www.isDone)
                yield return null;

            if (www.error == null)
            {
                file_ok = true;
            }

        }
        else
        {
            file_ok = true;

        }



        if (file_ok)
        {

            Texture2D tx = new Texture2D(1, 1);
            www.LoadImageIntoTexture(tx);

            Sprite newsprite = Sprite.Create(tx, new Rect(0, 0, tx.width, tx.height),Vector2.zero);
            
            panel_image.GetComponent<Image>().sprite = newsprite;

        }
        else // image est null
        {

            // The default sprites are instance fields, so this static coroutine borrows the
            // ProfileController on "InterfaceController" to choose one from the type and gender.
            GameObject interface_contr = GameObject.Find("InterfaceController");
            Sprite defaultSprite = interface_contr.GetComponent<ProfileController>().get_image_profil_defaut(type,genre);
           

            panel_image.GetComponent<Image>().sprite = defaultSprite;

        }


    }






    //_____________ upload photo sur serveur ________________________


    public void upload_photo_sur_server()
    {

        // Nothing is sent until a file has been chosen and resized into the temp folder.
        if (!chemin_photo.Equals(string.Empty))
        {

            // HttpUploadURI comes from the SmartFox connection, so this needs the smartFox field
            // that Awake sets.
            string url = smartFox.HttpUploadURI;
            UploadFile(chemin_photo, url);

        }

    }


    private IEnumerator UploaderImageProfile()
    {

 

        // A temp file left by an earlier selection is removed before a new one is chosen; an
        // IOException during the delete is ignored.
        if (!chemin_photo.Equals(string.Empty)) // files have already been upload 
        {
            try
            {

                if (File.Exists(chemin_photo)) { File.Delete(chemin_photo); } // on supprime l'image precedente du repertoire temporaire


            }
            catch (IOException)
            {

            }
        }
       


        // The dialog opens for files only (false), with no initial path, and the coroutine resumes
        // when the user confirms or cancels.
        yield return FileBrowser.WaitForLoadDialog(false, null, "Load File", "Load");

        // Result is null when the dialog is cancelled, and then nothing changes.
        if (FileBrowser.Result != null)
        {

            string username = StaticSwitches.avatarName;
            username = username.Replace(' ', '_'); // on remplace les espaces par des _
            string filename = Path.GetFileName(FileBrowser.Result); // on recupere le nom complet du fichier
            // The saved file is always named "<name>.jpg", whatever the source format, which
            // matches the name the downloads request.
            string file_dest = username + ".jpg";
            string directory = Path.GetTempPath(); // on recupere le chemin du repertoire temporaire
            string dest_path = Path.Combine(directory, file_dest); //on recupere le chemin du fichier destination

            // Writes the 200x270 JPG to dest_path, which final_path then repeats; the sprite is
            // loaded back from that file.
            resize_image(FileBrowser.Result, dest_path);  //on créé l'image dans le repertoire temporaire avec le nom du joueur et une nouvelle dimension
            string final_path = Path.Combine(directory, file_dest);
            Sprite profile_image = LoadNewSprite(final_path);
            image_profil.GetComponent<Image>().sprite = profile_image;

            GameObject appli_obj = GameObject.FindWithTag("GlobalInterfaceController");

            GlobalInterfaceController global_interface_contr = appli_obj.GetComponent<GlobalInterfaceController>(); //tout les contrôleurs tout le temps de l'application 
            InterfaceMenuController current_interface_contr = global_interface_contr.current_interface_controller; // interface du menu permettant d'avoir les interfaces des salons et login
            GameObject panel_obj = current_interface_contr.get_panel_player_profile(); // panel du profil affichant les elements du joueur local
            
            // Updates the local profile panel only if the current menu has one.
            if (panel_obj != null)
            {
                PicturePlayersController panel_picture_player_contr = panel_obj.GetComponentInChildren<PicturePlayersController>(true); // on recupere le panel interface image profil du joueur local
                panel_picture_player_contr.afficher_photo_profil(profile_image, StaticSwitches.avatarName); // on met à jour l'interface profil avec la nouvelle image
            }

            // Must be set before the upload call, which reads this field to find the file.
            chemin_photo = final_path;  // on sauvegarde le chemin vers l'image a upload mais on n'enregistre pas le chemin en ut8 pour ne pas avoir de probleme de conversion avec php
            upload_photo_sur_server(); // on envoi le fichier jpg contenant l'image apres l'avoir converti en jpg


        }

    }






    /// <summary>
    /// Pivot (0,0) and 100 pixels per unit by default. The texture comes from LoadTexture, which
    /// returns null when the file is missing or cannot be decoded.
    /// </summary>
    private Sprite LoadNewSprite(string FilePath, float PixelsPerUnit = 100.0f)
    {

        Sprite NewSprite = null;
        Texture2D SpriteTexture = LoadTexture(FilePath);
        NewSprite = Sprite.Create(SpriteTexture, new Rect(0, 0, SpriteTexture.width, SpriteTexture.height), new Vector2(0, 0), PixelsPerUnit);


        return NewSprite;
    }



    #region Loading Pictures

    private Texture2D LoadTexture(string FilePath)
    {

        if (File.Exists(FilePath))
        {
            byte[] fileByte = File.ReadAllBytes(FilePath);
            // The 2x2 size is temporary; LoadImage resizes the texture to the decoded image.
            Texture2D sampleTexture = new Texture2D(2, 2);


            if (sampleTexture.LoadImage(fileByte))
            {
                return sampleTexture;
            }
        }
        return null;
    }


    IEnumerator UploadFileCo(string localFileName, string uploadURL)
    {
        WWW localFile = new WWW("file:///" + localFileName);
        yield return localFile;
        try
        {

            // The bytes are already in memory, so the temp file can be removed even before the
            // read error is checked.
            if (File.Exists(localFileName)) { File.Delete(localFileName); } // on supprime l'image du repertoire temporaire une fois lue


        }
        catch (IOException)
        {

        }
        if (localFile.error != null)
        {
            Debug.Log("Open file error: " + localFile.error);
            // A file that could not be read is neither posted nor retried.
            yield break; // stop the coroutine here
        }

        // Create a Web Form
        WWWForm postForm = new WWWForm();

        // will appear as if the file was uploaded using a form with the file field ! 
        postForm.AddBinaryData("theFile", localFile.bytes, Path.GetFileName(localFileName), "application/octet-stream");

        // Passing a WWWForm makes this a POST request to the upload address.
        WWW upload = new WWW(uploadURL, postForm);
        yield return upload;
        if (upload.error == null)
        {
            Debug.Log("Upload done :" + upload.text);
        }
        else
        {
            Debug.Log("Error during upload: " + upload.error);
        }

    }


    private void UploadFile(string localFileName, string uploadURL)
    {
        StartCoroutine(UploadFileCo(localFileName, uploadURL));
    }


    #endregion


    #region Resizing Pictures

    /// <summary>
    /// Loads a JPG or PNG, scales it to 200x270 by nearest neighbour, and saves the result as JPG
    /// bytes at the destination path, overwriting any file already there.
    /// </summary>
    private void resize_image(string path_image_source, string path_image_dest)
    {
        //on ouvre l'image de type jpg ou png
        Texture2D source_texture = LoadImageIntoTexture(path_image_source);


        //on le met à la bonne taile 
        Texture2D resized_texture = ResizeTexture(source_texture, 200, 270);



        //on l'enregistre en .jpg
        
        byte[] _bytes = resized_texture.EncodeToJPG();
        File.WriteAllBytes(path_image_dest, _bytes);

        
    }



    /// <summary>
    /// Returns null if the file does not exist. If it exists, the texture is returned even when
    /// LoadImage fails to decode the data.
    /// </summary>
    public Texture2D LoadImageIntoTexture(string filePath)
    {
        Texture2D texture = null;
        if (File.Exists(filePath))
        {
            byte[] fileData = File.ReadAllBytes(filePath);
            texture = new Texture2D(2, 2);
            texture.LoadImage(fileData);
        }

        return texture;
    }

    /// <summary>
    /// GPU-based resize: the source is blitted with point filtering into a temporary render
    /// texture, then read back from it while it is the active render target. The active target is
    /// cleared and the render texture released before returning.
    /// </summary>
    public Texture2D Resize(Texture2D source, int newWidth, int newHeight)
    {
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
    /// Nearest-neighbour resize done on the CPU, reading every source pixel from mip level 0 and
    /// writing a new RGBA32 texture with no mipmaps.
    /// </summary>
    private Texture2D ResizeTexture(Texture2D pSource, int width, int height)
    {
        int i;

        //*** Get All the source pixels
        Color[] aSourceColor = pSource.GetPixels(0);
        Vector2 vSourceSize = new Vector2(pSource.width, pSource.height);

        //*** Make New
        Texture2D oNewTex = new Texture2D(width, height, TextureFormat.RGBA32, false);

        //*** Make destination array
        int xLength = width * height;
        Color[] aColor = new Color[xLength];

        Vector2 vPixelSize = new Vector2(vSourceSize.x / width, vSourceSize.y / height);

        //*** Loop through destination pixels and process
        Vector2 vCenter = new Vector2();
        // Destination pixels are visited row by row, with i = y * width + x.
        for (i = 0; i < xLength; i++)
        {
            //*** Figure out x&y
            float xX = (float)i % width;
            float xY = Mathf.Floor((float)i / width);

            //*** Calculate Center
            vCenter.x = (xX / width) * vSourceSize.x;
            vCenter.y = (xY / height) * vSourceSize.y;

            //*** Do Nearest Neighbor - Just snap to x&y
            vCenter.x = Mathf.Min(Mathf.Round(vCenter.x), vSourceSize.x - 1);
            vCenter.y = Mathf.Min(Mathf.Round(vCenter.y), vSourceSize.y - 1);

            //*** Get Pixel Index
            int xPixel = (int)((vCenter.y * vSourceSize.x) + vCenter.x);

            aColor[i] = aSourceColor[xPixel];


        }

        //*** Set Pixels
        oNewTex.SetPixels(aColor);
        // Apply uploads the pixels to the GPU; without it the texture would not show the new
        // pixels when displayed.
        oNewTex.Apply();

        return oNewTex;

    }







    #endregion

}
