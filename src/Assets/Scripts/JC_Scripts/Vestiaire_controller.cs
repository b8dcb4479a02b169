using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;


/// <summary>
/// Lets the local player browse wardrobes and costumes and sends each choice through SmartFox.
/// Choices received from other clients are applied to their remote avatars.
/// </summary>
public class Vestiaire_controller : MonoBehaviour
{
    private Text txt_type_vestiaire;
    private AvatarClothesController avclothesctrlr;

    // liste des types de vestiaires
    public Vestiaire[] vestiaires;
    private Vestiaire vestiaire_courant;
    /// <summary>
    /// -1 means no current vestiaire. next_vestiaire starting from -1 lands on index 0.
    /// </summary>
    private int index_vestiaire_courant = -1;


    private SmartFox smartFox;


    //Awake is always called before any Start functions
    void Awake()
    {
        // Without an initialized connection, smartFox stays null and no responses are received.
        if (SFS2X_Connection.IsInitialized)
        {
            smartFox = SFS2X_Connection.Connection;
            SubscribeEvents();
        }
    }


    private void SubscribeEvents()
    {
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }


    void Start()
    {
        // on recupere le gestionnaire d'interface
        GameObject goGlobalInterfaceController = GameObject.FindWithTag("GlobalInterfaceController");
        // Start expects an object tagged GlobalInterfaceController carrying that component.
        GlobalInterfaceController gic = goGlobalInterfaceController.GetComponent<GlobalInterfaceController>();
        // recup du script essentiel pour manipuler les zones de texte et communiquer avec les autres scripts
        InterfaceMenuController pic = gic.current_interface_controller;

        // on recupere sur l'interface le texte de type de vestiaire
        txt_type_vestiaire = pic.get_txt_type_vestiaire();
    }

    // Update is called once per frame
    void Update()
    {
        // si l'avatarclotheterctrlr n'est pas identifie
        if (avclothesctrlr == null)
        {
            // Searched again every frame until the local avatar's AvatarClothesController is
            // found. After that, the lookup stops.
            GameObject local_player = GameObject.Find("LocalPlayer");

            // on recupere le game object du local player
            if (local_player != null)
            {
                GameObject goLocalAvatar = Tools_modele.FindGameObjectInChildWithTag(local_player, "localAvatar");
                if (goLocalAvatar != null)
                {
                    // on recuprere le component AvatarClothesController
                    avclothesctrlr = goLocalAvatar.GetComponent<AvatarClothesController>();
                }
            }
        }
    }


    public Vestiaire get_vestiaire_courant()
    {
        return vestiaire_courant;
    }


    // retourne le vestiaire correspondant au nom passe en parametre
    public Vestiaire get_vestiaire (string nom)
    {
        foreach (Vestiaire vestiaire in vestiaires)
        {
            // Exact, case-sensitive match. The first vestiaire with that name wins.
            if (vestiaire.nom_vestiaire.Equals(nom))
            {
                return vestiaire;
            }
        }
        return null; 
    }


    // definit le vestiaire en cours a l'aide de son nom
    public void init_vestiaire(string nom)
    {
        // nom must name an existing vestiaire, since the result is used right away.
        vestiaire_courant = get_vestiaire(nom);
        index_vestiaire_courant = get_index_vestiaire(nom);
        vestiaire_courant.init_collections_prefabs_courants();
        txt_type_vestiaire.text = "(" + vestiaire_courant.nom_vestiaire + ")";
    }


    // definit le premier vestiaire autorise comme le vestiaire courant (s'il existe)
    public void init_premier_vestiaire_autorise()
    {
        // Picks the first allowed vestiaire in array order. If none is allowed, the current one
        // and the label stay as they were.
        foreach (Vestiaire vestiaire in vestiaires)
        {
            if (vestiaire.is_autorise_dans_scene())
            {
                vestiaire_courant = vestiaire;
                index_vestiaire_courant = get_index_vestiaire(vestiaire_courant.nom_vestiaire);
                vestiaire_courant.init_collections_prefabs_courants();
                txt_type_vestiaire.text = "(" + vestiaire_courant.nom_vestiaire + ")";
                return;
            }
        }
        return;
    }


