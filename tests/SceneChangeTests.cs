// Scene changes, driven as a player drives them: the Scenes menu of the PC interface, lofts, password scenes,
// downloaded scenes, random terrain, a scene that never loads, teleports by room, dematerialisation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneChangeTests : World
{
	const string Pc = "Interface/Interface_PC/";
	static MultiSceneControler Msc { get { return GameObject.FindWithTag("ntwkCtrl").GetComponent<MultiSceneControler>(); } }
	static AccessSceneController Access { get { return Find<AccessSceneController>(Pc + "Panel_AccessScene"); } }
	static Renderer Body { get { return Host.LocalAvatar().Find("Body").GetComponent<Renderer>(); } }

	static void Login(bool online, Action<SFS_Login> settings = null)
	{
		Host.LoginSettings = settings;
		SceneManager.LoadScene("Login");
		Frames(3);
		InterfaceController ui = Find<InterfaceController>("Interface_PC");
		ui.isOffline.isOn = !online;
		ui.usernameField.text = "Ada";
		Host.Click("Bt_Avatar_MB");
		Assert.True(Until(() => Active == "scene_multi_00", 300));
	}

	// logs in and stands in PointCom, past the loading timer
	static void Arrive(bool online)
	{
		Login(online);
		Assert.True(Until(Host.InWorld, 1000));
		Frames(700);
		Debug.Logged.Clear();
	}

	static void Click(string menu, string button)
	{
		Host.Click(Pc + menu + "/Content/" + button);
		Frames();
	}
	static void Travel(string shown) { Click("Panel_MenuMain", "Scenes"); Click("Panel_MenuSceneTeleport", shown); }
	static string[] Buttons(string menu)
	{
		return GameObject.Find(Pc + menu + "/Content").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
	}
	static bool ArrivedIn(string scene) { return Active == scene && Host.InWorld() && !Msc.is_scene_en_chargement(); }
	static void AssertNoException() { Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception")); }

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Scenes_menu_takes_the_player_to_a_scene_with_its_complementary_scene_and_options(bool online)
	{
		Arrive(online);
		GameObject player = GameObject.Find("LocalPlayer");
		Assert.True(player.GetComponent<MoveController>().activate_fly);
		Travel("Le Jardin");

		Assert.True(Until(() => Host.LoadingPanel().activeSelf, 400));
		Assert.True(player.GetComponent<PlayerTeleportFadeGlobal>().demat_en_cours);
		Assert.Equal("Loading_Jardin", Host.LoadingPanel().GetComponent<UnityEngine.UI.Image>().sprite.texture.name);
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(Until(() => ArrivedIn("Jardin"), 600));
		Assert.True(SceneManager.GetSceneByName("Jardin_Ciel").isLoaded);
		Assert.Same(player, GameObject.Find("LocalPlayer"));
		Assert.Equal(1f, AudioListener.volume);
		Assert.False(player.GetComponent<MoveController>().activate_fly);
		Assert.DoesNotContain("Mounts", Buttons("Panel_MenuMain"));
		if (online) Assert.Equal("Jardin", SFS2X_Connection.Connection.LastJoinedRoom.Name);
		Assert.True(Until(() => !player.GetComponent<PlayerTeleportFadeGlobal>().demat_en_cours, 300));
		AssertNoException();
	}
}
