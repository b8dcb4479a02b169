// The wardrobe and the profile pictures, driven as a player drives them; the other user is a Peer.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WardrobeTests : World
{
	static InterfaceMenuController_PC Pc { get { return Find<GlobalInterfaceController>("Interface").contr_PC; } }
	static Collider Player { get { return Find<CharacterController>("LocalPlayer"); } }

	/// <summary>
	/// Logs in through the Login scene, choosing the gender from the avatar button name ("_F"). It
	/// waits up to 1500 frames for the world, runs 700 more frames, then clears the log so later
	/// checks see only the test's own messages.
	/// </summary>
	static void Arrive(string name, bool offline = false, string avatar = "Bt_Avatar_MB")
	{
		SceneManager.LoadScene("Login");
		Frames(3);
		InterfaceController ui = Find<InterfaceController>("Interface_PC");
		ui.isOffline.isOn = offline;
		ui.isFemale_0.isOn = avatar.Contains("_F");
		ui.usernameField.text = name;
		Host.Click(avatar);
		Assert.True(Until(Host.InWorld, 1500));
		Frames(700);
		Debug.Logged.Clear();
	}

	/// <summary>
	/// Fails on any logged line containing "Exception".
	/// </summary>
	static void NoException() { Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception")); }

	// runs frames, in real time too, until the HTTP side has answered
	static bool Wait(System.Func<bool> done)
	{
		// Up to 300 rounds of one frame plus 10 ms of sleep. This lets the HTTP side answer in
		// real time while frames keep running.
		for (int i = 0; i < 300 && !done(); i++) { Frames(1); System.Threading.Thread.Sleep(10); }
		return done();
	}

	/// <summary>
	/// Each test instance gets its own served directory. Dispose switches the HTTP side to a shared
	/// temp folder before deleting this one.
	/// </summary>
	readonly string http = Directory.CreateTempSubdirectory("wardrobe").FullName;
	public WardrobeTests() { Sfs2X.SfsServer.StartHttp(http); }
	public override void Dispose()
	{
		base.Dispose();
		// Cleared so a later test's file browser does not return this test's picture.
		SimpleFileBrowser.FileBrowser.HostChoice = null;
		Sfs2X.SfsServer.StartHttp(Path.Combine(Path.GetTempPath(), "sfs2x_standin_http"));
		Directory.Delete(http, true);
	}

	static string Picture(string path, int w, int h)
	{
		// A uniformly coloured picture, encoded as PNG or JPG according to the extension.
		var t = new Texture2D(w, h);
		t.SetPixels(Enumerable.Repeat(new Color(0.2f, 0.4f, 0.8f), w * h).ToArray());
		File.WriteAllBytes(path, path.EndsWith(".png") ? t.EncodeToPNG() : t.EncodeToJPG());
		return path;
	}
	static Sprite Shown(GameObject image) { return image.GetComponent<Image>().sprite; }
	static PicturePlayersController Panel { get { return Pc.Panel_photoplayer.GetComponent<PicturePlayersController>(); } }
	static GameObject PanelPicture { get { return Panel.image_profil; } }
	static void PicturesOn() { Host.Click("Options"); Pc.Panel_MenuOptions_photoplayer_toogle.OnPointerClick(null); }

	static string Mat(Transform t, string path) { return t.Find(path).GetComponent<Renderer>().sharedMaterial.name; }
	/// <summary>
	/// Name of the first object attached to the slot, or null when the slot is empty.
	/// </summary>
	static string Worn(Transform av, string slot) { Transform s = av.Find(slot); return s.childCount == 0 ? null : s.GetChild(0).name; }

	[Fact]
	public void Cloakroom_zone_opens_the_panel_and_the_wardrobe_dresses_the_avatar_for_both_users()
	{
		// Zed is in the room before Ada arrives, so Ada's changes reach Zed as SetCost messages.
		Peer zed = Peer.InRoom("Zed", "C", "F");
		Arrive("Ada");
		GameObject zone = GameObject.Find("Zone_Vestiaire");
		zone.SendMessage("OnTriggerEnter", Player);
		Assert.True(Pc.Panel_MenuVestiaire.activeSelf);
		Assert.Equal("(Gala)", Pc.txt_type_vestiaire.text);
		Assert.True(Pc.BtsPrevNext_MenuVestiaire.activeSelf);

		// One Next on each list moves each selection to 1, which is what the last SetCost carries.
		Host.Click("Bt_Next_Costume");
		Host.Click("Bt_Next_capes");
		Host.Click("Bt_Next_Modele_Cape");
		Host.Click("Bt_Next_Bracelets");
		Frames(2);
		Transform av = Host.LocalAvatar();
		Assert.Equal("Gala1_race_blanche_H_Lower", Mat(av, "LowerBody"));
		Assert.Equal("Gala1_race_blanche_H_Upper", Mat(av, "UpperBody"));
		Assert.Equal("Gala1_race_blanche_H_Habit(Clone)", Worn(av, "Habit"));
		Assert.False(av.Find("Ceinture").gameObject.activeSelf);
		Assert.Equal("Gala_Cape_hommes1(Clone)", Worn(av, "Cape"));
		Assert.Equal("Gala_Cape_hommes1_Deco1", Mat(av, "Cape/Gala_Cape_hommes1(Clone)/Mesh"));
		Assert.Equal("Gala_BraceletG_hommes1(Clone)", Worn(av, "BraceletG"));
		Assert.Equal("Gala_BraceletD_hommes1(Clone)", Worn(av, "BraceletD"));
		var sent = zed.Replies("SetCost").Last();
		Assert.Equal((1, 1, 1, 1), (sent.GetInt("no_cost"), sent.GetInt("no_cape"), sent.GetInt("no_mod_cape"), sent.GetInt("no_bracelet")));

		// As the asserts trace, no_cost 2 gives Rythmo2, no_mod_cape 2 gives Deco2, no_sceptre 2
		// gives Sceptre_femmes2, and no_bracelet 0 leaves the bracelet slots empty.
		zed.Send("SetCost", "genre_av", "F", "type_av", "C", "nom_vestiaire", "Rythmo", "no_cost", 2, "no_cape", 1, "no_mod_cape", 2,
			"no_sceptre", 2, "no_bracelet", 0, "no_couronne", 1);
		Frames(2);
		Transform rem = GameObject.Find("remote_" + zed.Id).transform;
		Assert.Equal("Rythmo2_race_jaune_F_Lower", Mat(rem, "LowerBody"));
		Assert.Equal("Rythmo_Cape_femmes1_Deco2", Mat(rem, "Cape/Rythmo_Cape_femmes1(Clone)/Mesh"));
		Assert.Equal("Rythmo_Sceptre_femmes2(Clone)", Worn(rem, "Sceptre"));
		Assert.Equal("Rythmo_Couronne_femmes1(Clone)", Worn(rem, "Couronne"));
		Assert.Null(Worn(rem, "BraceletG"));

		NoException();
		zone.SendMessage("OnTriggerExit", Player);
		Assert.False(Pc.Panel_MenuVestiaire.activeSelf);
	}

	[Fact]
	public void Chosen_photo_is_resized_shown_and_uploaded_under_the_players_name()
	{
		Arrive("Ada");
		Directory.CreateDirectory(Path.Combine(http, "home"));
		SimpleFileBrowser.FileBrowser.HostChoice = Picture(Path.Combine(http, "home", "me.png"), 400, 540);
		Host.Click("Options");
		Host.Click("Bt_Profile");
		Host.Click("Bt_Load_Photo");
		// The upload lands under images_profil_avatars, named after the player with a .jpg
		// extension.
		string uploaded = Path.Combine(http, "images_profil_avatars", "Ada.jpg");
		Assert.True(Wait(() => Debug.Logged.Any(l => l.StartsWith("Upload done"))));
		Sprite shown = Shown(GameObject.Find("InterfaceController").GetComponent<ProfileController>().image_profil);
		// The 400x540 source is both shown and uploaded at 200x270.
		Assert.Equal((200, 270), (shown.texture.width, shown.texture.height));
		var sent = new Texture2D(2, 2);
		Assert.True(sent.LoadImage(File.ReadAllBytes(uploaded)));
		Assert.Equal((200, 270), (sent.width, sent.height));
		// Choosing a picture leaves no extra file next to the source.
		Assert.Equal(new[] { "me.png" }, Directory.GetFiles(Path.Combine(http, "home")).Select(Path.GetFileName));
		// A source already named like the upload must stay untouched at its original 400 pixel
		// width.
		string own = Picture(Path.Combine(http, "home", "Ada.jpg"), 400, 540);
		SimpleFileBrowser.FileBrowser.HostChoice = own;
		Debug.Logged.Clear();
		Host.Click("Bt_Load_Photo");
		Assert.True(Wait(() => Debug.Logged.Any(l => l.StartsWith("Upload done"))));
		Assert.True(File.Exists(own) && sent.LoadImage(File.ReadAllBytes(own)) && sent.width == 400);

		// The toggle opens the panel, which fetches the player's own uploaded picture.
		Pc.Panel_MenuOptions_photoplayer_toogle.OnPointerClick(null);
		Assert.True(Wait(() => Shown(PanelPicture).texture.width == 200));
		Assert.Equal("Ada", Panel.txt_player_name.text);
		NoException();
	}

	[Fact]
	public void Clicking_another_avatar_shows_its_picture_or_the_default_one_of_its_type()
	{
		// Only Zed has an uploaded picture; Yan has none and gets a default.
		Picture(Path.Combine(http, "images_profil_avatars", "Zed.jpg"), 200, 270);
		Peer zed = Peer.InRoom("Zed", "C", "F"), yan = Peer.InRoom("Yan", "E", "M");
		Arrive("Ada");
		GameObject.Find("remote_" + zed.Id).SendMessage("OnMouseUp");
		// With pictures off, nothing is fetched, so Wait gives up after its 300 rounds.
		Assert.False(Wait(() => Panel.txt_player_name.text == "Zed")); // pictures off: nothing downloaded

		PicturesOn();
		Assert.True(Wait(() => Shown(PanelPicture) != null));
		// With no avatar clicked yet, the panel shows the default picture for Ada's avatar.
		Assert.Equal("Profil_MB", Shown(PanelPicture).texture.name);
		GameObject.Find("remote_" + zed.Id).SendMessage("OnMouseUp");
		Assert.True(Wait(() => Panel.txt_player_name.text == "Zed"));
		Assert.Equal(270, Shown(PanelPicture).texture.height);
		Assert.True(GameObject.Find("remote_" + zed.Id).GetComponent<Profil_avatar>().profil_downloade);

		GameObject.Find("remote_" + yan.Id).SendMessage("OnMouseUp");
		Assert.True(Wait(() => Panel.txt_player_name.text == "Yan"));
		// Yan has no upload, so the default picture for his type and gender is shown.
		Assert.Equal("Profil_rem_RaceRougeM", Shown(PanelPicture).texture.name);
		NoException();
	}

	[Fact]
	public void Only_the_wardrobes_the_scene_allows_are_offered_and_reset_takes_the_accessories_off()
	{
		Peer zed = Peer.InRoom("Zed", "C", "F");
		Arrive("Ada");
		GameObject.Find("Zone_Vestiaire").SendMessage("OnTriggerEnter", Player);
		// Next goes Gala, Rythmo, then back to Gala, so this scene offers only these two
		// wardrobes.
		Host.Click("Bt_Next_Vestiaire");
		Assert.Equal("(Rythmo)", Pc.txt_type_vestiaire.text);
		Host.Click("Bt_Next_Vestiaire");
		Assert.Equal("(Gala)", Pc.txt_type_vestiaire.text);
		Host.Click("Bt_Prev_Vestiaire");
		Assert.Equal("(Rythmo)", Pc.txt_type_vestiaire.text);

		Host.Click("Bt_Prev_Costume");
		foreach (string b in new[] { "Bt_Prev_capes", "Bt_Next_sceptres", "Bt_Next_couronnes", "Bt_Prev_Bracelets", "Bt_Prev_Modele_Cape" }) Host.Click(b);
		Frames(2);
		Transform av = Host.LocalAvatar();
		Assert.Equal("Rythmo2_race_blanche_H_Lower", Mat(av, "LowerBody"));
		Assert.Equal("Rythmo_Cape_hommes2_Deco2", Mat(av, "Cape/Rythmo_Cape_hommes2(Clone)/Mesh"));
		Assert.Equal(new[] { "Rythmo_Sceptre_hommes1(Clone)", "Rythmo_Couronne_hommes1(Clone)", "Rythmo_BraceletG_hommes2(Clone)" },
			new[] { Worn(av, "Sceptre"), Worn(av, "Couronne"), Worn(av, "BraceletG") });
		Assert.Equal("Rythmo", zed.Replies("SetCost").Last().GetUtfString("nom_vestiaire"));

		// Reset must send no SetCost, so the count is taken first.
		int sent = zed.Replies("SetCost").Count;
		Host.Click("Bt_Reset");
		Frames(2);
		// Five nulls: every accessory slot is emptied.
		Assert.Equal(new string[5], new[] { "Cape", "Sceptre", "BraceletG", "BraceletD", "Couronne" }.Select(s => Worn(av, s)));
		Assert.Equal(sent, zed.Replies("SetCost").Count);

		// a costume of a wardrobe this game does not have, or out of range, leaves the other's avatar as it is
		zed.Send("SetCost", "genre_av", "F", "type_av", "C", "nom_vestiaire", "Inconnu", "no_cost", 1, "no_cape", 1, "no_mod_cape", 0,
			"no_sceptre", 1, "no_bracelet", 1, "no_couronne", 1);
		zed.Send("SetCost", "genre_av", "F", "type_av", "C", "nom_vestiaire", "Gala", "no_cost", 3, "no_cape", 3, "no_mod_cape", 0,
			"no_sceptre", 0, "no_bracelet", 0, "no_couronne", 0);
		Frames(2);
		Transform rem = GameObject.Find("remote_" + zed.Id).transform;
		Assert.Equal("rem_RaceJauneF_Lower", Mat(rem, "LowerBody"));
		Assert.Null(Worn(rem, "Cape"));
		NoException();
	}

	[Fact]
	public void Offline_player_sees_the_default_picture_of_his_type_and_gender()
	{
		Arrive("Eve", true, "Bt_Avatar_FC");
		PicturesOn();
		Assert.True(Wait(() => Shown(PanelPicture) != null));
		// Eve's offline female avatar (FC) gets the default picture for that type and gender.
		Assert.Equal("Profil_FJ", Shown(PanelPicture).texture.name);
		Assert.Equal("Eve", Panel.txt_player_name.text);
		NoException();
	}

	[Fact]
	public void Names_above_the_other_avatars_follow_the_display_toggle()
	{
		Peer zed = Peer.InRoom("Zed", "C", "F");
		Arrive("Ada");
		Transform me = GameObject.Find("LocalPlayer").transform;
		// Places Zed 4 units ahead of the local player, so the name label is drawn.
		Vector3 ahead = me.position + me.forward * 4f;
		zed.Message("t", "_obj", "LocalPlayer", "x", ahead.x, "y", ahead.y, "z", ahead.z, "rx", 0f, "ry", 0f, "rz", 0f, "rw", 1f, "anim", 2);
		Frames(2);
		Assert.Contains("Zed", GUI.Drawn);
		// Each Ctrl+Shift press, held for one frame and released for one frame, flips both the
		// names and the PC interface. The first press hides them and the second shows them again.
		foreach (bool shown in new[] { false, true })
		{
			Input.SetKey(KeyCode.LeftControl, true); Input.SetKey(KeyCode.LeftShift, true);
			Frames(1);
			Input.SetKey(KeyCode.LeftControl, false); Input.SetKey(KeyCode.LeftShift, false);
			Frames(1);
			Assert.Equal(shown, GUI.Drawn.Contains("Zed"));
			Assert.Equal(shown, Pc.gameObject.activeSelf);
		}
		NoException();
	}
}
