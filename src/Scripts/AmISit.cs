using UnityEngine;


//This script is attached to the avatar and look for its own parent
//It looks for chair parent or chair name

public class AmISit : MonoBehaviour {
	AvatarAnimController anim06;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Runs every frame. While the grandparent is tagged chair, Sit is sent again on each
		// frame.
		if (transform.parent != null) {
			if(transform.parent.parent!= null){
				if (transform.parent.parent.CompareTag ("chair")) {
					print ("dans AmISit, i am !!");
					this.SendMessage ("Sit");
				} else {
					return;
				}

			}
			else{
				if(transform.parent.name.Equals("chair00")){
					print("dans AmISit, i am on chair 00 !!");
				}
			}

		} 
	
	}
}
