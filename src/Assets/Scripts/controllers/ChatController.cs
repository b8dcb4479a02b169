/*
 * Shows the room's public chat on PC and switches Mumble on or off from an options toggle. Sent
 * messages go through SmartFox, or are printed directly in single-player mode; every incoming
 * public message, own ones included, is appended with the sender's name and the view scrolls to
 * the bottom. A message from someone else makes the menu's Chat button text flash orange.
 */
using System.Collections;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Chat public de la room sur PC (panneau Chat du menu principal) et activation de Mumble
public class ChatController : MonoBehaviour
{
	public Text chatText;
	public ScrollRect chatScrollView;
	public InputField chatInput;
	public Toggle Panel_MenuOptions_mumble_toogle;
	public GameObject Mumble_component;
	public GameObject bt_micro;

	private Text bt_chat_text;
	private SmartFox sfs;

	void Awake()
	{
		// Without a connection no listener is added and sfs stays null, so OnDestroy removes
		// nothing.
		if (SFS2X_Connection.IsInitialized) {
			sfs = SFS2X_Connection.Connection;
			sfs.AddEventListener(SFSEvent.PUBLIC_MESSAGE, OnPublicMessage);
		}
	}

	void OnDestroy()
	{
		if (sfs != null)
			sfs.RemoveEventListener(SFSEvent.PUBLIC_MESSAGE, OnPublicMessage);
	}

	// le texte du bouton Chat du menu principal (recree a chaque affichage du menu)
	public void setBTChatText(Text text)
	{
		bt_chat_text = text;
	}

	public void initButtonChatColor()
	{
		StopAllCoroutines();
		if (bt_chat_text != null)
			bt_chat_text.color = Color.white;
	}

	public void desactiver_msg_chat()
	{
		chatInput.text = string.Empty;
		chatInput.OnDeselect(new BaseEventData(EventSystem.current));
	}

	public void OnSendMessageButtonClick()
	{
		if (chatInput.text != string.Empty) {
			if (StaticSwitches.mode_monoplayer) {
				printMessage("You", chatInput.text);
			} else {
				// Not printed here: SmartFox sends the message back to its sender as a
				// PUBLIC_MESSAGE, which prints it as "You".
				sfs.Send(new PublicMessageRequest(chatInput.text));
			}
			chatInput.text = string.Empty;
		}
	}

	private void printMessage(string nom, string message)
	{
		chatText.text += "<b>" + nom + " : </b> " + message + "\n";
		// The layout is rebuilt first so that 0 scrolls to the new bottom, not the old one.
		Canvas.ForceUpdateCanvases();
		chatScrollView.verticalNormalizedPosition = 0f;
	}

	private void OnPublicMessage(BaseEvent evt)
	{
		User sender = (User)evt.Params["sender"];
		bool moi = sender.Id == StaticSwitches.sfs_id;
		printMessage(moi ? "You" : sender.Name, (string)evt.Params["message"]);
		if (!moi && bt_chat_text != null) {
			// Stopping a running flash first keeps two from fighting over the colour.
			StopAllCoroutines();
			StartCoroutine(Flash(2));
		}
	}

	// le bouton Chat du menu clignote a l'arrivee d'un message
	IEnumerator Flash(int flashCount)
	{
		// Two blinks take 0.8 s; the text then stays orange until initButtonChatColor.
		for (int i = 0; i < flashCount; i++) {
			bt_chat_text.color = new Color(1, 0.64f, 0);
			yield return new WaitForSeconds(0.2f);
			bt_chat_text.color = Color.white;
			yield return new WaitForSeconds(0.2f);
		}
		bt_chat_text.color = new Color(1, 0.64f, 0);
	}

	public void Mumble_on_off()
	{
		if (StaticSwitches.mode_monoplayer == false) {
			if (Panel_MenuOptions_mumble_toogle.isOn) {
				bt_micro.SetActive(true);
				// Activated before Init_Mumble runs; on switching off, it disconnects before the
				// object is deactivated.
				Mumble_component.SetActive(true);
				Mumble_component.GetComponent<MumbleComponent>().Init_Mumble();
			} else {
				bt_micro.SetActive(false);
				Mumble_component.GetComponent<MumbleComponent>().deconnecter_Mumble();
				Mumble_component.SetActive(false);
			}
		}
	}
}
