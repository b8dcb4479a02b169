/*
 * Animates a loading label while a loading panel stays active, appending one dot every 0.2
 * seconds, then clears the label once the panel is hidden.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Collections;


public class TextLoading : MonoBehaviour
{

	public Text txt_loading;
	public GameObject panel_image_chargement;

	void Start()
	{
		StartCoroutine(Activer_Loading_text());
	}

	void Update()
	{
	}

	IEnumerator Activer_Loading_text()
	{
		string text_loading_0 = "Loading ...";
		string text_loading_base = "Loading ";
		string text_loading_move = "...";

		txt_loading.text = text_loading_base;
		int i=0;
		while(panel_image_chargement.activeSelf)
		{
			if(txt_loading.text.Equals(text_loading_0))
			{	
				txt_loading.text=text_loading_base;
				i=0;
			}
			else
			{
				// i only runs from 0 to 2, because after the third dot the text equals "Loading
				// ..." and resets before i could reach 3.
				txt_loading.text+=text_loading_move[i];
				i++;
			}
			yield return new WaitForSeconds(0.2f);
		}
		txt_loading.text=string.Empty;
	}
}
