/*
 * Runs the chat panel and voice toggle. Awake attaches to the shared SmartFox connection if it is
 * initialised, and Update pumps its queued events into OnPublicMessage and OnExtensionResponse.
 * Outgoing text goes to the room as a public message, or is only echoed locally in monoplayer
 * mode. Incoming user and "IAMessage" server messages are appended to the log, and the tab flashes
 * if the panel is closed. The panel's open state lives in the animator's "panelOpen" parameter and
 * is reported to InterfaceGlobalController, which closes the other panels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Util;
using System;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;

public class InterfaceChatController : MonoBehaviour
{
	InterfaceGlobalController interface_globale;
	public Animator chatPanelAnim;
	public ScrollRect chatScrollView;
	public Text chatText;
	public CanvasGroup chatControls;  
	public Image image_tab_chat; 

	public Button bt_chat;
	public Toggle Panel_MenuOptions_mumble_toogle;
	public GameObject Mumble_component;
	public GameObject bt_micro;
	public Sprite image_bt;
	public Sprite image_bt_clicked;

	/// <summary>
	/// Replaced in Awake by the shared connection; if that is not initialised, this fresh instance
	/// is kept and no listeners are attached.
	/// </summary>
	private SmartFox sfs = new SmartFox ();

	void Awake ()
	{
		// Lets the app keep running when it loses focus, so Update keeps processing connection
		// events.
		Application.runInBackground = true;

		if (SFS2X_Connection.IsInitialized == true) {
			sfs = SFS2X_Connection.Connection;
			subscribeEvents ();
		}


	}

	void Start(){

		interface_globale = gameObject.GetComponent<InterfaceGlobalController> ();

		// The daily AI message is only requested online, 12 seconds after start.
		if (StaticSwitches.mode_monoplayer == false){
			StartCoroutine(DemandeAmiChaqueJourDemarrage());
		}

	}
	

	void subscribeEvents ()
	{
		sfs.AddEventListener (SFSEvent.PUBLIC_MESSAGE, OnPublicMessage);

		sfs.AddEventListener (SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}

	void OnDestroy ()
	{
		// Removes both listeners so the connection stops calling back into a destroyed object.
		if (sfs != null) {
			sfs.RemoveEventListener (SFSEvent.PUBLIC_MESSAGE, OnPublicMessage);
			sfs.RemoveEventListener (SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
		}
	}
	

	// Update is called once per frame
	void Update ()
	{
		if (sfs != null) {
			// Available only if not in multithread mode
			sfs.ProcessEvents ();
		}


	}

	public void OnChatTabClick(){
		// on ferme la zapette si elle est ouverte
		gameObject.GetComponent<InterfaceMenuController_Android>().fermer_zappette();


		// The animator parameter is the only record of whether the panel is open; it is flipped
		// here and the new state is pushed to set_chat_on, which closes the menu and joystick and
		// blocks player control when opening.
		bool isOpen = chatPanelAnim.GetBool ("panelOpen");

		isOpen = !isOpen;
		chatPanelAnim.SetBool ("panelOpen", isOpen);
		interface_globale.set_chat_on (isOpen);
		
		// on recolor l'image du boutton à l'origine
		image_tab_chat.color = Color.white;
	
		
		if (isOpen) {
			bt_chat.GetComponent<Image> ().sprite = image_bt_clicked; 
		} else {
			bt_chat.GetComponent<Image> ().sprite = image_bt; 
		}
	}

	void WarnMessageArrived ()
	{
		// Flash
		if (!chatPanelAnim.GetBool ("panelOpen"))
			StartCoroutine (Flash (2));
	}

	// Flash tab chat if new message is recevied and panel closed
	IEnumerator Flash (int flashCount)
	{
		// With flashCount 2 the tab goes orange and white for 0.2 s each, twice, about 0.8 s, then
		// stays orange until the tab is clicked.
		for (int i=0; i<flashCount; i++) { 	
			image_tab_chat.color = new Color (1, 0.64f, 0);
			yield return new WaitForSeconds (0.2f);
			image_tab_chat.color = Color.white;	
			yield return new WaitForSeconds (0.2f);	 
		}
		image_tab_chat.color = new Color (1, 0.64f, 0);
	}
	
	
	public void OnSendMessageButtonClick ()
	{
		InputField input = chatControls.GetComponentInChildren<InputField> ();
		
		// Empty input sends nothing.
		if (input.text != string.Empty) {
			// Online, nothing is printed here; the line appears when the server's PUBLIC_MESSAGE
			// reaches OnPublicMessage, which labels the local user "You".
			if (StaticSwitches.mode_monoplayer) {
				chatText.text += "<b>You: </b> " + input.text + "\n";
				
			} 
			else {
				// Send message to all users in the room
				sfs.Send (new PublicMessageRequest (input.text));
			}
			
			input.text = string.Empty;
			// Removes focus from the field after sending.
			input.OnDeselect (new BaseEventData (EventSystem.current));
		}
	}
	
	public void OnSendMessageKeyPress ()
	{
		// Only sends when Return or keypad Enter went down during this frame.
		if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter)) {
			OnSendMessageButtonClick ();
		}
	}

	private void printUserMessage (User user, String message)
	{
		chatText.text += "<b>" + (user == sfs.MySelf ? "You" : user.Name) + " : </b> " + message + "\n";
		// Forces a layout pass so the scroll range includes the new line before scrolling to the
		// bottom (0).
		Canvas.ForceUpdateCanvases ();
		
		chatScrollView.verticalNormalizedPosition = 0f;
	}
	
	private void printIAMessage (String message)
	{
		chatText.text += "<b> IA : </b> " + message + "\n";
		Canvas.ForceUpdateCanvases ();
		
		chatScrollView.verticalNormalizedPosition = 0f;
	}
	
	private void OnPublicMessage (BaseEvent evt)
	{
		User sender = (User)evt.Params ["sender"];
		string message = (string)evt.Params ["message"];
		printUserMessage (sender, message);
		
		// The local player's own messages are printed but get no bubble and no flash; the bubble
		// goes to the object named "remote_<id>" if it exists.
		if (sender.Id != StaticSwitches.sfs_id) {
			GameObject remotePlayer = GameObject.Find ("remote_" + sender.Id);
			if (remotePlayer) {
				remotePlayer.SendMessage ("ShowBubble", message);
			}
			
			WarnMessageArrived ();
		}
	}
	
	public void Mumble_on_off ()
	{
		if (StaticSwitches.mode_monoplayer == false) {

			// When switching on, the component is activated before Init_Mumble; when switching
			// off, it is disconnected before being deactivated.
			if (Panel_MenuOptions_mumble_toogle.isOn == true) {
				bt_micro.SetActive (true);
				Mumble_component.SetActive (true);
				Mumble_component.GetComponent<MumbleComponent>().Init_Mumble ();

			} else {
				bt_micro.SetActive (false);
				Mumble_component.GetComponent<MumbleComponent>().deconnecter_Mumble();
				Mumble_component.SetActive (false);
			}
		}
	}
	
	
	IEnumerator DemandeAmiChaqueJourDemarrage(){
		yield return new WaitForSeconds(12f);
		demander_AmiChaqueJour_IA();
	}
	
	public void demander_AmiChaqueJour_IA()
	{
		// on demande au serveur le message de l'IA
		SFSObject sfso = new SFSObject ();
		// The request names the command, the document and the current language, and goes to the
		// "IAMessage" extension.
		sfso.PutUtfString ("cmd", "IAMessage"); 

		sfso.PutUtfString("document","AmiDeChaqueJour");
		sfso.PutUtfString("langue",StaticSwitches.langue);

		sfs.Send (new ExtensionRequest ("IAMessage", sfso)); 
	}
	
	
	public void OnExtensionResponse (BaseEvent evt)
	{
		// recuperation du message envoyé par le serveur
		String cmd = (String)evt.Params ["cmd"];
		ISFSObject param = (SFSObject)evt.Params ["params"];
		// Only "IAMessage" is handled; other commands and empty messages are ignored.
		switch (cmd) {

		case "IAMessage":
			string Message = param.GetUtfString("message");
			if (Message.Equals(string.Empty) == false){
				printIAMessage(Message);
				WarnMessageArrived ();
			}
			break;
		}
	}
}
