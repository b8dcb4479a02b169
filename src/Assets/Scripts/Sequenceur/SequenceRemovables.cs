using UnityEngine;

public class SequenceRemovables : MonoBehaviour {

	public int duree_totale_secondes;


	[Header("Sequence de removables a lancer :")]
	public LancementRemovable[] liste_removables;


	// gestion timings
	private bool debuter_sequence;
	private float timer;



	/// <summary>
	/// End times are cached once here. Awake runs before the first OnEnable, so they exist before
	/// any sequence starts.
	/// </summary>
	void Awake()
	{
		this.init_removables();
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


			// Thresholds compare the rounded timer, so a trigger at 3 s fires once the timer
			// passes 2.5 s. Finished entries are skipped, so each one fires at most once per
			// enable.
			foreach(LancementRemovable removable_sequence in this.liste_removables)
			{
				// test s'il est temps d'activer le removables
				if( !removable_sequence.is_spell_termine() )
				{
					if( !removable_sequence.is_spell_lance() )
					{
						// si on a dépassé le seuil de temps pour declencher le spell
						if(secondesArrondies >= removable_sequence.temps_declenchement_secondes)
						{
							// activation des removables
							removable_sequence.removable_group.activer_removables();
							removable_sequence.set_spell_lance(true);
						}
					}// fin if spell lance
					else // ceatins que le spell_lance est true, veirfioer si on doit le desactiver
					{
						// The end is only checked from the frame after launch, so a zero duration
						// still keeps the group active for at least one frame.
						if(secondesArrondies >= removable_sequence.get_temps_fin_secondes())
						{
							// desactivation des spells
							removable_sequence.removable_group.activer_removables();
							removable_sequence.set_spell_lance(false);
							removable_sequence.set_spell_termine(true);
						}
					}
				}// fin if spell termine
				
			} // fin boucle foreach


			// si on a dépassé le temps total, on arrete cet objet
			// donc tous les index reviennent a false
			if(secondesArrondies >= this.duree_totale_secondes)
			{
				// Disabling runs OnDisable, which resets the groups. Re-enabling restarts the
				// timer from zero via OnEnable.
				base.gameObject.SetActive(false);
			}
			
		} // fin si on doit debuter la sequence
		
	}


	void OnEnable()
	{
		this.init_sequenceur();

		// on est censé activer cet objet si on a besoin de lancer la sequence, donc on debute
		this.debuter_sequence = true;
	}

	void OnDisable()
	{
		foreach(LancementRemovable removable_sequence in this.liste_removables)
		{
			removable_sequence.removable_group.reinit_removables_actifs();
		}
		
		// puisque on va désactiver cet objet, il faut arreter le bool debuter_sequence
		this.debuter_sequence = false;
		
	}

	private void init_removables()
	{
		foreach(LancementRemovable removable_sequence in this.liste_removables)
		{
			removable_sequence.removable_group.enregistrer_groupe_removables_actifs();
			removable_sequence.calculer_temps_fin();
			
		}
	}

	private void init_sequenceur()
	{
		// init du timer
		this.timer = 0;

		foreach( LancementRemovable removable_sequence in this.liste_removables)
		{
			removable_sequence.removable_group.reinit_removables_actifs();
			removable_sequence.set_spell_lance(false);
			removable_sequence.set_spell_termine(false);
		}
	}

}
