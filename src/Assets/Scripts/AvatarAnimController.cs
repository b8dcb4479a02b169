using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives the avatar Animator from named moves and encodes the current one as an integer: 1 to 10
/// for movement, 1XX for small anims, 2XX for dances.
/// </summary>
public class AvatarAnimController : AnimController {

	private Animator thisAnim;

	// numero des animations de mouvement
	private const int anim_mvnt_WalkB = 1;
	private const int anim_mvnt_Idle = 2;
	private const int anim_mvnt_Walk = 3;
	private const int anim_mvnt_Jog = 4;
	private const int anim_mvnt_Run = 5;
	private const int anim_mvnt_Flyidle = 6; // Idle in air
	private const int anim_mvnt_Fly = 7; //Fly
	private const int anim_mvnt_lotus = 8;
	private const int anim_mvnt_sit1 = 9;
	private const int anim_mvnt_sit2 = 10;

	//1XX are avatar small anims
	//2XX are avatar fun anims

		
	private bool est_local_player;
	private MoveController mav;
	// les animations
	bool activate_fly = true;
	bool grounded = true;
	private float speed;
	private bool anim_on = false;
	private bool lotus = false;
	private bool sit = false;
	private int nosit = 0;
	private float no_Panim = 0;
	private float no_Danse = 0;
	private NetworkTransformSender ntwtr;

	//Variables pour gestion des FunAnims via le SmartFox
	private static Dictionary<string, int> gf;
	
	void Awake () 
	{		
		thisAnim = GetComponent<Animator> ();

		// Tag match is case-insensitive, so any tag containing "local" marks this avatar as the
		// local one.
		if (gameObject.tag.ToLower ().Contains ("local")) {
			this.est_local_player = true;

		} else {
			this.est_local_player = false;
			
		}

		mav = GameObject.Find ("LocalPlayer").GetComponent<MoveController> ();
		if (mav != null) {
			activate_fly = mav.activate_fly;
		}

	}
	
	
	// Un script pour lire les animations du NetAvatar local qui sera lu sur les avatar remote
	// via Reliable Fun Anim
	void Update ()
	{
		if (est_local_player) {
			
			if (!anim_on) {
				// si pas jou√© d'animations
				// recuperer les animations

				if (mav != null) {
					activate_fly = mav.activate_fly;
				}

				// Layer 0 must be playing a clip, or the [0] index throws.
				current_anim = thisAnim.GetCurrentAnimatorClipInfo (0) [0].clip.name;

				// The number is only recomputed when the clip changes, so speed or flags changed
				// without a clip change are not re-encoded.
				if (!current_anim.Equals (last_anim)) {
					last_anim = current_anim;
					enregistrer_num_anim_mvnt ();
				}

			}
		}
	}


	// Simplified animation to be able to store them with PlayerPrefs 
	// to use for each new avatar arrival (small time save never wrong)
	public AvatarAnim get_current_anim_avatar_state ()
	{
		// Animator parameter names here must match set_current_anim_avatar_state and the Animator
		// controller.
		AvatarAnim av_anim = new AvatarAnim (thisAnim.GetFloat ("NoPAnim"), thisAnim.GetFloat ("NoDanse"), thisAnim.GetBool ("Grounded"), thisAnim.GetBool ("Lotus"), thisAnim.GetBool ("SitOnSeat"), thisAnim.GetFloat ("NoSit"));
		return av_anim;

	}


	// Simplified animation to be able to store them with PlayerPrefs 
	// to use for each new avatar arrival (small time save never wrong)
	public void set_current_anim_avatar_state (AvatarAnim avan)
	{

		thisAnim.SetBool ("SitOnSeat", avan.Sit);
		thisAnim.SetFloat ("NoSit", avan.NoSit);

		thisAnim.SetFloat ("NoPAnim", avan.NoPAnim);
		thisAnim.SetFloat ("NoDanse", avan.NoDanse);

		thisAnim.SetBool ("Grounded", avan.Grounded);
		thisAnim.SetBool ("Lotus", avan.Lotus);



	}

