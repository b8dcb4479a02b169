/*
 * Switches between two UI panels: enabling this object shows the options panel with profile
 * hidden, and ouvrir_panel_profile swaps them.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsAndroidController : MonoBehaviour
{
    public GameObject panel_options;
    public GameObject panel_profile;
    void OnEnable()
    {
        panel_profile.SetActive(false);
        panel_options.SetActive(true);
    }

    public void ouvrir_panel_profile()
    {
        panel_options.SetActive(false);
        panel_profile.SetActive(true);
    }
}
