using UnityEngine;

public class GUIOnOff : MonoBehaviour
{
	
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown ("left alt") && Input.GetKey ("left ctrl")) {
			if (StaticSwitches.display) {
				StaticSwitches.display = false;
			} else {
				StaticSwitches.display = true;
			}
		}
	}
}
