/*
 * Lets a click on a vehicle's collider seat the player: OnMouseUp finds the child tagged
 * "pilotSeat" and calls OnSeat on its VehiculeSeatController, doing nothing if either is missing.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class VehiculeSeatHelper : MonoBehaviour {

    void OnMouseUp() {
        GameObject objectInChildren = Tools_modele.FindInChildrenwithTag(transform.gameObject, "pilotSeat");
        if (objectInChildren != null) {
            VehiculeSeatController objectInChildren_script = objectInChildren.GetComponent<VehiculeSeatController>();
            if (objectInChildren_script != null) {
                objectInChildren_script.OnSeat();
            }
        }
    }

}
