// Mounts and the personal shuttle from the Mounts menu: summoned, ridden, animated, seen by the others.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Menu, Other, Arrive, Player, Moves, Remote and Effects are used unqualified, so they come from
/// the SpellWorld base class.
/// </summary>
public class MountTests : SpellWorld
{
	/// <summary>
	/// Clicks Mounts and then the mount's entry, and looks the spawned object up by name; the
	/// defaults give Horse_M, and the result is null when nothing has that name.
	/// </summary>
	static GameObject Summon(string mount = "Horse", string name = "Horse_M")
	{
		Menu("Mounts", mount);
		return GameObject.Find(name);
	}

	/// <summary>
	/// Sends OnMouseUp to the mount's Seat child, as a click does, then runs three frames.
	/// </summary>
	static void Ride(GameObject mount) { mount.transform.Find("Seat").gameObject.SendMessage("OnMouseUp"); Frames(3); }

	[Fact]
	public void Mounts_menu_summons_the_mount_or_shuttle_beside_the_player_owned_by_him_and_seen_by_the_others()
	{
		Peer bea = Other();
		Arrive();
		// Two units ahead of the player, worked out before the summon.
		Vector3 at = Player.transform.position + Player.transform.forward * 2f;
		GameObject horse = Summon();
		Assert.Equal(at, horse.transform.position);
		// The summoned horse records the player's name and session id as its owner.
		Assert.Equal(("Ada", StaticSwitches.sfs_id), (horse.GetComponent<MA_SpellOwner>().ownerName, horse.GetComponent<MA_SpellOwner>().ownerCode));
		// The shuttle's name ends in the player's session id; its owner label is read after two
		// frames.
		Menu("Shuttle");
		GameObject shuttle = GameObject.Find("Shuttle_" + StaticSwitches.sfs_id);
		Frames(2);
		Assert.Equal("Ada's Shuttle", shuttle.transform.Find("OwnerLabel").GetComponent<TextMesh>().text);
		// The other client receives an Sp effect for each summon, in that order.
		Assert.Equal(new[] { "Horse_M", "Shuttle" }, Effects(bea, "Sp"));

		bea.Send("AdTSp", "effect", "Horse_F", "destinary", "", "fugace", false); // her variant
		Frames(3);
		// A mount announced by the other user is owned by her name.
		Assert.Equal("Bea", GameObject.Find("Horse_F").GetComponent<MA_SpellOwner>().ownerName);

		// Clicking Horse and Shuttle again dismisses both, and the other client receives DSp for
		// each.
		Menu("Horse", "Shuttle");
		Assert.Null(GameObject.Find("Horse_M"));
		Assert.Null(GameObject.Find("Shuttle_" + StaticSwitches.sfs_id));
		Assert.Equal(new[] { "Horse_M", "Shuttle" }, Effects(bea, "DSp"));
	}

	[Fact]
	public void A_womans_or_a_unitors_mount_dismissed_goes_from_the_players_screen()
	{
		Peer bea = Other();
		Peer.Register("Una", "pw", "F", "111111");
		Peer una = Peer.InRoom("Una", "A", "F");
		Arrive();
		// The same check for a woman's variant and a unitor's variant: AdTSp makes the mount
		// appear and DlSp removes it.
		foreach ((Peer p, string variant) in new[] { (bea, "Horse_F"), (una, "Horse_U") })
		{
			p.Send("AdTSp", "effect", variant, "destinary", "", "fugace", false);
			Frames(3);
			Assert.NotNull(GameObject.Find(variant));
			p.Send("DlSp", "effect", variant);
			Frames(3);
			Assert.Null(GameObject.Find(variant));
		}
	}

