/*
 * Places this object at the LocalPlayer object's position and rotation, once, when it starts.
 */
using UnityEngine;

public class GetParentPosition : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameObject parent=GameObject.Find("LocalPlayer");
		transform.position = parent.transform.position;
		transform.rotation = parent.transform.rotation;

	}
}
