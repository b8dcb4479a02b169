using UnityEngine;

public class ClicDetector : MonoBehaviour
{
	


	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit)) {
				Debug.Log ("Objet clique : " + hit.transform.name);

								
			
			}			
		}
	}
}
