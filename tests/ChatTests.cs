// Public chat (PC and Android) and the daily AI message, driven as players drive them: fields typed, buttons clicked.
using System.Linq;
using Sfs2X.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChatTests : World
{
	/// <summary>
	/// The colour a chat label settles on after flashing; the assertions compare it exactly, so it
	/// must match the chat code's colour component for component.
	/// </summary>
	static readonly Color Orange = new Color(1, 0.64f, 0);
	static ChatController Chat { get { return Inworld.Pc.controler_chat_PC; } }
	/// <summary>
	/// The getter runs on each access, so it reads the Chat menu button of the current interface
	/// rather than one captured earlier.
	/// </summary>
	static Text ChatLabel { get { return Inworld.MenuButton("Chat").GetComponentInChildren<Text>(); } }

	/// <summary>
	/// Builds a Peer for the name and sends its join to PointCom. It then lets five frames pass so
	/// the join is handled before the caller sends or asserts.
	/// </summary>
	static Peer PeerInRoom(string name)
	{
		var peer = new Peer(name);
		peer.Sfs.Send(new Sfs2X.Requests.JoinRoomRequest("PointCom"));
		Frames(5);
		return peer;
	}
	/// <summary>
	/// Gives the texts of the PUBLIC_MESSAGE events the peer received, in order. The server sends a
	/// public message to everyone in the room, its sender included, so a peer's own lines are
	/// listed too: the Android test expects both Hello Bob and Hi Ada for Bob.
	/// </summary>
	static string[] Received(Peer peer)
	{
		return peer.Events.Where(e => e.Type == SFSEvent.PUBLIC_MESSAGE).Select(e => (string)e.Params["message"]).ToArray();
	}

	[Fact]
	public void Pc_chat_reaches_the_other_user_and_shows_his_message_with_his_name()
	{
		Inworld.Arrive("Ada");
		Peer bob = PeerInRoom("Bob");
		Inworld.ClickMenu("Chat");
		Assert.True(Inworld.Pc.Panel_Chat.activeSelf);

		Chat.chatInput.text = "Hello Bob";
		Host.Click("Interface/Interface_PC/Panel_Chat/Bt_Send");
		// This is a second send with an empty field; the expected list below holds a single Hello
		// Bob, so an empty input must send nothing.
		Chat.chatInput.text = "";
		Host.Click("Interface/Interface_PC/Panel_Chat/Bt_Send");
		Frames(2);
		Assert.Equal(new[] { "Hello Bob" }, Received(bob));
		Assert.Equal("", Chat.chatInput.text);

		bob.Sfs.Send(new Sfs2X.Requests.PublicMessageRequest("Hi Ada"));
		Frames(2);
		// Own lines are labelled You and the other user's by his name, each ending with a newline,
		// in arrival order.
		Assert.Equal("<b>You : </b> Hello Bob\n<b>Bob : </b> Hi Ada\n", Chat.chatText.text);
		// Ten frames after the reply the label is white while flashing; fifty frames after, it has
		// settled on orange. Closing the panel then sets it back to white.
		Frames(10);
		Assert.Equal(Color.white, ChatLabel.color); // flashing
		Frames(40);
		Assert.Equal(Orange, ChatLabel.color);
		Inworld.ClickMenu("Chat");
		Assert.False(Inworld.Pc.Panel_Chat.activeSelf);
		Assert.Equal(Color.white, ChatLabel.color);
	}

	[Fact]
	public void Offline_chat_echoes_the_message_and_asks_no_ai_message()
	{
		Inworld.Arrive("Ada", offline: true);
		Inworld.ClickMenu("Chat");
		Chat.chatInput.text = "Alone here";
		Host.Click("Interface/Interface_PC/Panel_Chat/Bt_Send");
		// Checked before any frame passes, so offline the echo is written during the click itself.
		// The wait below is about as long as the online daily message takes, and the message must
		// stay empty.
		Assert.Equal("<b>You : </b> Alone here\n", Chat.chatText.text);
		Frames(600);
		Assert.Equal("", Inworld.Pc.GetComponent<IAMessageController>().text_IAmessage.text);
	}

	[Fact]
	public void Daily_ai_message_comes_12_s_after_arrival_and_opens_on_click()
	{
		// language: 1 goes with the English file read below. After 550 frames nothing is shown
		// yet, and after 610 the message is there, which brackets the 12 s of the test name.
		Inworld.Login("Ada", false, language: 1);
		Frames(550);
		IAMessageController ia = Inworld.Pc.GetComponent<IAMessageController>();
		Assert.Equal("", ia.text_IAmessage.text);
		Frames(60);
		string[] lines = System.IO.File.ReadAllLines("../../../../stubs/Sfs2X/ai/AmiDeChaqueJour_English.txt").Where(l => l != "" && !l.StartsWith("#")).ToArray();
		// The line is picked by day of year among the lines that are neither blank nor # comments.
		// For example, on day 40 with 30 such lines, (40 - 1) % 30 = 9 picks the tenth line.
		Assert.Equal(lines[(System.DateTime.Now.DayOfYear - 1) % lines.Length], ia.text_IAmessage.text);
		// An unread message shows the Bt_Clicked sprite; opening the panel turns it back to Bt,
		// and a second click closes the panel.
		Assert.Equal("Bt_Clicked", ia.bouton_IAMessage.GetComponent<Image>().sprite.name);

		Host.Click("Interface/Interface_PC/Bt_IAMessage");
		Assert.True(Inworld.Pc.Panel_IAMessage.activeSelf);
		Assert.Equal("Bt", ia.bouton_IAMessage.GetComponent<Image>().sprite.name);
		Host.Click("Interface/Interface_PC/Bt_IAMessage");
		Assert.False(Inworld.Pc.Panel_IAMessage.activeSelf);
	}

	[Fact]
	public void Android_chat_sends_shows_the_other_and_the_ai_message_and_flashes_the_tab()
	{
		Inworld.Android();
		Inworld.Login("Ada", false, language: 1);
		Inworld.InPointCom();
		InterfaceMenuController_Android android = Inworld.Global.contr_Android;
		var chat = android.GetComponent<InterfaceChatController>();
		Peer bob = PeerInRoom("Bob");
		Host.Click("Interface/Interface_Android/Bt_Chat");
		Assert.True(chat.chatPanelAnim.GetBool("panelOpen"));
		Assert.Equal("Bt_Clicked", android.Button_chat.GetComponent<Image>().sprite.name);

		InputField input = chat.chatControls.GetComponentInChildren<InputField>();
		input.text = "Hello Bob";
		Host.Click("Interface/Interface_Android/Panel_Chat/ChatControls/Bt_Send");
		// The second click finds the field emptied by the first send, so Bob receives Hello Bob
		// once; his own Hi Ada comes back to him as well.
		Host.Click("Interface/Interface_Android/Panel_Chat/ChatControls/Bt_Send");
		bob.Sfs.Send(new Sfs2X.Requests.PublicMessageRequest("Hi Ada"));
		Frames(50);
		Assert.Equal(new[] { "Hello Bob", "Hi Ada" }, Received(bob));
		Assert.Equal("<b>You : </b> Hello Bob\n<b>Bob : </b> Hi Ada\n", chat.chatText.text);
		Assert.Equal(Color.white, chat.image_tab_chat.color); // the open panel shows it: no flash

		Host.Click("Interface/Interface_Android/Bt_Chat");
		Assert.False(chat.chatPanelAnim.GetBool("panelOpen"));
		Assert.Equal(Color.white, chat.image_tab_chat.color);
		// With the panel closed, the daily AI line is appended under the IA label after 600
		// frames, and the unseen tab turns orange.
		Frames(600);
		Assert.StartsWith("<b>You : </b> Hello Bob\n<b>Bob : </b> Hi Ada\n<b> IA : </b> ", chat.chatText.text);
		Assert.Equal(Orange, chat.image_tab_chat.color);
	}
}
