using UnityEngine;

// Ciel de la camera principale : les moments de la journee se suivent dans l'ordre de la liste
public class SkyboxSwitch : MonoBehaviour
{
	public Material[] liste_skyboxes;
	private int no_skybox;

	public void next_time()
	{
		no_skybox = (no_skybox + 1) % liste_skyboxes.Length;
		RenderSettings.skybox = liste_skyboxes[no_skybox];
	}
}
