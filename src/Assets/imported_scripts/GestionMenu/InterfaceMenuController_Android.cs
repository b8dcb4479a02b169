/*
 * Android touch front end for the in-world menus: it builds on-screen button objects from the
 * List_bt_menu data of the base InterfaceMenuController and dispatches their clicks. Current_Menu
 * records which list is on screen; Display_Menu sets it, and ButtonClicked switches first on it
 * and then on the button name, so one name can do different things in different menus. ouvrir_menu
 * and the options, cloakroom and scene-access paths first call fermer_menus, which closes the
 * menu, joystick, Panel_zapette, cloakroom and options panels. Password-protected scenes go
 * through the AccessSceneController on Panel_AccessScene, and its confirm and cancel are triggered
 * from ButtonClicked. Update watches device orientation and resizes the panels when it changes.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InterfaceMenuController_Android : InterfaceMenuController
{
    public GameObject Button_Template;
    public GameObject PanelMenu;
    public GameObject PanelJoystick;
    public Animator MenuPanelAnim;
    public GameObject bt_main_menu;
    public GameObject bt_joystick;
    public Text menu_title;
    public GameObject Button_chat;
    public GameObject panel_options;
    public GameObject Panel_photoplayer;
    public Toggle Panel_MenuOptions_photoplayer_toogle;
    public GameObject Panel_AccessScene;
    public GameObject Button_Template_AccessScene;
    public GameObject Panel_MenuVestiaire;
    public Text txt_type_vestiaire;
    public GameObject BtsPrevNext_MenuVestiaire;
    public GameObject Panel_zapette;
    /// <summary>
    /// Starts vertical; Update compares it every frame with the live reading from
    /// get_orientation_android.
    /// </summary>
    private int current_orientation = orientation_vertical;
    const int orientation_vertical = 1;
    const int orientation_horizontal = 2;
    public Sprite image_bt;
    public Sprite image_bt_clicked;
    /////////////////                   MENUS                     ///////////////////
    int Current_Menu;
    const int type_menu_main = 1;
    const int type_menu_centralize = 2;
    const int type_menu_anims_avatar = 3;
    const int type_menu_anims_dance = 4;
    const int type_menu_effects = 5;
    const int type_menu_mounts = 6;
    const int type_menu_quit = 7;
    const int type_menu_spells = 9;
    const int type_menu_scene_teleport = 10;
    const int type_menu_scene_teleport_lofts = 11;
    const int type_menu_access_scene = 12;

    //LIST_BT_MENU
    public const string Menus_bt_Main_Menu = "Main Menu";
    /////////////////                  FIN MENUS                     ///////////////////
    InterfaceGlobalController interface_globale;
    protected override void Start()
    {
        base.Start();
        interface_globale = gameObject.GetComponent<InterfaceGlobalController>();
        // Every overlay starts hidden; fermer_menus and then ouvrir_joystick below leave the
        // joystick as the visible panel.
        PanelMenu.SetActive(false);
        Panel_AccessScene.SetActive(false);
        if (!Menu_Chat_actif)
        {
            Button_chat.SetActive(false);
        }
        Panel_photoplayer.SetActive(false);
        panel_options.SetActive(false);
        init_Menu_Quit();

        fermer_menus();
        ouvrir_joystick();
    }

    void Update()
    {
        // Reads the orientation, and resizes only when it differs from the stored value, so an
        // unchanged orientation costs no layout work.
        if (current_orientation != get_orientation_android()) {
          current_orientation = get_orientation_android();
          Dimension_menu();
        }
    }

    /// <summary>
    /// Quit is always added to the main menu. Centralize is added only when the menu is enabled,
    /// the player has the right and the game is not in mono-player mode.
    /// </summary>
    protected override void init_Main_Menu()
    {
        base.init_Main_Menu();
        //ajout du bouton Quit
        Menu_main.Add_bt_menu(Menu_Main_bt_Quit, Button_menu.type_bt_sousmenu);
        if (Menu_Centralize_actif && check_player_rights(Menu_Main_bt_Centralize) && !StaticSwitches.mode_monoplayer)
        {
            Menu_main.Add_bt_menu(Menu_Main_bt_Centralize, Button_menu.type_bt_sousmenu);
        }
    }

    protected override void init_Anims_avatar_Menu()
    {
        base.init_Anims_avatar_Menu();
        //Ajout du retour au Main Menu
        Menu_anims_avatar.Add_bt_menu(Menus_bt_Main_Menu, Button_menu.type_bt_sousmenu);
    }

    protected override void init_Effects_Menu()
    {
        base.init_Effects_Menu();
        Menu_effects.Add_bt_menu(Menus_bt_Main_Menu, Button_menu.type_bt_sousmenu);
    }
    protected override void init_menu_Spells()
    {
        base.init_menu_Spells();
        Menu_effects_spells.Add_bt_menu(Menus_bt_Main_Menu, Button_menu.type_bt_sousmenu);
    }
    protected override void init_Mounts_Menu()
    {
        base.init_Mounts_Menu();
        //Ajout du retour au Main menu
        Menu_mounts.Add_bt_menu(Menus_bt_Main_Menu, Button_menu.type_bt_sousmenu);
    }
    protected override void init_Anims_dance_avatar_Menu()
    {
        base.init_Anims_dance_avatar_Menu();
        //Ajout du retour au Main menu
        Menu_anims_dance.Add_bt_menu(Menus_bt_Main_Menu, Button_menu.type_bt_sousmenu);
    }
    protected override void init_Menu_Quit()
    {
        base.init_Menu_Quit();
    }
    /// <summary>
    /// Rebuilds the access buttons, shows the panel, then picks the controller mode from type.
    /// nom_scene_UNITY is used only in access mode and defaults to null for the warning.
    /// </summary>
    void init_panel_access_scene(string type, string nom_affiche, string nom_scene_UNITY = null)
    {
        init_Menu_AccessScene(type);
        Display_AccessSceneMenu();
        AccessSceneController scene_access_ctrl_aux = Panel_AccessScene.GetComponent<AccessSceneController>();
        switch (type)
        {
            case Menu_AccessScene_type_WarnSceneNotLoaded:
                scene_access_ctrl_aux.afficher_panel_WarnSceneNotLoaded(nom_affiche);
                break;
            case Menu_AccessScene_type_AccessScene:
                scene_access_ctrl_aux.afficher_panel_access(nom_affiche, nom_scene_UNITY);
                break;
        }
    }
    protected override void init_Menu_AccessScene(string type)
    {
        base.init_Menu_AccessScene(type);
        //Suppression des anciens boutons
        RemoveMenuButtonsInChilds(Panel_AccessScene.transform);
        Current_Menu = Menu_AccessScene.getTypeMenu();
        // The template stays hidden and is used only as the source for clones; every active button
        // in Menu_AccessScene gets its own copy.
        Button_Template_AccessScene.SetActive(false);
        foreach (Button_menu bt in Menu_AccessScene)
        {
            if (bt.IsActif())
            {
                GameObject newButton = Instantiate(Button_Template_AccessScene);
                newButton.SetActive(true);
                // The tag is what lets RemoveMenuButtonsInChilds find and delete this clone later.
                newButton.tag = "Bouton_menu";
                ButtonMenuController_Android ctrlr = newButton.GetComponent<ButtonMenuController_Android>();
                ctrlr.SetButtonMenu(bt);
                ctrlr.Update_Button_screen();
                newButton.transform.SetParent(Button_Template_AccessScene.transform.parent);
                // Scale is reset after SetParent because reparenting with world position kept can
                // change the local scale.
                newButton.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    protected override void init_Centralize_Menu()
    {
        base.init_Centralize_Menu();
        //Ajout du retour au Main Menu
        Menu_centralize.Add_bt_menu(Menus_bt_Main_Menu, Button_menu.type_bt_sousmenu);
    }

    protected override void init_SceneTeleport_Menu()
    {
        base.init_SceneTeleport_Menu();
        // The lofts list gets a back button only when it has entries; the main teleport list
        // always gets one.
        if (Menu_SceneTeleport_Lofts.Count > 0) {
          Menu_SceneTeleport_Lofts.Add_bt_menu(Menus_bt_Main_Menu, Button_menu.type_bt_sousmenu);
        }
        Menu_SceneTeleport.Add_bt_menu(Menus_bt_Main_Menu, Button_menu.type_bt_sousmenu);
    }

    /// <summary>
    /// Sets which cloakrooms are allowed in this scene. A non-empty liste_vestiaires_autorises
    /// allows exactly the named ones, and an empty list allows all. For example, a list of ["A"]
    /// with cloakrooms A and B allows only A, so the count is 1 and the prev/next buttons are
    /// hidden.
    /// </summary>
    protected override void init_Cloackroom()
    {
        if (Menu_Vestiaire_actif)
        {
            if (liste_vestiaires_autorises.Length > 0)
            {
                foreach (Vestiaire vest in vest_ctrlr.vestiaires)
                {
                    if (liste_vestiaires_autorises.Contains(vest.nom_vestiaire))
                    {
                        vest.set_autorise_dans_scene(true);
                    }
                    else
                    {
                        vest.set_autorise_dans_scene(false);
                    }
                }
            }
            else
            {
                foreach (Vestiaire vest in vest_ctrlr.vestiaires)
                {
                    vest.set_autorise_dans_scene(true);
                }
            }
            // A current cloakroom that is no longer allowed is reset and replaced by the first
            // allowed one; with no current cloakroom, the first allowed one is chosen directly.
            if (vest_ctrlr.get_vestiaire_courant() != null)
            {
                if (!vest_ctrlr.get_vestiaire_courant().is_autorise_dans_scene())
                {
                    vest_ctrlr.RAZ_Vestiaire_localplayer();
                    vest_ctrlr.init_premier_vestiaire_autorise();
                }
            }
            else
            {
                vest_ctrlr.init_premier_vestiaire_autorise();
            }
            if (vest_ctrlr.get_NB_vestiaires_autorises() > 1)
            {
                BtsPrevNext_MenuVestiaire.SetActive(true);
            }
            else
            {
                BtsPrevNext_MenuVestiaire.SetActive(false);
            }
        }
        else
        {
            // With the cloakroom menu disabled, the local player's cloakroom is reset.
            vest_ctrlr.RAZ_Vestiaire_localplayer();
        }
    }
    /// <summary>
    /// Maps both landscape orientations to horizontal and both portraits to vertical. Any other
    /// reading, such as face up, face down or unknown, counts as vertical, so laying a landscape
    /// device flat triggers a resize.
    /// </summary>
    private int get_orientation_android() {
        switch(Input.deviceOrientation){
          case DeviceOrientation.LandscapeLeft:
            // Landscape
            return orientation_horizontal;
          case DeviceOrientation.LandscapeRight:
            // Landscape
            return orientation_horizontal;
          case DeviceOrientation.Portrait:
            //Portrait
            return orientation_vertical;
          case DeviceOrientation.PortraitUpsideDown:
            // Portrait
            return orientation_vertical;
          default:
            return orientation_vertical;
        }
    }
    /////////////////////////////////////////////// Gestion des Menus  /////////////////////////////////////////
    protected override void Reinitialiser_menus_scene()
    {
        base.Reinitialiser_menus_scene();
        PanelMenu.SetActive(false);
        ouvrir_joystick();
    }

    private void Clear_Menu()
    {
        RemoveMenuButtonsInChilds(PanelMenu.transform);
    }

    /// <summary>
    /// Walks the hierarchy depth-first, so nested clones are found too. Unity's Destroy is deferred
    /// to the end of the frame, so the loop can keep iterating the children it is removing.
    /// </summary>
    void RemoveMenuButtonsInChilds(Transform parent) {
      foreach (Transform child in parent)
      {
          RemoveMenuButtonsInChilds(child);
          if (child.gameObject.tag.Equals("Bouton_menu"))
          {
              Destroy(child.gameObject);
          }
      }
    }

    /// <summary>
    /// Order matters: old buttons are cleared, the panel is sized for the current orientation, and
    /// Current_Menu is set before the new buttons are created.
    /// </summary>
    private void Display_Menu(List_bt_menu List_bt_menu_Android)
    {
        Clear_Menu();
        Dimension_menu();
        Current_Menu = List_bt_menu_Android.getTypeMenu();
        Create_screen_menu(List_bt_menu_Android);
    }

    private void Display_AccessSceneMenu()
    {
        fermer_menus();
        Panel_AccessScene.SetActive(true);
        // Set after fermer_menus, because fermer_menu resets Current_Menu to the main menu type
        // whenever the menu panel was open.
        Current_Menu = type_menu_access_scene;
    }

    /// <summary>
    /// The height is 420 in portrait and 320 in landscape; each panel keeps its width.
    /// </summary>
    private void Dimension_menu()
    {
        float Hauteur_Menu = 420;
        RectTransform menu_rectTransform = PanelMenu.GetComponent<RectTransform>();
        RectTransform menu_vestiaire_rectTransform = Panel_MenuVestiaire.GetComponent<RectTransform>();
        RectTransform menu_zapette_rectTransform = Panel_zapette.GetComponent<RectTransform>();
        if (current_orientation == orientation_horizontal) {
          Hauteur_Menu -= 100;
        }
        menu_rectTransform.sizeDelta = new Vector2(menu_rectTransform.sizeDelta.x, Hauteur_Menu);
        menu_vestiaire_rectTransform.sizeDelta = new Vector2(menu_vestiaire_rectTransform.sizeDelta.x, Hauteur_Menu);
        menu_zapette_rectTransform.sizeDelta = new Vector2(menu_zapette_rectTransform.sizeDelta.x, Hauteur_Menu);
    }

    /// <summary>
    /// Buttons whose IsActif() is false are skipped, so hidden entries take no space.
    /// </summary>
    private void Create_screen_menu(List_bt_menu list)
    {
        menu_title.text = list.getTitle();
        Button_Template.SetActive(false);
        foreach (Button_menu button in list)
        {
            if (button.IsActif())
            {
                Add_button_to_screen_menu(button);
            }
        }
    }

    private void Add_button_to_screen_menu(Button_menu button)
    {
        GameObject newButton = Instantiate(Button_Template);
        newButton.SetActive(true);
        newButton.tag = "Bouton_menu";
        ButtonMenuController_Android ctrlr = newButton.GetComponent<ButtonMenuController_Android>();
        ctrlr.SetButtonMenu(button);
        ctrlr.Update_Button_screen();
        newButton.transform.SetParent(Button_Template.transform.parent);
        newButton.transform.localScale = new Vector3(1, 1, 1);
    }
    /////////////////////////////////////////////////////////////////////////////////////////////////////////////
    public override void Clic_bt_seat()
    {
        Button_menu bt = Menu_main.get_button(Menu_Main_bt_Vehicule_seat);
        bt.SetIsOn(!bt.IsOn);
        if (!menu_ouvert()) Current_Menu = Menu_main.getTypeMenu(); // le bouton Seat est celui du menu principal
        ButtonClicked(Menu_Main_bt_Vehicule_seat);
    }
    /// <summary>
    /// Toggles the effect button's on state and closes the menu.
    /// </summary>
    public override void Clic_bt_effect(string name)
    {
        Button_menu button = Menu_effects.get_button(name);
        button.SetIsOn(!button.IsOn);
        fermer_menu();
    }
    public override void MAJ_bts_spells(string nom_bt_active)
    {
        base.MAJ_bts_spells(nom_bt_active);
    }
    /// <summary>
    /// When the main menu has no Mounts button, nothing changes and the menu stays open.
    /// </summary>
    public override void activer_menu_Mounts(bool actif)
    {
        Button_menu bt = Menu_main.get_button(Menu_Main_bt_Mounts);
        if (bt != null)
        {
            bt.SetActif(actif);
            fermer_menu();
        }
    }
    /// <summary>
    /// The anims list is refreshed only when the anims menu is enabled.
    /// </summary>
    public override void MAJ_menu_anims()
    {
        if (Menu_Anims_actif)
        {
            base.MAJ_menu_anims();
        }
    }
    public override void MAJ_bt_seatOff(bool changer_etat)
    {
        base.MAJ_bt_seatOff(changer_etat);
    }
    /// <summary>
    /// Closes every panel, runs the base handling, then either opens the password prompt with the
    /// Unity scene name or teleports directly by display name.
    /// </summary>
    public override void acceder_a_scene(string nom_affiche)
    {
        fermer_menus();
        base.acceder_a_scene(nom_affiche);
        if (is_scene_motdepasse(nom_affiche))
        {
            string nom_scene_UNITY = scene_ctrler.get_nom_scene_UNITY(nom_affiche);
            init_panel_access_scene(Menu_AccessScene_type_AccessScene, nom_affiche, nom_scene_UNITY);
        }
        else
        {
            scene_ctrler.teleport_to_scene(nom_affiche);
        }
    }
    public override void acceder_a_scene_nom_scene_UNITY(string nom_scene_UNITY)
    {
        base.acceder_a_scene_nom_scene_UNITY(nom_scene_UNITY);
    }
    /// <summary>
    /// Redraws only when the Mounts list is the one currently open, so other open menus are left
    /// alone.
    /// </summary>
    public override void MAJ_Bt_Mount(string nom, bool on)
    {
        base.MAJ_Bt_Mount(nom, on);
        //Update de l'affichage si c'est le menu des mounts actifs
        if (menu_ouvert() && Current_Menu == type_menu_mounts)
        {
            Display_Menu(Menu_mounts);
        }
    }
    public override void MAJ_Bt_Effect(string nom, bool on)
    {
        base.MAJ_Bt_Effect(nom, on);
        //Update de l'affichage si c'est le menu des effects actifs
        if (menu_ouvert() && Current_Menu == type_menu_effects)
        {
            Display_Menu(Menu_effects);
        }
    }
    /// //////////// Quand la liste des KS change, met à jour le panel /////////////////////////////////////////////
    protected override void MAJ_Panel_centralize()
    {
        Menu_centralize.Clear();
        foreach (Player player in playerList)
        {
            {
                Menu_centralize.Add_bt_menu(player.username, Button_menu.type_bt_action);
            }
        }
        Menu_centralize.Add_bt_menu(Menus_bt_Main_Menu, Button_menu.type_bt_sousmenu);
        if (menu_ouvert() && Current_Menu == type_menu_centralize)
            Display_Menu(Menu_centralize);
    }
    public override GameObject get_panel_player_profile()
    {
        return Panel_photoplayer;
    }
    public override Toggle get_toggle_menu_option_display_picture()
    {
        return Panel_MenuOptions_photoplayer_toogle;
    }
    public override GameObject get_Panel_Zappette()
    {
        return Panel_zapette;
    }
    public override GameObject get_mumble_object()
    {
        return GetComponent<InterfaceChatController>().Mumble_component;
    }
    /// <summary>
    /// Opens the access panel in warning mode with no Unity scene name.
    /// </summary>
    public override void warn_scene_not_loaded(string nom_scene)
    {
        init_panel_access_scene(Menu_AccessScene_type_WarnSceneNotLoaded, nom_scene);
    }

    /////////////////  Met à jour les boutons des menus pour chaque bouton cliqué. Mets à jour les sous menus /////
    public override void ButtonClicked(string nom, Integer menu_parent_int = null)
    {
        Debug.Log(nom + " button clicked.");
        switch (Current_Menu)
        {
            case type_menu_main:
                switch (nom)
                {
                    case Menu_Main_bt_Options:
                        fermer_menus();
                        panel_options.SetActive(true);
                        break;
                    case Menu_Main_bt_Centralize:
                        init_Centralize_Menu();
                        Display_Menu(Menu_centralize);
                        // The Centralize list is built and shown before launch_menu_centralize
                        // runs.
                        launch_menu_centralize();
                        break;
                    case Menu_Main_bt_SceneTeleport:
                        init_SceneTeleport_Menu();
                        Display_Menu(Menu_SceneTeleport);
                        break;
                    case Menu_Main_bt_Player_Anims:
                        MAJ_menu_anims();
                        Display_Menu(Menu_anims);
                        break;
                    case Menu_Main_bt_Effects:
                        Display_Menu(Menu_effects);
                        break;
                    case Menu_Main_bt_Mounts:
                        Display_Menu(Menu_mounts);
                        break;
                    case Menu_Main_bt_Cloackroom:
                        fermer_menus();
                        Panel_MenuVestiaire.SetActive(true);
                        break;
                    // Works only while a vehicle is linked to the player. It leaves the seat,
                    // drops the seat script, refreshes the anims and seat button, re-enables
                    // Mounts and closes the menu.
                    case Menu_Main_bt_Vehicule_seat:
                        GameObject go_seat = VehiculeSeatController.vehicule_linked_to_player;
                        if (go_seat != null)
                        {
                            vehicule_seat_script.OffSeat();
                            vehicule_seat_script = null;
                            MAJ_menu_anims();
                            MAJ_bt_seatOff(true);
                            activer_menu_Mounts(true);
                            fermer_menu();
                        }
                        break;
                    case Menu_Main_bt_Home:
                        //Appel du script Home
                        classe_home.launch_home();
                        fermer_menu();
                        break;
                    case Menu_Main_bt_Quit:
                        Display_Menu(Menu_quit);
                        break;
                }
                break;
            case type_menu_anims_avatar:
                switch (nom)
                {
                    case Menus_bt_Main_Menu:
                        Display_Menu(Menu_main);
                        break;
                    // Anim1 opens the dance sub-menu instead of playing an animation.
                    case Menu_Anims_AV_bt_Anim1:
                        Display_Menu(Menu_anims_dance);
                        break;
                    // Any other anim button uses its number from get_no_button. With a vehicle
                    // linked, an action button plays the anim once, and a toggle button starts or
                    // stops it according to its IsOn. Without a vehicle, the LocalPlayer avatar
                    // plays "PAnim".
                    default:
                        //Player jouer l'annimation
                        string title_menu = Menu_anims.getTitle();
                        int anim_number = Menu_anims.get_no_button(nom);
                        if (VehiculeSeatController.vehicule_linked_to_player != null)
                        {
                            Button_menu bt_anim = Menu_anims.get_button(nom);
                            switch (bt_anim.Type)
                            {
                                case Button_menu.type_bt_action:
                                    VehiculeAnimController vehicule_AnimCtrlr_OneShot = VehiculeSeatController.vehicule_linked_to_player.GetComponent<VehiculeAnimController>();
                                    vehicule_AnimCtrlr_OneShot.Jouer_Animation("Anim", anim_number, false);
                                    break;
                                case Button_menu.type_bt_toggle:
                                    VehiculeAnimController vehicule_AnimCtrlr = VehiculeSeatController.vehicule_linked_to_player.GetComponent<VehiculeAnimController>();
                                    if (bt_anim.IsOn)
                                    {
                                        vehicule_AnimCtrlr.Lancer_Animation(true, "Anim", anim_number, true, nom);
                                    }
                                    else
                                    {
                                        vehicule_AnimCtrlr.Lancer_Animation(false, "Anim", anim_number, true, nom);
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            AvatarAnimController avatarAnimCtrlr = GameObject.Find("LocalPlayer").GetComponentInChildren<AvatarAnimController>();
                            if (avatarAnimCtrlr)
                            {
                                avatarAnimCtrlr.Jouer_Animation("PAnim", anim_number);
                            }
                        }
                        fermer_menu();
                        break;
                }
                break;
            case type_menu_anims_dance:
                switch (nom)
                {
                    case Menus_bt_Main_Menu:
                        Display_Menu(Menu_main);
                        break;
                    default:
                        //Player jouer l'annimation
                        int anim_number = Menu_anims_dance.get_no_button(nom);
                        AvatarAnimController avatarAnimCtrlr = GameObject.Find("LocalPlayer").GetComponentInChildren<AvatarAnimController>();
                        if (avatarAnimCtrlr)
                        {
                            avatarAnimCtrlr.Jouer_Animation("Danse", anim_number);
                        }

                        fermer_menu();
                        break;
                }
                break;
            case type_menu_effects:
                switch (nom)
                {
                    case Menus_bt_Main_Menu:
                        Display_Menu(Menu_main);
                        break;
                    case Menu_Effects_bt_OBE:
                        // Turns the ether effect on or off to match the button's current on state.
                        if (Menu_effects.Button_IsOn(Menu_Effects_bt_OBE))
                        {
                            classe_obe.EtherOn();
                        }
                        else
                        {
                            classe_obe.EtherOff();
                        }
                        fermer_menu();
                        break;
                    case Menu_Effects_bt_Spells:
                        Display_Menu(Menu_effects_spells);
                        break;
                    default:
                        {
                            classe_spells.lancer_spell(nom);
                            fermer_menu();
                            break;
                        }
                }
                break;
            case type_menu_spells:
                switch (nom)
                {
                    case Menus_bt_Main_Menu:
                        Display_Menu(Menu_main);
                        break;
                    default:
                        {
                            // The spell index is the button number minus one; for example, button
                            // number 3 launches spell 2.
                            int no = Menu_effects_spells.get_no_button(nom);
                            MAJ_bts_spells(nom);
                            classe_spells.lancer_spell_perso(no - 1);
                            fermer_menu();
                            break;
                        }
                }
                break;
            case type_menu_mounts:
                switch (nom)
                {
                    case Menus_bt_Main_Menu:
                        Display_Menu(Menu_main);
                        break;

                    // Any other mount name is launched as a spell. If the Seat button is active,
                    // it is deactivated and the anims list is refreshed.
                    default:
                        classe_spells.lancer_spell(nom);
                        //Si c'était la selle associé: on désactive la selle
                        string bt_select_seat = Menu_Main_bt_Vehicule_seat;
                        if (Menu_main.get_button(bt_select_seat).IsActif())
                        {

                            Menu_main.get_button(bt_select_seat).SetActif(false);
                            MAJ_menu_anims();
                        }
                        fermer_menu();
                        break;

                }
                break;
            case type_menu_quit:
                switch (nom)
                {
                    case Menu_Confirm_Quit_bt_Cancel:
                        fermer_menu();
                        break;
                    case Menu_Confirm_Quit_bt_Confirm:
                        Application.Quit();
                        break;
                }
                break;

            //MENU CENTRALIZE
            case type_menu_centralize:
                switch (nom)
                {
                    case Menus_bt_Main_Menu:
                        Display_Menu(Menu_main);
                        break;
                    default:
                        // Looks up the clicked player by username and prepares a transfer; the
                        // menu stays open.
                        Player target = get_player_in_list(nom);
                        classe_centralize.PrepareTransfert(target);
                        break;

                }
                break;

            case type_menu_scene_teleport:
                switch (nom)
                {

                    case Menus_bt_Main_Menu:
                        Display_Menu(Menu_main);
                        break;
                    // The lofts entry opens its own list; any other entry is treated as a scene
                    // display name.
                    case Menu_Scenes_bt_SceneTeleport_Lofts:
                        Display_Menu(Menu_SceneTeleport_Lofts);
                        break;
                    default:
                        acceder_a_scene(nom);
                        break;
                }
                break;
            case type_menu_scene_teleport_lofts:
                switch (nom)
                {

                    case Menus_bt_Main_Menu:
                        Display_Menu(Menu_main);
                        break;
                    default:
                        acceder_a_scene(nom);
                        break;
                }
                break;
            case type_menu_access_scene:
                AccessSceneController scene_access_ctrl_aux = Panel_AccessScene.GetComponent<AccessSceneController>();
                switch (nom)
                {
                    case Menu_AccessScene_bt_Confirm:
                        scene_access_ctrl_aux.confirm();
                        break;
                    case Menu_AccessScene_bt_Cancel:
                        scene_access_ctrl_aux.cancel();
                        break;
                    // Exit does the same as Cancel and only hides the access panel.
                    case Menu_AccessScene_bt_Exit:
                        scene_access_ctrl_aux.cancel();
                        break;
                }
                break;

        }
    }

    /////////////////////////////////////////////////// EVENEMENTS CLIQUE /////////////////////////////////////////////
    public void time_clic()
    {
        classe_time.next_time();
    }
    /// <summary>
    /// Does nothing when the menu is already closed; otherwise it also clears the menu flag, the
    /// button sprite and the animation, and resets Current_Menu to the main type.
    /// </summary>
    public void fermer_menu()
    {
        if (PanelMenu.activeSelf)
        {
            interface_globale.set_menu_on(false);
            bt_main_menu.GetComponent<Image>().sprite = image_bt;
            MenuPanelAnim.SetBool("menuOpen", false);

            PanelMenu.SetActive(false);

            Current_Menu = Menu_main.getTypeMenu();
        }
    }
    bool menu_ouvert()
    {
        return PanelMenu.activeSelf;
    }
    public void ouvrir_menu()
    {
        // Closes every other panel, including the joystick, before the main menu is shown.
        fermer_menus();
        interface_globale.set_menu_on(true);
        bt_main_menu.GetComponent<Image>().sprite = image_bt_clicked;
        PanelMenu.SetActive(true);
        Display_Menu(Menu_main);

        MenuPanelAnim.SetBool("menuOpen", true);

    }
    ////////////////////////////////////////  JOYSTICK /////////////////
    public void ouvrir_joystick()
    {
        // Closes only Panel_zapette; an open menu stays open alongside the joystick.
        fermer_zappette();
        PanelJoystick.SetActive(true);
        interface_globale.set_joystick_on(true);
        bt_joystick.GetComponent<Image>().sprite = image_bt_clicked;
    }
    public void fermer_joystick()
    {
        if (PanelJoystick.activeSelf)
        {
            PanelJoystick.SetActive(false);
            interface_globale.set_joystick_on(false);
            bt_joystick.GetComponent<Image>().sprite = image_bt;
        }
    }
    public override void fermer_menus()
    {
        fermer_menu();
        fermer_joystick();
        fermer_zappette();
        fermer_vestiaire();
        fermer_options();
    }

    /// <summary>
    /// The main menu button toggles between opening and closing based on whether PanelMenu is
    /// active.
    /// </summary>
    public void Menu_Button_Click()
    {
        if (PanelMenu.activeSelf) fermer_menu();
        else ouvrir_menu();
    }
    public void Jojstick_Button_Click()
    {
        if (PanelJoystick.activeSelf) fermer_joystick();
        else ouvrir_joystick();
    }
    public void fermer_zappette()
    {
        if (Panel_zapette.activeSelf)
        {
            Panel_zapette.SetActive(false);
        }
    }

    public override void ouvrir_vestiaire()
    {
        Panel_MenuVestiaire.SetActive(true);
    }

    public override Text get_txt_type_vestiaire() {
      return txt_type_vestiaire;
    }

    public override void fermer_vestiaire()
    {
        if (Panel_MenuVestiaire.activeSelf)
        {
            Panel_MenuVestiaire.SetActive(false);
        }
    }
    public void picture_players_on_off()
    {
        if (Panel_MenuOptions_photoplayer_toogle.isOn)
        {
            Panel_photoplayer.SetActive(true);
        }
        else
        {
            Panel_photoplayer.SetActive(false);
        }
    }

    public void fermer_options()
    {
        if (panel_options.activeSelf)
        {
            panel_options.SetActive(false);
        }
    }
}
