using UnityEngine;

// Material d'origine d'un groupe de meshs et son material de dematerialisation
[System.Serializable]
public class Modele_Material
{
	public Material mat_origine;
	public Material mat_demat;
}

// Groupe de renderers de l'avatar partageant le meme material d'origine (a la meme position),
// remplace par le material de dematerialisation pendant StartFadeOut / StartFadeIn puis rendu
[System.Serializable]
public class Demat_MeshGroup
{
	public Modele_Material Modele_Material = new Modele_Material ();
	public SkinnedMeshRenderer[] skinnedmeshs = new SkinnedMeshRenderer[0];
	public MeshRenderer[] meshs = new MeshRenderer[0];
	private int position;

	public Demat_MeshGroup (Material mat, int position)
	{
		Modele_Material.mat_origine = mat;
		this.position = position;
	}

	public int get_position ()
	{
		return position;
	}

	/* placer le material de dematerialisation sur les renderers du groupe */
	public Material[] affecter_material_demat ()
	{
		Shader shader = PlayerTeleportFadeGlobal.is_demat_ether ? PlayerTeleportFadeGlobal.shader_fade_teleport_ether : PlayerTeleportFadeGlobal.shader_fade_teleport;
		Material mat_demat = new Material (shader);
		mat_demat.name = Modele_Material.mat_origine.name;
		mat_demat.mainTexture = Modele_Material.mat_origine.mainTexture;
		mat_demat.SetTexture ("_DissolveTex", PlayerTeleportFadeGlobal.texture_fade_teleport);
		Modele_Material.mat_demat = mat_demat;
		affecter_material (mat_demat);
		return new Material[] { mat_demat };
	}

	/* remettre le material d'origine */
	public void affecter_material_origine ()
	{
		affecter_material (Modele_Material.mat_origine);
	}

	/* remplacer le material d'origine s'il porte la texture cible */
	public void remplacer_materiaux__origine (Texture texture_cible, Material material_remplacement)
	{
		if (Modele_Material.mat_origine.mainTexture == texture_cible) {
			Modele_Material.mat_origine = material_remplacement;
			affecter_material (material_remplacement);
		}
	}

	private void affecter_material (Material mat)
	{
		foreach (SkinnedMeshRenderer smr in skinnedmeshs)
			affecter_material (smr, mat);
		foreach (MeshRenderer mr in meshs)
			affecter_material (mr, mat);
	}

	private void affecter_material (Renderer renderer, Material mat)
	{
		if (renderer == null)
			return;
		Material[] mats = renderer.sharedMaterials;
		if (position < mats.Length) {
			mats [position] = mat;
			renderer.sharedMaterials = mats;
		}
	}
}
