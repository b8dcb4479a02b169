// Teleports and web links of PointCom, entered or clicked as a player does; the other user is a Peer.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test logs in to PointCom and fires zone handlers by SendMessage rather than by physics. It
/// passes either the local player's collider or another avatar's, to check that only the local
/// player sets the zones off.
/// </summary>
public class TeleportTests : World
{
	static GameObject Player { get { return GameObject.Find("LocalPlayer"); } }
	static Animation CameraAnim { get { return Find<Animation>("Main Camera"); } }
	static Vector3 At(string name) { return GameObject.Find(name).transform.position; }
	// the player stands at that point (the ground under PointCom gives gravity a step of 4 mm before he hovers)
	static void AssertAt(Vector3 point) { Assert.True(Vector3.Distance(point, Player.transform.position) < 0.01f, Player.transform.position.ToString()); }

	/// <summary>
	/// Waits up to 1500 for InWorld, runs past the loading timer, then clears the log so later
	/// asserts only see messages from the test.
	/// </summary>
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
		// Without a collider, the local player's own collider is used.
		GameObject.Find(zone).SendMessage("OnTriggerEnter", who ?? Player.GetComponent<Collider>());
	}

	[Fact]
	public void Teleport_trigger_plays_the_camera_animation_moves_the_player_and_sends_his_position()
	{
		Peer zed = Peer.InRoom("Zed", "C", "F");
		Arrive(false);
		Vector3 start = Player.transform.position;
		// Another user's avatar entering the zone must not move the local player.
		Enter("Teleport_Trigger", GameObject.Find("remote_" + zed.Id).GetComponent<Collider>());
		Frames(60);
		Assert.Equal(start, Player.transform.position);
		Enter("Teleport_Trigger");
		Frames(2);
		Assert.Equal("Teleport", CameraAnim.playing);
		Vector3 dest = At("Teleport_Destination");
		// Two frames in, the player is not yet at the destination's z, because the move comes with
		// the camera animation.
		Assert.NotEqual(dest.z, Player.transform.position.z, 1);
		Frames(50);
		Vector3 p = Player.transform.position;
		// The player lands between 0 and 2 units past the destination on both x and z.
		Assert.InRange(p.x - dest.x, 0f, 2f);
		Assert.InRange(p.z - dest.z, 0f, 2f);
		Assert.True(Quaternion.Angle(Quaternion.Euler(0, 90, 0), Player.transform.rotation) < 0.5f);
		Frames(5);
		var sent = zed.Messages("t").Last();
		// The last position the other user received matches where the player stands.
		Assert.Equal((p.x, p.z), (sent.GetFloat("x"), sent.GetFloat("z")));
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}

	[Fact]
	public void Teleport_v2_carries_the_mount_where_mounts_are_allowed_and_takes_the_player_off_it_elsewhere()
	{
		Arrive(true);
		GameObject horse = GameObject.Find("Cheval");
		// Clicking the saddle mounts the horse.
		GameObject.Find("Selle").SendMessage("OnMouseUp");
		Frames(2);
		Assert.Same(horse, VehiculeSeatController.vehicule_linked_to_player);

		Enter("Teleport_v2_Riders");
		Frames(2);
		Assert.Equal("Teleport", CameraAnim.playing);
		Frames(50);
		Vector3 dest = At("Teleport_Destination_v2");
		// The riders' zone carries the horse, with the player on it, to within 3 units of its
		// destination.
		Assert.InRange(horse.transform.position.x - dest.x, -3f, 3f);
		Assert.InRange(horse.transform.position.z - dest.z, -3f, 3f);
		Assert.Equal(horse.transform.position, Player.transform.position);
		Assert.Same(horse, VehiculeSeatController.vehicule_linked_to_player);

		// Stopped so the test can show that the walkers' zone starts no animation.
		CameraAnim.Stop();
		Vector3 horse_at = horse.transform.position; // beside the destination, at random
		Enter("Teleport_v2_Walkers");
		Frames(2);
		Assert.Null(CameraAnim.playing);
		Assert.Null(VehiculeSeatController.vehicule_linked_to_player);
		// The walkers' zone dismounts the player onto the exact destination and leaves the horse
		// where it was.
		Assert.Equal(dest, Player.transform.position);
		Assert.Equal(horse_at, horse.transform.position); // the mount stays
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}

	[Fact]
	public void On_a_phone_whose_menu_was_never_opened_the_walkers_teleport_takes_the_player_off_the_horse()
	{
		// Runs as a phone and logs in offline; the phone's menu is never opened.
		Inworld.Android();
		Inworld.Arrive("Ada", offline: true);
		GameObject.Find("Selle").SendMessage("OnMouseUp");
		Frames(2);
		Assert.NotNull(VehiculeSeatController.vehicule_linked_to_player);
		Enter("Teleport_v2_Walkers");
		Frames(2);
		Assert.Null(VehiculeSeatController.vehicule_linked_to_player);
		Assert.Equal(At("Teleport_Destination_v2"), Player.transform.position);
	}

	[Fact]
	public void Teleport_v2_takes_a_flyship_passenger_along_only_where_flyships_are_allowed()
	{
		Arrive(true);
		GameObject ship = GameObject.Find("Navette");
		GameObject.Find("chair01").SendMessage("OnMouseUp");
		Frames(2);
		Assert.Same(ship, VehiculeSeatController.vehicule_linked_to_player);
		Vector3 ship_at = ship.transform.position, seated = Player.transform.position;
		// A collider other than the player's leaves the passenger seated in place.
		Enter("Teleport_v2_Walkers", GameObject.Find("Cheval").GetComponent<Collider>()); // a mount nobody rides
		Frames(2);
		Assert.Same(ship, VehiculeSeatController.vehicule_linked_to_player);
		Assert.Equal(seated, Player.transform.position);

		Enter("Teleport_v2_Riders");
		// 2 + 50 frames, as in the other teleports.
		Frames(52);
		Vector3 dest = At("Teleport_Destination_v2");
		Assert.InRange(Player.transform.position.x - dest.x, -3f, 3f);
		Assert.Same(ship, VehiculeSeatController.vehicule_linked_to_player);
		// The player is moved, but the ship stays where it was and is still linked to him.
		Assert.Equal(ship_at, ship.transform.position);

		Enter("Teleport_v2_Walkers");
		Frames(2);
		Assert.Null(VehiculeSeatController.vehicule_linked_to_player);
		Assert.Equal(dest, Player.transform.position);
		// Leaving the ship gives the player back the Player tag.
		Assert.Equal("Player", Player.tag);
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}

	[Fact]
	public void Temple_and_door_teleports_move_the_player_entering_or_clicking()
	{
		Peer zed = Peer.InRoom("Zed", "C", "F");
		Arrive(false);
		Vector3 temple = At("Temple_Destination"), start = Player.transform.position;
		Enter("Teleport_Temple", GameObject.Find("remote_" + zed.Id).GetComponent<Collider>());
		// The door ignores the player walking in; it reacts to the click further down.
		Enter("Teleport_Door");
		Frames(60);
		Assert.Null(CameraAnim.playing);
		Assert.Equal(start, Player.transform.position);

		Enter("Teleport_Temple");
		Frames(2);
		Assert.Equal("Teleport", CameraAnim.playing);
		Frames(55);
		AssertAt(temple);
		// The height the other user receives matches the temple point to 2 decimals.
		Assert.Equal(temple.y, zed.Messages("t").Last().GetFloat("y"), 2);

		// Put back at the start so the door click has a move to make.
		Player.transform.position = start;
		GameObject.Find("Teleport_Door").SendMessage("OnMouseDown");
		Frames(55);
		AssertAt(temple);
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}

	[Fact]
	public void Web_links_open_their_url_clicked_or_entered_and_may_teleport_first()
	{
		Peer zed = Peer.InRoom("Zed", "C", "F");
		Arrive(false);
		Application.OpenedURLs.Clear();
		GameObject.Find("Link_Site").SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
		Enter("Link_Zone", GameObject.Find("remote_" + zed.Id).GetComponent<Collider>());
		// Neither a trigger on the site link nor another avatar in the zone link opens anything.
		Assert.Empty(Application.OpenedURLs);

		GameObject.Find("Link_Site").SendMessage("OnMouseDown");
		Enter("Link_Zone");
		// Clicking the site link and entering the zone link open their addresses, in that order.
		Assert.Equal(new[] { "https://www.example.org/alliance", "https://www.example.org/zone" }, Application.OpenedURLs);

		Enter("Link_Temple");
		Frames(2);
		Assert.Equal("Teleport", CameraAnim.playing);
		// The temple link teleports first, so two frames in its address is not yet opened.
		Assert.Equal(2, Application.OpenedURLs.Count);
		Frames(55);
		AssertAt(At("Temple_Destination"));
		// The address opens only after the teleport.
		Assert.Equal("https://www.example.org/temple", Application.OpenedURLs.Last());
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}
}
