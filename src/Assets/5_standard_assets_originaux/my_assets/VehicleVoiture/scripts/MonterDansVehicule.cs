using System;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// Makes the local player ride the vehicle through its trigger and tells the server with a "ChildV"
/// extension request. When a "ChildV" reply for the same vehicle name comes from another player,
/// that player's remote object is parented to the vehicle or released.
/// </summary>
public class MonterDansVehicule : MonoBehaviour
{
    //mise en place des divers zones lors de l'instantiation.
    public GameObject vehicule;
    public GameObject point_arrivee_players;
    public Vector3 offsets_zone_arrivee_players; // zone d'arrivée des players.

    private GameObject player;
    private GameObject playerP;

    //reseau 
    private Sfs2X.SmartFox smartFox;

    void Start()
    {
        // The local player is found once, by the exact name "LocalPlayer"; the trigger checks
        // compare against this object.
        player = GameObject.Find("LocalPlayer");
    }

    void Update()
    {

    }

    private void SubscribeEvents() // S'abonne aux messages vendant du serveur.
    {
        smartFox.AddEventListener(Sfs2X.Core.SFSEvent.EXTENSION_RESPONSE, new Sfs2X.Core.EventListenerDelegate(OnExtensionResponse));
    }

    private void Awake()
    {
        // The listener is only added when the shared connection already exists; otherwise smartFox
        // stays null and OnDestroy skips the removal.
        if (SFS2X_Connection.IsInitialized)
        {
            smartFox = SFS2X_Connection.Connection;
            SubscribeEvents();
        }
    }

    private void OnDestroy()
    {
        if (smartFox != null)
            smartFox.RemoveEventListener(Sfs2X.Core.SFSEvent.EXTENSION_RESPONSE, new Sfs2X.Core.EventListenerDelegate(OnExtensionResponse));
    }


