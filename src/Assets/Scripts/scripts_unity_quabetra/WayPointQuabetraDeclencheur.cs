/*
 * Clicking this object's collider starts the route on Objet_waypoint's WaypointsQuabetra
 * component, when one is present.
 */
using UnityEngine;

public class WayPointQuabetraDeclencheur : MonoBehaviour
{
    public GameObject Objet_waypoint;



    void OnMouseUp()
    {
        WaypointsQuabetra objetVG = Objet_waypoint.GetComponent<WaypointsQuabetra>();
        if (objetVG)
        {
            objetVG.lancer_parcours();
        }
    }
}
