using UnityEngine;
using System.Collections;
using Sfs2X;
using Sfs2X.Util;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

//move controller helps control all move in the game - for both avatar and robot
public class MoveController : MonoBehaviour {

	//Parametres mouvements :

	[Header("Parametres controle jeu :")]

	//Sensitivity regulation
	[Header("Sensibilite souris")]
	public Vector3 sensibilite_souris;


	//Rotation view of player allowed
	[Header("Angles rotation permis")]
	public Vector3 minimum_rot;
	public Vector3 maximum_rot;


	private float rotationX = 0.0f;
	private float rotationY = 0.0f;
	private float rotationZ = 0.0f;
	private float currentRotX = 0.0f;
	private float currentRotZ = 0.0f;

	public enum Axes { MouseXandY = 0, MouseX = 1, MouseY = 2 };
	private Axes Axis = Axes.MouseXandY;

	//variables générales de contrôle du déplacement
	private float speed = 3.0F; //rapidite de deplacement
	private float rotateSpeed;
	private float verticMagnitude;
	public float gravity = 1.0f; //player gravity

	// mouvement déclenché par la touche Entrée
	public bool enterKey = false;
	public bool externalAnims = false;
	private bool mouvement = false;
	private float chrono = 0.0f;

	public bool grounded;
	bool grounded_on = true;
	bool move_on = false;
	private float moveSpeed = 0.0f;
	public float verticalSpeed;      //currently determined the speed you are rising or falling
	private float horizontalSpeed;   //currently determined by walking, running, and acceleration.

	// Etat des types de mouvements reconnus par keyboard et/ou souris 
	public bool makingWayByArrows = false;
	public bool makingWayByMouse = false;


	//Chair
	bool amISat = false;
	bool depl_vertic = false;

	//player character controller
	private CharacterController controllerplayer;

	//script animations avatar prefab
	private AvatarAnimController avatar_anim_ctrler;

	//script animation vehicule
	private VehiculeAnimController vehicule_anim_ctrler;

	//le body du vehicule ou de l'avatar
	private Transform body;

	//boolean who allows to pilot vehicule /flyship
	public bool drivingVessel = false;
	public bool drivingRobot = false;

	//water volume detection - switch between swim / fly animations
	private GameObject waterVolume;
	BoxCollider swimCollider;

	//direction of move 
	private Vector3 movement;

	//compensate for the robot size
	public float rotationDampening = 3.0f;
	public float smoothX = 0.5f;
	public float smoothZ = 1.0f;

	[Header("Parametres physics")]
	public bool activate_fly = true;

	public bool gravityField = true;

	public float TimeToGraviteZero = 0.5f;

	public float distance_to_the_ground_avatar = 0.25f;
	public float distance_to_the_ground_robot = 0.6f;

	private bool gravityDispo = true;

	private Vector3 moveDirection = Vector3.zero;

	bool releve = true;

	bool playanims = true;

	private Quaternion camRotation = Quaternion.identity;
	private Quaternion playRotation = Quaternion.identity;

	//Rigid body position
	public float swimColl_Y = -0.0151f;

	//input controller
	private InputInterfaceManager inputcontroller;

	//speed script
	private Vitesse script_vitesse;

	private float vitesse;
	private float hauteur;

	//animations variables
	string last_anim = "";
	float anim_walk_speed = 0.1f;
	float anim_jog_speed = 0.4f;
	float anim_run_speed = 0.7f; 

	/// <summary>
	/// Tags "Player", "GlobalInterfaceController" and "ntwkCtrl" must exist when this runs, or the
	/// GetComponent calls throw. controllerplayer is set here but replaced in Start by
	/// InitComponents.
	/// </summary>
	void Awake () {
		GameObject ourplayer  = GameObject.FindGameObjectWithTag("Player");
		inputcontroller = GameObject.FindGameObjectWithTag ("GlobalInterfaceController").GetComponent<InputInterfaceManager> ();
		controllerplayer = ourplayer.GetComponent<CharacterController>();
		avatar_anim_ctrler = ourplayer.GetComponentInChildren<AvatarAnimController>();
		script_vitesse = GameObject.FindWithTag("ntwkCtrl").GetComponent<Vitesse> ();
	}


