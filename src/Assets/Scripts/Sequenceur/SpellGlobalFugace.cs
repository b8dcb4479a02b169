using UnityEngine;

public class SpellGlobalFugace : MonoBehaviour
{
	public float temps_fugace;

	// le spell disparait de lui meme apres temps_fugace secondes
	void Start () {
		Destroy(base.gameObject, this.temps_fugace);
	}
}
