// Teleports and web links of PointCom, entered or clicked as a player does; the other user is a Peer.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TeleportTests : World
{
	static GameObject Player { get { return GameObject.Find("LocalPlayer"); } }
	static Animation CameraAnim { get { return Find<Animation>("Main Camera"); } }
	static Vector3 At(string name) { return GameObject.Find(name).transform.position; }

	static void Arrive(bool offline)
	{
		SceneManager.LoadScene("Login");
		Frames(3);
		Find<InterfaceController>("Interface_PC").isOffline.isOn = offline;
		Find<InterfaceController>("Interface_PC").usernameField.text = "Ada";
		Host.Click("Bt_Avatar_MB");
		Assert.True(Until(Host.InWorld, 1500));
		Frames(700);
		Debug.Logged.Clear();
	}

	static void Enter(string zone, Collider who = null)
	{
		GameObject.Find(zone).SendMessage("OnTriggerEnter", who ?? Player.GetComponent<Collider>());
	}

	[Fact]
	public void Teleport_trigger_plays_the_camera_animation_moves_the_player_and_sends_his_position()
	{
		Peer zed = Peer.InRoom("Zed", "C", "F");
		Arrive(false);
		Enter("Teleport_Trigger");
		Frames(2);
		Assert.Equal("Teleport", CameraAnim.playing);
		Vector3 dest = At("Teleport_Destination");
		Assert.NotEqual(dest.z, Player.transform.position.z, 1);
		Frames(50);
		Vector3 p = Player.transform.position;
		Assert.InRange(p.x - dest.x, 0f, 2f);
		Assert.InRange(p.z - dest.z, 0f, 2f);
		Assert.True(Quaternion.Angle(Quaternion.Euler(0, 90, 0), Player.transform.rotation) < 0.5f);
		Frames(5);
		var sent = zed.Messages("t").Last();
		Assert.Equal((p.x, p.z), (sent.GetFloat("x"), sent.GetFloat("z")));
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}
}
