// Stand-in for the SmartFoxServer 2X C# client API (namespace Sfs2X.Core), written for this project.
using System.Collections.Generic;

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate(BaseEvent evt);

	public class BaseEvent
	{
		public BaseEvent(string type, IDictionary<string, object> args)
		{
			Type = type;
			Params = args ?? new Dictionary<string, object>();
		}

		public string Type { get; private set; }
		public IDictionary<string, object> Params { get; private set; }
	}

	public class SFSEvent : BaseEvent
	{
		public const string CONNECTION = "connection";
		public const string CONNECTION_LOST = "connectionLost";
		public const string LOGIN = "login";
		public const string LOGIN_ERROR = "loginError";
		public const string LOGOUT = "logout";
		public const string UDP_INIT = "udpInit";
		public const string ROOM_JOIN = "roomJoin";
		public const string USER_ENTER_ROOM = "userEnterRoom";
		public const string USER_EXIT_ROOM = "userExitRoom";
		public const string PUBLIC_MESSAGE = "publicMessage";
		public const string OBJECT_MESSAGE = "objectMessage";
		public const string EXTENSION_RESPONSE = "extensionResponse";

		public SFSEvent(string type, IDictionary<string, object> args) : base(type, args)
		{
		}
	}
}