	[Fact]
	public void Offline_a_unitors_mount_is_kept_in_its_scene_and_comes_back_there()
	{
		Peer.Register("Una", "pw", "F", "111111");
		Arrive("Una", "Bt_Avatar_A", true, "pw");
		// The position recorded at the summon, to compare once the player comes back to PointCom.
		Vector3 at = Summon("Horse", "Horse_U").transform.position;

		Menu("Mounts", "Scenes", "Plage");
		Assert.True(Until(() => Active == "Plage" && Host.InWorld(), 1000));
		// The unitor's mount is not brought along to Plage.
		Assert.Null(GameObject.FindWithTag("myVehicule"));
		// 700 frames pass in Plage before the return, and the horse must still stand where it was
		// summoned.
		Frames(700);
		Menu("Scenes", "Point Com");
		Assert.True(Until(() => Active == "PointCom" && Host.InWorld(), 1000));
		Assert.Equal(at, GameObject.Find("Horse_U").transform.position);
	}

	[Fact]
	public void Offline_after_riding_and_getting_off_the_player_travels_to_another_scene()
	{
		Arrive(offline: true);
		Ride(Summon());
		Menu("Vehicule_seat");
		// The log is cleared after getting off, so only exceptions raised during the scene change
		// are checked.
		Debug.Logged.Clear();
		Menu("Mounts", "Scenes", "Plage");
		Assert.True(Until(() => Active == "Plage" && Host.InWorld(), 1000));
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}

	[Fact]
	public void Riding_the_mount_with_the_movement_keys_then_the_Seat_button_takes_the_player_off()
	{
		Peer bea = Other();
		Arrive();
		GameObject horse = Summon();
		Ride(horse);
		// Riding parents the player to the Seat, sets SitOnSeat, points the camera at the horse
		// and switches Vitesse to Horse at speed 6; the other client receives OnSt with onOf 1.
		Assert.Equal(horse.transform.Find("Seat"), Player.transform.parent);
		Assert.True(Host.LocalAvatar().GetComponent<Animator>().GetBool("SitOnSeat"));
		Assert.Equal(horse.transform, GameObject.Find("Main Camera").GetComponent<WowCamera_003>().target);
		Vitesse vitesse = GameObject.FindWithTag("ntwkCtrl").GetComponent<Vitesse>();
		Assert.Equal(("Horse", 6f), (vitesse.current_nom_vehicule, vitesse.current_speed));
		Assert.Equal(1, bea.Replies("OnSt").Single().GetInt("onOf"));

		Vector3 from = horse.transform.position;
		Input.SetAxis("Vertical", 1f);
		Frames(50); // 1 s at 6 m/s
		Input.SetAxis("Vertical", 0f);
		Frames(2);
		// 50 frames at 6 units per second give 6 units, checked to one decimal place.
		Assert.Equal(6f, Vector3.Distance(from, horse.transform.position), 1);
		// The rider stays one unit above the horse's position.
		Assert.Equal(horse.transform.position + new Vector3(0f, 1f, 0f), Player.transform.position);
		// The last position message about Horse_M carries the horse's final z, to two decimals.
		var sent = bea.Messages("t").Last(m => m.GetUtfString("_obj") == "Horse_M");
		Assert.Equal(horse.transform.position.z, sent.GetFloat("z"), 2);

		Menu("Vehicule_seat");
		Assert.Null(Player.transform.parent);
		Assert.Equal(Player.transform, GameObject.Find("Main Camera").GetComponent<WowCamera_003>().target);
		Assert.Equal("Avatar", vitesse.current_nom_vehicule);
		// Getting off sends OnSt with onOf 2.
		Assert.Equal(2, bea.Replies("OnSt").Last().GetInt("onOf"));
		// A newcomer listing the room gets one SpLi entry for the horse, with linked 2 and the
		// final Z.
		Peer cy = Other("Cy");
		cy.Send("ListRmPlSpObe");
		var spli = cy.Replies("SpLi").Single();
		Assert.Equal(("Horse_M", 2), (spli.GetUtfString("effect"), spli.GetInt("linked")));
		Assert.Equal(horse.transform.position.z, spli.GetFloat("Z"), 2);
	}

