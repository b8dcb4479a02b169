/*
 * Tracks which numbered child seats of this wagon are taken, and puts players on them. Online
 * (connection initialized and not monoplayer), a request for the local player goes to the server
 * extension as "AdSt", and a player is seated only when an "UpSt" response names this object.
 * Offline, the local player is seated at once. Seating records the seat, parents the player to the
 * seat transform, stops whatever moves the player, and starts the sit animation.
 */
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

// Wagon, parent de ses sieges numerotes (SeatOnMySeat) : les sieges pris sont tenus par le serveur comme ceux d'un vaisseau
public class DB_SeatOnMyOwnObject : MonoBehaviour
{
    public bool seatBusy; // le joueur local est deja assis dans ce wagon

    /// <summary>
    /// Entries are only added or overwritten in this class, so a seat stays taken for the life of
    /// the component.
    /// </summary>
    private Dictionary<int, int> sieges_pris = new Dictionary<int, int>(); // no de siege -> id du joueur assis
    private SmartFox smartFox;

    void Awake()
    {
        if (SFS2X_Connection.IsInitialized && !StaticSwitches.mode_monoplayer)
        {
            smartFox = SFS2X_Connection.Connection;
            smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        }
    }

    void OnDestroy()
    {
        if (smartFox != null)
            smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    public bool siege_is_free(int no_siege)
    {
        // A seat is free only if a child seat with that number exists and no entry holds it; for
        // example 0 checks the child whose no_siege is 1.
        return get_siege(no_siege) != null && !sieges_pris.ContainsKey(no_siege);
    }

    public void attribuer_siege_localPlayer(int no_siege)
    {
        if (smartFox == null)
        {
            // smartFox stays null offline or in monoplayer, so the local player is seated at once
            // under its own sfs_id.
            asseoir(no_siege, StaticSwitches.sfs_id);
            return;
        }
        ISFSObject obj = new SFSObject();
        obj.PutUtfString("cmd", "AdSt");
        obj.PutUtfString("choosenSeat", "" + no_siege);
        // The object name is sent as shipID because the "UpSt" reply is matched against it.
        obj.PutUtfString("shipID", gameObject.name);
        obj.PutUtfString("base", Application.productName);
        smartFox.Send(new ExtensionRequest("AdSt", obj));
    }

    // no_siege commence a 0, SeatOnMySeat.no_siege a 1
    private SeatOnMySeat get_siege(int no_siege)
    {
        foreach (SeatOnMySeat siege in GetComponentsInChildren<SeatOnMySeat>())
        {
            // For example, no_siege 2 matches the child whose no_siege is 3. The first match wins,
            // and null means no such seat.
            if (siege.no_siege - 1 == no_siege)
                return siege;
        }
        return null;
    }

    private void asseoir(int no_siege, int id_joueur)
    {
        // Recorded before the lookups below, so the seat counts as taken even if the seat or the
        // player object is not found.
        sieges_pris[no_siege] = id_joueur;
        SeatOnMySeat siege = get_siege(no_siege);
        bool local = id_joueur == StaticSwitches.sfs_id;
        // The local avatar is named "LocalPlayer" and remote ones "remote_<id>"; for example, id 7
        // gives "remote_7".
        GameObject joueur = GameObject.Find(local ? "LocalPlayer" : "remote_" + id_joueur);
        if (siege == null || joueur == null)
            return;

        if (local)
        {
            seatBusy = true;
            joueur.GetComponent<MoveController>().enabled = false;
            joueur.GetComponent<CharacterController>().enabled = false;
        }
        else
        {
            // A disabled receiver ignores incoming transforms and stops easing, so network updates
            // no longer pull the avatar off the seat.
            joueur.GetComponent<NetworkTransformReceiver>().enabled = false;
        }
        // As a child of the seat, the player now moves with the wagon.
        joueur.transform.SetParent(siege.transform);
        joueur.transform.position = siege.transform.position;
        joueur.transform.rotation = siege.transform.rotation;

        AvatarAnimController aac = joueur.GetComponentInChildren<AvatarAnimController>();
        if (aac != null)
            aac.sit_avatar(1);
    }

    private void OnExtensionResponse(BaseEvent evt)
    {
        ISFSObject dt = (SFSObject)evt.Params["params"];
        // Every wagon listens to all extension responses, so the shipID check limits seating to
        // the wagon named in the reply.
        if ((string)evt.Params["cmd"] == "UpSt" && gameObject.name.Equals(dt.GetUtfString("shipID")))
        {
            // The seat arrives as a string and is parsed; sid is the id of the seated player.
            asseoir(int.Parse(dt.GetUtfString("seat")), dt.GetInt("sid"));
        }
    }
}
