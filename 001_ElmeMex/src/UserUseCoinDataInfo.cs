/*
 * Tracks coins spent per account and derives a shop state from two seven-day countdowns. Spending
 * 5000 or more in a cycle restarts one countdown, and spending any smaller amount restarts the
 * other. CheckShopUseCoinCycle_Day closes a cycle once 24 hours have passed since the last stamp,
 * counting down the timers that were not restarted. The state is kept in a per-account encrypted
 * file through Save and Load, whose field order must match.
 */
using UnityEngine;
using System;

public class UserUseCoinDataInfo : MonoBehaviour 
{
	public static UserUseCoinDataInfo shared = null;
    int encryptSeed = 1024768;

	long checkDateTime;
	public long	_CheckDateTime_
	{
		get{return checkDateTime;}
		set{checkDateTime = value;}
	}

	int useCoin;
	public int _UseCoin_
	{
		get{return useCoin;}
		set{useCoin = value;}
	}

	SHOP_STATE shopState;
	public SHOP_STATE _ShopState_
	{
		get
		{
			// The ANCIENT theme always reports PAST, whatever state is stored.
			if(UserProfileInfo.shared.theme == StaticUserData.THEME.ANCIENT)
				return SHOP_STATE.PAST;
			
			return shopState;
		}
		set
		{	
			shopState = value;
		}
	}
	
	private void SetInitShopUseCoin()
	{
		shopState = SHOP_STATE.NORMAL;
		useCoin = 0;
		checkDateTime = SEDateTime.UtcNow.ToBinary();
		// Seven days in ticks; the good countdown is left as it is.
		dateTimeTickNormal	= 86400L * TimeSpan.TicksPerSecond * 7;
		SaveToLocal();
	}
	
	private long GetElapseTimeTick()
	{
		// Ticks elapsed since the last cycle stamp.
		TimeSpan span = SEDateTime.UtcNow -DateTime.FromBinary(checkDateTime);
		return span.Ticks;
	}
	
	public void CheckShopUseCoinCycle_Day()
	{
		// With no saved file, the state is reset and saved instead of running a cycle.
		if(System.IO.File.Exists(BF2FilePath.GetUserUseCoinDataInfoPath(AccountInfo.shared.GetAccountFileID())) == false)
		{
			SetInitShopUseCoin();
			return;
		}
		
		long elapseTimeTick = GetElapseTimeTick();
		
		Debug.Log ("HOUR:"+(elapseTimeTick/36000000000L).ToString());
		Debug.Log ("MINUTE:"+(elapseTimeTick/600000000L).ToString());
		Debug.Log ("SECOND:"+(elapseTimeTick/10000000L).ToString());
		
		// Integer division keeps whole hours only, so 23 hours 59 minutes does not yet close a
		// cycle.
		elapseTimeTick /= 36000000000L;//By Hour
		
		if(elapseTimeTick >=24)
			UseCoinUpdateCycle();
	}
	
	void RefreshUseCoinState()
	{
		// The good countdown takes priority over normal; once both have run out, the state is BAD.
		if(dateTimeTickGood >0)
			shopState =SHOP_STATE.GOOD;
		else if(dateTimeTickNormal >0)
			shopState = SHOP_STATE.NORMAL;
		else
			shopState = SHOP_STATE.BAD;
	}
	

	long dateTimeTickGood;

	void CalculateDateTimeTickGood(long timeTick)
	{
		// Only a running countdown is reduced, and it stops at zero.
		if(dateTimeTickGood >0)
		{
			dateTimeTickGood -= timeTick;
			
			if(dateTimeTickGood <0)
				dateTimeTickGood =0;
		}
	}
	
	long dateTimeTickNormal;
	void CalculateDateTimeTickNormal(long timeTick)
	{
		if(dateTimeTickNormal >0)
		{
			dateTimeTickNormal -= timeTick;
			
			if(dateTimeTickNormal <0)
				dateTimeTickNormal =0;
		}
	}
	
	
	private void UseCoinUpdateCycle()
	{
		long elapseTimeTick = GetElapseTimeTick();

		// The tier spent this cycle restarts its own countdown while the other counts down by the
		// elapsed time. With no spending, both count down: eight idle days after a fresh seven-day
		// normal timer, with good at zero, leave the state BAD.
		if(useCoin >=5000)
		{
			dateTimeTickGood	= 86400L * TimeSpan.TicksPerSecond * 7;
			
			CalculateDateTimeTickNormal(elapseTimeTick);
			
		}
		else if(useCoin > 0)
		{
			dateTimeTickNormal = 86400L * TimeSpan.TicksPerSecond * 7;
				
			CalculateDateTimeTickGood(elapseTimeTick);

		}
		else
		{
			CalculateDateTimeTickGood(elapseTimeTick);
			
			CalculateDateTimeTickNormal(elapseTimeTick);
		}
		
		useCoin	= 0;
		checkDateTime = SEDateTime.UtcNow.ToBinary();

		RefreshUseCoinState();

		
		SaveToLocal();

	}
	
