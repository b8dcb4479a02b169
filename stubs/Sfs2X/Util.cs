// Stand-in for the SmartFoxServer 2X C# client API (namespaces Sfs2X.Util, Sfs2X.Logging, Sfs2X.Entities.Variables),
// written for this project.
namespace Sfs2X.Util
{
	public class ConfigData
	{
		public string Host { get; set; } = "127.0.0.1";
		public int Port { get; set; } = 9933;
		public string Zone { get; set; } = "";
	}
}

namespace Sfs2X.Logging
{
	public enum LogLevel { DEBUG = 100, INFO = 200, WARN = 300, ERROR = 400 }
}

namespace Sfs2X.Entities.Variables
{
	public class SFSUserVariable
	{
		public SFSUserVariable(string name, object val)
		{
			Name = name;
			Value = val;
		}

		public string Name { get; private set; }
		public object Value { get; private set; }
	}
}
