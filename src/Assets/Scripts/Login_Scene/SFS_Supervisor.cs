/*
 * Shows one of three menu panels at a time, picked by currentState, which Update re-applies every
 * frame so a change to the state takes effect on the next frame.
 */
using UnityEngine;

public class SFS_Supervisor : MonoBehaviour
{
	public enum MenuStates { Login, InstantCreate, AdvancedCreate };
	public MenuStates currentState;

	public GameObject loginMenu;
	public GameObject createInstantMenu;
	public GameObject createAdvancedMenu;


	// Use this for initialization
	void Awake ()
	{
		// All panels start hidden, and Update then shows the login panel on its first frame.
		loginMenu.SetActive (false);
		createInstantMenu.SetActive (false);
		createAdvancedMenu.SetActive (false);

		currentState = MenuStates.Login;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Each case hides the other two panels as well as showing its own.
		switch (currentState) {
		case MenuStates.Login:
			loginMenu.SetActive (true);
			createInstantMenu.SetActive (false);
			createAdvancedMenu.SetActive (false);
			break;
		case MenuStates.InstantCreate:
			loginMenu.SetActive (false);
			createInstantMenu.SetActive (true);
			createAdvancedMenu.SetActive (false);
			break;
		case MenuStates.AdvancedCreate:
			loginMenu.SetActive (false);
			createInstantMenu.SetActive (false);
			createAdvancedMenu.SetActive (true);
			break;
		}
	}
}
