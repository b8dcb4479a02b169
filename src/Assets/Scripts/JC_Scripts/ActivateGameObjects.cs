using UnityEngine;


/// <summary>
/// Serializable so each group can be filled in from the inspector array on ActivateGameObjects.
/// </summary>
[System.Serializable]
public class GroupObjectsToActivate
{
    [Header("Nom du groupe d'objets a activer :")]
    public string nom;


    [Header("Groupe d objets :")]
    public GameObject[] gameobjects;


    /// <summary>
    /// key_1 must be held while key_2 is pressed. Both are Unity Input key names.
    /// </summary>
    [Header("Raccourci clavier :")]
    public string key_1;
    public string key_2;


    /// <summary>
    /// Starts false and flips on each toggle through activer_removablegroup.
    /// </summary>
    private bool is_active;

    public bool isactive()
    {
        return is_active;
    }

    public void setactive(bool actif)
    {
        is_active = actif;
    }
}


public class ActivateGameObjects : MonoBehaviour
{
    public bool activer_par_raccourci;

    [Header("Objets a activer :")]
    public GroupObjectsToActivate[] groupes_objets_a_activer;

    [Header("Type d activation :")]
    public bool activer_par_trigger = true;

    private GameObject local_player;


    void Awake()
    {
        // on recupere le game object du local player
        local_player = GameObject.Find("LocalPlayer");
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // si on a active la declanchement par raccourcis
        if (activer_par_raccourci)
        {
            // on check tous les groupes_objets
            foreach (GroupObjectsToActivate gota in groupes_objets_a_activer)
            {
                // GetKey is true every frame key_1 is held, but GetKeyDown is true only on the
                // frame key_2 goes down, so one press toggles the group once.
                if (Input.GetKey(gota.key_1) && Input.GetKeyDown(gota.key_2))
                {
                    activer_removablegroup(gota);
                }
            }
        }
    }
    
    // when the player touches the box
    void OnTriggerEnter(Collider other)
    {
        // si l'avatar local touche la boite
        // ou si le vehicule sur lequel est monte l'avatar local passe dans la boite
        if (activer_par_trigger && (other.gameObject == local_player || other.gameObject == VehiculeSeatController.vehicule_linked_to_player))
        {
            // Entering the trigger toggles every group at once, not only one.
            foreach (GroupObjectsToActivate gota in groupes_objets_a_activer)
            {
                activer_removablegroup(gota);
            }
        }            
    }


    /// <summary>
    /// Both branches invert each object's own activeSelf, so the objects swap from whatever state
    /// they had in the scene. A group that mixes active and inactive objects stays mixed, with each
    /// side reversed.
    /// </summary>
    private void activer_removablegroup(GroupObjectsToActivate remgroup)
    {
        if (remgroup.isactive())
        {
            remgroup.setactive(false);

            // on les inverse
            foreach (GameObject gameObject in remgroup.gameobjects)
            {
                // on les inverse
                gameObject.SetActive(!gameObject.activeSelf);
            }
        }
        else
        {
            remgroup.setactive(true);

            // on les inverse
            foreach (GameObject gameObject in remgroup.gameobjects)
            {
                // on les inverse
                gameObject.SetActive(!gameObject.activeSelf);
            }
        }
    }



    // petit truc net
    void activer_removable_remote(string nom)
    {
        // An unknown name does nothing. The group's is_active flag is not flipped here, only the
        // objects.
        GroupObjectsToActivate gota = get_removablegroup(nom);

        if (gota != null)
        {
            // on les inverse
            foreach (GameObject gameObject in gota.gameobjects)
            {
                // on les inverse
                gameObject.SetActive(!gameObject.activeSelf);
            }
        }
    }


    /// <summary>
    /// Returns the first group whose nom matches exactly (case-sensitive), or null if none does.
    /// </summary>
    private GroupObjectsToActivate get_removablegroup (string nom)
    {
        foreach (GroupObjectsToActivate gota in groupes_objets_a_activer)
        {
            if (gota.nom.Equals(nom))
            {
                return gota;
            }
        }
        return null;
    }
}
