/*
 * Applies one shared model number to every component of an accessory and lets the player step
 * through the models. The number of models is read from the first mesh group of the first
 * component, in Awake and again after a scan. Setting scanner_prefab to true makes the next Update
 * rebuild each component's mesh groups from its object's children and then recount. Next and
 * previous keep index_accessoire between 0 and the count minus one, and apply that index to all
 * components.
 */
using UnityEngine;

public class Accessoire_Material_Controller : MonoBehaviour
{

    [Header("Scan de l objet pour affectation meshs :")]
    public bool scanner_prefab;


    [Header("Listes des objets composants l accessoire :")]
    public AccessoireComposant[] liste_composants;

    private int index_accessoire = 0;
    /// <summary>
    /// Stays 0 until a count is read; while it is 0, next and previous do nothing.
    /// </summary>
    private int nb_modeles;

    private void Awake()
    {
        init_nb_modeles();
    }

    private void Start()
    {

    }

    private void Update()
    {
        if (scanner_prefab == true)
        {
            // Cleared before scanning so the rescan runs once each time the flag is set.
            scanner_prefab = false;

            foreach (AccessoireComposant composant in liste_composants)
            {
                composant.attribuer_meshs_et_materials();
            }
            init_nb_modeles();
        }
    }


    public int get_index_accessoire ()
    {
        return index_accessoire;
    }

    private void init_nb_modeles()
    {
      // If either list is empty, nb_modeles keeps its previous value; the count from this one
      // group is the one used for wrapping every component.
      if ((liste_composants.Length > 0) && (liste_composants[0].liste_groupes_meshs.Length > 0))
        {
            nb_modeles = liste_composants[0].liste_groupes_meshs[0].Modeles_Materials.Length;
        }
        
    }
    public void appliquer_modele_Accessoire(int no_modele)
    {
        // si on a pas encore initialisé le nb de modeles, on l'init
        if (nb_modeles == 0)
        {
            init_nb_modeles();
        }

        // s'il contient au moins 1 modele, on boucle sur tous les accessoires pour leur 
        // appliquer le modele voulu
        if (nb_modeles > 0)
        {
            // on boucle sur les objets composants l accessoire 
            foreach (AccessoireComposant composant in liste_composants)
            {
                composant.appliquer_modele_ComposantAccessoire(no_modele);
            }
        }
        
    }

    public void appliquer_modele_accessoire_next()
    {
        if (nb_modeles > 0)
        {
            index_accessoire++;
            // With 3 models, index 2 becomes 3 and wraps to 0.
            if (index_accessoire >= nb_modeles)
            {
                index_accessoire = 0;
            }
            appliquer_modele_Accessoire(index_accessoire);
        }
        
    }

    public void appliquer_modele_accessoire_prev()
    {
        if (nb_modeles > 0)
        {
            index_accessoire--;
            if (index_accessoire < 0)
            {
                // With 3 models, index 0 becomes -1 and wraps to 2.
                index_accessoire = nb_modeles - 1;
            }
            appliquer_modele_Accessoire(index_accessoire);
        }
    }
}
