//---------------------------------------------------------------------
/* Script gestion du dashboard general de la scene avec gestion des : 
 * - GlobalSpells
 * - Removables
 * - Actions speciales
 * - Centralize Joueurs
 * - Destroy Vehicules Joueurs
 * - Dashboard vehicule (rayon tracteur, visites guidees)
 */
//---------------------------------------------------------------------

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of a dashboard list. Which fields matter depends on the constructor that built it.
/// </summary>
public class Dashboard_element
{
    //donnees generales
    public string nom;
    public bool est_fugace;
    public bool is_actif;
    /// <summary>
    /// Destroy-vehicle entries carry the vehicle object here and the owner code in param_1_int.
    /// </summary>
    public GameObject GO;
    public int param_1_int;
    /// <summary>
    /// Player entries carry the player's type here and the genre in param_2_str. These are passed
    /// on to the photo download.
    /// </summary>
    public string param_1_str;
    public string param_2_str;

    //constructeur de base
    public Dashboard_element(string nm, bool fg)
    {
        nom = nm;
        est_fugace = fg;
    }
    //constructeur pour GlobalSpells et Removables
    public Dashboard_element(string nm, bool fg, bool is_actif)
    {
        nom = nm;
        est_fugace = fg;
        this.is_actif = is_actif;
    }
    //constructeur pour Destroy Ship 
    public Dashboard_element(string nm, bool fg, GameObject GO, int param_1)
    {
        nom = nm;
        est_fugace = fg;
        this.GO = GO;
        this.param_1_int = param_1;
    }
    //constructeur pour les photos des joeurs
    public Dashboard_element(string nm, string param_1_str, string param_2_str)
    {
        // Player entries are always fugace.
        nom = nm;
        est_fugace = true;
        this.param_1_str = param_1_str;
        this.param_2_str = param_2_str;
    }
}

//je fais une classe publique avec game object et une phrase qui decrire type et nom
public class Vehicule_GO
{
    public GameObject vehicule;
    public string type_vehicule;
    public string owner_name;
    public int id_owner;
    public Vehicule_GO(string type_vehicule, GameObject vehicule, string owner_name, int id_owner)
    {
        this.type_vehicule = type_vehicule;
        this.vehicule = vehicule;
        this.owner_name = owner_name;
        this.id_owner = id_owner;
    }
    /// <summary>
    /// This is a culture-sensitive comparison on owner_name. A null owner_name on x throws.
    /// </summary>
    public static int CompareVehicule_GO(Vehicule_GO x, Vehicule_GO y)
    {
        return x.owner_name.CompareTo(y.owner_name);
    }
}

/// <summary>
/// A named panel and its list. The list is stored by reference, not copied.
/// </summary>
public class PanneauDeBord
{
    public string nom;
    /// <summary>
    /// For the Centralize and Destroy Vehicules panels this stored list is ignored, because
    /// init_panneau builds a fresh list for them every time.
    /// </summary>
    public List<Dashboard_element> liste_panneau;
    public PanneauDeBord(string nom, List<Dashboard_element> liste_panneau)
    {
        this.nom = nom;
        this.liste_panneau = liste_panneau;
    }

}
/// <summary>
/// Holds the cycle of dashboard panels (spells, removables, actions, players, vehicles, vessel).
/// Each button click is routed by the name of the panel currently shown.
/// </summary>
public class DashboardController : MonoBehaviour
{
    //PANNEAU GLOBAL
    [Header("Panneau global :")]
    //titre de la liste 
    public Text title_list;
    //scrollbar lorsque beaucoup de spells
    public GameObject scrollbar;
    //boutons
    public GameObject bouton_template;
    public GridLayoutGroup content_grid_layout;

    //panel global
    public GameObject panel_dashboard_global;

    //PANNEAU VESSEL
    [Header("Panneau dashboard vessel :")]
    //panel vessel
    public GameObject panel_dashboard_vessel;

    //PANNEAUX CENTRALISATIONS
    [Header("Panneau centralise :")]
    public GameObject Panel_profile_player_Template;
    public GameObject pannel_choix_mode_players_profile;
    public Toggle toggle_choix_mode_players_profile_modegame;
    public Sprite image_demande_centralisation;

    //PANNEAU DESTROY VEHICULES
    [Header("Panneau destroy vehicules :")]
    public GameObject pannel_choix_type_vehicule;
    public Toggle toggle_choix_vehicule_shuttle;

    [Header("Panneaux spells & removables :")]
    public GameObject panel_bt_spellkeys;

    //variables panneaux
    List<PanneauDeBord> liste_panneaux;
    /// <summary>
    /// Index into liste_panneaux. It always wraps, and it is reset to 0 by
    /// init_listes_spells_scene.
    /// </summary>
    int index_panneau = 0;

