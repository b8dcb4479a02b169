using UnityEngine;
using UnityEngine.UI;

public class PlayerProfile : MonoBehaviour {
	public DashboardController dashboard;
	public Text player_name;
	
	//pour centraliser un joueur via profil joueur
	public void centralise() {
		dashboard.activer_spell( player_name.text );
	}
}
