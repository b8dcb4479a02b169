// Other players in the world: rooms, avatars of the others, positions kept in step. The other user is a bare
// SmartFox client (Peer) driven by the test.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class NetworkTests : World
{
	/// <summary>
	/// Logs in online under the given name through Bt_Avatar_MB with an empty password, and waits
	/// up to 1500 frames for InWorld.
	/// </summary>
	static void ArriveOnline(string name)
	{
		SceneManager.LoadScene("Login");
		Frames(3);
		Find<InterfaceController>("Interface_PC").usernameField.text = name;
		Host.Click("Bt_Avatar_MB");
		Assert.True(Until(Host.InWorld, 1500));
	}

	/// <summary>
	/// Others' avatars are named "remote_" plus the peer's id; the result is null while none is in
	/// the scene.
	/// </summary>
	static GameObject Remote(Peer p) { return GameObject.Find("remote_" + p.Id); }

	[Fact]
	public void Player_arrives_online_in_the_room_of_the_start_scene()
	{
		ArriveOnline("Ada");
		Assert.Equal("PointCom", SFS2X_Connection.Connection.LastJoinedRoom.Name);
		Assert.Equal("PointCom", Active);
		Assert.Equal("loc_RaceBlancheM(Clone)", Host.LocalAvatar().name);
		Frames(700); // past the 12 s timer of the scene loading
		GameObject access = GameObject.FindWithTag("GlobalInterfaceController").GetComponent<GlobalInterfaceController>().current_interface_controller.GetComponent<InterfaceMenuController_PC>().Panel_AccessScene;
		Assert.False(access.activeSelf);
		Assert.NotEqual("The Scene could'nt be loaded !", access.GetComponent<AccessSceneController>().info.text);
		// Receivers tagged Vessel are left out, so only avatars can fill the list.
		Assert.Equal(new string[0], Object.FindObjectsOfType<NetworkTransformReceiver>().Where(r => !r.CompareTag("Vessel")).Select(r => r.name).ToArray()); // no other avatar
	}

	[Fact]
	public void Others_in_the_room_appear_and_disappear_with_their_avatar_and_name()
	{
		// Zed is in the room before Ada arrives, so his avatar must be built from the room as she
		// finds it; his C and F give the RaceJauneF skin.
		Peer zed = Peer.InRoom("Zed", "C", "F");
		ArriveOnline("Ada");
		Frames(5);
		Assert.Equal("rem_RaceJauneF_Skin", Remote(zed).transform.Find("Body").GetComponent<Renderer>().sharedMaterial.name);
		// On arrival Ada sends Zed an "f" message addressed to his id.
		Assert.Contains(zed.Messages("f"), m => m.GetInt("to_uid") == zed.Id);
		Vector3 ahead = GameObject.Find("LocalPlayer").transform.position + GameObject.Find("LocalPlayer").transform.forward * 4f;
		// Zed's "t" places his avatar 4 units in front of Ada; two frames later his name must be
		// among the drawn labels.
		zed.Message("t", "_obj", "LocalPlayer", "x", ahead.x, "y", ahead.y, "z", ahead.z, "rx", 0f, "ry", 0f, "rz", 0f, "rw", 1f, "anim", 2);
		Frames(2);
		Assert.Contains("Zed", GUI.Drawn);

		// Yan joins after Ada, with E and M, and must get the RaceRougeM skin.
		Peer yan = Peer.InRoom("Yan", "E", "M");
		Frames(5);
		Assert.Equal("rem_RaceRougeM_Skin", Remote(yan).transform.Find("Body").GetComponent<Renderer>().sharedMaterial.name);

		// The object name is kept before the disconnect, so the object can be looked up again once
		// Zed is gone.
		string zed_remote = Remote(zed).name;
		zed.Sfs.Disconnect();
		Frames(3);
		Assert.Null(GameObject.Find(zed_remote));
		Assert.NotNull(Remote(yan));
	}

	[Fact]
	public void Moves_of_the_other_user_and_of_the_local_player_are_kept_in_step()
	{
		Peer zed = Peer.InRoom("Zed", "C", "F");
		ArriveOnline("Ada");
		Frames(5);

		// The rotation (0, 0.7071068, 0, 0.7071068) is a 90-degree turn about y, which the angle
		// check below expects within half a degree.
		zed.Message("t", "_obj", "LocalPlayer", "x", 12f, "y", 0f, "z", -7f, "rx", 0f, "ry", 0.7071068f, "rz", 0f, "rw", 0.7071068f, "anim", 3);
		Frames(60);
		GameObject remote = Remote(zed);
		// After 60 frames the avatar must be within 0.01 of (12, 0, -7).
		Assert.True(Vector3.Distance(new Vector3(12f, 0f, -7f), remote.transform.position) < 0.01f);
		Assert.True(Quaternion.Angle(Quaternion.Euler(0, 90, 0), remote.transform.rotation) < 0.5f);
		Assert.Equal(0.1f, remote.GetComponent<Animator>().GetFloat("Speed"));

		zed.Message("t", "_obj", "LocalPlayer", "x", 14f, "y", 0f, "z", -7f, "rx", 0f, "ry", 0f, "rz", 0f, "rw", 1f, "anim", 3);
		Frames(1);
		// One frame after a move to x 14 the avatar must sit strictly between 12 and 14, so it
		// glides rather than jumps.
		Assert.InRange(remote.transform.position.x, 12.01f, 13.99f);

		// Moving the local player by hand must go out to Zed in a "t" within 10 frames.
		GameObject.Find("LocalPlayer").transform.position = new Vector3(3f, 0f, 5f);
		Frames(10);
		var sent = zed.Messages("t").Last();
		Assert.Equal((3f, 5f), (sent.GetFloat("x"), sent.GetFloat("z")));

		int count = zed.Messages("t").Count;
		// An "f" addressed to Ada's own id must make her send exactly one more "t" within 2
		// frames, and none over the next 20 while she stands still.
		zed.Message("f", "to_uid", SFS2X_Connection.Connection.MySelf.Id);
		Frames(2);
		Assert.Equal(count + 1, zed.Messages("t").Count);
		Frames(20);
		Assert.Equal(count + 1, zed.Messages("t").Count);
	}

	[Fact]
	public void The_other_user_receives_the_walk_run_fly_and_lotus_of_the_player()
	{
		Peer zed = Peer.InRoom("Zed", "C", "F");
		ArriveOnline("Ada");
		Frames(700);
		// arrival counts the transforms already sent, so only those caused by the moves below are
		// compared.
		int arrival = zed.Messages("t").Count;
		// hold presses a key for the given frames and runs two frames after the release.
		System.Action<string, int> hold = (key, frames) => { Input.SetKey(key, true); Frames(frames); Input.SetKey(key, false); Frames(2); };
		Input.SetAxis("Vertical", 1f);
		Frames(20); // walks at F1
		hold("f3", 20); // runs
		Input.SetAxis("Vertical", 0f);
		hold("space", 50); // hovers
		Input.SetAxis("Vertical", 1f);
		Frames(20); // flies
		Input.SetAxis("Vertical", 0f);
		Input.SetKey(KeyCode.JoystickButton1, true); // down
		Frames(100);
		Input.SetKey(KeyCode.JoystickButton1, false);
		hold("x", 1); // lotus
		Frames(20);
		int[] anims = zed.Messages("t").Skip(arrival).Select(m => m.GetInt("anim")).ToArray();
		// Runs of equal anim values collapse to one entry, so the check is on the order of states,
		// not on how many transforms each state lasted.
		Assert.Equal(new[] { 2, 3, 5, 6, 7, 6, 2, 8 }, anims.Where((a, i) => i == 0 || anims[i - 1] != a));
	}
}
