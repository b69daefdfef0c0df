/*
 * Holds the cached ranking of one stage for a top-ranker tab and a friend tab, plus a record
 * carrying the arguments of one ranking request. StageRankingData.Save writes every field without
 * a version, while Load branches on the reader's CurrentVersion, which the code opening the file
 * pushes. Only a version of 3 or later lines up with everything Save writes. The player's own
 * entries are not stored; Load finds them again by matching nicknames against the current user
 * name.
 */
using System.IO;

#region Rank

public class StageRankingData
{
	// 데이터를 받아 놓은 시간.
	// 데이터가 로딩되지 않은 경우에도 데이터 첫 로딩 시간으로 저장된다.
	public System.DateTime lastUpdatedTime;

	public uint stageID;

	// 최초에 요청하는지 체크하기 위한 변수.
	// 서버로부터 정상적으로 1개로 받았다면 true, 전혀 넘어온 개수가 없다면 false이어야 한다.
	// 최초 요청하지 않았다고 해도 false이다.
	public bool bFromServerLoaded;
	
	// 서버에서 Ranking 26위 이상 업로드한 사람의 수.
	public byte topRankerCnt;

	// 👍Friend 탭의 패킷.
	public CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo friendMyInfo;
	/// <summary>
	/// Not serialized, so a loaded object keeps 0.
	/// </summary>
	public uint fromFriendRank = 0;
	/// <summary>
	/// Starts as an empty array rather than null, so Save can write a length of 0 before any server
	/// data arrives.
	/// </summary>
	public CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[] friendRankInfo = new CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[] {};

	// 👍Top Ranker 탭의 패킷.
	public CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo myInfo;
	/// <summary>
	/// Not serialized, so a loaded object keeps 0.
	/// </summary>
	public uint fromRank = 0;
	public CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[] rankInfo = new CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[] {};

	public StageRankingData (uint stageID_)
	{
		stageID = stageID_;
	}

	/// <summary>
	/// The field order and types must match Load's reads one for one; myInfo and friendMyInfo are
	/// never written.
	/// </summary>
	public void Save (BinaryWriter binaryWriter)
	{
		// Top Ranker Tap.
		binaryWriter.Write (lastUpdatedTime.Ticks);
		binaryWriter.Write (stageID);
		binaryWriter.Write (topRankerCnt);

		binaryWriter.Write (rankInfo.Length);
		foreach (CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo info in rankInfo) {
			binaryWriter.Write (info.m_rankMode);
			binaryWriter.Write (info.m_userSN);
			binaryWriter.Write (info.m_ranking);
			binaryWriter.Write (info.m_nickname);
			binaryWriter.Write (info.m_param1);
			binaryWriter.Write (info.m_score);
			binaryWriter.Write (info.m_scoreParam);
		}

		// Friend Tap.
		binaryWriter.Write (friendRankInfo.Length);
		foreach (CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo info in friendRankInfo) {
			binaryWriter.Write (info.m_rankMode);
			binaryWriter.Write (info.m_userSN);
			binaryWriter.Write (info.m_ranking);
			binaryWriter.Write (info.m_nickname);

			// buddyList에서는 가끔 null데이터가 들어가면 GPM에 업로드가 되지 않고 에러코드 32를 리턴한다. 방어코드
			if (info.m_param1 == null)
				info.m_param1 = string.Empty;
			
			// The null is replaced on the held object itself, not only in the written data.
			binaryWriter.Write (info.m_param1);
			binaryWriter.Write (info.m_score);
			binaryWriter.Write (info.m_scoreParam);
		}
	}
	
	public void Load (SEBinaryReader binaryReader)
	{
		// Top Ranker Tap.
		lastUpdatedTime = new System.DateTime (binaryReader.ReadInt64 ());
		stageID = binaryReader.ReadUInt32 ();
		
		// Files below version 2 have no count byte, so topRankerCnt keeps its previous value.
		if (binaryReader.CurrentVersion >= 2)
			topRankerCnt = binaryReader.ReadByte ();

		// Reallocated from the stored length; a length of 0 gives an empty array.
		rankInfo = new CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[binaryReader.ReadInt32 ()];
		for (int i=0; i<rankInfo.Length; i++) {
			rankInfo [i] = new CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo ();
			
			rankInfo [i].m_rankMode = binaryReader.ReadByte ();
			rankInfo [i].m_userSN = binaryReader.ReadUInt32 ();
			rankInfo [i].m_ranking = binaryReader.ReadUInt32 ();
			rankInfo [i].m_nickname = binaryReader.ReadString ();
			rankInfo [i].m_param1 = binaryReader.ReadString ();
			rankInfo [i].m_score = binaryReader.ReadUInt32 ();
			rankInfo [i].m_scoreParam = binaryReader.ReadUInt32 ();
			
			// Needs UserProfileInfo.shared to be set; if several entries share the user's
			// nickname, the last one read wins.
			if (UserProfileInfo.shared.GetUserName ().Equals (rankInfo [i].m_nickname)) {
				myInfo = rankInfo [i];
			}
		}

		// Friend Tap.
		if (binaryReader.CurrentVersion >= 3) {
			friendRankInfo = new CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[binaryReader.ReadInt32 ()];
			for (int i=0; i<friendRankInfo.Length; i++) {
				friendRankInfo [i] = new CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo ();
				
				friendRankInfo [i].m_rankMode = binaryReader.ReadByte ();
				friendRankInfo [i].m_userSN = binaryReader.ReadUInt32 ();
				friendRankInfo [i].m_ranking = binaryReader.ReadUInt32 ();
				friendRankInfo [i].m_nickname = binaryReader.ReadString ();
				friendRankInfo [i].m_param1 = binaryReader.ReadString ();
				friendRankInfo [i].m_score = binaryReader.ReadUInt32 ();
				friendRankInfo [i].m_scoreParam = binaryReader.ReadUInt32 ();
				
				if (UserProfileInfo.shared.GetUserName ().Equals (friendRankInfo [i].m_nickname)) {
					friendMyInfo = friendRankInfo [i];
				}
			}
		}
	}
}

/// <summary>
/// The constructor copies each argument to its field unchanged; the class has no other behaviour.
/// </summary>
public class RequestStageRankingAction
{
	public uint stageID;
	public byte topRankerCnt;
	public StageRanking_RequestInterface obj;
	public bool bWaitingResponse;
	public bool bIgnoreCache;

	public RequestStageRankingAction (uint stageID_, byte topRankerCnt_, StageRanking_RequestInterface obj_, bool bWaitingResponse_, bool bIgnoreCache_)
	{
		stageID = stageID_;
		obj = obj_;
		topRankerCnt = topRankerCnt_;
		bWaitingResponse = bWaitingResponse_;
		bIgnoreCache = bIgnoreCache_;
	}
}

#endregion
