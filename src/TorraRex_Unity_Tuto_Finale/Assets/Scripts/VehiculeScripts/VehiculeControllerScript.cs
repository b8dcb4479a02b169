/*
 * Exposes vehicle settings in the Inspector; its empty Awake and Start never read them.
 */
using UnityEngine;

public class VehiculeControllerScript : MonoBehaviour {

    [Header("Parametres vehicule :")]
    public bool vehicule_enfant_du_player = false;
    
    [Header("Parametres vitesse particuliers (optionnel) :")]
    public bool Parametres_vitesse_particuliers;
    public Parametre_vitesse_vehicule Parametres_vitesse;

    /// <summary>
    /// Protected and never assigned here, so only subclasses can set it.
    /// </summary>
    protected GameObject localPlayer;

    void Awake() {}
     
    void Start () {}
}
