using UnityEngine;

public class SkyboxSwitch : MonoBehaviour
{
	public void next_time()
	{
	}
}
