using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

// Envoie a la room la position, la rotation et le numero d'animation de son objet (LocalPlayer, vehicule, monture) :
// regulierement tant qu'il bouge, et a la demande
public class NetworkTransformSender : MonoBehaviour
{
	// periode d'envoi (secondes) tant que l'objet bouge
	public float periode_envoi = 0.1f;
	private const float precision = 0.002f;

	private bool send_mode = false;
	private float temps_dernier_envoi = 0f;
	private NetworkTransform dernier_etat;
	private AnimController anim_controller;

	void Start()
	{
		MAJ_AnimationController();
	}

	public void StartSending()
	{
		send_mode = true;
		ForceSendTransform();
	}

	// retrouve le controleur d'animation (apres le changement de corps de l'OBE)
	public void MAJ_AnimationController()
	{
		anim_controller = GetComponentInChildren<AnimController>();
	}

	void FixedUpdate()
	{
		if (send_mode && Time.time - temps_dernier_envoi >= periode_envoi)
		{
			NetworkTransform etat = get_etat();
			if (etat.IsDifferent(dernier_etat, precision))
			{
				envoyer(etat);
			}
		}
	}

	public void ForceSendTransform()
	{
		if (enabled)
		{
			envoyer(get_etat());
		}
	}

	private NetworkTransform get_etat()
	{
		if (anim_controller == null)
		{
			MAJ_AnimationController();
		}
		int no_anim = anim_controller != null ? anim_controller.get_no_current_anim_mvnt() : 0;
		return new NetworkTransform(transform.position, transform.rotation, no_anim);
	}

	private void envoyer(NetworkTransform etat)
	{
		dernier_etat = etat;
		temps_dernier_envoi = Time.time;
		if (StaticSwitches.mode_monoplayer || !SFS2X_Connection.IsInitialized)
			return;
		SmartFox smartFox = SFS2X_Connection.Connection;
		if (smartFox.LastJoinedRoom == null)
			return;
		ISFSObject data = new SFSObject();
		data.PutUtfString("_cmd", "t");
		data.PutUtfString("_obj", gameObject.name);
		etat.ToSFSObject(data);
		smartFox.Send(new ObjectMessageRequest(data, smartFox.LastJoinedRoom));
	}
}
