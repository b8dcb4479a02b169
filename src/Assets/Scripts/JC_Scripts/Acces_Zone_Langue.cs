using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Acces_Zone_Langue : MonoBehaviour
{
    // utilises par la classe d'administration des zones de langue : afficher le nom de la zone visitee
    public Zone_Langue_Controller zlc;
    public GameObject zone_langue;

    public Transform destination;
    private GameObject cam;
    private GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        cam = GameObject.FindWithTag("MainCamera");
        player = GameObject.FindWithTag("Player");
    }

    private void OnMouseUp()
    {
        if (cam)
        {
            StartCoroutine(acces_zone_avec_effet());
        }
        else
        {
            acces_zone();
        }
        
    }

    IEnumerator acces_zone_avec_effet()
    {
        cam.GetComponent<Animation>().Play();

        yield return new WaitForSeconds(1f);

        acces_zone();

        yield return new WaitForSeconds(0.05f);
    }

    private void acces_zone()
    {
        if (destination != null)
        {
            // teleportation vers la zone
            player.transform.position = destination.transform.position;

            // actualiser la zone de langue pour afficher son nom sur l'interface de communication (zone de dialogue)
            zlc.activer_zone(zone_langue);
        }
    }
}
