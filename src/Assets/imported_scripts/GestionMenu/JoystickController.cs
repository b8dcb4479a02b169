/*
 * Speed-selection panel: four buttons each switch the Vitesse component found under the object
 * tagged "ntwkCtrl" to one of four speeds and show only the chosen button with the clicked sprite.
 * Start looks up that object once and applies speed 1 by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoystickController : MonoBehaviour
{
    GameObject game_controller;
    public Button bt_f1;
    public Button bt_f2;
    public Button bt_f3;
    public Button bt_f4;
    public Button zoom_in;
    public Button zoom_out;
    public Sprite image_bt;
    public Sprite image_bt_clicked;

    // Start is called before the first frame update
    void Start()
    {
        // This lookup runs only once, and button_speed_clicked uses the stored reference
        // afterwards.
        game_controller = GameObject.FindWithTag("ntwkCtrl");

        // Init bt speed.
        bt_f1.GetComponent<Image>().sprite = image_bt_clicked;
        game_controller.GetComponentInChildren<Vitesse>().vitesse_f1();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Puts the normal sprite on all four buttons so that only the next highlighted one looks
    /// pressed.
    /// </summary>
    void init_images_buttons_speed()
    {
        bt_f1.GetComponent<Image>().sprite = image_bt;
        bt_f2.GetComponent<Image>().sprite = image_bt;
        bt_f3.GetComponent<Image>().sprite = image_bt;
        bt_f4.GetComponent<Image>().sprite = image_bt;
    }

    /// <summary>
    /// text is the button label "1" to "4". Any other value changes neither the speed nor the
    /// sprites, because the reset is done inside each case.
    /// </summary>
    public void button_speed_clicked(string text)
    {
        switch (text)
        {
            case "1":
                init_images_buttons_speed();
                bt_f1.GetComponent<Image>().sprite = image_bt_clicked;
                game_controller.GetComponentInChildren<Vitesse>().vitesse_f1();
                break;
            case "2":
                init_images_buttons_speed();
                bt_f2.GetComponent<Image>().sprite = image_bt_clicked;
                game_controller.GetComponentInChildren<Vitesse>().vitesse_f2();
                break;
            case "3":
                init_images_buttons_speed();
                bt_f3.GetComponent<Image>().sprite = image_bt_clicked;
                game_controller.GetComponentInChildren<Vitesse>().vitesse_f3();
                break;
            case "4":
                init_images_buttons_speed();
                bt_f4.GetComponent<Image>().sprite = image_bt_clicked;
                game_controller.GetComponentInChildren<Vitesse>().vitesse_f4();
                break;
            default:
                break;
        }

    }
}
