/*
 * Opens URL_ToOpen with Application.OpenURL, either when the Player enters this collider or, with
 * EnterWithMouse set, when the object is clicked; only one path works at a time.
 */
using UnityEngine;
using System.Runtime.InteropServices;   //dll import
using UnityEngine.Networking;           //unitywebrequest

public class OnMouseURL: MonoBehaviour
{
	public bool EnterWithMouse = false;
	public string URL_ToOpen = "";

	private GameObject player;

	[DllImport("__Internal")]
	private static extern void open_link(string strUrl); 

	void Start () {
		player = GameObject.FindWithTag ("Player");
	}

	void OnTriggerEnter (Collider other)
	{
		if (!EnterWithMouse) {
			if (other.CompareTag ("Player")) {
				Application.OpenURL (URL_ToOpen);
			}
		}
	}

	void OnMouseDown(){
		if (EnterWithMouse) {
			Application.OpenURL (URL_ToOpen);
		}
	}
}
