// The host's part: PointCom's teleports (TeleportTrigger, TeleportTrigger_v2, TeleportAllianceTemple, OnMouseTeleport),
// its web links (OnMouseURL, OpenURL_ByMouseOrTrigger) and a mount the player may ride through them. No logic.
using UnityEngine;

public static partial class Host
{
	/// <summary>
	/// Teleport destinations are placed before any zone, because the zones below store those
	/// objects in their fields. TeleportTrigger and TeleportTrigger_v2 take the destination
	/// GameObject. TeleportAllianceTemple, OnMouseTeleport and OpenURL_ByMouseOrTrigger take the
	/// temple Transform itself.
	/// </summary>
	static void BuildTeleportsAndLinks()
	{
		// Point applies only a yaw. With yaw 90 the destination's forward turns from +Z to +X, and
		// with yaw 180 it turns to −Z.
		Transform dest = Point("Teleport_Destination", new Vector3(60f, 0f, 60f), 90f);
		Transform dest_v2 = Point("Teleport_Destination_v2", new Vector3(-60f, 0f, 60f), 180f);
		Transform temple = Point("Temple_Destination", new Vector3(0f, 10f, 80f), 0f);

		// Zone returns the component it just added, so the destination is set in the same
		// expression.
		Zone<TeleportTrigger>("Teleport_Trigger", new Vector3(-10f, 0f, -10f)).Destination = dest.gameObject;
		TeleportTrigger_v2 riders = Zone<TeleportTrigger_v2>("Teleport_v2_Riders", new Vector3(-10f, 0f, -20f));
		riders.Destination = dest_v2.gameObject;
		// This chained assignment sets all three flags to true.
		riders.autoriser_flyship = riders.autoriser_monture_perso = riders.animation_teleportation = true;
		riders.teleporter_a_cote_du_pt_destination = true;
		// The Y component is 0, so this offset spreads arrivals over X and Z only.
		riders.distance_max_a_cote_du_pt_destination = new Vector3(3f, 0f, 3f);
		// The walkers' zone shares dest_v2 with the riders' zone but keeps the component's default
		// flags.
		Zone<TeleportTrigger_v2>("Teleport_v2_Walkers", new Vector3(-10f, 0f, -30f)).Destination = dest_v2.gameObject;
		Zone<TeleportAllianceTemple>("Teleport_Temple", new Vector3(-10f, 0f, -40f)).destination = temple;
		OnMouseTeleport door = Zone<OnMouseTeleport>("Teleport_Door", new Vector3(-10f, 0f, -50f));
		// The door shares the temple Transform with Teleport_Temple. Only the door sets
		// EnterWithMouse.
		door.destination = temple; door.EnterWithMouse = true;

		OnMouseURL site = Zone<OnMouseURL>("Link_Site", new Vector3(10f, 0f, -10f));
		site.URL_ToOpen = "https://www.example.org/alliance"; site.EnterWithMouse = true;
		// Link_Zone leaves EnterWithMouse at its default, unlike Link_Site.
		Zone<OnMouseURL>("Link_Zone", new Vector3(10f, 0f, -20f)).URL_ToOpen = "https://www.example.org/zone";
		OpenURL_ByMouseOrTrigger gate = Zone<OpenURL_ByMouseOrTrigger>("Link_Temple", new Vector3(10f, 0f, -30f));
		gate.destination = temple; gate.URL_ToOpen = "https://www.example.org/temple";

		// a mount of the offline player (id 1), ridden from its saddle
		GameObject horse = Obj("Cheval");
		horse.transform.position = new Vector3(5f, 0f, 5f);
		// The horse's CharacterController and NetworkTransformSender are added disabled.
		horse.AddComponent<CharacterController>().enabled = false;
		horse.AddComponent<NetworkTransformSender>().enabled = false;
		horse.AddComponent<VehiculeControllerScript>();
		horse.AddComponent<MA_SpellOwner>().ownerCode = 1;
		// The seat is found by its "pilotSeat" tag, not by its name.
		Obj("pilotSeat", horse.transform).tag = "pilotSeat";
		Add<VehiculePersoSeatController>("Selle", horse.transform).vehicule = horse;

		// a great flyship with its pilot seat and a passenger seat
		Vessel("Navette", null, new Vector3(-5f, 0f, 5f), 2);
	}

	/// <summary>
	/// Only the Y axis is rotated, so the X and Z rotations stay at zero.
	/// </summary>
	static Transform Point(string name, Vector3 position, float yaw)
	{
		Transform t = Obj(name).transform;
		t.position = position;
		t.rotation = Quaternion.Euler(0f, yaw, 0f);
		return t;
	}

	/// <summary>
	/// The trigger BoxCollider is added before T, so it is already on the object when T is
	/// attached. This overload takes no parent; the three-argument Zone&lt;T&gt; in the vessels'
	/// part does.
	/// </summary>
	static T Zone<T>(string name, Vector3 position) where T : Component
	{
		GameObject zone = Obj(name);
		zone.transform.position = position;
		zone.AddComponent<BoxCollider>().isTrigger = true;
		return zone.AddComponent<T>();
	}
}
