using UnityEngine;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Util;
using System;

/// <summary>
///  Class which control a button : listener ...
/// </summary>
public class ButtonMenuController_Android : MonoBehaviour 
{
	// Put the image on the button
	public Sprite image_bt;
	public Sprite image_bt_clicked;

	// Button text
	public Text ButtonText;

	public InterfaceMenuController_Android menu_controller;
		
	Button_menu my_button;

	/// <summary>
	/// Sets the text.
	/// </summary>
	/// <param name="text">Text which will be putted on the button</param>
	public void SetText(string text){
		ButtonText.text = text; 

		if (my_button.Type == Button_menu_Android.type_action_menu){
			ButtonText.color = Color.magenta;
		}
	}

	/// <summary>
	/// Sets the button menu.
	/// </summary>
	/// <param name="bt">Bt.</param>
	public void SetButtonMenu(Button_menu bt){
		my_button = bt;
	}

	/// <summary>
	/// Update the button screen : putting on and off if button switch on/off
	/// </summary>
	public void Update_Button_screen(){
		SetText (my_button.Text);

		if (my_button.Type == Button_menu_Android.type_action_permanente){
			// je verifie si le bouton est a true, dans ce cas je mets l'image cliquée pour dire qu'il est on 
			if (my_button.IsOn == true)
			{
				GetComponent<Image>().sprite = image_bt_clicked;
			}else {
				GetComponent<Image>().sprite = image_bt;
			}
		}
	}

	/// <summary>
	/// Listener on button clicked
	/// </summary>
	public void Button_Click()
	{
		if (my_button.Type == Button_menu_Android.type_action_permanente){
			my_button.SetIsOn(!my_button.IsOn);
			
			SetText(my_button.Text);
			
			if (my_button.IsOn == true)
			{
				GetComponent<Image>().sprite = image_bt_clicked;
			}else {
				GetComponent<Image>().sprite = image_bt;
			}
		}
		
		// on active la methode clic sur bouton de l'interface principal
		menu_controller.ButtonClicked (my_button.Name,null);
	}
}
