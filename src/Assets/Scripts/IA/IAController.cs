/*
 * Sends a typed question to a SmartFox server extension and shows the reply. Awake registers the
 * response listener only if the shared connection is already initialized. lancer_requete_IA sends
 * the trimmed question with nb_reponses as an "IARqst" request. An "IAResp" reply's "reponse"
 * string then goes into reponse_text. setdeclencheur must run before exit_pannel, which hands
 * closing back to that trigger.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

using Sfs2X;
using Sfs2X.Logging;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using Sfs2X.Requests;

[Serializable]
public class categorie_IA {
	public bool inclure_dans_recherche;
	public string nom_categorie;
}

public class IAController : MonoBehaviour {

	public categorie_IA[] liste_categories;

	[Header("Parametres Recherche IA :")]
	public int nb_reponses = 5;

	[Header(" ")]

	public InputField question_field;
	public Button bt_ok;
	public Text reponse_text;

	private declencheurIA declencheur;

	SmartFox smartFox;

	void Awake()
	{
		if (SFS2X_Connection.IsInitialized) {
			smartFox = SFS2X_Connection.Connection;
			SubscribeEvents ();
		}
	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setdeclencheur(declencheurIA dec){
		
		declencheur = dec;
	}

	public void init(){
		question_field.text = String.Empty;
		reponse_text.text = String.Empty;
	}

	void SubscribeEvents()
	{
		smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}

	public void lancer_requete_IA () {
		// A blank or whitespace-only question sends nothing, and "  hello " is sent as "hello".
		if (!question_field.text.Trim ().Equals (String.Empty)) {
			ISFSObject dataSfs = new SFSObject ();
			dataSfs.PutUtfString ("cmd", "IARqst");
			dataSfs.PutUtfString ("question", question_field.text.Trim ());
			dataSfs.PutInt ("nb_rep", nb_reponses);
			smartFox.Send (new ExtensionRequest ("IARqst", dataSfs));
		}
	}
	
	public void OnExtensionResponse(BaseEvent evt) {

		String cmd = (String) evt.Params["cmd"];
		ISFSObject dt = (SFSObject)evt.Params["params"];

		// This listener gets every extension response on the connection, so replies with any other
		// cmd are ignored.
		switch (cmd) {

		case "IAResp":
			String reponse = dt.GetUtfString("reponse");
			reponse_text.text = reponse;
			break;
			
		}
	}

	public void exit_pannel(){
		declencheur.exit ();
	}



}
