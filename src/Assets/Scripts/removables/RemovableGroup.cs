using UnityEngine;

[System.Serializable]
public class RemovableGroup {
	[Header("Nom du groupe de removables (obligatoire et unique) :")]
	public string nom;
	[Header("Droits :")]
	public bool droits_centralisateurs;
	[Header("Est fugace : action temporaire, n est pas inscrit dans la base de donnees")]
	public bool est_fugace;

	[Header("Groupe de removables :")]
	public GameObject[]	removables;
	[Header("Raccourci clavier :")]
	public string key_1;
	public string key_2;

	private bool is_active;
	private bool[] removables_actifs;

	public bool isactive(){
		return is_active;
	}

	public void setactive( bool actif){
		is_active = actif ;
	}

	public void enregistrer_groupe_removables_actifs(){

		removables_actifs = new bool[removables.Length];

		if (removables.Length > 0) {
			for ( int i = 0; i < removables.Length ; i++ ) {
				removables_actifs[i] = removables[i].activeSelf;
			}
		}
	}

	public void reinit_removables_actifs(){
		if (removables.Length > 0) {
			for ( int i = 0; i < removables.Length ; i++ ) {
				removables[i].SetActive( removables_actifs[i] );
			}
		}
	}

	public void activer_removables ( bool est_fugace ){
		if (removables != null) {
			foreach (GameObject go in removables) {
				if( go != null ){
					if (est_fugace) {
						//si l action n est pas record en db , on doit passer par un setactive false (qui annule tout) puis true (execute)
						go.SetActive (false);
						go.SetActive (true);
					} else {
						go.SetActive (!go.activeSelf);
					}
				}//if null
			}//foreach
		}//if removables null
	}

	/// <summary>
	/// Checks the rights
	/// </summary>
	/// <returns><c>true</c>, if rights was checked, <c>false</c> otherwise.</returns>
	public bool CheckRights(){

		//d'abord si ce sont des droits de centralisateur ou de développeur, on checke le level code
		switch (StaticSwitches.levelCode) {
		case "111111":	//on est en mode developpeur
			return( true );
			
		case "Centralisateur":	//mode centralisateur	
			if ( droits_centralisateurs ) {	//et ce groupe peut etre active par un centralisateur
				return( true ) ;
			}else{ return ( false );}	//sinon flop
			
		default:
			//si ce n'est ni un centralisateur ni un développeur :	
			return ( false ); //cas normal : r 'importe quel joueur n'est plus un developpeur dans le level code
		}
	}


}
