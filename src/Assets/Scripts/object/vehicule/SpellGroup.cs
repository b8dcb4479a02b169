/*
 * Names a set of GameObjects and switches them all on or off together, skipping null entries.
 */
using UnityEngine;

[System.Serializable]
public class SpellGroup
{
	[Header("Nom du groupe de spells (obligatoire et unique) :")]
	public string nom;
	[Header("Groupe de spells a activer :")]
	public GameObject[] spells;

	/* activer les spells du groupe */
	public void activer_spells(bool activer)
	{
		if (spells != null) {
			foreach (GameObject go in spells) {
				if (go != null) {
					go.SetActive (activer);
				}
			}
		}
	}
}
