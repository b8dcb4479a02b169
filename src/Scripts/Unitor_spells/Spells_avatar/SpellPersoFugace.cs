using UnityEngine;

// Marque un spell fugace : il n'est pas enregistre sur le serveur et, tant que ce script est actif,
// il disparait de lui-meme apres sa duree
public class SpellPersoFugace : MonoBehaviour
{
	// duree d'apparition du spell (s)
	public float duree = 3f;

	private float temps_apparition;

	void OnEnable ()
	{
		temps_apparition = Time.time;
	}

	void Update ()
	{
		if (Time.time - temps_apparition >= duree)
			gameObject.SetActive (false);
	}
}
