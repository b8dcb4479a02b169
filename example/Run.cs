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
		InterfaceController ui = GameObject.Find("Interface_PC").GetComponent<InterfaceController>();
		if (offline) ui.isOffline.isOn = true;
		ui.usernameField.text = name;
		Console.WriteLine("Login scene: typed the name \"" + name + "\"" + (offline ? ", offline" : ", online"));
		Click("Bt_Avatar_MB");
		bool arrived = Engine.RunUntil(() => SceneManager.GetActiveScene().name == "scene_multi_00", 1000);
		Console.WriteLine(arrived ? "Loaded scene_multi_00 as " + StaticSwitches.avatarName + " (type " + StaticSwitches.avatarType
			+ ", gender " + StaticSwitches.avatarGenre + ", language " + StaticSwitches.langue + ", id " + StaticSwitches.sfs_id + ")"
			: "Did not reach scene_multi_00: " + ui.messageText.text);
		return arrived;
	}
}