	[Fact]
	public void The_other_user_rides_her_mount_and_animates_it_and_it_refuses_the_player()
	{
		Peer bea = Other();
		Arrive();
		bea.Send("AdTSp", "effect", "Horse_F", "destinary", "", "fugace", false);
		Frames(3);
		GameObject horse = GameObject.Find("Horse_F");
		// onOf 1 seats her remote avatar on her horse, and Moves then carries the horse to (3, 0,
		// 9) in the walk state.
		bea.Send("onSt", "onOf", 1, "spellCode", "Horse_F");
		Frames(3);
		Moves(bea, new Vector3(3f, 0f, 9f), "Horse_F", 3);
		GameObject remote = Remote(bea);
		Assert.Equal(horse.transform.Find("Seat"), remote.transform.parent);
		Assert.Equal(new Vector3(3f, 0f, 9f), horse.transform.position);
		Assert.Equal("walk", horse.GetComponent<Animator>().currentState);

		// The animation message with no_anim 2 and Prance puts the animator in Animations with
		// NoAnim 2 and shows the Plume child.
		bea.Send("AnimMont", "sid", bea.Id, "spell_code", "Horse_F", "anim_on", true, "no_anim", 2f, "nom_anim", "Prance");
		Frames(3);
		Assert.Equal(("Animations", 2f), (horse.GetComponent<Animator>().currentState, horse.GetComponent<Animator>().GetFloat("NoAnim")));
		Assert.True(horse.transform.Find("Plume").gameObject.activeSelf);

		// Clicking the seat of her horse neither seats nor links the player.
		Ride(horse);
		Assert.Null(Player.transform.parent);
		Assert.Null(VehiculeSeatController.vehicule_linked_to_player);

		// onOf 2 takes her remote avatar off the seat.
		bea.Send("onSt", "onOf", 2, "spellCode", "Horse_F");
		Frames(3);
		Assert.Null(remote.transform.parent);
	}

	[Fact]
	public void The_owner_pilots_his_Shuttle_with_the_keys_with_a_passenger_and_the_other_user_sees_it_move()
	{
		Peer bea = Other();
		Arrive();
		Debug.Logged.Clear();
		Menu("Mounts", "Shuttle");
		GameObject shuttle = GameObject.Find("Shuttle_" + StaticSwitches.sfs_id);
		// The player sits under chair00 after 20 frames; Seat with index 1 puts the passenger
		// under chair01.
		shuttle.transform.Find("chair00").SendMessage("OnMouseUp");
		Frames(20);
		Assert.True(Player.transform.IsChildOf(shuttle.transform.Find("chair00")));
		VesselTests.Seat(bea, shuttle.name, 1);
		Frames(3);
		Assert.True(Remote(bea).transform.IsChildOf(shuttle.transform.Find("chair01")));

		Vector3 from = shuttle.transform.position;
		Input.SetAxis("Vertical", 1f);
		Frames(50);
		Input.SetAxis("Vertical", 0f);
		Frames(5);
		// The shuttle moves more than 2 units, the passenger stays seated, and the last position
		// message carries its z.
		Assert.True(Vector3.Distance(from, shuttle.transform.position) > 2f);
		Assert.True(Remote(bea).transform.IsChildOf(shuttle.transform.Find("chair01")));
		Assert.Equal(shuttle.transform.position.z, bea.Messages("t").Last(m => m.GetUtfString("_obj") == shuttle.name).GetFloat("z"), 2);
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}

	[Fact]
	public void The_other_users_Shuttle_moves_on_the_players_screen()
	{
		Peer bea = Other();
		Arrive();
		Debug.Logged.Clear();
		bea.Send("AdTSp", "effect", "Shuttle", "destinary", "", "fugace", false);
		Frames(3);
		// Her shuttle's name ends in her id.
		string ship = "Shuttle_" + bea.Id;
		VesselTests.Seat(bea, ship, 0);
		Frames(3);
		Moves(bea, new Vector3(3f, 2f, 9f), ship);
		Assert.Equal(new Vector3(3f, 2f, 9f), GameObject.Find(ship).transform.position);
		Assert.True(Remote(bea).transform.IsChildOf(GameObject.Find(ship).transform.Find("chair00")));
		Assert.DoesNotContain(Debug.Logged, l => l.Contains("Exception"));
	}

