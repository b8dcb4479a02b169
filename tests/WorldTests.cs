// The world's jobs, driven as a player drives them: from the login scene to the start world scene.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Drives two arrivals through the login scene as a player would: an offline player choosing a race
/// avatar, and a registered player choosing another avatar. Each test fills the login interface and
/// clicks an avatar button. Arrive then runs frames until the start world scene has settled with no
/// exception logged. After that, the avatar's prefab name, its place on a spawn sphere and the
/// objects kept across scenes are checked.
/// </summary>
public class WorldTests : World
{
	static InterfaceController Ui { get { return Find<InterfaceController>("Interface_PC"); } }

	static void LoginOffline(string name)
	{
		SceneManager.LoadScene("Login");
		// Three frames pass so the loaded scene's interface exists before Ui looks it up.
		Frames(3);
		Ui.isOffline.isOn = true;
		Ui.usernameField.text = name;
	}

	// runs frames from the click to the start world scene, then on; no script may throw in the world
	static void Arrive()
	{
		Assert.True(Until(() => Active == "scene_multi_00", 300));
		// Clearing here means only messages logged after scene_multi_00 becomes active count
		// toward the exception check.
		Debug.Logged.Clear();
		Assert.True(Until(() => Active == "PointCom" && !Host.LoadingPanel().activeSelf, 1000));
		Frames(700); // past the loading timer (12 s) and the fade in
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}

	static Transform Avatar()
	{
		GameObject player = GameObject.Find("LocalPlayer");
		// Enumerating a Transform yields its direct children only, and Single fails unless exactly
		// one of them carries the localAvatar tag.
		return player.transform.Cast<Transform>().Single(t => t.CompareTag("localAvatar"));
	}

	static Vector3[] Spheres(string spawn)
	{
		// Spawn points are the world positions of the descendants named Sphere.
		return GameObject.Find(spawn).GetComponentsInChildren<Transform>().Where(t => t.name == "Sphere").Select(t => t.position).ToArray();
	}

	static void AssertBaseObjectsKept()
	{
		Assert.NotNull(GameObject.FindWithTag("ntwkCtrl").GetComponent<MultiSceneControler>());
		Assert.NotNull(GameObject.FindWithTag("GlobalInterfaceController").GetComponent<GlobalInterfaceController>());
		Assert.NotNull(GameObject.FindWithTag("MainCamera").GetComponent<WowCamera_003>());
		Assert.NotNull(GameObject.Find("CanvasLoadingImage"));
		Assert.Null(GameObject.Find("LoadSceneInit"));
	}

	[Fact]
	public void Offline_player_arrives_on_a_spawn_point_of_his_race_in_PointCom()
	{
		LoginOffline("Ada");
		Host.Click("Bt_Avatar_MB");
		Arrive();

		Assert.Equal("PointCom", Active);
		Transform avatar = Avatar();
		Assert.Equal("loc_RaceBlancheM(Clone)", avatar.name);
		Assert.Contains(avatar.position, Spheres("SpawnPointGroup_RaceBlanche"));
		Assert.Equal(avatar.position, GameObject.Find("LocalPlayer").transform.position);
		Assert.False(Host.LoadingPanel().activeSelf);
		Assert.False(GameObject.Find("LocalPlayer").GetComponent<PlayerTeleportFadeGlobal>().demat_en_cours);
		Assert.Equal("loc_RaceBlancheM_Skin", avatar.Find("Body").GetComponent<Renderer>().sharedMaterial.name);
		AssertBaseObjectsKept();
	}

	[Fact]
	public void Offline_unitor_arrives_on_SpawnPoint_101()
	{
		// The account exists on the server with gender F before login, matching the female prefab
		// expected below.
		Peer.Register("Una", "pw", "F", "111111");
		LoginOffline("Una");
		Ui.user_passwordField.text = "pw";
		Host.Click("Bt_Avatar_A");
		Arrive();

		Assert.Equal("PointCom", Active);
		Transform avatar = Avatar();
		Assert.Equal("loc_unitaryF(Clone)", avatar.name);
		// Single also asserts that SpawnPoint_101 holds exactly one sphere.
		Assert.Equal(Spheres("SpawnPoint_101").Single(), avatar.position);
		Assert.False(Host.LoadingPanel().activeSelf);
		AssertBaseObjectsKept();
	}
}
