// Stand-in for the asset-store plug-in SimpleFileBrowser, written for this project. No dialog is shown: the
// dialog takes the file that the host chose for the user (FileBrowser.HostChoice), checks that it exists and
// matches the filters, and leaves Result null otherwise (cancelled).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SimpleFileBrowser
{
	public static class FileBrowser
	{
		public class Filter
		{
			public readonly string name;
			public readonly string[] extensions;
			public Filter(string name, params string[] extensions) { this.name = name; this.extensions = extensions; }
		}

		static readonly List<Filter> filters = new List<Filter>();
		static bool show_all_files = true;
		/// <summary>The file the user picks in the next dialog (set by the host); null: the user cancels.</summary>
		public static string HostChoice;
		public static string Result { get; private set; }
		public static bool Success { get { return Result != null; } }
		public static bool IsOpen { get; private set; }

		public static void SetFilters(bool showAllFilesFilter, params Filter[] newFilters)
		{
			show_all_files = showAllFilesFilter;
			filters.Clear();
			filters.AddRange(newFilters);
		}
		public static bool AddQuickLink(string name, string path, Sprite icon = null) { return Directory.Exists(path); }

		public static IEnumerator WaitForLoadDialog(bool folderMode = false, string initialPath = null, string title = "Load", string loadButtonText = "Select")
		{
			IsOpen = true;
			Result = null;
			yield return null;
			string choice = HostChoice;
			bool matches = choice != null && (folderMode ? Directory.Exists(choice) : File.Exists(choice))
				&& (folderMode || filters.Count == 0 || filters.SelectMany(f => f.extensions).Any(e => choice.EndsWith(e, StringComparison.OrdinalIgnoreCase)));
			Result = matches ? choice : null;
			IsOpen = false;
		}
	}
}
