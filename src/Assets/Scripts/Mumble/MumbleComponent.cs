using UnityEngine;

public class MumbleComponent : MonoBehaviour
{
	public void Init_Mumble()
	{
	}

	public void change_channel(string nom_channel)
	{
	}

	public void deconnecter_Mumble()
	{
	}
}
