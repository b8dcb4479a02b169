/*
 * Drives a vehicle's Animator through its Grounded and Speed parameters and through a numbered
 * custom animation. It records the current move in no_current_anim_mvnt. For the driver, Update
 * turns each new clip into a movement code from 1 to 9 and plays a matching sound; custom
 * animations are coded as 100 plus their number. playAnimation_remote turns received codes back
 * into animation names. Permanent custom animations are stacked, so stopping one resumes an
 * earlier one, and vehicle spells and named spell groups are switched along with them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carries the NoAnim animator value between get_current_anim_vehicule_state and
/// set_current_anim_vehicule_state.
/// </summary>
public class VehiculeAnim
{
	public VehiculeAnim(float noAnim)
	{
		NoAnim = noAnim;
	}
	public float NoAnim{ get; set;}
}

public class VehiculeAnimatorController : VehiculeAnimController
{
	[Header("Groupes de spells a activer pour le vehicule")]
	[Header("(a activer dans les animation au travers d un event) :")]
	public SpellGroup[] groupes_spells;
	private Animator thisAnim;
	private VehiculeAudioController thisAudio;
	private NetworkTransformSender ntwtr;
	private SpellController classe_spells;

	/// <summary>
	/// Movement codes 1 to 9; custom animations use 100 plus their number, so the two ranges do not
	/// overlap.
	/// </summary>
	private const int anim_mvnt_WalkB    = 1 ;
	private const int anim_mvnt_Idle     = 2 ;
	private const int anim_mvnt_Walk     = 3 ;
	private const int anim_mvnt_Run      = 4 ;
	private const int anim_mvnt_Galop    = 5 ;
	private const int anim_mvnt_Flyidle  = 6 ;
	private const int anim_mvnt_Fly_walk = 7 ;
	private const int anim_mvnt_Fly_run  = 8 ;
	private const int anim_mvnt_Fly_Galop= 9 ;

	private float speed = 0.0f ;
	private bool  grounded = false ;
	/// <summary>
	/// True while a custom animation plays; it stops Update from replacing the custom code with a
	/// movement code.
	/// </summary>
	private bool  anim_on = false ;
	private float no_Anim = 0.0f ;

	private static Dictionary<string, int> gp;

	private void Awake()
	{
		thisAnim = GetComponent<Animator> ();
		thisAudio = GetComponent<VehiculeAudioController> ();
		driver_vehicule = false;
		// Requires an object tagged ntwkCtrl carrying a SpellController at wake-up.
		GameObject ntwkctrl = GameObject.FindWithTag ("ntwkCtrl");
		classe_spells = ntwkctrl.GetComponent<SpellController> ();
	}

	void Update () 
	{
		// Only the driver records codes, and only when the clip name differs from last_anim, so
		// each clip change is recorded once. A clip whose name contains idle clears anim_on, so
		// returning to idle after a custom animation resumes recording.
		if (driver_vehicule) {
			if (thisAnim.GetCurrentAnimatorClipInfo (0).Length > 0) {
				current_anim = thisAnim.GetCurrentAnimatorClipInfo (0) [0].clip.name;
				if (current_anim.Contains ("idle")) {
					anim_on = false;
				}
				if (!current_anim.Equals(last_anim) && !anim_on) {
					last_anim = current_anim;
					enregistrer_num_anim_mvnt ();
				}
			}
		}
	}

	public VehiculeAnim get_current_anim_vehicule_state()
	{
		VehiculeAnim VAnim = new VehiculeAnim (thisAnim.GetFloat ("NoAnim"));
		return VAnim;
	}

	public void set_current_anim_vehicule_state(VehiculeAnim vehicule_anim)
	{
		thisAnim.SetFloat ("NoAnim",vehicule_anim.NoAnim);
	}

	/* jouer animation vehicule */
	public void Play_Animation(string anim, float no)
	{
		anim_on = false;
		// Grounded names map to Speed values inside the matching band of
		// enregistrer_num_anim_mvnt: walkB -0.1 gives WalkB, walk 0.1 gives Walk, run 0.4 gives
		// Run and galop 0.7 gives Galop.
		if ( anim == "idle" ){
			avancer_vehicule (0f);
		}else if ( anim == "walkB") {
			avancer_vehicule (-0.1f);
		} else if ( anim == "walk" ) {
			avancer_vehicule (0.1f);
		} else if ( anim == "run" ) {
			avancer_vehicule (0.4f);
		} else if ( anim == "galop" ) {
			avancer_vehicule (0.7f);
		} else if ( anim == "flyidle" ) {
			avancer_vehicule (0f);
		} else if ( anim == "flywalk" ) {
			avancer_vehicule (0.7f);
		} else if ( anim == "flyrun" ) {
			avancer_vehicule (0.7f);
		} else if ( anim == "flygalop" ) {
			avancer_vehicule (0.7f);
		} else if ( anim == "Anim" ) {
			// animation custom
			thisAnim.Play("Animations",-1, 0f);
			no_Anim = no;
			thisAnim.SetFloat ("NoAnim", no_Anim);
			if (thisAudio) {
				thisAudio.play_Vehicule_anim_audio_clip((int)no_Anim - 1);
			}
			anim_on = true;

			// sauvegarder le no de l'animation custom
			string no_a = "1";
			if (no_Anim < 10) {
				no_a += "0";
			}
			no_a += no_Anim;
			no_current_anim_mvnt = int.Parse(no_a);
		}
	}

	/* jouer animation vehicule (remote) */
	public void playAnimation_remote(string anim , float no)
	{
		last_anim = anim;
		Play_Animation (anim, no);
	}

	/* jouer animation vehicule */
	public void Play_Animation_AtArrival(string anim)
	{
		// Expects names such as Anim_7, which plays custom animation 7; if float.Parse rejects the
		// suffix, the exception is swallowed and nothing plays.
		if (anim.Contains ("Anim_")) {
			string anim_correct = anim.Replace ("Anim_", string.Empty);
			try{
				float noAnim = float.Parse (anim_correct);
				Play_Animation ("Anim", noAnim);
			}catch(Exception){
			}
		} else {
			Play_Animation (anim, 0f);
		}
	}

	/* faire avancer le vehicule */
	public void avancer_vehicule(float speed)
	{
		this.speed = speed;
		anim_on = false;
		MAJ_anim ();
	}

	public override void idle () {
		walk_idle_vehicule ();
	}

	public override void walk (float vitesse) {
		grounded = true;
		avancer_vehicule (vitesse);
	}

	public override void fly (float vitesse) {
		grounded = false;
		avancer_vehicule (vitesse);
	}

	public override void flyidle () {
		grounded = false;
		anim_on = false;
		avancer_vehicule (0);
	}

	public override void sit_down () {

	}

	public override void swim () {

	}

	public override void swimidle () {

	}

	public void walk_idle_vehicule()
	{
		grounded = true;
		anim_on = false;
		avancer_vehicule (0f);
	}

	/* jouer animation vehicule */
	public override void Jouer_Animation(string anim, float no , bool animation_permanente = false , string nom = "")
	{
		// The stored speed is zeroed before playing, and a transform send is forced right after
		// the animation starts.
		speed = 0f;
		Play_Animation (anim , no);
		var networkctrl = GameObject.FindWithTag ("ntwkCtrl").GetComponent<NetworkController> ();
		if (networkctrl) {
			networkctrl.ForceSendTransform ();
		}
		if (animation_permanente) {
			liste_anims_en_cours.Add (new AnimationEnCours (nom, no));
		}

		// si anims collection du vehicule
		AnimsVehicule anims_mon = GetComponent<AnimsVehicule>();
		if (anims_mon != null) {
			// activer la spell la ou les spells de la nouvelle animation
			foreach (AnimationVehicule anim_vehi in anims_mon.liste_animations) {
				if (anim_vehi != null) {
					if (anim_vehi.nom_animation.Equals (nom)) {
						if (!anim_vehi.est_fugace) {
							anim_vehi.activer_spells_demarrage ();
						}
					}
				}
			}
		}
	}

	/* jouer animation vehicule - etat ON ou OFF (local + remote) */
	public override void Lancer_Animation (bool anim_on, string anim, float no , bool animation_permanente = false , string nom = "")
	{
		// The parameter anim_on hides the field of the same name. Peers are told through
		// SpellController in both the on and off cases, with the GameObject name as the id.
		if (anim_on) {
			Jouer_Animation (anim, no, animation_permanente , nom);
		} else {
			Stopper_Animation (nom);
		}
		// envoyer info remote
		string netid = this.gameObject.name;
		classe_spells.SendSpellMontureAnimation (netid, anim_on, no, nom);
	}

	/* stopper animation vehicule */
	public override void Stopper_Animation(string nom)
	{
		// After the named entry is removed, the animation returned by
		// get_derniere_animation_en_cours is replayed; with none left, ExitAnim is triggered only
		// if the Animator defines it.
		remove_animation_en_cours (nom);
		if (animation_en_cours()) {
			AnimationEnCours anim = get_derniere_animation_en_cours ();
			if (anim != null) {
				float no = anim.no;
				speed = 0f;
				Play_Animation ("Anim", no);
				var networkctrl = GameObject.FindWithTag ("ntwkCtrl").GetComponent<NetworkController> ();
				if (networkctrl) {
					networkctrl.ForceSendTransform ();
				}
			}
		}else if (AnimatorHasParameter ("ExitAnim")) {
			thisAnim.SetTrigger ("ExitAnim");
		}

		// si anims collection du vehicule
		AnimsVehicule anims_mon = GetComponent<AnimsVehicule>();
		if (anims_mon != null) {
			// stopper la ou les spells de l'ancienne animation
			foreach (AnimationVehicule anim_vehi in anims_mon.liste_animations) {
				if (anim_vehi != null) {
					if (anim_vehi.nom_animation.Equals (nom)) {
						if (!anim_vehi.est_fugace) {
							anim_vehi.desactiver_spells_arret ();
						}
					}
				}
			}
		}
	}

	private bool AnimatorHasParameter(string paramName)
	{
		// Linear scan of the Animator parameters on each call.
		foreach(var param in thisAnim.parameters)
		{
			if (param.name==paramName)
				return true;    
		}

		return false;    
	}

	/* mise a jour de l'animation */
	private void MAJ_anim()
	{
		thisAnim.SetBool ("Grounded", grounded);
		thisAnim.SetFloat("Speed",speed);
	}

	/* enregistrer le no de l'animation */
	private void enregistrer_num_anim_mvnt()
	{
		// Bands are half-open: on the ground, speed 0.4 gives Run (4) with run audio, 0.39 gives
		// Walk (3), and any negative speed gives WalkB. In the air there is no backward band, so
		// any speed below 0.1 gives Flyidle.
		if (grounded) {
			if (speed < 0f) {
				no_current_anim_mvnt = anim_mvnt_WalkB;
				if (thisAudio) {
					thisAudio.play_Vehicule_walk_audio_clip ();
				}
			} else if (speed >= 0f && speed < 0.1) {
				no_current_anim_mvnt = anim_mvnt_Idle;
				if (thisAudio) {
					thisAudio.play_Idle_vehicule_audio ();
				}
			} else if (speed >= 0.1 && speed < 0.4) {
				no_current_anim_mvnt = anim_mvnt_Walk;
				if (thisAudio) {
					thisAudio.play_Vehicule_walk_audio_clip ();
				}
			} else if (speed >= 0.4 && speed < 0.7) {
				no_current_anim_mvnt = anim_mvnt_Run;
				if (thisAudio) {
					thisAudio.play_Vehicule_run_audio_clip ();
				}
			} else if (speed >= 0.7) {
				no_current_anim_mvnt = anim_mvnt_Galop;
				if (thisAudio) {
					thisAudio.play_Vehicule_galop_audio_clip ();
				}
			}
		} else {
			if (speed < 0.1) {
				no_current_anim_mvnt = anim_mvnt_Flyidle;
				if (thisAudio) {
					thisAudio.play_Idle_vehicule_audio ();
				}
			} else if (speed >= 0.1 && speed < 0.4) {
				no_current_anim_mvnt = anim_mvnt_Fly_walk;
				if (thisAudio) {
					thisAudio.play_Vehicule_flywalk_audio_clip ();
				}
			} else if (speed >= 0.4 && speed < 0.7) {
				no_current_anim_mvnt = anim_mvnt_Fly_run;
				if (thisAudio) {
					thisAudio.play_Vehicule_flyrun_audio_clip ();
				}
			} else if (speed >= 0.7) {
				no_current_anim_mvnt = anim_mvnt_Fly_Galop;
				if (thisAudio) {
					thisAudio.play_Vehicule_flygalop_audio_clip ();
				}
			}
		}
	}

	/* compléter une animation en cours (remote) */
	public override void playAnimation_remote(int no_anim)
	{
		// Codes of 0 or below, and the code already current, are ignored. Example: 112 becomes
		// Anim 12, and 5 becomes galop on the ground. Codes from 10 to 99 or from 200 up leave the
		// name empty, so Play_Animation only clears anim_on.
		if (no_anim > 0 && no_anim != no_current_anim_mvnt) {

			no_current_anim_mvnt = no_anim;
			string stranim = string.Empty;
			if (no_anim < 100) {
				switch (no_anim) {
				case anim_mvnt_WalkB:
					stranim = "walkB";
					grounded = true;
					break;
				case anim_mvnt_Idle:
					stranim = "idle";
					grounded = true;
					break;
				case anim_mvnt_Walk:
					stranim = "walk";
					grounded = true;
					break;
				case anim_mvnt_Run:
					stranim = "run";
					grounded = true;
					break;
				case anim_mvnt_Galop:
					stranim = "galop";
					grounded = true;
					break;
				case anim_mvnt_Flyidle:
					stranim = "flyidle";
					grounded = false;
					break;
				case anim_mvnt_Fly_walk:
					stranim = "flywalk";
					grounded = false;
					break;
				case anim_mvnt_Fly_run:
					stranim = "flyrun";
					grounded = false;
					break;
				case anim_mvnt_Fly_Galop:
					stranim = "flygalop";
					grounded = false;
					break;
				}
			} else if (no_anim < 200) {
				// custom anims
				stranim = "Anim";
				no_anim -= 100;
			}
			last_anim = stranim;
			Play_Animation (stranim, no_anim);
		}
	}

	/* activer les spells du groupe de spell specifie (via begin_event des clips) */
	public void activer_spellgroup(string nom_spell_group)
	{
		// Every group whose nom matches is switched, not only the first; null groups are skipped.
		foreach (SpellGroup sgp in groupes_spells) {
			if (sgp != null) {
				if (sgp.nom.Equals (nom_spell_group)) {
					sgp.activer_spells (true);
				}
			}
		}
	}

	/* deactiver les spells du groupe de spell specifie (via begin_event des clips) */
	public void deactiver_spellgroup(string nom_spell_group)
	{
		// Uses the same matching as activer_spellgroup, but switches the spells off.
		foreach (SpellGroup sgp in groupes_spells) {
			if (sgp != null) {
				if (sgp.nom.Equals (nom_spell_group)) {
					sgp.activer_spells (false);
				}
			}
		}
	}

}
