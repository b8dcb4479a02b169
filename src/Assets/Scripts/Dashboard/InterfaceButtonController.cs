/*
 * Declares a Unity component whose Start and Update callbacks perform no actions.
 */
using UnityEngine;
using UnityEngine.UI;


public class InterfaceButtonController : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