    //variables Dashboard Vessel
    const string nom_panneau_dashboard_vessel = "Dashboard Vehicule";

    //variables global spells
    List<Dashboard_element> liste_noms_global_spells;
    const string nom_liste_noms_global_spells = "Global Spells";

    //variables removables
    List<Dashboard_element> liste_noms_removables_scene;
    const string nom_liste_noms_removables_scene = "Removables";

    //variables actions speciales
    List<Dashboard_element> liste_noms_actionsspeciales_scene;
    const string nom_liste_noms_actionsspeciales_scene = "Special Actions";
    const string actionsspeciale_allOBE = "Global OBE";
    /// <summary>
    /// Remembers the last Global OBE value sent, so the rebuilt Special Actions list shows it.
    /// </summary>
    bool is_actionsspeciale_allOBE_on;
    
    //variables joueurs centralises
    //liste des boutons joueurs
    List<GameObject> liste_bts = new List<GameObject>();
    //liste des noms des joueurs 
    const string nom_liste_players = "Centralize";
    const string nom_liste_players_askcentralization = "Ask Centralization";
    List<Dashboard_element> liste_noms_players;

    //variables joueurs vehicule (bouton destroy)
    List<Dashboard_element> liste_noms_vehicules;
    const string nom_liste_vehicules = "Destroy Vehicules";
    const string choix_type_vehicule_shuttle = "Shuttle";
    const string choix_type_vehicule_unicorn = "Unicorn";
    //bouton speciale destroy all
    const string liste_noms_vehicules_destroyall = "Destroy All ";

    //liste courante
    List<Dashboard_element> liste_noms_courante;
    /// <summary>
    /// Every click handler dispatches on this name, so it must match one of the panel constants.
    /// </summary>
    string nom_liste_courante;

    //controleurs
    GameObject ntwkctrlr;
    RemovablesController removables_ctrlr;
    InterfaceMenuController_PC contr_PC;
    ItemsSpellsController global_spells_ctrlr;

    //_________________________________________________________
    // INIT et FIN GENERALES DES PANNEAUX            
    //_________________________________________________________

    //toujours appeler en premier les controleurs qui peuvent renvoyer vers des scripts
    void Awake()
    {
        //RAS
    }

    /// <summary>
    /// Also re-run from init_listes_spells_scene, so these lookups must stay repeatable.
    /// </summary>
    private void Start()
    {
        //findobject tap lent qui doit etre appellé le moins possible
        contr_PC = GameObject.FindWithTag("GlobalInterfaceController").GetComponent<GlobalInterfaceController>().contr_PC;
        // ntwkctrlr must carry ItemsSpellsController, SpellController and obe. All three are read
        // from it.
        ntwkctrlr = GameObject.FindGameObjectWithTag("ntwkCtrl");
        global_spells_ctrlr = ntwkctrlr.GetComponent<ItemsSpellsController>();
    }

    //fonction appellé pour init les inits de listes de spell (global et removables)
    public void init_listes_spells_scene()
    {
        //on retrouve tout pour eviter les erreurs lors des instances multiples de unity (bug unity grave) 
        Start();
        //listes des noms des panneaux de bord
        liste_panneaux = new List<PanneauDeBord>();
        //on rajoute global spells si le joueur a les droits
        if (InterfaceMenuController.check_player_rights("GlobalSpells_spells"))
        {
            // Panel order follows these calls: Global Spells, Removables, Special Actions,
            // Centralize, Destroy Vehicules, then Dashboard Vehicule. Index 0 is the first one the
            // player has rights to.
            init_global_spells();
        }
        //on rajoute removables si le joueur a les droits
        if (InterfaceMenuController.check_player_rights("GlobalSpells_removables"))
        {
            init_removables();
        }
        //on rajoute actions speciales si le joueur a les droits
        if (InterfaceMenuController.check_player_rights("GlobalSpells_actions"))
        {
            init_actions_speciales();
        }

        //on rajoute les joueurs connectes (sera etoffe avec le type / genre / photo profil ...)
        liste_panneaux.Add(new PanneauDeBord(nom_liste_players, liste_noms_players));

        //on rajoute  detruire vehicules si le joueur a les droits
        if (InterfaceMenuController.check_player_rights("GlobalSpells_destroyvehicules"))
        {
            // liste_noms_vehicules may still be null or stale here. That is harmless, because
            // init_panneau rebuilds it when this panel is shown.
            liste_panneaux.Add(new PanneauDeBord(nom_liste_vehicules, liste_noms_vehicules));
        }

        //on rajoute le dashboard du vaisseau si le joueur est a bord d'un vaisseau qui en a un
        if (VehiculeSeatController.vehicule_linked_to_player != null && VehiculeSeatController.vehicule_linked_to_player.GetComponent<VesselDashboardController>() != null)
        {
            // The vessel panel needs no list entries because it shows its own sub-panel.
            liste_panneaux.Add(new PanneauDeBord(nom_panneau_dashboard_vessel, new List<Dashboard_element>()));
        }


        //init au panneau global spells
        index_panneau = 0;
        // This renders whichever panel ended up first, not necessarily Global Spells.
        init_panneau();
    }

