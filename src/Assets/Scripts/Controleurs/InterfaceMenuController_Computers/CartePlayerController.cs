/*
 * Puts the given title and texture into the map panel, then shows it; type_carte plays no part.
 */
using UnityEngine;
using UnityEngine.UI;

// Panneau de carte : un titre et une image
public class CartePlayerController : MonoBehaviour
{
    public GameObject panel_carte;
    public Text titre;
    public RawImage image_carte;

    public void afficher_carte(string titre_carte, Texture2D texture_carte, int type_carte)
    {
        titre.text = titre_carte;
        image_carte.texture = texture_carte;
        panel_carte.SetActive(true);
    }
}
