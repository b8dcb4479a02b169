using UnityEngine;

public class GetParentPosition : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameObject parent=GameObject.Find("LocalPlayer");
		Vector3 abcd = parent.transform.position;
		transform.position = abcd;
		Quaternion abcde = parent.transform.rotation;
		transform.rotation = abcde;

	}
}
