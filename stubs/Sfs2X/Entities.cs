// Stand-in for the SmartFoxServer 2X C# client API (namespace Sfs2X.Entities), written for this project.
namespace Sfs2X.Entities
{
	// A user as one client sees it: each SmartFox keeps one User per user id, so `user == sfs.MySelf` holds.
	public class User
	{
		internal User(int id, string name, bool isItMe)
		{
			Id = id;
			Name = name;
			IsItMe = isItMe;
		}

		public int Id { get; private set; }
		public string Name { get; private set; }
		public bool IsItMe { get; private set; }
	}

	public class Room
	{
		internal Room(int id, string name)
		{
			Id = id;
			Name = name;
		}

		public int Id { get; private set; }
		public string Name { get; private set; }
	}

	public class UserManager
	{
		readonly SmartFox sfs;

		internal UserManager(SmartFox sfs)
		{
			this.sfs = sfs;
		}

		// The users of the client's room.
		public User GetUserById(int id)
		{
			return SfsServer.FindUserInRoom(sfs, id);
		}
	}
}
