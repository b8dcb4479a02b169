/*
 * Links SmartFox room, user and object-message events to the other controllers on the same object.
 * Listeners are added in Awake only if the connection is initialized, and removed in OnDestroy.
 * Joining a room starts spawning and data requests. Object messages are routed by their "_cmd"
 * key: "t" applies a transform, "f" asks one user to resend its own, "CSc" changes scene, and
 * "StOff" makes a passenger get off.
 */
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

// Composant de l'objet "ntwkCtrl" : evenements de room et d'utilisateurs de SmartFox,
// et messages objets (transforms des joueurs, changements de scene ordonnes par le pilote d'un vaisseau)
public class NetworkController : MonoBehaviour
{
	private SmartFox smartFox;

	void Awake()
	{
		if (SFS2X_Connection.IsInitialized)
		{
			smartFox = SFS2X_Connection.Connection;
			smartFox.AddEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
			smartFox.AddEventListener(SFSEvent.USER_ENTER_ROOM, OnUserEnterRoom);
			smartFox.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
			smartFox.AddEventListener(SFSEvent.OBJECT_MESSAGE, OnObjectMessage);
		}
	}

	void Update()
	{
		// SmartFox queues events until ProcessEvents is called, so every handler in this class
		// runs here, on the main thread, during Update.
		if (smartFox != null)
			smartFox.ProcessEvents();
	}

	void OnDestroy()
	{
		if (smartFox != null)
		{
			smartFox.RemoveEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
			smartFox.RemoveEventListener(SFSEvent.USER_ENTER_ROOM, OnUserEnterRoom);
			smartFox.RemoveEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
			smartFox.RemoveEventListener(SFSEvent.OBJECT_MESSAGE, OnObjectMessage);
		}
	}

	// le joueur local est entre dans la room de la scene chargee
	private void OnJoinRoom(BaseEvent evt)
	{
		PlayersSpawnController psc = GetComponent<PlayersSpawnController>();
		// The local player is spawned before the remote players and before any spell, vessel or
		// body requests go out.
		psc.SpawnLocalPlayer();
		psc.SpawnRemotePlayersWithSpells();

		SpellController spells = GetComponent<SpellController>();
		spells.RequestPlayerPersonalSpells();
		spells.RequestMissingRemotesPersonalVehicles();

		GetComponent<VesselController>().MAJ_room_vessel_in_translation();
		GetComponent<VesselController>().Get_Vessels_Scene();
		GetComponent<obe>().RequestFormalBodyInScene();
		// The loading panel closes only after all of the above requests have been sent.
		GetComponent<MultiSceneControler>().fermer_panel_chargement_et_rematerialiser_joueur();
		GetComponent<CentralizationController>().finish_centralisation();
	}

	private void OnUserEnterRoom(BaseEvent evt)
	{
		User user = (User)evt.Params["user"];
		GetComponent<PlayersSpawnController>().UserEnterRoom(user);
	}

	private void OnUserExitRoom(BaseEvent evt)
	{
		User user = (User)evt.Params["user"];
		// Each controller frees whatever it holds for the departed user, keyed by user id.
		GetComponent<PlayersSpawnController>().UserLeaveRoom(user.Id);
		GetComponent<SpellController>().OnUserLeaveRoom(user.Id);
		GetComponent<VesselController>().player_disconnect(user.Id);
	}

	// le joueur local (ou le vehicule qu'il conduit) envoie son transform maintenant
	public void ForceSendTransform()
	{
		GameObject vehicule = VehiculeSeatController.vehicule_linked_to_player;
		// A vehicle sends only if it has a sender and that sender is enabled. The local player is
		// then sent as well, so both transforms can go out in one call.
		if (vehicule != null && vehicule.GetComponent<NetworkTransformSender>() != null && vehicule.GetComponent<NetworkTransformSender>().enabled)
		{
			vehicule.GetComponent<NetworkTransformSender>().ForceSendTransform();
		}
		GameObject localplayer = GameObject.Find("LocalPlayer");
		if (localplayer != null && localplayer.GetComponent<NetworkTransformSender>() != null)
		{
			localplayer.GetComponent<NetworkTransformSender>().ForceSendTransform();
		}
	}

	// demande a ce joueur distant d'envoyer son transform
	public void ForceRemotePlayerToSendTransform(int id)
	{
		// Without a connection or a joined room, nothing is sent.
		if (smartFox == null || smartFox.LastJoinedRoom == null)
			return;
		ISFSObject data = new SFSObject();
		data.PutUtfString("_cmd", "f");
		data.PutInt("to_uid", id);
		// The request reaches the whole room, and each client compares "to_uid" with its own id in
		// the "f" case.
		smartFox.Send(new ObjectMessageRequest(data, smartFox.LastJoinedRoom));
	}

	private void OnObjectMessage(BaseEvent evt)
	{
		User sender = (User)evt.Params["sender"];
		ISFSObject data = (ISFSObject)evt.Params["message"];
		switch (data.GetUtfString("_cmd"))
		{
			case "t":
				// Messages sent by the local user are skipped, so its own transform is never
				// applied to a remote copy.
				if (sender.Id != smartFox.MySelf.Id)
				{
					string nom_objet = data.GetUtfString("_obj");
					// The sender's "LocalPlayer" (or a missing name) maps to its remote avatar.
					// For example, sender 12 gives "remote_12", while a vehicle name is used as it
					// stands.
					GameObject objet = GameObject.Find(nom_objet == "LocalPlayer" || nom_objet == null ? "remote_" + sender.Id : nom_objet);
					if (objet != null && objet.GetComponent<NetworkTransformReceiver>() != null)
					{
						objet.GetComponent<NetworkTransformReceiver>().ReceiveTransform(NetworkTransform.FromSFSObject(data));
					}
				}
				break;
			case "f":
				// Only the client whose id matches "to_uid" answers with its transform.
				if (data.GetInt("to_uid") == smartFox.MySelf.Id)
				{
					ForceSendTransform();
				}
				break;
			case "CSc":
				// ordre du pilote du vaisseau : changer de scene avec lui
				string scene = data.GetUtfString("_scene");
				MultiSceneControler msc = GetComponent<MultiSceneControler>();
				// The scene options are looked up by the received scene name before the load
				// starts.
				SceneInterfaceProperties options = msc.get_options_scene_UNITY(scene);
				msc.charger_scene(scene, options, true, true);
				break;
			case "StOff":
				// le pilote a quitte le vaisseau : le passager descend
				if (StaticSwitches.LinkedToVessel || StaticSwitches.LinkedToVehicule)
				{
					// Acts only if the local player is linked to a vessel or vehicle, through the
					// current interface's seat-off button handler.
					GameObject.FindWithTag("GlobalInterfaceController").GetComponent<GlobalInterfaceController>().current_interface_controller.Clic_bt_seatOff();
				}
				break;
		}
	}
}
