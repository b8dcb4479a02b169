using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Activating this object starts the sequence. Each entry of liste_spells is instantiated once,
/// when the rounded elapsed time reaches its trigger second. After duree_totale_secondes the object
/// switches itself off, which destroys everything it spawned.
/// </summary>
public class SequenceSpells : MonoBehaviour {

	public int duree_totale_secondes;
	
	
	[Header("Sequence de spells a lancer :")]
	public LancementSpell[] liste_spells;


	private List<GameObject> list_prefabs_lances;
	
	// gestion timings
	private bool debuter_sequence;
	private float timer;
	
	
	// Use this for initialization
	void Awake () 
	{
		this.init_sequenceur();
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// si on doit debuter la seqeunce
		if( this.debuter_sequence )
		{
			// incrementation du timer
			this.timer += Time.deltaTime;
			
			// on calcul le nb de secondes arrondie
			int secondesArrondies = Mathf.RoundToInt( this.timer );
			
			
			// Rounding goes to the nearest second, so a spell set at 2 s fires as soon as the
			// timer reaches 1.5 s. The is_spell_lance flag keeps it from firing again on later
			// frames.
			foreach(LancementSpell spell_sequence in this.liste_spells)
			{
				// si on a dépassé le seuil de temps pour declencher le spell
				// et si le spell n'est pas null
				if( !spell_sequence.is_spell_lance() && secondesArrondies >= spell_sequence.temps_declenchement_secondes && spell_sequence.spell != null)
				{
					
					Transform parent_spell = null;
					
					// s'il y a un emplacement defini alors on met le spell en enfant de ce dernier
					if(spell_sequence.emplacement != null)
					{
						parent_spell = spell_sequence.emplacement.transform;
					
					}
					
					GameObject new_spell = Object.Instantiate(spell_sequence.spell, parent_spell);
					
					spell_sequence.set_spell_lance(true);
					this.list_prefabs_lances.Add(new_spell);
				} 
			}

			
			// si on a dépassé le temps total, on arrete cet objet
			// donc tous les index reviennent a false
			if(secondesArrondies >= this.duree_totale_secondes)
			{
				// SetActive(false) runs OnDisable, which destroys the spawned spells. OnEnable
				// resets the flags and timer when the object is activated again. If
				// duree_totale_secondes is 0 or less, this happens on the first Update, right
				// after the second-0 spells are created.
				base.gameObject.SetActive(false);
			}
			
		} // fin si on doit debuter la sequence
		
	}
	
	
	void OnEnable()
	{
		// On first activation Awake and OnEnable both run, so init runs twice. It only resets
		// state, so the second call changes nothing.
		this.init_sequenceur();
		
		// on est censé activer cet objet si on a besoin de lancer la sequence, donc on debute
		this.debuter_sequence = true;
	}
	
	void OnDisable()
	{
		// on destroy defenitivement tous les objets instanties
		foreach(GameObject new_spell in this.list_prefabs_lances)
		{
			if(new_spell != null)
			{
				// DestroyImmediate removes the instances during OnDisable itself rather than at
				// the end of the frame.
				GameObject.DestroyImmediate(new_spell);
			}
			
		}
		
		// puisque on va désactiver cet objet, il faut arreter le bool debuter_sequence
		this.debuter_sequence = false;
		
	}
	
	private void init_sequenceur()
	{
		// init du timer
		this.timer = 0;
		this.list_prefabs_lances = new List<GameObject>();
		
		foreach(LancementSpell spell_sequence in this.liste_spells)
		{
            if (spell_sequence.spell != null)
            {
                if (spell_sequence.spell.GetComponent<SpellGlobalFugace>() != null)
                {
                    // This writes to the referenced spell object before it is instantiated, so
                    // every later instance copies this duration.
                    spell_sequence.spell.GetComponent<SpellGlobalFugace>().temps_fugace = spell_sequence.duree_secondes;
                }
            }
			
			spell_sequence.set_spell_lance(false);
		}
		
	}
	
}