    void init_global_spells()
    {
        //on init la liste
        liste_noms_global_spells = new List<Dashboard_element>();
        int nb_globalspells = 0;
        ListeGlobalSpells liste_global = global_spells_ctrlr.liste_groupspells_items;
        foreach (GlobalSpellGroup glob_group in liste_global.liste_groupspells)
        {
            //on verifie si le joueur a les droits sur le group
            if (glob_group.CheckRights())
            {
                liste_noms_global_spells.Add(new Dashboard_element(glob_group.nom, glob_group.est_fugace, glob_group.is_spell_actif()));
                nb_globalspells++;
            }
        }
        
        //on ajoute la liste dans la liste des panneaux
        if (nb_globalspells > 0) { liste_panneaux.Add(new PanneauDeBord(nom_liste_noms_global_spells, liste_noms_global_spells)); };

        

    }

    void init_removables()
    {
        //on init la liste
        liste_noms_removables_scene = new List<Dashboard_element>();
        int nb_removables = 0;

        //on recupere la liste des noms de removables
        GameObject removbls_ctrlr_goj = GameObject.FindGameObjectWithTag("Removables_ctrlr");
        // removables_ctrlr is only set when the tagged object and component exist. The panel is
        // only added when at least one group was read, so activer_spell never reaches the
        // Removables case with a null controller.
        if (removbls_ctrlr_goj != null)
        {
            removables_ctrlr = removbls_ctrlr_goj.GetComponent<RemovablesController>();
            if (removables_ctrlr != null)
            {
                foreach (RemovableGroup removble_group in removables_ctrlr.removable_groups)
                {
                    //on verifie si le joueur a les droits sur le group
                    if (removble_group.CheckRights())
                    {
                        liste_noms_removables_scene.Add(new Dashboard_element(removble_group.nom, removble_group.est_fugace, removble_group.isactive()));
                        nb_removables++;
                    }
                }
            }
        }
            

        //on ajoute la liste dans la liste des panneaux
        if(nb_removables > 0) { liste_panneaux.Add(new PanneauDeBord(nom_liste_noms_removables_scene, liste_noms_removables_scene)); };

    }
    void init_actions_speciales()
    {
        //on init la liste
        liste_noms_actionsspeciales_scene = new List<Dashboard_element>();
        //on rajoute l action OBE globale
        liste_noms_actionsspeciales_scene.Add(new Dashboard_element(actionsspeciale_allOBE, false, is_actionsspeciale_allOBE_on));

        //on ajoute la liste dans la liste des panneaux
        liste_panneaux.Add(new PanneauDeBord(nom_liste_noms_actionsspeciales_scene, liste_noms_actionsspeciales_scene));

    }

    //________________________________________________________________________________________________________________________________________
    //PANNEAU ACTIONS SPECIALES                                                                                                          
    //________________________________________________________________________________________________________________________________________

    void activer_action_speciale(string nom)
    {
        //sera utilise par le dashboard
        if (!StaticSwitches.mode_monoplayer)
        {
            // In monoplayer mode special actions do nothing.
            switch (nom)
            {
                case actionsspeciale_allOBE:
                    obe obe_ntwkctrlr = ntwkctrlr.GetComponent<obe>();
                    //l'etat du bouton est deja mis a jour (on gere l'objet envoye pour reagir comme on le souhaite)
                    GameObject bt_OBE = get_button_in_list(nom);
                    // The button's is_on decides which value is broadcast to all. The same value
                    // is stored so later rebuilds display it.
                    if (bt_OBE.GetComponent<ButtonDashboardController>().is_on)
                    {
                        is_actionsspeciale_allOBE_on = false;
                        obe_ntwkctrlr.SendOBEforall(false);
                    }
                    else
                    {
                        is_actionsspeciale_allOBE_on = true;
                        obe_ntwkctrlr.SendOBEforall(true);
                    }
                    break;
            }
        }
    
    }

