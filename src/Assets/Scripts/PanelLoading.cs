/*
 * Holds references to a loading panel and to its progress and error labels, and returns each one
 * through its own getter.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class PanelLoading : MonoBehaviour
{
	public GameObject Panel_loading;

	public Text Text_loading_progress;
	public Text Text_Error;

	void Start()
	{
	}

	void Update()
	{
	}

	public GameObject get_Panel_loading()
	{
		return Panel_loading;
	}

	public Text get_Text_loading_progress()
	{
		return Text_loading_progress;
	}

	public Text get_Text_Error()
	{
		return Text_Error;
	}

}