	//Appel√© par l'interface pour jouer les animations en fonction du code
	//PAnim ou Danse et No
	public void Play_Animation (string anim, float no)
	{
		// Lotus, sit and fun anim flags are cleared first so only one of them is ever active.
		stop_anims ();

		switch (anim) {
		case "lotus": // Arret animation marche et debut lotus
			lotus = true;
			thisAnim.SetFloat ("Speed", 0);
			thisAnim.SetBool ("Grounded", true);
			thisAnim.SetBool ("Lotus", this.lotus);
			break;
		case "sit": // Arr√™t animation marche et debut Sit dans sans fauteuil
			sit = true;
			nosit = (int)no;
			thisAnim.SetFloat ("Speed", 0);
			thisAnim.SetBool ("SitOnSeat", this.sit);
			thisAnim.SetFloat ("NoSit", no);
			break;

		// Mouvements 
		case "idle":
			walk_avatar (0);
			break;
		case "walkB": // marche en arrire
			walk_avatar (-0.1f);
			break;
		case "walk": // marche
			walk_avatar (0.1f);
			break;
		case "jog": //jog
			walk_avatar (0.4f);
			break;
		case "run": // run
			walk_avatar (0.7f);
			break;
		case "flyidle": // vol d'oiseau
			fly_avatar (0);
			break;
		case "fly": // vol normal
			fly_avatar (0.5f);
			break;

		case "PAnim": // Petit Anim
			// Code is "1" plus a two-digit number, e.g. no 5 gives "105", 105.
			setexternalanim ();
			thisAnim.SetFloat ("Speed", 0); // Arr√™t Animator marche
			thisAnim.Play ("PlayerAnims", -1, 0f);	
			no_Panim = no;
			thisAnim.SetFloat ("NoPAnim", this.no_Panim);
			anim_on = true;
			string no_mvt = "1";				
			if (no_Panim < 10) {
				no_mvt += "0";
			}
			no_mvt += no_Panim;
			no_current_anim_mvnt = int.Parse (no_mvt);

			break;
		case "Danse":
			setexternalanim ();
			thisAnim.SetFloat ("Speed", 0); // Arr√™t Animator marche
			thisAnim.Play ("PlayerAnims", -1, 0f);
			// NoPAnim is set to 1 as well, so stop_anims also resets it when the dance ends.
			no_Panim = 1;
			thisAnim.SetFloat ("NoPAnim", this.no_Panim);
			no_Danse = no;
			thisAnim.SetFloat ("NoDanse", this.no_Danse);
			anim_on = true;
			// Same scheme with "2", e.g. no 12 gives "212", 212.
			string no_mvt2 = "2";				
			if (no_Danse < 10) {
				no_mvt2 += "0";
			}
			no_mvt2 += no_Danse;
			no_current_anim_mvnt = int.Parse (no_mvt2);
			break;
		default: 
			break;
		}	
		
	}

	//Stop les animations de lotus , sit et anim fun
	void stop_anims ()
	{
		
		if (lotus) {			
			lotus = false;
			thisAnim.SetBool ("Lotus", lotus);
		}
		if (sit) {
			sit = false;
			thisAnim.SetBool ("SitOnSeat", sit);				
		}
		
		if (anim_on) {
			
			if (no_Panim > 0) {
				no_Panim = 0;
				thisAnim.SetFloat ("NoPAnim", this.no_Panim);
			}
			if (no_Danse > 0) {
				no_Danse = 0;
				thisAnim.SetFloat ("NoDanse", this.no_Danse);
			}
			anim_on = false;
		}
	}


	// Appel√© par TestApi et le NetworkController pour jouer les animationc correctement
	// Dans TestApi s'il y a une animation en cours stockÈe PlayerPrefs et qui elle meme
	// d√©clenche des animations
	public void Play_Animation_AtArrival (string anim)
	{
		// Strings like "Danse_12" or "PAnim_5" carry their number after the prefix; unparsable
		// numbers are dropped silently.
		if (anim.Contains ("Danse_")) {
			string str = anim.Replace ("Danse_", string.Empty);
			try {
				float numanim = System.Single.Parse (str);				
				Play_Animation ("Danse", numanim);			
			} catch (System.Exception) {
				
			}		
		} else if (anim.Contains ("PAnim_")) {
			string str = anim.Replace ("PAnim_", string.Empty);
			try {
				float numanim = System.Single.Parse (str);				
				Play_Animation ("PAnim", numanim);			
			} catch (System.Exception) {
				
			}
		} else {		
			// Plain move names go through with number 0.
			Play_Animation (anim, 0);
		}
		
	}

	//Joue les animations de marche
	public void walk_avatar (float speed)
	{
		this.speed = speed;
		this.grounded = true;
		MAJ_anim ();
	}

	//Joue les animations de vol
	public void fly_avatar (float speed)
	{
		this.speed = speed;
		this.grounded = false;
		MAJ_anim ();	
		
	}

	//Joue animation idle
	public void walk_idle_avatar ()
	{
	
		walk_avatar (0);

	}

	//joue animation de vol idle
	public void fly_idle_avatar ()
	{

		fly_avatar (0);
	}


	public void Obe_avatar (bool on)
	{
		thisAnim.SetBool ("Obe", on);
	}


	//joue animation de lotus
	public void sit_down_avatar ()
	{
		speed = 0;
		lotus = true;
		Play_Animation ("lotus", 0);
		NetworkTransformSender ntwk =  GetComponentInParent<NetworkTransformSender> ();
		if (ntwk){
			ntwk.ForceSendTransform();
		}
	}

	// joue animation assis
	public void sit_avatar (float no_sit)
	{
		speed = 0;
		// Sit number 3 means lotus.
		if (no_sit == 3) {
			sit_down_avatar ();
		} else {
			Play_Animation ("sit", no_sit);
		}
	}

