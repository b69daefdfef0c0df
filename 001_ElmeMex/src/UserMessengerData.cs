/*
 * Represents one messenger message, which may carry present goods, with binary Load and Write.
 * Each object built with the full constructor takes a serial number from the static local_Last_SN
 * counter. The parameterless constructor is used with Load, which fills fields by version, so
 * older records leave newer fields at their defaults. Write always emits every field, in the order
 * Load reads at version 15 and later.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class UserMessengerData
{
	public UserMessengerData()
	{
	}

	public UserMessengerData(string name_, bool bRead_, bool bTakePresentItem_, uint contentTitleID_, uint contentID_, string contentTitle_, string content_, long dateTimeTick_, MESSENGER_MESSAGETYPE messageType_, uint presentGoods_, Dictionary<uint, uint> dicGoodInfos_)
	{
		this.name = name_;
		this.bRead = bRead_;
		this.bTakePresentItem = bTakePresentItem_;
		this.contentTitleID = contentTitleID_;
		this.contentID = contentID_;
		this.contentTitle = contentTitle_;
		this.content = content_;
		this.dateTimeTick = dateTimeTick_;
		this.messageType = messageType_;
		this.presentGoods = presentGoods_;
		// A null goods dictionary becomes an empty one, so Write can always enumerate it.
		if (dicGoodInfos_ == null)
		{
			this.dicGoodInfos = new Dictionary<uint, uint>();
		}
		else
		{
			this.dicGoodInfos = dicGoodInfos_;
		}
		// This post-increments the shared counter: if local_Last_SN is 5, this message gets
		// local_sn 5 and the counter becomes 6.
		UserMessengerData userMessengerData = this;
		ulong num = UserMessengerData.local_Last_SN;
		UserMessengerData.local_Last_SN = num + 1uL;
		userMessengerData.local_sn = num;
	}

	public void Load(BinaryReader reader, int version)
	{
		this.name = reader.ReadString();
		this.bRead = reader.ReadBoolean();
		if (version >= 4)
		{
			this.bTakePresentItem = reader.ReadBoolean();
		}
		else
		{
			this.bTakePresentItem = false;
		}
		// Before version 11 the two content IDs are not stored, so they keep their current values,
		// which are 0 on a fresh object.
		if (version >= 11)
		{
			this.contentTitleID = reader.ReadUInt32();
			this.contentID = reader.ReadUInt32();
		}
		if (version >= 3)
		{
			this.contentTitle = reader.ReadString();
		}
		else
		{
			this.contentTitle = string.Empty;
		}
		this.content = reader.ReadString();
		this.dateTimeTick = reader.ReadInt64();
		this.messageType = (MESSENGER_MESSAGETYPE)reader.ReadInt32();
		this.presentGoods = reader.ReadUInt32();
		// sn arrives at version 12 and local_sn at version 14. Older records keep the existing
		// values, because Load never draws from local_Last_SN.
		if (version >= 12)
		{
			this.sn = reader.ReadUInt64();
			if (version >= 14)
			{
				this.local_sn = reader.ReadUInt64();
			}
		}
		if (version >= 15)
		{
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				uint goodsID = reader.ReadUInt32();
				uint amount = reader.ReadUInt32();
				// Entries are added to the existing dictionary, so a repeated goodsID makes
				// Dictionary.Add throw.
				this.dicGoodInfos.Add(goodsID, amount);
			}
		}
	}

	public void Write(BinaryWriter writer)
	{
		writer.Write(this.name);
		writer.Write(this.bRead);
		writer.Write(this.bTakePresentItem);
		writer.Write(this.contentTitleID);
		writer.Write(this.contentID);
		writer.Write(this.contentTitle);
		writer.Write(this.content);
		writer.Write(this.dateTimeTick);
		writer.Write((int)this.messageType);
		writer.Write(this.presentGoods);
		writer.Write(this.sn);
		writer.Write(this.local_sn);
		writer.Write(this.dicGoodInfos.Count);
		foreach (KeyValuePair<uint, uint> keyValuePair in this.dicGoodInfos)
		{
			writer.Write(keyValuePair.Key);
			writer.Write(keyValuePair.Value);
		}
	}

	public string name;

	public bool bRead;

	public bool bTakePresentItem;

	public uint contentTitleID;

	public uint contentID;

	public string contentTitle;

	public string content;

	public long dateTimeTick;

	public MESSENGER_MESSAGETYPE messageType;

	public uint presentGoods;

	public ulong sn;

	public ulong local_sn;

	public Dictionary<uint, uint> dicGoodInfos = new Dictionary<uint, uint>();

	public static ulong local_Last_SN;
}
