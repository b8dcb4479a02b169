/*
 * Combines real keyboard input with a key bound by on-screen buttons, so callers can check both in
 * one place.
 */
using UnityEngine;

//L Controller interface allow system controll key of the player 
public class InputInterfaceManager : MonoBehaviour
{
	private string bindKey;
	/// <summary>
	/// Shared by the down and up checks, so each ButtonBindKey call yields only one bound event
	/// across both.
	/// </summary>
	private bool listenButtonPressed;
	
	
	void Start ()
	{
		bindKey = string.Empty;
		listenButtonPressed=false;
	}
	
	void Update ()
	{
	}
	
	public void ButtonBindKey (string key)
	{
		bindKey = key;
		listenButtonPressed=false;
	}
	
	public bool GetEventKeyDown (string key)
	{
		if (Input.GetKeyDown (key) || (bindKey == key && listenButtonPressed==false)) {
			listenButtonPressed=true;
			return true;}
		
		return false;
	}
	
	public bool GetEventKeyUp (string key)
	{
		if (Input.GetKeyUp (key) || (bindKey == key && listenButtonPressed==false)) {
			listenButtonPressed=true;
			return true;
		}
		return false;
	}
	
	
	public bool GetEventKey (string key)
	{
		// A bound key counts as held until it is rebound, without consuming the flag.
		if (Input.GetKey (key) || bindKey == key) {
			return true;
		}
		return false;
	}
}
