/*
 * Saves which objects in a group are active, flips each object's active state, and can restore the
 * saved states.
 */
using UnityEngine;

[System.Serializable]
public class RemovableGroupSequence {

	[Header("Groupe de removables :")]
	public GameObject[] removables;

	/// <summary>
	/// Filled only by enregistrer_groupe_removables_actifs, and reinit_removables_actifs reads it
	/// by index, so saving must run before restoring.
	/// </summary>
	private bool[] removables_actifs; 

	public void enregistrer_groupe_removables_actifs()
	{
		this.removables_actifs = new bool[this.removables.Length];

		if(this.removables.Length > 0)
		{
			for(int i = 0; i < this.removables.Length; i++)
			{
				this.removables_actifs[i] = this.removables[i].activeSelf;
			}
		}
	}

	public void reinit_removables_actifs()
	{
		if(this.removables.Length > 0)
		{
			for(int i = 0; i < this.removables.Length; i++)
			{
				this.removables[i].SetActive(this.removables_actifs[i]);
			}
		}
	}

	public void activer_removables()
	{
		foreach ( GameObject removable in this.removables )
		{
			// Toggles rather than only activating, so an inactive object becomes active and an
			// active one becomes inactive.
			removable.SetActive(!removable.activeSelf);
		}
	}
}
