using UnityEngine;

public class NetworkController : MonoBehaviour
{
	public void ForceSendTransform()
	{
	}

	public void ForceRemotePlayerToSendTransform(int id)
	{
	}
}