    //________________________________________________________________________________________________________________________________________
    //PANNEAU DESTROY VEHICULES                                                                                                      
    //________________________________________________________________________________________________________________________________________
    void init_liste_vehicules()
    {
        //on retrouve le choix joueur
        string choix_type_vehicule_courant = string.Empty;
        // The toggle picks the type: on means shuttles, off means unicorns.
        if (toggle_choix_vehicule_shuttle.isOn)
        {
            choix_type_vehicule_courant = choix_type_vehicule_shuttle;
        }
        else
        {
            choix_type_vehicule_courant = choix_type_vehicule_unicorn;
        }


        //on commence par setter la liste avec l objet detruire tout
        liste_noms_vehicules = new List<Dashboard_element>();
        // The first entry is always the destroy-all button, e.g. "Destroy All Shuttle".
        // detruire_vaisseau_perso recovers the type by stripping the prefix.
        liste_noms_vehicules.Add(new Dashboard_element(liste_noms_vehicules_destroyall + choix_type_vehicule_courant, true));

        //on recupere tous les vehicules de la scene
        GameObject[] vehicules = GameObject.FindGameObjectsWithTag("myVehicule");
        //on stocke les correspondance de nom de vehicules en fonction du type de vehicule voulu
        List<Vehicule_GO> temp_liste_vehicules = new List<Vehicule_GO>();
        foreach (GameObject vehicule in vehicules)
        {
            switch (choix_type_vehicule_courant)
            {
                //on recupere les shuttles
                case choix_type_vehicule_shuttle:
                    // Vehicles are recognised by GameObject name. Shuttles are "151" or "151_1",
                    // and unicorns are "153" or "154".
                    if (vehicule.name.Equals("151") || vehicule.name.Equals("151_1"))
                    {
                        MA_SpellOwner ownerScript = vehicule.GetComponent<MA_SpellOwner>();
                        if (ownerScript != null)
                        {
                            //on ne rajoute pas les vaisseaux sans joureurs aux commandes
                            if(ownerScript.ownerCode != 0)
                                temp_liste_vehicules.Add(new Vehicule_GO(choix_type_vehicule_courant, vehicule, ownerScript.ownerName, ownerScript.ownerCode));
                        }
                    }
                    break;
                //on recupere les unicorns
                case choix_type_vehicule_unicorn:
                    if (vehicule.name.Equals("153") || vehicule.name.Equals("154"))
                    {
                        MA_SpellOwner ownerScript = vehicule.GetComponent<MA_SpellOwner>();
                        if (ownerScript != null)
                        {
                            //on ne rajoute pas les vaisseaux sans joureurs aux commandes
                            if (ownerScript.ownerCode != 0)
                                temp_liste_vehicules.Add(new Vehicule_GO(choix_type_vehicule_courant, vehicule, ownerScript.ownerName, ownerScript.ownerCode));
                        }
                    }
                    break;
            }
        }

        //on trie la liste par ordre alphabetique
        temp_liste_vehicules.Sort(Vehicule_GO.CompareVehicule_GO);
        //on transfer la liste des noms
        foreach (Vehicule_GO item_vehicule in temp_liste_vehicules)
        {
            // Labels are owner name, then "´", then type. Two vehicles of the same type with the
            // same owner name get identical labels, and a click acts on the first.
            liste_noms_vehicules.Add(new Dashboard_element(item_vehicule.owner_name + "´" + choix_type_vehicule_courant, true, item_vehicule.vehicule, item_vehicule.id_owner));
        }

        //on set la liste courante par defaut a la premier
        liste_noms_courante = liste_noms_vehicules;

    }
    void detruire_vaisseau_perso(string nom)
    {
        //on recupere le network controller
        SpellController spell_ntwt_ctrlr = ntwkctrlr.GetComponent<SpellController>();

        //on verifie si c est un destroy round up
        if (nom.Contains(liste_noms_vehicules_destroyall))
        {
            // Any label containing "Destroy All " takes this branch. What remains after the prefix
            // is removed must equal a type constant, otherwise nothing is sent.
            string choix_type_vehicule_courant = nom.Replace(liste_noms_vehicules_destroyall, string.Empty);
            switch (choix_type_vehicule_courant)
            {
                //on recupere les shuttles
                case choix_type_vehicule_shuttle:
                    //on appelle la fonction du network controller detruisant le vehicule avec le tag en arg
                    spell_ntwt_ctrlr.SendDestroyForceSpellPerso(0, "151", true);
                    //on relance doublon pour le shuttle 151_1
                    spell_ntwt_ctrlr.SendDestroyForceSpellPerso(0, "151_1", true);
                    break;
                //on recupere les unicorns
                case choix_type_vehicule_unicorn:
                    //on appelle la fonction du network controller detruisant le vehicule avec le tag en arg
                    spell_ntwt_ctrlr.SendDestroyForceSpellPerso(0, "153", true);
                    //on relance doublon pour l unicorn 154
                    spell_ntwt_ctrlr.SendDestroyForceSpellPerso(0, "154", true);
                    break;
            }
        }
        else
        {
            //on parcourt la liste pour recuperer les info du vaisseau detruire (ce lent faudra trouver autre chose)
            foreach (Dashboard_element element in liste_noms_vehicules)
            {
                if (element.nom.Equals(nom))
                {
                    // The owner code and vehicle name come from the entry built in
                    // init_liste_vehicules.
                    spell_ntwt_ctrlr.SendDestroyForceSpellPerso(element.param_1_int, element.GO.name, false);
                    break;
                }
            }
        }

        //on relance un init apres 3s
        StartCoroutine(reinit_panel_vaisseaux());
    }
    IEnumerator reinit_panel_vaisseaux()
    {
        // After 3 seconds, init_panneau re-renders whatever panel is current then, even if the
        // user has moved away from Destroy Vehicules.
        yield return new WaitForSeconds(3);
        init_liste_vehicules();
        liste_noms_courante = liste_noms_vehicules;
        // init_panneau overwrites liste_noms_courante from liste_panneaux and, on the vehicles
        // panel, rebuilds the list again.
        init_panneau();
    }

