/*
 * Holds one clip with the pitch and loop flag it should play with.
 */
using UnityEngine;

[System.Serializable]
public class VehiculeAudioClip
{
	public AudioClip Audio_clip;
	public float pitch;
	public bool loop;
}
