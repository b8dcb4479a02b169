using UnityEngine;

// Groupe de meshs d'un accessoire et ses modeles de materials
[System.Serializable]
public class Accessoire_MeshGroup
{
    public Material[] Modeles_Materials;
    public SkinnedMeshRenderer[] skinnedmeshs = new SkinnedMeshRenderer[0];
    public MeshRenderer[] meshs = new MeshRenderer[0];

    public Accessoire_MeshGroup(Material mat)
    {
        Modeles_Materials = new Material[] { mat };
    }

    // applique le modele de material no_modele sur les renderers du groupe
    public void appliquer_modele(int no_modele)
    {
        if (no_modele < 0 || no_modele >= Modeles_Materials.Length)
        {
            return;
        }
        foreach (SkinnedMeshRenderer smr in skinnedmeshs)
        {
            smr.material = Modeles_Materials[no_modele];
        }
        foreach (MeshRenderer mr in meshs)
        {
            mr.material = Modeles_Materials[no_modele];
        }
    }
}