    public bool is_aucun_vestiaire_autorise()
    {
        foreach (Vestiaire vestiaire in vestiaires)
        {
            if (vestiaire.is_autorise_dans_scene())
            {
                return false;
            }
        }
        return true;
    }


    // retourne le nombre de vestiaires autorises dans la scene en cours
    public int get_NB_vestiaires_autorises()
    {
        int nb_vestiaires_autorises = 0;

        foreach (Vestiaire vestiaire in vestiaires)
        {
            if (vestiaire.is_autorise_dans_scene())
            {
                nb_vestiaires_autorises++;
            }
        }
        return nb_vestiaires_autorises;
    }


    // retourne l'id du vestiaire correspondant au nom passe en parametre
    private int get_index_vestiaire(string nom)
    {
        // Counts positions while scanning, so it returns the array index of the first match, or
        // -1.
        int i = -1;

        foreach (Vestiaire vestiaire in vestiaires)
        {
            i++;
            if (vestiaire.nom_vestiaire.Equals(nom))
            {
                return i;
            }
        }
        return -1;
    }


    // set next vestiaire
    public void next_vestiaire()
    {
        // on passe au vestiaire suivant
        index_vestiaire_courant++;
        // Wraps to the start. With 3 vestiaires, index 2 becomes 0. vestiaires must not be empty.
        if (index_vestiaire_courant >= vestiaires.Length)
        {
            index_vestiaire_courant = 0;
        }
        // The loop below takes at most vestiaires.Length extra steps, so it ends after one full
        // turn even if nothing is allowed.
        vestiaire_courant = vestiaires[index_vestiaire_courant];

        // tant que le vestiaire suivant n'est pas autorise on prend le suivant
        for (int i=0; !vestiaire_courant.is_autorise_dans_scene() && i<vestiaires.Length; i++)
        {
            index_vestiaire_courant++;
            if (index_vestiaire_courant >= vestiaires.Length)
            {
                index_vestiaire_courant = 0;
            }
            vestiaire_courant = vestiaires[index_vestiaire_courant];
        }

        // After a full turn with nothing allowed, the current vestiaire, its index and the label
        // are cleared.
        if (vestiaire_courant.is_autorise_dans_scene())
        {
            vestiaire_courant.init_collections_prefabs_courants();
            txt_type_vestiaire.text = "(" + vestiaire_courant.nom_vestiaire + ")";
        }
        else
        {
            vestiaire_courant = null;
            index_vestiaire_courant = -1;
            txt_type_vestiaire.text = string.Empty;
        }
    }

    // set previous vestiaire
    public void prev_vestiaire()
    {
        // on passe au vestiaire precedent
        index_vestiaire_courant--;
        // Wraps to the end. With 3 vestiaires, index 0 becomes 2.
        if (index_vestiaire_courant < 0)
        {
            index_vestiaire_courant = vestiaires.Length - 1;
        }
        vestiaire_courant = vestiaires[index_vestiaire_courant];

        // tant que le vestiaire precedent n'est pas autorise on prend le precedent
        for (int i = 0; !vestiaire_courant.is_autorise_dans_scene() && i < vestiaires.Length; i++)
        {
            index_vestiaire_courant--;
            if (index_vestiaire_courant < 0)
            {
                index_vestiaire_courant = vestiaires.Length - 1;
            }
            vestiaire_courant = vestiaires[index_vestiaire_courant];
        }

        // Same outcome as next_vestiaire when no vestiaire is allowed after a full turn.
        if (vestiaire_courant.is_autorise_dans_scene())
        {
            vestiaire_courant.init_collections_prefabs_courants();
            txt_type_vestiaire.text = "(" + vestiaire_courant.nom_vestiaire + ")";
        }
        else
        {
            vestiaire_courant = null;
            index_vestiaire_courant = -1;
            txt_type_vestiaire.text = string.Empty;
        }
    }


    public void porter_costume_localPlayer(int no_costume)
    {
        if (avclothesctrlr != null && vestiaire_courant != null)
        {
            // Costume chosen by number for the local player's race within the current vestiaire.
            Costume_avatar costume_av = vestiaire_courant.select_costume_race_LocalPlayer(no_costume);

            avclothesctrlr.porter_costume(costume_av.costume_lower_mat, costume_av.costume_upper_mat, costume_av.habit);
        }
    }
    

