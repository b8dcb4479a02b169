/*
 * Draws a Chat and a Web toggle button near the bottom-right corner while StaticSwitches.display
 * is true; each click flips its readyToFire flag and writes the new value to
 * StaticSwitches.chatOnOff or webOnOff.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GUI_Buttons : MonoBehaviour
{
	public GUISkin skin;

	public int guiDepth = 0;

	public bool readyToFire_00 = false;
	public bool readyToFire_01 = false;

	void Start ()
	{
		readyToFire_00 = false;
		readyToFire_01 = false;
	}

	void OnGUI ()
	{	
		if (StaticSwitches.display) {
			GUI.depth = guiDepth;
			GUI.skin = skin;
			
			string str_00 = "Chat" + "\n";
			// The label names the next action: a true flag means the switch is on, so the button
			// offers Off.
			if (readyToFire_00)
			{
				str_00 += "Off";
				
			}
			else
			{
				str_00 += "On";
			}
			
			string str_01 = "Web" + "\n";
			if (readyToFire_01)
			{
				str_01 += "Off";
			}
			else
			{
				str_01 += "On";
			}
				
				
			// Both buttons are 43 px square and 50 px above the bottom edge; x offsets of 450 and
			// 400 leave a 7 px gap.
			if (GUI.Button (new Rect (Screen.width - 450, Screen.height - 50, 43, 43), str_00))
			{
				
				if (readyToFire_00)
				{
					StaticSwitches.chatOnOff = false;
					readyToFire_00 = false;
				}
				else
				{				
					StaticSwitches.chatOnOff = true;
					readyToFire_00 = true;
				}
			} 
			
			if (GUI.Button (new Rect (Screen.width - 400, Screen.height - 50, 43, 43), str_01))
			{
				
				if (readyToFire_01)
				{
					StaticSwitches.webOnOff = false;
					readyToFire_01 = false;
				}
				else
				{				
					StaticSwitches.webOnOff = true;
					readyToFire_01 = true;
				}
			}
		}
		
	}
}
