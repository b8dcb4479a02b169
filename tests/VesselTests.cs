// Vessels, seats, guided tours and things that carry the player, driven as a player drives them.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class VesselTests : World
{
	static GameObject Player { get { return GameObject.Find("LocalPlayer"); } }

	// logs in (offline or online, with a level), arrives in the scene and runs past the loading timer
	static void Arrive(string name, bool offline = false, string level = null, string scene = "Spatioport")
	{
		if (level != null) Peer.Register(name, "pw", "M", level);
		Host.LoginSettings = l => l.nom_scene_depart = scene;
		SceneManager.LoadScene("Login");
		Frames(3);
		InterfaceController ui = Find<InterfaceController>("Interface_PC");
		ui.isOffline.isOn = offline;
		ui.usernameField.text = name;
		if (level != null) ui.user_passwordField.text = "pw";
		Host.Click("Bt_Avatar_MB");
		Assert.True(Until(() => Active == scene && Host.InWorld(), 1500));
		Frames(700);
		Debug.Logged.Clear();
	}

	// clicks the menu button showing that text, as the player does
	static void Menu(string text)
	{
		Button b = Object.FindObjectsOfType<ButtonMenuController>().Where(c => c.gameObject.activeInHierarchy && c.ButtonText.text.Trim() == text).Select(c => c.GetComponent<Button>()).First();
		Host.Click(b);
		Frames(3);
	}
	static void Enter(string zone) { GameObject.Find(zone).SendMessage("OnTriggerEnter", Player.GetComponent<CharacterController>()); }
	static void Clic(string obj) { GameObject.Find(obj).SendMessage("OnMouseUp"); }
	static bool On(GameObject who, string seat) { return who.transform.IsChildOf(GameObject.Find(seat).transform); }
	static Peer InSpatioport(string name) { Peer p = Peer.InRoom(name, "C", "F", "Spatioport"); return p; }
	static void Seat(Peer p, string ship, int seat) { p.Send("AdSt", "choosenSeat", seat.ToString(), "shipID", ship, "base", Application.productName); }

	[Fact]
	public void Probe()
	{
		Arrive("Ada", true);
		Enter("Embarquement_Alpha");
		Frames(20);
		System.Console.WriteLine("parent " + Player.transform.parent?.parent?.name + " " + string.Join("\n", Debug.Logged.Where(l => l.Contains("Exception")).Take(5)));
		System.Console.WriteLine(string.Join("|", Object.FindObjectsOfType<ButtonMenuController>().Where(c => c.gameObject.activeInHierarchy).Select(c => c.ButtonText.text)));
		Menu("Seat Off");
		Frames(5);
		System.Console.WriteLine("parent " + Player.transform.parent?.name + " " + string.Join("\n", Debug.Logged.Where(l => l.Contains("Exception")).Take(5)));
	}
}
