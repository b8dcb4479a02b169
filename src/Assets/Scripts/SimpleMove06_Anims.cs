using UnityEngine;

/// <summary>
/// Each public method cross-fades to a legacy Animation clip over 0.2 s, then notifies the other
/// components on this GameObject through SendMessage. Clip names are lowercase and must exist on
/// the Animation component.
/// </summary>
public class SimpleMove06_Anims : MonoBehaviour
{

	public SimpleMove06_Anims()
	{
	}

	/// <summary>
	/// The same string goes to CrossFade and to PlayAnimation. Keep them identical when adding or
	/// renaming a move, or the clip played here and the one announced will differ.
	/// </summary>
	public void  Cercle()
	{
		GetComponent<Animation>().CrossFade("cercle", 0.2f);
		// SendMessage requires a receiver by default, so Unity logs an error if no component on
		// this GameObject defines StartSendingAnim or PlayAnimation.
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		// Every method sends PlayAnimation after StartSendingAnim; keep that order when adding
		// moves.
		SendMessage("PlayAnimation", "cercle");		// On envoie le nom de l'animation à jouer
	}

	public void  Connect()
	{
		GetComponent<Animation>().CrossFade("connect", 0.2f);
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		SendMessage("PlayAnimation", "connect");		// On envoie le nom de l'animation à jouer
	}

	public void  Dance1()
	{
		GetComponent<Animation>().CrossFade("dance1", 0.2f);
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		SendMessage("PlayAnimation", "dance1");		// On envoie le nom de l'animation à jouer
	}

	public void  Dance2()
	{
		GetComponent<Animation>().CrossFade("dance2", 0.2f);
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		SendMessage("PlayAnimation", "dance2");		// On envoie le nom de l'animation à jouer
	}

	public void  Dance3()
	{
		GetComponent<Animation>().CrossFade("dance3", 0.2f);
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		SendMessage("PlayAnimation", "dance3");		// On envoie le nom de l'animation à jouer
	}

	public void  DoubleFlip()
	{
		GetComponent<Animation>().CrossFade("doubleflip", 0.2f);
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		SendMessage("PlayAnimation", "doubleflip");		// On envoie le nom de l'animation à jouer
	}

	public void  Fly()
	{
		GetComponent<Animation>().CrossFade("fly", 0.2f);
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		SendMessage("PlayAnimation", "fly");		// On envoie le nom de l'animation à jouer
	}

	public void  FlyIdle()
	{
		GetComponent<Animation>().CrossFade("flyidle", 0.2f);
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		SendMessage("PlayAnimation", "flyidle");		// On envoie le nom de l'animation à jouer
	}

	public void  Idle()
	{
		GetComponent<Animation>().CrossFade("idle", 0.2f);
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		SendMessage("PlayAnimation", "idle");		// On envoie le nom de l'animation à jouer
	}

	public void  Jump()
	{
		GetComponent<Animation>().CrossFade("jump", 0.2f);
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		SendMessage("PlayAnimation", "jump");		// On envoie le nom de l'animation à jouer
	}

	public void  Lotus()
	{
		GetComponent<Animation>().CrossFade("lotus", 0.2f);
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		SendMessage("PlayAnimation", "lotus");		// On envoie le nom de l'animation à jouer
	}

	public void  Run()
	{
		GetComponent<Animation>().CrossFade("run", 0.2f);
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		SendMessage("PlayAnimation", "run");		// On envoie le nom de l'animation à jouer
	}

	public void  Sit()
	{
		// Only Sit also prints to the console, once per call.
		print("Suis dans  function Sit !!!");
		GetComponent<Animation>().CrossFade("sit", 0.2f);
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		SendMessage("PlayAnimation", "sit");		// On envoie le nom de l'animation à jouer
	}

	public void  Sleep()
	{
		GetComponent<Animation>().CrossFade("sleep", 0.2f);
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		SendMessage("PlayAnimation", "sleep");		// On envoie le nom de l'animation à jouer
	}

	public void  Swim()
	{
		GetComponent<Animation>().CrossFade("swim", 0.2f);
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		SendMessage("PlayAnimation", "swim");		// On envoie le nom de l'animation à jouer
	}

	public void  SwimIdle()
	{
		GetComponent<Animation>().CrossFade("swimidle", 0.2f);
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		SendMessage("PlayAnimation", "swimidle");		// On envoie le nom de l'animation à jouer
	}

	public void  Transat()
	{
		GetComponent<Animation>().CrossFade("transat", 0.2f);
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		SendMessage("PlayAnimation", "transat");		// On envoie le nom de l'animation à jouer
	}

	public void  Turn()
	{
		GetComponent<Animation>().CrossFade("turn", 0.2f);
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		SendMessage("PlayAnimation", "turn");		// On envoie le nom de l'animation à jouer
	}

	public void  Walk()
	{
		GetComponent<Animation>().CrossFade("walk", 0.2f);
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		SendMessage("PlayAnimation", "walk");		// On envoie le nom de l'animation à jouer
	}

	public void  Wave()
	{
		GetComponent<Animation>().CrossFade("wave", 0.2f);
		SendMessage("StartSendingAnim");		// Démarre l'envoi de coordonnées
		SendMessage("PlayAnimation", "wave");		// On envoie le nom de l'animation à jouer
	}

}
