// Stand-in for the SmartFoxServer 2X server's HTTP side, written for this project.
// http://127.0.0.1:8080/ serves, from a folder the host gives (default: a temp folder):
//   GET  /images_profil_avatars/<file>, /assetbundles/<product>/<platform>/<scene>   (404 when absent)
//   POST /BlueBox/SFS2XFileUpload?sessHashId=...  multipart/form-data; the form file "theFile" goes to images_profil_avatars/
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Sfs2X
{
	public static partial class SfsServer
	{
		public const int HttpPort = 8080;
		static readonly object httpSync = new object();
		static HttpListener listener;
		static bool httpTried;
		static string httpFolder;

		// The folder the HTTP side serves from and uploads into.
		public static string HttpFolder { get { return httpFolder; } }

		// Starts the HTTP side (once) and sets its folder; Connect starts it with a temp folder if the host did not.
		public static void StartHttp(string folder = null)
		{
			lock (httpSync)
			{
				httpFolder = folder ?? httpFolder ?? Path.Combine(Path.GetTempPath(), "sfs2x_standin_http");
				Directory.CreateDirectory(Path.Combine(httpFolder, "images_profil_avatars"));
				if (httpTried)
					return;
				httpTried = true;
				try
				{
					listener = new HttpListener();
					listener.Prefixes.Add("http://127.0.0.1:" + HttpPort + "/");
					listener.Start();
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine("[Sfs2X] HTTP side not started on port " + HttpPort + ": " + ex.Message);
					listener = null;
					return;
				}
				new Thread(HttpLoop) { IsBackground = true, Name = "Sfs2X HTTP" }.Start();
			}
		}

		static void EnsureHttp()
		{
			if (!httpTried)
				StartHttp();
		}

		static void HttpLoop()
		{
			while (true)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
			}
		}

		static void Serve(HttpListenerContext ctx)
		{
			HttpListenerResponse resp = ctx.Response;
			try
			{
				string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
				string folder = httpFolder;
				byte[] body = null;
				// Only the path and method are matched: the sessHashId in the query is never read,
				// so an upload is stored even when no client is connected. SmartFoxServer 2X
				// accepts an upload only from a logged-in session named by that hash.
				if (ctx.Request.HttpMethod == "POST" && path == "BlueBox/SFS2XFileUpload")
				{
					MemoryStream ms = new MemoryStream();
					ctx.Request.InputStream.CopyTo(ms);
					body = Encoding.ASCII.GetBytes(SaveUpload(ctx.Request.ContentType, ms.ToArray(), folder) ? "OK" : "No file");
				}
				else if (ctx.Request.HttpMethod == "GET" && (path.StartsWith("images_profil_avatars/") || path.StartsWith("assetbundles/")) && !path.Contains(".."))
				{
					string file = Path.Combine(folder, path);
					if (File.Exists(file))
						body = File.ReadAllBytes(file);
				}
				if (body == null)
				{
					resp.StatusCode = 404;
					body = Encoding.ASCII.GetBytes("Not found");
				}
				resp.ContentLength64 = body.Length;
				resp.OutputStream.Write(body, 0, body.Length);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("[Sfs2X] HTTP error: " + ex.Message);
			}
			finally
			{
				try { resp.Close(); } catch (Exception) { }
			}
		}

		// multipart/form-data: finds the part named theFile and writes it under images_profil_avatars/<filename>.
		static bool SaveUpload(string contentType, byte[] body, string folder)
		{
			Match m = Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)\"?");
			if (!m.Success)
				return false;
			byte[] delim = Encoding.ASCII.GetBytes("--" + m.Groups[1].Value);
			byte[] next = Encoding.ASCII.GetBytes("\r\n--" + m.Groups[1].Value);
			byte[] blank = Encoding.ASCII.GetBytes("\r\n\r\n");
			int pos = IndexOf(body, delim, 0);
			while (pos >= 0)
			{
				int start = pos + delim.Length;
				if (start + 1 >= body.Length || (body[start] == '-' && body[start + 1] == '-'))
					break;
				int headEnd = IndexOf(body, blank, start);
				if (headEnd < 0)
					break;
				string head = Encoding.UTF8.GetString(body, start, headEnd - start);
				int dataStart = headEnd + blank.Length;
				int end = IndexOf(body, next, dataStart);
				if (end < 0)
					break;
				Match name = Regex.Match(head, ";\\s*name=\"?([^\";\\r\\n]+)\"?");
				Match file = Regex.Match(head, ";\\s*filename=\"?([^\";\\r\\n]+)\"?");
				if (name.Success && name.Groups[1].Value == "theFile" && file.Success)
				{
					byte[] data = new byte[end - dataStart];
					Array.Copy(body, dataStart, data, 0, data.Length);
					string dir = Path.Combine(folder, "images_profil_avatars");
					Directory.CreateDirectory(dir);
					File.WriteAllBytes(Path.Combine(dir, Path.GetFileName(file.Groups[1].Value)), data);
					return true;
				}
				pos = end + 2;
			}
			return false;
		}

		static int IndexOf(byte[] hay, byte[] needle, int from)
		{
			for (int i = from; i <= hay.Length - needle.Length; i++)
			{
				int j = 0;
				while (j < needle.Length && hay[i + j] == needle[j])
					j++;
				if (j == needle.Length)
					return i;
			}
			return -1;
		}
	}
}
