/*
 * Drives the PC menu interface: it shows and hides Unity UI panels, builds each menu's button list
 * by cloning a hidden template button, and routes every button click to the subsystem it belongs
 * to. A click arrives in ButtonClicked with the menu type and button name. Toggle cases read the
 * button's IsOn state, call fermer_menus to close whatever panel is open, redraw the needed list
 * with Display_Menu and then activate the target panel. fermer_menus keeps panel visibility and
 * the IsOn state of the matching main-menu buttons in step, and always ends by redrawing the main
 * menu, so panels must be activated after it runs, never before. Option sub-panels, centralisation
 * requests, vessel lists and the player profile list are handled by small public methods that UI
 * events and network callbacks call directly.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Specialises InterfaceMenuController for the PC layout. Every public field is a scene reference
/// that Unity serialises and assigns in the inspector. Each menu has a panel plus a template
/// button, and the template's parent is the container that Display_Menu clears and refills.
/// </summary>
public class InterfaceMenuController_PC : InterfaceMenuController
{
    public GameObject Panel_MenuMain;
    /// <summary>
    /// Hidden template cloned once per active main-menu entry. Its parent is also searched by name
    /// in recevoir_demande_centralisation to find the GlobalSpells button.
    /// </summary>
    public GameObject Button_Template_MenuMain;

    public GameObject Panel_MenuAnims;
    /// <summary>
    /// Receives the Text of the main Player_Anims button whenever MAJ_menu_anims runs.
    /// </summary>
    public Text MenuAnims_title;
    /// <summary>
    /// Shared by the anims and anims-dance lists, so both draw into the same container and showing
    /// one replaces the other.
    /// </summary>
    public GameObject Button_Template_MenuAnims;

    public GameObject Panel_MenuMounts;
    public GameObject Button_Template_MenuMounts;
    /// <summary>
    /// Activated by Display_Menu only when the mounts list holds more than six buttons.
    /// </summary>
    public GameObject Scrollbar_mounts;

    public GameObject Panel_MenuEffects;
    public GameObject Button_Template_MenuEffects;
    /// <summary>
    /// Shared by the effects list and its spells submenu. It is shown when whichever list is being
    /// drawn has more than six buttons.
    /// </summary>
    public GameObject Scrollbar_effects;


    public GameObject Panel_MenuVestiaire;
    public Text txt_type_vestiaire;
    /// <summary>
    /// Previous/next buttons, shown by init_Cloackroom only when more than one cloakroom is
    /// authorised.
    /// </summary>
    public GameObject BtsPrevNext_MenuVestiaire;

    public GameObject Panel_MenuSceneTeleport;
    public GameObject Button_Template_MenuSceneTeleport;
    /// <summary>
    /// Shown when the teleport list or its lofts submenu has more than fifteen buttons.
    /// </summary>
    public GameObject Scrollbar_teleport;
    /// <summary>
    /// Holds the AccessSceneController used by init_panel_access_scene and by the AccessScene
    /// branch of ButtonClicked.
    /// </summary>
    public GameObject Panel_AccessScene;
    public GameObject Button_Template_AccessScene;
    /// <summary>
    /// Map panel. fermer_menus hides it, and afficher_carte finds its CartePlayerController on it
    /// or on one of its parents.
    /// </summary>
    public GameObject panel_carte;

    public GameObject Panel_MenuOptions;
    /// <summary>
    /// Option sub-panels whose visibility is decided once by init_Menu_Option from the feature
    /// flags.
    /// </summary>
    public GameObject Panel_MenuOptions_Time;
    public GameObject Panel_MenuOptions_profile;
    /// <summary>
    /// Label of the profile option button. It turns orange while Panel_profile is open and pale
    /// cyan when it is closed.
    /// </summary>
    public GameObject TXT_Button_MenuOptions_profile;
    public GameObject Panel_profile;
    public GameObject Panel_MenuOptions_photoplayer;
    public GameObject Panel_photoplayer;
    /// <summary>
    /// Read by picture_players_on_off and handed out by get_toggle_menu_option_display_picture.
    /// </summary>
    public Toggle Panel_MenuOptions_photoplayer_toogle;
    public Toggle Panel_MenuOptions_detachCamera_toogle;

    public GameObject Panel_MenuOptions_init_vessels;
    /// <summary>
    /// Label of the vessel-list option button, coloured the same way as the profile label.
    /// </summary>
    public GameObject TXT_Button_MenuOptions_List_vessels;
    public GameObject Panel_List_vessels;
    public GameObject Button_Template_MenuInitPosVessel;

    public GameObject Panel_Chat;
    /// <summary>
    /// Receives the chat button's Text when that button is cloned, so it can recolour the button.
    /// </summary>
    public ChatController controler_chat_PC;

    public GameObject Panel_IA;
    public GameObject Panel_IAMessage;

    public GameObject Panel_Zappette;

    public GameObject Panel_Dashboard;
    /// <summary>
    /// Label of the spell-key switch. activer_spellkeys rewrites it to offer the opposite state.
    /// </summary>
    public GameObject TXT_Button_s_spellkeys;


    public GameObject Panel_Confirm;
    /// <summary>
    /// Template for the quit confirmation menu.
    /// </summary>
    public GameObject Button_Template_MenuConfirm;

    /// <summary>
    /// Free camera switched on and off by detach_camera_on_off.
    /// </summary>
    public CameraLibreController cameralibre_ctrlr;
    #region Unity_Methods

    // Use this for initialization
    protected override void Start()
    {
        // base.Start runs first. Then every panel except the main one is hidden, so only the main
        // menu is visible when the first frame is drawn.
        base.Start();
        Panel_MenuMain.SetActive(true);
        Panel_MenuAnims.SetActive(false);
        Panel_MenuEffects.SetActive(false);
        Panel_MenuVestiaire.SetActive(false);
        Panel_MenuMounts.SetActive(false);
        Panel_MenuSceneTeleport.SetActive(false);
        Panel_MenuOptions.SetActive(false);
        Panel_List_vessels.SetActive(false);
        Panel_Chat.SetActive(false);
        Panel_Confirm.SetActive(false);
        Panel_AccessScene.SetActive(false);
        Panel_IA.SetActive(false);
        Panel_IAMessage.SetActive(false);
        Panel_Zappette.SetActive(false);
        Panel_photoplayer.SetActive(false);
        Panel_Dashboard.SetActive(false);
        panel_carte.SetActive(false);

        // Option sub-panels are not hidden above because init_Menu_Option sets each of them from
        // its flag.
        init_Menu_Option();
        Display_Menu(List_bt_menu.type_Menu_main);
    }
    #endregion	

    #region methodes


    protected override void Reinitialiser_menus_scene()
    {
        // Repeats the Start reset when menus are reinitialised. Panel_photoplayer and the option
        // sub-panels are not touched here, so they keep whatever state they already had.
        base.Reinitialiser_menus_scene();
        Panel_MenuMain.SetActive(true);
        Panel_MenuAnims.SetActive(false);
        Panel_MenuEffects.SetActive(false);
        Panel_MenuVestiaire.SetActive(false);
        Panel_MenuMounts.SetActive(false);
        Panel_MenuSceneTeleport.SetActive(false);
        Panel_MenuOptions.SetActive(false);
        Panel_List_vessels.SetActive(false);
        Panel_Chat.SetActive(false);
        Panel_Confirm.SetActive(false);
        Panel_AccessScene.SetActive(false);
        Panel_IA.SetActive(false);
        Panel_IAMessage.SetActive(false);
        Panel_Zappette.SetActive(false);
        Panel_Dashboard.SetActive(false);
        panel_carte.SetActive(false);
        Display_Menu(List_bt_menu.type_Menu_main);

    }
    protected override void init_Main_Menu()
    {
        // Lets the base build the shared entries, then adds the PC-only ones in a fixed order.
        base.init_Main_Menu();

        if (Menu_Chat_actif)
        {
            // The chat entry goes to the front before the next index is computed, so it is counted
            // in Menu_main.Count.
            Menu_main.Insert_bt_menu(Menu_Main_bt_Chat, Button_menu.type_bt_sousmenu, 0);
        }

        // Places GlobalSpells two slots before the end. For example, with five entries it is
        // inserted at index 3, ahead of the last two entries. Quit is then appended after
        // everything else.
        Menu_main.Insert_bt_menu(Menu_Main_bt_GlobalSpells, Button_menu.type_bt_sousmenu, Menu_main.Count - 2);
        Menu_main.Add_bt_menu(Menu_Main_bt_Quit, Button_menu.type_bt_action);


    }

    /// <summary>
    /// Shows each option sub-panel only when its feature flag is set, and hides it otherwise.
    /// </summary>
    void init_Menu_Option()
    {

        if (Menu_Time_actif)
        {
            Panel_MenuOptions_Time.SetActive(true);
        }
        else
        {
            Panel_MenuOptions_Time.SetActive(false);
        }


        if (Menu_Profile_actif)
        {
            Panel_MenuOptions_profile.SetActive(true);
        }
        else
        {
            Panel_MenuOptions_profile.SetActive(false);
        }

        if (Menu_PlayersPicture_actif)
        {
            Panel_MenuOptions_photoplayer.SetActive(true);
        }
        else
        {
            Panel_MenuOptions_photoplayer.SetActive(false);
        }

        // The vessel reset option needs three things: the feature flag, the player's rights for
        // that button and a multiplayer session.
        if (Menu_InitPositionVessels_actif && check_player_rights(InterfaceMenuController.Menu_Options_bt_init_vessels) && !StaticSwitches.mode_monoplayer)
        {
            Panel_MenuOptions_init_vessels.SetActive(true);
        }
        else
        {
            Panel_MenuOptions_init_vessels.SetActive(false);
        }
    }

    /// <summary>
    /// This override and the other overrides below that only call base add no PC-specific
    /// behaviour.
    /// </summary>
    protected override void init_Anims_avatar_Menu()
    {
        base.init_Anims_avatar_Menu();

    }
    protected override void init_Effects_Menu()
    {
        base.init_Effects_Menu();
    }

    protected override void init_menu_Spells()
    {
        base.init_menu_Spells();
    }

    protected override void init_Mounts_Menu()
    {
        base.init_Mounts_Menu();

    }
    /// <summary>
    /// Unlike the other init overrides, this one does not call base. It marks which cloakrooms this
    /// scene allows, makes sure the local player's current cloakroom is one of them, and shows the
    /// navigation buttons only when there is a choice.
    /// </summary>
    protected override void init_Cloackroom()
    {
        if (Menu_Vestiaire_actif)
        {
            // A non-empty allow-list restricts cloakrooms by name. For example, with the list
            // {"A"} and cloakrooms A and B, only A is marked as authorised.
            if (liste_vestiaires_autorises.Length > 0)
            {
                foreach (Vestiaire Un_Vestiaire in (vest_ctrlr.vestiaires))
                {
                    if (ArrayExtention.Contains(liste_vestiaires_autorises, Un_Vestiaire.nom_vestiaire))
                    {
                        Un_Vestiaire.set_autorise_dans_scene(true);
                    }
                    else
                    {
                        Un_Vestiaire.set_autorise_dans_scene(false);
                    }

                }
            }
            else
            {
                //par défaut tous les vestiaires sont accessibles
                foreach (Vestiaire Un_Vestiaire in (vest_ctrlr.vestiaires))
                {
                    Un_Vestiaire.set_autorise_dans_scene(true);
                }

            }

            //verifier vestiaire_courant pas autorise
            if (vest_ctrlr.get_vestiaire_courant() != null)
            {
                // If the current cloakroom is no longer allowed, the local player's cloakroom is
                // reset before the first authorised one is selected. In the example above, a
                // player in B is moved to A.
                if (!vest_ctrlr.get_vestiaire_courant().is_autorise_dans_scene())
                {
                    vest_ctrlr.RAZ_Vestiaire_localplayer();
                    vest_ctrlr.init_premier_vestiaire_autorise();
                }
            }
            else {
                vest_ctrlr.init_premier_vestiaire_autorise();
            }

            //affichage btn next/prev que si plus d'un vestaire autorisé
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
            // With the cloakroom feature off, the local player's cloakroom is still reset.
            vest_ctrlr.RAZ_Vestiaire_localplayer();
        }
    }

    protected override void init_Anims_dance_avatar_Menu()
    {
        base.init_Anims_dance_avatar_Menu();
    }

    protected override void init_Menu_Quit()
    {
        base.init_Menu_Quit();
    }

    /// <summary>
    /// Builds and draws the access-scene buttons first, then closes the other menus. fermer_menus
    /// redraws only the main menu's container, so the access buttons survive as long as their
    /// template sits under a different parent.
    /// </summary>
    void init_panel_access_scene(string type, string nom_affiche, string nom_scene_UNITY = null)
    {
        init_Menu_AccessScene(type);
        Display_Menu(List_bt_menu.type_Menu_AccessScene);
        fermer_menus();
        AccessSceneController acess_controller = Panel_AccessScene.GetComponent<AccessSceneController>();
        // A type matching neither case leaves the access controller untouched after the buttons
        // are drawn.
        switch (type)
        {
            case Menu_AccessScene_type_WarnSceneNotLoaded:
                acess_controller.afficher_panel_WarnSceneNotLoaded(nom_affiche);
                break;
            case Menu_AccessScene_type_AccessScene:
                acess_controller.afficher_panel_access(nom_affiche, nom_scene_UNITY);
                break;
        }

    }

    protected override void init_Menu_AccessScene(string type)
    {
        base.init_Menu_AccessScene(type);

    }

    protected override void init_Centralize_Menu()
    {
        base.init_Centralize_Menu();
    }
    protected override void init_SceneTeleport_Menu()
    {
        base.init_SceneTeleport_Menu();
    }

    /// <summary>
    /// Resolves which list and template belong to type_menu, then rebuilds that menu's container
    /// from scratch. An unknown type falls back to the main menu.
    /// </summary>
    void Display_Menu(int type_menu)
    {
        GameObject Button_Template;
        List_bt_menu t_bt_menu;
        //determiner le bouton template en fonction du type de menu
        switch (type_menu)
        {
            case List_bt_menu.type_Menu_main: //Main_Menu
                t_bt_menu = Menu_main;
                Button_Template = Button_Template_MenuMain;
                break;
            case List_bt_menu.type_Menu_anims: //Menu_anims
                t_bt_menu = Menu_anims;
                Button_Template = Button_Template_MenuAnims;
                break;
            case List_bt_menu.type_Menu_anims_dance: //Menu_anims_dance
                t_bt_menu = Menu_anims_dance;
                Button_Template = Button_Template_MenuAnims;
                break;

            case List_bt_menu.type_Menu_effects: // Effets
                t_bt_menu = Menu_effects;
                Button_Template = Button_Template_MenuEffects;
                // For example, seven effects turn the scrollbar on and six or fewer turn it off.
                if (Menu_effects.Count > 6)
                {
                    Scrollbar_effects.SetActive(true);
                }
                else
                {
                    Scrollbar_effects.SetActive(false);
                }
                break;

            case List_bt_menu.type_Menu_effets_spells: // sous menu des spells dans les effets
                t_bt_menu = Menu_effects_spells;
                Button_Template = Button_Template_MenuEffects;
                if (Menu_effects_spells.Count > 6)
                {
                    Scrollbar_effects.SetActive(true);
                }
                else
                {
                    Scrollbar_effects.SetActive(false);
                }
                break;


            case List_bt_menu.type_Menu_mounts: // Mounts
                t_bt_menu = Menu_mounts;
                Button_Template = Button_Template_MenuMounts;
                if (Menu_mounts.Count > 6)
                {
                    Scrollbar_mounts.SetActive(true);
                }
                else
                {
                    Scrollbar_mounts.SetActive(false);
                }
                break;

            case List_bt_menu.type_Menu_quit_confirm: // Quit
                t_bt_menu = Menu_quit;
                Button_Template = Button_Template_MenuConfirm;
                break;

            case List_bt_menu.type_Menu_init_pos_vessels: // InitPosVessel
                t_bt_menu = Menu_init_pos_vessels;
                Button_Template = Button_Template_MenuInitPosVessel;
                break;

            case List_bt_menu.type_Menu_SceneTeleport: // SceneTeleport
                t_bt_menu = Menu_SceneTeleport;
                Button_Template = Button_Template_MenuSceneTeleport;
                if (Menu_SceneTeleport.Count > 15)
                {
                    Scrollbar_teleport.SetActive(true);
                }
                else
                {
                    Scrollbar_teleport.SetActive(false);
                }
                break;

            case List_bt_menu.type_Menu_SceneTeleport_lofts: // SousMenuLofts
                t_bt_menu = Menu_SceneTeleport_Lofts;
                Button_Template = Button_Template_MenuSceneTeleport;
                if (Menu_SceneTeleport_Lofts.Count > 15)
                {
                    Scrollbar_teleport.SetActive(true);
                }
                else
                {
                    Scrollbar_teleport.SetActive(false);
                }
                break;

            case List_bt_menu.type_Menu_AccessScene: // Acces Scene
                t_bt_menu = Menu_AccessScene;
                Button_Template = Button_Template_AccessScene;
                break;

            // Unrecognised menu types draw the main menu.
            default: //Main_Menu
                t_bt_menu = Menu_main;
                Button_Template = Button_Template_MenuMain;
                break;

        }
        // Removes the previous clones under the template's parent. The template itself is not
        // tagged Bouton_menu, so it survives.
        Clear_Menu(Button_Template.transform.parent.gameObject.transform);
        // The template is kept hidden so that only its clones appear in the list.
        Button_Template.SetActive(false);


        //affichage des bouton du menu
        foreach (Button_menu un_bt_menu in t_bt_menu)
        {
            // Inactive buttons are skipped, so SetActif on an entry takes effect at the next
            // redraw.
            if (un_bt_menu.IsActif())
            {
                Add_button_to_menu(type_menu, Button_Template, un_bt_menu);
            }
        }
    }

    /// <summary>
    /// Flashing runs as a coroutine so the menu keeps responding while the colour changes.
    /// </summary>
    void Clignotter_bouton_menu(GameObject bouton)
    {
        StartCoroutine(Flash(bouton));

    }
    /// <summary>
    /// Two cycles of orange then white, each colour held for 0.2 seconds, take about 0.8 seconds.
    /// The text ends orange, which stays as a pending marker until RAZ_couleur_bouton_menu turns it
    /// white. A button without a Text child is left unchanged.
    /// </summary>
    IEnumerator Flash(GameObject bouton)
    {
        Text bt_text = bouton.GetComponentInChildren<Text>();
        if (bt_text != null)
        {
            for (int i = 0; i < 2; i++)
            {
                bt_text.color = new Color(1, 0.64f, 0);//orange
                yield return new WaitForSeconds(0.2f);
                bt_text.color = Color.white;
                yield return new WaitForSeconds(0.2f);

            }
            bt_text.color = new Color(1, 0.64f, 0);//orange
        }
    }
    void RAZ_couleur_bouton_menu(GameObject bouton)
    {
        Text bt_text = bouton.GetComponentInChildren<Text>();
        if (bt_text != null)
        {
            bt_text.color = Color.white;
        }
    }

    /// <summary>
    /// Each open panel is hidden, and the IsOn state of the main-menu button that opens it is
    /// switched off so the toggle matches. Panel_Confirm and Panel_AccessScene are left as they
    /// are.
    /// </summary>
    public override void fermer_menus()
    {
        if (Panel_MenuOptions.activeSelf)
        {
            Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Options).SetIsOn(false);
            Panel_MenuOptions.SetActive(false);
        }
        // Closing the profile panel also goes through disable_panels_options, which hides the
        // vessel list and resets both option labels.
        if (Panel_profile.activeSelf)
        {
            disable_panels_options();
            Panel_profile.SetActive(false);
        }
        if (Panel_Chat.activeSelf)
        {
            Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Chat).SetIsOn(false);
            Panel_Chat.SetActive(false);
        }
        if (Panel_MenuAnims.activeSelf)
        {
            Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Player_Anims).SetIsOn(false);
            Panel_MenuAnims.SetActive(false);
        }
        if (Panel_MenuEffects.activeSelf)
        {
            Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Effects).SetIsOn(false);
            Panel_MenuEffects.SetActive(false);
        }
        if (Panel_MenuMounts.activeSelf)
        {
            Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Mounts).SetIsOn(false);
            Panel_MenuMounts.SetActive(false);
        }
        if (Panel_MenuVestiaire.activeSelf)
        {
            Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Cloackroom).SetIsOn(false);
            Panel_MenuVestiaire.SetActive(false);
        }
        if (Panel_MenuSceneTeleport.activeSelf)
        {
            Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_SceneTeleport).SetIsOn(false);
            Panel_MenuSceneTeleport.SetActive(false);
        }
        if (Panel_IA.activeSelf)
        {
            Panel_IA.SetActive(false);
        }
        if (Panel_IAMessage.activeSelf)
        {
            Panel_IAMessage.SetActive(false);
        }
        if (Panel_MenuVestiaire.activeSelf)
        {
            Panel_MenuVestiaire.SetActive(false);
        }
        // The Zappette panel is linked to the Cloackroom main button, so that button is the one
        // switched off.
        if (Panel_Zappette.activeSelf)
        {
            Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Cloackroom).SetIsOn(false);
            Panel_Zappette.SetActive(false);
        }
        if (Panel_Dashboard.activeSelf)
        {
            // The dashboard is hidden only when the GlobalSpells button is found in the main menu.
            Button_menu b = Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_GlobalSpells);
            if (b != null)
            {
                b.SetIsOn(false);
                Panel_Dashboard.SetActive(false);
            }

        }
        if (panel_carte.activeSelf)
        {
            panel_carte.SetActive(false);
        }

        // Redraws the main menu so the cleared IsOn states show on its buttons.
        Display_Menu(List_bt_menu.type_Menu_main);
    }

    void Clear_Menu(Transform parent)
    {
        RemoveMenuButtonsInChilds(parent);
    }

    /// <summary>
    /// Walks the hierarchy depth first and destroys every object tagged Bouton_menu. Unity's
    /// Destroy takes effect at the end of the frame, so iterating the transform while marking
    /// children is fine, but the old clones still exist for the rest of the current frame.
    /// </summary>
    void RemoveMenuButtonsInChilds(Transform parent)
    {
        foreach (Transform Un_bt in parent)
        {
            RemoveMenuButtonsInChilds(Un_bt);
            if (Un_bt.gameObject.tag == "Bouton_menu") { 
                Destroy(Un_bt.gameObject);
                }
        }
    }

    void Add_button_to_menu(int type_menu, GameObject Button_Template, Button_menu button)
    {
        // The clone is parented next to the template, in the same container that Clear_Menu
        // empties.
        GameObject new_bt = Object.Instantiate(Button_Template, Button_Template.transform.parent);
        // Naming the clone after the button lets Tools_modele.FindInChildren locate it later by
        // menu name.
        new_bt.name = button.Name;
        new_bt.SetActive(true);
        // The tag is what RemoveMenuButtonsInChilds uses to remove this clone at the next redraw.
        new_bt.tag = "Bouton_menu";

        ButtonMenuController bt_ctrlr = new_bt.GetComponent<ButtonMenuController>();
        bt_ctrlr.SetButtonMenu(button);
        // The menu type stored here is the value that ButtonClicked switches on.
        bt_ctrlr.SetMenuParent(type_menu);
        bt_ctrlr.Update_Button_screen();

        // Only the chat button hands its label to the chat controller.
        if (button.Name.Equals(InterfaceMenuController.Menu_Main_bt_Chat))
        {
            controler_chat_PC.setBTChatText(bt_ctrlr.ButtonText);
        }
    }

    #region button_function

    /// <summary>
    /// Flips the seat toggle itself and then routes through ButtonClicked, so a call from outside
    /// the menu behaves like a click on the main menu.
    /// </summary>
    public override void Clic_bt_seat()
    {
        Button_menu seat_bt = Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Vehicule_seat);
        seat_bt.SetIsOn(!seat_bt.IsOn);
        ButtonClicked(InterfaceMenuController.Menu_Main_bt_Vehicule_seat, new Integer(List_bt_menu.type_Menu_main));
    }
    /// <summary>
    /// Same pattern for an effect button found by name in the effects list.
    /// </summary>
    public override void Clic_bt_effect(string name)
    {
        Button_menu CurrenteffectButton = Menu_effects.get_button(name);
        CurrenteffectButton.SetIsOn(!CurrenteffectButton.IsOn);
        ButtonClicked(name, new Integer(List_bt_menu.type_Menu_effects));
    }


    public override void MAJ_bts_spells(string nom_bt_active)
    {
        base.MAJ_bts_spells(nom_bt_active);
        // While the effects panel is open, its container is switched to the spells submenu, even
        // if it was showing the main effects list.
        if (Panel_MenuEffects.activeSelf)
        {
            Display_Menu(List_bt_menu.type_Menu_effets_spells); // Sous Menu Spells
        }


    }

    /// <summary>
    /// Shows or hides the Mounts entry. If the entry is hidden while its panel is open, the panel
    /// closes and IsOn is flipped, which turns it off because it was on while the panel was open.
    /// Nothing happens when the Mounts button is absent.
    /// </summary>
    public override void activer_menu_Mounts(bool actif)
    {
        Button_menu Mounts_bt = Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Mounts);
        if (Mounts_bt != null)
        {
            Mounts_bt.SetActif(actif);
            if ((!actif) && Panel_MenuMounts.activeSelf)
            {
                Panel_MenuMounts.SetActive(false);
                Mounts_bt.SetIsOn(!Mounts_bt.IsOn);
            }
            Display_Menu(List_bt_menu.type_Menu_main); // Main_Menu
        }


    }

    /// <summary>
    /// Does nothing unless the anims feature is enabled. The title is copied from the main-menu
    /// button, and an open anims panel is closed with its toggle cleared.
    /// </summary>
    public override void MAJ_menu_anims()
    {
        if (Menu_Anims_actif)
        {
            base.MAJ_menu_anims();

            Button_menu mod_button = Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Player_Anims);
            MenuAnims_title.text = mod_button.Text;
            if (Panel_MenuAnims.activeSelf)
            {
                Panel_MenuAnims.SetActive(false);
                Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Player_Anims).SetIsOn(false);
            }
            // Refills the anims container while it is hidden, then redraws the main menu so the
            // cleared toggle shows.
            Display_Menu(List_bt_menu.type_Menu_anims);// Menu_anims
            Display_Menu(List_bt_menu.type_Menu_main);// Main_Menu
        }
    }
    public override void acceder_a_scene(string nom_affiche)
    {
        base.acceder_a_scene(nom_affiche);

        // Password-protected scenes go through the access panel with their Unity scene name. Other
        // scenes are teleported to directly.
        if (is_scene_motdepasse(nom_affiche))
        {
            string nom_scene_UNITY = scene_ctrler.get_nom_scene_UNITY(nom_affiche);
            init_panel_access_scene(InterfaceMenuController.Menu_AccessScene_type_AccessScene, nom_affiche, nom_scene_UNITY);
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

    public override void MAJ_Bt_Mount(string nom, bool on)
    {
        base.MAJ_Bt_Mount(nom, on);
        // Redraws only while the mounts panel is visible. Otherwise the list is rebuilt the next
        // time the panel opens.
        if (Panel_MenuMounts.activeSelf)
        {
            Display_Menu(List_bt_menu.type_Menu_mounts);//Menu mounts
        }
    }

    public override void MAJ_Bt_Effect(string nom, bool on)
    {
        base.MAJ_Bt_Effect(nom, on);
        if (Panel_MenuEffects.activeSelf)
        {
            Display_Menu(List_bt_menu.type_Menu_effects);//Menu Effects
        }

    }



    public void launch_time()
    {
        classe_time.next_time();

    }

    /// <summary>
    /// Toggles the static spell-key flag. The label then offers the opposite action: when keys are
    /// turned off it reads "Spell Keys On" in pale cyan, and when they are turned on it reads
    /// "Spell Keys Off" in orange.
    /// </summary>
    public void activer_spellkeys()
    {
        if (ItemsSpellsController.spells__actifs)
        {
            ItemsSpellsController.spells__actifs = false;
            TXT_Button_s_spellkeys.GetComponent<Text>().text = "Spell Keys On";
            TXT_Button_s_spellkeys.GetComponent<Text>().color = new Color(0.788f, 1f, 1f);

        }
        else
        {
            ItemsSpellsController.spells__actifs = true;

            TXT_Button_s_spellkeys.GetComponent<Text>().text = "Spell Keys Off";
            TXT_Button_s_spellkeys.GetComponent<Text>().color = new Color(1f, 0.64f, 0f);

        }
    }

    /// <summary>
    /// Resets both option sub-panels and their labels to the idle pale cyan, so at most one
    /// sub-panel is open after an opening call.
    /// </summary>
    void disable_panels_options()
    {
        Panel_profile.SetActive(false);
        Panel_List_vessels.SetActive(false);
        TXT_Button_MenuOptions_profile.GetComponent<Text>().color = new Color(0.788f, 1f, 1f);
        TXT_Button_MenuOptions_List_vessels.GetComponent<Text>().color = new Color(0.788f, 1f, 1f);
    }

    /// <summary>
    /// Toggles the profile sub-panel. Opening it closes the vessel list first and colours the label
    /// orange.
    /// </summary>
    public void edit_profile()
    {

        if (Panel_profile.activeSelf)
        {
            Panel_profile.SetActive(false);
            TXT_Button_MenuOptions_profile.GetComponent<Text>().color = new Color(0.788f, 1f, 1f);
        }
        else
        {
            disable_panels_options();

            Panel_profile.SetActive(true);
            TXT_Button_MenuOptions_profile.GetComponent<Text>().color = new Color(1f, 0.64f, 0f);
        }
    }

    /// <summary>
    /// Toggles the vessel list. Opening it clears the list and asks the network controller for
    /// vessels, and the replies arrive through init_and_display_PosVessels_Menu.
    /// </summary>
    public void init_vessels_position()
    {
        if (Panel_List_vessels.activeSelf)
        {
            Panel_List_vessels.SetActive(false);
            TXT_Button_MenuOptions_List_vessels.GetComponent<Text>().color = new Color(0.788f, 1f, 1f);
        }
        else
        {
            disable_panels_options();
            afficher_menu_init_vessels();
            Panel_List_vessels.SetActive(true);
            TXT_Button_MenuOptions_List_vessels.GetComponent<Text>().color = new Color(1f, 0.64f, 0f);
        }
    }

    /// <summary>
    /// Each call appends one vessel and redraws the whole list, so three vessels produce three
    /// redraws of one, two and three buttons.
    /// </summary>
    public void init_and_display_PosVessels_Menu(string nom_vessel)
    {
        Menu_init_pos_vessels.Add_bt_menu(nom_vessel, Button_menu.type_bt_action);
        Display_Menu(List_bt_menu.type_Menu_init_pos_vessels);//Menu init_pos_vessel
    }

    void afficher_menu_init_vessels()
    {
        // The list is cleared before the request goes out, so replies build on an empty list.
        Menu_init_pos_vessels.Clear();
        Button_Template_MenuInitPosVessel.SetActive(false);
        Menu_init_pos_vessels.setTitle("Vessels :");
        Menu_init_pos_vessels.setTypeMenu(List_bt_menu.type_Menu_init_pos_vessels);

        // The network controller is looked up each time on the object tagged ntwkCtrl.
        VesselController ntwk_vsl_ctrlr = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();
        ntwk_vsl_ctrlr.ask_list_vessels_in_zone();
    }

    /// <summary>
    /// Mirrors the option toggle onto the player picture panel.
    /// </summary>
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

    /// <summary>
    /// Activates the free camera when the toggle is on and deactivates it otherwise.
    /// </summary>
    public void detach_camera_on_off()
    {

        if (Panel_MenuOptions_detachCamera_toogle.isOn)
        {
            cameralibre_ctrlr.Activer();

        }
        else
        {
            cameralibre_ctrlr.Desactiver();
        }
    }

    public override GameObject get_panel_player_profile()
    {
        return Panel_photoplayer;
    }

    public override Toggle get_toggle_menu_option_display_picture()
    {
        return Panel_MenuOptions_photoplayer_toogle;
    }

    #region GESTION_DE_LA_LISTE_DES_PROFILES
    /// <summary>
    /// Collects players until the list holds nb_joueurs entries, then sorts by username and pushes
    /// the list to the dashboard. With nb_joueurs = 3, the first two calls only append and the
    /// third sorts and updates. Calls beyond that count do not trigger an update because the test
    /// is equality, and the list is not cleared here.
    /// </summary>
    public void ListProfiles_add_player_to_playerlist(string username, string sfs_id, string room_id, string avtype, string genre, int nb_joueurs)
    {


        playerList.Add(new Player(username, sfs_id, room_id, avtype, genre));
        if (playerList.Count == nb_joueurs)
        {
            playerList = playerList.OrderBy(un_player => un_player.username).ToList();
            MAJ_Panel_players_profile();
        }
    }


    /// <summary>
    /// A name not found in the player list is ignored.
    /// </summary>
    public void centraliser_player(string nom)
    {
        Player player = get_player_in_list(nom);
        if (player != null)
        {
            classe_centralize.PrepareTransfert(player);
        }
    }


    public void demander_centralisation()
    {
        classe_centralize.demander_centralisation();
    }

    /// <summary>
    /// Hands the current player list to the dashboard controller so it can rebuild its profile
    /// entries.
    /// </summary>
    void MAJ_Panel_players_profile()
    {
        DashboardController dash_ctrl = Panel_Dashboard.GetComponent<DashboardController>();
        dash_ctrl.init_liste_players_profile(playerList);
    }
    #endregion

    /// <summary>
    /// Acts only for players who have centralisation rights. The request is stored in the static
    /// dashboard state, and the GlobalSpells button flashes for a new request.
    /// </summary>
    public override void recevoir_demande_centralisation(string player_name, bool demande_centralisation)
    {


        if (check_player_rights(InterfaceMenuController.Menu_GlobalSpells_centralize))
        {
            DashboardController.recevoir_demande_centralisation(player_name, demande_centralisation);
            if (demande_centralisation)
            {
                GameObject bouton_dashboard = Tools_modele.FindInChildren(Button_Template_MenuMain.transform.parent.gameObject, Menu_Main_bt_GlobalSpells);
                if (bouton_dashboard != null)
                {
                    Clignotter_bouton_menu(bouton_dashboard);
                }
            }
            else
            {
                // The button goes back to white only once no request is pending. For example, with
                // two requests pending and one withdrawn, the count is 1 and the button stays
                // orange.
                if (DashboardController.list_demandes_centralisations.Count==0) { 
                    GameObject bouton_dashboard = Tools_modele.FindInChildren(Button_Template_MenuMain.transform.parent.gameObject, Menu_Main_bt_GlobalSpells);
                    if (bouton_dashboard != null)
                    {
                        RAZ_couleur_bouton_menu(bouton_dashboard);
                    }
                }
            }

            // An open dashboard also updates that player's entry immediately.
            if (Panel_Dashboard.activeSelf)
            {
                DashboardController dash_ctrl = Panel_Dashboard.GetComponent<DashboardController>();
                dash_ctrl.MAJ_bouton_player_demandecentralisation(player_name, demande_centralisation);
                
            }
        }
    }

    /// <summary>
    /// Clears the static request flag. If the dashboard is open, its request button is reset and
    /// all menus close.
    /// </summary>
    public override void valider_centralisation()
    {
        DashboardController.centralization_demandee = false;
        if (Panel_Dashboard.activeSelf)
        {
            DashboardController dash_ctrl = Panel_Dashboard.GetComponent<DashboardController>();
            dash_ctrl.RAZ_bouton_demandecentralisation();
            fermer_menus();
        }

    }

    /// <summary>
    /// Other menus close before the AI panel is initialised and shown.
    /// </summary>
    public void ouvrir_pannel_IA()
    {
        fermer_menus();
        Panel_IA.GetComponent<IAController>().init();
        Panel_IA.SetActive(true);
    }

    public void fermer_panel_IA()
    {
        Panel_IA.SetActive(false);
    }

    /// <summary>
    /// Other menus are closed only when the message panel is hidden. If it is open, fermer_menus
    /// would hide it before the controller could toggle it. The toggling itself is done by the
    /// IAMessageController on the panel's parent.
    /// </summary>
    public void panel_IAMessage_OnOff()
    {
        if (!Panel_IAMessage.activeSelf)
        {
            fermer_menus();
        }
        Panel_IAMessage.transform.parent.gameObject.GetComponent<IAMessageController>().OnIAMessageClick();
    }


    /// <summary>
    /// Forwards the map title, texture and type to the CartePlayerController on the map panel or
    /// one of its parents.
    /// </summary>
    public override void afficher_carte(string titre_carte, Texture2D texture_carte, int type_carte)
    {
        CartePlayerController carte_ctrl = panel_carte.GetComponentInParent<CartePlayerController>();
        carte_ctrl.afficher_carte(titre_carte, texture_carte, type_carte);



    }


    /// <summary>
    /// Opens the cloakroom panel without switching the Cloackroom main button on.
    /// </summary>
    public override void ouvrir_vestiaire()
    {
        fermer_menus();
        Panel_MenuVestiaire.SetActive(true);
    }

    public override void fermer_vestiaire()
    {
        if (Panel_MenuVestiaire.activeSelf)
        {
            Panel_MenuVestiaire.SetActive(false);
        }
    }
    #endregion

    #region ACCESSEURS

    public override Text get_txt_type_vestiaire()
    {
        return txt_type_vestiaire;
    }
    public override GameObject get_Panel_Zappette()
    {
        return Panel_Zappette;
    }

    /// <summary>
    /// Reads the voice chat object from the ChatController on this GameObject, not from
    /// controler_chat_PC.
    /// </summary>
    public override GameObject get_mumble_object()
    {
        return GetComponent<ChatController>().Mumble_component;
    }

    /// <summary>
    /// Reuses the access panel in warning mode, with no Unity scene name.
    /// </summary>
    public override void warn_scene_not_loaded(string nom_scene)
    {
        init_panel_access_scene(InterfaceMenuController.Menu_AccessScene_type_WarnSceneNotLoaded, nom_scene, null);

    }
    #endregion
    /// <summary>
    /// Dispatches on the parent menu type, then on the button name. Toggle cases read the button's
    /// current IsOn, so that state must already be updated when this runs, as it is in Clic_bt_seat
    /// and Clic_bt_effect.
    /// </summary>
    public override void ButtonClicked(string nom, Integer menu_parent_int=null)
    {
        
        Debug.Log(nom + " button clicked.");
        switch (menu_parent_int.nb)
        {
            case List_bt_menu.type_Menu_main: //Menu main
                switch (nom)
                {
                    case Menu_Main_bt_Chat:
                        if (Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Chat).IsOn)
                        {
                            //fermer menu options
                            if (Panel_MenuOptions.activeSelf)
                            {
                                fermer_menus();
                                Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Options).SetIsOn(false);
                                Display_Menu(List_bt_menu.type_Menu_main);//Main_Menu
                            }

                            Panel_Chat.SetActive(true);
                            controler_chat_PC.initButtonChatColor();
                        }
                        else
                        {
                            Panel_Chat.SetActive(false);
                            controler_chat_PC.initButtonChatColor();
                            // Closing chat also deactivates chat messages.
                            controler_chat_PC.desactiver_msg_chat();

                        }

                        break;

                    case Menu_Main_bt_SceneTeleport:
                        if (Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_SceneTeleport).IsOn)
                        {
                            // The teleport list is rebuilt and drawn, then fermer_menus runs
                            // before the panel is shown. If the order were reversed, fermer_menus
                            // would close the panel just opened and switch its button off.
                            init_SceneTeleport_Menu();
                            Display_Menu(List_bt_menu.type_Menu_SceneTeleport);//Menu Scene Teleport
                            fermer_menus();
                            Panel_MenuSceneTeleport.SetActive(true);
                        }
                        else
                        {
                            Panel_MenuSceneTeleport.SetActive(false);
                        }
                        break;

                    case Menu_Main_bt_Options:
                        if (Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Options).IsOn)
                        {
                            fermer_menus();
                            Panel_MenuOptions.SetActive(true);

                        }
                        else
                        {
                            // Closing options also closes and resets its sub-panels.
                            disable_panels_options();
                            Panel_MenuOptions.SetActive(false);
                        }
                        break;

                    case Menu_Main_bt_Player_Anims:
                        if (Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Player_Anims).IsOn)
                        {

                            // Refreshes the anims list and title before the panel opens.
                            MAJ_menu_anims();
                            fermer_menus();
                            Display_Menu(List_bt_menu.type_Menu_anims);//Menu_anims
                            Panel_MenuAnims.SetActive(true);
                        }
                        else
                        {
                            Panel_MenuAnims.SetActive(false);
                        }

                        break;

                    case Menu_Main_bt_Effects:
                        if (Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Effects).IsOn)
                        {
                            fermer_menus();
                            Display_Menu(List_bt_menu.type_Menu_effects);//Menu Effects
                            Panel_MenuEffects.SetActive(true);

                        }
                        else
                        {
                            Panel_MenuEffects.SetActive(false);
                        }
                        break;

                    case Menu_Main_bt_Mounts:
                        if (Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Mounts).IsOn)
                        {
                            fermer_menus();
                            Display_Menu(List_bt_menu.type_Menu_mounts);//Menu Mounts
                            Panel_MenuMounts.SetActive(true);

                        }
                        else
                        {
                            Panel_MenuMounts.SetActive(false);
                        }
                        break;

                    case Menu_Main_bt_Cloackroom:
                        if (Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Cloackroom).IsOn)
                        {
                            fermer_menus();
                            Panel_MenuVestiaire.SetActive(true);

                        }
                        else
                        {
                            Panel_MenuVestiaire.SetActive(false);
                        }
                        break;

                    case Menu_Main_bt_GlobalSpells:
                        if (Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_GlobalSpells).IsOn)
                        {
                            fermer_menus();
                            Panel_Dashboard.GetComponent<DashboardController>().init_listes_spells_scene();
                            Panel_Dashboard.SetActive(true);

                        }
                        else
                        {
                            Panel_Dashboard.SetActive(false);
                        }
                        break;

                    case Menu_Main_bt_Vehicule_seat:
                        GameObject player_vehicule = VehiculeSeatController.vehicule_linked_to_player;
                        // Leaves the seat only when a vehicle is linked and a seat script is set.
                        // The anims list, the seat button and the Mounts entry are then restored
                        // for on-foot use.
                        if ((player_vehicule != null) && (vehicule_seat_script != null))
                        {
                            vehicule_seat_script.OffSeat();
                            vehicule_seat_script = null;
                            MAJ_menu_anims();
                            MAJ_bt_seatOff(true);
                            activer_menu_Mounts(true);
                        }
                        break;

                    case Menu_Main_bt_Home:
                        classe_home.launch_home();
                        break;

                    case Menu_Main_bt_Quit:
                        // A second Quit click while the confirmation is showing does nothing.
                        if (!Panel_Confirm.activeSelf)
                        {
                            fermer_menus();
                            init_Menu_Quit();
                            Display_Menu(List_bt_menu.type_Menu_quit_confirm);//Menu_quit
                            Panel_Confirm.SetActive(true);
                        }
                        break;
                }
                break;
            case List_bt_menu.type_Menu_anims: //Anims
                switch (nom)
                {
                    // The first anims button opens the dance submenu in the same container.
                    case Menu_Anims_AV_bt_Anim1://bouton sous menu danse
                        Display_Menu(List_bt_menu.type_Menu_anims_dance); // Sous Menu Anims Dance
                        break;
                    default:
                        //find the name of animation assiged to the button
                        int num_anim = Menu_anims.get_no_button(nom);
                        if (VehiculeSeatController.vehicule_linked_to_player != null)
                        {
                            Button_menu boutton = Menu_anims.get_button(nom);
                            switch (boutton.Type)
                            {
                                // An action button plays the vehicle animation once. A toggle
                                // button starts the transition animation when IsOn is true and
                                // stops it otherwise.
                                case Button_menu.type_bt_action: //single anim
                                    VehiculeAnimController vehicule_avatar_anim_ctrl = VehiculeSeatController.vehicule_linked_to_player.GetComponent<VehiculeAnimController>();
                                    vehicule_avatar_anim_ctrl.Jouer_Animation("Anim", num_anim, false, string.Empty);
                                    break;
                                case Button_menu.type_bt_toggle: //transit anim
                                        //n'envoyer un évènement que si l'état du bouton est == Ison

                                    VehiculeAnimController vehicule_avatar_anim_ctrl_ = VehiculeSeatController.vehicule_linked_to_player.GetComponent<VehiculeAnimController>();
                                    if (boutton.IsOn)
                                    {
                                        vehicule_avatar_anim_ctrl_.Lancer_Animation(true, "Anim", num_anim, true, nom);
                                    }
                                    else
                                    {
                                        vehicule_avatar_anim_ctrl_.Lancer_Animation(false, "Anim", num_anim, true, nom);
                                    }
                                    break;
                            }
                        }
                        //Trigger Anim on Animator of Player Avatar
                        else
                        {
                            // On foot, the animation plays on the AvatarAnimController under the
                            // LocalPlayer object. Unity's bool conversion skips the call when no
                            // controller is found.
                            AvatarAnimController ctrl_avatar_anims_PC = GameObject.Find("LocalPlayer").GetComponentInChildren<AvatarAnimController>();
                            if (ctrl_avatar_anims_PC)
                            {
                                ctrl_avatar_anims_PC.Jouer_Animation("PAnim", num_anim);
                            }
                        }
                        break;
                }

                break;

            case List_bt_menu.type_Menu_anims_dance: //Anims Dance
                // Dance buttons use their list position as the animation number, under the Danse
                // prefix.
                int num_anim_dance = Menu_anims_dance.get_no_button(nom);
                AvatarAnimController ctrl_avatar_anims_dance_PC = GameObject.Find("LocalPlayer").GetComponentInChildren<AvatarAnimController>();
                if (ctrl_avatar_anims_dance_PC)
                {
                    ctrl_avatar_anims_dance_PC.Jouer_Animation("Danse",
                                                               num_anim_dance);
                }

                break;

            case List_bt_menu.type_Menu_SceneTeleport: //Scene Teleport
                switch (nom)
                {
                    // The lofts entry opens its submenu. Every other name is treated as a scene to
                    // access.
                    case Menu_Scenes_bt_SceneTeleport_Lofts:
                        Display_Menu(List_bt_menu.type_Menu_SceneTeleport_lofts); // Scene Teleport Lofts
                        break;
                    default:
                        acceder_a_scene(nom);
                        break;
                }
                break;

            case List_bt_menu.type_Menu_SceneTeleport_lofts: //Scene SousMenu Lofts
                acceder_a_scene(nom);

                break;

            case List_bt_menu.type_Menu_AccessScene: //Menu Acces Scene
                AccessSceneController acce_ctlr = Panel_AccessScene.GetComponent<AccessSceneController>();
                switch (nom)
                {
                    case InterfaceMenuController.Menu_AccessScene_bt_Confirm:
                        acce_ctlr.confirm();
                        break;
                    case InterfaceMenuController.Menu_AccessScene_bt_Cancel:
                        acce_ctlr.cancel();
                        break;
                    // Exit behaves the same as Cancel.
                    case InterfaceMenuController.Menu_AccessScene_bt_Exit:
                        acce_ctlr.cancel();
                        break;

                }
                break;

            case List_bt_menu.type_Menu_init_pos_vessels: //Menu init pos vessels
                VesselController ntwk_vsl_ctrlr = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();
                // The clicked button's name is the vessel to reset.
                ntwk_vsl_ctrlr.initialiserPositionVessel(nom);

                break;

            case List_bt_menu.type_Menu_effects: //Menu effects
                //bt OBE
                switch (nom)
                {
                    case InterfaceMenuController.Menu_Effects_bt_OBE:
                        // The OBE toggle switches the ether effect on or off according to the
                        // button's IsOn state.
                        if (Menu_effects.Button_IsOn(InterfaceMenuController.Menu_Effects_bt_OBE))
                        {
                            classe_obe.EtherOn();
                        }
                        else
                        {
                            classe_obe.EtherOff();
                        }
                        break;
                    //Spells
                    case InterfaceMenuController.Menu_Effects_bt_Spells:
                        Display_Menu(List_bt_menu.type_Menu_effets_spells);//Menu_effets_spells
                        break;
                    default:
                        // Any other effects button launches the spell of that name.
                        classe_spells.lancer_spell(nom);
                        break;
                }
                break;

            case List_bt_menu.type_Menu_effets_spells: //Menu effects_spells
                // MAJ_bts_spells receives the clicked name, and the submenu is redrawn while the
                // effects panel is open. The position is shifted down by one before the call, so
                // button number 3 launches personal spell 2.
                int num_spell = Menu_effects_spells.get_no_button(nom);
                MAJ_bts_spells(nom);

                classe_spells.lancer_spell_perso(num_spell - 1);

                break;


            case List_bt_menu.type_Menu_mounts: //Menu mounts
                // Launching a mount hides the seat entry when it is shown, then refreshes the
                // anims list and the main menu.
                classe_spells.lancer_spell(nom);
                if (Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Vehicule_seat).IsActif())
                {
                    Menu_main.get_button(InterfaceMenuController.Menu_Main_bt_Vehicule_seat).SetActif(false);
                    MAJ_menu_anims();
                    Display_Menu(List_bt_menu.type_Menu_main); //Menu main
                }

                break;
            case List_bt_menu.type_Menu_quit_confirm: //Menu Quit
                switch (nom)
                {
                    case InterfaceMenuController.Menu_Confirm_Quit_bt_Cancel:
                        Panel_Confirm.SetActive(false);
                        break;
                    case InterfaceMenuController.Menu_Confirm_Quit_bt_Confirm:
                        // Application.Quit ends the built player. It has no effect inside the
                        // editor.
                        Application.Quit();
                        break;
                }
                break;
        }
    }
    #endregion
}
