/*
 * Holds one spell launch's settings, plus a private launched flag that is set and read only
 * through its two methods.
 */
using UnityEngine;

[System.Serializable]
public class LancementSpell
{
	public string nom;
	public GameObject emplacement;
	public GameObject spell;
	
	public int temps_declenchement_secondes;
	public int duree_secondes;
	
	private bool spell_lance;
	
	
	public void set_spell_lance(bool lance)
	{
		this.spell_lance = lance;
	}
	
	public bool is_spell_lance()
	{
		return this.spell_lance;
	}
}
