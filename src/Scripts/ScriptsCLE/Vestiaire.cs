/*
 * Holds one wardrobe: a list of costumes plus five kinds of accessory prefabs, each kind kept in
 * three arrays (unitor, hommes, femmes). init_collections_prefabs_courants reads the local
 * player's genre and hierarchy from StaticSwitches and picks one array per kind as the current
 * collection. The index, increment, decrement and select methods for prefabs then work only on
 * those current arrays, so that call is needed before them. A type string chooses, through
 * parallel switches, the current array, the index object and the current prefab for a kind. Each
 * kind's index lives in an Integer object, so callers that receive it update the stored index.
 */
using UnityEngine;

[System.Serializable]
public class Vestiaire
{
    public string nom_vestiaire;

    [Header("Costume materials (laisser un objet vide en 1er) :")]
    public Costume[] collection_Costumes;
    /// <summary>
    /// Position in collection_Costumes, kept in range by increment and decrement and set by
    /// select_costume_race_LocalPlayer when a costume is found.
    /// </summary>
    private int index_costumes = 0;

    [Header("Capes prefabs (laisser un objet vide en 1er) :")]
    public GameObject[] collection_Capes_unitor;
    public GameObject[] collection_Capes_hommes;
    public GameObject[] collection_Capes_femmes;
    /// <summary>
    /// Null until init_collections_prefabs_courants assigns one of the three capes arrays; the
    /// other kinds work the same way.
    /// </summary>
    private GameObject[] collection_Capes_courant;
    /// <summary>
    /// Set and read only through setPrefabCourant and getPrefabCourant; the index methods never
    /// change it.
    /// </summary>
    private GameObject cape_courante;

    [Header("Sceptres prefabs (laisser un objet vide en 1er) :")]
    public GameObject[] collection_Sceptres_unitor;
    public GameObject[] collection_Sceptres_hommes;
    public GameObject[] collection_Sceptres_femmes;
    private GameObject[] collection_Sceptres_courant;
    private GameObject sceptre_courant;

    [Header("Bracelets Gauche prefabs (laisser un objet vide en 1er) :")]
    public GameObject[] collection_Bracelets_G_unitor;
    public GameObject[] collection_Bracelets_G_hommes;
    public GameObject[] collection_Bracelets_G_femmes;
    private GameObject[] collection_Bracelets_G_courant;
    private GameObject bracelet_G_courant;

    [Header("Bracelets Droit prefabs (laisser un objet vide en 1er) :")]
    public GameObject[] collection_Bracelets_D_unitor;
    public GameObject[] collection_Bracelets_D_hommes;
    public GameObject[] collection_Bracelets_D_femmes;
    private GameObject[] collection_Bracelets_D_courant;
    private GameObject bracelet_D_courant;

    [Header("Couronnes prefabs (laisser un objet vide en 1er) :")]
    public GameObject[] collection_Couronnes_unitor;
    public GameObject[] collection_Couronnes_hommes;
    public GameObject[] collection_Couronnes_femmes;
    private GameObject[] collection_Couronnes_courant;
    private GameObject couronne_courante;

    /* Variables constantes de types de prefabs */
    public const string type_prefab_cape = "capes";
    /// <summary>
    /// These five strings are the keys for every switch in this class and in
    /// AvatarClothesController.get_emplacement_prefab; any other string gives null, or no change in
    /// setPrefabCourant.
    /// </summary>
    public const string type_prefab_sceptre = "sceptres";
    public const string type_prefab_bracelet_G = "braceletG";
    public const string type_prefab_bracelet_D = "braceletD";
    public const string type_prefab_couronne = "couronnes";

    /* index de chaque element du vestiaire */

    private bool autorise_dans_scene = true;

    /// <summary>
    /// Objects rather than ints because get_index_type_prefab returns a reference: when
    /// increment_index_prefab sets integer.nb from 2 to 0, index_cape itself now holds 0.
    /// </summary>
    private Integer index_cape = new Integer(0);
    private Integer index_sceptre = new Integer(0);
    private Integer index_Bracelets_G = new Integer(0);
    private Integer index_Bracelets_D = new Integer(0);
    private Integer index_Couronnes = new Integer(0);

    public void set_autorise_dans_scene(bool autorise)
    {
        autorise_dans_scene = autorise;
    }
    public bool is_autorise_dans_scene()
    {
        return autorise_dans_scene;
    }

    /* methodes communes à tous les vestiaires */
    public void increment_index_costume()
    {
        index_costumes++;
        // With 4 costumes, index 3 becomes 4 and wraps to 0; with an empty array it stays at 0.
        if (index_costumes >= collection_Costumes.Length)
        {
            index_costumes = 0;
        }
    }

    public void decrement_index_costume()
    {
        index_costumes--;
        if (index_costumes < 0)
        {
            // Index 0 becomes -1 and wraps to the last costume; with an empty array this gives -1.
            index_costumes = collection_Costumes.Length-1;
        }
    }

    public int get_index_costume ()
    {
        return index_costumes;
    }

