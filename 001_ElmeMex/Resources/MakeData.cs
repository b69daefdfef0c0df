#nullable disable
// Writes the binary data files the start needs, in the layout their loaders read (BF2Table:
// DATA-BUILTIN/TABLE/TABLE.bytes; BF2Stage: Maps/*.BFS.bytes). Run from this folder:
//   dotnet run MakeData.cs
// Strings are English only; each "|" splits a string element into its variants.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

static class MakeData
{
	static void Main()
	{

		// Strings: id, text.
		var strings = new (uint, string)[]
		{
			(401010010, "OK"), (401010020, "Cancel"), (409010010, "Let's go!"), (408050010, ""), (401010080, "OK"), (401010090, "Guest"), (401010110, "Yes"), (401010120, "No"),
			(401020090, "Please wait..."), (401020020, "Fishing with friends is more fun than fishing alone.|Fish bite best at dawn."),
			(401040160, "Choose your angler"), (401040165, "Enter your name"),
			(401050020, "Name"), (401060040, "Your name shows to other anglers."),
			(401060050, "Choose an angler first."), (401060120, "The server can't be reached."),
			(401060130, "The account could not be made."), (401060140, "You play offline for now."),
			(401060200, "That name is taken."), (401060070, "The name is too short or too long."),
			(401020230, "The name has letters that can't be used."), (401070060, "Is this name right?"),
			(401070440, "Type your name."), (401070070, "Play as a guest or with Facebook?"),
			(401070200, "Connect to the game server?"),
			(402020010, "Loading the sea..."),
			(402020040, "A steady hand on the reel."), (402020045, "Joe"),
			(402020050, "Casts the farthest."), (402020055, "Ariel"),
			(402020060, "Strong against big fish."), (402020065, "Brendan"),
			(402020110, "Type a name of 2 to 12 letters."),
			(401040100, "Settings"), (401040470, "Shop"), (401040480, "Inventory"), (401040490, "Ranking"),
			(401040500, "Messages"), (401040510, "Friends"), (411050040, "{0}"),
			(402040010, "Angler"), (402040015, "{0}"), (402040020, "Guest account"), (402040025, "Facebook account"), (402040560, "Guest {0}"), (402040030, "{0} {1}/{2}"),
			(402040040, "Coins {0}"), (402040050, "World record "), (402040055, "No world record yet"),
			(403040010, "Games {0}"), (403040020, "Wins {0}"), (403040030, "Losses {0}"), (403040050, "Win rate {0}%"),
			(402040530, "{0}"), (402040535, "{0}"), (402040536, "{0}"), (402060080, "Welcome to the sea!"),
			(403040055, "Points {0}"), (403040060, "Rank {0}"), (403040065, "No rank yet"),
		};

		// Objects placed on a map: layer (BF2STAGE_LAYER), resource, x, y. The table gives each resource
		// an OBJ_ENV element (motion 0), ids from 101000001.
		var maps = new Dictionary<string, (int, string, float, float)[]>
		{
			["MAIN_TITLE_FREE"] = new[] { (0, "TITLE.ANI", 480f, 320f) },
			["MAIN_TITLE"] = new[] { (0, "TITLE.ANI", 480f, 320f) },
			["WORLDMAP_301"] = new[] { (0, "WORLDMAP_BASIC.ANI.BYTES", 480f, 320f) },
		};

		var envs = new List<string>();
		foreach (var objects in maps.Values)
			foreach (var o in objects)
				if (!envs.Contains(o.Item2))
					envs.Add(o.Item2);

		void Str(BinaryWriter w, string s)
		{
			w.Write((uint)((s.Length + 1) * 2));
			w.Write(Encoding.Unicode.GetBytes(s + "\0"));
		}

		// A folder: name, id, its elements, its subfolders.
		void Folder(BinaryWriter w, uint id, List<Action> elements, params Action[] subfolders)
		{
			w.Write(0);
			Str(w, "F" + id);
			w.Write(id);
			w.Write(elements.Count);
			elements.ForEach(e => e());
			w.Write(subfolders.Length);
			foreach (Action sub in subfolders)
				sub();
		}

		void StringElement(BinaryWriter w, uint id, string text)
		{
			Str(w, "S" + id);
			w.Write(id);
			w.Write(false);
			w.Write(0xFFFFFFFFu); w.Write(0xFF000000u);
			w.Write(0u); w.Write(0u); w.Write(false); w.Write(0u); w.Write(0u);
			string[] texts = text.Split('|');
			w.Write(texts.Length); w.Write(24f);
			foreach (string s in texts)
				Str(w, s);
			w.Write((sbyte)0);
			for (int l = 1; l < 5; l++)
			{
				w.Write(0); w.Write(0f); w.Write((sbyte)0);
			}
		}

		// Stage 301010010 + 10 * n of theme 301, each open once the one before is cleared.
		void StageElement(BinaryWriter w, int n)
		{
			uint id = 301010010u + 10u * (uint)n;
			w.Write(false); w.Write(false);
			w.Write(0u); w.Write(301u); w.Write((uint)n + 1); w.Write((ushort)0); w.Write(0u);
			w.Write((byte)0); w.Write((byte)0); w.Write(n == 0 ? 0u : id - 10); w.Write(0u);
			foreach (string text in new[] { "", "", "Stage " + (n + 1), "", "Stage " + (n + 1) })
				StringElement(w, 0, text);
			Str(w, "D" + id); w.Write(0u); w.Write(0); w.Write(0u);
			Str(w, "STAGE" + id); w.Write(id); Str(w, "LOCAL_" + id); w.Write((byte)0);
		}

		Directory.CreateDirectory("DATA-BUILTIN/TABLE");
		BinaryWriter w0 = new BinaryWriter(File.Create("DATA-BUILTIN/TABLE/TABLE.bytes"));
		var listEnv = new List<Action>();
		for (int i = 0; i < envs.Count; i++)
		{
			int n = i;
			listEnv.Add(() => { w0.Write(false); Str(w0, envs[n]); w0.Write(101000001u + (uint)n); Str(w0, envs[n]); w0.Write((byte)0); });
		}
		var listString = new List<Action>();
		foreach (var (id, text) in strings)
			listString.Add(() => StringElement(w0, id, text));
		var listStage = new List<Action>();
		for (int i = 0; i < 9; i++)
		{
			int n = i;
			listStage.Add(() => StageElement(w0, n));
		}

		w0.Write(0); w0.Write(0); w0.Write(0);
		w0.Write(3);
		w0.Write(1); Folder(w0, 1, listEnv);
		w0.Write(3); Folder(w0, 3, new List<Action>(), () => Folder(w0, 301, new List<Action>(), () => Folder(w0, 30101, listStage)));
		w0.Write(4); Folder(w0, 4, listString);
		for (int l = 0; l < 5; l++)
			w0.Write(0);
		w0.Write(0);
		w0.Close();

		// Sound table: 6 kinds (enSoundType) of 64 sounds each, named after kind and index; no sound file
		// ships, so each plays as silence.
		using (BinaryWriter w = new BinaryWriter(File.Create("DATA-BUILTIN/TABLE/SOUND.bytes")))
		{
			w.Write(6);
			for (int t = 0; t < 6; t++)
			{
				w.Write(64);
				for (int i = 0; i < 64; i++)
				{
					w.Write(i); Str(w, ""); Str(w, "SE_" + t + "_" + i + ".wav");
					w.Write((sbyte)1); w.Write((sbyte)100); w.Write((short)0); w.Write((short)0);
					w.Write(false); w.Write(true); w.Write(true);
				}
			}
		}

		Directory.CreateDirectory("Maps");
		foreach (var map in maps)
			using (BinaryWriter w = new BinaryWriter(File.Create("Maps/" + map.Key + ".BFS.bytes")))
			{
				w.Write(1);
				Str(w, map.Key); w.Write(960f); w.Write(640f);
				w.Write(1);
				Str(w, map.Key); w.Write(960f); w.Write(640f);
				var layers = new SortedDictionary<int, List<(int, string, float, float)>>();
				foreach (var o in map.Value)
				{
					if (!layers.ContainsKey(o.Item1))
						layers[o.Item1] = new List<(int, string, float, float)>();
					layers[o.Item1].Add(o);
				}
				w.Write(layers.Count);
				foreach (var layer in layers)
				{
					w.Write(layer.Key);
					Str(w, "L" + layer.Key); w.Write(960f); w.Write(1f);
					w.Write(layer.Value.Count);
					foreach (var o in layer.Value)
					{
						w.Write(101000001u + (uint)envs.IndexOf(o.Item2)); w.Write(1u); w.Write(0u);
						w.Write(0xFFFFFFFFu);
						w.Write(1f); w.Write(1f); w.Write(o.Item3); w.Write(o.Item4); w.Write(0f); w.Write(0f);
					}
				}
				w.Write(0);
				w.Write(0);
				for (int i = 0; i < 3; i++)
					w.Write(0f);
				for (int i = 0; i < 32 * 45; i++)
				{
					w.Write(false); w.Write((byte)0); w.Write(0);
				}
				w.Write(0);
			}
	}
}
