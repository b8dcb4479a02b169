/*
 * Builds a random height-field mesh over several frames. generer_theme clears the finished flag
 * and starts a coroutine that fills a grid of Perlin heights, yielding every lignes_par_frame
 * rows. It then adds two triangles per cell and puts the mesh, a renderer and a collider on a new
 * GameObject. Callers poll is_generation_finished until the coroutine sets the flag again.
 */
using System.Collections;
using UnityEngine;

// Composant de l'objet "ntwkCtrl" : genere le terrain aleatoire d'une scene (options generation_aleatoire_terrain),
// hauteurs tirees d'un bruit de Perlin a graine aleatoire, quelques lignes par frame
public class TerrainGeneratorController : MonoBehaviour
{
	public int resolution = 65;
	public float taille = 200f;
	public float hauteur_max = 15f;
	public float echelle_bruit = 0.03f;
	public int lignes_par_frame = 8;

	bool generation_terminee = true;

	public void generer_theme(string nom_scene)
	{
		generation_terminee = false;
		StartCoroutine(generer(nom_scene));
	}

	public bool is_generation_finished()
	{
		return generation_terminee;
	}

	IEnumerator generer(string nom_scene)
	{
		GameObject terrain = new GameObject("Terrain_" + nom_scene);
		float graine_x = Random.Range(0f, 10000f);
		float graine_z = Random.Range(0f, 10000f);
		// With taille 200 and resolution 65, pas is 3.125 and the grid spans -100 to 100.
		// resolution must be at least 2, and at most 255 to stay within Unity's default 16-bit
		// mesh index format.
		float pas = taille / (resolution - 1);
		Vector3[] sommets = new Vector3[resolution * resolution];
		for (int z = 0; z < resolution; z++)
		{
			for (int x = 0; x < resolution; x++)
			{
				float h = Mathf.PerlinNoise(graine_x + x * pas * echelle_bruit, graine_z + z * pas * echelle_bruit) * hauteur_max;
				sommets[z * resolution + x] = new Vector3(x * pas - taille / 2f, h, z * pas - taille / 2f);
			}
			// With 8 rows per frame, the loop yields after rows 7, 15, up to 63, which gives 8
			// pauses for 65 rows.
			if (z % lignes_par_frame == lignes_par_frame - 1)
				yield return null;
		}

		int[] triangles = new int[(resolution - 1) * (resolution - 1) * 6];
		int t = 0;
		for (int z = 0; z < resolution - 1; z++)
			for (int x = 0; x < resolution - 1; x++)
			{
				int i = z * resolution + x;
				// Each cell (x, z) gives the triangles i, i+resolution, i+1 and i+1, i+resolution,
				// i+resolution+1. Both are clockwise seen from above, so they face up.
				triangles[t++] = i; triangles[t++] = i + resolution; triangles[t++] = i + 1;
				triangles[t++] = i + 1; triangles[t++] = i + resolution; triangles[t++] = i + resolution + 1;
			}

		Mesh mesh = new Mesh();
		mesh.name = terrain.name;
		mesh.vertices = sommets;
		mesh.triangles = triangles;
		terrain.AddComponent<MeshFilter>().sharedMesh = mesh;
		terrain.AddComponent<MeshRenderer>();
		terrain.AddComponent<MeshCollider>().sharedMesh = mesh;
		generation_terminee = true;
	}
}
