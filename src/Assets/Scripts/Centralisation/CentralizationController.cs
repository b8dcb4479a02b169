using UnityEngine;
using System;
using System.Collections;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using UnityEngine.SceneManagement;

/// <summary>
/// Pending centralisation kept while the player changes room: the target position and the room id
/// it applies to.
/// </summary>
public class Centralisation_token {
	public Vector3 nextPosition;
	public int roomNr;

	public Centralisation_token(Vector3 nextPosition, int roomNr) {
		this.nextPosition = nextPosition;
		this.roomNr = roomNr;
	}
}

public class CentralizationController : MonoBehaviour {

	private AsyncOperation async;
	private GameObject player;
	private GlobalInterfaceController controller_menu;

	public const string Option_centralize = "Centralize";
	public const string Option_afficher_profiles = "Profiles";

	/// <summary>
	/// Default instance, replaced in Awake by the shared connection when that is initialized. Only
	/// then is the response listener attached.
	/// </summary>
	private SmartFox smartFox = new SmartFox(); 

	public const string Mode_monoscene = "mono";
	public const string Mode_multiscene = "multi";

	public Centralisation_token centralisation_en_cours;

	void SubscribeEvents()
	{
		smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}

	void Awake()
	{
		// Without an initialized shared connection, no listener is registered and no extension
		// response reaches this controller.
		if (SFS2X_Connection.IsInitialized) {
			smartFox = SFS2X_Connection.Connection;
			SubscribeEvents ();
		}
	}
		

	void Start () {
		player = GameObject.Find("LocalPlayer");
		GameObject globUi = GameObject.FindWithTag ("GlobalInterfaceController");
		controller_menu = globUi.GetComponent<GlobalInterfaceController> ();
	}

	/// <summary>
	/// Detach from the shared connection so it no longer calls back into a destroyed controller.
	/// </summary>
	void OnDestroy () {
		if (smartFox != null)
			smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}


	//DEMANDES


	public void AskOnGamePlayers(string option, string mode){ //C est le joueur lui meme qui demande sa centralisation sur la scene
		//Les joueurs ne peuvent pas centraliser les autres joueurs mais peuvent ether centralser eux meme ou centraliser la camera sur les joueurs connectes
		//L etat doit etre monoscene
		//On demande la liste des joueurs connectes avec option = centralize lorsque le joueur veut se centraliser et
		//avec Option_afficher_profiles lorsque le joueur veut voir les profiles (camera focus);
		//AskCtr demande la centralisation du joueur et la gestion de la requete s'effectue dans extensionResponse.

		if (!StaticSwitches.mode_monoplayer) {
			ISFSObject dataSfs = new SFSObject();
			dataSfs.PutUtfString("cmd", "ListP");
			dataSfs.PutUtfString ("mode", mode);
			dataSfs.PutUtfString ("option", option);
			dataSfs.PutUtfString ("base", Application.productName);
			smartFox.Send (new Sfs2X.Requests.ExtensionRequest ("ListP", dataSfs));
		}
	}

	public void PrepareTransfert(Player playerSelected)	{ //Prepare La demande de transfert d'un joueur a une position donnee.
		//est effectue par le joueur demandant la centralisation d'un autre.
		String destName = playerSelected.username;
		String destId = playerSelected.sfs_ID;

		//position a laquelle le joueur est envoye
		System.Random rnd = new System.Random ();
		Vector3 ppos = player.transform.position;
		// Target is the master's position rounded up, with 0 to 2 added on x and z (Next(3)
		// returns 0, 1 or 2). For example, x = 4.2 with 2 drawn gives Ceiling(6.2) = 7.
		int xc = (int)Math.Ceiling (ppos.x+ rnd.Next (3));
		int yc = (int)Math.Ceiling (ppos.y);
		int zc = (int)Math.Ceiling (ppos.z + rnd.Next (3));

		//recuperation de l id de la salle en cours du player maitre
		Sfs2X.Entities.Room currentRoom = smartFox.LastJoinedRoom;
		// Sent as ct_r. The receiver only moves at once if its own current room has this id.
		int currentRoomId = currentRoom.Id;
		// sfs_ID is held as text. int.Parse throws FormatException if it is not a plain integer.
		int destDecId = int.Parse(destId);

		//On construit l'objet dataSfs
		ISFSObject dataSfs = new SFSObject();
		dataSfs.PutUtfString("cmd", "Src");
		dataSfs.PutInt("x_c", xc);
		dataSfs.PutInt("y_c", yc);
		dataSfs.PutInt("z_c", zc);
		dataSfs.PutInt ("pl_s", destDecId);
		dataSfs.PutInt ("ct_r", currentRoomId);

		//on l'envoi au serveur, lequel va relayer cette demande comme un mouvement pour le joueur destination et son entourage uniquement.
		smartFox.Send (new Sfs2X.Requests.ExtensionRequest ("Src", dataSfs));
	}

