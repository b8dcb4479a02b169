/*
 * Shows either the PC/WebGL or the Android interface panel depending on the runtime platform, and
 * keeps that panel and its menu controller as the single active interface. A Ctrl+Shift chord
 * toggles the panel on and off together with the static avatar display flag. The login scene name
 * is chosen from the type of the selected controller, and the platform selection is re-run first
 * if Awake has not set that controller yet.
 */
using Sfs2X.Util;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GlobalInterfaceController : MonoBehaviour
{
    public GameObject Panel_interface_PC_WebGL;
    public InterfaceMenuController_PC contr_PC;

    public GameObject Panel_interface_Android;
    public InterfaceMenuController_Android contr_Android;

    private GameObject Current_panel;
    private const string scene_login_PC_WebGL = "login";
    private const string scene_login_Android = "Login_Android"; // login sur smartphone peut differer du pc en terme de scene


    public InterfaceMenuController current_interface_controller;



    void Awake()
    {
        // The two conditions are complementary, so exactly one of the two panels ends up active.
        Panel_interface_PC_WebGL.SetActive(Application.platform != RuntimePlatform.Android);
        Panel_interface_Android.SetActive(Application.platform == RuntimePlatform.Android);
        // A value of 1 makes the CanvasScaler scale the canvas by screen height only.
        GetComponent<CanvasScaler>().matchWidthOrHeight = 1;


        Current_panel = Application.platform == RuntimePlatform.Android ? Panel_interface_Android : Panel_interface_PC_WebGL;
        current_interface_controller = Application.platform == RuntimePlatform.Android ? contr_Android : contr_PC;

    }

    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

        // GetKey checks that Ctrl is held and GetKeyDown fires only on the frame Shift goes down,
        // so holding both toggles once rather than every frame.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.LeftShift))
        {
            if (Current_panel.activeSelf)
            {
                Current_panel.SetActive(false);
                // The avatar display flag follows the panel's visibility in both branches.
                Profil_avatar.display = false;
            }
            else
            {
                
                Current_panel.SetActive(true);
                Profil_avatar.display = true;
            }


        }

    }

    public string get_nom_scene_login() {
        if (current_interface_controller == null)
        {
            // Calling Awake directly redoes the platform selection and panel activation when this
            // is asked before Unity has run Awake.
            Awake();
        }
           
        // Only the exact type InterfaceMenuController_PC gives the PC/WebGL scene, and any other
        // controller type gives the Android one.
        if (current_interface_controller.GetType().Equals(typeof(InterfaceMenuController_PC)))
        {
            return scene_login_PC_WebGL;
        }
        else
        {
            return scene_login_Android;
        }
    }



}
