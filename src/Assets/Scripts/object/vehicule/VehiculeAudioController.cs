/*
 * Plays vehicle sounds on the attached AudioSource, but only while setdriver_vehicule has turned
 * the driver flag on; the appearance sound is the exception and forces playback. Each public play
 * method reads one VehiculeAudioClip and passes its clip, pitch and loop to play_Sound_Vehicule.
 * That method fetches the AudioSource lazily, so a call made before Start has run still works. The
 * idle call stops whatever is playing unless it is one of the animation clips.
 */
using UnityEngine;

public class VehiculeAudioController : MonoBehaviour 
{
	AudioSource audiosource;
	[Header("Audio clips vehicule:")]

	[Header("Apparition vehicule :")]
	public VehiculeAudioClip Audio_vehicule_apparition;

	[Header("Mouvements :")]
	public VehiculeAudioClip Audio_vehicule_walk_f1;
	public VehiculeAudioClip Audio_vehicule_walk_f2;
	public VehiculeAudioClip Audio_vehicule_walk_f3;
	public VehiculeAudioClip Audio_vehicule_fly_f1;
	public VehiculeAudioClip Audio_vehicule_fly_f2;
	public VehiculeAudioClip Audio_vehicule_fly_f3;

	[Header("Animations :")]
	public VehiculeAudioClip[] liste_Audio_vehicule_anims;

	/// <summary>
	/// Gates all playback except forced calls; it stays false until setdriver_vehicule(true) is
	/// called.
	/// </summary>
	private bool driver_vehicule;

	void Start () 
	{
		audiosource = GetComponent<AudioSource>();	
	}

	void Update () 
	{
	}

	public void setdriver_vehicule(bool on)
	{
		driver_vehicule = on;
	}

	public void play_Idle_vehicule_audio()
	{
		if (driver_vehicule) {
			if (audiosource == null) {
				audiosource = GetComponent<AudioSource> ();	
			}
			audiosource.loop = false;
			// Animation clips are left to finish, while any other clip, such as a looping walk
			// sound, is stopped and cleared.
			if (!is_audio_anim_playing ()) {
				audiosource.Stop ();
				audiosource.clip = null;
				audiosource.enabled = false;
				audiosource.enabled = true;
			}
		}
	}

	/// <summary>
	/// Compares the source's current clip by reference against each entry, so an entry with no clip
	/// matches a source that has none.
	/// </summary>
	private bool is_audio_anim_playing()
	{
		foreach (VehiculeAudioClip clip in liste_Audio_vehicule_anims) {
			if (audiosource.clip == clip.Audio_clip) {
				return true;
			}
		}
		return false;
	}

	public void play_Vehicule_anim_audio_clip(int no_anim)
	{
		// Only indices below the array length are played; for example, with 3 entries, no_anim 3
		// does nothing.
		if (liste_Audio_vehicule_anims.Length > no_anim) {
			var Audio_vehicule_anim = liste_Audio_vehicule_anims [no_anim];
			if (Audio_vehicule_anim != null) {
				play_Sound_Vehicule (Audio_vehicule_anim.Audio_clip, Audio_vehicule_anim.pitch, Audio_vehicule_anim.loop);
			}
		}
	}

	public void play_Vehicule_apparition_audio_clip()
	{
		// Passes force as true so the appearance sound plays even when no driver is set.
		play_Sound_Vehicule (Audio_vehicule_apparition.Audio_clip,Audio_vehicule_apparition.pitch,Audio_vehicule_apparition.loop,true);
	}

	public void play_Vehicule_walk_audio_clip()
	{
		play_Sound_Vehicule (Audio_vehicule_walk_f1.Audio_clip,Audio_vehicule_walk_f1.pitch,Audio_vehicule_walk_f1.loop);
	}

	public void play_Vehicule_run_audio_clip()
	{
		play_Sound_Vehicule (Audio_vehicule_walk_f2.Audio_clip,Audio_vehicule_walk_f2.pitch,Audio_vehicule_walk_f2.loop);
	}

	public void play_Vehicule_galop_audio_clip()
	{
		play_Sound_Vehicule (Audio_vehicule_walk_f3.Audio_clip,Audio_vehicule_walk_f3.pitch,Audio_vehicule_walk_f3.loop);
	}

	public void play_Vehicule_flywalk_audio_clip()
	{
		play_Sound_Vehicule (Audio_vehicule_fly_f1.Audio_clip,Audio_vehicule_fly_f1.pitch,Audio_vehicule_fly_f1.loop);
	}

	public void play_Vehicule_flyrun_audio_clip()
	{
		play_Sound_Vehicule (Audio_vehicule_fly_f2.Audio_clip,Audio_vehicule_fly_f2.pitch,Audio_vehicule_fly_f2.loop);
	}

	public void play_Vehicule_flygalop_audio_clip()
	{
		play_Sound_Vehicule (Audio_vehicule_fly_f3.Audio_clip,Audio_vehicule_fly_f3.pitch,Audio_vehicule_fly_f3.loop);
	}

	/* jouer sons vehicule */
	public void play_Sound_Vehicule(AudioClip clip , float pitch, bool loop , bool force = false)
	{
		if (driver_vehicule || force) {
			if (audiosource == null) {
				audiosource = GetComponent<AudioSource> ();	
			}
			// A null clip leaves the current sound playing unchanged.
			if (clip != null) {
				audiosource.loop = loop;
				audiosource.pitch = pitch;
				audiosource.clip = clip;
				audiosource.Play();
			}
		}
	}
}
