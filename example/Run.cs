// The host's run of the example: the login scene, a name typed, an avatar button clicked, frames run until the
// player stands in the world; prints what happened.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Host
{
	public static bool RunExample(string name, bool offline)
	{
		SceneManager.LoadScene("Login");
		Engine.RunFrames(2);
		InterfaceController ui = LoginPanel();
		if (offline) ui.isOffline.isOn = true;
		ui.usernameField.text = name;
		Console.WriteLine("Login scene (" + ui.name + "): typed the name \"" + name + "\"" + (offline ? ", offline" : ", online"));
		Click("Bt_Avatar_MB");
		bool arrived = Engine.RunUntil(() => SceneManager.GetActiveScene().name == "scene_multi_00", 1000);
		Console.WriteLine(arrived ? "Loaded scene_multi_00 as " + StaticSwitches.avatarName + " (type " + StaticSwitches.avatarType
			+ ", gender " + StaticSwitches.avatarGenre + ", language " + StaticSwitches.langue + ", id " + StaticSwitches.sfs_id + ")"
			: "Did not reach scene_multi_00: " + ui.messageText.text);
		if (!arrived) return false;

		bool in_world = Engine.RunUntil(InWorld, 1500);
		Transform avatar = LocalAvatar();
		if (avatar != null) Console.WriteLine("Avatar " + avatar.name + " created under LocalPlayer");
		if (!in_world)
		{
			Console.WriteLine("Did not reach the world: still in " + SceneManager.GetActiveScene().name
				+ (offline ? "" : " (online: the room of the scene was not joined)"));
			return false;
		}
		Transform spawn = SpawnPointOf(avatar);
		Console.WriteLine("Arrived in " + SceneManager.GetActiveScene().name + " at " + avatar.position
			+ (spawn != null ? " (" + spawn.parent.name + "/" + spawn.name + ")" : "") + " after " + Engine.FrameCount + " frames");
		Console.WriteLine("Loading panel " + (LoadingPanel().activeSelf ? "open" : "closed") + "; kept from the base scene: "
			+ string.Join(", ", Array.FindAll(BaseObjects, n => GameObject.Find(n) != null)));
		Console.WriteLine("In-world menus: " + GameObject.FindWithTag("GlobalInterfaceController").GetComponent<GlobalInterfaceController>().current_interface_controller.name);
		return true;
	}

	/// <summary>The login panel the device shows: the Android one on a phone, else the PC one.</summary>
	public static InterfaceController LoginPanel() { return GameObject.Find(Application.platform == RuntimePlatform.Android ? "Interface_Android" : "Interface_PC").GetComponent<InterfaceController>(); }

	/// <summary>The objects of the base scene that live on in the world scenes.</summary>
	public static readonly string[] BaseObjects = { "LocalPlayer", "NetworkController", "Interface", "CanvasLoadingImage", "Main Camera" };

	/// <summary>The player stands in the world: a world scene loaded, the avatar on a spawn point, the loading panel closed.</summary>
	public static bool InWorld()
	{
		string scene = SceneManager.GetActiveScene().name;
		if (scene == "" || scene == "Login" || scene == SFS_Login.nom_scene_initiale_multiscene) return false;
		Transform avatar = LocalAvatar();
		GameObject panel = LoadingPanel();
		return avatar != null && SpawnPointOf(avatar) != null && panel != null && !panel.activeSelf;
	}

	/// <summary>The local avatar: the child of "LocalPlayer" tagged "localAvatar".</summary>
	public static Transform LocalAvatar()
	{
		GameObject player = GameObject.Find("LocalPlayer");
		if (player == null) return null;
		foreach (Transform child in player.transform) if (child.CompareTag("localAvatar")) return child;
		return null;
	}

	/// <summary>The spawn point sphere of the world scene where the avatar stands, or null.</summary>
	public static Transform SpawnPointOf(Transform avatar)
	{
		GameObject spawns = GameObject.Find("SpawnPointsGroups_monoScene");
		if (spawns == null || avatar == null) return null;
		foreach (Transform t in spawns.GetComponentsInChildren<Transform>())
			if (t.name == "Sphere" && Vector3.Distance(t.position, avatar.position) < 0.01f) return t;
		return null;
	}

	public static GameObject LoadingPanel()
	{
		GameObject canvas = GameObject.Find("CanvasLoadingImage");
		return canvas == null ? null : canvas.GetComponent<PanelLoading>().get_Panel_loading();
	}
}
