/*
 * Dresses the avatar by swapping the materials of the lower and upper body SkinnedMeshRenderers,
 * placing a garment prefab under a slot and showing a cape. Start saves each body's first material
 * so porter_costume_origine can put it back later. A costume hides the original accessories, and
 * the original outfit shows them again. After each costume change, the body textures are read
 * again so the getters report the applied materials. get_emplacement_prefab turns a Vestiaire type
 * constant into the slot object where that kind of prefab belongs.
 */
using UnityEngine;

public class AvatarClothesController : MonoBehaviour
{
    // Les corps avec leurs materials origines pour pouvoir les déshabiller aprés :
    Material material_origine_lower_body;
    /// <summary>
    /// Both are saved in Start from the body renderers; each is null when its part has no
    /// SkinnedMeshRenderer.
    /// </summary>
    Material material_origine_upper_body;

    [Header("Costume/habits :")]
    public GameObject lower_body;
    public GameObject upper_body;
    /// <summary>
    /// Shown with the original outfit and hidden whenever a costume is put on.
    /// </summary>
    public GameObject[] accessoires_origine;
    [Header("Habit :")]
    public GameObject emplacement_habit;
    [Header("Cape :")]
    public GameObject emplacement_cape;
    [Header("Acessoires :")]
    public GameObject emplacement_sceptre;
    public GameObject emplacement_braceletG;
    public GameObject emplacement_braceletD;
    public GameObject emplacement_couronne;

    /// <summary>
    /// mainTexture of each body's current material, read in Start and again at the end of every
    /// porter_costume call.
    /// </summary>
    private Texture texture_lower_body;
    private Texture texture_upper_body;

    /* Fonctions utiles
     */

    public Material get_material_origine_lower_body ()
    {
        return material_origine_lower_body;
    }

    public Material get_material_origine_upper_body()
    {
        return material_origine_upper_body;
    }

    void Start()
    {
        material_origine_lower_body = get_body_material(lower_body);
        material_origine_upper_body = get_body_material(upper_body);
        set_texture_lower_body();
        set_texture_upper_body();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public GameObject get_emplacement_prefab(string type_prefab)
    {
        // Keys are the Vestiaire type constants, for example "capes" gives emplacement_cape; any
        // other string returns null.
        switch (type_prefab)
        {
            case Vestiaire.type_prefab_cape:
                return emplacement_cape;
            case Vestiaire.type_prefab_sceptre:
                return emplacement_sceptre;
            case Vestiaire.type_prefab_bracelet_G:
                return emplacement_braceletG;
            case Vestiaire.type_prefab_bracelet_D:
                return emplacement_braceletD;
            case Vestiaire.type_prefab_couronne:
                return emplacement_couronne;
            default:
                return null;
        }
    }

    private void set_object_material(GameObject objet, Material material_injecte)
    {
        // Only a SkinnedMeshRenderer is changed; an object without one keeps its look.
        SkinnedMeshRenderer smr = objet.GetComponent<SkinnedMeshRenderer>();
        if (smr != null)
        {
            smr.material = material_injecte;
        }
    }

    // Recupere le material de base pour pouvoir remettre le corps en nu
    private Material get_body_material(GameObject body_part)
    {
        SkinnedMeshRenderer smr = body_part.GetComponent<SkinnedMeshRenderer>();
        if(smr != null)
        {
            Material mat = smr.material;
            if(mat != null)
            {
                return mat;
            }
           
        }
        return null;
    }

    private void activer_accessoires_origine(bool actif)
    {
        foreach (GameObject acc in accessoires_origine)
        {
            acc.SetActive(actif);
        }
    }

    public void porter_costume_origine()
    {
        // Puts back the materials saved in Start, then hides the garment slot and shows the
        // original accessories again.
        set_object_material(this.lower_body, material_origine_lower_body);
        set_object_material(this.upper_body, material_origine_upper_body);
        reinit_habit_origine();
    }

    public void reinit_habit_origine()
    {
        if(emplacement_habit  != null)
        {
            emplacement_habit.SetActive(false);
        }
        activer_accessoires_origine(true);
        
    }

    public Texture get_texture_lower_body()
    {
        return texture_lower_body;
    }

    private void set_texture_lower_body()
    {
        SkinnedMeshRenderer smr = this.lower_body.GetComponent<SkinnedMeshRenderer>();
        if (smr != null)
        {
            this.texture_lower_body = smr.material.mainTexture;
        }
    }

    public Texture get_texture_upper_body()
    {
        return texture_upper_body;
    }

    private void set_texture_upper_body()
    {
        SkinnedMeshRenderer smr = this.upper_body.GetComponent<SkinnedMeshRenderer>();
        if (smr != null)
        {
            this.texture_upper_body = smr.material.mainTexture;
        }
    }

    public void porter_costume(Material costume_lower_body, Material costume_upper_body, GameObject habit)
    {
        
        // Both null means no costume, so the original outfit returns; if only one is null, that
        // null is still assigned to its body part.
        if((costume_lower_body == null) && (costume_upper_body == null))
        {
            porter_costume_origine();
            
        } else
        {
            // on change les textures des corps :
            set_object_material(this.lower_body, costume_lower_body);
            set_object_material(this.upper_body, costume_upper_body);

            // on gere les activations / desactivations des accessoires
            activer_accessoires_origine(false);

            // on gere le placement des habits
            // si on a pas d'habit en parametre, on desactivte l'habit
            if (emplacement_habit != null)
            {
                if(habit != null)
                {
                    // on place le nouvel habit après avoir detruit le precedent s'il existait
                    GameObject old_habit = Tools_modele.FindInDirectChildrenwithTag(emplacement_habit, "Avatar_accessoire");
                    if(old_habit != null)
                    {
                        DestroyImmediate(old_habit);
                    }

                    // The new garment becomes a child of the slot, and the slot is then switched
                    // on to show it.
                    Instantiate(habit, emplacement_habit.transform);
                    emplacement_habit.SetActive(true);
                } else
                {
                    emplacement_habit.SetActive(false);
                }
            }

        }
        // init textures :
        set_texture_lower_body();
        // The texture getters are refreshed on every path, including the return to the original
        // outfit.
        set_texture_upper_body();
    }

    

    private void activer_cape_courte(bool actif)
    {
        emplacement_cape.SetActive(actif);
    }

    public void porter_cape_courte(Material cape_courte_material)
    {
        
        // A null material hides the cape slot; otherwise the material goes on the slot's own
        // renderer before the slot is shown.
        if(cape_courte_material == null)
        {
            // desactiver la cape
            activer_cape_courte(false);
        } else
        {
            
            set_object_material(emplacement_cape, cape_courte_material);
            activer_cape_courte(true);
        }
    }
}
