/*
 * Holds one timed step for a removable group: start second, duration, a derived end second, and
 * launched and finished flags that SequenceRemovables sets and resets.
 */
using UnityEngine;

[System.Serializable]
public class LancementRemovable {

	public string nom;
	public RemovableGroupSequence removable_group;
	public int temps_declenchement_secondes;
	public int duree_secondes;

	private int temps_fin_secondes;

	private bool spell_lance;
	private bool spell_termine;


	/// <summary>
	/// Call before get_temps_fin_secondes, or the end stays 0; start 5 plus duration 3 gives end 8.
	/// </summary>
	public void calculer_temps_fin()
	{
		this.temps_fin_secondes = temps_declenchement_secondes + duree_secondes;
	}

	public int get_temps_fin_secondes()
	{
		return this.temps_fin_secondes;
	}

	public void set_spell_lance(bool lance)
	{
		this.spell_lance = lance;
	}

	public bool is_spell_lance()
	{
		return this.spell_lance;
	}

	public void set_spell_termine(bool termine)
	{
		this.spell_termine = termine;
	}

	public bool is_spell_termine()
	{
		return this.spell_termine;
	}
}
