/*
 * Applies transforms passed on by NetworkController. The first state after StartReceiving snaps
 * the object into place. Later states only replace the target, which Update eases toward. States
 * are ignored before StartReceiving and while the component is disabled.
 */
using UnityEngine;

// Place son objet (avatar "remote_<id>", vehicule) sur le transform recu, en douceur sur plusieurs frames,
// et joue l'animation recue
public class NetworkTransformReceiver : MonoBehaviour
{
	public float vitesse_interpolation = 10f;

	private bool receive_mode = false;
	/// <summary>
	/// Reset by StartReceiving, so the next state after a restart snaps instead of easing.
	/// </summary>
	private bool premier_etat_recu = false;
	private NetworkTransform etat_cible;
	private AnimController anim_controller;

	public void StartReceiving()
	{
		receive_mode = true;
		premier_etat_recu = false;
		anim_controller = GetComponentInChildren<AnimController>();
	}

	public void ReceiveTransform(NetworkTransform etat)
	{
		if (!receive_mode || !enabled)
			return;
		etat_cible = etat;
		if (!premier_etat_recu)
		{
			// arrivee : on place l'objet directement
			transform.position = etat.position;
			transform.rotation = etat.rotation;
			premier_etat_recu = true;
		}
		if (anim_controller == null)
		{
			// If no AnimController was found in StartReceiving, it is looked up again on each
			// state until one exists.
			anim_controller = GetComponentInChildren<AnimController>();
		}
		if (anim_controller != null)
		{
			anim_controller.playAnimation_remote(etat.no_anim);
		}
	}

	void Update()
	{
		if (receive_mode && etat_cible != null)
		{
			// At 60 fps, t is about 0.167, so each frame closes a sixth of the remaining gap.
			// Frames over 0.1 s clamp t to 1 and snap.
			float t = Mathf.Clamp01(Time.deltaTime * vitesse_interpolation);
			transform.position = Vector3.Lerp(transform.position, etat_cible.position, t);
			transform.rotation = Quaternion.Slerp(transform.rotation, etat_cible.rotation, t);
		}
	}
}