	// Use this for initialization
	void Start() {
		InitComponents ();
	}


	//init components
	public void InitComponents(){
		// Hands control back to this object: Move and rotation target its own CharacterController
		// and transform again, and both driving flags are cleared.
		playanims = true;
		controllerplayer = GetComponent<CharacterController> ();
		body = this.transform;
		drivingRobot = false;
		drivingVessel = false;
	}

	//take control on vehicule
	public void prendre_controle_vehicule(CharacterController char_controller, VehiculeAnimController anim_controller, Transform body_vehicule, bool playanims = true){
		// Redirects every Move and rotation to the vehicle's controller and body. drivingRobot is
		// set only for a body whose name contains "152" and is cleared only by InitComponents.
		this.playanims = playanims;
		controllerplayer = char_controller;
		vehicule_anim_ctrler = anim_controller;
		body = body_vehicule;
		if (body_vehicule.gameObject.name.Contains ("152")) {
			drivingRobot = true;
		}
		set_vitesse (1);

	}

	void Update(){

		if (avatar_anim_ctrler == null) {
			avatar_anim_ctrler = GetComponentInChildren<AvatarAnimController> ();
		}
		// Gravity runs here in Update, separately from the steering Move done in FixedUpdate.
		movement = moveDirection * moveSpeed + new Vector3(0, verticalSpeed, 0);   
		movement *= Time.deltaTime;

		if (gravityField) {
			controllerplayer.Move (movement);
			grounded = isGrounded ();
			if (grounded) {
				// grounded_on detects the air-to-ground edge, so landing (swimming off, gravity
				// restored, idle) runs once per landing, not every frame.
				if (!grounded_on) {
					StaticSwitches.swimming = false;
					if (!gravityDispo) {
						GravityOn ();
					}
					StartIdle ();
					grounded_on = true;
				}
				verticalSpeed = 0.0f;
			} else {                                         //if not grounded
				grounded_on = false;
			}
			// Applied after the reset, so a grounded frame ends with verticalSpeed = -gravity*dt,
			// e.g. 10 * 0.02 = -0.2, which keeps the controller pressed down.
			verticalSpeed -= gravity * Time.deltaTime;
		} else {
			// With the field off, grounded stays false, so FixedUpdate picks fly or swim
			// animations. The next Update with the field on sees a landing edge and calls
			// GravityOn.
			grounded_on = false;
			grounded = false;
		}
	}

	//Descente gravitationnelle initiée si contact avec le sol
	private bool isGrounded()
	{
		RaycastHit hit;

		Vector3 direction = Vector3.down;
		// The ray starts at the controller's pivot, so this length is measured from the pivot. Any
		// collider within it counts as ground.
		float distance_to_the_ground = this.distance_to_the_ground_avatar;
		if (drivingRobot) {
			distance_to_the_ground = this.distance_to_the_ground_robot;
		}

		//rayCast for flat ground
		if (Physics.Raycast (controllerplayer.transform.position, direction, out hit, distance_to_the_ground)) {
			return true;
		} 
		return false;
	}

	private IEnumerator JustWait(float waitTime) {
		yield return new WaitForSeconds (waitTime);
	}

