using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local notifications: messages the device shows at a set time while the game is not in front.
/// This machine has no notification centre, so they are kept here. When the game comes back to
/// the front, the ones whose time has passed count as shown; a fish life one among them starts
/// the fish life event (SENotificationManager.bFishLifeEventOn).
/// </summary>
public class SENotification : MonoBehaviour
{
	public static SENotification shared = null;

	public class LocalNotification
	{
		public DateTime						dateTimeUTC;
		public string						strTitle;
		public string						strMessage;
		public enLOCAL_NOTIFICATION_TYPE	notificationType;
	}

	List<LocalNotification> listNotification = new List<LocalNotification>();

	void Awake()
	{
		shared = this;
		DontDestroyOnLoad(gameObject);
	}

	public void LocalNotificationAtUTCTime(DateTime dateTimeUTC, string strTitle, string strMessage, enLOCAL_NOTIFICATION_TYPE notificationType)
	{
		LocalNotification notification = new LocalNotification();
		notification.dateTimeUTC = dateTimeUTC;
		notification.strTitle = strTitle;
		notification.strMessage = strMessage;
		notification.notificationType = notificationType;
		listNotification.Add(notification);
	}

	public void RemoveAllNotification()
	{
		listNotification.Clear();
	}

	void OnApplicationPause(bool bPause)
	{
		if (bPause)
			return;

		DateTime now = SEDateTime.UtcNow;
		for (int i = listNotification.Count - 1; i >= 0; i--)
		{
			if (listNotification[i].dateTimeUTC > now)
				continue;

			if (listNotification[i].notificationType == enLOCAL_NOTIFICATION_TYPE.FISH_LIFE && SENotificationManager.shared != null)
				SENotificationManager.shared.bFishLifeEventOn = true;
			listNotification.RemoveAt(i);
		}
	}

	void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit)
			return;

		shared = null;
	}
}
