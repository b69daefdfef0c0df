/*
 * Holds one friend's profile, point totals, online flag and per-map points, and turns them into a
 * SimpleStream record and back in the same field order. The internal constructor builds the user's
 * own entry from User data. It takes map points either from the aquarium totals or from the stage
 * the server has loaded. The Update methods patch single fields as notices arrive.
 */
using System;
using CyleDor.Foundation.Network.NWI.SimpleStream;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// A friend in the user's FriendGroup, with whether the friend is online.
	/// </summary>
	public class FriendInfo : SimpleStreamSerializable
	{
		/// <summary>
		/// The map code whose points are the aquarium's.
		/// </summary>
		const uint MAP_AQUARIUM = 1;

		ProxyServer m_server;

		public FriendInfo() : base(17993, 1, 1)
		{
			FriendUserInfo = new FriendUserInfo();
		}

		/// <summary>
		/// The user's own entry, for ranking the user among friends on one map.
		/// </summary>
		internal FriendInfo(User me, uint mapCode, ProxyServer server) : this()
		{
			m_server = server;
			FriendUserInfo.m_userSN = me.UserSN;
			FriendUserInfo.m_userID = me.UserID;
			FriendUserInfo.m_nickname = me.Nickname;
			FriendUserInfo.m_level = me.Level;
			FriendUserInfo.m_countryCode = me.CountryCode;
			FriendUserInfo.m_pointSingle = me.PointSingle;
			FriendUserInfo.m_pointMulti = me.PointMulti;
			FriendUserInfo.m_pointAqua = me.PointAqua;
			PointMap points = new PointMap();
			Stage stage;
			if (mapCode == MAP_AQUARIUM)
			{
				// On the aquarium map, Point1 is aquarium points plus popularity and Point2 is
				// popularity alone. For example, PointAqua 120 and Popularity 30 give Point1 150
				// and Point2 30.
				points.Point1 = (uint)(me.PointAqua + me.Popularity);
				points.Point2 = (uint)me.Popularity;
			}
			else if (server != null && server.StageBox != null && server.StageBox.Stages.TryGetValue(mapCode, out stage))
			{
				points.Point1 = stage.MapPoint;
			}
			FriendUserInfo.m_mapPoints[mapCode] = points;
		}

		public FriendUserInfo FriendUserInfo { get; private set; }

		public bool IsOnline { get; private set; }

		internal void SetServer(ProxyServer server)
		{
			m_server = server;
		}

		internal void UpdateOnline(bool isOnline)
		{
			IsOnline = isOnline;
		}

		internal void UpdatePointMap(uint mapCode, uint point1, uint point2)
		{
			FriendUserInfo.m_mapPoints[mapCode] = new PointMap() { Point1 = point1, Point2 = point2 };
		}

		/// <summary>
		/// Field order: SN, ID, nickname, level, country, the three point totals, online flag, then
		/// a two-byte count of map points (map code, point 1, point 2).
		/// </summary>
		protected override bool OnSerialize(SerializableEncoder encoder, SimpleStream stream)
		{
			try
			{
				FriendUserInfo info = FriendUserInfo;
				encoder.Encode4(info.m_userSN);
				encoder.EncodeString(info.m_userID);
				encoder.EncodeString(info.m_nickname);
				encoder.Encode1(info.m_level);
				encoder.Encode2(info.m_countryCode);
				encoder.Encode8(info.m_pointSingle);
				encoder.Encode8(info.m_pointMulti);
				encoder.Encode8(info.m_pointAqua);
				encoder.Encode1((byte)(IsOnline ? 1 : 0));
				// The map count is cast to two bytes, matching the two-byte count that
				// OnDeSerialize reads.
				encoder.Encode2((ushort)info.m_mapPoints.Count);
				foreach (var v in info.m_mapPoints)
				{
					encoder.Encode4(v.Key);
					encoder.Encode4(v.Value.Point1);
					encoder.Encode4(v.Value.Point2);
				}
				encoder.CheckFunction();
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		protected override bool OnDeSerialize(SerializableDecoder decoder, SimpleStream stream)
		{
			try
			{
				// Fields go into a fresh FriendUserInfo, which replaces the current one once every
				// read has succeeded and before the validity check. IsOnline, however, is set
				// partway through.
				FriendUserInfo info = new FriendUserInfo();
				info.m_userSN = decoder.Decode4();
				info.m_userID = decoder.DecodeString();
				info.m_nickname = decoder.DecodeString();
				info.m_level = decoder.Decode1();
				info.m_countryCode = decoder.Decode2();
				info.m_pointSingle = decoder.Decode8();
				info.m_pointMulti = decoder.Decode8();
				info.m_pointAqua = decoder.Decode8();
				IsOnline = decoder.Decode1() > 0;
				for (int i = decoder.Decode2(); i > 0; --i)
				{
					uint mapCode = decoder.Decode4();
					info.m_mapPoints[mapCode] = new PointMap() { Point1 = decoder.Decode4(), Point2 = decoder.Decode4() };
				}
				FriendUserInfo = info;
			}
			catch (Exception)
			{
				return false;
			}
			// After a clean read, the decoder's own validity check decides the result.
			return decoder.IsValid();
		}
	}
}
