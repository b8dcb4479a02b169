/*
 * Gives the sibling InputField a mask character, the first character of caractere_password, and a
 * text colour, couleur_password.
 */
using UnityEngine;
using UnityEngine.UI;
public class SpecialInputField: MonoBehaviour
{
	public string caractere_password;
	public Color couleur_password;
	private InputField mainInputField;

	void Awake() {
		mainInputField = GetComponent<InputField>();

	}

	void Start() {
		mainInputField.asteriskChar = caractere_password [0];
		mainInputField.textComponent.color = couleur_password;
	}

}
