using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using Sfs2X;
using Sfs2X.Logging;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using Sfs2X.Requests;

public class IAMessageController : MonoBehaviour {

	public Sprite image_bouton_1;
	public Sprite image_bouton_2;
	public GameObject pannel_IAMessage;
	public Text text_IAmessage;
	public Button bouton_IAMessage;
	/// <summary>
	/// Set once a non-empty message is shown. Later IAMessage responses are then ignored.
	/// </summary>
	private bool ami_chaque_jour_affiche;
	SmartFox smartFox;

	void Awake()
	{
		if (SFS2X_Connection.IsInitialized) {
			smartFox = SFS2X_Connection.Connection;
			SubscribeEvents ();
		}
	}
	
	void Start () {
		if (!StaticSwitches.mode_monoplayer) {
			StartCoroutine (DemandeAmiChaqueJourDemarrage ());
		}
	}

	void Update () {
	
	}

	void SubscribeEvents()
	{
		smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}

	IEnumerator DemandeAmiChaqueJourDemarrage(){
		if (!ami_chaque_jour_affiche) { //Si aucune question sur le jour n'a ete demande a l IA, on la demande sinon on ne la demande pas
			// Waits 12 s so the connection is up before the request goes out.
			yield return new WaitForSeconds (12); //permet juste au reseau de se lancer avant de lancer l'analyse IA.
			demander_AmiChaqueJour_IA ();
		}
	}
		
	void WarnMessageArrived(){ //Lorsqu un nouveau message entrant est recu, on appelle cette fonction.
		StartCoroutine (Flash(2)); //Le bouton message flash.
	}

	/// <summary>
	/// Each iteration lasts 0.4 s, so Flash(2) takes about 0.8 s and ends on image_bouton_2.
	/// </summary>
	IEnumerator Flash(int flashCount) {
		//fired over „flashCount“ many iterations an active „Image“ object with a sprite given to the one 
		//and to the through assigned sprite gives you the blinking.
		for (int i = 0; i < flashCount; i++){
			bouton_IAMessage.GetComponent<Image>().sprite = image_bouton_2;
			yield return new WaitForSeconds(0.2f);
			bouton_IAMessage.GetComponent<Image>().sprite = image_bouton_1;
			yield return new WaitForSeconds(0.2f);
		}
		bouton_IAMessage.GetComponent<Image>().sprite = image_bouton_2; //on finit avec l'image appuyee
	}

	/// <summary>
	/// Both branches restore image_bouton_1, so opening the panel also clears the pressed image
	/// left by Flash.
	/// </summary>
	public void OnIAMessageClick() { //Lors du clic, si le pannel est ferme on l'ouvre et on met le bon sprite au bouton, sinon on ferme
		//le message et on remet l'image au dessus.
		if (pannel_IAMessage.activeSelf) {
			pannel_IAMessage.SetActive (false);
			bouton_IAMessage.GetComponent<Image> ().sprite = image_bouton_1;
		} else {
			pannel_IAMessage.SetActive (true);
			bouton_IAMessage.GetComponent<Image> ().sprite = image_bouton_1;
		}
	}

	//Pour envoyer la requete d extraction de la page document en rapport avec AmiDeChaqueJour
	public void demander_AmiChaqueJour_IA(){
		ISFSObject dataSfs = new SFSObject ();
		dataSfs.PutUtfString ("cmd", "IAMessage");
		dataSfs.PutUtfString ("document", "AmiDeChaqueJour");
		dataSfs.PutUtfString ("langue", StaticSwitches.langue);
		smartFox.Send (new ExtensionRequest ("IAMessage", dataSfs)); //on demande la reponse
	}

	/// <summary>
	/// Static version sends through the shared connection, so it needs no instance. It is skipped
	/// in mono-player mode or before initialization.
	/// </summary>
	public static void DemandeAmiChaqueJourScene_00() {
		if (!StaticSwitches.mode_monoplayer && SFS2X_Connection.IsInitialized) {
			ISFSObject dataSfs = new SFSObject ();
			dataSfs.PutUtfString ("cmd", "IAMessage");
			dataSfs.PutUtfString ("document", "AmiDeChaqueJour");
			dataSfs.PutUtfString ("langue", StaticSwitches.langue);
			SFS2X_Connection.Connection.Send (new ExtensionRequest ("IAMessage", dataSfs));
		}

	}

	public void OnExtensionResponse(BaseEvent evt) { //Quand il y a un event du serveur sur la requete IA, on effectue ce qui est demande
		//a savoir stocker les commentaires de reponse
		//afficher les commentaires associes (en modifiant le Text affiche);
		String cmd = (String) evt.Params["cmd"];
		ISFSObject dt = (SFSObject)evt.Params["params"];

		switch (cmd) {

		case "IAMessage":
			if(!ami_chaque_jour_affiche){
				String message = dt.GetUtfString("message");
				// An empty message leaves the flag unset, so a later response can still be
				// displayed.
				if (!message.Equals(String.Empty)) {
					WarnMessageArrived();
					ami_chaque_jour_affiche = true;
					text_IAmessage.text = message;
				}
			}
			break;

		}
	}



}
