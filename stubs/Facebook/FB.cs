// Stands in for the Facebook SDK's FB (a sign-in service; outside the SDK's namespace, as callers
// name it). No Facebook here: initialising completes at once, nobody is ever signed in, and every
// request answers at once with an error result, so the game's own no-Facebook paths run.
// Canvas payments answer unpaid unless a test set InAppStore.bPaid.
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public static class FB
{
	public const string strNotSignedIn = "not signed in to Facebook";

	public static bool IsLoggedIn
	{
		get { return false; }
	}

	public static string AccessToken
	{
		get { return string.Empty; }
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
		Answer(callback);
	}

	public static void Logout()
	{
	}

	public static void PublishInstall(FacebookDelegate callback = null)
	{
		Answer(callback);
	}

	// method is the caller's HttpMethod; the stand-in answers every method alike.
	public static void API(string query, Enum method, FacebookDelegate callback, Dictionary<string, string> formData)
	{
		Answer(callback);
	}

	public static void API(string query, Enum method, FacebookDelegate callback, WWWForm formData)
	{
		Answer(callback);
	}

	public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int maxRecipients, string data, string title, FacebookDelegate callback)
	{
		Answer(callback);
	}

	public static void Feed(string link = "", string linkCaption = "", string linkDescription = "", string picture = "", FacebookDelegate callback = null)
	{
		Answer(callback);
	}

	private static void Answer(FacebookDelegate callback)
	{
		if (callback != null)
		{
			callback(new FBResult(string.Empty, strNotSignedIn));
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
