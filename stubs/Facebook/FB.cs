// Stand-in for the social SDK (Facebook): a plain sign-in stand-in with one user, whose name, id and
// friends come from FB_USER and FB_FRIENDS or a test. Every callback comes on a later frame.
using System;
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
	public static string UserName, UserId;
	public static readonly Dictionary<string, string> Friends = new Dictionary<string, string>();
	public static bool IsLoggedIn { get; private set; }

	static FB() { Reset(); }

	/// <summary>The user is FB_USER ("id name") and the friends FB_FRIENDS ("id name;id name") when set.</summary>
	internal static void Reset()
	{
		var user = (Environment.GetEnvironmentVariable("FB_USER") ?? "100001 Stand-in Player").Split(' ', 2);
		UserId = user[0];
		UserName = user[1];
		Friends.Clear();
		foreach (var friend in (Environment.GetEnvironmentVariable("FB_FRIENDS") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries).Select(f => f.Split(' ', 2)))
			Friends[friend[0]] = friend[1];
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

	/// <summary>
	/// Login succeeds at once without a dialog and sets IsLoggedIn before the callback; the real
	/// SDK shows a login dialog the user can cancel.
	/// </summary>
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
		// Nothing is posted, and the reply only echoes the link fields, where the real SDK opens a
		// feed dialog.
		Answer(callback, new { posted = linkName, caption = linkCaption, description = linkDescription, link });
	}

	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds,
		int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		Answer(callback, new { request = message, title });
	}
}