    public void porter_costume_remotePlayer(string nom_vestiaire, string genre, string hierarchie, int rem_id, int no_costume)
    {
        // si l'avatar remote existe
        GameObject remotePlayer = GameObject.Find("remote_" + rem_id);
        if (remotePlayer != null)
        {
            AvatarClothesController avclotctrlr = remotePlayer.GetComponent<AvatarClothesController>();
            if (avclotctrlr != null)
            {
                Vestiaire vestiaire = get_vestiaire(nom_vestiaire);

                // The costume number comes from the network, so it is range-checked before
                // indexing.
                if (vestiaire != null && no_costume >= 0 && no_costume < vestiaire.collection_Costumes.Count())
                {
                    Costume_avatar costume_av = vestiaire.collection_Costumes[no_costume].get_costume_player(genre, hierarchie);

                    avclotctrlr.porter_costume(costume_av.costume_lower_mat, costume_av.costume_upper_mat, costume_av.habit);
                }
            }
        }
    }


    public void porter_costume_next()
    {
        if (vestiaire_courant != null)
        {
            // The vestiaire's index moves first, so the same new index is both worn and sent.
            vestiaire_courant.increment_index_costume();
            porter_costume_localPlayer(vestiaire_courant.get_index_costume());
            // envoi de la personnalisation de l'avatar en DB pour les autres joueurs
            send_db_costume();
        }        
    }

    public void porter_costume_prev()
    {
        if (vestiaire_courant != null)
        {
            vestiaire_courant.decrement_index_costume();
            porter_costume_localPlayer(vestiaire_courant.get_index_costume());
            // envoi de la personnalisation de l'avatar en DB pour les autres joueurs
            send_db_costume();
        }            
    }

    

    public void porter_type_prefab_localPlayer(string type_prefab, int no_prefab)
    {
        if (avclothesctrlr != null && vestiaire_courant != null)
        {
            GameObject prefab = vestiaire_courant.select_type_prefab_localPlayer(type_prefab, no_prefab);

            GameObject body_element = avclothesctrlr.get_emplacement_prefab(type_prefab);

            if (body_element != null)
            {
                // si il y a deja un accessoire, on le supprime
                GameObject accessoire = Tools_modele.FindInDirectChildrenwithTag(body_element, "Avatar_accessoire");
                if (accessoire != null)
                {
                    // DestroyImmediate removes the old accessory now, not at end of frame. A later
                    // search for the tag in the same frame then no longer finds it.
                    Object.DestroyImmediate(accessoire);
                }

                // With a null prefab, the old accessory is still removed and the slot stays empty.
                if (prefab != null)
                {
                    // on l'ajoute
                    GameObject accessoire_instance = Instantiate(prefab, body_element.transform);
                    // on actualise le prefab courant pour le type du prefab en question
                    vestiaire_courant.setPrefabCourant(type_prefab, accessoire_instance);

                    // appliquer le modele courant du materiau du fameux accessoire
                    Accessoire_Material_Controller amctrlr = vestiaire_courant.getPrefabCourant(type_prefab).GetComponent<Accessoire_Material_Controller>();
                    if (amctrlr != null)
                    {
                        // A newly worn local accessory always starts on material model 0.
                        amctrlr.appliquer_modele_Accessoire(0);
                    }
                }
            }
        }
    }


