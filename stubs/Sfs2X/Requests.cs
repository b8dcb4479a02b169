// Stand-in for the SmartFoxServer 2X C# client API (namespace Sfs2X.Requests), written for this project.
// A request only carries its arguments; SfsServer handles it when SmartFox.Send is called.
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
	public interface IRequest
	{
	}

	public class LoginRequest : IRequest
	{
		public LoginRequest(string userName, string password)
		{
			UserName = userName;
			Password = password;
		}

		internal string UserName;
		internal string Password;
	}

	public class LogoutRequest : IRequest
	{
	}

	public class JoinRoomRequest : IRequest
	{
		public JoinRoomRequest(string roomName)
		{
			RoomName = roomName;
		}

		internal string RoomName;
	}

	public class PublicMessageRequest : IRequest
	{
		public PublicMessageRequest(string message)
		{
			Message = message;
		}

		internal string Message;
	}

	public class ObjectMessageRequest : IRequest
	{
		public ObjectMessageRequest(ISFSObject obj, Room targetRoom = null, ICollection<User> recipients = null)
		{
			Obj = obj;
			Recipients = recipients;
		}

		internal ISFSObject Obj;
		internal ICollection<User> Recipients;
	}

	public class ExtensionRequest : IRequest
	{
		public ExtensionRequest(string extCmd, ISFSObject parameters)
		{
			Cmd = extCmd;
			Params = parameters ?? new SFSObject();
		}

		internal string Cmd;
		internal ISFSObject Params;
	}
}
