/*
 * Holds the state of one menu button: its name, display text, on/off flag, type and active flag.
 * For type 1 (toggle) buttons, SetIsOn rewrites the text so that it names the opposite state.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Util;
using System;

public class Button_menu{
	/// <summary>
	/// Three type codes; the type_bt_* names below are aliases for the same values.
	/// </summary>
	public const int type_action_permanente = 1;
	public const int type_action_temporaire = 2;
	public const int type_action_menu = 3;
	public const int type_bt_toggle = type_action_permanente;
	public const int type_bt_action = type_action_temporaire;
	public const int type_bt_sousmenu = type_action_menu;
		
	public string Name { get; set; }
	public string Text { get; set; }
	public bool IsOn { get; set; }
	public int Type { get; set; }
	public bool Actif { get; set; }
	public string Text_origine { get; set; }
	
	public void SetText(string text){
		Text = text;
	}
	
	public void SetActif(bool act){
		Actif = act;
	}
	
	public bool IsActif(){
		return Actif;
	}
	
	public void SetIsOn(bool ison){
		IsOn = ison;
		if (Type == Button_menu.type_action_permanente){
			
			// on doit changer le text du bouton en off ou en on
			
			if (IsOn)
			{ string Text_bouton_debut="";
				// Text_origine must be set before a toggle button is switched. An empty value
				// falls back to Name, so Name "Light" switched on gives "Light Off".
				if (Text_origine.Equals(string.Empty)){
					Text_bouton_debut = Name;
				}else{
					Text_bouton_debut = Text_origine;
				}
				
				Text_bouton_debut = Text_bouton_debut + " Off";
				SetText(Text_bouton_debut);
			}
			else
			{
				string Text_bouton_debut="";
				if (Text_origine.Equals(string.Empty)){
					Text_bouton_debut = Name;
				}else{
					Text_bouton_debut = Text_origine;
				}
				Text_bouton_debut = Text_bouton_debut +" On";
				SetText(Text_bouton_debut);
			}
		}
	}
}
