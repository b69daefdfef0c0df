using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// The multiplayer requests, told apart by their code. MAKE_ROOM sends the league, map code (0
	/// lets the server choose) and room size; FIND_ROOM the match type, league, map code and room
	/// size; SET_READY the ready flag; PLAY_MULTI_END the outcome, the fish landed, the bonus and
	/// the control point; PLAY_MULTI_ITEM and ACQUIRE_MULTI_ITEM the item (and for the latter a
	/// flag). JOIN_LOBBY, LEAVE_LOBBY, EXIT_ROOM, SIGNAL_OTHERS and PLAY_MULTI_START send nothing
	/// more. The replies to MAKE_ROOM, FIND_ROOM and PLAY_MULTI_END hold the room on
	/// success.
	/// </summary>
	class MultiPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public byte						m_matchType;
		public byte						m_league;
		public uint						m_mapCode;
		public byte						m_roomSize;
		public bool						m_flag;
		public CaughtFishInMulti		m_fish;
		public uint						m_bonus;
		public uint						m_controlPoint;
		public byte						m_itemType;
		public Room						m_room;

		public MultiPacket(PACKET_CODE code)
		{
			m_code						= (uint)code;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			switch ((PACKET_CODE)m_code)
			{
			case PACKET_CODE.MAKE_ROOM:
				ossStream.Encode1(m_league);
				ossStream.Encode4(m_mapCode);
				ossStream.Encode1(m_roomSize);
				break;
			case PACKET_CODE.FIND_ROOM:
				ossStream.Encode1(m_matchType);
				ossStream.Encode1(m_league);
				ossStream.Encode4(m_mapCode);
				ossStream.Encode1(m_roomSize);
				break;
			case PACKET_CODE.SET_READY:
				ossStream.Encode1((byte)(m_flag ? 1 : 0));
				break;
			case PACKET_CODE.PLAY_MULTI_END:
				// A failed attempt has no fish and sends zeros in its place.
				CaughtFishInMulti fish = m_fish ?? new CaughtFishInMulti();
				ossStream.Encode1((byte)(m_flag ? 1 : 0));
				ossStream.Encode4(fish.FishCode);
				ossStream.Encode1(fish.FishGrade);
				ossStream.Encode4(fish.Length);
				ossStream.Encode4(fish.Weight);
				ossStream.Encode4(m_bonus);
				ossStream.Encode4(m_controlPoint);
				break;
			case PACKET_CODE.PLAY_MULTI_ITEM:
				ossStream.Encode1(m_itemType);
				break;
			case PACKET_CODE.ACQUIRE_MULTI_ITEM:
				ossStream.Encode1(m_itemType);
				ossStream.Encode1((byte)(m_flag ? 1 : 0));
				break;
			}
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS && (m_code == (uint)PACKET_CODE.MAKE_ROOM || m_code == (uint)PACKET_CODE.FIND_ROOM || m_code == (uint)PACKET_CODE.PLAY_MULTI_END))
			{
				(m_room ?? new Room(null)).Decode(issStream);
			}

			return issStream.CheckSignature();
		}
	}
}