	public void demander_centralisation () { //L'action est effectuee par le joueur souhaitant sa propre centralisation sur la scene en cours
		//le joueur peut aussi souhaiter rejoindre la position d'un autre joueur : il doit alors effectuer une demande de prepare transfert de son cote.

		ISFSObject dataSfs = new SFSObject();
		dataSfs.PutUtfString ("cmd", "AskCtr");
		dataSfs.PutUtfString ("pl_name", StaticSwitches.avatarName);
		dataSfs.PutUtfString ("base", Application.productName);
		smartFox.Send (new Sfs2X.Requests.ExtensionRequest ("AskCtr", dataSfs)); //Le message sera recu comme une demande de CE JOUEUR PARTICULIER par le master pour le centraliser sur le master
	}



	//RECEPTIONS
		
	public void OnExtensionResponse(Sfs2X.Core.BaseEvent evt) {
		String cmd = (string)evt.Params["cmd"];
		ISFSObject dt = (SFSObject)evt.Params["params"];
		switch(cmd){





		case "ListP":
			string playerName = dt.GetUtfString ("name_p");
			int playerId = dt.GetInt ("id_p");
			string pid = string.Empty + playerId;
			string playerRoom = string.Empty + dt.GetInt ("room");
			string playerOptions = dt.GetUtfString ("option");
			// Each ListP response carries one player. The size is passed on with every entry.
			int listSize = dt.GetInt ("size");

			// The local player never lists itself.
			if (playerId != StaticSwitches.sfs_id) { //Il ne peut pas etre dans la liste
				switch (playerOptions) {
				case Option_afficher_profiles:
					string playerAvType = dt.GetUtfString ("avtype");
					string playerGenre = dt.GetUtfString ("genre");
					controller_menu.contr_PC.ListProfiles_add_player_to_playerlist (playerName, pid, playerRoom, playerAvType, playerGenre, listSize);
					break;
				case Option_centralize:
					controller_menu.current_interface_controller.Centralize_add_player_to_playerlist (playerName, pid, playerRoom, listSize);
					break;
				}
			}
			break;

		case "Rctr":

			// Coordinates travel as ints, so positions land on whole units.
			float xc = dt.GetInt("x_c");
			float yc = dt.GetInt("y_c");
			float zc = dt.GetInt("z_c");

			int destSFS = dt.GetInt ("pl_s");
			int roomNr = dt.GetInt ("ct_r");
			// Every client receiving Rctr starts MoveNow. Only the one whose sfs_id equals pl_s is
			// moved.
			StartCoroutine(MoveNow(xc, yc, zc, destSFS, roomNr)); //Pour tous les joueurs, si dest_id = sfs_id, le joueur donne (joueur en cours) sera teleporte.
			break;

		case "AskCtr":
			// Requests are only handled on the Centralisateur level or with code 111111.
			if (StaticSwitches.levelCode.Equals("Centralisateur") || StaticSwitches.levelCode.Equals ("111111")) { //Pour centraliser les autres joueurs, on doit etre sur la scene Centralisation (l'admin peut aussi
				//demander la liste des joueurs quelque soit la scene.
				int pl_id = dt.GetInt ("pl_id");
				String pl_name = dt.GetUtfString("pl_name");
				// A request coming from this same player is ignored.
				if (pl_id != StaticSwitches.sfs_id) { //Le joueur ne peut pas se centraliser sur le master.
					controller_menu.current_interface_controller.recevoir_demande_centralisation (pl_name, true);
				}
			}
			break;

		case "PlCentr":
			if (StaticSwitches.levelCode.Equals("Centralisateur") || StaticSwitches.levelCode.Equals ("111111")) { //Pour centraliser les autres joueurs, on doit etre sur la scene Centralisation (l'admin peut aussi
				String pl_name_centr = dt.GetUtfString("pl_name");
				// Same level gate as AskCtr, but the flag passed here is false.
				controller_menu.current_interface_controller.recevoir_demande_centralisation (pl_name_centr, false);
			}
			break;

		}
		
	}





