using UnityEngine;
using UnityEngine.EventSystems;



/// <summary>
/// Clas for button Joystick down (to goes down)
/// </summary>
public class Button_Joystick_down : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

	private bool isPressed = false;

	// Controller for enter and get input key origin : Wow or us key
	public InputInterfaceManager inputcontroller;
	
	bool is_actif = false;

	//L lors du click down
	public void OnPointerDown (PointerEventData eventData)
	{
		isPressed = true;
		is_actif = true;
	}

	//L lors du clic up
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
				inputcontroller.ButtonBindKey ("x");
			}else {
				inputcontroller.ButtonBindKey ("z");
				is_actif = false;
			}
		}
	}

}
