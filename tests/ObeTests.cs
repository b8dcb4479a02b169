// The out-of-body experience from the Effects menu: the etheric body leaves the formal one, flies and comes back;
// the others see the split and the return.
using System.Linq;
using UnityEngine;
using Xunit;

public class ObeTests : SpellWorld
{
	/// <summary>
	/// The ether is found by tag, so it reads null once the etheric body is gone; the tests wait on
	/// that.
	/// </summary>
	static GameObject Ether { get { return GameObject.FindWithTag("LocalEther"); } }
	static Behaviour CameraEffect { get { return Find<Effet_OBE>("Main Camera"); } }

	static void Splits(Peer p, Vector3 at)
	{
		// Sends ObSa for peer p with type C, genre F, the given position, an identity rotation in
		// t, u, v and w, an set to 2 and scene PointCom.
		p.Send("ObSa", "type", "C", "genre", "F", "x", at.x, "y", at.y, "z", at.z, "t", 0f, "u", 0f, "v", 0f, "w", 1f, "an", 2, "nom_sc", "PointCom");
	}

	[Fact]
	public void The_etheric_body_leaves_the_formal_one_flies_and_comes_back()
	{
		Peer bea = Other();
		Arrive();
		Vector3 start = Player.transform.position;
		Transform formal = Host.LocalAvatar();
		// Clicking OBE must parent the ether under Player and leave the formal avatar without a
		// parent.
		Menu("Effects", "Aura", "OBE");
		Assert.Equal(Player.transform, Ether.transform.parent);
		Assert.Null(formal.parent);
		Assert.True(CameraEffect.enabled);
		Assert.True(GameObject.Find("Main Camera/Flash") != null);
		Assert.Equal(Player.transform, GameObject.Find("Aura(Clone)").transform.parent); // an aura goes with the ether
		// Bea must get exactly one "oba", carrying the start x and z and type B.
		var oba = bea.Replies("oba").Single();
		Assert.Equal((start.x, start.z, "B"), (oba.GetFloat("x"), oba.GetFloat("z"), oba.GetUtfString("type")));

		// Space and forward held together for 50 frames move the ether up and ahead, while the
		// formal body stays at the start.
		Input.SetKey("space", true);
		Input.SetAxis("Vertical", 1f);
		Frames(50);
		Input.SetKey("space", false);
		Input.SetAxis("Vertical", 0f);
		Assert.True(Player.transform.position.y > 0.5f && Player.transform.position.z > start.z + 1f);
		Assert.Equal(start, formal.position);

		// A second click on OBE ends it: the ether goes within 300 frames and the formal body is
		// Player's child again, at Player's position.
		Menu("OBE");
		Assert.True(Until(() => Ether == null, 300));
		Assert.Equal(Player.transform, formal.parent);
		Assert.Equal(formal.position, Player.transform.position);
		Assert.False(CameraEffect.enabled);
		Assert.Single(bea.Replies("obo"));
	}

	[Fact]
	public void Out_of_body_in_another_scene_the_OBE_button_takes_the_ether_back_to_its_body()
	{
		Peer bea = Other();
		Arrive();
		Vector3 left = Host.LocalAvatar().position;
		Menu("Effects", "OBE");
		// The scene change is made while out of body. Until waits for Plage to be active and its
		// loading panel hidden.
		Menu("Effects", "Scenes", "Plage");
		Assert.True(Until(() => Active == "Plage" && Host.LoadingPanel() != null && !Host.LoadingPanel().activeSelf, 1000));
		Frames(700);
		// No object tagged localAvatar exists in Plage, while the ether does.
		Assert.Null(GameObject.FindWithTag("localAvatar")); // the body stayed in PointCom
		Assert.NotNull(Ether);

		Menu("Scenes", "Effects", "OBE");
		// OBE from Plage loads PointCom again. The body must be found where it was left and
		// aligned with Player, and Bea gets one "obo".
		Assert.True(Until(() => Active == "PointCom" && Ether == null, 1500));
		Transform formal = Host.LocalAvatar();
		Assert.Equal(left, formal.position);
		Assert.Equal(formal.position, Player.transform.position);
		Assert.False(CameraEffect.enabled);
		Assert.Single(bea.Replies("obo"));
	}

	[Fact]
	public void The_others_see_the_other_user_split_and_come_back()
	{
		Peer bea = Other();
		Arrive();
		Moves(bea, new Vector3(5f, 0f, 5f));
		Splits(bea, new Vector3(5f, 0f, 5f));
		Frames(3);
		// During the split, this client shows two objects: the formal one, named formalRemote_
		// plus the id, and the ether under the usual remote_ name, raised 0.5 above it.
		GameObject formal = GameObject.Find("formalRemote_" + bea.Id), ether = Remote(bea);
		Assert.Equal(new Vector3(5f, 0f, 5f), formal.transform.position);
		Assert.Equal(new Vector3(5f, 0.5f, 5f), ether.transform.position);
		Assert.True(formal.GetComponent<Animator>().GetBool("Obe"));
		// After the split, moves go to the ether only; the check reads its position without
		// running frames.
		Moves(bea, new Vector3(5f, 3f, 12f));
		Assert.Equal(new Vector3(5f, 3f, 12f), ether.transform.position);

		bea.Send("ObSo");
		Frames(130); // 2.5 s
		Assert.Null(GameObject.Find("formalRemote_" + bea.Id));
		// After ObSo and 130 frames, the separate formal object is gone and the same object now
		// answers to the remote_ name, with Obe off.
		Assert.Equal(formal, Remote(bea));
		Assert.False(formal.GetComponent<Animator>().GetBool("Obe"));
	}

	[Fact]
	public void A_player_arriving_later_sees_the_split_and_it_goes_when_that_user_leaves()
	{
		Peer bea = Other();
		// The split is sent before Ada logs in, so her client must build both objects from what it
		// gets on arrival.
		Splits(bea, new Vector3(5f, 0f, 5f));
		Arrive();
		Assert.Equal(new Vector3(5f, 0f, 5f), GameObject.Find("formalRemote_" + bea.Id).transform.position);
		Assert.Equal(new Vector3(5f, 0.5f, 5f), Remote(bea).transform.position);

		// The id is kept so both names can be looked up after the disconnect.
		int id = bea.Id;
		bea.Sfs.Disconnect();
		Frames(3);
		Assert.Null(GameObject.Find("formalRemote_" + id));
		Assert.Null(GameObject.Find("remote_" + id));
	}

	[Fact]
	public void An_admins_OBE_for_all_switches_the_player_and_his_menu_button()
	{
		Peer admin = Other("Una");
		Arrive();
		// Una's ObAll with activer true must put the player out of body within 3 frames and switch
		// the OBE menu button on; false switches both back.
		admin.Send("ObAll", "activer", true);
		Frames(3);
		Assert.NotNull(Ether);
		Menu("Effects");
		Assert.True(Object.FindObjectsOfType<ButtonMenuController>().Last(b => b.name == "OBE").get_My_Button_menu().IsOn);

		admin.Send("ObAll", "activer", false);
		Assert.True(Until(() => Ether == null, 300));
		Assert.False(Object.FindObjectsOfType<ButtonMenuController>().Last(b => b.name == "OBE").get_My_Button_menu().IsOn);
	}
}
