/*
 * Stores guided tours set in the inspector, each a name with a waypoint array; Awake, Start and
 * Update do nothing.
 */
using UnityEngine;

[System.Serializable]
public class VisiteGuideeVessel
{
    [Header("Nom :")]
    public string nom;
    [Header("Waypoints :")]
    public GameObject[] waypoints;
}

public class VisitesGuideesController : MonoBehaviour {
    [Header("Visites guidees :")]
    public VisiteGuideeVessel[] visites_guidees;

	void Awake () {
	    
	}
	
	void Start () {
	
	}

	void Update () {
	
	}
}
