using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// Button for joystick up
/// </summary>
public class Button_Joystick_up : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	private bool isPressed = false;
	
	// Controller for enter and get input key origin : Wow or us key
	public InputInterfaceManager inputcontroller;
	
	bool is_actif = false;

	// listener on mouse presse
	public void OnPointerDown (PointerEventData eventData)
	{
		isPressed = true;
		is_actif = true;
	}

	//L lisnter on mous release
	public void OnPointerUp (PointerEventData eventData)
	{
		isPressed = false;
		is_actif = true;
	}

	//L raised every render
	void Update ()
	{
		if (is_actif) { 
			if (isPressed) {
				inputcontroller.ButtonBindKey ("space");
			} else {
				inputcontroller.ButtonBindKey ("z");
				is_actif = false;
			}
		}
	}
}