    public Costume_avatar select_costume_race_LocalPlayer(int no_costume)
    {
        // on recupere le genre et l'hierarchie du localplayer
        string genre = StaticSwitches.avatarGenre;
        // Genre and hierarchy are read from StaticSwitches at every call, so a change there takes
        // effect on the next selection.
        string hierarchie = StaticSwitches.avatarType;

        // on recupere à l'index passé en parametre le costume correspondant au genre et hierarchie du localplayer
        Costume_avatar current_costume = collection_Costumes[no_costume].get_costume_player(genre, hierarchie);
        if (current_costume != null)
        {
            // The index moves only when a costume comes back, so a null result keeps the previous
            // selection.
            index_costumes = no_costume;
        }
        return current_costume;
    }

    public void setPrefabCourant(string type_prefab, GameObject prefab)
    {
        // A type that matches no case is ignored and nothing is stored.
        switch (type_prefab)
        {
            case type_prefab_cape:
                cape_courante = prefab;
                break;
            case type_prefab_sceptre:
                sceptre_courant = prefab;
                break;
            case type_prefab_bracelet_G:
                bracelet_G_courant = prefab;
                break;
            case type_prefab_bracelet_D:
                bracelet_D_courant = prefab;
                break;
            case type_prefab_couronne:
                couronne_courante = prefab;
                break;
        }

    }

    public GameObject getPrefabCourant (string type_prefab)
    {
        switch (type_prefab)
        {
            case type_prefab_cape:
                return cape_courante;
            case type_prefab_sceptre:
                return sceptre_courant;
            case type_prefab_bracelet_G:
                return bracelet_G_courant;
            case type_prefab_bracelet_D:
                return bracelet_D_courant;
            case type_prefab_couronne:
                return couronne_courante;
            default:
                return null;
        }
    }

    private GameObject[] get_collection_courante_prefab(string type_prefab)
    {
        // Returns the array picked by init_collections_prefabs_courants, or null before that call
        // or for an unknown type.
        switch (type_prefab)
        {
            case type_prefab_cape:
                return collection_Capes_courant;
            case type_prefab_sceptre:
                return collection_Sceptres_courant;
            case type_prefab_bracelet_G:
                return collection_Bracelets_G_courant;
            case type_prefab_bracelet_D:
                return collection_Bracelets_D_courant;
            case type_prefab_couronne:
                return collection_Couronnes_courant;
            default:
                return null;
        }
    }

    private Integer get_index_type_prefab (string type_prefab)
    {
        switch (type_prefab)
        {
            case type_prefab_cape:
                return index_cape;
            case type_prefab_sceptre:
                return index_sceptre;
            case type_prefab_bracelet_G:
                return index_Bracelets_G;
            case type_prefab_bracelet_D:
                return index_Bracelets_D;
            case type_prefab_couronne:
                return index_Couronnes;
            default:
                return null;
        }
    }

    public void increment_index_prefab(string type_prefab)
    {
        // Needs one of the five type constants and a prior init_collections_prefabs_courants;
        // otherwise integer or collection is null and reading it throws.
        Integer integer = get_index_type_prefab(type_prefab);
        GameObject[] collection = get_collection_courante_prefab(type_prefab);

        integer.nb++;
        // With 3 prefabs, index 2 becomes 3 and wraps to 0; the same instance held in the field is
        // changed.
        if (integer.nb >= collection.Length)
        {
            integer.nb = 0;
        }
    }

    public void decrement_index_prefab(string type_prefab)
    {
        Integer integer = get_index_type_prefab(type_prefab);
        GameObject[] collection = get_collection_courante_prefab(type_prefab);

        integer.nb--;
        if (integer.nb < 0)
        {
            // Index 0 becomes -1 and wraps to Length - 1, so 2 for 3 prefabs.
            integer.nb = collection.Length - 1;
        }
    }

    public int get_index_prefab(string type_prefab)
    {
        Integer integer = get_index_type_prefab(type_prefab);
        return integer.nb;
    }

