// Stands in for the ranking server the game's ranking client (RankingClient) talks to: a TCP
// listener on 127.0.0.1 speaking the client's packet format. It keeps in memory the records it is
// given (by the game server stand-in, through SetRecord) and answers the ranking requests from
// them: the best rows of rank modes, given users' rows, and the weekly ranking (rank mode RESET,
// which keeps only this week's records). Save and Load keep the records between starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;

namespace Servers
{
	public class RankingServer : LoopbackServer
	{
		const byte RANK_MODE_RESET = 87;

		class Entry
		{
			public byte m_mode;
			public uint m_mapCode;
			public uint m_userSN;
			public string m_nickname;
			public string m_userID;
			public uint m_score;
			public uint m_scoreParam;
			public DateTime m_time;
		}

		List<Entry> m_entries = new List<Entry>();
		object m_lock = new object();
		static readonly JsonSerializerOptions JSON = new JsonSerializerOptions() { IncludeFields = true };

		/// <summary>
		/// Sets a user's record in a rank mode (on a map for stage rankings, else map code 0).
		/// </summary>
		public void SetRecord(byte rankMode, uint mapCode, uint userSN, string nickname, string userID, uint score, uint scoreParam)
		{
			lock (m_lock)
			{
				m_entries.RemoveAll(e => e.m_mode == rankMode && e.m_mapCode == mapCode && e.m_userSN == userSN);
				m_entries.Add(new Entry() { m_mode = rankMode, m_mapCode = mapCode, m_userSN = userSN, m_nickname = nickname, m_userID = userID, m_score = score, m_scoreParam = scoreParam, m_time = DateTime.UtcNow });
			}
		}

		/// <summary>
		/// Writes the records to the file (as JSON), for the server of a later start (Load).
		/// </summary>
		public void Save(string path)
		{
			lock (m_lock)
			{
				File.WriteAllText(path, JsonSerializer.Serialize(m_entries, JSON));
			}
		}

		/// <summary>
		/// Holds the records an earlier server saved to the file (Save); without the file it starts empty.
		/// </summary>
		public void Load(string path)
		{
			if (File.Exists(path))
			{
				lock (m_lock)
				{
					m_entries = JsonSerializer.Deserialize<List<Entry>>(File.ReadAllText(path), JSON);
				}
			}
		}

		/// <summary>
		/// The records of one ranking, best first (earlier records first among equal scores).
		/// </summary>
		List<Entry> Ranked(byte mode, uint mapCode)
		{
			DateTime week = DateTime.UtcNow.Date.AddDays(-(((int)DateTime.UtcNow.DayOfWeek + 6) % 7));
			lock (m_lock)
			{
				List<Entry> list = m_entries.FindAll(e => e.m_mode == mode && e.m_mapCode == mapCode && (mode != RANK_MODE_RESET || e.m_time >= week));
				list.Sort((a, b) => a.m_score != b.m_score ? b.m_score.CompareTo(a.m_score) : a.m_time.CompareTo(b.m_time));
				return list;
			}
		}

		protected override void Serve(TcpClient client)
		{
			using (client)
			{
				Stream stream = client.GetStream();
				uint code;
				WireReader r;
				while (WireReader.ReadFrame(stream, out code, out r))
				{
					if (code == 2 || code == 3)
					{
						continue;
					}
					ushort transNum = r.U2();
					List<KeyValuePair<int, Entry>> rows = new List<KeyValuePair<int, Entry>>();
					if (code == 4)
					{
						byte mode = r.U1();
						uint mapCode = r.U4();
						List<uint> users = new List<uint>();
						for (int i = r.U2(); i > 0; --i)
						{
							users.Add(r.U4());
						}
						List<Entry> ranked = Ranked(mode, mapCode);
						for (int i = 0; i < ranked.Count; ++i)
						{
							if (users.Contains(ranked[i].m_userSN))
							{
								rows.Add(new KeyValuePair<int, Entry>(i + 1, ranked[i]));
							}
						}
					}
					else if (code == 5 || code == 6)
					{
						List<byte> modes = new List<byte>();
						uint mapCode = 0;
						if (code == 5)
						{
							for (int i = r.U1(); i > 0; --i)
							{
								modes.Add(r.U1());
							}
							mapCode = r.U4();
						}
						else
						{
							modes.Add(r.U1());
						}
						int count = r.U1();
						foreach (byte mode in modes)
						{
							List<Entry> ranked = Ranked(mode, mapCode);
							for (int i = 0; i < ranked.Count && i < count; ++i)
							{
								rows.Add(new KeyValuePair<int, Entry>(i + 1, ranked[i]));
							}
						}
					}
					WireWriter w = new WireWriter(code).U2(transNum).U4(0);
					if (code != 1)
					{
						w.U2((ushort)rows.Count);
						foreach (KeyValuePair<int, Entry> row in rows)
						{
							Entry e = row.Value;
							w.U1(e.m_mode).U4(e.m_userSN).U4((uint)row.Key).Unicode(e.m_nickname).Ansi(e.m_userID).U4(e.m_score).U4(e.m_scoreParam);
						}
					}
					byte[] frame = w.ToFrame();
					stream.Write(frame, 0, frame.Length);
				}
			}
		}
	}
}