    //________________________________________________________________________________________________________________________________________
    //PANNEAU CENTRALISATION JOUEURS                                                                                                            
    //________________________________________________________________________________________________________________________________________
    //centraliser un joueur ou accepter la demande d un joueur
    public static bool centralization_demandee = false;
    /// <summary>
    /// This is static and shared by every instance. Names are added once per active request and
    /// removed one occurrence at a time. Two "on" events followed by one "off" leave the name
    /// listed.
    /// </summary>
    public static List<string> list_demandes_centralisations = new List<string>();
    /// <summary>
    /// Only the Ask Centralization entry is handled here. Every other label is taken as a player
    /// name and passed to the PC controller.
    /// </summary>
    void centraliser_player(string nom)
    {
        //tout d abord on regarde si c est le bouton avec demande de centralisation
        if (nom.Equals(nom_liste_players_askcentralization))
        {
            //on up l icone du bouton clignote orange fixe
            GameObject this_button = get_button_in_list(nom);
            if (this_button != null)
            {
                Image bt_photo_player = this_button.transform.Find("PlayerPhoto").gameObject.GetComponent<Image>();
                // The button's image must have a "PlayerPhoto" child, or Find returns null and the
                // next access throws.
                StartCoroutine(clignotter_image(bt_photo_player));

                //on passe le detection du clic a true pour avertir le PC qu il doit prevenir une fois centralise
                centralization_demandee = true;

                //on passe enfin la variable de demande de centralisation a true
                contr_PC.demander_centralisation();
            }

        }
        else
        {
            contr_PC.centraliser_player(nom);
        }
    }

    /// <summary>
    /// This appends to the current list and relies on the Centralize panel having been built with
    /// the request button first. Calling it twice duplicates the players.
    /// </summary>
    public void init_liste_players_profile(List<Player> liste_players)
    {
        //a chq joueur on le rajoute en faisant attention de ne pas prendre le nom du local player
        foreach (Player player in liste_players)
        {
            liste_noms_courante.Add(new Dashboard_element(player.username, player.type, player.genre));
        }

        //on affiche le panel
        afficher_panneau();
    }
    /// <summary>
    /// The toggle on gives "multi", off gives "mono". afficher_panneau prints these as "game" and
    /// "scene".
    /// </summary>
    string get_mode_List_Allphotosplayer()
    {
        //on regarde le mode de jeu pour ensuite l'envoyer au menu player_profil
        string mode_game = string.Empty;
        if (toggle_choix_mode_players_profile_modegame.isOn)
        {
            mode_game = "multi";
        }
        else
        {
            mode_game = "mono";
        }

        return mode_game;
    }

