/*
 * Plain data holder pairing a Facebook ID string with a DateTime.
 */
using System;

public class BF2FacebookInviteInfoOld
{
	public string facebookID;
	public DateTime dateTime;
}
