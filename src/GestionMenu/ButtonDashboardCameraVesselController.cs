/*
 * Turns a held UI button into a repeating command: pointer events set flags, and each frame while
 * held, Update passes direction to dash_vess_ctrlr.vessel_move.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
public class ButtonDashboardCameraVesselController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public DashboardVesselController dash_vess_ctrlr;
    public string direction;
    private bool isPressed;
    private bool is_actif;
    public void OnPointerDown(PointerEventData eventData)
    {
        isPressed = true;
        is_actif = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPressed = false;
        is_actif = true;
    }

    void Update()
    {
        if (is_actif)
        {
            if (isPressed)
            {
                dash_vess_ctrlr.vessel_move(direction);
            }
            else
            {
                // Runs on the first frame after release, so Update stops checking until the next
                // press sets is_actif again.
                is_actif = false;
            }
        }
    }
}
