/*
 * Holds a Facebook ID together with a last-updated timestamp.
 */
using System;
using UnityEngine;

public class PrivateRequestUserProfilePictureDATA
{
	public string				facebookID;
	public DateTime				updatedTime;
}
