// Moving the avatar, driven as a player drives it: keys and axes, on-screen buttons, the menus, then frames run.
using System.Linq;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MovementTests : World
{
	const string Menu = "Interface/GameInterface/Interface_PC/";

	static void Arrive(string name = "Ada", bool offline = true, string password = "", System.Action atBase = null)
	{
		SceneManager.LoadScene("Login");
		Frames(3);
		InterfaceController ui = Find<InterfaceController>("Interface_PC");
		ui.isOffline.isOn = offline;
		ui.usernameField.text = name;
		ui.user_passwordField.text = password;
		Host.Click(password == "" ? "Bt_Avatar_MB" : "Bt_Avatar_A");
		Assert.True(Until(() => Active == "scene_multi_00", 300));
		atBase?.Invoke();
		Assert.True(Until(Host.InWorld, 1500));
		Frames(700); // past the loading timer and the fade in
		Debug.Logged.Clear();
	}

	static Transform Player { get { return GameObject.Find("LocalPlayer").transform; } }
	static Animator Anim { get { return Host.LocalAvatar().GetComponent<Animator>(); } }
	static WowCamera_003 Cam { get { return Find<WowCamera_003>("Main Camera"); } }
	static void Press(string key, int frames = 1) { Input.SetKey(key, true); Frames(frames); Input.SetKey(key, false); Frames(1); }
	static void Press(KeyCode key, int frames = 1) { Input.SetKey(key, true); Frames(frames); Input.SetKey(key, false); Frames(1); }
	static float Walk(int frames, string axis = "Vertical")
	{
		Vector3 start = Player.position;
		Input.SetAxis(axis, 1f); Frames(frames); Input.SetAxis(axis, 0f); Frames(1);
		return Vector3.Distance(start, Player.position);
	}
	static bool Grounded() { return Player.position.y == 0f && Anim.GetBool("Grounded"); }
	static void AssertNoException() { Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception")); }

	[Fact]
	public void Walking_turning_and_stopping_move_the_avatar_and_set_its_Animator()
	{
		Arrive();
		Input.SetAxis("Vertical", 1f);
		Frames(50);
		Assert.Equal(0.1f, Anim.GetFloat("Speed")); // walking at gear F1
		Assert.True(Anim.GetBool("Grounded"));
		Input.SetAxis("Vertical", 0f);
		Frames(1);
		Assert.Equal(0f, Anim.GetFloat("Speed"));
		Assert.Equal(0f, Player.eulerAngles.y, 3);

		Input.SetAxis("Horizontal", 1f);
		Frames(10);
		Input.SetAxis("Horizontal", 0f);
		Assert.Equal(30f, Player.eulerAngles.y, 2); // rotateSpeed 3 per step, once
		Assert.InRange(Walk(50), 2.9f, 3.1f); // 3 m/s, forward where it faces
		Assert.True(Player.position.x > 20.5f);
		Assert.True(Grounded());
		AssertNoException();
	}

	[Fact]
	public void Speed_gears_F1_to_F5_set_the_pace_and_an_unknown_vehicle_keeps_the_avatars()
	{
		Arrive();
		Press("f3");
		Input.SetAxis("Vertical", 1f);
		Frames(50);
		Assert.Equal(1f, Anim.GetFloat("Speed")); // running
		Input.SetAxis("Vertical", 0f);
		Press("f2");
		Assert.InRange(Walk(50), 5.9f, 6.1f);
		Press("f5");
		Assert.InRange(Walk(50), 14.9f, 15.1f);
		Press("f1");
		Assert.InRange(Walk(50), 2.9f, 3.1f);

		Vitesse vitesse = GameObject.FindWithTag("ntwkCtrl").GetComponent<Vitesse>();
		vitesse.activate_vitesse_vehicule("Tapis volant");
		Assert.InRange(Walk(50), 2.9f, 3.1f);
		Press("f2");
		Assert.InRange(Walk(50), 5.9f, 6.1f);
	}

	[Fact]
	public void Space_flies_and_hovers_down_lands_x_sits_in_lotus_and_up_stands()
	{
		Arrive();
		Press("space", 50);
		Assert.Equal(1f, Player.position.y, 1);
		Assert.False(Anim.GetBool("Grounded"));
		Frames(100);
		Assert.Equal(1f, Player.position.y, 1); // hovers
		Input.SetAxis("Vertical", 1f);
		Frames(5);
		Input.SetAxis("Vertical", 0f);
		Assert.Equal(1f, Anim.GetFloat("Speed")); // flying forward

		Input.SetKey(KeyCode.JoystickButton1, true); // down
		Assert.True(Until(Grounded, 100));
		Input.SetKey(KeyCode.JoystickButton1, false);
		Frames(5);
		Assert.False(Anim.GetBool("Lotus"));

		Press("x");
		Assert.True(Anim.GetBool("Lotus"));
		Press(KeyCode.JoystickButton0); // up: stands
		Assert.False(Anim.GetBool("Lotus"));
		Assert.True(Grounded());
		Press("x");
		Input.SetAxis("Vertical", 1f); // walking off also stands
		Frames(2);
		Input.SetAxis("Vertical", 0f);
		Assert.False(Anim.GetBool("Lotus"));
		AssertNoException();
	}

	[Fact]
	public void Where_the_scene_forbids_flying_space_only_jumps_and_gravity_brings_the_avatar_down()
	{
		// PointCom takes the default scene options: flying off
		Arrive(atBase: () => Find<MultiSceneControler>("NetworkController").options_scenes_defaut.activer_fly = false);
		Assert.False(Player.GetComponent<MoveController>().activate_fly);
		Input.SetKey("space", true);
		Frames(25);
		float top = Player.position.y;
		Assert.True(top > 0.2f);
		Input.SetKey("space", false);
		Assert.True(Until(Grounded, 150));
	}

	[Fact]
	public void In_the_water_moving_swims_with_the_swim_collider_down_and_landing_ends_the_swim()
	{
		Arrive();
		Press("space", 25);
		StaticSwitches.swimming = true; // what the lake's water volume does (no script of the project sets it)
		Input.SetAxis("Vertical", 1f);
		Frames(5);
		Input.SetAxis("Vertical", 0f);
		Assert.Equal(new Vector3(0f, -0.0151f, 0f), GameObject.FindWithTag("WaterTrig").GetComponent<BoxCollider>().center);
		Assert.Equal(0f, Anim.GetFloat("Speed")); // no flying animation
		Input.SetKey("x", true);
		Assert.True(Until(Grounded, 100));
		Input.SetKey("x", false);
		Assert.False(StaticSwitches.swimming);
	}
}
