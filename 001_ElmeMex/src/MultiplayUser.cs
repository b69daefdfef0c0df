/*
 * Holds one multiplayer participant: the server's user record, defence, regame, winner and offline
 * flags, and the fish caught, kept for the result screen.
 */
using System.Collections.Generic;
using ElmeMex.Game.BigFish2;

public class MultiplayUser
{
	public DeleUser serverUserInfo;
	
	public bool bDefenceON;
	public uint defenceFromSN;
	
	public bool bRegame;
	public bool bWinner;
	public bool bOffline;
	
	public List<CaughtFish> listCaughtFish; // for Show Result
	
	public MultiplayUser( DeleUser serverUserInfo_ )
	{
		serverUserInfo = serverUserInfo_;
		
		// for Show Result
		listCaughtFish = new List<CaughtFish>();
	}
}