	public void swim_avatar ()
	{
		
	}

	public void swim_idle_avatar ()
	{
		
	}
	//Animations fun player
	public void Jouer_Animation (string anim, float no)
	{
		//Arr√™t animation en cours
		speed = 0;
		Play_Animation (anim, no);
		
		// On force l'envoi r√©seau si besoin
		NetworkController ntwkctrl =GameObject.FindWithTag ("ntwkCtrl").GetComponent<NetworkController> ();
		if (ntwkctrl) {
			ntwkctrl.ForceSendTransform ();
		}

	}

	//Last anim update handling special cases
	void MAJ_anim ()
	{
		stop_anims ();
		if (activate_fly) {
			thisAnim.SetFloat ("Speed", speed);
			thisAnim.SetBool ("Grounded", grounded);
		} else {
			// Without flight, an airborne avatar is kept at Speed 0.
			thisAnim.SetBool ("Grounded", grounded);
			if (!grounded) {
				thisAnim.SetFloat ("Speed", 0);
			} else {
				thisAnim.SetFloat ("Speed", speed);
			}
		}
		

	}


	private void enregistrer_num_anim_mvnt ()
	{
		if (lotus) {
			no_current_anim_mvnt = anim_mvnt_lotus;
		} else if (sit) {
			// Sit numbers other than 1 or 2 leave the previous code unchanged.
			switch (nosit) {
			
			case 1:
				no_current_anim_mvnt = anim_mvnt_sit1;
				break;
			case 2:
				no_current_anim_mvnt = anim_mvnt_sit2;
				break;
			}
		} else if (!grounded) {
			
			// These thresholds must match the speeds passed in Play_Animation: -0.1 WalkB, 0 Idle,
			// 0.1 Walk, 0.4 Jog, 0.7 Run; in air 0 Flyidle, 0.5 Fly.
			if (speed < 0.5f) {
				no_current_anim_mvnt = anim_mvnt_Flyidle;
			} else if (speed >= 0.5f) {
				no_current_anim_mvnt = anim_mvnt_Fly;
			}		
		} else {
			
			if (speed < 0) {
				no_current_anim_mvnt = anim_mvnt_WalkB;
			} else if (speed >= 0 && speed < 0.1) {//0
				no_current_anim_mvnt = anim_mvnt_Idle;
			} else if (speed >= 0.1 && speed < 0.4) {
				no_current_anim_mvnt = anim_mvnt_Walk;
			} else if (speed >= 0.4 && speed < 0.7) {
				no_current_anim_mvnt = anim_mvnt_Jog;
			} else if (speed >= 0.7) {
				no_current_anim_mvnt = anim_mvnt_Run;
			}
		}
	}

	// appel√© par le NetworkController
	public override void playAnimation_remote (int no_anim)
	{
	
		//Vrif num non nul diff√©rent de l'anim actuelle
		if (no_anim > 0 && no_anim != no_current_anim_mvnt) {
			
			// Stored before playing, so the same code arriving again is ignored.
			no_current_anim_mvnt = no_anim;
			string anim = string.Empty;
			
			//Anim ordinaires
			if (no_anim < 100) {
				switch (no_anim) {
				case anim_mvnt_WalkB:
					anim = "walkB";
					grounded = true;
					break;
				case anim_mvnt_Idle:
					anim = "idle";
					grounded = true;
					break;
				case anim_mvnt_Walk:
					anim = "walk";
					grounded = true;
					break;
				case anim_mvnt_Jog:
					anim = "jog";
					grounded = true;
					break;
				case anim_mvnt_Run:
					anim = "run";
					grounded = true;
					break;
				case anim_mvnt_Flyidle:
					anim = "flyidle";
					grounded = false;
					break;
				case anim_mvnt_Fly:
					anim = "fly";
					grounded = false;
					break;
				case anim_mvnt_lotus:
					anim = "lotus";
					grounded = true;
					break;
				case anim_mvnt_sit1:
					anim = "sit";
					grounded = true;
					// Codes 9 and 10 map back to sit numbers 1 and 2.
					no_anim = 1;
					break;
				case anim_mvnt_sit2:
					anim = "sit";
					grounded = true;
					no_anim = 2;
					break;
				}
			}

			// Soit moins de 200 pour les pitit anim
			else if (no_anim < 200) {
				//Petit anim
				anim = "PAnim";
				// 1XX decodes to a small anim number, e.g. 105 gives PAnim 5, which Play_Animation
				// re-encodes as 105.
				no_anim = no_anim - 100;
			} 

			//Autre Danse
			else if (no_anim < 300) {
				anim = "Danse";
				no_anim = no_anim - 200;				

			}

			// Codes of 300 or more leave anim empty; Play_Animation then only stops running anims.
			last_anim = anim;
			Play_Animation (anim, no_anim);
		}
	}//fin playAnimation remote


}
