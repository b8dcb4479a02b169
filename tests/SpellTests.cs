// Spells from the Effects menu, as the player and the others see them. SpellWorld: the player in PointCom with
// another user ("Bea", a bare SmartFox client) in the same room; the base of MountTests and ObeTests too.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The player is logged in as Ada (online by default) and stands in PointCom. Remote avatars are
/// named "remote_" plus the peer id.
/// </summary>
public abstract class SpellWorld : World
{
	protected static GameObject Player { get { return GameObject.Find("LocalPlayer"); } }
	protected static GameObject Remote(Peer p) { return GameObject.Find("remote_" + p.Id); }

	/// <summary>Logs in from the login scene (online unless offline) and stands in PointCom.</summary>
	protected static void Arrive(string name = "Ada", string button = "Bt_Avatar_MB", bool offline = false, string password = "")
	{
		SceneManager.LoadScene("Login");
		Frames(3);
		InterfaceController ui = Find<InterfaceController>("Interface_PC");
		ui.isOffline.isOn = offline;
		ui.usernameField.text = name;
		ui.user_passwordField.text = password;
		Host.Click(button);
		Assert.True(Until(() => Active == "scene_multi_00", 300));
		Assert.True(Until(Host.InWorld, 1000));
		// These frames run past the loading timer before spells are cast.
		Frames(700);
	}

	/// <summary>Another user, a woman of type C, in PointCom.</summary>
	protected static Peer Other(string name = "Bea") { return Peer.InRoom(name, "C", "F"); }

	/// <summary>The other user's client sends the transform of its player, or of the vehicle it drives.</summary>
	protected static void Moves(Peer p, Vector3 at, string obj = "LocalPlayer", int anim = 2)
	{
		// The 60 frames let the remote avatar reach the given point; the spell test then checks
		// the aura stands exactly there.
		p.Message("t", "_obj", obj, "x", at.x, "y", at.y, "z", at.z, "rw", 1f, "anim", anim);
		Frames(60);
	}

	/// <summary>Clicks menu buttons in turn, a frame after each (the menus rebuild their buttons).</summary>
	protected static void Menu(params string[] buttons)
	{
		foreach (string b in buttons)
		{
			Host.Click(Object.FindObjectsOfType<ButtonMenuController>().Last(c => c.name == b).GetComponent<Button>());
			Frames(2);
		}
	}

	/// <summary>
	/// Effect names are returned in the order the replies arrived.
	/// </summary>
	protected static string[] Effects(Peer p, string cmd) { return p.Replies(cmd).Select(r => r.GetUtfString("effect")).ToArray(); }
	/// <summary>
	/// Only direct children are searched. Null is returned when no child has that name.
	/// </summary>
	protected static GameObject Child(GameObject parent, string name) { return parent.transform.Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name); }
}

public class SpellTests : SpellWorld
{
	[Fact]
	public void Effects_menu_spells_go_on_and_off_on_the_player_and_on_the_other_users_avatar()
	{
		Peer bea = Other();
		Arrive();
		Moves(bea, new Vector3(5f, 0f, 5f));
		Menu("Effects", "Aura", "Wings");

		GameObject aura = Child(Player, "Aura(Clone)");
		// A spell records its owner by both name and SmartFox id.
		Assert.Equal(("Ada", StaticSwitches.sfs_id), (aura.GetComponent<MA_SpellOwner>().ownerName, aura.GetComponent<MA_SpellOwner>().ownerCode));
		Assert.True(Host.LocalAvatar().Find("Wings").gameObject.activeSelf);
		Assert.Equal(new[] { "Aura", "Wings" }, Effects(bea, "Sp"));
		Assert.All(bea.Replies("Sp"), r => Assert.Equal("Ada", r.GetUtfString("snme")));

		// An empty destinary and fugace false make a lasting spell on the sender herself.
		bea.Send("AdTSp", "effect", "Aura", "destinary", "", "fugace", false);
		bea.Send("AdTSp", "effect", "Wings", "destinary", "", "fugace", false);
		Frames(3);
		GameObject remote = Remote(bea);
		Assert.Equal("Bea", Child(remote, "Aura(Clone)").GetComponent<MA_SpellOwner>().ownerName);
		Assert.Equal(new Vector3(5f, 0f, 5f), Child(remote, "Aura(Clone)").transform.position);
		Assert.True(remote.transform.Find("Wings").gameObject.activeSelf);

		Menu("Aura", "Wings");
		Assert.Null(Child(Player, "Aura(Clone)"));
		Assert.False(Host.LocalAvatar().Find("Wings").gameObject.activeSelf);
		Assert.Equal(new[] { "Aura", "Wings" }, Effects(bea, "DSp"));

		bea.Send("DlSp", "effect", "Aura");
		bea.Send("DlSp", "effect", "Wings");
		Frames(3);
		Assert.Null(Child(remote, "Aura(Clone)"));
		Assert.False(remote.transform.Find("Wings").gameObject.activeSelf);
	}

	[Fact]
	public void A_player_arriving_later_sees_the_spells_already_on()
	{
		Peer bea = Other();
		// Bea's spells are sent before Ada logs in. Ada sees them on arrival, so the server must
		// keep them.
		bea.Send("AdTSp", "effect", "Aura", "destinary", "", "fugace", false);
		bea.Send("AdTSp", "effect", "Wings", "destinary", "", "fugace", false);
		Arrive();

		GameObject remote = Remote(bea);
		Assert.Equal("Bea", Child(remote, "Aura(Clone)").GetComponent<MA_SpellOwner>().ownerName);
		Assert.True(remote.transform.Find("Wings").gameObject.activeSelf);
	}

	[Fact]
	public void Personal_spells_one_at_a_time_and_a_fleeting_one_goes_away_by_itself_unstored()
	{
		Peer bea = Other();
		Arrive();
		Menu("Effects", "Spells", "Halo");
		Assert.NotNull(Child(Player, "Halo(Clone)"));

		Menu("Sparks");
		// Choosing Sparks removes Halo, so only one personal spell is on at a time. Only Halo is
		// reported as deleted.
		Assert.Null(Child(Player, "Halo(Clone)"));
		GameObject sparks = Child(Player, "Sparks(Clone)");
		Assert.True(sparks.activeSelf);
		Assert.Equal(new[] { "Halo", "Sparks" }, Effects(bea, "Sp"));
		Assert.Equal(new[] { "Halo" }, Effects(bea, "DSp"));
		bea.Send("SpMissRem", "base", Application.productName);
		// A fleeting spell is never stored, so the list the server returns is empty.
		Assert.Empty(bea.Replies("SpLi"));

		Frames(100); // 2 s
		Assert.False(sparks.activeSelf);

		// on the others too
		bea.Send("AdTSp", "effect", "Sparks", "destinary", "", "fugace", true);
		Frames(3);
		GameObject remote_sparks = Child(Remote(bea), "Sparks(Clone)");
		Assert.True(remote_sparks.activeSelf);
		Frames(100);
		Assert.False(remote_sparks.activeSelf);
	}
}
