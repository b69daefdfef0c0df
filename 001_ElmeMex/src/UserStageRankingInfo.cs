using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using ElmeMex.Game.BigFish2;

/// <summary>
/// Stage leaderboards of the single game: the top rankers and the player's friends, fetched from
/// the ranking server and kept per stage in memory and in a local file. Requests are answered one
/// at a time in order; a fresh cached board answers at once unless the caller asks to bypass it.
/// </summary>
public class UserStageRankingInfo : BFPacketHandler
{
	const int		FILE_VERSION = 3;
	// A board younger than this answers from the cache.
	const double	CACHE_MINUTES = 10;

	public static UserStageRankingInfo shared = null;

	Dictionary<uint, StageRankingData>	dicRankingData = new Dictionary<uint, StageRankingData>();
	List<RequestStageRankingAction>		listRequest = new List<RequestStageRankingAction>();
	RequestStageRankingAction			currentRequest;
	// 1 while the top rankers are asked for, 2 while the friends are.
	int									requestStep;

	protected override void Awake()
	{
		base.Awake();
		shared = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Never null: a stage without a board gets an empty one.
	/// </summary>
	public StageRankingData GetStageRankingDataFromCache(uint stageID)
	{
		StageRankingData data;
		if(dicRankingData.TryGetValue(stageID, out data))
		{
			return data;
		}
		data = new StageRankingData(stageID);
		LoadFromLocal(data);
		dicRankingData[stageID] = data;
		return data;
	}

	/// <summary>
	/// Makes the next request for the stage go to the server. The old rows stay, so the rank held
	/// before can still be compared.
	/// </summary>
	public void DeleteCachingDATA(uint stageID)
	{
		StageRankingData data = GetStageRankingDataFromCache(stageID);
		data.bFromServerLoaded = false;
		data.lastUpdatedTime = new DateTime(0);
	}

	/// <summary>
	/// Drops the requests of obj; an answer already on its way is not delivered.
	/// </summary>
	public void RemoveRequest(StageRanking_RequestInterface obj)
	{
		listRequest.RemoveAll(request => request.obj == obj);
		if(currentRequest != null && currentRequest.obj == obj)
		{
			currentRequest.obj = null;
		}
	}

	/// <summary>
	/// obj.Result gets the board of stageID with at least topRankerCnt top rankers. With
	/// bWaitingResponse the waiting indicator shows while the server is asked.
	/// </summary>
	public void RequestStageRankingData(uint stageID, bool bWaitingResponse, byte topRankerCnt, StageRanking_RequestInterface obj, bool bIgnoreCache = false)
	{
		StageRankingData data = GetStageRankingDataFromCache(stageID);
		if(bIgnoreCache == false && data.bFromServerLoaded && data.topRankerCnt >= topRankerCnt
			&& (SEDateTime.UtcNow - data.lastUpdatedTime).TotalMinutes < CACHE_MINUTES)
		{
			obj.Result(false, data);
			return;
		}
		listRequest.Add(new RequestStageRankingAction(stageID, Math.Max((byte)1, topRankerCnt), obj, bWaitingResponse, bIgnoreCache));
		if(currentRequest == null)
		{
			RequestNext();
		}
	}

	void RequestNext()
	{
		if(listRequest.Count == 0)
		{
			return;
		}
		currentRequest = listRequest[0];
		listRequest.RemoveAt(0);
		RequestIfLogin(requestSend_GetMapRanking);
	}

	bool requestSend_GetMapRanking(bool bConnect)
	{
		if(bConnect == false)
		{
			Deliver(false);
			return false;
		}
		if(currentRequest.bWaitingResponse)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.GET_MAP_RANKING);
		}
		requestStep = 1;
		BFProxyServer.shared.Server.GetMapRanking(currentRequest.stageID, currentRequest.topRankerCnt);
		return true;
	}

	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);
		if(currentRequest == null)
		{
			return;
		}

		switch(code)
		{
		case NOTIFY_EVENT_CODE.GET_MAP_RANKING:
			if(requestStep != 1)
				break;
			if(currentRequest.bWaitingResponse)
			{
				GUIGlobalWaitingServerResponse.Shared().PopResponse(NOTIFY_EVENT_CODE.GET_MAP_RANKING);
			}
			if(retCode != 0)
			{
				Deliver(false);
				break;
			}
			SetTopRankers((CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[])param1);
			RequestFriends();
			break;

		case NOTIFY_EVENT_CODE.GET_USER_RANKING:
			if(requestStep != 2)
				break;
			if(currentRequest.bWaitingResponse)
			{
				GUIGlobalWaitingServerResponse.Shared().PopResponse(NOTIFY_EVENT_CODE.GET_USER_RANKING);
			}
			if(retCode == 0)
			{
				SetFriends((CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[])param1);
			}
			Deliver(true);
			break;

		case NOTIFY_EVENT_CODE.DISCONNECT_FROM_PRILEVIK:
		case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
			if(requestStep == 0)
				break;
			if(currentRequest.bWaitingResponse)
			{
				GUIGlobalWaitingServerResponse.Shared().PopResponse(requestStep == 1 ? NOTIFY_EVENT_CODE.GET_MAP_RANKING : NOTIFY_EVENT_CODE.GET_USER_RANKING);
			}
			Deliver(requestStep == 2);
			break;
		}
	}

	void SetTopRankers(CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[] infos)
	{
		StageRankingData data = GetStageRankingDataFromCache(currentRequest.stageID);
		// The rank held so far is what a changed rank is shown against.
		data.fromRank = data.myInfo != null ? data.myInfo.m_ranking : 0;
		data.rankInfo = infos;
		data.myInfo = FindMine(infos);
		data.topRankerCnt = currentRequest.topRankerCnt;
		data.bFromServerLoaded = true;
		data.lastUpdatedTime = SEDateTime.UtcNow;
	}

	/// <summary>
	/// Asks for the player's and the friends' rows on the stage.
	/// </summary>
	void RequestFriends()
	{
		List<uint> userSNs = new List<uint>();
		userSNs.Add(BFProxyServer.shared.Server.Me.UserSN);
		foreach(uint friendSN in BFProxyServer.shared.Server.Me.FriendGroup.Friends.Keys)
		{
			userSNs.Add(friendSN);
		}
		if(currentRequest.bWaitingResponse)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.GET_USER_RANKING);
		}
		requestStep = 2;
		BFProxyServer.shared.Server.GetUserRanking(RANK_MODE.SINGLE, currentRequest.stageID, userSNs);
	}

	void SetFriends(CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[] infos)
	{
		StageRankingData data = GetStageRankingDataFromCache(currentRequest.stageID);
		data.fromFriendRank = data.friendMyInfo != null ? data.friendMyInfo.m_ranking : 0;
		Array.Sort(infos, (a, b) => a.m_ranking.CompareTo(b.m_ranking));
		data.friendRankInfo = infos;
		data.friendMyInfo = FindMine(infos);
	}

	static CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo FindMine(CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[] infos)
	{
		foreach(CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo info in infos)
		{
			if(UserProfileInfo.shared.GetUserName().Equals(info.m_nickname))
			{
				return info;
			}
		}
		return null;
	}

	void Deliver(bool bFromServer)
	{
		RequestStageRankingAction request = currentRequest;
		currentRequest = null;
		requestStep = 0;
		bWaitingResponse = false;

		StageRankingData data = GetStageRankingDataFromCache(request.stageID);
		if(bFromServer)
		{
			SaveToLocal(data);
		}
		if(request.obj != null)
		{
			request.obj.Result(bFromServer, data);
		}
		RequestNext();
	}

	void SaveToLocal(StageRankingData data)
	{
		if(AccountInfo.shared.AccountType == enACCOUNT_TYPE.NONE)
		{
			return;
		}
		Cryptography.EncryptAndWrite(binaryWriter =>
		{
			binaryWriter.Write(FILE_VERSION);
			data.Save(binaryWriter);
			return true;
		}, BF2FilePath.GetUserStageRankingPath(AccountInfo.shared.GetAccountFileID(), data.stageID));
	}

	void LoadFromLocal(StageRankingData data)
	{
		string strPath = BF2FilePath.GetUserStageRankingPath(AccountInfo.shared.GetAccountFileID(), data.stageID);
		SEBinaryReader binaryReader;
		if(File.Exists(strPath) == false || Cryptography.DecryptFile(out binaryReader, strPath) == false)
		{
			return;
		}
		try
		{
			binaryReader.PushCurrentVersion(binaryReader.ReadInt32());
			data.Load(binaryReader);
			binaryReader.PopCurrentVersion();
		}
		catch(EndOfStreamException)
		{
			Debug.LogError("UserStageRankingInfo LoadFromLocal Failed! " + strPath);
		}
		binaryReader.Close();
	}

	protected override void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
		{
			return;
		}
		base.OnDestroy();
		shared = null;
	}
}
