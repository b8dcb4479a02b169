// The host's part: the login scene, built as the inspector set it (engine scenes are not written). SFS_Login with
// the PC and Android InterfaceController panels, the owner's centralisers panel, and the older advanced register
// panel (SFS_AdvancedRegister + SFS_Supervisor) on the same object. No logic: only objects, fields and the
// handlers that the inspector wires to buttons, toggles and fields.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
	/// <summary>
	/// The option list of both language dropdowns, in this order, so a dropdown value is an index
	/// into it (value 1 is "English").
	/// </summary>
	public static readonly List<string> Languages = new List<string> { "Francais", "English", "Espanol", "Deutsch" };
	/// <summary>Settings of the SFS_Login component, as the inspector set them for the next build of the scene.</summary>
	public static System.Action<SFS_Login> LoginSettings;

	/// <summary>
	/// Builder of the "Login" scene, registered by RegisterScenes. It creates the camera and event
	/// system, builds the SFS_Login object with its two device panels and the advanced register,
	/// applies LoginSettings, and only then activates the object.
	/// </summary>
	public static void BuildLoginScene()
	{
		Obj("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";
		Add<UnityEngine.EventSystems.EventSystem>("EventSystem");

		GameObject login_go = Obj("SFS_Login");
		// The object stays inactive until the end of this method, so its scripts wake only after
		// every field below and LoginSettings are set.
		login_go.SetActive(false);
		SFS_Login login = login_go.AddComponent<SFS_Login>();
		login.tester_en_local = true;
		login.nom_scene_depart = "";
		login.option_register = true;

		// Both device panels hang under one canvas; LoginPanel later picks one by the names
		// "Interface_PC" and "Interface_Android", so those names must stay as they are.
		Canvas canvas = Add<Canvas>("Canvas_Login");
		var global = canvas.gameObject.AddComponent<InterfaceLoginGlobalController>();
		login.interface_PC = Obj("Interface_PC", canvas.transform);
		login.controller_PC = BuildLoginInterface(login.interface_PC, login);
		login.interface_android = Obj("Interface_Android", canvas.transform);
		login.controller_Android = BuildLoginInterface(login.interface_android, login);
		global.interface_PC = login.interface_PC;
		global.interface_android = login.interface_android;

		BuildAdvancedRegister(login_go, login);
		// Runs last, so a caller's settings override the values set above; when null, those values
		// stand.
		LoginSettings?.Invoke(login);
		login_go.SetActive(true);
	}

	/// <summary>
	/// Builds one device's InterfaceController with four panels: club, login, centralisers and
	/// register. All four start inactive, and the controller is returned for SFS_Login to hold.
	/// </summary>
	static InterfaceController BuildLoginInterface(GameObject root, SFS_Login login)
	{
		InterfaceController c = root.AddComponent<InterfaceController>();
		Transform t = root.transform;
		c.sfs_login = login;

		// subscription (MineRa) panel
		c.panel_login_club = Obj("Panel_Login_Club", t, false);
		c.info_niveau_monde = Label("Info_Niveau_Monde", c.panel_login_club.transform);
		c.infos_login_club = Label("Infos_Login_Club", c.panel_login_club.transform);
		c.usernameField_club = Field("Username_Club", c.panel_login_club.transform);
		c.password_club = Field("Password_Club", c.panel_login_club.transform);
		Button("Bt_Valider_Club", c.panel_login_club.transform, c.valider_login_club);

		// login panel
		c.panel_login = Obj("Panel_Login", t, false);
		Transform pl = c.panel_login.transform;
		c.messageText = Label("MessageText", pl);
		c.usernameField = Field("Username", pl);
		// The username and password fields both call username_changed_value on every change of
		// their text.
		c.usernameField.onValueChanged.AddListener(v => c.username_changed_value());
		c.bt_register = Button("Bt_Register", pl, c.register_clic).gameObject;
		c.bt_params = Button("Bt_Params", pl, c.afficher_liste_centralisateurs).gameObject;
		c.bt_exit = Button("Bt_Exit", pl, login.Exit).gameObject;
		c.password_GO = Obj("Password", pl);
		c.user_passwordField = Field("User_Password", c.password_GO.transform);
		c.user_passwordField.onValueChanged.AddListener(v => c.username_changed_value());
		c.gender_GO = Obj("Gender", pl);
		// The group keeps Male and Female exclusive. Male starts on, and Toggle sets it without
		// notifying; the listeners are added afterwards, so select_gender does not run while the
		// scene is built.
		var genders = Add<ToggleGroup>("Genders", c.gender_GO.transform);
		c.isMale_0 = Toggle("Male", c.gender_GO.transform, true, genders);
		c.isFemale_0 = Toggle("Female", c.gender_GO.transform, false, genders);
		c.isMale_0.onValueChanged.AddListener(v => c.select_gender());
		c.isFemale_0.onValueChanged.AddListener(v => c.select_gender());
		c.choix_langue_GO = Obj("Langue", pl);
		c.dropdown_choix_langue = LanguageDropdown("Dropdown_Langue", c.choix_langue_GO.transform);
		var connexion = Add<ToggleGroup>("Connexion", pl);
		// Online starts on. Turning Offline on, as RunExample does with --offline, switches Online
		// off through the group, and both listeners call Select_connexion.
		c.isOnline = Toggle("Online", connexion.transform, true, connexion);
		c.isOffline = Toggle("Offline", connexion.transform, false, connexion);
		c.isOnline.onValueChanged.AddListener(v => c.Select_connexion());
		c.isOffline.onValueChanged.AddListener(v => c.Select_connexion());
		c.panelTempUsers = Obj("PanelTempUsers", pl);
		c.panelusersMale = Obj("PanelUsersMale", c.panelTempUsers.transform);
		c.panelusersFemale = Obj("PanelUsersFemale", c.panelTempUsers.transform);
		// Eight buttons named Bt_Avatar_M or Bt_Avatar_F plus a letter; RunExample clicks
		// "Bt_Avatar_MB" by that name. The male and female buttons of one letter pass the same
		// letter and differ only by the panel they sit in.
		foreach (string type in new[] { "B", "C", "D", "E" })
		{
			// Each handler captures its own copy of the letter, so Bt_Avatar_MC logs in with "C".
			string avatar = type;
			Button("Bt_Avatar_M" + avatar, c.panelusersMale.transform, () => login.connect_and_log(avatar));
			Button("Bt_Avatar_F" + avatar, c.panelusersFemale.transform, () => login.connect_and_log(avatar));
		}
		c.panelUnitor = Obj("PanelUnitor", pl);
		// The single avatar of PanelUnitor passes "A", a letter the loop above does not use.
		Button("Bt_Avatar_A", c.panelUnitor.transform, () => login.connect_and_log("A"));

		// world owner's centralisers panel
		c.panel_centralisateurs = Obj("Panel_Centralisateurs", t, false);
		// The centralisers controller shares the same SFS_Login. Its list starts with a single off
		// toggle, Modele_Centralisateur.
		CentralisatorsControllers cc = c.panel_centralisateurs.AddComponent<CentralisatorsControllers>();
		cc.sfs_login = login;
		cc.password_scene = Field("Password_Scene", c.panel_centralisateurs.transform);
		cc.liste_centralisateurs = Obj("Liste_Centralisateurs", c.panel_centralisateurs.transform).transform;
		cc.modele_centralisateur = Toggle("Modele_Centralisateur", cc.liste_centralisateurs, false);
		Button("Bt_Enregistrer", c.panel_centralisateurs.transform, cc.enregistrer_centralisateurs);
		Button("Bt_Fermer", c.panel_centralisateurs.transform, cc.fermer_panneau);

		// register panel
		c.panel_register = Obj("Panel_Register", t, false);
		Transform pr = c.panel_register.transform;
		c.usernameField_reg = Field("Username_Reg", pr);
		c.password_reg = Field("Password_Reg", pr);
		c.dropdown_choix_langue_reg = LanguageDropdown("Dropdown_Langue_Reg", pr);
		var genders_reg = Add<ToggleGroup>("Genders_Reg", pr);
		c.isMale_0_reg = Toggle("Male_Reg", pr, true, genders_reg);
		c.isFemale_0_reg = Toggle("Female_Reg", pr, false, genders_reg);
		c.isMale_0_reg.onValueChanged.AddListener(v => c.select_gender_reg());
		c.isFemale_0_reg.onValueChanged.AddListener(v => c.select_gender_reg());
		c.messageText_reg = Label("MessageText_Reg", pr);
		c.image_profil = Add<Image>("Image_Profil", pr).gameObject;
		Button("Bt_Photo", pr, c.load_photo);
		c.bt_validate_reg = Button("Bt_Validate_Reg", pr, c.validate_register).gameObject;
		c.bt_cancel_reg = Button("Bt_Cancel_Reg", pr, c.init_panel_login_and_reg).gameObject;
		return c;
	}

	/// <summary>
	/// Gives the dropdown a caption label, then appends the four languages to its options.
	/// </summary>
	static Dropdown LanguageDropdown(string name, Transform parent)
	{
		Dropdown d = Add<Dropdown>(name, parent);
		d.captionText = Label("Label", d.transform);
		d.AddOptions(Languages);
		return d;
	}

	/// <summary>
	/// Builds the advanced register on the same object as SFS_Login. Its canvas is a child of
	/// login_go, so it stays inactive until login_go is activated. SFS_Supervisor holds the three
	/// menus, and SFS_AdvancedRegister fills the advanced menu's fields.
	/// </summary>
	static void BuildAdvancedRegister(GameObject login_go, SFS_Login login)
	{
		Canvas canvas = Add<Canvas>("Canvas_Log_Reg", login_go.transform);
		SFS_Supervisor sup = canvas.gameObject.AddComponent<SFS_Supervisor>();
		sup.loginMenu = Obj("LoginMenu", canvas.transform);
		sup.createInstantMenu = Obj("CreateInstantMenu", canvas.transform);
		sup.createAdvancedMenu = Obj("CreateAdvancedMenu", canvas.transform);
		Transform adv = sup.createAdvancedMenu.transform;

		SFS_AdvancedRegister reg = login_go.AddComponent<SFS_AdvancedRegister>();
		reg.canvas_UI_Log_Reg = canvas;
		reg.usernameField_1 = Field("Username_1", adv);
		reg.passwordField_1 = Field("Password_1", adv);
		var genders = Add<ToggleGroup>("Genders_1", adv);
		// Unlike the login panel, both groups here start with no toggle on.
		reg.isMale_1 = Toggle("Male_1", adv, false, genders);
		reg.isFemale_1 = Toggle("Female_1", adv, false, genders);
		var types = Add<ToggleGroup>("Types_1", adv);
		reg.isUnitaire_1 = Toggle("Unitaire_1", adv, false, types);
		reg.isAlliance_1 = Toggle("Alliance_1", adv, false, types);
		reg.isGuilde_1 = Toggle("Guilde_1", adv, false, types);
		reg.isTribe_1 = Toggle("Tribe_1", adv, false, types);
		reg.isHorde_1 = Toggle("Horde_1", adv, false, types);
		// A change to any of the seven gender or type toggles calls MAJ_gender_type.
		foreach (Toggle tg in new[] { reg.isMale_1, reg.isFemale_1, reg.isUnitaire_1, reg.isAlliance_1, reg.isGuilde_1, reg.isTribe_1, reg.isHorde_1 })
			tg.onValueChanged.AddListener(v => reg.MAJ_gender_type());
		reg.createNP_Button_1 = Button("CreateNP_Button_1", adv, reg.PrepareDataForAdvancedPlayer).gameObject;
		reg.immLoginButton_1 = Button("ImmLoginButton_1", adv, reg.ImmediateLogin).gameObject;
		Button("Bt_Back_1", adv, reg.bt_Back_clic);
		reg.messageText_1 = Label("MessageText_1", adv);
		reg.panel_image_avatar = Add<Image>("Panel_Image_Avatar", adv).gameObject;
		reg.panel_image_avatar2 = Add<Image>("Panel_Image_Avatar2", adv).gameObject;
		// Sixteen avatar pictures: M and F for each letter B to E, each in two forms. Every sprite
		// comes from a 4×4 texture that bears the same name.
		reg.guiStyleAvatarMB = Sprite("MB"); reg.guiStyleAvatarMB2 = Sprite("MB2");
		reg.guiStyleAvatarMC = Sprite("MC"); reg.guiStyleAvatarMC2 = Sprite("MC2");
		reg.guiStyleAvatarMD = Sprite("MD"); reg.guiStyleAvatarMD2 = Sprite("MD2");
		reg.guiStyleAvatarME = Sprite("ME"); reg.guiStyleAvatarME2 = Sprite("ME2");
		reg.guiStyleAvatarFB = Sprite("FB"); reg.guiStyleAvatarFB2 = Sprite("FB2");
		reg.guiStyleAvatarFC = Sprite("FC"); reg.guiStyleAvatarFC2 = Sprite("FC2");
		reg.guiStyleAvatarFD = Sprite("FD"); reg.guiStyleAvatarFD2 = Sprite("FD2");
		reg.guiStyleAvatarFE = Sprite("FE"); reg.guiStyleAvatarFE2 = Sprite("FE2");
	}
}
