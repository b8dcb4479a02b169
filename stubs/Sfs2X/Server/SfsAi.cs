// Stand-in for the SmartFoxServer 2X server's AI documents, written for this project.
// The documents are the text files of ai/ (embedded): <document>_<langue>.txt, one answer a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Sfs2X
{
	public static partial class SfsServer
	{
		static Dictionary<string, string[]> aiDocs;

		static Dictionary<string, string[]> AiDocs()
		{
			if (aiDocs == null)
			{
				Dictionary<string, string[]> docs = new Dictionary<string, string[]>();
				System.Reflection.Assembly asm = typeof(SfsServer).Assembly;
				foreach (string res in asm.GetManifestResourceNames().Where(r => r.StartsWith("ai/")).OrderBy(r => r))
				{
					using (StreamReader reader = new StreamReader(asm.GetManifestResourceStream(res), Encoding.UTF8))
						docs[Fold(Path.GetFileNameWithoutExtension(res))] = reader.ReadToEnd().Split('\n')
							.Select(l => l.Trim()).Where(l => l != "" && !l.StartsWith("#")).ToArray();
				}
				aiDocs = docs;
			}
			return aiDocs;
		}

		// The line of document_langue picked by the day of the year; "" when there is none.
		static string AiMessage(string document, string langue)
		{
			string[] lines;
			if (!AiDocs().TryGetValue(Fold(document + "_" + langue), out lines) || lines.Length == 0)
				return "";
			return lines[(DateTime.Now.DayOfYear - 1) % lines.Length];
		}

		// The nbRep lines of all documents sharing the most words with the question, one a line.
		static string AiAnswer(string question, int nbRep)
		{
			HashSet<string> words = Words(question);
			return string.Join("\n", AiDocs().Values.SelectMany(l => l)
				.Select(l => new { Line = l, Score = Words(l).Count(words.Contains) })
				.Where(x => x.Score > 0)
				.OrderByDescending(x => x.Score)
				.Take(Math.Max(nbRep, 0))
				.Select(x => x.Line));
		}

		static HashSet<string> Words(string text)
		{
			return new HashSet<string>(Regex.Matches(Fold(text), "\\w+").Select(m => m.Value).Where(w => w.Length > 2));
		}

		// Lower case, without accents.
		static string Fold(string text)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in (text ?? "").Normalize(NormalizationForm.FormD))
				if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
					sb.Append(char.ToLowerInvariant(c));
			return sb.ToString();
		}
	}
}
