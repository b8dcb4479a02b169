/*
 * Shows at most one language zone: activer_zone enables the given object and disables every other
 * entry of Zones_langues, and desactiver_zones hides them all.
 */
using UnityEngine;
using UnityEngine.UI;

public class Zone_Langue_Controller : MonoBehaviour {

	public GameObject[] Zones_langues;

	// Use this for initialization
	void Start () {
	
	}

	public void activer_zone(GameObject zone_a_activer){
		foreach (GameObject zone_langue in Zones_langues){
			if (zone_langue == zone_a_activer){
				zone_langue.SetActive(true);
			}else{
				zone_langue.SetActive(false);
			}
		}
	}

	public void desactiver_zones(){
		foreach (GameObject zone_langue in Zones_langues){
			zone_langue.SetActive(false);
		}
	}
}
