/*
 * Coordinates the chat, options menu and joystick panels on Android. Each setter records a panel's
 * state and, when a panel opens, asks its siblings to close through their controllers. While chat
 * or the menu is open, check_control disables the camera script and switches the player's move
 * controller. Update turns horizontal mouse look off every frame while any panel is open. Start
 * turns off mouse look entirely when the Android interface is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class InterfaceGlobalController : MonoBehaviour
{
	// On attend les deux controleurs android et common
	
	//L link camera player
	public GameObject camera;
	//L link player
	public GameObject player;
	
	// link interface android
	public GameObject interface_android;
	
	bool Chat_on = false;
	bool Menu_on = false;
	bool Joystick_on = false;
	
	InterfaceMenuController_Android controller_menu;
	InterfaceChatController controller_chat;
	
	void Awake ()
	{
		// Both sibling controllers must sit on this same GameObject.
		controller_menu = gameObject.GetComponent<InterfaceMenuController_Android> ();
		controller_chat = gameObject.GetComponent<InterfaceChatController> ();
		
	}
	
	void Start ()
	{
		if (interface_android.activeSelf) {
			unactivate_MouseInput ();
		}
	}
	
	public void set_chat_on (bool chat_on)
	{
		Chat_on = chat_on;
		
		// on ferme le menu options et la joystick si ouvert
		if (chat_on) {
			if (Menu_on)
				controller_menu.fermer_menu ();
			
			if (Joystick_on)
				controller_menu.fermer_joystick ();
		}
		
		check_control ();
	}
	
	public void set_menu_on (bool menu_on)
	{
		Menu_on = menu_on;
		
		if (menu_on) {
			if (Chat_on)
				controller_chat.OnChatTabClick ();
			
			if (Joystick_on)
				controller_menu.fermer_joystick ();
		}
		
		check_control ();
	}
	
	
	public void set_joystick_on (bool j_on)
	{
		Joystick_on = j_on;
		// This setter does not call check_control, so opening the joystick leaves camera and
		// movement control as they were.
		if (j_on) {
			if (Chat_on)
				controller_chat.OnChatTabClick ();
			
			if (Menu_on)
				controller_menu.fermer_menu ();
			
		}
		
	}

	private void check_control ()
	{
		if (Chat_on == true || Menu_on == true) {
			bloquer_controle_joueur ();
		} else {
			retablir_controle_joueur ();
		}
	}
	
	void Update ()
	{
		// Runs every frame, so it overrides any allowMouseInputX value set elsewhere, such as
		// activate_rotation_camera, while a panel is open.
		if (Chat_on == false && Menu_on == false && Joystick_on == false) {
			camera.GetComponent<WowCamera_003> ().allowMouseInputX = true;
		} else {
			camera.GetComponent<WowCamera_003> ().allowMouseInputX = false;
		}
		
	}
	

	
	private void ControlMove (bool inv)
	{
		MoveController playerMoveController = player.GetComponent<MoveController> ();
		// enterKey is the inverse of the argument: retablir passes true, giving false, and bloquer
		// passes false, giving true.
		playerMoveController.enterKey = !inv;
	}
	
	public void retablir_controle_joueur ()
	{
		camera.GetComponent<WowCamera_003> ().enabled = true;
		ControlMove (true);
	}
	
	public void bloquer_controle_joueur ()
	{
		camera.GetComponent<WowCamera_003> ().enabled = false;
		ControlMove (false);
	}
	
	public void activate_camera_player ()
	{
		camera.GetComponent<WowCamera_003> ().enabled = true;
	}
	
	public void unactivate_camera_player ()
	{
		camera.GetComponent<WowCamera_003> ().enabled = false;
	}
	
	
	public void activate_rotation_camera ()
	{
		camera.GetComponent<WowCamera_003> ().allowMouseInputX = true;
		camera.GetComponent<WowCamera_003> ().allowMouseInputY = true;
	}
	
	public void unactivate_rotation_camera ()
	{
		// on genere la position de la camera par rapport à la tête au centre du 
		// documentaire
		camera.GetComponent<WowCamera_003> ().init_pos_camera ();
		
		camera.GetComponent<WowCamera_003> ().allowMouseInputX = false;
		camera.GetComponent<WowCamera_003> ().allowMouseInputY = false;
	}
	
	public void unactivate_MouseInput ()
	{
		camera.GetComponent<WowCamera_003> ().allowMouseInputX = false;
		camera.GetComponent<WowCamera_003> ().allowMouseInputY = false;
	}
	
	
	void OnApplicationQuit ()
	{
		// Control is restored on quit, so a chat or menu left open does not leave the camera
		// disabled.
		retablir_controle_joueur ();
	}
	
}