    /// <summary>
    /// Two orange/white cycles of 0.2 s each take 0.8 s in total. It then stays orange, matching
    /// peindre_image_profil(true).
    /// </summary>
    IEnumerator clignotter_image(Image image)
    {
        for (int clignotte = 0; clignotte < 2; clignotte++)
        {
            image.color = new Color(1.0f, 0.64f, 0.0f);
            yield return new WaitForSeconds(0.2f);
            image.color = Color.white;
            yield return new WaitForSeconds(0.2f);

        }
        image.color = new Color(1.0f, 0.64f, 0.0f);
    }
    void peindre_image_profil(Image image, bool colorier_orange)
    {
        if (colorier_orange)
        {
            image.color = new Color(1.0f, 0.64f, 0.0f);
        }
        else
        {
            image.color = Color.white;
        }

    }
    //fonction statique recuprant l event des profiles
    public static void recevoir_demande_centralisation(string player_name, bool demande_active)
    {
        if (demande_active)
        {
            //on le rajoute a la liste
            list_demandes_centralisations.Add(player_name);
        }
        else
        {
            //on supprime le player si il est dans la liste
            list_demandes_centralisations.Remove(player_name);
        }
    }
    /// <summary>
    /// This only acts while Centralize is shown. Player buttons carry PlayerProfile, and the first
    /// one whose displayed name matches is repainted.
    /// </summary>
    public  void MAJ_bouton_player_demandecentralisation(string player_name, bool demande_centralisation_on)
    {
        if (nom_liste_courante.Equals(nom_liste_players))
        {
            foreach (GameObject goj_bt_dash in liste_bts)
            {
                PlayerProfile pp = goj_bt_dash.GetComponent<PlayerProfile>();
                //on verifie que le composant n est pas sur le bouton event demande de centralisation ou autre (assez juster donne sur le nom il faudrait proteger ...)
                if (pp != null && pp.player_name.text.Equals(player_name))
                {
                    //on recupere la photo a changer de couleur
                    GameObject player_photo = goj_bt_dash.transform.Find("PlayerPhoto").gameObject;
                    //on met a jour la couleur
                    peindre_image_profil(player_photo.GetComponent<Image>(), demande_centralisation_on);
                    break;
                }

            }
        }
    }
    /// <summary>
    /// Only the request button carries ButtonDashboardController on the Centralize panel, so this
    /// finds at most that one button.
    /// </summary>
    public void RAZ_bouton_demandecentralisation()
    {
        if (nom_liste_courante.Equals(nom_liste_players))
        {
            //on met a jours le bouton de demande de centralisation
            foreach (GameObject goj_bt_dash in liste_bts)
            {
                ButtonDashboardController bt_dash = goj_bt_dash.GetComponent<ButtonDashboardController>();
                //on verifie que le composant n est pas sur le bouton event demande de centralisation ou autre (assez juster donne sur le nom il faudrait proteger ...)
                if (bt_dash != null && bt_dash.nom.Equals(nom_liste_players_askcentralization))
                {
                    //on recupere la photo a changer de couleur
                    GameObject player_photo = goj_bt_dash.transform.Find("PlayerPhoto").gameObject;
                    //on met a jour la couleur
                    peindre_image_profil(player_photo.GetComponent<Image>(), false);
                    break;
                }
            }
        }
    }

    //________________________________________________________________________________________________________________________________________
    //FONCTIONS GENERALES UI DASHBAORD                                                                                                            
    //________________________________________________________________________________________________________________________________________

