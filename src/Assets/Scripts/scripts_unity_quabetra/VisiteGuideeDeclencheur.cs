/*
 * Clicking this object's collider starts the guided tour on the VisiteGuidee component of the
 * assigned object, if it has one.
 */
using UnityEngine;

public class VisiteGuideeDeclencheur : MonoBehaviour
{
    public GameObject objet_visite_guidee;

    void OnMouseUp()
    {
        VisiteGuidee objetVG = objet_visite_guidee.GetComponent<VisiteGuidee>();
        if (objetVG)
        {
            objetVG.init_visite_guidee();
        }
    }
}
