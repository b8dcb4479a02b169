/*
 * Shows the Android login interface on Android and the PC interface on every other platform, so
 * exactly one is active.
 */
using UnityEngine;

public class InterfaceLoginGlobalController : MonoBehaviour
{
    public GameObject interface_PC;
    public GameObject interface_android;
    
    void Awake()
    {
    }

    // Use this for initialization
    void Start ()
    {
        interface_PC.SetActive(Application.platform != RuntimePlatform.Android);
        interface_android.SetActive(Application.platform == RuntimePlatform.Android);
    }
}