    public void porter_type_prefab_remotePlayer(string type_prefab, string nom_vestiaire, string genre, string hierarchie, int rem_id, int no_prefab, int no_modele_prefab)
    {
        // si l'avatar remote existe
        GameObject remotePlayer = GameObject.Find("remote_" + rem_id);
        if (remotePlayer != null)
        {
            AvatarClothesController avclotctrlr = remotePlayer.GetComponent<AvatarClothesController>();
            if (avclotctrlr != null)
            {
                Vestiaire vestiaire = get_vestiaire(nom_vestiaire);

                if (vestiaire != null)
                {
                    // on recupere le tableau de collection de prefab du vestiaire qui est approprie (pour le type recu en param)
                    GameObject[] collection_prefab = vestiaire.get_collection_Prefab_courant(type_prefab, genre, hierarchie);
                    // The prefab number comes from the network, so out-of-range values are ignored
                    // before anything is removed.
                    if (no_prefab >= 0 && no_prefab < collection_prefab.Length)
                    {
                        // on recupere le prefab correspondant a l'id recu en parametre
                        GameObject prefab = collection_prefab[no_prefab];

                        // on recupere l'element du corps qui correspond au type
                        GameObject body_element = avclotctrlr.get_emplacement_prefab(type_prefab);

                        // si il y a deja un accessoire, on le supprime
                        GameObject accessoire = Tools_modele.FindInDirectChildrenwithTag(body_element, "Avatar_accessoire");
                        if (accessoire != null)
                        {
                            Object.DestroyImmediate(accessoire);
                        }

                        if (prefab != null)
                        {
                            // on l'ajoute a l'avatar correspondant au joueur
                            body_element.SetActive(true);
                            GameObject accessoire_instance = Instantiate(prefab, body_element.transform);
                            // rechercher les composants Accessoire_Material_Controller et appliquer le modele accessoire correspondant
                            Accessoire_Material_Controller amctrlr = accessoire_instance.GetComponent<Accessoire_Material_Controller>();
                            if (amctrlr != null)
                            {
                                // Only the cape receives a model number from the message. The
                                // other slots are called with 0.
                                amctrlr.appliquer_modele_Accessoire(no_modele_prefab);
                            }
                        }
                    }
                }
            }
        }
    }


    public void porter_type_prefab_next(string type_prefab)
    {
        if (vestiaire_courant != null)
        {
            vestiaire_courant.increment_index_prefab(type_prefab);
            porter_type_prefab_localPlayer(type_prefab, vestiaire_courant.get_index_prefab(type_prefab));
            // envoi de la personnalisation de l'avatar en DB pour les autres joueurs
            send_db_costume();
        }        
    }

    public void porter_type_prefab_prev(string type_prefab)
    {
        if (vestiaire_courant != null)
        {
            vestiaire_courant.decrement_index_prefab(type_prefab);
            porter_type_prefab_localPlayer(type_prefab, vestiaire_courant.get_index_prefab(type_prefab));
            // envoi de la personnalisation de l'avatar en DB pour les autres joueurs
            send_db_costume();
        }
    }



    // on veut definir le type de modele de decorations du prefab "type_prefab" a afficher sur le localplayer
    public void porter_modele_prefab_next(string type_prefab)
    {
        if (vestiaire_courant != null)
        {
            // on recupere l'element du corps a valoriser avec un accessoire
            GameObject prefab_porte = vestiaire_courant.getPrefabCourant(type_prefab);
            // on recupere le controleur qui permet d'afficher le bon modele de materiaux
            if (prefab_porte != null)
            {
                Accessoire_Material_Controller amctrlr = prefab_porte.GetComponent<Accessoire_Material_Controller>();
                if (amctrlr != null)
                {
                    amctrlr.appliquer_modele_accessoire_next();

                    // envoi de la personnalisation de l'avatar en DB pour les autres joueurs
                    send_db_costume();
                }
            }
        }
    }

    // on veut definir le type de modele de decorations du prefab "type_prefab" a afficher sur le localplayer
    public void porter_modele_prefab_prev(string type_prefab)
    {
        if (vestiaire_courant != null)
        {
            // on recupere l'element du corps a valoriser avec un accessoire
            GameObject prefab_porte = vestiaire_courant.getPrefabCourant(type_prefab);
            // on recupere le controleur qui permet d'afficher le bon modele de materiaux
            if (prefab_porte != null)
            {
                Accessoire_Material_Controller amctrlr = prefab_porte.GetComponent<Accessoire_Material_Controller>();
                if (amctrlr != null)
                {
                    amctrlr.appliquer_modele_accessoire_prev();

                    // envoi de la personnalisation de l'avatar en DB pour les autres joueurs
                    send_db_costume();
                }
            }
        }
    }



    // on veut recuperer l'id du modele de decorations du prefab "type_prefab" actuellement en cours d'affichage sur le localplayer
    private int get_index_model_prefab_porte(string type_prefab)
    {
        if (vestiaire_courant != null)
        {
            // on recupere l'element du corps a valoriser avec un accessoire
            GameObject prefab_porte = vestiaire_courant.getPrefabCourant(type_prefab);
            // on recupere le controleur qui permet d'afficher le bon modele de materiaux
            if (prefab_porte != null)
            {
                Accessoire_Material_Controller amctrlr = prefab_porte.GetComponent<Accessoire_Material_Controller>();
                if (amctrlr != null)
                {
                    // Returns -1 when there is no vestiaire, no worn prefab, or no material
                    // controller.
                    return amctrlr.get_index_accessoire();
                }
            }
        }
        return -1;
    }



