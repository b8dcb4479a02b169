/*
 * Holds a snapshot of position, rotation and animation number. IsDifferent lets the sender skip
 * sends when nothing has changed. ToSFSObject and FromSFSObject use the same keys (x, y, z, rx,
 * ry, rz, rw, anim), so both sides must stay matched.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

// Position, rotation et numero d'animation d'un objet, echanges entre NetworkTransformSender et NetworkTransformReceiver
public class NetworkTransform
{
	public Vector3 position;
	public Quaternion rotation;
	public int no_anim;

	public NetworkTransform(Vector3 position, Quaternion rotation, int no_anim)
	{
		this.position = position;
		this.rotation = rotation;
		this.no_anim = no_anim;
	}

	// vrai si l'objet a bouge ou change d'animation depuis cet etat
	public bool IsDifferent(NetworkTransform autre, float precision)
	{
		// A null previous state counts as different, so the first state is always sent.
		if (autre == null)
			return true;
		// One precision value is compared against metres for position and degrees for rotation.
		// With 0.002, a move of 3 mm or a turn of 0.01 degree counts as a change.
		return Vector3.Distance(position, autre.position) > precision
			|| Quaternion.Angle(rotation, autre.rotation) > precision
			|| no_anim != autre.no_anim;
	}

	public void ToSFSObject(ISFSObject data)
	{
		data.PutFloat("x", position.x);
		data.PutFloat("y", position.y);
		data.PutFloat("z", position.z);
		// The rotation travels as four raw quaternion components, not as Euler angles.
		data.PutFloat("rx", rotation.x);
		data.PutFloat("ry", rotation.y);
		data.PutFloat("rz", rotation.z);
		data.PutFloat("rw", rotation.w);
		data.PutInt("anim", no_anim);
	}

	public static NetworkTransform FromSFSObject(ISFSObject data)
	{
		Vector3 pos = new Vector3(data.GetFloat("x"), data.GetFloat("y"), data.GetFloat("z"));
		Quaternion rot = new Quaternion(data.GetFloat("rx"), data.GetFloat("ry"), data.GetFloat("rz"), data.GetFloat("rw"));
		return new NetworkTransform(pos, rot, data.GetInt("anim"));
	}
}
