// The login scene's jobs, driven as a player drives them: fields typed, toggles and buttons clicked, frames run.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LoginTests : World
{
	/// <summary>
	/// Looked up by object name on every access, so after Open reloads the scene it returns the
	/// controller of the newly loaded scene rather than one from an earlier load.
	/// </summary>
	static InterfaceController Ui { get { return Find<InterfaceController>("Interface_PC"); } }
	static SFS_Login Login { get { return Find<SFS_Login>("SFS_Login"); } }
	/// <summary>
	/// Collapses each run of whitespace, line breaks included, into one space and then trims, so
	/// messages built with "\n" can be compared as one line; a null string becomes "". For example,
	/// "Name \n is taken" becomes "Name is taken".
	/// </summary>
	static string Flat(string s) { return Regex.Replace(s ?? "", @"\s+", " ").Trim(); }

	/// <summary>
	/// Host.LoginSettings is assigned before LoadScene, and then three frames are run. A null
	/// argument also overwrites any delegate a previous call stored, so every test without settings
	/// opens the scene with none.
	/// </summary>
	static void Open(Action<SFS_Login> settings = null)
	{
		Host.LoginSettings = settings;
		SceneManager.LoadScene("Login");
		Frames(3);
	}

	/// <summary>
	/// Until polls at most 300 times for scene_multi_00 to become the active scene; a false result
	/// means the login never left the Login scene.
	/// </summary>
	static bool ReachesWorld() { return Until(() => Active == "scene_multi_00", 300); }

	[Fact]
	public void New_player_logs_in_online_and_reaches_the_base_scene()
	{
		// The female toggle, dropdown index 2 and the name are all set before Bt_Avatar_FC is
		// clicked. The assertion below expects them to come back as avatar type "C", genre "F" and
		// language "Espanol".
		Open();
		Ui.isFemale_0.isOn = true;
		Ui.dropdown_choix_langue.value = 2;
		Ui.usernameField.text = "Ada";
		Host.Click("Bt_Avatar_FC");

		Assert.True(ReachesWorld());
		Assert.Equal(new[] { "Ada", "C", "F", "Espanol" }, new[] { StaticSwitches.avatarName, StaticSwitches.avatarType, StaticSwitches.avatarGenre, StaticSwitches.langue });
		Assert.True(SFS2X_Connection.Connection.IsConnected);
		// The id stored in StaticSwitches must be the id the server gave this connection's own
		// user.
		Assert.Equal(SFS2X_Connection.Connection.MySelf.Id, StaticSwitches.sfs_id);
		Assert.Equal("Ada", SFS2X_Connection.Connection.MySelf.Name);
		// A second client asks the server for its player list and must find exactly one entry for
		// the new player, recorded with type "C".
		var peer = new Peer("watcher");
		peer.Send("AskPR", "CSpec", false, "base", Application.productName, "JustCentr", false);
		Assert.Equal("C", peer.Replies("AskPR").Single(r => r.GetUtfString("user") == "Ada").GetUtfString("type"));
	}

	[Fact]
	public void Registered_player_gets_the_password_field_and_needs_the_right_password()
	{
		// The account exists before the scene opens, so typing its name is enough to switch the
		// panel to the registered-player layout.
		Peer.Register("Bob", "secret", "F", "", "English");
		var peer = new Peer("reader");
		peer.Send("AskPR", "CSpec", false, "base", Application.productName, "JustCentr", false);
		// The AskPR reply for the registered player carries no "pass" value.
		Assert.Null(peer.Replies("AskPR").Single().GetUtfString("pass"));
		Open();
		Ui.usernameField.text = "Bob";
		// Only the text is set, with no click, yet the password field shows, the gender choice
		// hides and the female avatar panel shows.
		Assert.True(Ui.password_GO.activeSelf);
		Assert.False(Ui.gender_GO.activeSelf);
		Assert.True(Ui.panelusersFemale.activeSelf);

		Ui.user_passwordField.text = "wrong";
		Host.Click("Bt_Avatar_FD");
		Frames(5);
		// Compared without Flat, so the exact line break inside the message is part of the
		// expected text.
		Assert.Equal("Password for Bob \n is not correct !", Ui.messageText.text);

		Ui.user_passwordField.text = "secret";
		Host.Click("Bt_Avatar_FD");
		Assert.True(ReachesWorld());
		Assert.Equal("Bob", SFS2X_Connection.Connection.MySelf.Name);
		Assert.Equal("English", StaticSwitches.langue);
	}

	[Fact]
	public void Empty_or_taken_username_is_refused()
	{
		Open();
		// Clicked while the username field is still empty.
		Host.Click("Bt_Avatar_MB");
		Frames(5);
		Assert.Equal("Please, fill entirely \nthe Username !", Ui.messageText.text);

		// Registered after the scene has opened, so the name is only found to be taken when the
		// button is clicked.
		Peer.Register("Cyd", "pw");
		Ui.usernameField.text = "Cyd";
		Host.Click("Bt_Avatar_MB");
		Frames(10);
		Assert.Equal("The UserName already exists! Please choose a different one!", Flat(Ui.messageText.text));
		// A refused name leaves the player in the Login scene.
		Assert.Equal("Login", Active);
	}

	[Fact]
	public void Offline_play_reaches_the_base_scene_without_the_server()
	{
		Open();
		Ui.isOffline.isOn = true;
		Ui.usernameField.text = "Solo";
		Host.Click("Bt_Avatar_ME");

		Assert.True(ReachesWorld());
		Assert.True(StaticSwitches.mode_monoplayer);
		// Offline play uses 1 as the session id.
		Assert.Equal(1, StaticSwitches.sfs_id);
		// Passes when the connection was never initialised, or when it was but its user is not
		// named like the offline player.
		Assert.False(SFS2X_Connection.IsInitialized && SFS2X_Connection.Connection.MySelf?.Name == "Solo");
	}

	[Fact]
	public void Register_with_a_photo_records_the_player_and_uploads_a_200x270_jpeg()
	{
		// A fresh folder for each run, named with a dash-free GUID, so a file left by an earlier
		// run cannot satisfy the File.Exists check below.
		string folder = Path.Combine(Path.GetTempPath(), "login_test_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		// The upload is looked for later inside this folder, under images_profil_avatars.
		Sfs2X.SfsServer.StartHttp(folder);
		string photo = Path.Combine(folder, "me.png");
		var src = new Texture2D(40, 30);
		// 40 × 30 = 1200 pixels, all opaque red, so after any resizing the centre pixel's red
		// channel must still be above 0.9.
		src.SetPixels(Enumerable.Repeat(new Color(1f, 0f, 0f, 1f), 1200).ToArray());
		File.WriteAllBytes(photo, src.EncodeToPNG());
		// The file browser hands back this path when Bt_Photo is clicked.
		SimpleFileBrowser.FileBrowser.HostChoice = photo;

		Open();
		Host.Click("Bt_Register");
		// Validation with both registration fields still empty.
		Host.Click("Bt_Validate_Reg");
		Frames(5);
		Assert.Equal("Please, fill entirely \nthe Username and Password!", Ui.messageText.text);

		Ui.usernameField_reg.text = "Dee Dee";
		Ui.password_reg.text = "pw";
		Host.Click("Bt_Photo");
		Frames(3);
		Sprite shown = Ui.image_profil.GetComponent<UnityEngine.UI.Image>().sprite;
		// The 40 × 30 source is shown as a 200 × 270 texture.
		Assert.Equal((200, 270), (shown.texture.width, shown.texture.height));
		Host.Click("Bt_Validate_Reg");
		// The space in the registered name becomes an underscore in the uploaded file's name.
		string uploaded = Path.Combine(folder, "images_profil_avatars", "Dee_Dee.jpg");
		// Waits up to 500 polls for the file to exist and to be non-empty.
		Assert.True(Until(() => File.Exists(uploaded) && new FileInfo(uploaded).Length > 0, 500));

		Assert.Equal("The UserName has correctly been recorded. Please choose an avatar to log in!", Flat(Ui.messageText.text));
		Assert.True(Ui.panel_login.activeSelf);
		// After registering, the name is copied into the login field and the login panel is shown
		// again.
		Assert.Equal("Dee Dee", Ui.usernameField.text);
		var jpeg = new Texture2D(2, 2);
		Assert.True(jpeg.LoadImage(File.ReadAllBytes(uploaded)));
		Assert.Equal((200, 270), (jpeg.width, jpeg.height));
		// (100, 135) is the centre of the 200 × 270 image.
		Assert.True(jpeg.GetPixel(100, 135).r > 0.9f);
	}

	[Fact]
	public void Cancelled_second_photo_choice_registers_without_a_photo()
	{
		string photo = Path.Combine(Directory.CreateTempSubdirectory("login_photo").FullName, "me.png");
		File.WriteAllBytes(photo, new Texture2D(40, 30).EncodeToPNG());
		Open();
		Host.Click("Bt_Register");
		Ui.usernameField_reg.text = "Kim";
		Ui.password_reg.text = "pw";
		SimpleFileBrowser.FileBrowser.HostChoice = photo;
		Host.Click("Bt_Photo");
		Frames(3);
		// The second choice returns no path, as a cancelled dialog does.
		SimpleFileBrowser.FileBrowser.HostChoice = null;
		Host.Click("Bt_Photo");
		Frames(3);
		// The cancelled choice removes the photo chosen the first time.
		Assert.Null(Ui.image_profil.GetComponent<UnityEngine.UI.Image>().sprite);
		// The log is cleared just before validating, so only exceptions raised by the registration
		// itself are checked.
		Debug.Logged.Clear();
		Host.Click("Bt_Validate_Reg");
		Frames(10);
		Assert.Equal("The UserName has correctly been recorded. Please choose an avatar to log in!", Flat(Ui.messageText.text));
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}

	[Fact]
	public void Subscription_check_lets_a_free_world_in_and_remembers_the_login()
	{
		Peer.Register("Eve", "pw");
		// With the user level check on, the club login panel replaces the normal login panel.
		Open(l => l.verifier_niveau_utilisateur = true);
		Assert.True(Ui.panel_login_club.activeSelf);
		Assert.False(Ui.panel_login.activeSelf);

		Ui.usernameField_club.text = "Nobody";
		Ui.password_club.text = "pw";
		Host.Click("Bt_Valider_Club");
		Frames(5);
		// An unknown name is refused, and the message is read flattened.
		Assert.Contains("couldnt be found", Flat(Ui.infos_login_club.text));

		Ui.usernameField_club.text = "Eve";
		Host.Click("Bt_Valider_Club");
		Frames(5);
		Assert.True(Ui.panel_login.activeSelf);
		// A successful check stores a PlayerPrefs string containing the user's name.
		Assert.Contains("Eve", PlayerPrefs.GetString("UserAthentification"));

		// Reopening with the same setting goes straight to the login panel, because the stored
		// login is reused.
		Open(l => l.verifier_niveau_utilisateur = true);
		Frames(3);
		Assert.True(Ui.panel_login.activeSelf);
	}

	[Fact]
	public void Subscription_check_keeps_an_unpaid_player_out_of_a_premium_world()
	{
		Peer.Register("Fay", "pw");
		// A Premium world, so the free account is refused and the login panel stays hidden.
		Open(l => { l.verifier_niveau_utilisateur = true; l.niveau_monde = SFS_Login.Type_abonnement.Premium; });
		Ui.usernameField_club.text = "Fay";
		Ui.password_club.text = "pw";
		Host.Click("Bt_Valider_Club");
		Frames(5);
		Assert.Contains("doesnt have the rights for this virtual world", Flat(Ui.infos_login_club.text));
		Assert.False(Ui.panel_login.activeSelf);
	}

	[Fact]
	public void World_owner_saves_centralisers_and_the_start_scene_password()
	{
		Peer.Register("Owner", "master");
		Peer.Register("Gus", "pw");
		// The same delegate is used for both openings, so the second load sees the same world
		// owner, start scene and password setting.
		Action<SFS_Login> owner = l => { l.centralisateurs_specifiques_pour_le_monde = true; l.nom_responsable_monde = "Owner"; l.definir_password_scene_depart = true; l.nom_scene_depart = "PointCom"; };
		Open(owner);
		// The wrong password is entered before the name; the params button shows as soon as the
		// owner's name is typed.
		Ui.user_passwordField.text = "guess";
		Ui.usernameField.text = "Owner";
		Assert.True(Ui.bt_params.activeSelf);
		Host.Click("Bt_Params");
		Frames(5);
		Assert.False(Ui.panel_centralisateurs.activeSelf);
		// A wrong password leaves the centralisers panel closed and shows the password message.
		Assert.Equal("Password for Owner \n is not correct !", Ui.messageText.text);
		Ui.user_passwordField.text = "master";

		Host.Click("Bt_Params");
		Frames(5);
		// The toggles are keyed by their object names, one per registered user; ToDictionary
		// throws if two toggles share a name.
		var rows = Ui.panel_centralisateurs.GetComponentsInChildren<UnityEngine.UI.Toggle>().ToDictionary(t => t.name);
		Assert.True(rows.ContainsKey("Gus") && rows.ContainsKey("Owner"));
		rows["Gus"].isOn = true;
		Ui.panel_centralisateurs.GetComponent<CentralisatorsControllers>().password_scene.text = "open sesame";
		Host.Click("Bt_Enregistrer");
		Frames(5);

		var peer = new Peer("checker");
		// Asked with true as the third argument, and the replies are then read for their is_centr
		// flags.
		peer.Send("AskPR", "CSpec", true, "base", Application.productName, "JustCentr", false);
		Assert.True(peer.Replies("AskPR").Single(r => r.GetUtfString("user") == "Gus").GetBool("is_centr"));
		Assert.False(peer.Replies("AskPR").Single(r => r.GetUtfString("user") == "Owner").GetBool("is_centr"));
		// The start scene password saved above must now be accepted by the server for PointCom.
		peer.Send("PassSc", "nom_sc", "PointCom", "passwd", "open sesame");
		Assert.True(peer.Replies("PassSc").Single().GetBool("passOk"));

		Open(owner);
		Ui.user_passwordField.text = "master";
		Ui.usernameField.text = "Owner";
		Host.Click("Bt_Params");
		Frames(5);
		// The saved scene password is not shown back in the field.
		Assert.Equal("", Ui.panel_centralisateurs.GetComponent<CentralisatorsControllers>().password_scene.text);
		// Saving again with the field empty keeps the old password. Last() reads the newest PassSc
		// reply, since the earlier reply is still in the list.
		Host.Click("Bt_Enregistrer");
		Frames(5);
		peer.Send("PassSc", "nom_sc", "PointCom", "passwd", "open sesame");
		Assert.True(peer.Replies("PassSc").Last().GetBool("passOk"));
	}

	[Fact]
	public void Advanced_register_tells_a_free_name_from_a_taken_one()
	{
		Peer.Register("Hal", "pw");
		Open();
		// The advanced register component is looked up on the SFS_Login object.
		var reg = Find<SFS_AdvancedRegister>("SFS_Login");
		// Before any input, the avatar panel shows the guiStyleAvatarME sprite.
		Assert.Same(reg.guiStyleAvatarME, reg.panel_image_avatar.GetComponent<UnityEngine.UI.Image>().sprite);
		// Called directly rather than through a button, with both fields empty.
		reg.PrepareDataForAdvancedPlayer();
		Assert.Equal("Please, fill entirely \nthe Username and \nPassword fields !", reg.messageText_1.text);

		reg.usernameField_1.text = "Ivy";
		reg.passwordField_1.text = "pw";
		reg.PrepareDataForAdvancedPlayer();
		Frames(3);
		Assert.Equal("The UserName is free! \nYou can proceed further", reg.messageText_1.text);

		reg.usernameField_1.text = "Hal";
		reg.PrepareDataForAdvancedPlayer();
		Frames(3);
		Assert.Contains("already exists", reg.messageText_1.text);
	}

	[Fact]
	public void Unreachable_server_shows_the_connection_error()
	{
		// With tester_en_local off, serverIP is expected to hold the remote address. Connecting to
		// it must fail with the not-reachable message, and the player must stay in the Login
		// scene.
		Open(l => l.tester_en_local = false);
		Assert.Equal("203.0.113.10", SFS_Login.serverIP);
		Ui.usernameField.text = "Jo";
		Host.Click("Bt_Avatar_MB");
		Frames(3);
		Assert.Contains("not reachable", Flat(Ui.messageText.text));
		Assert.Equal("Login", Active);
	}

	[Fact]
	public void Exit_quits_the_application()
	{
		Open();
		Host.Click("Bt_Exit");
		// Application.QuitCalled records that the exit button asked the application to quit.
		Assert.True(Application.QuitCalled);
	}
}