	[Fact]
	public void A_vessel_mount_named_apart_from_its_prefab_announced_twice_stands_once()
	{
		Peer bea = Other();
		Arrive();
		// The list entry is renamed Navette after arrival. Both announcements must end with a
		// single vessel named after the list name plus her id.
		GameObject.FindWithTag("ntwkCtrl").GetComponent<SpellController>().liste_montures.liste_spells_montures.First(m => m.nom == "Shuttle").nom = "Navette";
		bea.Send("AdTSp", "effect", "Shuttle", "destinary", "", "fugace", false);
		Frames(3);
		bea.Send("AdTSp", "effect", "Shuttle", "destinary", "", "fugace", false);
		Frames(3);
		Assert.Single(Object.FindObjectsOfType<VesselControllerScript>(), v => v.name == "Navette_" + bea.Id);
	}

	[Fact]
	public void Mount_animations_from_the_Anims_menu_reach_the_others_and_each_gait_has_its_sound()
	{
		Peer bea = Other();
		Arrive();
		GameObject horse = Summon();
		Ride(horse);
		Animator animator = horse.GetComponent<Animator>();
		AudioSource audio = horse.GetComponent<AudioSource>();

		// Moving plays walk with the Walk clip; holding f3 switches to galop with the Gallop clip.
		Input.SetAxis("Vertical", 1f);
		Frames(10);
		Assert.Equal(("walk", "Walk"), (animator.currentState, audio.clip.name));
		Input.SetKey("f3", true);
		Frames(10);
		Assert.Equal(("galop", "Gallop"), (animator.currentState, audio.clip.name));
		Input.SetKey("f3", false);
		Input.SetAxis("Vertical", 0f);
		Frames(5);

		// Rear plays in the Animations state with NoAnim 1 and the Rear clip, and the other
		// client's position message carries anim 101.
		Menu("Player Anims", "Rear");
		Assert.Equal(("Animations", 1f, "Rear"), (animator.currentState, animator.GetFloat("NoAnim"), audio.clip.name));
		Assert.Equal(101, bea.Messages("t").Last(m => m.GetUtfString("_obj") == "Horse_M").GetInt("anim"));

		// Prance toggles: the first choice sets NoAnim 2 and shows the Plume, the second hides it
		// and leaves the Animations state.
		Menu("Prance");
		Assert.Equal(2f, animator.GetFloat("NoAnim"));
		Assert.True(horse.transform.Find("Plume").gameObject.activeSelf);
		Menu("Prance");
		Assert.False(horse.transform.Find("Plume").gameObject.activeSelf);
		Assert.NotEqual("Animations", animator.currentState);
		// The other client receives one AnimMont with anim_on true and then one with false, both
		// naming Horse_M, Prance and 2.
		Assert.Equal(new[] { true, false }, bea.Replies("AnimMont").Select(r => r.GetBool("anim_on")));
		Assert.All(bea.Replies("AnimMont"), r => Assert.Equal(("Horse_M", "Prance", 2f), (r.GetUtfString("spell_code"), r.GetUtfString("nom_anim"), r.GetFloat("no_anim"))));
	}

	[Fact]
	public void Clicking_a_mount_with_pictures_on_shows_its_picture_and_owner()
	{
		Peer bea = Other();
		Arrive();
		bea.Send("AdTSp", "effect", "Horse_F", "destinary", "", "fugace", false);
		Frames(3);
		Menu("Options");
		// The picture toggle is switched on before the other user's horse is clicked, so the click
		// shows the owner's name and the horse's picture.
		Find<UnityEngine.UI.Toggle>("Toggle_Photoplayer").isOn = true;
		GameObject.Find("Horse_F").SendMessage("OnMouseUp");

		PicturePlayersController pictures = Find<PicturePlayersController>("PanelPlayerProfil");
		Assert.Equal("Bea's Horse", pictures.txt_player_name.text);
		Assert.Equal("Horse", pictures.image_profil.GetComponent<UnityEngine.UI.Image>().sprite.name);
	}
}