    // vestiaires rythmo
    public void porter_bracelet_prev()
    {
        // Left and right bracelets step together. Only the left index is sent as no_bracelet, and
        // it is applied to both sides on remote avatars.
        porter_type_prefab_prev(Vestiaire.type_prefab_bracelet_G);
        porter_type_prefab_prev(Vestiaire.type_prefab_bracelet_D);

        // envoi de la personnalisation de l'avatar en DB pour les autres joueurs
        send_db_costume();
    }

    public void porter_bracelet_next()
    {
        porter_type_prefab_next(Vestiaire.type_prefab_bracelet_G);
        porter_type_prefab_next(Vestiaire.type_prefab_bracelet_D);

        // envoi de la personnalisation de l'avatar en DB pour les autres joueurs
        send_db_costume();
    }



    // on efface les ajouts de vestiaire de l'avatar du joueur en local
    public void RAZ_Vestiaire_localplayer()
    {
        // Expects a LocalPlayer with PlayerTeleportFadeGlobal.
        GameObject localP = GameObject.Find("LocalPlayer");
        PlayerTeleportFadeGlobal ptfg = localP.GetComponent<PlayerTeleportFadeGlobal>();
        // si l'avatar est dematerialise
        if (ptfg.demat_en_cours)
        {
            // on recupere le composant AvatarClothesController qui gere les materiaux de l'avatar
            AvatarClothesController avcmpt = localP.GetComponentInChildren<AvatarClothesController>();
            if (avcmpt)
            {
                // on recupere les textures d'origine de l'avatar en question
                Texture texture_lower = avcmpt.get_texture_lower_body();
                Texture texture_upper = avcmpt.get_texture_upper_body();
                Material material_origine_lower = avcmpt.get_material_origine_lower_body();
                Material material_origine_upper = avcmpt.get_material_origine_upper_body();

                // on edite les valeur des materiaux de demat pour qu'ils referencent ceux d'origine
                ptfg.remplacer_materiaux__origine(texture_lower, material_origine_lower);
                ptfg.remplacer_materiaux__origine(texture_upper, material_origine_upper);

                // on demande aussi a ce que les habits d'origine soient renseignes pour que si l on depasse les limites on retrouve l'origine
                avcmpt.reinit_habit_origine();
            }
        }

        // Each slot is set back to prefab 0 of the current vestiaire. Nothing happens without a
        // current vestiaire or a known AvatarClothesController.
        porter_type_prefab_localPlayer(Vestiaire.type_prefab_cape, 0);
        porter_type_prefab_localPlayer(Vestiaire.type_prefab_sceptre, 0);
        porter_type_prefab_localPlayer(Vestiaire.type_prefab_bracelet_G, 0);
        porter_type_prefab_localPlayer(Vestiaire.type_prefab_bracelet_D, 0);
        porter_type_prefab_localPlayer(Vestiaire.type_prefab_couronne, 0);

        // Asks the server to drop the stored costume for this sfs_id.
        supp_db_costume();
    }






    //// METHODES POUR LES ENVOIS DE TYPE EXTENSION REQUEST POUR DB AVATARS ////
    // supprimer la personnalisation de l'avatar en DB pour les autres joueurs
    public void supp_db_costume()
    {
        // Nothing is sent in single-player mode. Otherwise smartFox must have been set in Awake.
        if (StaticSwitches.mode_monoplayer == false)
        {
            // construction de l'objet contenant les donnees pour la personnalisation de l'avatar local
            SFSObject sfsobj = new SFSObject();
            // The command name appears both in the payload and as the extension request name.
            sfsobj.PutUtfString("cmd", "SuppCost");
            sfsobj.PutInt("sfs_id", StaticSwitches.sfs_id);
            smartFox.Send(new ExtensionRequest("SuppCost", sfsobj));
        }
    }


