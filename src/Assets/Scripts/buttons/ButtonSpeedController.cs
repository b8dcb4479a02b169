using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Control speed button (updated when change mode: run, run back ...)
/// </summary>
public class ButtonSpeedController : MonoBehaviour 
{
    public JoystickController joystick_controller;
    public Text txt;
    private string text;

    public void Awake()
    {
        text = txt.text;

    }

    // listener oncliked
    public void Button_Click()
    {

        joystick_controller.button_speed_clicked(text);

    }
}
