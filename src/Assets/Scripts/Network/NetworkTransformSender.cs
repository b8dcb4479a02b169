using UnityEngine;

public class NetworkTransformSender : MonoBehaviour
{
	public void StartSending()
	{
	}

	public void ForceSendTransform()
	{
	}

	public void MAJ_AnimationController()
	{
	}
}
