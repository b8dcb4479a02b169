// Scene changes, driven as a player drives them: the Scenes menu of the PC interface, lofts, password scenes,
// downloaded scenes, random terrain, a scene that never loads, teleports by room, dematerialisation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test logs in from the Login scene itself and then drives scene changes through menu clicks,
/// network peers or direct calls, checking the result by polling. The properties below look their
/// objects up again on every read, so they keep working after a scene load replaces those objects.
/// </summary>
public class SceneChangeTests : World
{
	/// <summary>
	/// Path prefix of the PC interface. Click and Buttons add a panel and "/Content/", so
	/// Click("Panel_MenuMain", "Scenes") presses
	/// "Interface/Interface_PC/Panel_MenuMain/Content/Scenes".
	/// </summary>
	const string Pc = "Interface/Interface_PC/";
	/// <summary>
	/// Found by tag on each access; if no object carries the tag, GetComponent on the null result
	/// throws and fails the test.
	/// </summary>
	static MultiSceneControler Msc { get { return GameObject.FindWithTag("ntwkCtrl").GetComponent<MultiSceneControler>(); } }
	static InterfaceMenuController_PC Menu { get { return GameObject.FindWithTag("GlobalInterfaceController").GetComponent<GlobalInterfaceController>().contr_PC; } }
	static AccessSceneController Access { get { return Menu.Panel_AccessScene.GetComponent<AccessSceneController>(); } }
	/// <summary>
	/// The local avatar's Body renderer; the dematerialisation test samples its sharedMaterial
	/// frame by frame.
	/// </summary>
	static Renderer Body { get { return Host.LocalAvatar().Find("Body").GetComponent<Renderer>(); } }

	static void Login(bool online, Action<SFS_Login> settings = null)
	{
		// Assigned before the Login scene loads, so even a null replaces a callback left by an
		// earlier test.
		Host.LoginSettings = settings;
		SceneManager.LoadScene("Login");
		// SceneManager.LoadScene completes on a later frame, so the Login objects only exist after
		// these frames.
		Frames(3);
		InterfaceController ui = Find<InterfaceController>("Interface_PC");
		// The toggle means offline, so its value is the inverse of online.
		ui.isOffline.isOn = !online;
		ui.usernameField.text = "Ada";
		Host.Click("Bt_Avatar_MB");
		// Logging in passes through the base scene scene_multi_00 before reaching the start scene.
		Assert.True(Until(() => Active == "scene_multi_00", 300));
	}

	// logs in and stands in PointCom, past the loading timer
	static void Arrive(bool online)
	{
		Login(online);
		Assert.True(Until(Host.InWorld, 1000));
		Frames(700);
		// Cleared here so AssertNoException only judges messages logged after the player has
		// arrived.
		Debug.Logged.Clear();
	}

