// Stand-in for the game engine's web download (UnityEngine.WWW): an http(s) address is read from the
// folder named by the WWW_ROOT variable, as $WWW_ROOT/<host>/<path>, and completes a second later.
using System;
using System.IO;
using System.Text;
using System.Web;

namespace UnityEngine
{
	public class WWW
	{
		readonly float start;
		readonly int startFrame;
		readonly byte[] data;
		readonly string failure;
		readonly string url;

		public WWW(string url)
		{
			this.url = url;
			start = Time.realtimeSinceStartup;
			startFrame = Engine.frameCount;
			string root = Environment.GetEnvironmentVariable("WWW_ROOT");
			var uri = new Uri(url);
			string path = string.IsNullOrEmpty(root) ? null : Path.Combine(root, uri.Host, uri.AbsolutePath.TrimStart('/'));
			if (path != null && File.Exists(path)) data = File.ReadAllBytes(path);
			else failure = "404 Not Found: " + url;
		}

		// A second of real time to arrive, and never within the frame that asked.
		public float progress { get { return Mathf.Min(1f, Time.realtimeSinceStartup - start); } }
		public bool isDone { get { return progress >= 1f && Engine.frameCount > startFrame; } }
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return isDone && data != null ? data : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(64, 64);
				LoadImageIntoTexture(t);
				return t;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex) { tex.name = url; }

		public static string EscapeURL(string s) { return HttpUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return HttpUtility.UrlDecode(s); }
	}
}