	/// <summary>
	/// Applies a deferred centralisation once the player is in the token's room. Otherwise the
	/// token is kept, so a later call can still apply it.
	/// </summary>
	public void finish_centralisation () { //Lorsque le joueur est bien arrive a destination, on supprime le token de centralisation pour signifier a l'IHM que le 
		//player est bien arrive.
		if (centralisation_en_cours != null) {
			Sfs2X.Entities.Room currentRoom = smartFox.LastJoinedRoom;
			int currentRoomId = currentRoom.Id;
			if (currentRoomId == centralisation_en_cours.roomNr) {
				// Token is cleared before the UI is validated, and the new transform is pushed so
				// other clients see the jump.
				player.transform.position = centralisation_en_cours.nextPosition;
				centralisation_en_cours = null;
				NetworkController netctrl = GetComponent<NetworkController> ();
				if (netctrl != null) {
					netctrl.ForceSendTransform ();
				}
				controller_menu.current_interface_controller.valider_centralisation ();
			} 
		} 
	}

	/// <summary>
	/// Teleports the local player when it is the target. In the same room it moves at once;
	/// otherwise it stores a token and changes scene.
	/// </summary>
	public IEnumerator MoveNow(float x,float y, float z, int dest_id, int roomNr) { //Permet le transfert d'un joueur
		//le jeu se bloque completement a la reception  du transfert 
		Vector3 nextPosition = new Vector3(x,y,z);

		// Room is read before the wait, so the comparison uses the room at the moment of receipt.
		Sfs2X.Entities.Room currentRoom = smartFox.LastJoinedRoom;
		int currentRoomId = currentRoom.Id;
		yield return new WaitForSeconds(0.1f);
		if (StaticSwitches.sfs_id == dest_id){
			Debug.Log ("OK, smartFox.myUserId == dest_id");
			if (roomNr == currentRoomId) { //Le joueur doit detre sur la bonne scene pour etre centralise dessus
				// When seated in a vessel, the seat is left and the code waits 1 s before moving.
				GameObject vehicule = VehiculeSeatController.vehicule_linked_to_player; //Si vehicule parent -> Teleportation du vehicule parent : 
				if (vehicule != null) {						//------------------------- on quitte vehicule >> vehicule parent teleporte
					VesselControllerScript vess_script = vehicule.GetComponent<VesselControllerScript> ();
					if (vess_script != null) {
						controller_menu.current_interface_controller.Clic_bt_seatOff ();
						yield return new WaitForSeconds(1.0f);
					}
				}
				GameObject objet_a_deplacer = player;
				if (vehicule != null) {
					// The linked vehicle is moved instead of the player, with a random 0 to 2
					// added on each axis. For example, (7, 3, 5) with draws 1, 0, 2 gives (8, 3,
					// 7).
					objet_a_deplacer = vehicule;
					System.Random rnd = new System.Random ();
					Vector3 pos = player.transform.position;
					int deltax = rnd.Next(3);
					int deltay = rnd.Next(3);
					int deltaz = rnd.Next(3);
					nextPosition = nextPosition + new Vector3(deltax, deltay, deltaz);
				}
				objet_a_deplacer.transform.position = nextPosition;
				NetworkController ntwkctrl = GetComponent<NetworkController> ();
				if (ntwkctrl != null) {
					ntwkctrl.ForceSendTransform ();
				}
				// The move was immediate, so no deferred token should remain.
				centralisation_en_cours = null;
				controller_menu.current_interface_controller.valider_centralisation();
			} else { //Si le joueur n'est pas sur la bonne scene, en prepare juste la centralisation (<< centralisation difere)
				//et on teleporte vers la scene destination (une fois sortie du vehicule parent) : on ne retirera le flag centralisation en cours
				//que lorsque le joueur aura ete centralise.
				if (VehiculeSeatController.vehicule_linked_to_player != null){
					controller_menu.current_interface_controller.Clic_bt_seatOff ();
					yield return new WaitForSeconds(1.0f);
				}
				centralisation_en_cours = new Centralisation_token(nextPosition, roomNr) ;
				GetComponent<MultiSceneControler> ().teleport_to_scene (roomNr);
			}
		}
	}

}
