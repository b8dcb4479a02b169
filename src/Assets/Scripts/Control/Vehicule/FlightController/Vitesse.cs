/*
 * Builds a table of movement values for every vehicle at every speed level, then sends the
 * selected entry to the player's MoveController. Awake gathers each vehicle's F1 base parameters:
 * the avatar, the mounts from the SpellController's two mount lists, and the great shuttle. It
 * multiplies them by one factor per level, and f1 uses factor 1. The chosen vehicle and level live
 * in the current_* fields. Activating a vehicle resets the level to f1, and the F1 to F5 keys
 * switch levels each frame. Adding, replacing or removing a vehicle at runtime rebuilds the whole
 * table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// Base (f1) values for one vehicle, edited in the inspector; every other speed level is derived
/// from these by multiplication.
/// </summary>
[System.Serializable]
public class Parametre_vitesse_vehicule
{
    [Header("Parametres pour vitesse F1")]
    public float speed_f1;
    public float rotateSpeed_f1;
    public float verticMagnitude_f1;
    /// <summary>
    /// Lookup key for this vehicle in the table; it stays empty until set_nom_vehicule is called,
    /// and lookups compare it with Equals.
    /// </summary>
    string nom_vehicule = string.Empty;

    public void set_nom_vehicule(string nom)
    {
        nom_vehicule = nom;
    }

    public string get_nom_vehicule()
    {
        return nom_vehicule;
    }
}

/// <summary>
/// Multipliers for one speed level above f1; element k of the factor array feeds the speed name at
/// index k+1.
/// </summary>
[System.Serializable]
public class Facteur_Parametre_vitesse_vehicule
{
    public string nom_facteur_vitesse;
    public float facteur_vitesse;
    public float facteur_rotate;
    public float facteur_verticMagnitude;
}

/// <summary>
/// One cell of the table: a vehicle and speed name paired with the already multiplied speed,
/// rotation speed and vertical magnitude.
/// </summary>
public class Vitesse_vehicule

{
    public Vitesse_vehicule(string nomvehicule, string nomvitesse, float speed, float rotateSpeed, float verticMagnitude)

    {
        this.nom_vehicule = nomvehicule;
        this.nom_vitesse = nomvitesse;
        this.speed = speed;
        this.rotateSpeed = rotateSpeed;
        this.verticMagnitude = verticMagnitude;
    }

    public string nom_vehicule { get; set; }
    public string nom_vitesse { get; set; }
    public float speed { get; set; }
    public float rotateSpeed { get; set; }
    public float verticMagnitude { get; set; }
}

public class Vitesse : MonoBehaviour
{
    //facteur vitesses
    [Header("Facteurs Vitesse (bases sur les parametres de vitesse f1 --> reference unitaire)")]
    public Facteur_Parametre_vitesse_vehicule[] liste_facteurs_parametres_vehicules;

    //parametres 
    [Header("Parametres Vitesse Avatar (F1)")]
    public Parametre_vitesse_vehicule parametres_vitesse_avatar;
    [Header("Parametres Vitesse Grand Vessel (F1)")]
    public Parametre_vitesse_vehicule parametres_vitesse_greatshuttle;
    /// <summary>
    /// Rows of the table, in the same order as the table's first index; filled by
    /// init_liste_parametres_vehicules and changed by the add and remove methods.
    /// </summary>
    Parametre_vitesse_vehicule[] liste_parametres_vehicules;


    //liste des vitesses disponibles pour chaque monture
    private System.Collections.Generic.List<string> liste_nom_vitesses;
    /// <summary>
    /// These strings are both the speed names used as table columns and the Unity key names read in
    /// Update, so "f1" means the F1 key.
    /// </summary>
    private const string nom_vitesse_f1 = "f1";
    private const string nom_vitesse_f2 = "f2";
    private const string nom_vitesse_f3 = "f3";
    private const string nom_vitesse_f4 = "f4";
    private const string nom_vitesse_f5 = "f5";

    //toutes les vitesses doivent etre dans liste_nom_vitesses
    bool is_f1;
    /// <summary>
    /// After any vitesse_fX call exactly one of these flags is true.
    /// </summary>
    bool is_f2;
    bool is_f3;
    bool is_f4;
    bool is_f5;

    //variables parametre actuel
    [Header("Parametres actuels ")]
    public string current_nom_vitesse;
    /// <summary>
    /// Public so the current state shows in the inspector; they are overwritten on every speed
    /// change.
    /// </summary>
    public string current_nom_vehicule;
    public float current_speed;
    public float current_rotateSpeed;
    public float current_verticMagnitude;

    //configurer
    public bool update;

    /// <summary>
    /// permettre de lire toutes les vitesses avec un couple ("nom de la monture" + "nom de la vitesse")
    /// </summary>
    private Vitesse_vehicule[,] tableau_gloabal_vehicules_vitesses;

    /// <summary>
    /// Looked up by the "Player" tag in Awake; any speed change fails if that object has no
    /// MoveController.
    /// </summary>
    MoveController move_script;

    private void Awake()
    {
        // Order matters: the speed names must exist before the table is built, since the column
        // count is liste_nom_vitesses.Count.
        move_script = GameObject.FindWithTag("Player").GetComponent<MoveController>();

        liste_nom_vitesses = new List<string>();
        liste_nom_vitesses.Add(nom_vitesse_f1);
        liste_nom_vitesses.Add(nom_vitesse_f2);
        liste_nom_vitesses.Add(nom_vitesse_f3);
        liste_nom_vitesses.Add(nom_vitesse_f4);
        liste_nom_vitesses.Add(nom_vitesse_f5);



        init_liste_parametres_vehicules();

        // The table is ready after Awake, so Start can safely pick a cell for the avatar.
        init_tableau_gloabal_vitesses_vehicules();
    }

    private void Start()
    {
        //vitesse par defaut, consideration comme si on etait deja dedans (monture vide / avatar)
        //on passe donc par l'init de vitesse
        activate_vitesse_avatar();
    }

    void Update()
    {
        //on peut changer les parametres via l'inspecteur
        if (update)
        {
            // While update is ticked, the table is rebuilt every frame; the current_* values only
            // change at the next speed selection.
            init_tableau_gloabal_vitesses_vehicules();
        }
        //inputs pour changer de vitesse
        if (Input.GetKey(nom_vitesse_f1))
        {
            vitesse_f1();
        }
        if (Input.GetKey(nom_vitesse_f2))
        {
            vitesse_f2();
        }
        if (Input.GetKey(nom_vitesse_f3))
        {
            vitesse_f3();
        }
        if (Input.GetKey(nom_vitesse_f4))
        {
            vitesse_f4();
        }
        if (Input.GetKey(nom_vitesse_f5))
        {
            vitesse_f5();
        }
    }

    //creation de la liste de parametres actuels. On prend les parametres vitesses déjà existantes sur les montures
    void init_liste_parametres_vehicules()
    {
        // Requires an object tagged "ntwkCtrl" with a SpellController when Awake runs.
        SpellController spellcontroller = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<SpellController>();

        Liste_Spells_montures spell_liste_monture = spellcontroller.liste_montures;
        Liste_Spells_montures spell_liste_monture_nominatives = spellcontroller.liste_montures_nominatives;

        // The 2 extra slots hold the avatar and the great shuttle. For example, 3 mounts plus 1
        // named mount give 6 slots.
        int taille = spell_liste_monture.liste_spells_montures.Length + spell_liste_monture_nominatives.liste_spells_montures.Length + 2;

        liste_parametres_vehicules = new Parametre_vitesse_vehicule[taille];


        //ajoute parametres de base
        int compteur = -1;
        parametres_vitesse_avatar.set_nom_vehicule("Avatar");
        // Order: avatar at index 0, then the ordinary mounts, then the named mounts. Each mount's
        // name is copied into its parameters so lookups can find it.
        liste_parametres_vehicules[++compteur] = parametres_vitesse_avatar;

        foreach (Spell_monture mon in spell_liste_monture.liste_spells_montures)
        {
            compteur++;
            mon.parametres_vitesse_vehicule.set_nom_vehicule(mon.nom);
            liste_parametres_vehicules[compteur] = mon.parametres_vitesse_vehicule;
        }

        foreach (Spell_monture mon in spell_liste_monture_nominatives.liste_spells_montures)
        {
            compteur++;
            mon.parametres_vitesse_vehicule.set_nom_vehicule(mon.nom);
            liste_parametres_vehicules[compteur] = mon.parametres_vitesse_vehicule;
        }

        // The great shuttle takes the last slot; its name is not set here, so it keeps whatever
        // nom_vehicule it already holds.
        liste_parametres_vehicules[++compteur] = parametres_vitesse_greatshuttle;
    }

    /// <summary>
    /// Replaces the entry whose name matches the new one, or appends the new one if none matches.
    /// The table is then rebuilt.
    /// </summary>
    public void ajouter_parametre_particulier_vehicule(Parametre_vitesse_vehicule new_parametre)
    {
        int compteur = -1;
        bool already_find = false;
        foreach (Parametre_vitesse_vehicule parametre in liste_parametres_vehicules)
        {
            compteur++;
            // already_find is needed because compteur ends on the last index whether or not a
            // match was found.
            if (parametre.get_nom_vehicule().Equals(new_parametre.get_nom_vehicule()))
            {
                already_find = true;
                break;
            }
        }

        if (already_find)
        {
            liste_parametres_vehicules[compteur] = new_parametre;
        }
        else
        {
            // No match: copy everything into an array one slot longer and put the new entry last.
            Parametre_vitesse_vehicule[] nouvelle_liste_parametres_vehicules = new Parametre_vitesse_vehicule[liste_parametres_vehicules.Length + 1];
            //on ajoute les anciens calcules
            compteur = -1;
            foreach (Parametre_vitesse_vehicule anc_new_parametre in liste_parametres_vehicules)
            {
                compteur++;
                nouvelle_liste_parametres_vehicules[compteur] = anc_new_parametre;
            }

            //on ajoute le nouveau
            compteur++;
            nouvelle_liste_parametres_vehicules[compteur] = new_parametre;

            //on prend la nouvelle liste pour les calculs
            liste_parametres_vehicules = nouvelle_liste_parametres_vehicules;
        }

        init_tableau_gloabal_vitesses_vehicules();
    }

    /// <summary>
    /// Removes every entry with the given name, duplicates included; the rest keep their order. The
    /// table is then rebuilt.
    /// </summary>
    public void supprimer_parametre_particulier_vehicule(Parametre_vitesse_vehicule new_parametre)
    {
        List<Parametre_vitesse_vehicule> anc_liste_parametres_vehicules = new List<Parametre_vitesse_vehicule>();
        foreach (Parametre_vitesse_vehicule parametre in liste_parametres_vehicules)
        {
            if (!parametre.get_nom_vehicule().Equals(new_parametre.get_nom_vehicule()))
            {
                anc_liste_parametres_vehicules.Add(parametre);
            }
        }
        // Copy the filtered list back into an array sized to the number of remaining entries.
        liste_parametres_vehicules = new Parametre_vitesse_vehicule[anc_liste_parametres_vehicules.Count];
        int compteur = -1;
        foreach (Parametre_vitesse_vehicule new_liste in anc_liste_parametres_vehicules)
        {
            compteur++;
            liste_parametres_vehicules[compteur] = new_liste;
        }

        init_tableau_gloabal_vitesses_vehicules();
    }

    /// <summary>
    /// Builds the vehicles × speed-levels table. Each cell is the vehicle's f1 value times that
    /// level's factor. Example: speed_f1 = 10 and an f2 facteur_vitesse of 2 give an f2 speed of
    /// 20.
    /// </summary>
    void init_tableau_gloabal_vitesses_vehicules()
    {
        //init
        int taille_i = liste_parametres_vehicules.Length;
        // Column j reads factor j, so the factor lists must hold at least as many entries as there
        // are speed names. That is 1 implicit entry plus at least four inspector entries.
        int taille_j = liste_nom_vitesses.Count;

        //création tableau de vitesse f1 pour la vitesse de chaque monture
        List<float> liste_speed_f1 = new List<float>();
        foreach (Parametre_vitesse_vehicule param_vit in liste_parametres_vehicules)
        {
            liste_speed_f1.Add(param_vit.speed_f1);
        }

        List<float> liste_rotateSpeed_f1 = new List<float>();
        foreach (Parametre_vitesse_vehicule param_vit in liste_parametres_vehicules)
        {
            liste_rotateSpeed_f1.Add(param_vit.rotateSpeed_f1);
        }

        List<float> liste_verticMagnitude_f1 = new List<float>();
        foreach (Parametre_vitesse_vehicule param_vit in liste_parametres_vehicules)
        {
            liste_verticMagnitude_f1.Add(param_vit.verticMagnitude_f1);
        }



        //init tableau des vitesses a appliquer pour chaque facteur de chaque monture
        List<float> liste_facteur_vitesse_f1 = new List<float>();
        List<float> liste_facteur_rotatespeed_f1 = new List<float>();
        List<float> liste_facteur_verticMagnitude_f1 = new List<float>();

        //liste des facteurs vitesse, on met la vitesse normale en premier (cohérent avec liste_nom_vitesse)
        liste_facteur_vitesse_f1.Add(1);
        // Index 0 is the unit factor, so the f1 column equals the base values.
        liste_facteur_rotatespeed_f1.Add(1);
        liste_facteur_verticMagnitude_f1.Add(1);


        foreach (Facteur_Parametre_vitesse_vehicule facteur in liste_facteurs_parametres_vehicules)
        {
            liste_facteur_vitesse_f1.Add(facteur.facteur_vitesse);
            liste_facteur_rotatespeed_f1.Add(facteur.facteur_rotate);
            liste_facteur_verticMagnitude_f1.Add(facteur.facteur_verticMagnitude);
        }


        //creation du tableau de vitesse multipliant la speed de chaque monture pour chaque facteur de vitesse
        tableau_gloabal_vehicules_vitesses = new Vitesse_vehicule[taille_i, taille_j];
        // Each call creates a new array, so any Vitesse_vehicule returned earlier is not updated
        // by later rebuilds.
        for (int i = 0; i < taille_i; i++)
        {
            for (int j = 0; j < taille_j; j++)
            {
                //vitesse
                string nom_vehicule = liste_parametres_vehicules[i].get_nom_vehicule();
                string nom_vitesse = liste_nom_vitesses[j];
                float speed_f1 = liste_speed_f1[i];
                float facteur_vitesse = liste_facteur_vitesse_f1[j];
                // Each of the three values is scaled by its own factor, so a level can change
                // speed without changing rotation.
                float speed = speed_f1 * facteur_vitesse;

                //rotatespeed
                float rotateSpeed_f1 = liste_rotateSpeed_f1[i];
                float facteur_rotate = liste_facteur_rotatespeed_f1[j];
                float rotateSpeed = rotateSpeed_f1 * facteur_rotate;

                //verticmagnitude
                float verticMagnitude_f1 = liste_verticMagnitude_f1[i];
                float facteur_verticMagnitude = liste_facteur_verticMagnitude_f1[j];
                float verticMagnitude = verticMagnitude_f1 * facteur_verticMagnitude;


                //on renseigne le tableau
                tableau_gloabal_vehicules_vitesses[i, j] = new Vitesse_vehicule(nom_vehicule, nom_vitesse, speed, rotateSpeed, verticMagnitude);
            }
        }
    }

    /// <summary>
    /// Finds the row by vehicle name with a linear scan and the column with IndexOf. It returns
    /// null when the speed name is unknown.
    /// </summary>
    Vitesse_vehicule get_valeurs_tableau_gloabal_vehicules_vitesses(string nom_vehicule, string nom_vitesse)
    {
        //on recupere les indexes correspondant au nom de monture et nom de vitesse
        int i = -1;
        foreach (Parametre_vitesse_vehicule param_vit in liste_parametres_vehicules)
        {
            i++;
            if (param_vit.get_nom_vehicule().Equals(nom_vehicule))
            {
                break;
            }
        }
        int j = liste_nom_vitesses.IndexOf(nom_vitesse);

        //on retourne les valeurs du tableau a ces indexes
        if (i != -1 && j != -1)
        {
            return tableau_gloabal_vehicules_vitesses[i, j];
        }
        return null;
    }

    void MAJ_valeurs_vitesse_configuration_actuelle()
    {
        Vitesse_vehicule vitesses = get_valeurs_tableau_gloabal_vehicules_vitesses(current_nom_vehicule, current_nom_vitesse);
        // Reads the cell for the current vehicle and level and forwards its three values to the
        // MoveController.
        current_speed = vitesses.speed;
        current_rotateSpeed = vitesses.rotateSpeed;
        current_verticMagnitude = vitesses.verticMagnitude;

        //on signale au movecontroller de prendre en compte ses nouvelles vitesses
        move_script.set_speed(current_speed, current_rotateSpeed, current_verticMagnitude);
    }

    /// <summary>
    /// The avatar always starts at f1, like any vehicle.
    /// </summary>
    public void activate_vitesse_avatar()
    {
        current_nom_vehicule = "Avatar";
        vitesse_f1();
    }

    /// <summary>
    /// The name must match a nom_vehicule in the list, because the lookup compares names.
    /// </summary>
    public void activate_vitesse_vehicule(string nom_vehicule)
    {
        current_nom_vehicule = nom_vehicule;
        vitesse_f1();
    }


    /// <summary>
    /// Each vitesse_fX follows the same steps: set the level name, clear all flags, raise its own
    /// flag, then push the new values.
    /// </summary>
    public void vitesse_f1()
    {
        current_nom_vitesse = nom_vitesse_f1;
        all_vitesses_activate_false();
        is_f1 = true;
        MAJ_valeurs_vitesse_configuration_actuelle();
    }
    public void vitesse_f2()
    {
        current_nom_vitesse = nom_vitesse_f2;
        all_vitesses_activate_false();
        is_f2 = true;
        MAJ_valeurs_vitesse_configuration_actuelle();
    }
    public void vitesse_f3()
    {
        current_nom_vitesse = nom_vitesse_f3;
        all_vitesses_activate_false();
        is_f3 = true;
        MAJ_valeurs_vitesse_configuration_actuelle();
    }
    public void vitesse_f4()
    {
        current_nom_vitesse = nom_vitesse_f4;
        all_vitesses_activate_false();
        is_f4 = true;
        MAJ_valeurs_vitesse_configuration_actuelle();
    }
    public void vitesse_f5()
    {
        current_nom_vitesse = nom_vitesse_f5;
        all_vitesses_activate_false();
        is_f5 = true;
        MAJ_valeurs_vitesse_configuration_actuelle();
    }

    /// <summary>
    /// Clearing first keeps the flags mutually exclusive.
    /// </summary>
    void all_vitesses_activate_false()
    {
        is_f1 = false;
        is_f2 = false;
        is_f3 = false;
        is_f4 = false;
        is_f5 = false;
    }

    /// <summary>
    /// Only f1 and f2 have public checks; the other flags are internal.
    /// </summary>
    public bool is_vitesse_f1()
    {
        return is_f1;
    }
    public bool is_vitesse_f2()
    {
        return is_f2;
    }



}
