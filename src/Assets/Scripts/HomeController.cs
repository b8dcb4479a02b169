/*
 * Sends the local player, or the vehicle carrying it, to a home point through the GoHome coroutine
 * started by launch_home. Start must run first, as it looks up the player, camera and interface
 * controller by tag; nothing moves when no camera was found.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode()]
public class HomeController : MonoBehaviour
{
	public GameObject homePoint;
	public GameObject GM_HomePoint;
	private GameObject localplayer;
	private GameObject cam;
	private InterfaceMenuController imc;

	// Use this for initialization
	void Start ()
	{
	localplayer=GameObject.FindWithTag("Player");
		cam=GameObject.FindWithTag("MainCamera");
		GameObject globalinterfacectrlr_go=GameObject.FindWithTag("GlobalInterfaceController");
		GlobalInterfaceController gicscpt=globalinterfacectrlr_go.GetComponent<GlobalInterfaceController>();
		imc=gicscpt.current_interface_controller;
	
	}

	
	// Update is called once per frame
	void Update ()
	{		
		
	}

	public void launch_home(){
		StartCoroutine(GoHome());
	
	}

	IEnumerator GoHome(){

		if(cam){

			Transform playerP=localplayer.transform;
			GameObject vehicule=VehiculeSeatController.vehicule_linked_to_player;
			if(vehicule != null){
				VesselControllerScript scriptvess = vehicule.GetComponent<VesselControllerScript>();
				if(scriptvess != null){
					// Great flyships and vehicles carrying the local player as passenger first get
					// the seat left, then one second to pass.
					if(scriptvess.is_great_flyship || scriptvess.is_local_player_passenger()){
						imc.Clic_bt_seatOff();
						yield return new WaitForSeconds(1);
					}
				}
			}
			
			// While the player is still parented to the vehicle, the vehicle itself is moved, so
			// the player moves along with it.
			if(vehicule != null && playerP.IsChildOf(vehicule.transform)){
				playerP = VehiculeSeatController.vehicule_linked_to_player.transform;
			}
			if(homePoint==null){
				homePoint=GameObject.Find("ArriveeHomeLamda");
			}
			if(GM_HomePoint==null){
				GM_HomePoint=GameObject.Find("ArriveeGM");
			}
			cam.GetComponent<Animation>().Play();
			yield return new WaitForSeconds(1);
			
			// Level code "111111" sends the player to the GM arrival point; any other code uses
			// homePoint.
			if(StaticSwitches.levelCode == "111111"){
				playerP.position=GM_HomePoint.transform.position;
			}
			else
			{
				playerP.position=homePoint.transform.position;
			}
			NetworkController ntwkctrl=GetComponent<NetworkController> ();
			if (ntwkctrl != null) {
				ntwkctrl.ForceSendTransform ();
			}

			yield return new WaitForSeconds(0.05f);
		}
		
		
	}
	
}