	static void Click(string menu, string button)
	{
		Host.Click(Pc + menu + "/Content/" + button);
		// One frame lets the menu swap its panels before the next lookup.
		Frames();
	}
	static void Travel(string shown)
	{
		// Opens the Scenes panel only when it is not already showing, so a second Travel works
		// whichever panel the first one left up.
		if (!Menu.Panel_MenuSceneTeleport.activeSelf) Click("Panel_MenuMain", "Scenes");
		Click("Panel_MenuSceneTeleport", shown);
	}
	static string[] Buttons(string menu)
	{
		// Only active children count, so a hidden button fails Contains just as an absent one
		// does. The order follows the hierarchy, which the exact-array asserts rely on.
		return GameObject.Find(Pc + menu + "/Content").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
	}
	/// <summary>
	/// The active scene name alone turns true before the player is placed, so InWorld and the end
	/// of the controller's loading state are required too.
	/// </summary>
	static bool ArrivedIn(string scene) { return Active == scene && Host.InWorld() && !Msc.is_scene_en_chargement(); }
	static void AssertNoException() { Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception")); }

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Scenes_menu_takes_the_player_to_a_scene_with_its_complementary_scene_and_options(bool online)
	{
		Arrive(online);
		GameObject player = GameObject.Find("LocalPlayer");
		// Flying is on in PointCom. Jardin turns it off, and the formal body test shows PointCom
		// turning it back on.
		Assert.True(player.GetComponent<MoveController>().activate_fly);
		Travel("Le Jardin");

		Assert.True(Until(() => Host.LoadingPanel().activeSelf, 400));
		// Dematerialisation is already under way once the loading panel shows.
		Assert.True(player.GetComponent<PlayerTeleportFadeGlobal>().demat_en_cours);
		// The panel's picture is chosen per scene: Loading_Jardin for Jardin.
		Assert.Equal("Loading_Jardin", Host.LoadingPanel().GetComponent<UnityEngine.UI.Image>().sprite.texture.name);
		// Sound is muted while loading and restored to 1 on arrival.
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(Until(() => ArrivedIn("Jardin"), 600));
		// The complementary scene is loaded alongside the main one.
		Assert.True(SceneManager.GetSceneByName("Jardin_Ciel").isLoaded);
		// The same LocalPlayer object is carried across the change, not rebuilt.
		Assert.Same(player, GameObject.Find("LocalPlayer"));
		Assert.Equal(1f, AudioListener.volume);
		Assert.False(player.GetComponent<MoveController>().activate_fly);
		Assert.DoesNotContain("Mounts", Buttons("Panel_MenuMain"));
		// Only when online does the server room follow the scene.
		if (online) Assert.Equal("Jardin", SFS2X_Connection.Connection.LastJoinedRoom.Name);
		// The dematerialisation flag clears only after arrival, within 300 more.
		Assert.True(Until(() => !player.GetComponent<PlayerTeleportFadeGlobal>().demat_en_cours, 300));
		AssertNoException();
	}

	[Fact]
	public void Dematerialisation_with_the_mounts_fades_the_avatar_of_a_player_on_foot()
	{
		Arrive(false);
		PlayerTeleportFadeGlobal fade = GameObject.Find("LocalPlayer").GetComponent<PlayerTeleportFadeGlobal>();
		// With mounts included, travel must still show the panel, dematerialise, arrive and log no
		// exception for a player on foot.
		fade.inclure_montures = true;
		Travel("Le Jardin");
		Assert.True(Until(() => Host.LoadingPanel().activeSelf, 400));
		Assert.True(fade.demat_en_cours);
		Assert.True(Until(() => ArrivedIn("Jardin"), 600));
		AssertNoException();
	}

	[Fact]
	public void Lofts_button_lists_the_lofts_and_one_is_chosen()
	{
		Arrive(false);
		Click("Panel_MenuMain", "Scenes");
		Assert.Contains("Lofts", Buttons("Panel_MenuSceneTeleport"));
		// The loft stays hidden until Lofts is pressed; after that it is the only button left.
		Assert.DoesNotContain("Loft d'Ada", Buttons("Panel_MenuSceneTeleport"));
		Click("Panel_MenuSceneTeleport", "Lofts");
		Assert.Equal(new[] { "Loft d'Ada" }, Buttons("Panel_MenuSceneTeleport"));
		Click("Panel_MenuSceneTeleport", "Loft d'Ada");
		Assert.True(Until(() => ArrivedIn("Loft_Ada"), 800));
	}

	[Fact]
	public void Password_scene_needs_the_password_the_owner_saved()
	{
		// The owner stores the password on the server before this client logs in.
		new Peer("owner").Send("ChPswdSc", "scene", "Temple", "password", "sesame");
		Arrive(true);
		Travel("Le Temple");
		// A password scene opens the access panel instead of loading.
		Assert.True(Access.gameObject.activeSelf);
		Assert.Equal("Le Temple", Access.title.text);
		Assert.Equal(new[] { "Cancel", "Ok" }, Buttons("Panel_AccessScene"));

		Access.password_field.text = "open";
		Click("Panel_AccessScene", "Ok");
		Frames(3);
		// A wrong entry keeps the player in PointCom and names the scene in the message.
		Assert.Equal("Wrong password for scene :\nLe Temple", Access.info.text);
		Assert.Equal("PointCom", Active);
		var reader = new Peer("reader");
		reader.Send("PassSc", "nom_sc", "Temple");
		// Another client asking for the scene's data gets no passwd value back.
		Assert.Null(reader.Replies("PassSc").Single().GetUtfString("passwd"));

		// The trailing space is deliberate: the right password must still be accepted with it.
		Access.password_field.text = "sesame ";
		Click("Panel_AccessScene", "Ok");
		// The panel closes as soon as the right password is given, before the load.
		Assert.False(Access.gameObject.activeSelf);
		Assert.True(Until(() => ArrivedIn("Temple"), 800));
	}

	[Fact]
	public void Start_scene_behind_a_password_asks_for_it_in_the_base_scene()
	{
		new Peer("owner").Send("ChPswdSc", "scene", "Temple", "password", "sesame");
		// The settings callback makes Temple the start scene of this login.
		Login(true, l => l.nom_scene_depart = "Temple");
		Debug.Logged.Clear();
		// The panel appears while the client is still in the base scene.
		Assert.True(Until(() => Access.gameObject.activeSelf, 300));
		Assert.Equal("scene_multi_00", Active);
		// Unlike the menu case, only Ok is offered.
		Assert.Equal(new[] { "Ok" }, Buttons("Panel_AccessScene"));
		Access.password_field.text = "sesame";
		Click("Panel_AccessScene", "Ok");
		Assert.True(Until(() => ArrivedIn("Temple"), 800));
		AssertNoException();
	}

	[Fact]
	public void Downloaded_scene_comes_from_its_bundle_and_a_missing_bundle_is_reported()
	{
		// A fresh folder per run; the "N" format gives 32 hex digits without hyphens.
		string folder = Path.Combine(Path.GetTempPath(), "bundles_" + Guid.NewGuid().ToString("N"));
		// The bundle folder exists but is empty, so the first request gets a 404.
		Directory.CreateDirectory(Path.Combine(folder, "assetbundles", "Program", "Mac"));
		Sfs2X.SfsServer.StartHttp(folder);
		Arrive(true);
		Travel("Nebula");
		Text progress = Host.LoadingPanel().transform.Find("Text_Loading_Progress").GetComponent<Text>();
		Text error = Host.LoadingPanel().transform.Find("Text_Error").GetComponent<Text>();
		Assert.True(Until(() => error.text != "", 20000)); // real HTTP: frames run faster than the wall clock
		// The message uses the lower-case bundle name and the HTTP status.
		Assert.Equal("Problem during the loading of scene : nebula\n   ( 404 Not Found )", error.text);
		// After the failure the loading state ends and the player stays in PointCom.
		Assert.True(Until(() => !Msc.is_scene_en_chargement() && !Host.LoadingPanel().activeSelf, 300));
		Assert.Equal("PointCom", Active);

		// Writing the bundle file lets the second attempt succeed.
		File.WriteAllText(Path.Combine(folder, "assetbundles", "Program", "Mac", "nebula"), "Assets/Scenes/Nebula.unity\n");
		Travel("Nebula");
		// While downloading, progress shows as a number followed by " %", ending at "100 %".
		Assert.True(Until(() => progress.text.EndsWith(" %"), 400));
		Assert.True(Until(() => ArrivedIn("Nebula"), 20000));
		Assert.Equal("100 %", progress.text);
		Assert.Equal("Nebula", SFS2X_Connection.Connection.LastJoinedRoom.Name);
	}

	[Fact]
	public void Random_terrain_is_generated_before_the_player_is_placed()
	{
		Arrive(false);
		var tgc = Msc.GetComponent<TerrainGeneratorController>();
		tgc.lignes_par_frame = 1; // 65 frames: longer than the loading panel's 1 s
		Travel("Les Dunes");
		// The scene becomes active while the terrain is still being built, so the mesh is not
		// there yet.
		Assert.True(Until(() => Active == "Dunes", 600));
		Assert.Null(GameObject.Find("Terrain_Dunes").GetComponent<MeshFilter>());
		// The loading panel stays up until generation ends; only then is the player placed.
		Assert.True(Until(() => !Host.LoadingPanel().activeSelf, 600));
		Assert.True(ArrivedIn("Dunes"));
		Vector3[] ground = GameObject.Find("Terrain_Dunes").GetComponent<MeshFilter>().sharedMesh.vertices;
		// One row per frame over 65 rows gives a 65 by 65 grid: 4225 vertices.
		Assert.Equal(65 * 65, ground.Length);
		// More than 1 unit between the lowest and highest vertex shows the ground is not flat.
		Assert.True(ground.Max(v => v.y) - ground.Min(v => v.y) > 1f);
	}

	[Fact]
	public void A_scene_that_never_loads_shows_the_warning_panel()
	{
		Arrive(false);
		Travel("Abysses");
		// A scene that never loads ends with the access panel as a warning, without its password
		// part and with only Exit.
		Assert.True(Until(() => Access.gameObject.activeSelf, 1000));
		Assert.Equal("The Scene could'nt be loaded !", Access.info.text);
		Assert.Equal("Abysses", Access.title.text);
		Assert.False(Access.panel_password.activeSelf);
		Assert.Equal(new[] { "Exit" }, Buttons("Panel_AccessScene"));
		// The loading state and the panel are cleared too.
		Assert.True(Until(() => !Msc.is_scene_en_chargement() && !Host.LoadingPanel().activeSelf, 100));
		Click("Panel_AccessScene", "Exit");
		Assert.False(Access.gameObject.activeSelf);
	}

	[Fact]
	public void Centraliser_sends_the_player_to_a_room_by_id_and_the_formal_body_brings_him_back()
	{
		Arrive(true);
		Peer.Register("Guide", "pw", "F", "", "English", "C"); // a player with an avatar, seen when both stand in Jardin
		var guide = new Peer("Guide");
		// The player's own server id, which is the target of the teleport.
		int me = SFS2X_Connection.Connection.MySelf.Id;
		// A room id that the logged line below shows matches no scene, so nothing is loaded.
		guide.Send("Src", "x_c", 5, "y_c", 0, "z_c", 5, "pl_s", me, "ct_r", 999);
		Frames(20);
		Assert.Contains(Debug.Logged, l => l.Contains("la scene dont le nom est :   n a pas ete trouvee"));
		Assert.False(Msc.is_scene_en_chargement());

		// The guide joins Jardin first, so its LastJoinedRoom.Id is Jardin's id.
		guide.Sfs.Send(new Sfs2X.Requests.JoinRoomRequest("Jardin"));
		guide.Send("Src", "x_c", 5, "y_c", 0, "z_c", 5, "pl_s", me, "ct_r", guide.Sfs.LastJoinedRoom.Id);
		Assert.True(Until(() => Active == "Jardin" && !Msc.is_scene_en_chargement(), 800));
		Assert.Equal("Jardin", SFS2X_Connection.Connection.LastJoinedRoom.Name);
		Assert.False(GameObject.Find("LocalPlayer").GetComponent<MoveController>().activate_fly);

		var obe = new Sfs2X.Entities.Data.SFSObject();
		obe.PutUtfString("cmd", "ObSa");
		obe.PutUtfString("nom_sc", "PointCom");
		// The server is told the target scene through ObSa before the formal scene load is started
		// directly.
		SFS2X_Connection.Connection.Send(new Sfs2X.Requests.ExtensionRequest("ObSa", obe));
		Msc.ChargerFormalScene_Obe();
		Assert.True(Until(() => ArrivedIn("PointCom"), 800));
		Assert.Equal("PointCom", SFS2X_Connection.Connection.LastJoinedRoom.Name);
		Assert.True(GameObject.Find("LocalPlayer").GetComponent<MoveController>().activate_fly);
		AssertNoException();
	}

	[Fact]
	public void Avatar_dematerialises_before_the_load_and_rematerialises_after()
	{
		Arrive(false);
		Material skin = Body.sharedMaterial;
		var rates = new List<(string scene, Material mat, float rate)>();
		Travel("Le Jardin");
		// Samples every frame until the player has arrived and the original material is back. The
		// count bound fails the test rather than looping forever.
		while (!ArrivedIn("Jardin") || Body.sharedMaterial != skin)
		{
			Material m = Body.sharedMaterial;
			rates.Add((Active, m, m.GetFloat("_FadeRate")));
			Assert.True(rates.Count < 1000);
			Frames();
		}
		// Keeps only the samples taken while the teleport shader is on.
		var demat = rates.Where(r => r.mat.shader.name == "Custom/Teleport").ToList();
		// The fade starts at 0, reaches 1 in PointCom and falls between 0 and 1 in Jardin.
		Assert.Equal(0f, demat.First().rate);
		Assert.Contains(demat, r => r.scene == "PointCom" && r.rate == 1f);
		Assert.Contains(demat, r => r.scene == "Jardin" && r.rate > 0f && r.rate < 1f);
		// This reads the material as it is now, not the stored rate, so the last teleport material
		// must end back at 0.
		Assert.Equal(0f, demat.Last().mat.GetFloat("_FadeRate"));
		Assert.Equal("Dissolve", demat.Last().mat.GetTexture("_DissolveTex").name);
		// The standard material is back on the body at the end.
		Assert.Equal("Standard", Body.sharedMaterial.shader.name);
		Assert.False(GameObject.Find("LocalPlayer").GetComponent<PlayerTeleportFadeGlobal>().demat_en_cours);
	}
}
