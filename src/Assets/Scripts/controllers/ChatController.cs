using UnityEngine;
using UnityEngine.UI;

public class ChatController : MonoBehaviour
{
	public GameObject Mumble_component;

	public void setBTChatText(Text text)
	{
	}

	public void initButtonChatColor()
	{
	}

	public void desactiver_msg_chat()
	{
	}
}
