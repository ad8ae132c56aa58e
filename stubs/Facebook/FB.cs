// Stand-in for the social SDK (Facebook): a plain sign-in stand-in with one user, whose name, id and
// friends the host or a test may set. Every callback comes on a later frame.
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
}

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }
	public FBResult(string text, string error = null) { Text = text; Error = error; }
}

public static class FB
{
	public static string UserName = "Stand-in Player";
	public static string UserId = "100001";
	public static readonly Dictionary<string, string> Friends = new Dictionary<string, string>();
	public static bool IsLoggedIn { get; private set; }

	internal static void Reset()
	{
		UserName = "Stand-in Player";
		UserId = "100001";
		Friends.Clear();
		IsLoggedIn = false;
	}

	static void Answer(FacebookDelegate callback, object reply)
	{
		string text = JsonSerializer.Serialize(reply, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
		Engine.Later(() => { if (callback != null) callback(new FBResult(text)); });
	}

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
	{
		Engine.Later(() => onInitComplete());
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		IsLoggedIn = true;
		Answer(callback, new { user_id = UserId });
	}

	public static void Logout() { IsLoggedIn = false; }

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback)
	{
		if (query.StartsWith("/me/friends"))
			Answer(callback, new { data = Friends.Select(f => new { id = f.Key, name = f.Value }) });
		else
			Answer(callback, new { name = UserName, id = UserId });
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
		string picture, string mediaSource, string actionName, string actionLink, string reference,
		Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		Answer(callback, new { posted = linkName, caption = linkCaption, description = linkDescription, link });
	}

	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds,
		int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		Answer(callback, new { request = message, title });
	}
}
