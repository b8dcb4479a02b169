/*
 * Holds references to a tractor-beam object and its camera. Awake hides the camera when the
 * component loads, and activer_camera switches the camera's GameObject and its Camera component on
 * or off together.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Sfs2X;
using Sfs2X.Util;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class VesselDashboardController : MonoBehaviour
{
    [Header("Rayon Tracteur :")]
    public GameObject rayon_trateur_GO;
    public GameObject camera_rayon_tracteur;

    public float vitesse_deplacement;

    // Use this for initialization
    void Awake ()
    {
        // camera_rayon_tracteur must already be assigned in the Inspector when this runs.
        activer_camera(false);
	}
	
	void Start ()
    {
	}

    public void activer_camera(bool on)
    {
        this.camera_rayon_tracteur.SetActive(on);
        this.camera_rayon_tracteur.GetComponent<Camera>().enabled = on; // onactive pour laisser la camera principale calculer
    }
}