	public void	SetUseCoinResult(int useCoinNow)
	{
		// Timers restart as soon as the running total reaches a tier; this method does not save.
		useCoin += useCoinNow;
		
		if(useCoin >=5000)
		{
			dateTimeTickGood	= 86400L * TimeSpan.TicksPerSecond * 7;
		}
		else if(useCoin > 0)
		{
			dateTimeTickNormal	= 86400L * TimeSpan.TicksPerSecond * 7;
		}
		
		RefreshUseCoinState();
	}
	
	// Use this for initialization
	void Awake () 
	{
		shared = this;
		
		LoadFromLocal();
	}


	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit == true)
			return;
		
		shared=null;
	}
	


	
	public bool Save( System.IO.BinaryWriter binaryWriter )
	{
		// Written fields must stay in the order Load reads them.
		int version = 5;
		binaryWriter.Write(version);
		
		BF2FilePath.SaveModifiedTime(binaryWriter);		
		AccountInfo.shared.SaveEncryptID_PreventDataVerify(encryptSeed, binaryWriter);

		binaryWriter.Write(checkDateTime);
		binaryWriter.Write(useCoin);
		binaryWriter.Write((int)shopState);
		
		binaryWriter.Write(dateTimeTickGood);
		binaryWriter.Write(dateTimeTickNormal);

		return true;
	}
	
	public bool Load( SEBinaryReader binaryReader )
	{
		int version = binaryReader.ReadInt32();
		
		if(version >= 2)
		{
			if(BF2FilePath.LoadModifiedTime(binaryReader) == false)
				return false;
		}
		
		// A failed check returns false before any field is assigned, so the current values are
		// kept.
		if(AccountInfo.shared.LoadEncryptID_PreventDataVerify(encryptSeed, binaryReader) == false)
			return false;
		

		checkDateTime = binaryReader.ReadInt64();
		useCoin = binaryReader.ReadInt32();
		shopState = (SHOP_STATE)binaryReader.ReadInt32();
		
		if(version >= 3)
		{
			dateTimeTickGood = binaryReader.ReadInt64();
			dateTimeTickNormal = binaryReader.ReadInt64();
		}
		
		// Only version 4 files hold an extra boolean, which is read and discarded.
		if(version == 4)
		{
			//Not use
			binaryReader.ReadBoolean();
		}
			
		return true;
	}
	
	public void SaveToLocal()
	{		
		// Accounts of type NONE are never written.
		if(AccountInfo.shared.AccountType == enACCOUNT_TYPE.NONE)
			return;		
		
		if( Cryptography.EncryptAndWrite(Save, BF2FilePath.GetUserUseCoinDataInfoPath(AccountInfo.shared.GetAccountFileID())) == false )
			Debug.LogError("UserUseCoinDataInfo Write Failed!");
		else
			Debug.Log("UserUseCoinDataInfo Write Scuccess");
	}
	
	public bool LoadFromLocal()
	{
		bool bLoad = false;
		
		if(System.IO.File.Exists(BF2FilePath.GetUserUseCoinDataInfoPath(AccountInfo.shared.GetAccountFileID())) == true)
		{
			SEBinaryReader binaryReader;
			if( Cryptography.DecryptFile(out binaryReader, BF2FilePath.GetUserUseCoinDataInfoPath(AccountInfo.shared.GetAccountFileID())) == true)
			{
				if( Load(binaryReader) == true)
				{
					Debug.Log("UserUseCoinDataInfoPath LoadFromLocal Success");
					bLoad = true;
				}
				
				// Once the file has been decrypted, the reader is closed whether or not Load
				// succeeded.
				binaryReader.Close();
			}
			else
				Debug.LogError("UserUseCoinDataInfoPath LoadFromLocal Failed!");			
			
		}
		else
			Debug.Log("There is not UserUseCoinDataInfoPath");
		
		return bLoad;
	}
	
}
