// The host's part: the in-world interface's chat, voice, AI panels, options and HUD pieces (PC and Android, with the
// Android menu and chat buttons), the skies of the main camera, and PointCom's voice salon, AI zone and language zones.
// No logic: only objects, fields and the handlers that the inspector wires.
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
	/// <summary>
	/// 370 turns each name into one skybox material, in this order.
	/// </summary>
	public static readonly string[] Skies = { "Sky_Jour", "Sky_Soir", "Sky_Nuit" };
	/// <summary>Settings of the world's MultiSceneControler, as the inspector set them for the next build of scene_multi_00.</summary>
	public static System.Action<MultiSceneControler> WorldSettings;

	static GameObject UiObj(string name, Transform parent)
	{
		// Passing typeof(RectTransform) makes the object carry a RectTransform from the start.
		// SetParent with false keeps its local values rather than its world position.
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		return go;
	}

	static Button ImageButton(string name, Transform parent, System.Action onClick, Sprite sprite)
	{
		// Button() already creates the "Text" label and adds the listener. This helper only adds
		// the Image and its sprite.
		Button b = Button(name, parent, onClick);
		b.gameObject.AddComponent<Image>().sprite = sprite;
		return b;
	}

	static void BuildInterfaceParts(GameObject ui, InterfaceMenuController_PC pc, InterfaceMenuController_Android android, GameObject camera, GameObject player)
	{
		// ConvertAll builds one "Skybox/6 Sided" material per name in Skies, each named after its
		// entry.
		camera.GetComponent<SkyboxSwitch>().liste_skyboxes = System.Array.ConvertAll(Skies, n => new Material(Shader.Find("Skybox/6 Sided")) { name = n });
		InputInterfaceManager inputs = ui.GetComponent<InputInterfaceManager>();
		// The sprites come from the Android controller and are reused for the PC AI message button
		// below.
		Sprite bt = android.image_bt, bt_clicked = android.image_bt_clicked;

		// ---- PC ----
		Transform t = pc.transform;
		pc.gameObject.tag = "InterfaceController";
		// The chat controller already exists on the PC controller; here only its widgets are
		// created and assigned.
		ChatController chat = pc.controler_chat_PC;
		Transform c = pc.Panel_Chat.transform;
		chat.chatScrollView = Add<ScrollRect>("ChatScrollView", c);
		chat.chatText = Label("ChatText", chat.chatScrollView.transform);
		chat.chatInput = Field("ChatInput", c);
		Button("Bt_Send", c, chat.OnSendMessageButtonClick);
		chat.Mumble_component = Obj("Mumble", t, false);
		// Mumble is built inactive, pointing at the loopback address.
		chat.Mumble_component.AddComponent<MumbleComponent>().hostname = "127.0.0.1";
		chat.bt_micro = Obj("Bt_Micro", t, false);
		chat.bt_micro.AddComponent<Image>();
		chat.bt_micro.AddComponent<Button_Micro>().inputcontroller = inputs;
		chat.Panel_MenuOptions_mumble_toogle = Toggle("Toggle_Mumble", pc.Panel_MenuOptions.transform, false);
		// Any change of the toggle calls Mumble_on_off; the new value is ignored.
		chat.Panel_MenuOptions_mumble_toogle.onValueChanged.AddListener(v => chat.Mumble_on_off());

		IAMessageController ia_msg = pc.gameObject.AddComponent<IAMessageController>();
		ia_msg.pannel_IAMessage = pc.Panel_IAMessage;
		ia_msg.text_IAmessage = Label("Text_IAMessage", pc.Panel_IAMessage.transform);
		// The two sprites are stored as the button's two images.
		ia_msg.image_bouton_1 = bt; ia_msg.image_bouton_2 = bt_clicked;
		ia_msg.bouton_IAMessage = ImageButton("Bt_IAMessage", t, pc.panel_IAMessage_OnOff, bt);

		IAController ia = pc.Panel_IA.AddComponent<IAController>();
		ia.question_field = Field("Question", pc.Panel_IA.transform);
		// Bt_Ok starts the AI request and Bt_Exit closes the panel.
		ia.bt_ok = Button("Bt_Ok", pc.Panel_IA.transform, ia.lancer_requete_IA);
		ia.reponse_text = Label("Reponse", pc.Panel_IA.transform);
		Button("Bt_Exit", pc.Panel_IA.transform, ia.exit_pannel);

		CartePlayerController carte = pc.gameObject.AddComponent<CartePlayerController>(); // above its panel, where afficher_carte looks
		carte.panel_carte = pc.panel_carte;
		carte.titre = Label("Titre", pc.panel_carte.transform);
		carte.image_carte = Add<RawImage>("Image_Carte", pc.panel_carte.transform);

		// the IMGUI HUD: "GameInterface", beside the menus on the canvas (the free camera hides it)
		GameObject hud = Obj("GameInterface", ui.transform);
		// The HUD gets a fresh, empty GUISkin.
		hud.AddComponent<GUI_Buttons>().skin = ScriptableObject.CreateInstance<GUISkin>();
		hud.AddComponent<GUIOnOff>();

		// ---- Android ----
		Transform a = android.transform;
		InterfaceGlobalController global_a = android.gameObject.AddComponent<InterfaceGlobalController>();
		// The Android global controller is given the camera, the player and its own interface
		// object.
		global_a.camera = camera; global_a.player = player; global_a.interface_android = android.gameObject;
		// Button_Template must already carry a Button, since 421 reads it through GetComponent.
		ButtonMenuController_Android tpl = android.Button_Template.AddComponent<ButtonMenuController_Android>();
		android.Button_Template.AddComponent<Image>();
		tpl.ButtonText = Label("Text", android.Button_Template.transform);
		tpl.menu_controller = android; tpl.image_bt = bt; tpl.image_bt_clicked = bt_clicked;
		android.Button_Template.GetComponent<Button>().onClick.AddListener(tpl.Button_Click);
		android.bt_main_menu.AddComponent<Image>().sprite = bt;
		android.bt_main_menu.GetComponent<Button>().onClick.AddListener(android.Menu_Button_Click);
		android.bt_joystick.AddComponent<Image>().sprite = bt;
		android.bt_joystick.GetComponent<Button>().onClick.AddListener(android.Jojstick_Button_Click);
		Button("Bt_Time", android.panel_options.transform, android.time_clic);
		// Any change of the photo toggle calls picture_players_on_off, whatever its value.
		android.Panel_MenuOptions_photoplayer_toogle.onValueChanged.AddListener(v => android.picture_players_on_off());

		InterfaceChatController chat_a = android.gameObject.AddComponent<InterfaceChatController>();
		// The Android chat panel is new, with an Animator for chatPanelAnim. The input field goes
		// inside the ChatControls CanvasGroup and is not stored in any field.
		GameObject panel_chat = Obj("Panel_Chat", a);
		chat_a.chatPanelAnim = panel_chat.AddComponent<Animator>();
		chat_a.chatScrollView = Add<ScrollRect>("ChatScrollView", panel_chat.transform);
		chat_a.chatText = Label("ChatText", chat_a.chatScrollView.transform);
		chat_a.chatControls = Add<CanvasGroup>("ChatControls", panel_chat.transform);
		Field("ChatInput", chat_a.chatControls.transform);
		Button("Bt_Send", chat_a.chatControls.transform, chat_a.OnSendMessageButtonClick);
		// Button_chat must already carry a Button; its click opens the chat tab.
		chat_a.bt_chat = android.Button_chat.GetComponent<Button>();
		chat_a.bt_chat.onClick.AddListener(chat_a.OnChatTabClick);
		android.Button_chat.AddComponent<Image>().sprite = bt;
		chat_a.image_tab_chat = Add<Image>("Tab_Chat", android.Button_chat.transform);
		chat_a.image_bt = bt; chat_a.image_bt_clicked = bt_clicked;
		chat_a.Mumble_component = Obj("Mumble", a, false);
		chat_a.Mumble_component.AddComponent<MumbleComponent>().hostname = "127.0.0.1";
		chat_a.bt_micro = Obj("Bt_Micro", a, false);
		chat_a.bt_micro.AddComponent<Button_Micro>().inputcontroller = inputs;
		chat_a.Panel_MenuOptions_mumble_toogle = Toggle("Toggle_Mumble", android.panel_options.transform, false);
		chat_a.Panel_MenuOptions_mumble_toogle.onValueChanged.AddListener(v => chat_a.Mumble_on_off());
	}

	// ---- PointCom: the voice salon, the AI zone and the language zones ----
	static void BuildPointComZones()
	{
		// The voice salon sits at (-20, 0, 0) as a trigger volume named "Salon".
		GameObject salon = Obj("Salon_Mumble");
		salon.transform.position = new Vector3(-20f, 0f, 0f);
		salon.AddComponent<BoxCollider>().isTrigger = true;
		salon.AddComponent<MumbleSaloon>().nom_salon_mumble = "Salon";

		// The AI zone sits at (-20, 0, 20) as a trigger volume.
		GameObject zone_ia = Obj("Zone_IA");
		zone_ia.transform.position = new Vector3(-20f, 0f, 20f);
		zone_ia.AddComponent<BoxCollider>().isTrigger = true;
		zone_ia.AddComponent<declencheurIA>();

		Zone_Langue_Controller zlc = Add<Zone_Langue_Controller>("Zones_Langues");
		// The array is sized to Languages.Count, one zone per language, in list order.
		zlc.Zones_langues = new GameObject[Languages.Count];
		for (int i = 0; i < Languages.Count; i++)
		{
			GameObject zone = zlc.Zones_langues[i] = Obj("Zone_" + Languages[i], zlc.transform);
			Transform destination = Obj("Destination", zone.transform).transform;
			// Destinations are spaced 30 apart: language 0 sits at x = 100 and language 2 at x =
			// 160.
			destination.position = new Vector3(100f + 30f * i, 0f, 100f);
			// Each access object sits at the root with a non-trigger collider and links the
			// controller, its zone and its destination.
			Acces_Zone_Langue acces = Add<Acces_Zone_Langue>("Acces_" + Languages[i]);
			acces.gameObject.AddComponent<BoxCollider>();
			acces.zlc = zlc; acces.zone_langue = zone; acces.destination = destination;
		}
	}
}