    // fct pour recupérer la bonne collection selon le type de prefab, le genre et l'hierarchie
    public GameObject[] get_collection_Prefab_courant(string type_prefab, string genre, string hierarchie)
    {
        // Same table for every kind: hierarchy "A" gives the unitor array for either genre, any
        // other hierarchy gives hommes for "M" and femmes for "F", and any other genre returns
        // null.
        switch (type_prefab)
        {
            case type_prefab_cape:
                // on recupere la collection de capes selon la hierarchie et le genre
                GameObject[] collection_Capes = null;
                // Example: genre "F" with hierarchy "B" falls to the default and returns
                // collection_Capes_femmes.
                switch(genre)
                {
                    case ("M"):
                        switch(hierarchie)
                        {
                            case ("A"):
                                collection_Capes = collection_Capes_unitor;
                                break;
                            default:
                                collection_Capes = collection_Capes_hommes;
                                break;
                        }
                        break;
                    case ("F"):
                        switch (hierarchie)
                        {
                            case ("A"):
                                collection_Capes = collection_Capes_unitor;
                                break;
                            default:
                                collection_Capes = collection_Capes_femmes;
                                break;
                        }
                        break;
                }
                return collection_Capes;
            // Sceptres, left and right bracelets and crowns follow the cape table, each with its
            // own three arrays.
            case type_prefab_sceptre:
                GameObject[] collection_Sceptres = null;
                switch (genre)
                {
                    case ("M"):
                        switch (hierarchie)
                        {
                            case ("A"):
                                collection_Sceptres = collection_Sceptres_unitor;
                                break;
                            default:
                                collection_Sceptres = collection_Sceptres_hommes;
                                break;
                        }
                        break;
                    case ("F"):
                        switch (hierarchie)
                        {
                            case ("A"):
                                collection_Sceptres = collection_Sceptres_unitor;
                                break;
                            default:
                                collection_Sceptres = collection_Sceptres_femmes;
                                break;
                        }
                        break;
                }
                return collection_Sceptres;
            case type_prefab_bracelet_G:
                GameObject[] collection_bracelets_G = null;
                switch (genre)
                {
                    case ("M"):
                        switch (hierarchie)
                        {
                            case ("A"):
                                collection_bracelets_G = collection_Bracelets_G_unitor;
                                break;
                            default:
                                collection_bracelets_G = collection_Bracelets_G_hommes;
                                break;
                        }
                        break;
                    case ("F"):
                        switch (hierarchie)
                        {
                            case ("A"):
                                collection_bracelets_G = collection_Bracelets_G_unitor;
                                break;
                            default:
                                collection_bracelets_G = collection_Bracelets_G_femmes;
                                break;
                        }
                        break;
                }
                return collection_bracelets_G;
            case type_prefab_bracelet_D:
                GameObject[] collection_Bracelets_D = null;
                switch (genre)
                {
                    case ("M"):
                        switch (hierarchie)
                        {
                            case ("A"):
                                collection_Bracelets_D = collection_Bracelets_D_unitor;
                                break;
                            default:
                                collection_Bracelets_D = collection_Bracelets_D_hommes;
                                break;
                        }
                        break;
                    case ("F"):
                        switch (hierarchie)
                        {
                            case ("A"):
                                collection_Bracelets_D = collection_Bracelets_D_unitor;
                                break;
                            default:
                                collection_Bracelets_D = collection_Bracelets_D_femmes;
                                break;
                        }
                        break;
                }
                return collection_Bracelets_D;
            // Crowns are the last kind; an unknown type falls through to the default below and
            // returns null.
            case type_prefab_couronne:
                GameObject[] collection_Couronnes = null;
                switch (genre)
                {
                    case ("M"):
                        switch (hierarchie)
                        {
                            case ("A"):
                                collection_Couronnes = collection_Couronnes_unitor;
                                break;
                            default:
                                collection_Couronnes = collection_Couronnes_hommes;
                                break;
                        }
                        break;
                    case ("F"):
                        switch (hierarchie)
                        {
                            case ("A"):
                                collection_Couronnes = collection_Couronnes_unitor;
                                break;
                            default:
                                collection_Couronnes = collection_Couronnes_femmes;
                                break;
                        }
                        break;
                }
                return collection_Couronnes;
            default:
                return null;
        }
    }

    public GameObject select_type_prefab_localPlayer(string type_prefab, int no_prefab)
    {
        // on recupere l'index de type prefab concerné et aussi la collection concernée
        Integer integer = get_index_type_prefab(type_prefab);
        GameObject[] collection = get_collection_courante_prefab(type_prefab);

        // Only the upper bound is checked: a value at or past the end returns null and leaves the
        // index unchanged, while a negative value throws IndexOutOfRangeException.
        if (no_prefab < collection.Length)
        {
            // on recupere l'objet prefab concerné
            GameObject currentObject = collection[no_prefab];
            
            // on met à jour l'index concerné
            integer.nb = no_prefab;
            // The returned entry can itself be null when that slot of the array is empty.
            return currentObject;
        }

        return null;
    }

    public void init_collections_prefabs_courants()
    {
        // Reads the player's current genre and hierarchy, so calling this again after they change
        // swaps in the matching arrays.
        string genre = StaticSwitches.avatarGenre;
        string hierarchie = StaticSwitches.avatarType;

        this.collection_Capes_courant = get_collection_Prefab_courant(Vestiaire.type_prefab_cape, genre, hierarchie);
        this.collection_Sceptres_courant = get_collection_Prefab_courant(Vestiaire.type_prefab_sceptre, genre, hierarchie);
        this.collection_Bracelets_G_courant = get_collection_Prefab_courant(Vestiaire.type_prefab_bracelet_G, genre, hierarchie);
        this.collection_Bracelets_D_courant = get_collection_Prefab_courant(Vestiaire.type_prefab_bracelet_D, genre, hierarchie);
        // The stored indexes are not reset, so they keep their old values against the newly chosen
        // arrays.
        this.collection_Couronnes_courant = get_collection_Prefab_courant(Vestiaire.type_prefab_couronne, genre, hierarchie);
    }
}
