/*
 * Defines two wire-serializable friend-list objects: a list of requested friend IDs, and the
 * friend group that holds friends keyed by user serial number and embeds one such request list. In
 * both, the count is written first and then each entry. The group also keeps a server reference
 * and the local user. SetServer passes the server to each friend present at that moment, and
 * GetRankedFriends uses both the server and the local user to build a sorted list that includes
 * the local user.
 */
using System;
using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI;
using CyleDor.Foundation.Network.NWI.SimpleStream;
using CyleDor.Foundation;
using System.Linq;
namespace ElmeMex.Game.BigFish2
{
	public class FriendRequest: SimpleStreamSerializable
	{
		/// <summary>
		/// Filled only by OnDeSerialize and read through FriendIDs, which returns this same list,
		/// not a copy.
		/// </summary>
		List< string > m_friendIDs = new List<string>();
		public FriendRequest() : base(18002, 1, 1)
		{
		}
		
		protected override bool OnSerialize( SerializableEncoder encoder, SimpleStream stream )
		{
			try
			{
				// Wire layout: a 2-byte count followed by one encoded string per ID.
				ushort cnt = (ushort)m_friendIDs.Count;
				encoder.Encode2( cnt );
				foreach( var v in m_friendIDs )
				{
					encoder.EncodeString( v );
				}
				encoder.CheckFunction();
			}
			catch( Exception )
			{
				return false;
			}
			return true;
		}
		
		protected override bool OnDeSerialize( SerializableDecoder decoder, SimpleStream stream )
		{
			try
			{
				// Cleared first so that decoding into a reused instance replaces the old IDs
				// instead of adding to them.
				m_friendIDs.Clear();
				ushort cnt = decoder.Decode2();
				for( ushort i = 0; i < cnt; ++i )
				{
					m_friendIDs.Add( decoder.DecodeString() );
				}				
			}
			catch( Exception )
			{
				return false;
			}
			
			return decoder.IsValid();
		}
		
		public List< string > FriendIDs { get { return m_friendIDs; } }
	};
	
	
	public class FriendGroup : SimpleStreamSerializable
	{
		ProxyServer m_server;
		User m_mine;
		/// <summary>
		/// Keyed by each friend's UserSN, so two friends with the same serial number cannot both be
		/// stored.
		/// </summary>
		Dictionary< uint, FriendInfo > m_friends = new Dictionary<uint, FriendInfo>();
		FriendRequest m_requestedFriends = new FriendRequest();
		public FriendGroup() : base(17987, 1, 1)
		{
		}
		
		protected override bool OnSerialize( SerializableEncoder encoder, SimpleStream stream )
		{
			try
			{
				ushort cnt = (ushort)m_friends.Count;
				encoder.Encode2( cnt );
				foreach( var v in m_friends )
				{
					// Each FriendInfo writes itself straight onto the shared stream after the
					// count, and the request list follows it, so the decoder must read in this
					// same order.
					v.Value.Serialize( stream );
				}
				
				m_requestedFriends.Serialize( stream );
				encoder.CheckFunction();
			}
			catch( Exception )
			{
				return false;
			}
			return true;
		}
		
		protected override bool OnDeSerialize( SerializableDecoder decoder, SimpleStream stream )
		{
			try
			{
				m_friends.Clear();
				ushort cnt = decoder.Decode2();
				for( ushort i = 0; i < cnt; ++i )
				{
					FriendInfo fi = new FriendInfo();
					fi.DeSerialize( stream );
					// A repeated UserSN makes Add throw, and the catch then makes the whole decode
					// return false.
					m_friends.Add( fi.FriendUserInfo.UserSN, fi );
				}
				
				m_requestedFriends.DeSerialize( stream );
			}
			catch( Exception )
			{
				return false;
			}			
			return decoder.IsValid();
		}		
		
		public Dictionary<uint, FriendInfo> Friends { get { return m_friends; } }
		
		/// <summary>
		/// Returns a copy, so callers cannot change the stored request list through it.
		/// </summary>
		public List< string > RequestedFriendIDs { get { return  new List<string>( m_requestedFriends.FriendIDs.ToArray() ); } }
			
		internal void SetMe( User me )
		{
			m_mine = me;
		}
		
		// internal : ProxyServer에 의해 관리된다. 외부에서 마음대로 접근하지 못하게한다.
		// 외부에서 접근하려면 들어온 요청에 대해서 ProxyServer에 커멘드를 통해 접근하여 이부분을 수정해달라고 요청해야한다.
		internal void SetServer( ProxyServer server )
		{
			// The server is passed only to friends present when this runs; entries added later
			// through AddFriendInfo do not get it here.
			m_server = server;
			foreach( var v in m_friends )
			{
				v.Value.SetServer( server );
			}
		}
		
		internal void AddFriendInfo( FriendInfo fi )
		{
			// Throws if a friend with the same UserSN is already stored.
			m_friends.Add( fi.FriendUserInfo.UserSN, fi );		
		}
	
		internal void UpdateOnline( uint friendSN, bool isOnline )
		{
			FriendInfo fi;
			// Updates for a serial number that is not in the group are ignored.
			if( m_friends.TryGetValue( friendSN, out fi ) )
			{
				fi.UpdateOnline( isOnline );
			}
		}
		
		internal void UpdatePointMap( uint friendSN, uint mapCode, uint point1, uint point2 )
		{
			FriendInfo fi;
			if( m_friends.TryGetValue( friendSN, out fi ))
			{
				fi.UpdatePointMap( mapCode, point1, point2 );
			}			
		}
		
		// 랭킹은 최신으로 재정렬 해야하므로 클라고 요청해야 한다. 
		public List< FriendInfo > GetRankedFriends( uint mapCode )
		{
			// Builds a new list on every call, so sorting never reorders the stored friends.
			List< FriendInfo > lst = new List<FriendInfo>();
			
			foreach( var v in Friends )
			{
				lst.Add( v.Value );
			}
			
			// 내 정보도 추가해서 정렬해줘야 한다.
			if( m_mine != null )
			{
				// The local user is wrapped in a temporary FriendInfo for the requested map and
				// sorted with the friends; it is never stored in m_friends.
				FriendInfo fi = new FriendInfo( m_mine, mapCode, m_server );

				// 일단 온라인 상태로
				fi.UpdateOnline( true );
				lst.Add( fi );
			}
			
			lst.Sort( new RankFIComp( mapCode ));
			
			return lst;
		}
	}
}
