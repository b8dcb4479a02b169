using UnityEngine;

public class NetworkTransformReceiver : MonoBehaviour
{
	public void StartReceiving()
	{
	}
}