	void FixedUpdate () {
		// Yaw (euler y) and roll are re-read from the body every step, so the mouse increments
		// below last only for this step.
		this.currentRotX = body.rotation.eulerAngles.y;
		this.currentRotZ = body.rotation.eulerAngles.z;

		//RightMouseButton click
		if (Input.GetMouseButton (1)) {
			camRotation = Quaternion.Euler (0, Camera.main.transform.eulerAngles.y, 0);  //grab angle of camera
			// Turns a fraction dt*rotationDampening of the remaining angle per step, e.g. 0.02 * 3
			// = 6%.
			playRotation = Quaternion.Lerp (body.rotation, camRotation, Time.deltaTime * rotationDampening);
			body.rotation = playRotation;                         //rotation element to body of player
		}

		//mouvement indiqué par les fleches directionnelles et touche souris
		if (!enterKey) {
			// Sitting is only possible on the ground. Clearing releve stops space from lifting off
			// until space is released.
			if (grounded && !amISat) {
				if (Input.GetKeyDown ("x") || inputcontroller.GetEventKeyDown("x")) {     //is touch FIRE3 "no" -> sit down
					if (!Input.GetKey ("right shift")) {            //if not touch systeme menu interface
						externalAnims = false;
						StartLotus ();
						amISat = true;
						releve = false;
					}
				}
			}

			// Both mouse buttons steer. KeyLookAround sets yaw outright; pitch and roll are added
			// only in the air.
			if ((Input.GetMouseButton (0)) && (Input.GetMouseButton (1))) {   //rotation left mouse and right click
				if (Axis == Axes.MouseXandY) {
					currentRotX += Input.GetAxis ("Mouse X") * sensibilite_souris.x;  //looking horizontally
					rotationY += Input.GetAxis ("Mouse Y") * sensibilite_souris.y;    //looking vertically
					currentRotZ += Input.GetAxis ("Mouse X") * -sensibilite_souris.z; //rolling body  

					this.Adjust360andClamp ();
					this.KeyLookAround ();
					if (!grounded)
						this.KeyLookUp ();

					if (!grounded)
						this.KeyLookRoll ();

					camRotation = Quaternion.Euler (0, Camera.main.transform.eulerAngles.y, 0);  //grab angle of camera
					playRotation = Quaternion.Lerp (this.body.transform.rotation, camRotation, Time.deltaTime * rotationDampening);
					this.body.transform.rotation = playRotation;                   //rotation element to body of player
					// Holding both buttons counts as full forward input for the gait.
					vitesse = get_speed_state (1f);

				}
			
			}else {
				currentRotX -= Mathf.Lerp (rotationX, 0, Time.deltaTime * sensibilite_souris.x);
				rotationY -= Mathf.Lerp (rotationY, 0, Time.deltaTime * sensibilite_souris.y);
				currentRotZ -= Mathf.Lerp (rotationZ, 0, Time.deltaTime * sensibilite_souris.z);
				vitesse = get_speed_state (Input.GetAxis ("Vertical"));
			}

			//deplacement clavier
			moveDirection = new Vector3 (0, 0, Input.GetAxis ("Vertical"));
			moveDirection = body.TransformDirection (moveDirection);
			moveDirection *= speed;
			float v = Input.GetAxis ("Vertical");
			// 0.1 dead zone. Forward or back input stands a sitting avatar up.
			if (Mathf.Abs(v) > 0.1) {
				makingWayByArrows = true;
				makingWayByMouse = false;
				if (amISat) {
					StartIdle ();                                                        //start animation idle avatar
					externalAnims = false;
					amISat = false;
				}
			}	else {
				makingWayByArrows = false;
			}


			//déplacement souris
			if ((Input.GetMouseButton (0)) && (Input.GetMouseButton (1))) {
				amISat = false;
				Vector3 dir = new Vector3 (0, 0, 1);
				dir = body.TransformDirection (dir); //some kind of coordinate transformation I don't understand yet
				dir *= this.speed; //multiplying it with speed
				try {
					controllerplayer.Move (dir * Time.deltaTime);
				}catch (System.Exception){

				}
				makingWayByArrows = false;
				makingWayByMouse = true;
			}else {
				makingWayByMouse = false;
			}

			//Change hauteur avatar
			if (Input.GetKey ("space") || inputcontroller.GetEventKey ("space") || Input.GetKey(KeyCode.JoystickButton0)){   //is touch Down the touch "space" -> bouger en montée ascendante
			
				//play for animation fly	 or start SIT STAND
				if (grounded){ 
					// A sitting avatar only stands up on space. Flight needs releve, which returns
					// on key release, so one press cannot both stand up and lift off.
					if (amISat) {
						StartIdle ();
						amISat = false;
					}else if (releve) {								   //if touch SPACE and earth already visited
						StartFlyIdle();                                //fly avatar

						moveDirection.y = verticMagnitude;
						// chrono counts how long lift has been held. At TimeToGraviteZero 0.5 that
						// is 25 steps at 50 Hz, then gravity is switched off.
						chrono += 1 * Time.deltaTime;
					} 
				}else {												//if fly
					moveDirection.y = verticMagnitude;
					chrono += 1 * Time.deltaTime;
				}
				depl_vertic = true;
			}	else if (Input.GetKey ("x") || inputcontroller.GetEventKey("x") || Input.GetKey(KeyCode.JoystickButton1)) {                //descente
				moveDirection.y = -verticMagnitude;
				depl_vertic = true;
			}	else if (v < -0.1) {                     
				depl_vertic = true;							//deplacement verticale vers le bas
			} else {
				depl_vertic = false;
			}

			if (Input.GetKeyUp ("space") || inputcontroller.GetEventKey ("z")) {
				if (!releve) {
					releve = true; 
				}
				chrono = 0.0f;
			}
		}

		// Activation allure en fonction de moveDirection
		if (!drivingVessel && !amISat) {
			if (grounded) { //START WALK
				if ((makingWayByArrows || makingWayByMouse) && !enterKey) { //si pas déclenché par return 
					externalAnims = false; 
					move_on = true;
					move_avatar ();
				} else {
					// externalAnims lets an animation started elsewhere keep playing. move_on
					// makes idle fire only once after stopping.
					if (!externalAnims) {
						if (move_on) {
							StartIdle ();                                                        //start animation idle avatar
							move_on = false;
						}
					} 
				}
			} else { //En l'air et déplacement on active fly
				if (makingWayByArrows || makingWayByMouse) {
					move_on = true;
					externalAnims = false;
					// While swimming, an object tagged "WaterTrig" with a collider must exist, or
					// this throws.
					if (StaticSwitches.swimming) {
						waterVolume = GameObject.FindGameObjectWithTag("WaterTrig");
						swimCollider = waterVolume.GetComponent<Collider> () as BoxCollider;
						if (swimCollider != null) {
							swimCollider.center = new Vector3 (0, swimColl_Y, 0);
							StartSwim ();
						}
					} else {
						if (!externalAnims) {
							if (move_on) {
								StartFly ();
								move_on = false;
							}
						}
					}
				} else { // En l'air et immobile on active le Idle
					if (!externalAnims) {
						if (StaticSwitches.swimming) {
							waterVolume = GameObject.FindGameObjectWithTag("WaterTrig");
							swimCollider = waterVolume.GetComponent<Collider> () as BoxCollider;
							if (swimCollider != null) {
								swimCollider.center = new Vector3 (0, swimColl_Y, 0);
								StartSwimIdle ();
							}
						} else {

							if (swimCollider != null) {
								//On conserve le Swim Collider dans cette position vers le bas pour conserver l'effet de l'eau
								swimCollider.center = new Vector3 (0, swimColl_Y, 0);
							}

							StartFlyIdle ();
						}
					}
				}
			}
		}

		//Désactivation gravité si status hover ou fly atteint
		if (chrono >= TimeToGraviteZero && gravityDispo && activate_fly) {
			GravityOff ();
		}

		//Gravité active dès que l'on touche le sol
		if (isGrounded () && !drivingVessel) {
			gravityField = true;
		}

		//character controller or rigidbody if in vessel
		controllerplayer.Move (moveDirection * Time.deltaTime);


		//Déplacement latéral 
		if (!enterKey) {
			// rotateSpeed is in degrees per step and stays 0 until the three-argument set_speed
			// sets it.
			body.Rotate (0, Input.GetAxis ("Horizontal") * this.rotateSpeed, 0);
		}

		//Redressement de l'avatar dans l'axe vertical
		float xAngle = Mathf.LerpAngle (body.eulerAngles.x, 0f, Time.deltaTime * smoothX);
		float zAngle = Mathf.LerpAngle (body.eulerAngles.z, 0f, Time.deltaTime * smoothZ);
		body.eulerAngles = new Vector3 (xAngle, body.eulerAngles.y, zAngle);            
	}

