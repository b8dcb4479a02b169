// Stand-in for the SmartFoxServer 2X C# client API (namespace Sfs2X.Entities.Data), written for this project.
// Values keep their .NET type: UtfString = string, Int = int, Float = float, Bool = bool.
using System.Collections.Generic;
using System.Linq;

namespace Sfs2X.Entities.Data
{
	public interface ISFSObject
	{
		void PutUtfString(string key, string val);
		void PutInt(string key, int val);
		void PutFloat(string key, float val);
		void PutBool(string key, bool val);
		string GetUtfString(string key);
		int GetInt(string key);
		float GetFloat(string key);
		bool GetBool(string key);
		bool ContainsKey(string key);
		string[] GetKeys();
	}

	public class SFSObject : ISFSObject
	{
		internal readonly Dictionary<string, object> data = new Dictionary<string, object>();

		public void PutUtfString(string key, string val) { data[key] = val; }
		public void PutInt(string key, int val) { data[key] = val; }
		public void PutFloat(string key, float val) { data[key] = val; }
		public void PutBool(string key, bool val) { data[key] = val; }

		// A missing key gives null/0/false; a key of another type throws, as a wrong cast would.
		public string GetUtfString(string key) { return (string)Get(key); }
		public int GetInt(string key) { return (int)(Get(key) ?? 0); }
		public float GetFloat(string key) { return (float)(Get(key) ?? 0f); }
		public bool GetBool(string key) { return (bool)(Get(key) ?? false); }

		public bool ContainsKey(string key) { return data.ContainsKey(key); }
		public string[] GetKeys() { return data.Keys.ToArray(); }

		object Get(string key)
		{
			object v;
			return data.TryGetValue(key, out v) ? v : null;
		}

		internal object this[string key]
		{
			get { return Get(key); }
			set { data[key] = value; }
		}
	}
}
