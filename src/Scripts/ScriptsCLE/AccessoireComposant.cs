using UnityEngine;

/// <summary>
/// One part of an accessory. Its renderers are grouped by the name of their shared material, so
/// that every group can switch to the same model number together.
/// </summary>
[System.Serializable]
public class AccessoireComposant
{
    public string nom_objet;
    public GameObject objet;

    [Header("Groupes de Mesh pour l objet avec leurs differents modeles :")]
    public Accessoire_MeshGroup[] liste_groupes_meshs;

    // Methodes :
    public AccessoireComposant()
    {
        
    }

    /// <summary>
    /// Every group gets the same model number. No range check is done at this level.
    /// </summary>
    public void appliquer_modele_ComposantAccessoire(int no_modele)
    {
        // on boucle sur tous les MeshGroup pour passer à chacun le numero du Material a appliquer
        foreach (Accessoire_MeshGroup groupe in liste_groupes_meshs)
        {
            groupe.appliquer_modele(no_modele);
        }
    }

    public void attribuer_meshs_et_materials()
    {
        // on boucle sur tous les enfants du parent 'objet' pour recuperer les materials 
        // de tous les enfants dans une liste comman de materials
        scan_recursively_object_meshes_and_materials(objet.transform);
    }

    private void scan_recursively_object_meshes_and_materials(Transform obj)
    {
        // GetComponentsInChildren already walks the whole hierarchy, includes obj itself, and with
        // true also returns inactive children. One call therefore covers every renderer.
        foreach (Transform child in obj.GetComponentsInChildren<Transform>(true))
        {
            extract_meshes_objet(child);
        }
    }

    private void extract_meshes_objet(Transform obj)
    {
        // on recupere si existe un MeshRenderer ou un SkinnedMeshRenderer :
        Material mat_mr = get_meshrenderer_material(obj);
        if (mat_mr != null)
        {
            ajouter_a_liste_groupes_meshs(obj, mat_mr);
        }
        // If a transform has both a MeshRenderer and a SkinnedMeshRenderer, it is grouped once for
        // each material found.
        Material mat_smr = get_skinnedMeshrenderer_material(obj);
        if (mat_smr != null)
        {
            ajouter_a_liste_groupes_meshs(obj, mat_smr);
        }
    }

    private void ajouter_a_liste_groupes_meshs(Transform obj, Material mat)
    {
        
        // on boucle sur les groupes existants, et on test le materiel avec celui du 1er materiel du groupe
        bool groupe_trouve = false;
        foreach (Accessoire_MeshGroup g in liste_groupes_meshs)
        {
            // The key is the material name compared with the group's first model material. Two
            // materials with the same name share a group. Every group needs at least one entry in
            // Modeles_Materials, or this index throws.
            if (g.Modeles_Materials[0].name.Equals(mat.name))
            {
                groupe_trouve = true;
                // on ajoute le mesh dans le groupe selon son type
                affecter_mesh_au_groupeMeshs(obj, g);
                break;
            }
        }

        // si on a pas trouvé de groupe correspondant, on en cree un, on ajoute le mesh au groupe
        // et on ajoute le groupe à la liste des groupes
        if (!groupe_trouve)
        {
            // creation de l instance du groupe
            Accessoire_MeshGroup new_groupe = new Accessoire_MeshGroup(mat);

            // ajout du mesh au groupe
            int old_size = this.liste_groupes_meshs.Length;
            // The array grows by one for each new group. For example, 3 groups become 4, and the
            // new group lands at index 3.
            Accessoire_MeshGroup[] new_liste_groupes = new Accessoire_MeshGroup[old_size + 1];
            if (old_size > 0)
            {
                for (int i = 0; i < old_size; i++)
                {
                    new_liste_groupes[i] = this.liste_groupes_meshs[i];
                }
            }
            new_liste_groupes[old_size] = new_groupe;
            this.liste_groupes_meshs = new_liste_groupes;
            // The renderer is added after the group is stored, so later renderers with the same
            // material name find this group.
            affecter_mesh_au_groupeMeshs(obj, new_groupe);
        }
    }

    private void affecter_mesh_au_groupeMeshs(Transform obj, Accessoire_MeshGroup groupe_meshs)
    {
        // on test si le mesh est un skin ou un simple mesh
        SkinnedMeshRenderer skinmr = obj.GetComponent<SkinnedMeshRenderer>();
        if (skinmr != null)
        {
            // Both renderer arrays grow by one copy per addition. Running the scan again appends
            // to the existing arrays instead of rebuilding them.
            int old_size = groupe_meshs.skinnedmeshs.Length;
            SkinnedMeshRenderer[] new_skins = new SkinnedMeshRenderer[old_size + 1];
            if (groupe_meshs.skinnedmeshs.Length > 0)
            {
                for (int i = 0; i < groupe_meshs.skinnedmeshs.Length; i++)
                {
                    new_skins[i] = groupe_meshs.skinnedmeshs[i];
                }
            }
            new_skins[old_size] = obj.GetComponent<SkinnedMeshRenderer>();
            groupe_meshs.skinnedmeshs = new_skins;
        }
        MeshRenderer mr = obj.GetComponent<MeshRenderer>();
        if (mr != null)
        {
            int old_size = groupe_meshs.meshs.Length;
            MeshRenderer[] new_meshs = new MeshRenderer[old_size + 1];
            if (groupe_meshs.meshs.Length > 0)
            {
                for (int i = 0; i < groupe_meshs.meshs.Length; i++)
                {
                    new_meshs[i] = groupe_meshs.meshs[i];
                }
            }
            new_meshs[old_size] = obj.GetComponent<MeshRenderer>();
            groupe_meshs.meshs = new_meshs;
        }
    }

    private Material get_meshrenderer_material(Transform obj)
    {
        MeshRenderer mr = obj.GetComponent<MeshRenderer>();
        if (mr != null)
        {
            // sharedMaterial keeps the asset's own name. Reading material would create a
            // per-renderer copy with a different name, which would break the name match.
            return mr.sharedMaterial;
            
        }
        return null;
    }

    private Material get_skinnedMeshrenderer_material(Transform obj) 
    {
        SkinnedMeshRenderer skinmr = obj.GetComponent<SkinnedMeshRenderer>();
        if (skinmr != null)
        {
            return skinmr.sharedMaterial;
          
        }
        return null;
    }
}
