#nullable disable
// Writes the binary data files the start needs, in the layout their loaders read (BF2Table:
// DATA-BUILTIN/TABLE/TABLE.bytes; BF2Stage: Maps/*.BFS.bytes). Run from this folder:
//   dotnet run MakeData.cs
// Strings are English only; each "|" splits a string element into its variants.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
			(401040100, "Settings"), (401040105, "Wall of Fish"), (401040107, "Tutorial"), (408040350, "Lake fish"), (408040360, "Sea fish"), (408040370, "River fish"), (401040470, "Shop"), (401040480, "Inventory"), (401040490, "Ranking"),
			// A fish's detail on the wall of fish: its mastery, catches, record and advice, the way to its stage.
			(408020010, "Novice"), (408020020, "Adept"), (408020030, "Expert"), (408020031, "Master"), (408020040, "Caught {0}"),
			(408020050, "Record {0:0.00} kg {1:0.0} cm"), (408020060, "Catch more to learn its ways."), (408020070, "You know its ways."),
			(408020080, "Few know it as well as you."), (408020085, "Nobody knows it better."), (408020090, "Beat {0:0.00} kg {1:0.0} cm: go fishing"),
			// The player's info: name, level, details and account kind.
			(412010031, "{0}"), (412010110, "Level {0}"), (412020140, "Level achievements"), (412020180, "Coins {0}"), (412020230, "Inventory"),
			(412020240, "Details"), (412020250, "Points {0}"), (412020260, "Rank {0}/{1}"), (412020270, "Multiplay points {0}"), (412020280, "Multiplay rank {0}/{1}"),
			(412020290, "Achievements {0:0}%"), (412020300, "Fish caught {0}"), (412020310, "Best fish {0} {1:0.00} kg {2:0.0} cm"),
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
			(404060070, "Your happy fish made {0} coins."), (404070050, "You are out of fish food. Visit the shop?"), (404020030, "Your fish are hungry!"),
			(404020070, "Your fish made {0} coins."), (404060100, "The fish moved to its new tank."),
			(405040070, "{0}"), (405040050, "{0}"), (405040080, "News"), (405020010, "New rods in the shop!"), (405070010, "Buy {0}?"),
			// The catch's result popup, the achievement shown after it, the out-of-stamina notice, the pause menu.
			(401040040, "{0:0.00} kg  {1:0.0} cm"), (401040030, "{0} points"), (401050010, "{0}"), (401020010, "Sell it for coins or keep it in your aquarium."),
			(402060010, "You are out of stamina."), (401040090, "Shop"), (401040095, "Aquarium"), (401040110, "Exit to the map"), (401040120, "Back to fishing"),
			(404010170, "Sell {0}"), (404010180, "Keep"), (410050080, "Achievement"), (410050090, "{0}"),
			(410050100, "Achievement"), (410050110, "{0}"), (410050120, "Achievement"), (410050130, "{0}"), (410050140, "Achievement"), (410050150, "{0}"), (410040010, "+{0} coins  +{1} points"),
			// The shop scene: Kuma's speech; the discount coupon's question, its price and buttons.
			(405030020, "Welcome! Touch a sign to shop."),
			(405080010, "Use a discount coupon?"), (405020020, "{0} coins ({1:0} off)"), (405010010, "No coupon"),
			// Too few coins, the bank's store price, a gift.
			(404070040, "You need more coins. Visit the bank?"), (405040060, "{0}"), (401010150, "Gift"),
			// The inventory: its use button, a slot's count, the angler's stats, selling, the shop, a new tab, a treasure box's contents.
			(401010070, "Use"), (405050020, "{0}"), (405020090, "+{0}"), (405040180, "Tension {0}"), (405040190, "Casting {0:0}"),
			(405040200, "Fish stamina {0}-{1}"), (405040210, "Mastery {0}"), (405040220, "Golden fish {0}"), (405070050, "Sell this item for coins?"),
			(405070055, "Sell this item?"), (404060080, "The coins are yours."), (405070060, "Go to the shop?"), (405060100, "There is none of it left."),
			(401070040, "Open a new tab for {0} coins?"), (405060020, "{0} is yours."),
			(401040130, "The treasure box held"), (401040140, "{0} coins"), (401040150, "{0} x{1}"), (401070030, "Buy this angler for {0} coins?"),
			(405060040, "{0} joins you."),
			// Strengthening: its screen, the inventory's use button, the question, the results and the
			// mistakes; the gacha machine and its prize; the robot's two tutorials.
			(405040110, "Strengthen"), (405020050, "Put an item and titanium in the slots."), (405020070, "+{0}"), (405020080, "{0:0}%"),
			(405020060, "Tension -{0}  Cast +{1}"), (405040240, "Gacha"), (405010030, "Strengthen"),
			(405070080, "Strengthen it? {0:0}% success"), (405070100, "Leave strengthening?"), (405020040, "Your item is now +{0}!"),
			(405020030, "Strengthening failed. The item keeps its level."), (405020035, "Strengthening failed."),
			(405060140, "Strengthening needs an item in the first slot and titanium."), (405060150, "Strengthening needs an item in the first slot."),
			(405060160, "Strengthening needs titanium."), (405060230, "You need more coins."),
			(405020100, "Spin for a prize!|Every spin wins an item."), (405040115, "Gacha machine"), (405040116, "300 coins"), (405040117, "Pearl"),
			(405040230, "Strengthen"), (405050030, "{0}"), (405020110, "You won the {0}!"),
			// A reel's gain; the top level, the feathers' levels, a spendable item, a failure's lost level,
			// titanium short, and the empty slots' way to the shop.
			(405020065, "Fish stamina +{1} to +{0}"), (405060130, "This item is at its top level."),
			(405060170, "This feather helps items below +10 only."), (405060180, "This feather helps items from +10 only."),
			(405060210, "This item can't be strengthened."), (405070090, "A failure takes a level off. Strengthen it?"),
			(405070110, "From +{0} a try needs {1} titanium. Get titanium in the shop?"), (405070120, "You have no titanium. Get some in the shop?"),
			(405070125, "Put a rod or a reel here. See the shop's rods?"), (405070130, "You have no feather here. See the shop's feathers?"),
			(406030090, "Beep! I am the shop's robot."), (406030100, "I make rods and reels stronger with titanium."),
			(406030120, "You have an item I can strengthen."), (406030140, "Let's try it."),
			(406030150, "Drag a rod from your inventory to the first slot."), (406030160, "Now touch Strengthen."),
			(406030170, "Well done! Each level is harder to reach."), (406030180, "Beep! This is my gacha machine."),
			(406030190, "Every spin gives you an item."), (406030200, "A spin costs 300 coins."),
			// The title: the premium offer with its store price, the back key's question.
			(401070350, "Go premium for {0}?"), (401070430, "Quit the game?"),
			// The aquarium's editor: its coins, an item's price, its questions; the tutorial's edit and its end.
			(404040010, "Cart {0}"), (404040020, "Coins {0}"), (404040030, "Coins {0}"), (404040070, "{0} coins"), (404050020, "{0}"),
			(404020010, "Hold an object's icon to put it back in the middle.|Sell what you no longer want."),
			(404070010, "You need more coins. Visit the bank?"), (404070020, "Leave without buying the cart?"),
			(404070090, "Leave the cart?"), (404060055, "The aquarium is full."), (404030080, "Touch the shell and move it."),
			(404020050, "Press Set when it is in place."), (404030090, "Well done!"), (404030100, "Buy more objects in the editor."),
			(404030110, "Enjoy your aquarium!"),
			// The notices' scroll: its name, a notice's title and text.
			(411020070, "News"), (411050020, ""), (411050030, ""),
			// The time machine: its eras, the travel's question, the bait screen and its result; the dog's
			// two tutorials.
			(405040120, "Present day"), (405040130, "Stone age"), (405070070, "Leave {0}? The trip costs {1} coins."),
			(405040160, "Ancient bait"), (405040170, "No fish of yours can be made into bait."), (401050015, "{0}"),
			(404060170, "Your bait is ready!"), (404020080, "Old Flower Lure x{0}"), (404020090, "Iceberg Lure x{0}"),
			(404020100, "Iceberg Poster Lure x{0}"), (406030210, "Woof! This is my time machine."),
			(406030220, "Pull the lever to travel to another age."), (406030230, "Each trip costs coins."),
			(406030240, "Woof! I make ancient bait here."), (406030250, "Check the big fish of your aquarium."),
			(406030260, "Then pull the lever to make bait of them."),
			// The past shop's Kuma.
			(405030040, "Welcome to the stone age shop!"),
			// A guest's way to a Facebook account.
			(401070260, "Connect your guest account to Facebook?"),
			// The friend list: its title, column heads and buttons, adding a friend by name, choosing friends.
			(411040020, "Friends"), (411040070, "Name"), (411040080, "Points"), (411040090, "Multiplay"), (411040100, "Aquarium"), (411040110, "Online"),
			(411010120, "Add"), (411010090, "Gift"), (411010140, "Challenge"), (411010150, "Visit"), (411050010, "{0}"), (401060320, "Nobody has that name."),
			(411060020, "Choose a friend first."), (411060030, "Choose one friend only."), (411060040, "Choose three friends at most."),
			// The messenger: its title, delete button, messages, a gift's goods, a received gift.
			(411040010, "Messages"), (411010010, "Delete"), (411070010, "Delete the checked messages?"), (411060010, "{0}"),
			(411020030, "{0} challenges you!"), (411020040, "{0} sent you a gift."), (411020050, "{0} sent you {1}."), (411020060, "{0} visited your aquarium."),
			(411070030, "Visit {0}'s aquarium?"), (403040090, " coins"), (401040530, "Cash"), (409040270, "{0} P"), (411060050, "{0} sent you a gift. See your messages."),
			(401060340, "{0} sent you {1} coins."), (401060370, "{0} sent you a bigger aquarium."), (401060430, "{0} sent you {1}."),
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
			// The minigames: the world map's panel and lock info, the play info, the long cast's countdown,
			// lengths and result, the treasure's score, time and boxes, the grade's questions.
			(409040010, "Mission"), (409040021, "Free again in {0}:{1:00}"), (409040030, "World record"), (409040040, "{0} {1}"),
			(409040050, "Your best"), (409040060, "{0}"), (409040220, "{0} {1:0.00} ft"), (409040200, "{0:0.00} ft"),
			(402060090, "A minigame is free once an hour."), (409070040, "Play again now for {0} coins?"), (402040460, "Locked"),
			(402020031, "Clear the first stage to open it."), (409030010, "Cast as far as you can! The longest of three casts counts."),
			(409030030, "Cast at the treasure boxes and reel them in before the time runs out."),
			(409040231, "3"), (409040232, "2"), (409040233, "1"), (409040234, "Swing!"), (409040230, "{0:0.00} ft"),
			(409040160, "1st {0:0.00} ft"), (409040170, "2nd {0:0.00} ft"), (409040180, "3rd {0:0.00} ft"), (409040110, "Your score"),
			(409040150, "Reward {0}"), (409040130, "New world record!"), (409040140, "New best!"), (409070030, "Play again for {0} coins?"),
			(409070010, "You found treasure. Open your inventory?"), (409040090, "Score"), (409040100, "{0}"), (409040070, "Time"),
			(409040080, "{0}:{1:00}"), (409040600, "White box"), (409040610, "Gray box"), (409040620, "Brown box"), (409040630, "x{0}"),
			(409040640, "Total {0}"), (409040650, "x{0} at {1}"), (409040660, "x{0} at {1}"), (409040670, "x{0} at {1}"),
			// The shark attack: its explanation, the shark's talk, the first try's notice, the keyboard's
			// tutorial, the points, coins and seconds, the result.
			(409030040, "Dodge the sharks! Each shark that swims past scores."), (409030060, "This is my sea!"), (409030070, "Nobody fishes here."),
			(409030080, "Get him, boys!"), (409060090, "Sharks cost you stamina. Stay out of their way!"),
			(401060530, "Hold A and D to walk left and right."), (409040450, "{0}"), (409040460, "Coins {0}"), (409040470, "Time {0}"),
			(409040480, "Score {0}"), (409040500, "Time {0} s"), (409040490, "Coins {0}"), (409040520, "Your best {0}"), (409040510, "World record {0} {1}"),
			// The rankings: the type menu (its boards' names), the world records' chart, a stage's
			// ranking and its best on the stage's panel.
			(408040160, "Rankings"), (408040170, "World records"), (408040180, "Single"), (408040190, "Multiplay"), (408040195, "Aquarium"),
			(408040200, "Casting"), (408040210, "Long cast"), (408040220, "Treasure"), (408040221, "Shark attack"),
			(408040230, "World records"), (408020390, "The heaviest fish ever landed"), (408040240, "You"), (408040250, "Record"),
			(408040260, "Fish"), (408040270, "Holder"), (408040280, "Weight"), (408040285, "{0:0.00} kg"), (408040286, "{0:0.00} kg"),
			(401040390, "World ranking"), (401040400, "Friends' ranking"), (401020130, "The best points on this stage"),
			(401020140, "Your friends' points on this stage"), (402040570, "Best {0}"), (402040580, "You {0}"),
			(411070050, "You are number {0} on this stage! Share it on Facebook?"),
			// The photo studio: its title, backgrounds and buttons, a locked stage's note, the wait for a
			// background, the printed shot's buttons and the saved notice.
			(409040420, "Photo Studio"), (409040370, "Backgrounds"), (409040380, "World map"), (409040390, "Aquarium"),
			(409040430, "Special scene"), (409050010, "{0}"), (409050020, "{0}"), (401010160, "Exit"),
			(409020050, "Clear {0} first to take photos there."), (409020060, "Getting the background ready..."),
			(409040340, "Your photo is ready!"), (409040350, "Share"), (409040355, "Save"), (409040360, "Take another"),
			(409060080, "The photo is saved."),
			// Multiplay: the world map's quick match (angler, mode, league), its search and its cancel.
			(403040115, "Quick match"), (403040120, "Angler"), (403040140, "Game mode"), (403040141, "League"),
			(403020340, "Amateur league: for every angler."), (403020350, "Pro league"), (403020360, "Star league"), (403010130, "Quick match"),
			(403040230, "Looking for an opponent..."), (403020270, "The biggest fish wins the game.|Items slow your opponents down."),
			(403010260, "Cancel"), (403040240, "The opponent is here!"),
			// Stage progression: the third fish's treasure box; a cleared stage's screen (its gauges,
			// bonus and single points, record, stars, best fish), its reward and rank, the level up.
			(402060060, "A treasure box! Touch your angler to find it in the inventory."),
			(402040240, "Stage clear!"), (402040640, "{0}"), (402040250, "Bonus points"), (402040260, "Perfect moves"), (402040270, "{0}"),
			(402040285, "Level bonus"), (402040295, "{0}%"), (402040590, "Single points"), (402040610, "Points"), (402040620, "{0}"),
			(402040370, "New record!"), (402040360, "Cleared"), (402040630, "+{0}"), (402040300, "Best fish"),
			(402040510, "Stage clear"), (402040520, "You cleared the stage."), (408050060, "{0}"),
			(402040381, "You reached level {0}!"), (402040390, "Your reward"), (402040382, "Experience +{0}%"), (402040383, "Bigger fish +{0}%"),
			(402040384, "Better items +{0}%"), (402040386, "Golden fish +{0}%"), (402040385, "A new rank: {0} points and {1} coins."),
			(402040387, "Simulation mode is yours to play."), (410040050, "{0} x{1}"),
			// A locked stage's info: the way that opens it, the map that can be bought instead.
			(402040470, "Open"), (402040480, "Buy its map"), (402040485, "Map owned"),
			(402020020, "Clear {0} to open this stage."), (402020030, "Or buy its map in the shop."),
			// The boss's cave: the boss landed (on, bare-handed, or back to the map), the boss lost or gone,
			// the wait before the cave, the credits and their way back to the map.
			(409070060, "You landed the Cave Giant! Go on into the cave, bare-handed?"), (409060010, "The boss got away. Back to the map."),
			(409060020, "The Cave Giant is gone. Back to the map."), (409060030, "The Cave Queen is gone. Back to the map."),
			(409060040, "The cave opens again in {0} hours."), (409070080, "Back to the world map?"),
			(408040150, "THE END\n\nThank you for playing!\n\nBoss fish: the Cave Giant and the Cave Queen"),
			// The aquarium of the week: its names, notice, column heads and buttons; adding the owner of a visited aquarium.
			(404010190, "Aquarium of the week"), (404010200, "Friends' aquariums"), (404020060, "The best aquariums of this week."),
			(404010210, "Rank"), (404010220, "Name"), (404010230, "Aquarium"), (404010240, "Charm"), (404010250, "Total"),
			(404010020, "This week"), (404010030, "Friends"), (404010050, "Search"), (404010060, "Visit"),
			(403070020, "Add {0} as a friend?"), (403060170, "{0} is already your friend."), (404060180, "Welcome to {0}'s aquarium!"),
			// The multi stage: its waiting room, the countdown, an angler's name, score and place.
			(403040250, "Angler"), (403040260, "Rank"), (403060010, "{0}"), (403060020, "New"), (403060030, "{0}"),
			(403020230, "Get ready!"), (403020240, "3|2|1|Fish!"), (403060040, "{0}"), (403060050, "+{0:0.0}"), (403060060, "+{0}"),
			(403080010, "You lead!"), (403080020, "You are second."), (403080030, "You are third."), (403080040, "You are fourth."),
			// A multi item got (the ground bait); the results: the end, the places, the columns, the rematch.
			(403020430, "You got the {0}!"), (403020530, "Ground Bait"),
			(403020250, "Time is up!"), (403020170, "Results"), (403020180, "Congratulations!"), (403020190, "You won!"),
			(403020200, "Second place"), (403020210, "Third place"), (403020220, "Fourth place"), (403050040, "{0}"),
			(403040070, "Angler"), (403040080, "Points"), (403040100, "Perfect"), (403040085, "{0} pts"),
			(403040095, "{0}"), (403040105, "{0}"), (403010170, "Again ({0})"), (403010180, "Exit"),
			(403020260, "{0} wants a rematch.|Ready:"), (403050050, "{0}"),
			// A friend's challenge: the league's choice, the wait for the friends, the wait for the start.
			(403060180, "Choose a league and challenge your friend."), (403060190, "Waiting for {0}..."), (403060210, "The game starts soon."), (403060200, "{0} challenges you!"),
			// The fishing tutorial: Al's greetings (simulation, arcade, one-touch), the cast at the fish group, the
			// casting gauge's help and its lines, the gauges' lines and bubbles.
			(407110010, "Hi, I'm Al. Let's go fishing!"), (407110020, "In arcade mode the reel does the hard work."),
			(407130010, "Hi, I'm Al. Let's go fishing!"), (407130020, "In this mode one finger is all you need."),
			(407110030, "Touch the water where the fish gather to cast."), (407130030, "Touch the water where the fish gather to cast."),
			(407120030, "This gauge sets the power of your cast."), (407120040, "This shows how deep the water is where you cast."),
			(407120050, "Touch the cast button when you are ready."), (407110040, "This gauge shows the power of your cast."),
			(407110050, "Touch the cast button when you are ready."),
			(406030010, "Accuracy"), (406030020, "Cursor"), (406030030, "Best power"), (406030040, "Water depth"),
			(407120070, "Watch the cursor. Touch the button when it reaches the mark."), (407110070, "Touch the button when the cursor reaches the mark."),
			(407120075, "Now!"), (407120080, "Now stop the accuracy cursor in the middle."),
			(407120060, "Missed the mark. Wait for the cursor to come back."), (407110080, "Missed the mark. Wait for the cursor to come back."),
			(407120090, "A perfect cast!"), (407120100, "Nice cast!"),
			(407120110, "This is your stamina. Casting and fighting use it."), (406030080, "Stamina"),
			(407120111, "The good gauge fills as you land fish."), (406030060, "Good gauge"),
			(407120112, "The bad gauge fills each time a fish gets away."), (406030070, "Bad gauge"),
			// The bite: waiting, the nibble, the strike; the tension and the line break; reeling, the fish's swims,
			// jumps and fury; the tired fish; the end.
			(407120130, "Now wait for a bite. Watch the float."), (407130100, "Now wait for a fish to bite."),
			(407120140, "A nibble! Don't strike yet."), (407120150, "It bites! Shake the device to strike!"), (407130110, "It bites! Tap the screen to strike!"),
			(407120170, "This meter shows the line's tension."), (406030050, "Tension"),
			(407120160, "If the tension stays too high, the line breaks."),
			(407120180, "Turn the reel's handle to reel in."), (407120190, "Tilt the device to lean the rod against the fish."), (407120200, "Let's try it!"),
			(407120201, "Draw circles on the reel to reel in."), (407120202, "Good! That's how you reel."), (407110201, "Hold the reel to reel in."),
			(407130120, "Hold your finger on the screen to reel in."), (407130130, "See the tension rise? That's enough."),
			(407130140, "Let go of the screen to ease the line."), (407130150, "Good. Letting go keeps the line from breaking."),
			(407120210, "The fish swims right. Tilt the device to the left!"), (407120220, "The fish swims left. Tilt the device to the right!"),
			(407120221, "A hooked fish jumps to throw the hook."), (407120222, "When it jumps up, press the up button."),
			(407120223, "When it dives, press the down button."), (407120224, "Tilt the device away from the side it jumps on."), (407120225, "Let's practice!"),
			(407110221, "A hooked fish jumps to throw the hook."), (407110222, "Pull the other way when it jumps."), (407110223, "Let's practice!"),
			(407120230, "It jumps up on the left! Tilt right and press up."), (407120260, "It jumps up on the right! Tilt left and press up."),
			(407120250, "It dives on the left! Tilt right and press down."), (407120240, "It dives on the right! Tilt left and press down."),
			(406020020, "Press the up button!"), (406020010, "Press the down button!"),
			(407110230, "It jumps to the right! Pull to the left."), (407110240, "It jumps to the left! Pull to the right."), (406020040, "Pull away from the jump!"),
			(407130160, "The fish is furious! It will try to jump."), (407130170, "When it jumps, tap the screen."), (407130180, "Now! Tap!"),
			(407130185, "Tap while the needle is in the green!"),
			(407120270, "The fish's stamina drops as it fights. Wear it out."),
			(407120271, "The fish is tired. Reel it in!"), (407130190, "The fish is tired. Reel it in!"), (407110250, "The fish is tired. Reel it in!"),
			(407120280, "You finished the lesson!"), (407120310, "Now let's go fishing together."),
			(407110260, "You finished the lesson!"), (407110290, "Now let's go fishing together."),
			(406020050, "Strike when the fish bites!"),
			// The stage's pause menu in the tutorial and its other questions; the end of a replayed lesson.
			(401040121, "Exit the tutorial"), (401040122, "Continue the tutorial"), (401070420, "Exit the tutorial?"),
			(401070010, "Leave the minigame?"), (409070070, "Leave the cave? It stays closed for a while."), (402070060, "Give up the tournament?"),
			(408060020, "The lesson is over."),
			// The tutorial menu, its easy guides' pages (Toby's line for each page, arcade then simulation) and
			// the simulation guide's lock.
			(408040090, "Tutorial"), (408040100, "Easy guide"), (408040110, "Lesson"), (408040120, "Arcade"), (408040130, "Simulation"),
			(408040140, "{0}/{1}"), (402060050, "Earn a star in arcade mode first."),
			(408030030, "Touch the water where the fish gather."), (408030040, "Touch the button when the cursor reaches the mark."),
			(408030050, "Wait for the float to go under."), (408030060, "Tap to strike when a fish bites."),
			(408030070, "Hold the screen to reel in, let go to ease the line."), (408030080, "Watch the tension so the line doesn't break."),
			(408030090, "Tap in time when the fish jumps."), (408030100, "Reel in the tired fish and land it!"),
			(408030110, "Touch the water where the fish gather."), (408030120, "Stop the power, then the accuracy, at the mark."),
			(408030130, "Wait for the float to go under."), (408030140, "Shake the device to strike when a fish bites."),
			(408030150, "Turn the reel's handle to reel in."), (408030160, "Tilt the device to lean the rod against the fish."),
			(408030170, "Answer each jump with the rod's buttons."), (408030180, "Reel in the tired fish and land it!"),
			// The fight: Al's hints in the first stages, the helps, the notices and the numbers floating on the stage.
			(407310016, "Touch the water near the fish to cast."), (407210010, "Touch the water to cast."),
			(407310020, "Touch the button when the cursor reaches the mark."), (407310030, "Stop the power, then the accuracy, at the mark."),
			(407310040, "Right on the mark! Keep it up."), (407310050, "Keep the line a little slack while you wait."),
			(407310070, "A nibble! Wait for the real bite."), (407310100, "Strike as soon as the fish bites!"),
			(407310110, "The line was too tight. Ease off when the tension is high."), (407310010, "The tension is high! Ease off the reel."),
			(407310140, "A big one! Take your time."), (407310160, "Touch your angler to open the inventory."),
			(402060120, "This is your stamina. Casting and fighting use it."), (402060150, "The depth gauge shows how deep your lure is."),
			(402060160, "Keep the tension out of the red, or the line breaks."), (402060190, "The fish is getting angry! Ease off before it rampages."),
			(402060240, "Don't just tap the reel: keep turning it."), (402060230, "Your rod can't cast that far. Fish closer in."),
			(402030090, "Well done! Lean against the fish's pull to tire it."), (402030100, "Well done! Follow the fish's pull to tire it."),
			(402030110, "The fish shakes its head! Tap while the needle is in the green."),
			(402070120, "Fish keep getting away. Better gear in the shop?"), (406070050, "Fish keep getting away. Try the easy guide? It pays {0} coins."),
			(406070060, "Fish keep getting away. Try the easy guide?"), (401070300, "Your stamina is low. Eat some food?"),
			(401060460, "The guide book shows where the fish are."), (401070330, "Use a guide book? It shows where the fish are."),
			(401060470, "You play offline. Your records stay on this device."), (407500020, "This is the boss's cave. Be careful!"),
			(407500040, "Toby! He's after your fish!"), (407500041, "Toby! He's after your fish!"),
			(401020100, "Golden fish {0:0}%  Bigger fish {1:0}%"), (401020105, "Low stamina! Golden fish {0:0}%  Bigger fish {1:0}%"),
			(401040080, "{0}: Adept!"), (401040070, "{0}: Expert!"), (401040085, "{0}: Master!"),
			(401040050, "{0} +{1:0} exp, {2:0}% to Adept"), (401040060, "{0} +{1:0} exp, {2:0}% to Expert"), (401040065, "{0} +{1:0} exp, {2:0}% to Master"),
			(409040101, "+{0:0}"), (402040160, "+{0:0}"), (402040170, "-{0:0}"), (402040180, "+{0:0}"), (402040190, "-{0:0}"), (402020120, "+{0:0}"),
			(409020030, "A boss fish!"), (401040010, "Line"), (401040020, "{0:0.0} ft"), (401040380, "x{0}"), (401040370, "{0}"), (402030010, "0"),
			(401040420, "MAX"), (402040150, "Fever {0}:{1:00}"),
			// The stage's play info, its single points; the player's levels.
			(402040200, "Arcade"), (402040210, "Simulation"), (402040220, "Your best"), (402040225, "No stars yet"),
			(402040550, "Best points {0}"), (402040230, "Your advantage"), (402050040, "{0}"), (402040540, "Points"), (402050050, "{0}"),
			(402040450, "Novice"), (402040400, "Bronze"), (402040410, "Silver"), (402040420, "Gold"), (402040430, "Platinum"), (402040440, "Crown"),
			(402040445, "Champion"), (401050070, "{0}"),
			// Keeping a catch when the aquarium is full; the fish list's sale.
			(402070100, "Your aquarium is full. Buy a new tank?"), (402070090, "Your aquarium is full. Make it bigger?"),
			(402060030, "The aquarium is full. Choose fish to sell."), (401010030, "Sell"), (404020020, "You sold {0} fish for {1} coins."),
			(401060400, "The treasure box is on its way. Try again in a moment."),
			// The world map: a stage's saved game, assistant and guide book, a locked stage's map, the
			// minigames' locks, the quick match's leagues, the top rankers, new places, the photo studio.
			(401010170, "Continue"), (401010180, "New game"), (402070010, "Continue your saved game on this stage?"),
			(402070015, "Continue your saved simulation game on this stage?"), (402070020, "Review the game to get Electra as your assistant?"),
			(401070031, "Buy it for {0} titanium?"), (401070320, "Buy a guide book for {0} coins?"), (401060240, "Your inventory is full."),
			(402070040, "Buy a {0} ticket for {1} coins?"), (402070045, "Enter the tournament with your ticket?"),
			(401070290, "Buy this stage's map for {0} coins?"), (401070291, "Buy this stage's map for {0} titanium?"),
			(402070070, "Go premium for {0}? Every stage opens."),
			(402020032, "Clear the stages before it to open it."), (402020033, "Clear the stages before it to open it."), (402020034, "Clear the stages before it to open it."),
			(403020320, "Clear the fourth stage to play in the Pro league."), (403020330, "Clear the seventh stage to play in the Star league."),
			(401050050, "{0}"), (401050060, "{0}"), (402060020, "The world map has new places to fish!"), (409060100, "The photo studio needs a camera."),
			(401060190, "No internet connection. Some things don't work offline."),
			// The title and its user info: the updates, the sync question, the holiday anglers.
			(401060455, "A new version is out. Update now?"), (401060450, "Please update the game to go on."),
			(401040170, "{0} ({1})"), (401040190, "{0}"), (401070390, "You play offline. Connect to the game server?"),
			(408060030, "Two-hand play is off. You fish with one hand."),
			(402060100, "Choose a holiday angler"), (402070080, "You don't have this angler. Get it in the shop?"),
			(404020040, "Your fish missed you! Feed them in your aquarium.|Your fish are hungry. Visit your aquarium!"),
			// Accounts and Facebook: logging in and out, errors, the invite's reward.
			(401060150, "You are logged in."), (401070240, "Log out of the guest account too?"), (401070280, "Log out of Facebook?"),
			(401080010, "This Facebook account already has a player. Use it?"), (401010140, "Log out"),
			(401070360, "Keep this device's game? No loads the game saved with Facebook."), (401060440, "This Facebook account can't be used."),
			(401060160, "The network is too weak for online play."), (401070190, "There is a problem with your account. You can't log in."),
			(401010100, "Retry"), (401070100, "Something went wrong."), (401070120, "Something went wrong."), (401070130, "Wrong connection."),
			(401040540, "+{0}"), (401070065, "Who gets the gift?"),
			// The rankings: a stage's ranker, the world record's fish, last season's winner.
			(401040410, "-"), (408050050, "{0}"), (408050020, "{0}"), (408050030, "{0}"),
			(408020400, "Last season's winner: {0}, {1:0.00} kg {2}"), (408060010, "Open its stage first to fish it there."),
			// The shop, the bank and the inventory: Kuma's moods, prices, purchases, gifts, restores, full slots.
			(405030010, "Hmph. Buying anything today?"), (405030030, "Welcome back, my best customer!"),
			(405010020, "Restore"), (405040051, "{0} titanium"), (401060330, "That player already has it."),
			(401070050, "Your inventory is full. Open a new tab?"), (404060120, "You can't hold any more of it."),
			(405060050, "You already have it."), (401070310, "You need more coins. Visit the bank?"), (401070315, "You need more titanium. Visit the bank?"),
			(405070030, "Decorate in your aquarium's editor. Go there?"), (405060070, "The purchase failed."), (405060080, "You got {0} coins!"),
			(405060090, "Your aquarium is bigger now!"), (405060120, "There is nothing to restore."),
			(405060190, "You got {0} bonus items!"), (405060200, "You got {0} and {1} bonus items!"),
			(401060310, "{0} got {1} coins from you."), (401060360, "{0} got a bigger aquarium from you."), (401060380, "The gift could not be sent."),
			(401070340, "Open a new inventory tab for {0} coins?"), (405060220, "You found {0}!"),
			(405040140, "Strengthened {0} to {1}"), (405040150, "Strengthened {0} to {1}"),
			(401060220, "You already used a guide book in this game."), (401060260, "You can't use it here."),
			(406030110, "You have no item I can strengthen yet."),
			// The aquarium: moving and feeding fish, the time machine dog, the editor's objects, the rating, the photos.
			(404060050, "The tank you chose is full."), (404070140, "Make ancient bait of this fish?"), (404060110, "There is enough food in the tank."),
			(404070030, "Buy a new tank for {0} coins?"), (404060160, "Your aquarium is as big as it gets."), (404060150, "You already rated this aquarium."),
			(401060250, "It is already in your aquarium."), (404060040, "Make your aquarium bigger first."), (404060020, "It works in your bigger aquarium."),
			(404060130, "Your old background was sold."), (404060140, "Your old lighting was sold."),
			(404070080, "Sell this object?"), (404070085, "Sell this object? You get part of its price back."),
			(404070100, "Save the photo to your album?"), (404070110, "Share {0}'s aquarium on Facebook?"),
			(409020070, "A photo from my fishing trip."), (409020075, "A photo from my fishing trip."), (409020080, "Posting to Facebook..."),
			(409060060, "The photo is posted."), (409060070, "The photo could not be posted."),
			// The minigames: the casting's and the rival's explanations, the casting's score, the grade's questions.
			(409030005, "Cast onto the target! The closer, the more points."), (409030050, "Catch more than your rival!"),
			(409040120, "{0}"), (401060210, "Connect to open the inventory."), (409070050, "You need more coins to play again. Get coins?"),
			// Multiplay: the lobby, a leaving opponent, a challenge's answers, the items and their messages.
			(401060410, "The multiplay lobby can't be reached."), (403070030, "Leave the multiplay game?"),
			(403060110, "An angler left before the start. Back to the waiting room."), (403060120, "Someone left the room! Back to the waiting room."),
			(403060130, "Your opponent left the game."), (403060140, "Your opponent left the lobby."), (403060150, "Your opponent left. The rematch is off."),
			(403070010, "The other anglers left. The game is over."), (403060220, "Your friend left. The challenge is off."),
			(403060230, "{0}'s challenge has expired."), (403060240, "Nobody answered the challenge."),
			(403020390, "You lead. Nobody is ahead of you to slow down."), (403020400, "Your guard blocked an attack!"),
			(403020410, "The guard works by itself when you are attacked."), (403020420, "{0} used the {1} on you!"),
			(403020440, "Big Wave"), (403020450, "Downgrade"), (403020460, "Flash"), (403020470, "Confusion"), (403020480, "Lightning"),
			(403020490, "Exhaustion"), (403020500, "Toby"), (403020510, "School of Fish"), (403020520, "Big Fish"), (403020540, "Guard"),
			// Facebook: the rank's story, the free coins' invitation.
			(411020110, "{0} ranks {1} on a stage!"), (411070040, "Invite your Facebook friends for free coins?"),
			// Facebook: the multiplay win's and the monster fish's questions and posts, the game's page, an action's coins.
			(411070090, "You won! Share your win on Facebook?"), (411020120, "{0} won a multiplay game!"),
			(411070070, "A {1} of {0:0.00} kg! Share your monster fish on Facebook?"), (411020100, "{0} landed a monster {2} of {1:0.00} kg!"),
			(411070100, "Visit the game's Facebook page?"), (411060070, "You got {0} coins."),
			// The reward popup's item line: an item with its count, an angler.
			(410040040, "{0} x{1}"), (410040045, "{0}"),
		};

		// Achievements (folder 701): id, name, text, coins.
		var achievements = new (uint, string, string, int)[]
		{
			(701010030, "First Catch", "You landed your first fish.", 100), (701010050, "Clean Catch", "You landed a small fish without a mistake.", 100),
			(701010130, "Aquarium Guide", "You finished the aquarium's tutorial.", 100),
			// The lessons and easy guides the stage offers (one-touch, simulation).
			(701010010, "Lesson", "You finished Al's lesson.", 200), (701010020, "Simulation Lesson", "You finished Al's simulation lesson.", 200),
			(701010021, "Easy Guide", "You finished the easy guide.", 100), (701010022, "Simulation Guide", "You finished the simulation easy guide.", 100),
			// The others the code completes; the id's class digit (basic, bronze, silver, gold) sets the coins.
			(701010040, "Reviewer", "You reviewed the game.", 100), (701010060, "Clean Medium", "You landed a medium fish without a mistake.", 100),
			(701010090, "Ten Fish", "You caught 10 fish on a stage.", 100), (701010100, "Photographer", "You printed a photo.", 100),
			(701010140, "Fan", "You like the game's Facebook page.", 100),
			(701020010, "Clean Big", "You landed a big fish without a mistake.", 200), (701020020, "Clean Giant", "You landed a giant fish without a mistake.", 200),
			(701020030, "Stage 1 Star", "You got five stars on stage 1.", 200), (701020040, "Stage 2 Star", "You got five stars on stage 2.", 200),
			(701020050, "Stage 3 Star", "You got five stars on stage 3.", 200), (701020060, "Stage 4 Star", "You got five stars on stage 4.", 200),
			(701020070, "Stage 5 Star", "You got five stars on stage 5.", 200), (701020080, "Regular", "You played 20 stages.", 200),
			(701020090, "Veteran", "You played 50 stages.", 200), (701020100, "Caster", "You scored 600 in the casting game.", 200),
			(701020110, "Long Caster", "You cast 260 m in the long cast.", 200), (701020140, "Hundred Fish", "You caught 100 fish on a stage.", 200),
			(701020170, "Cool", "You gave an aquarium a cool.", 200), (701020180, "Full Tank", "You filled an aquarium.", 200),
			(701020270, "Rich", "You have a million points.", 200),
			(701030010, "Clean Monster", "You landed a monster fish without a mistake.", 300), (701030020, "Stage 6 Star", "You got five stars on stage 6.", 300),
			(701030030, "Stage 7 Star", "You got five stars on stage 7.", 300), (701030050, "Shopper", "You visited Kuma's shop.", 300),
			(701030060, "500 Fish", "You caught 500 fish on a stage.", 300), (701030090, "Third Tank", "You bought a third aquarium.", 300),
			(701040010, "Stage 8 Star", "You got five stars on stage 8.", 500), (701040020, "Every Fish", "You caught every kind of fish on a stage.", 500),
			(701040030, "1000 Fish", "You caught 1000 fish on a stage.", 500), (701040040, "Every Stage", "You played every stage.", 500),
			(701040050, "Key Fish Expert", "You mastered a stage's key fish.", 500), (701040060, "Fish Expert", "You mastered every fish on a stage.", 500),
			(701040090, "Big Tank", "You enlarged an aquarium.", 500), (701040100, "Decorator", "You placed 20 objects in your aquariums.", 500),
		};

		// The aquarium editor's objects (OBJ_ENV, folder by the id's first five digits): id, name, price,
		// goods code, motion in AQUARIUM_OBJECTS.ANI. The first is the root list's one theme (its row),
		// the next three that theme's objects, then the tutorial's shell (event folder 14019) and the
		// icon of the way back to the root list.
		var aquaObjects = new (uint, string, int, uint, byte)[]
		{
			(140000010, "Rocks and Corals", 0, 0, 0), (140110010, "Rock", 100, 1021, 0), (140110020, "Coral", 200, 1022, 1),
			(140110030, "Castle", 5000, 1023, 2), (140190090, "Shell", 0, 0, 3), (140900010, "Back", 0, 0, 0),
		};

		// The shop's rods (folder 50301), sold for coins: id, name, text, price, goods code (the game
		// server stand-in of the host sells the same goods).
		var rods = new (uint, string, string, int, uint)[]
		{
			(503010010, "Bamboo Rod", "A light rod to start with.", 300, 1001), (503010020, "Carbon Rod", "Stiff and strong.", 800, 1002),
		};
		// The rods' icon in the inventory, which a rod is dragged by.
		const string ROD_ICON = "DATA-BUILTIN/SHOP/SHOP_ICON/SHOP_ITEM_ICON.ISP";

		// Other items, each in its kind's folder (the id's first five digits): id, name, text, price,
		// goods code, sell price, spent when used, tension and casting range it adds.
		var items = new (uint, string, string, int, uint, int, bool, int, int)[]
		{
			(503020010, "Cork Float", "Floats high.", 100, 1003, 10, false, 0, 0), (503030010, "Brass Reel", "Holds a strong fish.", 200, 1004, 10, false, 5, 0),
			(503050010, "Nylon Line", "A thin, tough line.", 100, 1005, 10, false, 0, 0), (508010010, "Treasure Box", "Open it to see what it holds.", 0, 1006, 0, true, 0, 0),
			// The anglers, bought in the inventory.
			(501010010, "Brendan", "Strong against big fish.", 100, 1011, 0, false, 0, 0), (501010020, "Ariel", "Casts the farthest.", 100, 1012, 0, false, 0, 0),
			(501010030, "Joe", "A steady hand on the reel.", 100, 1013, 0, false, 0, 0),
			// A new inventory tab, bought under the goods code the inventory asks for.
			(509000020, "Inventory Tab", "Twelve more slots.", 100, 239, 0, false, 0, 0),
			// The ancient lures the time machine makes of big fish (not sold).
			(503040040, "Old Flower Lure", "Made of a big fish in the time machine.", 0, 0, 10, false, 0, 0),
			(503040050, "Iceberg Lure", "Made of a giant fish in the time machine.", 0, 0, 10, false, 0, 0),
			(503040060, "Iceberg Poster Lure", "Made of a monster fish in the time machine.", 0, 0, 10, false, 0, 0),
			// The first stage's guide book, bought on its detail and used on the stage.
			(502010010, "Guide Book", "Shows where the fish gather on the first stage.", 400, 1007, 0, true, 0, 0),
			// The treasure minigame's gray and white boxes (not sold).
			(508010020, "Gray Treasure Box", "Open it to see what it holds.", 0, 0, 0, true, 0, 0),
			(508010030, "White Treasure Box", "Open it to see what it holds.", 0, 0, 0, true, 0, 0),
		};

		// Objects placed on a map: layer (BF2STAGE_LAYER), resource, x, y. The table gives each resource
		// an OBJ_ENV element (motion 0), ids from 101000001.
		var maps = new Dictionary<string, (int, string, float, float)[]>
		{
			["MAIN_TITLE_FREE"] = new[] { (0, "TITLE.ANI", 480f, 320f) },
			["MAIN_TITLE"] = new[] { (0, "TITLE.ANI", 480f, 320f) },
			["WORLDMAP_301"] = new[] { (0, "WORLDMAP_BASIC.ANI.BYTES", 480f, 320f), (0, "WORLDMAP_301010090.ANI", 800f, 300f) },
			// The aquarium's background (the server's default, 140200010), and every layer its objects go on.
			["AQUARIUM_140200010"] = new[] { (0, "AQUARIUM_BG.ANI", 480f, 320f), (1, null, 0f, 0f), (2, null, 0f, 0f), (3, null, 0f, 0f), (4, null, 0f, 0f),
				(5, null, 0f, 0f), (6, null, 0f, 0f), (7, null, 0f, 0f), (8, null, 0f, 0f), (9, null, 0f, 0f) },
			// The first stage: its layers from the background to the front (BG to F2), empty.
			["STAGE_301010010_0"] = new[] { (0, null, 0f, 0f), (1, null, 0f, 0f), (2, null, 0f, 0f), (3, (string)null, 0f, 0f), (4, null, 0f, 0f),
				(5, null, 0f, 0f), (6, null, 0f, 0f), (7, null, 0f, 0f), (8, null, 0f, 0f) },
			// The shark attack's stage, its layers as the first stage's.
			["MINI_301020070"] = new[] { (0, null, 0f, 0f), (1, null, 0f, 0f), (2, null, 0f, 0f), (3, (string)null, 0f, 0f), (4, null, 0f, 0f),
				(5, null, 0f, 0f), (6, null, 0f, 0f), (7, null, 0f, 0f), (8, null, 0f, 0f) },
			// The shop of a player spending little: its room, the strengthen (gacha) machine, the time
			// machine, and the layer Kuma's speech goes on.
			["SHOP_NORMAL"] = new[] { (0, "SHOP_MAIN_DEV.ANI", 480f, 320f), (3, "SHOP_GACHA_ROBOT.ANI", 160f, 520f),
				(3, "SHOP_TIMEMACHINE_DOG.ANI", 640f, 540f), (5, null, 0f, 0f) },
			// The past: its world map, and its shop (Kuma, the signs and the exit on one object; the
			// machines as in the present).
			["WORLDMAP_302"] = new[] { (0, "PRE_WORLDMAP_ISLAND.ANI", 480f, 320f) },
			["SHOP_PREHIS"] = new[] { (0, "SHOP_PREHIS_MENU.ANI", 480f, 320f), (3, "SHOP_GACHA_ROBOT.ANI", 160f, 520f),
				(3, "SHOP_TIMEMACHINE_DOG.ANI", 640f, 540f), (5, null, 0f, 0f) },
			// The long cast's and the treasure's stages, their layers as the first stage's.
			["MINI_301020030"] = new[] { (0, null, 0f, 0f), (1, null, 0f, 0f), (2, null, 0f, 0f), (3, (string)null, 0f, 0f), (4, null, 0f, 0f),
				(5, null, 0f, 0f), (6, null, 0f, 0f), (7, null, 0f, 0f), (8, null, 0f, 0f) },
			["MINI_301020040"] = new[] { (0, null, 0f, 0f), (1, null, 0f, 0f), (2, null, 0f, 0f), (3, (string)null, 0f, 0f), (4, null, 0f, 0f),
				(5, null, 0f, 0f), (6, null, 0f, 0f), (7, null, 0f, 0f), (8, null, 0f, 0f) },
		};
		// The stages past the first (the eighth, the boss's cave and its sub-stage) and the past's first have the first's layers.
		foreach (uint id in new[] { 301010080u, 301010090u, 301010091u, 302010010u })
			maps["STAGE_" + id + "_0"] = maps["STAGE_301010010_0"];
		// Table ids the code finds a map's object by; the other objects get ids from 101000001.
		var envIds = new Dictionary<string, uint> { ["SHOP_GACHA_ROBOT.ANI"] = 130420050, ["SHOP_TIMEMACHINE_DOG.ANI"] = 130420040,
			["SHOP_PREHIS_MENU.ANI"] = 130420070 };

		var envs = new List<string>();
		foreach (var objects in maps.Values)
			foreach (var o in objects)
				if (o.Item2 != null && !envs.Contains(o.Item2))
					envs.Add(o.Item2);
		uint EnvId(string res) => envIds.TryGetValue(res, out uint id) ? id : 101000001u + (uint)envs.IndexOf(res);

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
			w.Write(true); // English only: every language takes the English block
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

		// Stage 301010010 + 10 * n of theme 301 (or of another theme), or the stage of that id and name,
		// open once the stage prev is cleared (none: open from the start). A stage of theme 301 is
		// cleared at 3 good, which takes four catches (a catch adds its weight, at most 30% of it);
		// another at 100.
		void StageElement(BinaryWriter w, int n, uint theme = 301, uint id = 0, string name = null, uint prev = 0)
		{
			id = id != 0 ? id : theme * 1000000u + 10010u + 10u * (uint)n;
			w.Write(false); w.Write(false);
			w.Write(0u); w.Write(theme); w.Write((uint)n + 1); w.Write((ushort)0); w.Write(theme == 301 ? 3u : 100u);
			w.Write((byte)0); w.Write((byte)0); w.Write(prev); w.Write(0u);
			foreach (string text in new[] { "", "", name ?? "Stage " + (n + 1), "", name ?? "Stage " + (n + 1) })
				StringElement(w, 0, text);
			Str(w, "D" + id); w.Write(0u); w.Write(0); w.Write(0u);
			Str(w, "STAGE" + id); w.Write(id); Str(w, "LOCAL_" + id + ".ANI"); w.Write((byte)0);
		}

		// A minigame stage (folder 30102, its type the id's tens), open once the stage before it (if any)
		// is cleared.
		void MinigameElement(BinaryWriter w, uint id, uint prev, string name, string explain)
		{
			w.Write(false); w.Write(false);
			w.Write(0u); w.Write(301u); w.Write(id % 100 / 10); w.Write((ushort)0); w.Write(100u);
			w.Write((byte)0); w.Write((byte)0); w.Write(prev); w.Write(0u);
			foreach (string text in new[] { "", explain, name, "", name })
				StringElement(w, 0, text);
			Str(w, "D" + id); w.Write(0u); w.Write(0); w.Write(0u);
			Str(w, "STAGE" + id); w.Write(id); Str(w, "LOCAL_" + id + ".ANI"); w.Write((byte)0);
		}

		// A fish: weight (kg) and length (cm) ranges of its seven size grades, texts, size and stamina,
		// silhouette, coins, tension and bonus exp, then its name, id and animation (its own, or the art of
		// the fish res).
		void FishElement(BinaryWriter w, uint id, string name, int stamina, uint res = 0)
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
			Str(w, "FISH" + id); w.Write(id); Str(w, "FISH_" + (res == 0 ? id : res) + ".ANI"); w.Write((byte)0);
		}

		// An item: name, id, resource, 19 stats (the second the reel's tension, the sixth the casting
		// range, the seventeenth the treasure box chance in percent), its shop info if it has any, 6 more stats.
		void EquipElement(BinaryWriter w, uint id, string res, Action itemInfo = null, float tension = 0, float range = 0, float treasure = 0)
		{
			Str(w, "E" + id); w.Write(id); Str(w, res); w.Write((byte)0);
			for (int i = 0; i < 19; i++)
				w.Write(i == 1 ? tension : i == 5 ? range : i == 16 ? treasure : 0f);
			w.Write(itemInfo != null);
			itemInfo?.Invoke();
			for (int i = 0; i < 6; i++)
				w.Write(0f);
		}

		// Shop info of an item sold one at a time for coins under a goods code: price, no titanium,
		// texts, its icon (the item icons by default), sell price, count, flags (spent when used), category, goods code.
		void ItemInfo(BinaryWriter w, uint id, string name, string text, int price, uint goods, int sell = 0, bool spend = false, string icon = "DATA-BUILTIN/UI/ITEM_ICONS.ISP")
		{
			w.Write(price); w.Write(0);
			StringElement(w, 0, text); StringElement(w, 0, text); StringElement(w, 0, name);
			Str(w, icon); w.Write(0);
			w.Write(sell); w.Write(1);
			w.Write(false); w.Write(spend); w.Write(false); w.Write(false); w.Write(false);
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

		// Data of int ranges: name, id, each pair of values typed RANGE_INT (2), an empty string.
		void RangeDataElement(BinaryWriter w, uint id, params int[] pairs)
		{
			Str(w, "D" + id); w.Write(id); w.Write(pairs.Length / 2);
			for (int i = 0; i + 1 < pairs.Length; i += 2)
			{
				w.Write(2); w.Write(pairs[i]); w.Write(pairs[i + 1]);
			}
			w.Write(0u);
		}

		Directory.CreateDirectory("DATA-BUILTIN/TABLE");
		BinaryWriter w0 = new BinaryWriter(File.Create("DATA-BUILTIN/TABLE/TABLE.bytes"));
		var listEnv = new List<Action>();
		for (int i = 0; i < envs.Count; i++)
		{
			int n = i;
			listEnv.Add(() => { w0.Write(false); Str(w0, envs[n]); w0.Write(EnvId(envs[n])); Str(w0, envs[n]); w0.Write((byte)0); });
		}
		var listString = new List<Action>();
		foreach (var (id, text) in strings)
			listString.Add(() => StringElement(w0, id, text));
		// The stages of theme 301 the way to the boss takes: the first (n 0) opens the eighth (n 7), which
		// opens the seventh and the ninth, the boss's cave, with its sub-stage (the boss fought bare-handed).
		var listStage = new List<Action>();
		foreach (var (n, prev, sub) in new[] { (0, 0u, 0u), (7, 301010010u, 0u), (6, 301010080u, 0u), (8, 301010080u, 0u), (8, 301010080u, 1u) })
			listStage.Add(() => StageElement(w0, n, 301, 301010010u + 10u * (uint)n + sub, null, prev));

		w0.Write(0); w0.Write(0); w0.Write(0);
		w0.Write(8);
		// The aquarium editor's folders: the root list, the themes (1401: one, and the event one), the
		// way back; each holds its objects, by the first five digits of their ids (a folder of four: its
		// digits and 0).
		Action AquaFolder(uint folder, params Action[] subfolders) => () => Folder(w0, folder, aquaObjects.Where(o => o.Item1 / 10000
			== (folder < 10000 ? folder * 10 : folder)).Select(o => (Action)(() =>
		{
			w0.Write(true); ItemInfo(w0, o.Item1, o.Item2, o.Item2, o.Item3, o.Item4, o.Item3 / 2);
			Str(w0, "AQUA" + o.Item1); w0.Write(o.Item1); Str(w0, "AQUARIUM_OBJECTS.ANI"); w0.Write(o.Item5);
		})).ToList(), subfolders);
		w0.Write(1); Folder(w0, 1, listEnv, AquaFolder(1400), AquaFolder(1401, AquaFolder(14011), AquaFolder(14019)), AquaFolder(1409));
		// No plain elements: an empty folder, so lookups find nothing.
		w0.Write(0); Folder(w0, 0, new List<Action>());
		var listAchievement = new List<Action>();
		foreach (var (id, name, text, coin) in achievements)
			listAchievement.Add(() => AchievementElement(w0, id, name, text, coin));
		// The reward a level's rank brings (folder 703, by rank), shown when it is reached.
		w0.Write(7); Folder(w0, 7, new List<Action>(), () => Folder(w0, 701, listAchievement),
			() => Folder(w0, 703, new[] { "Bronze", "Silver", "Gold", "Platinum", "Crown", "Champion" }.Select((strRank, i) => (Action)(() =>
				AchievementElement(w0, 703010010u + 10000u * (uint)i, strRank, "You are a " + strRank + " angler.", 100 * (i + 1)))).ToList()));
		// Equipment: the aquarium's five fish foods (504020010 + 10 * n, folder 50402), the shop's rods (a
		// hundredth of the price adds to the casting range) and the other items.
		var listFood = new List<Action>();
		for (uint i = 0; i < 5; i++)
		{
			uint id = 504020010u + 10u * i;
			listFood.Add(() => EquipElement(w0, id, "FISHFOOD_" + id));
		}
		var listRod = new List<Action>();
		foreach (var (id, name, text, price, goods) in rods)
			listRod.Add(() => EquipElement(w0, id, "ROD_" + id, () => ItemInfo(w0, id, name, text, price, goods, icon: ROD_ICON), 0, price / 100));
		var listKinds = new List<Action> { () => Folder(w0, 50402, listFood), () => Folder(w0, 50301, listRod) };
		// A folder for each kind, its items in it.
		var kinds = new Dictionary<uint, List<Action>>();
		foreach (var (id, name, text, price, goods, sell, spend, tension, range) in items)
		{
			if (!kinds.ContainsKey(id / 10000))
			{
				kinds[id / 10000] = new List<Action>();
				var list = kinds[id / 10000];
				listKinds.Add(() => Folder(w0, id / 10000, list));
			}
			// The cork float, once equipped, brings a treasure box up with every fish.
			kinds[id / 10000].Add(() => EquipElement(w0, id, "ITEM_" + id, () => ItemInfo(w0, id, name, text, price, goods, sell, spend), tension, range,
				id == 503020010 ? 100 : 0));
		}
		// A coin pack for real money (folder 50601), the store's product in DATA 604020010. A discount
		// coupon (folder 50802): the digits of its name are its percent off.
		listKinds.Add(() => Folder(w0, 50601, new List<Action> { () => EquipElement(w0, 506010010, "COIN_506010010",
			() => ItemInfo(w0, 506010010, "1,000 coins", "A bag of coins from the bank.", 0, 1010)) }));
		listKinds.Add(() => Folder(w0, 50802, new List<Action> { () => EquipElement(w0, 508020010, "COUPON_508020010",
			() => ItemInfo(w0, 508020010, "20% off coupon", "Takes 20% off a coin price once.", 0, 0)) }));
		w0.Write(5); Folder(w0, 5, new List<Action>(), listKinds.ToArray());
		// The fish of the stages (in folder 20101: 201010010; the stamina bar measures a fish between it and 201010420), and the numbers the stage reads: a fish's catches up to
		// each mastery, the points a catch gives at each mastery, the treasure box chance and its brown
		// and gray shares in percent.
		w0.Write(2); Folder(w0, 2, new List<Action>(), () => Folder(w0, 20101,
			new List<Action> { () => FishElement(w0, 201010010, "Bass", 100), () => FishElement(w0, 201010420, "Marlin", 500),
				// The quick perch of the stages past the first, and the cave's two bosses, drawn as the bass.
				() => FishElement(w0, 201010020, "Perch", 10, 201010010), () => FishElement(w0, 201010440, "Cave Giant", 20, 201010010),
				() => FishElement(w0, 201010430, "Cave Queen", 20, 201010010) }),
			// The wall of fish's other two folders, a fish each.
			() => Folder(w0, 20105, new List<Action> { () => FishElement(w0, 201050010, "Trout", 100) }),
			() => Folder(w0, 20106, new List<Action> { () => FishElement(w0, 201060010, "Tuna", 300) }));
		w0.Write(6); Folder(w0, 6, new List<Action> { () => DataElement(w0, 603000010, 9, 29, 59, 99), () => DataElement(w0, 602000020, 10, 20, 30, 40, 50),
			() => DataElement(w0, 603000030, 0, 20, 30),
			// A cleared stage's reward: coins for each stage of the world before it, then by stars (3
			// to 6); points the same way, then by stars (1 to 6).
			() => DataElement(w0, 602000010, 10, 30, 50, 100, 150), () => DataElement(w0, 602000015, 10, 10, 20, 30, 40, 50, 60),
			// The shark attack's grades by points (bronze from the first, silver the third, gold the fourth).
			() => RangeDataElement(w0, 601000130, 20, 0, 50, 0, 100, 0, 150, 0, 200, 0),
			// A monster's size bonus: catches before it grows (int), percent per catch (float), cap (int).
			() => { Str(w0, "D603000020"); w0.Write(603000020u); w0.Write(3); w0.Write(0); w0.Write(10); w0.Write(1); w0.Write(1f); w0.Write(0); w0.Write(10); w0.Write(0u); },
			// The aquarium: seconds of a fish's happy time before it makes coins, and the coins, by grade;
			// the seconds of life a feeding of the first food gives, by grade.
			() => DataElement(w0, 603000060, 2, 2, 2, 2, 2), () => DataElement(w0, 603000070, 1, 2, 3, 4, 5),
			() => DataElement(w0, 603000050, 86400, 86400, 86400, 86400, 86400),
			// Strengthening, by an item's level (0 to 14): a rod's tension off and cast added at the
			// next level, the percent chance, the titanium it costs (the host's game server stand-in
			// is given the same chances and costs).
			() => RangeDataElement(w0, 603000110, 1, 2, 2, 4, 3, 6, 4, 8, 5, 10, 6, 12, 7, 14, 8, 16, 9, 18, 10, 20, 11, 22, 12, 24, 13, 26, 14, 28, 15, 30),
			// A reel's fish stamina added at the next level (theme 301 takes the larger).
			() => RangeDataElement(w0, 603000120, 1, 2, 2, 4, 3, 6, 4, 8, 5, 10, 6, 12, 7, 14, 8, 16, 9, 18, 10, 20, 11, 22, 12, 24, 13, 26, 14, 28, 15, 30),
			() => DataElement(w0, 603000130, 100, 100, 90, 80, 70, 60, 50, 40, 30, 25, 20, 15, 10, 5, 5),
			() => RangeDataElement(w0, 603000140, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4, 5, 5, 5, 5, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10),
			// The minigames: the coins of a play within the hours before a free one (casting, long cast,
			// treasure, shark, versus) and those hours; the long cast's grades by feet (the third its
			// goal) with their rewards; the treasure's grades by score, its boxes' points (brown, gray,
			// white), the seconds between their coming and the rewards by score.
			() => DataElement(w0, 601000030, 100, 100, 100, 100, 100), () => DataElement(w0, 601000080, 1),
			() => RangeDataElement(w0, 601000020, 50, 10, 100, 20, 150, 30, 200, 50, 250, 100),
			() => RangeDataElement(w0, 601000060, 10, 0, 30, 0, 60, 0, 100, 0, 200, 0), () => DataElement(w0, 601000140, 10, 30, 100),
			() => RangeDataElement(w0, 601000070, 4, 6, 10, 20, 30, 60),
			() => RangeDataElement(w0, 601000150, 10, 10, 30, 20, 60, 30, 100, 50, 200, 100) },
			// The Google store's products (folder 60402), by coin pack: its price as the store shows it (LOCALIZE), its id (SID);
			// the title's premium (506020010) is the second.
			() => Folder(w0, 60402, new List<Action> { () => { Str(w0, "D604020010"); w0.Write(604020010u); w0.Write(2);
				w0.Write(5); StringElement(w0, 0, "$0.99"); w0.Write(4); Str(w0, "coins_1000"); w0.Write(0u); },
				() => { Str(w0, "D604020020"); w0.Write(604020020u); w0.Write(2);
				w0.Write(5); StringElement(w0, 0, "$2.99"); w0.Write(4); Str(w0, "premium"); w0.Write(0u); } }));
		// The present's minigames: the casting (open after the first stage), the long cast, the treasure and
		// the shark attack; the photo studio (its type, 100, in the id).
		var listMinigame = new List<Action> { () => MinigameElement(w0, 301020010, 301010010, "Casting", "Cast into the rings."),
			() => MinigameElement(w0, 301020030, 0, "Long Cast", "Cast as far as you can."),
			() => MinigameElement(w0, 301020040, 0, "Treasure", "Fish up the treasure boxes."),
			() => MinigameElement(w0, 301020070, 0, "Shark Attack", "Dodge the sharks as long as you can."),
			() => StageElement(w0, 0, 301, 301020100, "Photo Studio") };
		// The past (theme 302) offers its first stage.
		w0.Write(3); Folder(w0, 3, new List<Action>(), () => Folder(w0, 301, new List<Action>(), () => Folder(w0, 30101, listStage), () => Folder(w0, 30102, listMinigame)),
			() => Folder(w0, 302, new List<Action>(), () => Folder(w0, 30201, new List<Action> { () => StageElement(w0, 0, 302) })));
		w0.Write(4); Folder(w0, 4, listString);
		for (int l = 0; l < 5; l++)
			w0.Write(0);
		// The items of each shop category: the rods, and the bank's coin pack; the aquarium editor's lists
		// (the root, the theme, the event one, and its other lists, empty).
		var aquaCategories = new (int, uint[])[] { (1400, new[] { 140000010u }), (14011, new[] { 140110010u, 140110020u, 140110030u }),
			(14019, new[] { 140190090u }), (1402, new uint[0]), (1403, new uint[0]), (1405, new uint[0]), (1406, new uint[0]) };
		// The item tab's other kinds (its sub-category tabs): the items sold for coins of each.
		var itemCategories = new[] { 50302, 50303, 50304, 50305, 50501 };
		w0.Write(2 + itemCategories.Length + aquaCategories.Length);
		w0.Write(50301); w0.Write(rods.Length);
		foreach (var rod in rods)
			w0.Write(rod.Item1);
		foreach (int category in itemCategories)
		{
			uint[] ids = items.Where(i => i.Item1 / 10000 == category && i.Item4 > 0).Select(i => i.Item1).ToArray();
			w0.Write(category); w0.Write(ids.Length);
			Array.ForEach(ids, w0.Write);
		}
		w0.Write(50602); w0.Write(1); w0.Write(506010010);
		foreach (var (category, ids) in aquaCategories)
		{
			w0.Write(category); w0.Write(ids.Length);
			Array.ForEach(ids, w0.Write);
		}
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
						w.Write(EnvId(o.Item2)); w.Write(1u); w.Write(0u);
						w.Write(0xFFFFFFFFu);
						w.Write(1f); w.Write(1f); w.Write(o.Item3); w.Write(o.Item4); w.Write(0f); w.Write(0f);
					}
				}
				// No music, water level 0, then the bite chance of each play mode: sure on a stage.
				bool bStage = map.Key.StartsWith("STAGE_") || map.Key.StartsWith("MINI_");
				w.Write(0);
				w.Write(0);
				for (int i = 0; i < 3; i++)
					w.Write(bStage ? 100f : 0f);
				for (int i = 0; i < 32 * 45; i++)
				{
					// A stage's cells are all water, each with the bass on the first stage, the perch past it.
					w.Write(bStage); w.Write((byte)0); w.Write(bStage ? 1 : 0);
					if (bStage)
					{
						w.Write(map.Key == "STAGE_301010010_0" ? 201010010u : 201010020u); w.Write(100f); w.Write(100f);
					}
				}
				w.Write(0);
			}
	}
}