    private void OnTriggerEnter(Collider other)
    {
        // Vérifier dabord si le joueur est un remote ou non. Si un remote il ne faut rien emvoyer au serveur car il est deja seat ailleurs.
        if (player.transform.IsChildOf(other.transform) || player.transform == other.transform)
        { // sera vrai que sur le joueur local car le remote n'executera pas cette fonction.

            //player trouvé dans le premier cas, dans le second cas c'est encore lui qui est bien dans le trigger.
            playerP = null;
            // The collider is either the player itself or an ancestor of it; in the second case
            // the parent found through the "myVehicule" tag search is the object that gets moved.
            if (player.transform == other.transform)
            {
                playerP = player;
            }
            else
            {
                Transform parent_with_contain_tag = Tools_modele.findInParents_ContainInTag(player.transform, "myVehicule");
                if (parent_with_contain_tag != null)
                {
                    playerP = parent_with_contain_tag.gameObject;
                }
            }
            if (playerP != null)
            {
                //on arrete la sendTansform locale p.ex si on rentre dans la voiture.
                NetworkTransformSender nts = playerP.GetComponent<NetworkTransformSender>();
                // Sending is turned off before reparenting, so the player's transform is not
                // broadcast while the vehicle carries it.
                if (nts)
                {
                    nts.enabled = false;
                }
                playerP.transform.parent = vehicule.transform; // monter dans la voiture

                send_child_vehicle(true); // lui enlever son monde pour le mettre dans le monde du vehicule.
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Only the object stored on entry is released, and only while it is still under the
        // vehicle.
        if (other.transform.IsChildOf(vehicule.transform) && other.gameObject == playerP)
        {
            playerP.transform.parent = null; // descendre de la voiture

            send_child_vehicle(false);
            //on relance la sendTansform locale p.ex si on sort de la voiture.
            NetworkTransformSender nts = playerP.GetComponent<NetworkTransformSender>();
            if (nts)
            {
                nts.enabled = true;
                // Sending is re-enabled only after the player is detached and the server is told.
                nts.StartSending();
            }
        }
    }


    // envoyer un message a tous les players
    //vu que le player doit sortir des ses parents alors le faire demarrer dans le world directement.
    private void send_child_vehicle(bool on)
    {
        SFSObject param = new SFSObject();
        param.PutUtfString("cmd", "ChildV");
        // Vehicles are matched by GameObject name, so two vehicles with the same name in a scene
        // would both react.
        param.PutUtfString("nom_v", this.vehicule.name);
        param.PutBool("on", on);  // assis dans vehicule (true) ou pas (false).

        smartFox.Send(new Sfs2X.Requests.ExtensionRequest("ChildV", param));
    }

    // toutes les connexions reseau gerer ici.
    private void OnExtensionResponse(Sfs2X.Core.BaseEvent evt)
    {
        string cmd = (string)evt.Params["cmd"];
        Sfs2X.Entities.Data.ISFSObject dt = (SFSObject)evt.Params["params"];

        switch (cmd)
        {
            case "ChildV":
                // "sid" is not put in the request, but this handler requires it in the reply.
                int sid = dt.GetInt("sid"); //recupere l'id du player qui envoi l'information.
                string nom_v = dt.GetUtfString("nom_v"); // gere pour permettre de selectionner le vehicule en question (si plusieurs dans la scene).
                bool on = dt.GetBool("on");
                // Messages for other vehicles and this client's own messages are ignored.
                if (nom_v.Equals(this.vehicule.name) && sid != StaticSwitches.sfs_id)
                { // evite le cas ou on recois le message envoyé par le joueur lui meme dans une scene serverless.
                    sit_on_vehicle(sid, on);
                }
                break;
        }
    }


    // sid : player remote qui monte.     on : si true on monte, si non on descend de la voiture.
    private void sit_on_vehicle(int rem_id, bool on)
    {
        //recupère le new remote player pour le mettre dans le monde du vehicule.
        GameObject go_remote = GameObject.Find("remote_" + rem_id);
        // If no object is named "remote_" plus the id, the message is dropped.
        if (go_remote)
        {
            if (on)
            { // on veux monter dans le vehicule.
                Transform parent_with_contain_tag = Tools_modele.findInParents_ContainInTag(go_remote.transform, "myVehicule");
                GameObject go_parent;
                if (parent_with_contain_tag != null)
                {
                    NetworkTransformReceiver ntr = parent_with_contain_tag.GetComponent<NetworkTransformReceiver>();
                    // The receiver is disabled on the object that will be parented, so incoming
                    // network positions do not move it away from the seat.
                    if (ntr)
                    {
                        ntr.enabled = false; //arreter les receiveTansform
                    }
                    go_parent = parent_with_contain_tag.gameObject;
                }
                else
                {
                    NetworkTransformReceiver ntr = go_remote.GetComponent<NetworkTransformReceiver>();
                    if (ntr)
                    {
                        ntr.enabled = false; //arreter les receiveTansform
                    }
                    go_parent = go_remote;
                }

                //mettre dans le monde du vehicule et le déplace en fonction des variables de la scene instantiator.
                int ecart_x = (int)(offsets_zone_arrivee_players.x * 10);
                // Offsets are scaled by 10 and truncated. Example: 1.57 gives 15, so Next(-15, 15)
                // then /10 yields -1.5 to 1.4; the upper bound is exclusive. The offsets must not
                // be negative, or Next gets a minimum above its maximum.
                int ecart_z = (int)(offsets_zone_arrivee_players.z * 10);
                System.Random rnd = new System.Random();
                Vector3 position_point_arrivee = this.point_arrivee_players.transform.position;
                float x = position_point_arrivee.x + rnd.Next(-ecart_x, ecart_x) / 10f;
                float y = position_point_arrivee.y;
                float z = position_point_arrivee.z + rnd.Next(-ecart_z, ecart_z) / 10f;
                Vector3 new_position = new Vector3(x, y, z);
                // The world position and rotation are set before parenting; assigning parent keeps
                // the world pose.
                go_parent.transform.position = new_position;
                go_parent.transform.rotation = this.point_arrivee_players.transform.rotation;

                go_parent.transform.parent = vehicule.transform;
                //descendre le joueur vers le sol si besoin pour eviter le bug du joeur dans les airs.
                descendre_joueur_au_sol(go_remote.transform);

            }
            else
            { // on descend du vehicule.
                Transform parent_with_contain_tag = Tools_modele.findInParents_ContainInTag(go_remote.transform, "myVehicule");
                if (parent_with_contain_tag != null)
                {
                    // The object is only detached, not destroyed.
                    parent_with_contain_tag.parent = null; //on ne detruit pas au cas ou c'est partagé

                    //lancer a nouveau le NetworkTransformReceiver
                    NetworkTransformReceiver ntr = parent_with_contain_tag.GetComponent<NetworkTransformReceiver>();
                    if (ntr)
                    {
                        ntr.enabled = true; //lancer les receiveTansform
                        ntr.StartReceiving(); //par mesure de précaution.
                    }
                }
                else
                {
                    go_remote.transform.parent = null; //on ne detruit pas au cas ou c'est partagé

                    //lancer a nouveau le NetworkTransformReceiver
                    NetworkTransformReceiver ntr = go_remote.GetComponent<NetworkTransformReceiver>();
                    if (ntr)
                    {
                        ntr.enabled = true; //lancer les receiveTansform
                        ntr.StartReceiving(); //par mesure de précaution.
                    }
                }


            }
        }
    }

    //descendre le joueur vers le sol si besoin pour eviter le bug du joeur dans les airs.
    private void descendre_joueur_au_sol(Transform player)
    {
        // Each step lowers the object by 0.05 along y alone, so the distance from the start is the
        // drop. The loop stops on ground contact or after 5 units, about 100 steps.
        Vector3 old_position = player.position;
        float difference = 0;
        float delta = 5;
        bool touche_sol = is_touching_the_ground(player);
        while (!touche_sol && difference < delta)
        {
            float x = player.position.x;
            float y = player.position.y;
            float z = player.position.z;

            y -= 0.05f; //descendre vers le sol si besoin.

            player.position = new Vector3(x, y, z);

            touche_sol = is_touching_the_ground(player);

            difference = Vector3.Distance(player.position, old_position); //on illimite la redescente ainsi pour eviter une boucle infini a cause de props au dessus s'il y en a une. 

        }

        if (touche_sol)
        {
            //reprendre la marche idle.
            VehiculeAnimatorController vehicule_controller = player.GetComponent<VehiculeAnimatorController>();
            AvatarAnimController avatar_controller = player.GetComponent<AvatarAnimController>();
            if (vehicule_controller)
            {
                vehicule_controller.walk_idle_vehicule();
            }
            if (avatar_controller)
            {
                avatar_controller.walk_idle_avatar();
            }
        }
        else if (difference >= delta)
        {
            //le joueur etait en l'air, n'a pas descendu vauillez le remonter a sa place d'origine.
            player.position = old_position;
        }

    }

    //teste si le monde du vehicule est bien posé au sol.
    private bool is_touching_the_ground(Transform player)
    {
        RaycastHit hit;
        Vector3 ray_down = Vector3.down;
        float distance = 0.2f;
        // Ground counts as touching when any collider lies within 0.2 below the pivot.
        if (Physics.Raycast(player.position, ray_down, out hit, distance))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
