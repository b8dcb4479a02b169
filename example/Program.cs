// Starts the program as a player would: the login scene, a name typed, an avatar button clicked, frames run
// until the player stands in the world; prints what happened.
//   dotnet run --project example -- [name] [--offline] [--android]
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string name = args.FirstOrDefault(a => !a.StartsWith("--")) ?? "Ada";
		bool offline = args.Contains("--offline");
		Host.Reset();
		if (args.Contains("--android")) Application.platform = RuntimePlatform.Android; // the device: the Android interface
		return Host.RunExample(name, offline) ? 0 : 1;
	}
}
