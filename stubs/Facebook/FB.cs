// Stands in for the Facebook SDK's FB (a sign-in service; outside the SDK's namespace, as callers
// name it). No Facebook here: initialising completes at once, and Login signs in only the user the
// host names (SignIn), with that user's friends; without one nobody is ever signed in, and every
// request answers at once with an error result, so the game's own no-Facebook paths run. A signed-in
// user's requests answer at once with JSON made from what the host gave: the user's id, the friends,
// the invitation's recipients, a new post's or photo's id. The user likes no page.
// Canvas payments answer unpaid unless a test set InAppStore.bPaid.
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public static class FB
{
	public const string strNotSignedIn = "not signed in to Facebook";

	// The user the host names (null: nobody) and that user's friends, each { id, name }.
	private static string[] strUser = null;
	private static List<string[]> listFriends = new List<string[]>();
	private static bool bLoggedIn = false;
	private static int iPosts = 0;

	/// <summary>
	/// The host names the user Login signs in (null: nobody) and that user's friends; nobody is
	/// signed in yet.
	/// </summary>
	public static void SignIn(string[] user, IEnumerable<string[]> friends)
	{
		strUser = user;
		listFriends = new List<string[]>(friends ?? new string[0][]);
		bLoggedIn = false;
		iPosts = 0;
	}

	public static bool IsLoggedIn
	{
		get { return bLoggedIn; }
	}

	public static string AccessToken
	{
		get { return bLoggedIn ? "token-" + strUser[0] : string.Empty; }
	}

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
	{
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	public static void Login(string scope, FacebookDelegate callback = null)
	{
		bLoggedIn = strUser != null;
		Answer(callback, () => "{\"user_id\":" + Quote(strUser[0]) + ",\"access_token\":" + Quote(AccessToken) + "}");
	}

	public static void Logout()
	{
		bLoggedIn = false;
	}

	public static void PublishInstall(FacebookDelegate callback = null)
	{
		Answer(callback, null);
	}

	// The graph's reads: the user ("me"), the friends ("me/friends") and a page's like ("/me/likes/PAGE").
	public static void API(string query, Enum method, FacebookDelegate callback, Dictionary<string, string> formData)
	{
		Func<string> answer = null;
		if (query.TrimStart('/') == "me")
		{
			answer = () => "{\"id\":" + Quote(strUser[0]) + ",\"name\":" + Quote(strUser[1]) + "}";
		}
		else if (query.TrimStart('/') == "me/friends")
		{
			answer = () => "{\"data\":[" + string.Join(",", listFriends.ConvertAll(f => "{\"id\":" + Quote(f[0]) + ",\"name\":" + Quote(f[1]) + "}")) + "]}";
		}
		else if (query.TrimStart('/').StartsWith("me/likes/"))
		{
			answer = () => "{\"data\":[]}";
		}
		Answer(callback, answer);
	}

	// The graph's post of a picture ("/me/photos/"): the new photo's id.
	public static void API(string query, Enum method, FacebookDelegate callback, WWWForm formData)
	{
		Answer(callback, query.Trim('/') == "me/photos" ? NewPost : null);
	}

	// The invitation's recipients come back in its "to" list.
	public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int maxRecipients, string data, string title, FacebookDelegate callback)
	{
		Answer(callback, () => "{\"request\":\"" + (++iPosts) + "\",\"to\":[" + string.Join(",", Array.ConvertAll(to ?? new string[0], Quote)) + "]}");
	}

	public static void Feed(string link = "", string linkCaption = "", string linkDescription = "", string picture = "", FacebookDelegate callback = null)
	{
		Answer(callback, NewPost);
	}

	private static string NewPost()
	{
		return "{\"id\":" + Quote(strUser[0] + "_" + (++iPosts)) + "}";
	}

	private static string Quote(string str)
	{
		return System.Text.Json.JsonSerializer.Serialize(str);
	}

	// A signed-in user's request answers with its JSON (an unknown request with an error), anyone
	// else's with not signed in.
	private static void Answer(FacebookDelegate callback, Func<string> answer)
	{
		if (callback == null)
		{
			return;
		}
		if (!bLoggedIn)
		{
			callback(new FBResult(string.Empty, strNotSignedIn));
		}
		else
		{
			callback(answer != null ? new FBResult(answer()) : new FBResult(string.Empty, "unknown request"));
		}
	}

	public static class Canvas
	{
		// A paid answer carries the signed_request field the caller reads.
		public static void Pay(string product, string action, int quantity, int quantityMin, int quantityMax, string requestId, string pricepointId, string testCurrency, FacebookDelegate callback)
		{
			if (callback == null)
			{
				return;
			}
			if (InAppStore.bPaid)
			{
				callback(new FBResult("{\"signed_request\":\"" + InAppStore.NextOrderID() + "\"}"));
			}
			else
			{
				callback(new FBResult(string.Empty, InAppStore.strUnpaid));
			}
		}
	}
}