    public void prev_panneau()
    {
        index_panneau--;
        // Going back from index 0 wraps to the last panel.
        if (index_panneau < 0)
        {
            //on passe au dernier panneau
            index_panneau = liste_panneaux.Count - 1;
        }
        init_panneau();
    }
    public void next_panneau()
    {
        index_panneau++;
        // Going forward from the last panel wraps to index 0.
        if (index_panneau >= liste_panneaux.Count)
        {
            //on passe au premier panneau
            index_panneau = 0;
        }
        init_panneau();
    }
    /// <summary>
    /// All sub-panels are hidden first, then the case below re-enables the ones the current panel
    /// needs.
    /// </summary>
    public void init_panneau()
    {
        //on init les listes de boutons et noms
        nom_liste_courante = liste_panneaux[index_panneau].nom;
        liste_noms_courante = liste_panneaux[index_panneau].liste_panneau;

        panel_dashboard_global.SetActive(true);
        panel_dashboard_vessel.SetActive(false);
        pannel_choix_mode_players_profile.SetActive(false);
        pannel_choix_type_vehicule.SetActive(false);
        panel_bt_spellkeys.SetActive(false);
        //je met a jour le titre de la liste_noms
        title_list.text = nom_liste_courante;


        //detruire tous les objets boutons_template de la liste "liste_bts" present dans l'objet global 
        foreach(GameObject item in liste_bts)
        {
            // The destroyed objects stay in liste_bts. afficher_panneau replaces the list, but the
            // vessel case does not call it.
            DestroyImmediate(item);
        }

        //on differencie les string des differents panneaux
        string switch_type_panel = nom_liste_courante;
        //lors du demarrage le nom_liste_courante.contain() genere une exception sur nom_liste_courante qui est null donc on passe par une string temporaire
        if (nom_liste_courante.Contains(nom_panneau_dashboard_vessel))
        {
            switch_type_panel = nom_panneau_dashboard_vessel;
        }
        switch (switch_type_panel)
        {
            //on affiche les panels specifiques pour les vehicules seulement (pas de listes classiques)
            case nom_panneau_dashboard_vessel:
                panel_dashboard_vessel.SetActive(true);
                panel_dashboard_global.SetActive(false);
                break;

            case nom_liste_vehicules:
                pannel_choix_type_vehicule.SetActive(true);
                init_liste_vehicules();
                afficher_panneau();
                break;

            case nom_liste_players:
                // The stored panel list is replaced by a fresh one holding only the request
                // button. Players are appended later through init_liste_players_profile.
                liste_noms_courante = new List<Dashboard_element>();
                liste_noms_courante.Add(new Dashboard_element(nom_liste_players_askcentralization, true));
                if (InterfaceMenuController.check_player_rights("GlobalSpells_centralize"))
                {
                    pannel_choix_mode_players_profile.SetActive(true);
                    contr_PC.launch_menu_player_profile(get_mode_List_Allphotosplayer());
                }
                afficher_panneau();
                break;

            // Global spells and removables both show the spell-key panel.
            case nom_liste_noms_global_spells:
                //on gere le changement d echelle du panel
                panel_bt_spellkeys.SetActive(true);
                //on les affiches
                afficher_panneau();
                break;
            case nom_liste_noms_removables_scene:
                panel_bt_spellkeys.SetActive(true);
                //on les affiches
                afficher_panneau();
                break;

            default:
                //on les affiches
                afficher_panneau();
                break;
        }

    }
    /// <summary>
    /// Rebuilds every button of the current list from scratch. The players panel uses profile
    /// cards, and every other panel uses spell buttons.
    /// </summary>
    void afficher_panneau()
    {
        switch (nom_liste_courante)
        {
            case nom_liste_players:
                //je met a jour la taille des cellules
                content_grid_layout.cellSize = new Vector2(50, 95);
                // The first entry is the request button, so it is not counted. For example, 4
                // entries in multi mode give "Centralize ( 3 players in game)".
                int nb_players = liste_noms_courante.Count - 1;
                //on verifie les rights
                if (InterfaceMenuController.check_player_rights("GlobalSpells_centralize"))
                {
                    //on recupere le mode de centralisation (mono ou multi)
                    string mode_centralisation = get_mode_List_Allphotosplayer();
                    string mode_centralisation_printable = string.Empty;
                    if (mode_centralisation.Equals("mono"))
                    {
                        mode_centralisation_printable = "scene";
                    }
                    else if (mode_centralisation.Equals("multi"))
                    {
                        mode_centralisation_printable = "game";
                    }
                    title_list.text = "Centralize ( " + nb_players + " players in " + mode_centralisation_printable + ")";
                }
                else
                {
                    //RAS
                    title_list.text = nom_liste_players;
                }

                //on verifie si on a plus de 32 sorts pour afficher ou non l'arborescence
                if (liste_noms_courante.Count > 32)
                {
                    scrollbar.SetActive(true);
                }
                else
                {
                    scrollbar.SetActive(false);
                }

                //on detruit tous les anciens bt
                foreach (GameObject ii in liste_bts)
                {
                    DestroyImmediate(ii);
                }

                //on init une nouvelle liste vide
                liste_bts = new List<GameObject>();

                //on init des nouveaux boutons ou objets en rapport avec le nom_list et la liste_noms
                foreach (Dashboard_element element in liste_noms_courante)
                {
                    //on initialise le bouton
                    GameObject new_bt = Instantiate(Panel_profile_player_Template, Panel_profile_player_Template.transform.parent);
                    new_bt.SetActive(true);

                    //je change la photo player en fonction du nom_liste
                    GameObject player_photo = new_bt.transform.Find("PlayerPhoto").gameObject;
                    GameObject player_name = new_bt.transform.Find("PlayerName").gameObject;

                    if (element.nom.Equals(nom_liste_players_askcentralization))
                    {
                        //je met a jour le nom
                        player_name.GetComponent<Text>().text = nom_liste_players_askcentralization;
                        player_photo.GetComponent<Image>().sprite = image_demande_centralisation;

                        if (centralization_demandee)
                        {
                            peindre_image_profil(player_photo.GetComponent<Image>(), true);
                        }

                        // ButtonDashboardController is added only to the request card.
                        // get_button_in_list can therefore find nothing else on this panel.
                        new_bt.AddComponent<ButtonDashboardController>();
                        //on init le bouton de centraliser de mme que ces parametres
                        new_bt.GetComponent<ButtonDashboardController>().nom = nom_liste_players_askcentralization;
                    }
                    else
                    {
                        //je met a jour le nom
                        player_name.GetComponent<Text>().text = element.nom;
                        //j'ecrase la photo par celle du joueur
                        ProfileController.download_photo_Player_list_profiles(this, player_photo, element.nom, element.param_1_str, element.param_2_str, SFS2X_Connection.Connection);

                        //on verifie si le joueur a fait des demandes de connections
                        if (list_demandes_centralisations.Contains(element.nom))
                        {
                            peindre_image_profil(player_photo.GetComponent<Image>(), true);
                        }
                    }
                    liste_bts.Add(new_bt);
                }
                break;
            default:
                //on reajuste le cell size
                content_grid_layout.cellSize = new Vector2(180, 40);
                //on initialise le titre du panel
                title_list.text = nom_liste_courante;
                //on init une scrollbar si le nombre de spells est superieur a 24 (limiteur visuel qui permet une scrollbar contextuelle)
                if (liste_noms_courante.Count > 24)
                {
                    scrollbar.SetActive(true);
                }
                else
                {
                    scrollbar.SetActive(false);
                }

                //on detruit tous les anciens bt
                foreach (GameObject ii in liste_bts)
                {
                    DestroyImmediate(ii);
                }

                //on init une nouvelle liste vide
                liste_bts = new List<GameObject>();

                //on init des nouveaux boutons ou objets en rapport avec le nom_list et la liste_noms
                foreach (Dashboard_element element in liste_noms_courante)
                {
                    //on initialise le bouton
                    GameObject new_bt = Instantiate(bouton_template, bouton_template.transform.parent);
                    new_bt.SetActive(true);
                    new_bt.GetComponent<ButtonDashboardController>().init(element.nom, element.est_fugace);
                    // Update_Button_screen switches a freshly initialised button to its active
                    // look.
                    if (element.is_actif)//on met a jour l affichage si l element est actif
                    {
                        new_bt.GetComponent<ButtonDashboardController>().Update_Button_screen();
                    }
                    liste_bts.Add(new_bt);
                }
                break;
        }

    }
    public void update_button_in_list(string nom)
    {
        // Unknown names are ignored.
        GameObject bt = get_button_in_list(nom);
        //si le boutton est trouve on met a jours son affichage
        if (bt != null)
        {
            bt.GetComponent<ButtonDashboardController>().Update_Button_screen();
        }
    }
    public GameObject get_button_in_list(string nom)
    {
        foreach (GameObject item in liste_bts)
        {
            // Items without ButtonDashboardController, such as player cards, are skipped. The
            // first name match wins, and the result is null if none match.
            ButtonDashboardController bt_dash = item.GetComponent<ButtonDashboardController>();
            //on verifie que le composant n est pas sur le bouton event contact controller ou autre (assez juster donne sur le nom il faudrait proteger ...)
            if (bt_dash != null && bt_dash.nom.Equals(nom))
            {
                return item;
            }
        }
        return null;
    }
    /// <summary>
    /// Clicks are routed by the panel currently shown, not by the button. A name is therefore only
    /// meaningful within its own panel.
    /// </summary>
    public void activer_spell(string nom)
    {
        //on differencie les string des differents panneaux
        string switch_panel_type = nom_liste_courante;
        //lors du demarrage le nom_liste_courante.contain() genere une exception sur nom_liste_courante qui est null donc on passe par une string temporaire
        if (nom_liste_courante.Contains(nom_panneau_dashboard_vessel))
        {
            switch_panel_type = nom_panneau_dashboard_vessel;
        }
        switch (switch_panel_type)
        {
            case nom_panneau_dashboard_vessel:
                switch (nom)
                {
                    // On the vessel panel only the tractor beam label is special. Any other label
                    // is treated as a guided tour name.
                    case DashboardVesselController.nom_bt_activer_rayon_tracteur:
                        //le rayon tracteur est un cas special puisque il ne passe pas par le network controller
                        panel_dashboard_vessel.GetComponent<DashboardVesselController>().activer_rayon_tracteur();
                        break;
                    default:
                        //on lance la visite guidee demandee
                        panel_dashboard_vessel.GetComponent<DashboardVesselController>().lancer_visite_guidee(nom);
                        break;
                }
                break;
            case nom_liste_noms_global_spells:
                //on appelle l activation du spell via le prefab group spell controller
                global_spells_ctrlr.activer_spell(nom);
                break;
            case nom_liste_noms_removables_scene:
                removables_ctrlr.activer_removable(nom, false, false);
                break;
            case nom_liste_noms_actionsspeciales_scene:
                activer_action_speciale(nom);
                break;
            case nom_liste_vehicules:
                //pour l'instant on cible direct un vehicule mais evoluera via dasboard
                detruire_vaisseau_perso(nom);
                break;
            case nom_liste_players:
                //on centralise le joueur ou on demande la centralisation
                centraliser_player(nom);
                break;

        }
    }
}
