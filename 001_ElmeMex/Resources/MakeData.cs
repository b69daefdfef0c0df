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
			(401040100, "Settings"), (401040105, "Wall of Fish"), (408040350, "Lake fish"), (408040360, "Sea fish"), (408040370, "River fish"), (401040470, "Shop"), (401040480, "Inventory"), (401040490, "Ranking"),
			// The player's info: name, level, details and account kind.
			(412010031, "{0}"), (412010110, "Level {0}"), (412020140, "Level achievements"), (412020180, "Coins {0}"), (412020230, "Inventory"),
			(412020240, "Details"), (412020250, "Points {0}"), (412020260, "Rank {0}/{1}"), (412020270, "Multiplay points {0}"), (412020280, "Multiplay rank {0}/{1}"),
			(412020290, "Achievements {0}%"), (412020300, "Fish caught {0}"), (412020310, "Best fish {0} {1:0.00} kg {2:0.0} cm"),
			(412020320, "Perfect moves {0} {1} {2} {3} {4}"), (412020330, "Fish lost {0}"), (412020340, "{0}"), (412020350, "{0}"), (412020360, "{0}"), (412020370, "{0}"),
			(412030010, "Facebook account"), (412030020, "Guest account"), (412030030, "Account"),
			(401040500, "Messages"), (401040510, "Friends"), (411050040, "{0}"),
			(402040010, "Angler"), (402040015, "{0}"), (402040020, "Guest account"), (402040025, "Facebook account"), (402040560, "Guest {0}"), (402040030, "{0} {1}/{2}"),
			(402040040, "Coins {0}"), (402040050, "World record "), (402040055, "No world record yet"),
			(403040010, "Games {0}"), (403040020, "Wins {0}"), (403040030, "Losses {0}"), (403040050, "Win rate {0}%"),
			(402040530, "{0}"), (402040535, "{0}"), (402040536, "{0}"), (402060080, "Welcome to the sea!"),
			(403040055, "Points {0}"), (403040060, "Rank {0}"), (403040065, "No rank yet"),
			(402040310, "Arcade: the cast and the reel run themselves."), (402040320, "Simulation: you work the rod and the reel."),
			(402040330, "Joe: a steady hand on the reel."), (402040340, "Ariel: casts the farthest."), (402040350, "Brendan: strong against big fish."),
			(402060250, "Tap when the needle reaches the mark."),
			(402040070, "Game mode"), (402040080, "[Arcade]"), (402040090, "Arcade"), (402040100, "[Simulation]"), (402040110, "Simulation"),
			(402040120, "Angler"), (402040130, "Assistant"), (402040140, "Your fishing"),
			(404040080, "{0}'s aquarium"), (404040100, "Aquarium points {0}"), (404040110, "Fish {0}/{1}"), (404050010, "{0}"),
			// The aquarium's start (a hungry fish, the first visit's tutorial), its fish info and sale, its editor.
			(404060095, "A fish is hungry. Feed it soon."), (404030040, "Welcome to your aquarium!"), (404030050, "The fish you keep live here."),
			(404070130, "Shall I show you around?"), (406020030, "Touch the screen"), (404030060, "These buttons run your aquarium."),
			(404030070, "Press the editor button to decorate."), (404040040, "Happy fish make coins."), (404040050, "Coins in {0} h"),
			(404040060, "{0}"), (404070060, "Sell this fish for {0} coins?"), (401060290, "That didn't work. Please try again."),
			(405040070, "{0}"), (405040050, "{0}"), (405040080, "News"), (405020010, "New rods in the shop!"), (405070010, "Buy {0}?"),
			// The catch's result popup, the achievement shown after it, the out-of-stamina notice, the pause menu.
			(401040040, "{0:0.00} kg  {1:0.0} cm"), (401040030, "{0} points"), (401050010, "{0}"), (401020010, "Sell it for coins or keep it in your aquarium."),
			(402060010, "You are out of stamina."), (401040090, "Shop"), (401040095, "Aquarium"), (401040110, "Exit to the map"), (401040120, "Back to fishing"),
			(404010170, "Sell {0}"), (404010180, "Keep"), (410050080, "Achievement"), (410050090, "{0}"), (410040010, "+{0} coins  +{1} points"),
			// Simulation mode: its notice below Bronze, the lesson the first simulation play offers, and declining it.
			(402060070, "Simulation is hard. It is meant for Bronze anglers and up."), (407120010, "Hi, I'm Al. Let's fish the real way!"),
			(407120020, "Here you work the rod and the reel yourself."), (406070010, "Shall I teach you? The lesson pays {0} coins."),
			(406070020, "Shall I teach you? The lesson pays {0} coins."), (406070070, "Try the easy guide instead? It pays {0} coins."),
			// The fight's helps, each shown once.
			(402060130, "The good gauge fills as you land fish. Fill it to clear the stage."),
			(402060140, "The bad gauge fills with each fish you lose. When it is full, the stage is over."),
			(402060170, "The line is slack. Reel in to keep it tight."), (402060180, "The line is about to break! Stop reeling until the tension drops."),
			(402060200, "The fish is furious. Hold on and don't reel too hard."), (402060210, "The fish is rampaging! Let it run."),
			(402060220, "The fish is tired out. Reel it in now!"),
		};

		// Achievements (folder 701) a first catch completes: id, name, text, coins.
		var achievements = new (uint, string, string, int)[]
		{
			(701010030, "First Catch", "You landed your first fish.", 100), (701010050, "Clean Catch", "You landed a small fish without a mistake.", 100),
			// The lessons and easy guides the stage offers (one-touch, simulation).
			(701010010, "Lesson", "You finished Al's lesson.", 200), (701010020, "Simulation Lesson", "You finished Al's simulation lesson.", 200),
			(701010021, "Easy Guide", "You finished the easy guide.", 100), (701010022, "Simulation Guide", "You finished the simulation easy guide.", 100),
		};

		// The shop's rods (folder 50301), sold for coins: id, name, text, price, goods code (the game
		// server stand-in of the host sells the same goods).
		var rods = new (uint, string, string, int, uint)[]
		{
			(503010010, "Bamboo Rod", "A light rod to start with.", 300, 1001), (503010020, "Carbon Rod", "Stiff and strong.", 800, 1002),
		};

		// Objects placed on a map: layer (BF2STAGE_LAYER), resource, x, y. The table gives each resource
		// an OBJ_ENV element (motion 0), ids from 101000001.
		var maps = new Dictionary<string, (int, string, float, float)[]>
		{
			["MAIN_TITLE_FREE"] = new[] { (0, "TITLE.ANI", 480f, 320f) },
			["MAIN_TITLE"] = new[] { (0, "TITLE.ANI", 480f, 320f) },
			["WORLDMAP_301"] = new[] { (0, "WORLDMAP_BASIC.ANI.BYTES", 480f, 320f) },
			// The aquarium's background (the server's default, 140200010), and every layer its objects go on.
			["AQUARIUM_140200010"] = new[] { (0, "AQUARIUM_BG.ANI", 480f, 320f), (1, null, 0f, 0f), (2, null, 0f, 0f), (3, null, 0f, 0f), (4, null, 0f, 0f),
				(5, null, 0f, 0f), (6, null, 0f, 0f), (7, null, 0f, 0f), (8, null, 0f, 0f), (9, null, 0f, 0f) },
			// The first stage: its layers from the background to the front (BG to F2), empty.
			["STAGE_301010010_0"] = new[] { (0, null, 0f, 0f), (1, null, 0f, 0f), (2, null, 0f, 0f), (3, (string)null, 0f, 0f), (4, null, 0f, 0f),
				(5, null, 0f, 0f), (6, null, 0f, 0f), (7, null, 0f, 0f), (8, null, 0f, 0f) },
		};

		var envs = new List<string>();
		foreach (var objects in maps.Values)
			foreach (var o in objects)
				if (o.Item2 != null && !envs.Contains(o.Item2))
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

		// Stage 301010010 + 10 * n of theme 301, each open once the one before is cleared, which takes
		// 100 good (a catch adds its weight).
		void StageElement(BinaryWriter w, int n)
		{
			uint id = 301010010u + 10u * (uint)n;
			w.Write(false); w.Write(false);
			w.Write(0u); w.Write(301u); w.Write((uint)n + 1); w.Write((ushort)0); w.Write(100u);
			w.Write((byte)0); w.Write((byte)0); w.Write(n == 0 ? 0u : id - 10); w.Write(0u);
			foreach (string text in new[] { "", "", "Stage " + (n + 1), "", "Stage " + (n + 1) })
				StringElement(w, 0, text);
			Str(w, "D" + id); w.Write(0u); w.Write(0); w.Write(0u);
			Str(w, "STAGE" + id); w.Write(id); Str(w, "LOCAL_" + id + ".ANI"); w.Write((byte)0);
		}

		// A fish: weight (kg) and length (cm) ranges of its seven size grades, texts, size and stamina,
		// silhouette, coins, tension and bonus exp, then its name, id and animation.
		void FishElement(BinaryWriter w, uint id, string name, int stamina)
		{
			for (int g = 0; g < 7; g++)
			{
				w.Write(1f + g); w.Write(2f + g);
			}
			for (int g = 0; g < 7; g++)
			{
				w.Write(20f + 10 * g); w.Write(30f + 10 * g);
			}
			StringElement(w, 0, name);
			StringElement(w, 0, name);
			w.Write(100); w.Write(stamina); w.Write(100); w.Write(1);
			w.Write(false); w.Write(10); w.Write(20);
			w.Write(false); w.Write(0); w.Write(10);
			Str(w, "FISH" + id); w.Write(id); Str(w, "FISH_" + id + ".ANI"); w.Write((byte)0);
		}

		// An item: name, id, resource, 19 stats, its shop info if it has any, 6 more stats.
		void EquipElement(BinaryWriter w, uint id, string res, Action itemInfo = null)
		{
			Str(w, "E" + id); w.Write(id); Str(w, res); w.Write((byte)0);
			for (int i = 0; i < 19; i++)
				w.Write(0);
			w.Write(itemInfo != null);
			itemInfo?.Invoke();
			for (int i = 0; i < 6; i++)
				w.Write(0f);
		}

		// Shop info of an item sold one at a time for coins under a goods code, kept (not spent): price,
		// no titanium, texts, no icon, sell price, count, flags, category, goods code.
		void ItemInfo(BinaryWriter w, uint id, string name, string text, int price, uint goods)
		{
			w.Write(price); w.Write(0);
			StringElement(w, 0, text); StringElement(w, 0, text); StringElement(w, 0, name);
			Str(w, ""); w.Write(0);
			w.Write(0); w.Write(1);
			w.Write(false); w.Write(false); w.Write(false); w.Write(false); w.Write(false);
			w.Write((int)(id / 10000)); w.Write((int)goods);
		}

		// An achievement: its texts, coins and points, no goods, then its name and id.
		void AchievementElement(BinaryWriter w, uint id, string name, string text, int coin)
		{
			StringElement(w, 0, text); StringElement(w, 0, text); StringElement(w, 0, name);
			w.Write(coin); w.Write(0); w.Write(0); w.Write(0);
			Str(w, "A" + id); w.Write(id);
		}

		// Data of int values: name, id, each value typed INT (0), an empty string.
		void DataElement(BinaryWriter w, uint id, params int[] values)
		{
			Str(w, "D" + id); w.Write(id); w.Write(values.Length);
			foreach (int v in values)
			{
				w.Write(0); w.Write(v);
			}
			w.Write(0u);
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
		w0.Write(8);
		w0.Write(1); Folder(w0, 1, listEnv);
		// No plain elements: an empty folder, so lookups find nothing.
		w0.Write(0); Folder(w0, 0, new List<Action>());
		var listAchievement = new List<Action>();
		foreach (var (id, name, text, coin) in achievements)
			listAchievement.Add(() => AchievementElement(w0, id, name, text, coin));
		w0.Write(7); Folder(w0, 7, new List<Action>(), () => Folder(w0, 701, listAchievement));
		// Equipment: the aquarium's five fish foods (504020010 + 10 * n, folder 50402) and the shop's rods.
		var listFood = new List<Action>();
		for (uint i = 0; i < 5; i++)
		{
			uint id = 504020010u + 10u * i;
			listFood.Add(() => EquipElement(w0, id, "FISHFOOD_" + id));
		}
		var listRod = new List<Action>();
		foreach (var (id, name, text, price, goods) in rods)
			listRod.Add(() => EquipElement(w0, id, "ROD_" + id, () => ItemInfo(w0, id, name, text, price, goods)));
		w0.Write(5); Folder(w0, 5, new List<Action>(), () => Folder(w0, 50402, listFood), () => Folder(w0, 50301, listRod));
		// The fish of the stages (in folder 20101: 201010010; the stamina bar measures a fish between it and 201010420), and the numbers the stage reads: a fish's catches up to
		// each mastery, the points a catch gives at each mastery, the treasure box chance and its brown
		// and gray shares in percent.
		w0.Write(2); Folder(w0, 2, new List<Action>(), () => Folder(w0, 20101,
			new List<Action> { () => FishElement(w0, 201010010, "Bass", 100), () => FishElement(w0, 201010420, "Marlin", 500) }),
			// The wall of fish's other two folders, a fish each.
			() => Folder(w0, 20105, new List<Action> { () => FishElement(w0, 201050010, "Trout", 100) }),
			() => Folder(w0, 20106, new List<Action> { () => FishElement(w0, 201060010, "Tuna", 300) }));
		w0.Write(6); Folder(w0, 6, new List<Action> { () => DataElement(w0, 603000010, 9, 29, 59, 99), () => DataElement(w0, 602000020, 10, 20, 30, 40, 50),
			() => DataElement(w0, 603000030, 0, 20, 30),
			// A monster's size bonus: catches before it grows (int), percent per catch (float), cap (int).
			() => { Str(w0, "D603000020"); w0.Write(603000020u); w0.Write(3); w0.Write(0); w0.Write(10); w0.Write(1); w0.Write(1f); w0.Write(0); w0.Write(10); w0.Write(0u); },
			// The aquarium: seconds of a fish's happy time before it makes coins, and the coins, by grade.
			() => DataElement(w0, 603000060, 3600, 3600, 3600, 3600, 3600), () => DataElement(w0, 603000070, 1, 2, 3, 4, 5) });
		w0.Write(3); Folder(w0, 3, new List<Action>(), () => Folder(w0, 301, new List<Action>(), () => Folder(w0, 30101, listStage)));
		w0.Write(4); Folder(w0, 4, listString);
		for (int l = 0; l < 5; l++)
			w0.Write(0);
		// The items of each shop category: the rods, and no coins (the bank's first list).
		w0.Write(2);
		w0.Write(50301); w0.Write(rods.Length);
		foreach (var rod in rods)
			w0.Write(rod.Item1);
		w0.Write(50602); w0.Write(0);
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
					// A null resource: the layer alone, empty.
					if (o.Item2 != null)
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
				// No music, water level 0, then the bite chance of each play mode: sure on a stage.
				bool bStage = map.Key.StartsWith("STAGE_");
				w.Write(0);
				w.Write(0);
				for (int i = 0; i < 3; i++)
					w.Write(bStage ? 100f : 0f);
				for (int i = 0; i < 32 * 45; i++)
				{
					// A stage's cells are all water, each with the fish 201010010.
					w.Write(bStage); w.Write((byte)0); w.Write(bStage ? 1 : 0);
					if (bStage)
					{
						w.Write(201010010u); w.Write(100f); w.Write(100f);
					}
				}
				w.Write(0);
			}
	}
}
