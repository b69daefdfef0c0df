/*
 * Pairs a Facebook ID string with a DateTime value.
 */
using System;

public class BF2FacebookInviteInfo
{
	public	string		facebookID;
	public	DateTime	dateTime;	
}
