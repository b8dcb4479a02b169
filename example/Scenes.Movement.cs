// The host's part for moving the avatar, built as the inspector set them. scene_multi_00: the free camera
// ("CameraLibre"; it hides "GameInterface", the HUD) and the Android interface's joystick panel (up/down,
// zoom and speed buttons). Avatars: a foot trigger with its footstep sound. PointCom: the ground
// ("groundPlane", its top at the ground height), the home points and a lake. "LegacyAvatars": the legacy clip avatar
// (SimpleMove06_Anims, AmISit), one on a chair, one standing. No logic: only objects, fields and wiring.
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
	static void BuildMovement(GameObject camera)
	{
		WowCamera_003 wow = camera.GetComponent<WowCamera_003>();
		Transform ui = GameObject.Find("Interface").transform;
		InterfaceMenuController_PC pc = ui.GetComponent<GlobalInterfaceController>().contr_PC;
		InterfaceMenuController_Android android = ui.GetComponent<GlobalInterfaceController>().contr_Android;

		GameObject libre = Obj("CameraLibre");
		libre.AddComponent<CharacterController>().enabled = false;
		pc.cameralibre_ctrlr = libre.AddComponent<CameraLibreController>();
		libre.AddComponent<DontDestroyOnLoadManager>();

		Transform j = android.PanelJoystick.transform;
		InputInterfaceManager input = ui.GetComponent<InputInterfaceManager>();
		Add<Image>("Bt_Up", j).gameObject.AddComponent<Button_Joystick_up>().inputcontroller = input;
		Add<Image>("Bt_Down", j).gameObject.AddComponent<Button_Joystick_down>().inputcontroller = input;
		JoystickController joystick = android.PanelJoystick.AddComponent<JoystickController>();
		joystick.image_bt = android.image_bt; joystick.image_bt_clicked = android.image_bt_clicked;
		joystick.zoom_in = Button("Bt_ZoomIn", j, null);
		joystick.zoom_in.gameObject.AddComponent<Button_Joystick_zoom_in>().my_camera = wow;
		joystick.zoom_out = Button("Bt_ZoomOut", j, null);
		joystick.zoom_out.gameObject.AddComponent<Button_Joystick_zoom_out>().my_camera = wow;
		joystick.bt_f1 = SpeedButton(joystick, j, "1"); joystick.bt_f2 = SpeedButton(joystick, j, "2");
		joystick.bt_f3 = SpeedButton(joystick, j, "3"); joystick.bt_f4 = SpeedButton(joystick, j, "4");
	}

	static Button SpeedButton(JoystickController joystick, Transform parent, string n)
	{
		Button b = Button("Bt_F" + n, parent, null, n);
		b.gameObject.AddComponent<Image>();
		ButtonSpeedController speed = b.gameObject.AddComponent<ButtonSpeedController>();
		speed.joystick_controller = joystick;
		speed.txt = b.transform.Find("Text").GetComponent<Text>();
		b.onClick.AddListener(speed.Button_Click);
		return b;
	}

	// the avatar's foot: the ground entering it plays a footstep
	static void Footsteps(Transform avatar)
	{
		GameObject foot = Obj("Foot", avatar);
		foot.AddComponent<SphereCollider>().isTrigger = true;
		AudioSource sound = foot.AddComponent<AudioSource>();
		sound.clip = new AudioClip { name = "Footstep" }; sound.playOnAwake = false;
		foot.AddComponent<InstantSoundTrigger>();
	}

	static void BuildPointComMovement()
	{
		GameObject ground = GameObject.Find("Ground");
		ground.tag = "groundPlane";
		ground.GetComponent<BoxCollider>().center = new Vector3(0f, -0.05f, 0f);
		Obj("ArriveeGM").transform.position = new Vector3(0f, 0f, -40f);
		Obj("ArriveeHomeLamda").transform.position = new Vector3(10f, 0f, -40f);
		GameObject lake = Obj("Lac");
		lake.tag = "WaterTrig";
		lake.transform.position = new Vector3(-40f, 1.5f, 0f);
		BoxCollider water = lake.AddComponent<BoxCollider>();
		water.size = new Vector3(30f, 3f, 30f); water.isTrigger = true;
	}

	// ---- LegacyAvatars ----
	public static void BuildLegacyAvatars()
	{
		GameObject chair = Obj("Fauteuil");
		chair.tag = "chair";
		LegacyAvatar("SimpleMove06_Assis", Obj("Assise", chair.transform).transform);
		LegacyAvatar("SimpleMove06", null);
	}

	static void LegacyAvatar(string name, Transform parent)
	{
		Animation clips = Add<Animation>(name, parent);
		foreach (string c in new[] { "idle", "walk", "run", "fly", "sit", "lotus", "dance1", "wave" }) clips.AddClip(new AnimationClip { name = c }, c);
		clips.clip = new AnimationClip { name = "idle" };
		clips.gameObject.AddComponent<SimpleMove06_Anims>();
		clips.gameObject.AddComponent<AmISit>();
	}
}
