using UnityEngine;

public class ItemsSpellsController : MonoBehaviour
{
	public static bool spells__actifs = false;
	public ListeGlobalSpells liste_groupspells_items;

	public void activer_spell(string nom)
	{
	}
}
