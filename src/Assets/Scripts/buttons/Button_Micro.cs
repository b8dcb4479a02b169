/*
 * Binds the "left ctrl" key in the input manager while the button is held, and clears the binding
 * once when it is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Button_Micro : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	private bool isPressed = false;
	private bool isReleased = false;
	

	public InputInterfaceManager inputcontroller;
	bool is_actif = false;

	
	
	public void OnPointerDown (PointerEventData eventData)
	{
		isPressed = true;
		is_actif = true;
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		isPressed = false;
		is_actif = true;
		isReleased = true;
	}

	void Update ()
	{
		// is_actif is never cleared here, so isReleased is what limits the empty binding to a
		// single frame per release.
		if (is_actif) { 
			if (isPressed == true) {
				// Rebinding every frame resets the manager's consumed flag, so a key-down check
				// sees a new press each frame.
				inputcontroller.ButtonBindKey ("left ctrl");
			} else if (isReleased == true) {
				inputcontroller.ButtonBindKey (string.Empty);
				isReleased = false;
			} 
		}
	}
}