	public bool is_deplacementvertical(){
		return this.depl_vertic;
	}

	//Key Rotation
	private void KeyLookAround() {
		//clamp rotationX values between 0 and 360
		this.Adjust360andClamp ();

		//(main body object) player look around -> rotationY (X axe above)
		body.localRotation = Quaternion.AngleAxis(currentRotX, Vector3.up);
	}

	private void KeyLookUp() {
		//clamp rotationX values between 0 and 360
		this.Adjust360andClamp();

		//(main body object) player look up -> rotationX (Y axe above)
		body.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);
	}

	private void KeyLookRoll() {
		//clamp rotationX values between 0 and 360
		this.Adjust360andClamp();

		//(main body object) player look to the side -> rotationZ (Z axe above)
		body.localRotation *= Quaternion.AngleAxis(currentRotZ, Vector3.forward);
	}


	/// <summary>
	/// Wraps at most one turn per call, then clamps to minimum_rot..maximum_rot. With both left at
	/// zero, every angle is held at 0.
	/// </summary>
	private void Adjust360andClamp() {
		//X Rotation adjuster
		if (rotationX < -360) {
			rotationX += 360;
		} else if (rotationX > 360) {
			rotationX -= 360;
		}
		//Y Rotation Adjuster
		if (rotationY < -360) {
			rotationY += 360;
		} else if (rotationY > 360) {
			rotationY -= 360;
		}
		//Z Rotation Adjuster
		if (rotationZ < -360) {
			rotationZ += 360;
		} else if (rotationZ > 360) {
			rotationZ -= 360;
		}

		//XYZ Rotation Clamper
		rotationX = Mathf.Clamp(rotationX, minimum_rot.x, maximum_rot.x);
		rotationY = Mathf.Clamp(rotationY, minimum_rot.y, maximum_rot.y);
		rotationZ = Mathf.Clamp(rotationZ, minimum_rot.z, maximum_rot.z);
	}

	public void GravityOff(){
		gravityDispo = false;
		gravityField = false;
		gravity = 0f;
	}

	public void GravityOn(){
		gravityDispo = true;
		// Restores 10, not the inspector value of gravity.
		gravity = 10f;
	}
	/// <summary>
	/// Caps the animation speed by speed tier. In tier f1, input ≥ 0.4 plays as 0.1 (walk). In tier
	/// f2, input ≥ 0.7 plays as 0.4 (jog). Lower values pass through, e.g. 0.3 stays 0.3.
	/// </summary>
	private float get_speed_state(float speed){
		if (StaticSwitches.LinkedToVehicule && vehicule_anim_ctrler != null || !StaticSwitches.LinkedToVehicule && grounded) {
			if (!drivingVessel) {
				if (script_vitesse.is_vitesse_f1 ()) {
					return ((speed >= this.anim_jog_speed) ? this.anim_walk_speed : speed);
				}
				if (script_vitesse.is_vitesse_f2 ()) {
					return ((speed >= this.anim_run_speed) ? this.anim_jog_speed : speed);
				}
				return speed;
			}
		}
		return speed;
	}

	public void StartIdle(){

		if (!drivingVessel) {
			if (playanims) {
				JustWait (0.01f);
				if (StaticSwitches.LinkedToVehicule) {
					if (vehicule_anim_ctrler != null) {
						vehicule_anim_ctrler.idle ();
					}
				} else {
					if (avatar_anim_ctrler) {
						avatar_anim_ctrler.walk_idle_avatar ();
					}
				}
			}
		} 
	}

	private void move_avatar(){

		if (!drivingVessel) {
			if (playanims) {
				// Zero speed falls back to idle rather than walking at speed 0.
				if (vitesse == 0) {
					StartIdle ();
				} else {
					if (StaticSwitches.LinkedToVehicule) {
						if (vehicule_anim_ctrler != null) {
							vehicule_anim_ctrler.walk (vitesse);
						}
					} else {
						if (avatar_anim_ctrler && avatar_anim_ctrler.enabled) {
							avatar_anim_ctrler.walk_avatar (vitesse);
						}
					}
				}
			}
		} 
	}


	private void StartFly(){

		if (!drivingVessel) {										 //not in vessel
			if (playanims) {
				JustWait(0.01f);
				if (StaticSwitches.LinkedToVehicule) {
					if (vehicule_anim_ctrler != null) {
						vehicule_anim_ctrler.fly (vitesse);
					}
				} else {
					if (activate_fly) {
						if (avatar_anim_ctrler && avatar_anim_ctrler.enabled) {
							avatar_anim_ctrler.fly_avatar (vitesse);
						}
					} else {
						if (avatar_anim_ctrler) {
							avatar_anim_ctrler.fly_idle_avatar ();
						}
					}
				}
			}
		} 
	}

	public void StartFlyIdle(){

		if (!drivingVessel) {
			if (playanims) {
				JustWait(0.1f);
				if (StaticSwitches.LinkedToVehicule) {
					if (vehicule_anim_ctrler != null) {
						vehicule_anim_ctrler.flyidle ();
					}
				} else {
					if (avatar_anim_ctrler) {
						avatar_anim_ctrler.fly_idle_avatar ();
					}
				}
				// Hovering also turns gravity off when flight is enabled.
				if (activate_fly) {        //hovering
					GravityOff ();
				}
			}
		}
	}

	private void StartLotus(){
		
		if (!drivingVessel) {
			if (playanims) {
				JustWait(0.01f);
				if (StaticSwitches.LinkedToVehicule) {
					if (drivingRobot) {
						if (vehicule_anim_ctrler) {
							vehicule_anim_ctrler.sit_down ();
						}
					}
				} else {
					if (avatar_anim_ctrler) {
						avatar_anim_ctrler.sit_down_avatar ();
					}
				}
			}
		}
	}

	public void start_stop_Obe(GameObject player = null){
		update_script_anim_avatar (player);
	}

	/// <summary>
	/// With no player given, the animator is searched under this object.
	/// </summary>
	private void update_script_anim_avatar(GameObject player = null){
		if (player != null) {
			this.avatar_anim_ctrler = player.GetComponent<AvatarAnimController> ();
		} else {
			this.avatar_anim_ctrler = GetComponentInChildren<AvatarAnimController> ();
		}
	}

	private void StartSwim(){

		if (!drivingVessel) {
			if (playanims) {
				JustWait(0.01f);
				if (StaticSwitches.LinkedToVehicule) {
					if (drivingRobot) {
						if (vehicule_anim_ctrler) {
							vehicule_anim_ctrler.swim ();
						}
					}
				} else {
					if (avatar_anim_ctrler) {
						avatar_anim_ctrler.swim_avatar ();
					}
				}
			}
		}
	}

	private void StartSwimIdle(){
		if (!drivingVessel) {
			if (playanims) {
				JustWait(0.01f);
				if (StaticSwitches.LinkedToVehicule) {
					if (drivingRobot) {
						if (vehicule_anim_ctrler) {
							vehicule_anim_ctrler.swim ();
						}
					}
				} else {
					if (avatar_anim_ctrler) {
						avatar_anim_ctrler.swim_idle_avatar ();
					}
				}
			}
		}
	}

	/// <summary>
	/// Any value outside 1..5 falls back to tier 1.
	/// </summary>
	public void set_vitesse (int sp){
		switch (sp)
		{
		case 1 :
			this.script_vitesse.vitesse_f1 ();
			break;
		case 2 :
			this.script_vitesse.vitesse_f2 ();
			break;
		case 3 :
			this.script_vitesse.vitesse_f3 ();
			break;
		case 4 :
			this.script_vitesse.vitesse_f4 ();
			break;
		case 5 :
			this.script_vitesse.vitesse_f5 ();
			break;
		default :
			this.script_vitesse.vitesse_f1 ();
			break;
		}
	}

	/// <summary>
	/// Ascent speed follows ground speed; rotateSpeed is left unchanged.
	/// </summary>
	public void set_speed(float sp){
		speed = sp;
		verticMagnitude = sp;
	}

	public void set_speed(float sp, float rotateSp, float verticMag){
		speed = sp;
		rotateSpeed = rotateSp;
		verticMagnitude = verticMag;
	}

	/// <summary>
	/// Searches depth-first, including inactive objects and the root itself, and returns the first
	/// match or null.
	/// </summary>
	public static GameObject FindInChildren(GameObject gameObject, string name)
	{
		Transform[] trans = gameObject.GetComponentsInChildren<Transform>(true);
		foreach (Transform t in trans)
		{
			if (t.name == name)
			{
				return t.gameObject;
			}
		}
		return null;
	}
}