    // actualisation de la personnalisation de l'avatar en DB pour les autres joueurs
    public void send_db_costume()
    {
        // Nothing is sent without a current vestiaire, for example after a full turn found none
        // allowed.
        if ((vestiaire_courant!=null) && (StaticSwitches.mode_monoplayer==false))
        {
            // construction de l'objet contenant les donnees pour la personnalisation de l'avatar local
            SFSObject sfsobj = new SFSObject();
            sfsobj.PutUtfString("cmd", "SetCost");
            sfsobj.PutUtfString("genre_av", StaticSwitches.avatarGenre);
            sfsobj.PutUtfString("type_av", StaticSwitches.avatarType);
            sfsobj.PutUtfString("nom_vestiaire", vestiaire_courant.nom_vestiaire);
            sfsobj.PutInt("no_cost", vestiaire_courant.get_index_costume());
            sfsobj.PutInt("no_cape", vestiaire_courant.get_index_prefab(Vestiaire.type_prefab_cape));
            // -1 when no cape or no cape material controller is worn.
            sfsobj.PutInt("no_mod_cape", get_index_model_prefab_porte(Vestiaire.type_prefab_cape));
            sfsobj.PutInt("no_sceptre", vestiaire_courant.get_index_prefab(Vestiaire.type_prefab_sceptre));
            // The left bracelet index stands for both bracelets.
            sfsobj.PutInt("no_bracelet", vestiaire_courant.get_index_prefab(Vestiaire.type_prefab_bracelet_G));
            sfsobj.PutInt("no_couronne", vestiaire_courant.get_index_prefab(Vestiaire.type_prefab_couronne));
            smartFox.Send(new ExtensionRequest("SetCost", sfsobj));
        }
    }

    // Process incoming extension responses from the server
    public void OnExtensionResponse(BaseEvent evt)
    {
        // SmartFox extension responses carry the command name under "cmd" and the data object
        // under "params".
        string cmd = (string)evt.Params["cmd"];
        ISFSObject dataObj = (SFSObject)evt.Params["params"];

        switch (cmd)
        {
            case "SetCost":

                // The server message includes the sender's id, so this client's own update can be
                // told apart and skipped.
                int remote_id = dataObj.GetInt("sid");
                // si la valeur recue est celle de l'avatar remote (et non pas du client local)
                if (remote_id != StaticSwitches.sfs_id)
                {
                    string genre = dataObj.GetUtfString("genre_av");
                    string hierarchie = dataObj.GetUtfString("type_av");
                    string nom_vestiaire = dataObj.GetUtfString("nom_vestiaire");
                    int no_costume = dataObj.GetInt("no_cost");
                    int no_cape = dataObj.GetInt("no_cape");
                    int no_mod_cape = dataObj.GetInt("no_mod_cape");
                    int no_sceptre = dataObj.GetInt("no_sceptre");
                    int no_bracelet = dataObj.GetInt("no_bracelet");
                    int no_couronne = dataObj.GetInt("no_couronne");

                    // mise a jour du costume pour le player remote
                    porter_costume_remotePlayer(nom_vestiaire, genre, hierarchie, remote_id, no_costume);
                    // mise a jour des accessoires pour le player remote
                    porter_type_prefab_remotePlayer(Vestiaire.type_prefab_cape, nom_vestiaire, genre, hierarchie, remote_id, no_cape, no_mod_cape);
                    // These slots always get material model 0 remotely, since only the cape model
                    // number is sent.
                    porter_type_prefab_remotePlayer(Vestiaire.type_prefab_sceptre, nom_vestiaire, genre, hierarchie, remote_id, no_sceptre, 0);
                    porter_type_prefab_remotePlayer(Vestiaire.type_prefab_bracelet_G, nom_vestiaire, genre, hierarchie, remote_id, no_bracelet, 0);
                    porter_type_prefab_remotePlayer(Vestiaire.type_prefab_bracelet_D, nom_vestiaire, genre, hierarchie, remote_id, no_bracelet, 0);
                    porter_type_prefab_remotePlayer(Vestiaire.type_prefab_couronne, nom_vestiaire, genre, hierarchie, remote_id, no_couronne, 0);
                }
                break;

            // This listener receives every extension response, so other commands are ignored here.
            default:
                break;
        }
    }
}
