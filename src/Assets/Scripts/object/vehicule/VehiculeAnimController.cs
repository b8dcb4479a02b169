/*
 * Abstract base for vehicle animation controllers. It records whether the local player drives, and
 * it keeps a list of permanent animations that subclasses fill and that callers query by name or
 * by last entry. The motion methods and the Jouer, Lancer and Stopper hooks are empty virtual
 * methods for subclasses to override.
 */
using System.Collections.Generic;
using UnityEngine;

// Base des controleurs d'animation des vehicules (montures, vaisseaux)
public abstract class VehiculeAnimController : AnimController
{
	// vrai si le joueur local conduit ce vehicule
	protected bool driver_vehicule;
	// animations permanentes en cours
	protected List<AnimationEnCours> liste_anims_en_cours = new List<AnimationEnCours> ();

	public void setdriver_vehicule (bool on)
	{
		driver_vehicule = on;
	}

	public void remove_animation_en_cours (string nom)
	{
		// Removes every entry with this name, not only the first. A name absent from the list
		// leaves it unchanged.
		liste_anims_en_cours.RemoveAll (anim => anim.nom.Equals (nom));
	}

	public bool animation_en_cours ()
	{
		return liste_anims_en_cours.Count > 0;
	}

	public AnimationEnCours get_derniere_animation_en_cours ()
	{
		// Returns null rather than throwing an out-of-range exception when no animation is listed.
		// Otherwise returns the entry at the end of the list.
		if (liste_anims_en_cours.Count == 0)
			return null;
		return liste_anims_en_cours [liste_anims_en_cours.Count - 1];
	}

	public bool est_animation_en_cours (string nom)
	{
		return liste_anims_en_cours.Exists (anim => anim.nom.Equals (nom));
	}

	public virtual void idle () {}
	public virtual void walk (float vitesse) {}
	public virtual void fly (float vitesse) {}
	public virtual void flyidle () {}
	public virtual void sit_down () {}
	public virtual void swim () {}
	public virtual void swimidle () {}

	public virtual void Jouer_Animation (string anim, float no, bool animation_permanente = false, string nom = "") {}
	public virtual void Lancer_Animation (bool anim_on, string anim, float no, bool animation_permanente = false, string nom = "") {}
	public virtual void Stopper_Animation (string nom) {}
}
