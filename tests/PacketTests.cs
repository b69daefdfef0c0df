/*
 * Checks packet wire formats against hand-built bytes. For each entry of Layouts, the first test
 * fills the request fields by reflection with distinct samples, writes the same values with a
 * BinaryWriter, and expects Encode to give a 4-byte length, the 4-byte m_code, that body and one
 * trailing byte. It then builds answers for result 0 and 7, ends them with CONSTANT.MAGIC_NUMBER,
 * and expects DoDecoding to fill the fields and to refuse a flipped last byte or a stream that
 * starts one byte late. The second test pins the list layout of RequestMatchingPacket.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using CyleDor.Foundation.Network.NWI;
using ElmeMex.Game.BigFish2.Packet;
using Xunit;

public class PacketTests
{
	// Each packet's request fields in DoEncoding order, then its answer fields in DoDecoding order.
	// ":a"/":u" mark ANSI/Unicode strings, "?" a field that an answer carries only on success
	// (ResurrectFish's life time only when its flag, sampled false, is off).
	static readonly (Type type, string request, string answer)[] Layouts =
	{
		(typeof(RegisterUserPacket), "m_typeCode m_userID:a m_pwd:a m_nickname:u m_countryCode m_characterCode", "m_resultCode"),
		(typeof(RestoreGoodsPacket), "m_transNum m_goodsCode m_iapData1:a m_iapData2:a m_extra m_version", "m_transNum m_resultCode m_goodsCode ?m_coin"),
		(typeof(ResurrectFishPacket), "m_transNum m_aquaNum m_fishSN m_isDeleting", "m_transNum m_resultCode m_aquaNum m_fishSN m_isDeleting ?m_remainedLifeTime"),
		(typeof(SellItemInAquariumPacket), "m_transNum m_aquaNum m_isFish m_itemSN", "m_transNum m_resultCode m_aquaNum m_isFish m_itemSN"),
		(typeof(SellItemInInventoryPacket), "m_transNum m_invenNum m_slotNum m_itemCnt", "m_transNum m_resultCode ?m_isUnequipped ?m_itemSlotID"),
		(typeof(SetUserDataPacket), "m_transNum m_type m_data1", "m_transNum m_resultCode m_type m_data1"),
		(typeof(SyncPacket), "", ""),
		(typeof(UpdateLevelPacket), "m_transNum m_level m_star", "m_transNum m_resultCode m_level m_star"),
		(typeof(UpgradeItemPacket), "m_transNum m_targetInvenNum m_targetSlotNum m_additionalInvenNum m_additionalSlotNum", "m_transNum m_resultCode ?m_targetInvenNum ?m_targetSlotNum ?m_isSuccess"),
		(typeof(UseAquariumItemPacket), "m_transNum m_itemCode m_quantity", "m_transNum m_resultCode m_itemCode m_quantity"),
		(typeof(UseAquariumItemToOtherPacket), "m_transNum m_otherUserSN m_caughtFishSN m_itemCode m_quantity", "m_transNum m_resultCode m_itemCode m_quantity"),
		(typeof(UseItemPacket), "m_transNum m_invenNum m_slotNum m_quantity", "m_transNum m_resultCode ?m_goodsCodeReward ?m_isUnequipped ?m_itemSlotID"),
	};

	/// <summary>
	/// Packet fields may be private, so non-public lookup is included; a misspelt name in Layouts
	/// gives null here and the test stops at the first use of the field.
	/// </summary>
	static FieldInfo Field(Type type, string name)
	{
		return type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
	}

	// A distinct value for the n-th field, of the field's type.
	static object Sample(Type t, int n, string kind)
	{
		// Each number type gets a fixed base plus n, so the third uint field (n = 2) is 0x10000002
		// and no two fields of one type share a value.
		if (t == typeof(byte)) return (byte)(0x10 + n);
		if (t == typeof(bool)) return false;
		if (t == typeof(ushort)) return (ushort)(0x1000 + n);
		if (t == typeof(uint)) return 0x10000000u + (uint)n;
		if (t == typeof(ulong)) return 0x1000000000000000ul + (ulong)n;
		// Any other type gets a string: Unicode fields get a non-Latin character so they cannot
		// pass as Latin-1, and ANSI fields stay ASCII.
		return kind == "u" ? "名" + n : "id" + n;
	}

	/// <summary>
	/// Writes a value the way the packets are expected to: BinaryWriter's little-endian integers,
	/// bool as one 0 or 1 byte, and a string as a ushort byte count followed by UTF-16LE or Latin-1
	/// bytes, so "id3" becomes 03 00 69 64 33.
	/// </summary>
	static void Write(BinaryWriter w, object value, string kind)
	{
		switch (value)
		{
			case byte b: w.Write(b); break;
			case bool f: w.Write((byte)(f ? 1 : 0)); break;
			case ushort s: w.Write(s); break;
			case uint i: w.Write(i); break;
			case ulong l: w.Write(l); break;
			case string str:
				// The prefix counts bytes, not characters: a :u sample such as 名0 is two UTF-16
				// units, so its prefix is 4.
				byte[] bytes = kind == "u" ? Encoding.Unicode.GetBytes(str) : Encoding.Latin1.GetBytes(str);
				w.Write((ushort)bytes.Length);
				w.Write(bytes);
				break;
		}
	}

	/// <summary>
	/// Splits a layout on spaces; "?m_coin" gives (m_coin, "", true) and "m_userID:a" gives
	/// (m_userID, "a", false). The ? is trimmed before the split so it never ends up in the name,
	/// and an empty layout, as for SyncPacket, yields nothing.
	/// </summary>
	static IEnumerable<(string name, string kind, bool onSuccess)> Parse(string layout)
	{
		foreach (string token in layout.Split(' ', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] parts = token.TrimStart('?').Split(':');
			yield return (parts[0], parts.Length > 1 ? parts[1] : "", token.StartsWith("?"));
		}
	}

	static byte[] Frame(SmartPacket packet)
	{
		return packet.Encode();
	}

	[Fact]
	public void EachPacketWritesItsRequestAndReadsItsAnswer()
	{
		foreach (var (type, request, answer) in Layouts)
		{
			// Request: the body is the fields in DoEncoding order, framed by length, code and signature.
			var packet = (SmartPacket)Activator.CreateInstance(type);
			var expected = new MemoryStream();
			var w = new BinaryWriter(expected);
			int n = 0;
			foreach (var (name, kind, _) in Parse(request))
			{
				FieldInfo f = Field(type, name);
				// The value goes into the packet and into the expected stream in the same step, so
				// the expected body follows the Layouts order, which must match DoEncoding's.
				object v = Sample(f.FieldType, n++, kind);
				f.SetValue(packet, v);
				Write(w, v, kind);
			}
			byte[] frame = Frame(packet);
			// The length counts everything after itself: for SyncPacket, with an empty body, the
			// frame is 9 bytes and the prefix is 5.
			Assert.Equal(frame.Length - 4, BitConverter.ToInt32(frame, 0));
			Assert.Equal(packet.m_code, BitConverter.ToUInt32(frame, 4));
			// frame[8..^1] drops the 8 bytes of length and code and the final signature byte,
			// leaving only the body.
			Assert.Equal(expected.ToArray(), frame[8..^1]);

			// Answers: a success carries every field; a failure leaves out the success-only ones.
			foreach (uint result in new uint[] { 0, 7 })
			{
				// A fresh instance for each result keeps values decoded in the success run from
				// showing through in the failure run.
				var reply = (SmartPacket)Activator.CreateInstance(type);
				var body = new MemoryStream();
				var bw = new BinaryWriter(body);
				var values = new Dictionary<string, object>();
				n = 0;
				foreach (var (name, kind, onSuccess) in Parse(answer))
				{
					FieldInfo f = Field(type, name);
					// m_resultCode is written as the uint result, 4 bytes, and takes no sample
					// number; Sample runs before the success-only skip, so n still advances over
					// skipped fields and each field gets the same sample in both runs.
					object v = name == "m_resultCode" ? result : Sample(f.FieldType, n++, kind);
					if (onSuccess && result != 0)
					{
						continue;
					}
					values[name] = v;
					Write(bw, v, kind);
				}
				// The answer body ends with CONSTANT.MAGIC_NUMBER cast to one byte, which
				// DoDecoding is expected to check after the last field.
				bw.Write((byte)CONSTANT.MAGIC_NUMBER);
				byte[] bytes = body.ToArray();
				// type.Name is the failure message, naming the packet that broke.
				Assert.True(reply.DoDecoding(new ISmartStream(bytes, 0, bytes.Length)), type.Name);
				foreach (var (name, _, onSuccess) in Parse(answer))
				{
					object got = Field(type, name).GetValue(reply);
					if (values.TryGetValue(name, out object v))
					{
						Assert.Equal(v, got);
					}
					else
					{
						// A field the answer left out must keep its default; an instance of its
						// runtime type gives that default, such as 0 for a uint or false for a
						// bool.
						Assert.Equal(Activator.CreateInstance(got.GetType()), got);
					}
				}

				// The same answer with a wrong signature, or cut short, is refused.
				bytes[^1] ^= 0xFF;
				Assert.False(reply.DoDecoding(new ISmartStream(bytes, 0, bytes.Length)), type.Name);
				// Restoring the byte means the shortened stream below fails only because it is
				// shifted, not because of the bad signature.
				bytes[^1] ^= 0xFF;
				// SyncPacket's answer is the magic byte alone, so cutting one byte would leave an
				// empty stream; that case is skipped.
				if (bytes.Length > 1)
				{
					// Starting at offset 1 drops the first byte, so every later field is read one
					// byte early and the stream ends one byte short.
					Assert.False(((SmartPacket)Activator.CreateInstance(type)).DoDecoding(new ISmartStream(bytes, 1, bytes.Length - 1)), type.Name);
				}
			}
		}
	}

	[Fact]
	public void MatchingRequestCountsTheFriendsBeforeListingThem()
	{
		var packet = new RequestMatchingPacket();
		packet.m_transNum = 3;
		packet.m_friendSNs = new List<uint> { 7, 9 };
		byte[] frame = packet.Encode();
		// Expected: m_transNum as 3, 0, then a one-byte count of 2, then 7 and 9 as four-byte
		// little-endian values, so the count comes before the items and takes a single byte.
		Assert.Equal(new byte[] { 3, 0, 2, 7, 0, 0, 0, 9, 0, 0, 0 }, frame[8..^1]);
	}
}
