// Stands in for the in-app stores the game's billing plug-ins reach (their Java classes end in
// "IAPPlugin"): the Android bridge hands those plug-ins' calls here. The store answers unpaid, the
// way a plug-in answers, by sending the result message to the object named strReceiver; only a
// test's own call may set bPaid. Facebook canvas payments read the same flag.
using UnityEngine;

public static class InAppStore
{
	public const string strUnpaid = "not paid";

	// Set only by a test: purchases then succeed.
	public static bool bPaid = false;

	// Name of the game object that receives the plug-ins' messages (the one holding the game's purchase entry point).
	public static string strReceiver = "SEInAppPurchase";

	private static int iOrder = 0;
	private static string strLastOrder = null;
	private static string strLastIapID = null;

	public static string NextOrderID()
	{
		iOrder++;
		return "standin-order-" + iOrder;
	}

	internal static bool IsStore(string className)
	{
		return className != null && className.EndsWith("IAPPlugin");
	}

	// A plug-in method call; returns what the plug-in returns (true: the request was taken).
	internal static object Call(string method, object[] args)
	{
		string strArg = (args != null && args.Length > 0) ? args[0] as string : null;
		switch (method)
		{
			case "TryPurchase":
				if (bPaid)
				{
					strLastOrder = NextOrderID();
					strLastIapID = strArg;
					// order|receipt|product, the order the game's store classes split
					Send("OnPurchaseSuccess", strLastOrder + "|" + strLastOrder + "|" + strArg);
				}
				else
				{
					Send("OnPurchaseFailed", strUnpaid);
				}
				return true;
			case "TryConsume":
				Send(bPaid ? "OnConsumeSuccess" : "OnConsumeFailed", strArg);
				return true;
			case "TryGetUsableList":
				// Nothing bought, nothing left to use.
				Send("OnUsableListSuccess", string.Empty);
				return true;
		}
		return null;
	}

	// Fields a plug-in keeps about its last purchase.
	internal static object GetStatic(string field)
	{
		switch (field)
		{
			case "lastSuccess_tr_ID":
				return strLastOrder;
			case "lastSuccess_di_ID":
				return strLastIapID;
		}
		return null;
	}

	private static void Send(string method, string msg)
	{
		GameObject go = GameObject.Find(strReceiver);
		if (go == null)
		{
			Debug.Log("InAppStore: no receiver " + strReceiver + " for " + method);
			return;
		}
		go.SendMessage(method, msg);
	}
}
