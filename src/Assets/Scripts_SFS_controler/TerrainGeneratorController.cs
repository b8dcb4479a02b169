using UnityEngine;

public class TerrainGeneratorController : MonoBehaviour
{
	public void generer_theme(string nom_scene)
	{
	}

	public bool is_generation_finished()
	{
		return true;
	}
}
