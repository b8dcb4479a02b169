/*
 * Zooms the camera every frame while the button is held; the pointer events only set the flag that
 * Update reads.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Button_Joystick_zoom_out : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

	bool isPressed = false;

	public WowCamera_003 my_camera;
		
	public void OnPointerDown (PointerEventData eventData)
	{
		isPressed = true;
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		isPressed = false;
	}

	void Update ()
	{
		if (isPressed) {
			// Applied once per frame, so the total zoom grows with both hold time and frame rate.
			float delta = -0.1f;
			my_camera.zoom_in_out(delta);
		}
	}
}
