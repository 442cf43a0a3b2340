using UnityEngine;
using Lean.Localization;

/// <summary>
/// Holds the stored player name and picks random display names from two built-in lists, chosen by
/// the current LeanLocalization language.
/// </summary>
public class NameManager : MonoBehaviour 
{
	/// <summary>
	/// This is set by the first NameManager to run Awake. It is not cleared here, so callers depend
	/// on at least one NameManager being in the scene before they use it.
	/// </summary>
	public static NameManager Instance;

	/// <summary>
	/// Entries are separated only by the ASCII comma, so a name must never contain one, and every
	/// entry except the last needs its trailing comma. Dropping a comma merges two names into one.
	/// Adding a comma after the last entry would add an empty name that can be picked.
	/// Concatenating literals keeps this a compile-time constant, so it costs nothing at runtime.
	/// </summary>
	public const string LIST_NAME = "Marine," + "Venita," + 
		"Kristal," + "Vera," + "Cecil," + 
		"Malik," + "Elane," + "Edison," + 
		"Estella," + "Halina," + "Vertie," + 
		"Maye," + "Magdalen," + "Ethan," + 
		"Jodi," + "Narcisa," + "Marjory," + 
		"Jed," + "Ellsworth," + "Melaine," + 
		"Wallace," + "Hipolito," + "Arturo," + 
		"Wiley," + "Hunter," + "Ollie," + 
		"Scottie," + "Willie," + "Billie," + 
		"Hank," + "Les," + "Cameron," + 
		"Jesse," + "Victor," + "Royce," + 
		"Marcelino," + "Hector," + "Bertram," + 
		"Norbert," + "Renato," + "3D Waffle," + 
		"Hightower," + "Papa Smurf," + "57 Pixels," + 
		"Hog Butcher," + "Pepper Legs," + "101," + 
		"Houston," + "Pinball Wizard," + "Accidental Genius," + 
		"Hyper," + "Pluto," + "Alpha," + 
		"Jester," + "Pogue," + "Airport Hobo," + 
		"Jigsaw," + "Prometheus," + "Bearded Angler," + 
		"Joker's Grin," + "Psycho Thinker," + "Beetle King," + 
		"Judge," + "Pusher," + "Bitmap," + 
		"Junkyard Dog," + "Riff Raff," + "Blister," + 
		"K-9," + "Roadblock," + "Bowie," + 
		"Keystone," + "Rooster," + "Bowler," + 
		"Kickstart," + "Sandbox," + "Breadmaker," + 
		"Kill Switch," + "Scrapper," + "Broomspun," + 
		"Kingfisher," + "Screwtape," + "Buckshot," + 
		"Kitchen," + "Sexual Chocolate," + "Bugger," + 
		"Knuckles," + "Shadow Chaser," + "Cabbie," + 
		"Lady Killer," + "Sherwood Gladiator," + "Candy Butcher," + 
		"Liquid Science," + "Shooter," + "Capital F," + 
		"Little Cobra," + "Sidewalk Enforcer," + "Captain Peroxide," + 
		"Little General," + "Skull Crusher," + "Celtic Charger," + 
		"Lord Nikon," + "Sky Bully," + "Cereal Killer," + 
		"Lord Pistachio," + "Slow Trot," + "Chicago Blackout," + 
		"Mad Irishman," + "Snake Eyes," + "Chocolate Thunder," + 
		"Mad Jack," + "Snow Hound," + "Chuckles," + 
		"Mad Rascal," + "Sofa King," + "Commando," + 
		"Manimal," + "Speedwell," + "Cool Whip," + 
		"Marbles," + "Spider Fuji," + "Cosmo," + 
		"Married Man," + "Springheel Jack," + "Crash Override," + 
		"Marshmallow," + "Squatch," + "Crash Test," + 
		"Mental," + "Stacker of Wheat," + "Crazy Eights," + 
		"Mercury Reborn," + "Sugar Man," + "Criss Cross," + 
		"Midas," + "Suicide Jockey," + "Cross Thread," + 
		"Midnight Rambler," + "Swampmasher," + "Cujo," + 
		"Midnight Rider," + "Swerve," + "Dancing Madman," + 
		"Mindless Bobcat," + "Tacklebox," + "Dangle," + 
		"Mr. 44," + "Take Away," + "Dark Horse," + 
		"Mr. Fabulous," + "Tan Stallion," + "Day Hawk," + 
		"Mr. Gadget," + "The China Wall," + "Desert Haze," + 
		"Mr. Lucky," + "The Dude," + "Digger," + 
		"Mr. Peppermint," + "The Flying Mouse," + "Disco Thunder," + 
		"Mr. Spy," + "The Happy Jock," + "Disco Potato," + 
		"Mr. Thanksgiving," + "The Howling ewede," + "Dr. Cocktail," + 
		"Mr. Wholesome," + "Thrasher," + "Dredd," + 
		"Mud Pie Man," + "Toe," + "Dropkick," + 
		"Mule Skinner," + "Toolmaker," + "Drop Stone," + 
		"Murmur," + "Tough Nut," + "Drugstore Cowboy," + 
		"Nacho," + "Trip," + "Easy Sweep," + 
		"Natural Mess," + "Troubadour," + "Electric Player," + 
		"Necromancer," + "Turnip King," + "Esquire," + 
		"Neophyte Believer," + "Twitch," + "Fast Draw," + 
		"Nessie," + "Vagabond Warrior," + "Flakes," + 
		"New Cycle," + "Voluntary," + "Flint," + 
		"Nickname Master," + "Vortex," + "Freak," + 
		"Nightmare King," + "Washer," + "Gas Man," + 
		"Night Train," + "Waylay Dave," + "Glyph," + 
		"Old Man Winter," + "Wheels," + "Grave Digger," + 
		"Old Orange Eyes," + "Wooden Man," + "Guillotine," + 
		"Old Regret," + "Woo Woo," + "Gunhawk," + 
		"Onion King," + "Yellow Menace," + "High Kingdom Warrior," + 
		"Osprey," + "Zero Charisma," + "Highlander Monk," + 
		"Overrun," + "Zesty Dragon\u00A0" + "," + 
		"Zod," + "Mammoth 2," + "Blinker," + 
		"FearLeSS," + "Slug-em-dog," + "RawSkills," + 
		"Danqqqqq," + "3P-own," + "VileHero," + 
		"Predator," + "Freaky Ratbuster," + "NeoGermal," + 
		"FireBrang," + "Fatsy Bear," + "HolyCombo," + 
		"ThickSKN," + "Dark Matter," + "BuffFreak," + 
		"HOV," + "2nd Hand Joe," + "ThermalMode," + 
		"Flotsams54," + "Redneck Giorgio," + "CodeExia," + 
		"Roadspike," + "Mechani-Man," + "Kazami of Truth," + 
		"Gbbledgoodk," + "High Beam," + "Eye Devil," + 
		"Swing Setter," + "Tea Kettle," + "MrOnsTr," + 
		"Wrangler Jim," + "Flint Cast-Iron," + "Kinged," + 
		"Lucifurious," + "Lewd Dice," + "RZR," + 
		"LerveDr," + "Flyswat Briggs," + "Legacy," + 
		"Shade Nightman," + "PP Dubs," + "Prone," + 
		"Hemingway Mirmillone," + "Scooby Did," + "Stealth," + 
		"Slinger," + "Preach Man," + "Unseen," + 
		"Crossing Guard," + "Bad Bond," + "Force," + 
		"FRMhndshk," + "Easy Mac," + "Sky," + 
		"SkyGod," + "Toxic-oxide," + "Silent," + 
		"GiddeeUP," + "Irish Dze," + "Apex," + 
		"DragonBlood," + "Tse Tse Guy," + "Shay," + 
		"IceDog," + "Dallas Foxface," + "Sloth," + 
		"Lounge Master," + "Sprinkle Lovenuts," + "Sokol," + 
		"DeathDancer," + "Zorkle Sporkle," + "Skool," + 
		"Pompeii Unicorn," + "Noise Toy," + "Flash," + 
		"Achilles Mountain," + "Whip Chu," + "Elektrik," + 
		"Bad Badminton," + "Sly Silvermoon," + "LocKz," + 
		"THRESHmSTR," + "Tin Mutt," + "ReiGnZ," + 
		"High-Fructose," + "Sweet Bacon," + "Coldy," + 
		"Sepukku," + "Crazy Rox," + "Beo," + 
		"Valley Guardian," + "1st Degree," + "Ice," + 
		"Sw00sh," + "Bom Crossed," + "Unleashed," + 
		"Ba1t," + "Sick Saurus," + "Corny," + 
		"SneakerKid," + "Mad Viral," + "Steel," + 
		"ShadowFax," + "Clang Glyph," + "Ex0tic," + 
		"Hermopolis," + "xFRST," + "VPR," + 
		"ManManMan," + "Mosquit-No," + "LyRz," + 
		"Firedog," + "ELLerG!c," + "Lime," + 
		"German Coach," + "Hex Panther," + "Energy," + 
		"Y0dler," + "xSTORMx," + "Blade," + 
		"WeldMaster," + "Die Slice," + "Tunez," + 
		"Steel Cut Toe," + "Free Ham," + "Truth," + 
		"Forger," + "Dr. Jam Man," + "Lskeee," + 
		"Black Walnut," + "Seattle Jay," + "Pexxious," + 
		"Journeyman," + "RDTN," + "Venious," + 
		"Plegasus," + "Whip 2T," + "Grotas," + 
		"Carrot Joker," + "Skirble," + "Sherm," + 
		"Switch," + "Solitaire," + "Gro," + 
		"Hobo Samurai," + "Prof. Smirk," + "Indestructible Potato," + 
		"Good William," + "GuTzd," + "Kamikaze Grandma," + 
		"Infinite Hole," + "Are Ess Tee," + "Badger the Burglar," + 
		"Sw33per," + "Sir Squire," + "Mauve Cactus," + 
		"Hidden Tree," + "Deano," + "Bruh," + 
		"AxelRoad," + "Uncle Buddy," + "Fadey," + 
		"Goldman," + "Copilot," + "Z-Boy," + 
		"Fl00d," + "Bones," + "DZE," + 
		"Danger Menace," + "Vermilion," + "Muzish," + 
		"Hang 11," + "TrinitySoul," + "Cooger," + 
		"Delicious Wing," + "BlackExcalibur," + "Kazmii," + 
		"Doz," + "Risen," + "AirportHobo XD," + 
		"Prez Dog," + "ShadowDancer," + "Cumulo," + 
		"Baked ZD," + "Con Mammoth," + "D-Hog-Day," + 
		"Pinball Esq," + "CommandX," + "Houston Rocket," + 
		"Third Moon," + "Stallion Patton," + "Hyper Kong," + 
		"Elder Pogue," + "Rando Tank," + "JesterZilla," + 
		"Lord Theus," + "Omega Sub," + "JigKraken," + 
		"Uncle Psycho," + "Station WMD," + "FrankenGrin," + 
		"Sir Shove," + "Goatee Shield," + "The Final Judgement," + 
		"Trash Master," + "Bug Blitz," + "Landfill Max," + 
		"Knight Light," + "Bit Sentinel," + "K-Tin Man," + 
		"Father Abbot," + "Blistered Outlaw," + "Scare Stone," + 
		"Admiral Tot," + "RedFeet," + "Chew Chew," + 
		"Scrapple," + "Renegade Slugger," + "Solo Kill," + 
		"Prof. Screw," + "ManMaker," + "RedFisher," + 
		"Trick Baron," + "General Broomdog," + "Automatic Slicer," + 
		"Shadow Bishop," + "Raid Bucker," + "Fist Wizard," + 
		"Centurion Sherman," + "Atomic Blastoid," + "Doz Killer," + 
		"Don Stab," + "Bootleg Taximan," + "Liquid Death," + 
		"Earl of Arms," + "FlyGuardX," + "Baby Brown," + 
		"Gov Skull," + "Guncap Slingbad," + "General Finish," + 
		"Sky Herald," + "Pistol Hydro," + "Mt. Indiana," + 
		"Lope Lope," + "Greek Rifle," + "Rocky Highway," + 
		"Seal Snake," + "Poptart AK47," + "Mad Robin," + 
		"Snow Pharaoh," + "The Shield Toronto," + "Jack Cassidy," + 
		"Saint La-Z-Boy," + "Twix Bond," + "Mad Kid," + 
		"Sultan of Speed," + "Bazooka Har-de-har," + "DanimalDaze," + 
		"Wolf Tribune," + "Demand Chopper," + "Super Flick," + 
		"B@d B0y," + "Cool Law Topping," + "Taz Ringer," + 
		"Frosty Squid," + "Universe Bullet," + "Mallow Man," + 
		"Coma Stalk," + "Crash Enforcer," + "Mental Prophet," + 
		"Scratch Man," + "Howitzer Rise," + "Iron Jesus," + 
		"Suicide Crusher," + "Eight Patrol," + "GoldTouch," + 
		"Troublemasher," + "CosPlatoon," + "Midnight Bat," + 
		"Viceswerve," + "Saber-RED," + "Lincoln Rider," + 
		"BoomerBox," + "AlertXis," + "Canine Hannibal," + 
		"Grabber," + "Dance Cannon," + "Darth 44," + 
		"Stud Buster," + "Amphibi-Dangerous," + "Mr. Alien," + 
		"Brick Mooch," + "DARK HQ," + "Sir Shark," + 
		"Hella Fella," + "Armed Hawk," + "Lucky Martian," + 
		"BuzzMouse," + "Napoleonic Haze," + "Tabasco Dracula," + 
		"BuzzBait," + "Patton Digger," + "Red Hot Kevorkian," + 
		"The Belgian," + "Thunder Tank," + "CZR," + 
		"DreadSherX," + "Potato Sub," + "JK Friend," + 
		"SubWoof330," + "Dr. WMD," + "Mud Finger," + 
		"Tornado Maker," + "Marine Dre," + "Mule Lock," + 
		"Thunder Nut," + "Round Kick Boomer," + "Shwatson," + 
		"Lightening Trip," + "Stone Boomstick," + "Grinch Cheese," + 
		"Storm Master," + "Cowboy Booter," + "Popeye Wipeout," + 
		"King Bass," + "Insane SweepKick," + "NecroBull," + 
		"Gr8 Flick," + "Duke Electro," + "Daffy Neo," + 
		"West Warrior," + "Doughboy Esq," + "Nessie Pork," + 
		"East Army," + "Fast FLAK," + "New Magoo," + 
		"Rusty Vortex," + "Slint FUBAR," + "Master Jetson," + 
		"Sun Washer," + "Hoover Spark," + "King Panther," + 
		"Sly Bible," + "Pyscho Hun," + "Gumby Train," + 
		"Atlantic Rim," + "Sapiens," + "Winter Underdog," + 
		"Wooden German," + "Genghis Glyph," + "Sylvester Eye," + 
		"High Woo," + "Grave Scuttlebutt," + "Old Felix," + 
		"Low Menace," + "Guillotine Trigger," + "Jungle King," + 
		"Zero Corn," + "Trigger Warming," + "Count Eagle," + 
		"Mustard Centaur," + "High Deck," + "Cardinal Rebel," + 
		"Twiddle Twix," + "Upper D3ckR," + "Senior Smurf," + 
		"Spicy Thunder," + "HighBomber," + "Red Pepper," + 
		"Foot-long Fry," + "360," + "Sleepwalker," + 
		"Mother Hen," + "Hairpin," + "Clover Dragon," + 
		"Teeder," + "Queen Bee," + "Ladysmith," + 
		"Drift," + "42nd Street," + "Snapdragon," + 
		"Mother Night," + "Heartbreaker," + "Coffee," + 
		"The Beekeeper," + "Racy Lady," + "Lightweight," + 
		"Duchess," + "Abiss," + "Sneaky Lady," + 
		"Moxie," + "Heavenly Connection," + "Contrary Mary," + 
		"Tomcat," + "Raggedy Ann," + "Little Drunk Girl," + 
		"Eerie," + "Acid Queen," + "Soiled Dove," + 
		"Necessary Momentum," + "Hemlock," + "Cool Whip," + 
		"Toy Town," + "Roller Girl," + "Loot," + 
		"Easy Street," + "Alley Cat," + "Solitaire," + 
		"New York Mood," + "Highway," + "Cream," + 
		"Trash," + "Romance Princess," + "Low Voltage," + 
		"Emerald Goddess," + "All Natural," + "Spellbinder," + 
		"Nibbler," + "Hoboken Nightingale," + "Crumb Cake," + 
		"Treasure Devil," + "Rook," + "Mafia Princess," + 
		"Essex," + "Backstreet," + "Spitfire," + 
		"Noisy Girl," + "Homerun Diva," + "Curio," + 
		"Trixie," + "Rope," + "Magenta," + 
		"Eye Candy Kitten," + "Barbwire," + "Spoiler," + 
		"Nola," + "Impulse," + "Dahlia," + 
		"Troubled Chick," + "Runway Darling," + "Manly," + 
		"Feline Devil," + "Bleach," + "Spooky Electric," + 
		"Nutmeg," + "Indigo Red," + "Dandelion," + 
		"Tweety," + "Santa's Little Helper," + "Marshmallow Treat," + 
		"Feral Filly," + "Bleachers," + "Spunky Chick," + 
		"Oblivion," + "Innocent Ghost," + "Darkside Hooker," + 
		"Twinkle," + "Saturn Extreme," + "Metal Lady," + 
		"Find It Girl," + "Bleeker," + "Star Jammer," + 
		"Opulent Gamer," + "Instant Star," + "Delicious," + 
		"Undergrad," + "Sassy Muffin," + "Microwave," + 
		"Firecracker," + "Blink," + "Star Killer," + 
		"Palomino," + "Intimidating Presence," + "Digital Goddess," + 
		"Video Game Heroine," + "Scratch," + "Mirage," + 
		"Firefly," + "Bliss," + "Steel Heart," + 
		"Peanut Butter Woman," + "Iron Butterfly," + "Delirium," + 
		"Vixen," + "Scuffs," + "Miss Fix It," + 
		"Flashpoint," + "Boost," + "Stickers," + 
		"Pepper," + "Jade Fox," + "Demo," + 
		"Voodoo Queen," + "Serendipity," + "Miss Lucky," + 
		"Freesia," + "Burn," + "Stick Shift," + 
		"Petite Beauty," + "Jersey," + "Demolition Queen," + 
		"Whipsaw," + "Shady Lady," + "Miss Murder," + 
		"Frenzy," + "Call Back Queen," + "Succubus In Training," + 
		"Pink Nightmare," + "Kabuki," + "Despair," + 
		"Whistler," + "Shamrock," + "Miss Mustard," + 
		"Frosty," + "Campfire Mama," + "Sugar Hiccup," + 
		"Pinup Diva," + "Kamikaze Granny," + "Devine Melon," + 
		"White Swan," + "Shivers," + "Moon Cricket," + 
		"Fuzzy Logic Hottie," + "Canary Apple Red," + "Sun Runner," + 
		"Pitfall," + "Kimono Goddess," + "Dewdrop Doll," + 
		"Wiccan Trouble," + "Show Off," + "Moonflower," + 
		"Gentle Avenger," + "Chameleon," + "Sweetness," + 
		"Pixie," + "Ladybird," + "Dez," + 
		"Wildcat Talent," + "Silver Cup," + "Moon Orchid," + 
		"Golden Cougar," + "Chapstick," + "Swedish Pixie," + 
		"Pockets," + "Lady Fantastic," + "Domino," + 
		"Wild Hair," + "Skylark," + "Morbid Angel," + 
		"Gothic Slacker," + "Charms," + "Tall Sally," + 
		"Proper," + "Lady In Red," + "Dora the Destroyer," + 
		"Winded On Friday," + "Sleek Assassin," + "Most Wanted," + 
		"Granola," + "Classy Dancer," + "Tangerine," + 
		"Purity," + "Lady Pomegranate," + "Dream Killer," + 
		"Wings," + "Woodland Beauty," + "180," + 
		"Uluru Walker," + "Hen Skittle," + "Bad Beret," + 
		"Clover Rabbit," + "TeederSmartie," + "Mantis Queen," + 
		"Evil Smith," + "BearDrift," + "21st Street," + 
		"White Dragon," + "NightWonka," + "ManBreaker," + 
		"Cinder Coffee," + "Pop Bee," + "Racy Babe," + 
		"Ella of Light," + "Taffy Duchess," + "Abyss Tamer," + 
		"Lady Katniss," + "Pixy Mox," + "Heaven Sent," + 
		"Scarlet Mary," + "9Lives," + "DollFaceKillah," + 
		"Little Granger," + "Double Eerie," + "Acetic Princess," + 
		"Princess Dove," + "Jelly Momentum," + "Po1son," + 
		"Bridge Whip," + "Toy Peep," + "Rink Ruler," + 
		"Poppin Loot," + "Street Jolly," + "NightDream," + 
		"Dorothy Solitaire," + "New York Sixlet," + "Freeway," + 
		"Juno Cream," + "Trash Pocky," + "Bad Princess," + 
		"Mrs. Voltage," + "Emerald Vine," + "M8deUp," + 
		"Baby Spell," + "Burst Nibbler," + "Phoenix Sparrow," + 
		"ZenaCake," + "Minty Devil," + "Fire Queen," + 
		"Mafia Rapunzel," + "Twix Esses," + "Alley Fiend," + 
		"Spit Turanga," + "NoiseCake," + "Knock Out Star," + 
		"Killer Curio," + "Trixie Doodle," + "Twine X," + 
		"Bat Magenta," + "Thumb Candy," + "RZRWRE," + 
		"Spoiler Betty," + "Apple Nola," + "SprkR," + 
		"Gold Dahlia," + "Troubled Pie," + "Bad Beh8vior," + 
		"Manly Reno," + "Devil Bread," + "Chlorine," + 
		"Jo Jo Spooky," + "Biscuit Meg," + "Black Hole Necromancer," + 
		"Gabriel Dandelion," + "Tweety Bun Bun," + "Blood Taker," + 
		"Ozzie Treat," + "Feral Cookie," + "Ember Master," + 
		"Spunky Sphinx," + "Pecan Oblivion," + "Nice Gnome," + 
		"Darkside Isis," + "Twinkle Cocoa," + "VenusXX," + 
		"Metal Aphrodite," + "Girl Brownie," + "MeeP," + 
		"Athena Star," + "Gamer Bean," + "RightN0w2," + 
		"Delicious Cupid," + "Undergrad Split," + "Fire Sass," + 
		"Microwave Chardonnay," + "Short Firecracker," + "Engine Eye," + 
		"Killer Merlot," + "Palomino Cake," + "Intimidation Station," + 
		"Digital Moonshine," + "Red Heroine," + "Freeze Queen," + 
		"Bourbon Mirage," + "Firefly Caramel," + "Saturnalia," + 
		"Steel Ginger," + "Gingersnap Woman," + "Titanium Ladybug," + 
		"Soda Delirium," + "S’more Vixen," + "Cuff Queen," + 
		"Miss Rum Punch," + "Flash Protein," + "Boost Princess," + 
		"Rummy Stickers," + "Fresh Peper," + "Tin Fox," + 
		"Demo Tequila," + "Tart Voodoo," + "Spontan8ty," + 
		"Lucky Brandy," + "Twisty Freesia," + "Dark Burn," + 
		"Barbera Shift," + "Juice Petite," + "Alberta," + 
		"Queen Ginger," + "Combo Saw," + "Shadow Gal," + 
		"Murder Cherry," + "Hitch Frenzy," + "Referee," + 
		"Berry Succubus," + "Pink C," + "Noh Noh," + 
		"Blue Despair," + "Snapple Whistler," + "Shimmy Shammy," + 
		"Black Mustard," + "Frosty Snazz," + "Lumberyard," + 
		"Sugar Apple," + "Aqua Diva," + "Lil Rebel Ma," + 
		"Divine Bramble," + "Swan Mustang," + "Shy Warrior," + 
		"Moon Peaches," + "Fuzzy Claws," + "Red Delicious," + 
		"Sun Lemon," + "Pitfall Whiskers," + "High Heel Goddess," + 
		"Doll Champagne," + "Trouble Mittens," + "Show Boat," + 
		"Martini Flower," + "Avenge Paws," + "Cricket," + 
		"Sweet Manhattan," + "Snout Pixie," + "Pigeon Woman," + 
		"Dez Bonbon," + "Wildcat Appaloosa," + "Silver Agent," + 
		"Plum Moon," + "Cougar Fuzz," + "Alias Stick," + 
		"Swedish Twizz," + "Pocket Muzzie," + "Lady Peach," + 
		"Sugar Domino," + "Wild Kitten," + "Sky Trinity," + 
		"Morbid Sugar," + "Slacker Cat," + "Venom Charms," + 
		"Tall Honey," + "Pepper Mouse," + "Red Woman," + 
		"Maple Destroyer," + "Friday Fox," + "Sleek Zelda," + 
		"Wanted Candy," + "Granola Dove," + "Classy Luck," + 
		"Plenty Orange," + "Purity Catnip," + "Wonder Lady," + 
		"Tootsie Killer," + "Bambi Wings," + "HedgeH0g2," + 
		"ButterQuest," + "Skittle Mine," + "Bad Bunny," + 
		"Willow Dragon," + "SmartieQuest," + "Chip Queen," + 
		"Reed Lady," + "DriftDetector," + "Street Squirrel," + 
		"White Snare," + "Night Magnet," + "RoarSweetie," + 
		"Poppy Coffee," + "Polar Bee," + "Racy Lion," + 
		"Light Lion," + "Subzero Taffy," + "Chasm Face," + 
		"Mint Ness," + "Pixie Soldier," + "DuckDuck," + 
		"Mum Mary," + "LifeRobber," + "Killah Goose," + 
		"Daffy Girl," + "Eerie Mizzen," + "Acid Gosling," + 
		"Fennel Dove," + "Jelly Camber," + "Arsenic Coo," + 
		"Cool Iris," + "Toy Dogwatch," + "Roller Turtle," + 
		"Marigold Loot," + "Vicious Street," + "Alley Frog," + 
		"Moon Solitaire," + "New York Winder," + "Gullyway," + 
		"Snow Cream," + "Trash Sling," + "Romance Guppy," + 
		"SunVolt," + "Green Scavenger," + "Natural Gold," + 
		"SpellTansy," + "Lava Nibbler," + "Phoenix Tetra," + 
		"TulipCake," + "Devil Blade," + "Fire Fish," + 
		"Sienna Princess," + "Twin Blaze," + "Back Bett," + 
		"Bug Fire," + "NoiseFire," + "Koi Diva," + 
		"Widow Curio," + "TrixiePhany," + "Ember Rope," + 
		"Pink Hopper," + "BlacKitten," + "Congo Wire," + 
		"Betty Cricket," + "Club Nola," + "Impulsive Flower," + 
		"Dahlia Bumble," + "Devil Chick," + "Darling Peacock," + 
		"Reno Monarch," + "Fire Feline," + "Flame OUT," + 
		"Spooky Yellowjacket," + "Nutmeg Riot," + "RedMouth," + 
		"VenusLion," + "NemesisX," + "BloodEater," + 
		"Lunar Treat," + "Feral Mayhem," + "Terror Master," + 
		"Spunky Comet," + "Fiend Oblivion," + "Green Ghost," + 
		"Darkside Orbit," + "Twinkle Cutlass," + "Electric Saturn," + 
		"Metal Star," + "Pearl Girl," + "CoB@lt," + 
		"LunaStar," + "Diamond Gamer," + "Star Sword," + 
		"Cupid Dust," + "Winter Bite," + "Sass Burst," + 
		"MicroStar," + "Fire Bite," + "Mud Eye," + 
		"Starshine," + "StormCake," + "Cosmic Presence," + 
		"Digital Equinox," + "Twister Hero," + "Star Scratch," + 
		"RetroMirage," + "Black Firefly," + "Dakota Bliss," + 
		"Steel Solstice," + "Blackfire," + "Texas Butterfly," + 
		"Delirious Supernova," + "Blizzard Vixen," + "Geneva Cuffs," + 
		"Miss Twilight," + "CirrusFlash," + "Paris Boost," + 
		"StarZen," + "PepperBurst," + "London Fox," + 
		"Demo Zero," + "Voodoo Cyclone," + "Tokyo Dream," + 
		"Lucky Aurora," + "Twisty Dew," + "Dallas Burn," + 
		"Bang Shift," + "Petite Flurry," + "Nueva Nova," + 
		"Ginger Chaos," + "Ship Whip," + "Shady Prairie," + 
		"Murder Matter," + "CloudFrenzy," + "Milan Call Back," + 
		"FireBerry," + "Pink Stream," + "Roma Kabuki," + 
		"Light Despair," + "SunnySnap," + "Austin Shamrock," + 
		"Miss Nova," + "Frosty Sunshine," + "Athens Fire," + 
		"Parallax Sugar," + "Aqua Monsoon," + "Berlin Kamikaze," + 
		"Divine Quasar," + "Breezy Mustang," + "Bombay Shivers," + 
		"Virgo Moon," + "Fuzzy Rainbow," + "Kawaii Red," + 
		"Sun Leo," + "Sand Whiskers," + "California Goddess," + 
		"X-Dew," + "Wiccan Thunder," + "Cali Yacht," + 
		"Moon Radar," + "Icy Avenger," + "Lilac Lizard," + 
		"True Sweetness," + "Snowflake Pixie," + "Rosie Bird," + 
		"Dez North," + "Jetta Talent," + "Silver Rose," + 
		"Moon Laser," + "Gold Bentley," + "Daisy Stick," + 
		"Pixie Taze," + "Pocket Mazda," + "Black Fantastic," + 
		"Domino Combat," + "Wild Tesla," + "Sky Dahlia," + 
		"FLAK Angel," + "Gothic Gucci," + "Venom Petunia," + 
		"SWAT Honey," + "Pepper Prada," + "Lady Petal," + 
		"Helmet Destroyer," + "Friday Ferrari," + "Leaf Assassin," + 
		"Kevlar Wanted," + "Dove Dolce," + "Dance Bloom," + 
		"Orange Teflon," + "Versace-Cat," + "Lady Q," + 
		"Killer Grenade," + "Bambi Benz";

	/// <summary>
	/// This list follows the same separator rules as LIST_NAME. Only ',' (U+002C) splits entries.
	/// The fullwidth '，' is ordinary text, so entries such as "一，" or "二货，，" stay whole and keep
	/// those characters. Repeated entries such as "丶", "可可" and "萌" are separate elements, so each
	/// repeat raises that name's chance of being picked.
	/// </summary>
	public const string LIST_NAME_CHINESE = "가차가랑,"+
		"디바,"+
		"로리,"+
		"몬베베,"+
		"수민,"+
		"ㅇㅇㅇ,"+
		"찬열,"+
		"ㅗ,"+
		"一,"+
		"一，,"+
		"一一一,"+
		"一个破名七个字,"+
		"一只野生小域.,"+
		"一拳超人,"+
		"一新笤命11。 ，一多也广了冂,"+
		"一等兵`约瑟夫阿伦,"+
		"一群辣鸡,"+
		"一语,"+
		"一诺嘿嘿,"+
		"一起来,"+
		"下凡历劫的小神龙,"+
		"不急不急不急不急好吧哈吧,"+
		"不想长大,"+
		"不需要,"+
		"两件衣服焚膏继晷郭富城v好,"+
		"两只老虎一,"+
		"个,"+
		"中国,"+
		"中国boy,"+
		"中国人,"+
		"中国人不互怼,"+
		"丶,"+
		"丶,"+
		"久伴,"+
		"义乌市中国,"+
		"义乌市中国,"+
		"义务教育法国,"+
		"乐乐，,"+
		"习习叶,"+
		"书山12138,"+
		"二啦啦,"+
		"二货，，,"+
		"人天一个小go w j su s d,"+
		"付爸爸,"+
		"会飞的竹子,"+
		"伶伶俐俐来了。ggg,"+
		"佐伊,"+
		"你不要太大了。一,"+
		"你个智障,"+
		"你们为什么都是英文名,"+
		"你们还不拜见本公主！,"+
		"你呐,"+
		"你奶奶个奶g g,"+
		"你好y',"+
		"你妈炸了,"+
		"你爸爸,"+
		"你爹我即将获得永生,"+
		"你的心了！,"+
		"侏罗纪公园,"+
		"倾,"+
		"倾伒沐淋 02,"+
		"元帅,"+
		"光翼,"+
		"免兔‘,"+
		"兔翻身啦啦队,"+
		"公主,"+
		"公主,"+
		"六神无主的阴谋家,"+
		"内容丰富多彩，,"+
		"冰激凌,"+
		"凌晨三点左右？'迪斯科deipokwjhh,"+
		"初音未来,"+
		"别弄我，我不会弄你的,"+
		"别打我！求合作！,"+
		"别欺负我,"+
		"制杖,"+
		"剧毒,"+
		"加了你,"+
		"千千520,"+
		"午时的五时,"+
		"南向北风,"+
		"南礼士路萨阿O啊叫啊啊hwggfqaa,"+
		"卡家名媛好玩的地方自治的话，,"+
		"变你自己母亲加微信为什么长得,"+
		"口二人爱然,"+
		"句，进0名面膜9。in，imuuytb7ng n,"+
		"可可,"+
		"可可,"+
		"可可帕美尔,"+
		"可爱公主,"+
		"玩家01,"+
		"吉米,"+
		"君哥,"+
		"含个鸡巴去日逼,"+
		"玩家02,"+
		"玩家03哥,"+
		"玩家04,"+
		"吴耶嘿的鹿哈哈,"+
		"玩家05,"+
		"呜呜你们欺负我呜呜，,"+
		"呦呦呦呦呦,"+
		"玩家06,"+
		"呵呵,"+
		"呵呵呵呵呵呵呵呵呵呵,"+
		"呵呵哒,"+
		"呵呵哒,"+
		"哈哈h,"+
		"哈哈哈,"+
		"哈哈哈,"+
		"哈哈哈哈哈,"+
		"哈哈哈哈哈哈哈哈hhh,"+
		"哈哈哈哈哈哈哈哈哈哈哈哈哈哈,"+
		"哈哈哈啊哈哈哈哈哈哈哈哈哈,"+
		"哈喽璇,"+
		"哈过眼云烟犹犹豫豫胡焕……瑞,"+
		"哥会谈结果回家赶紧赶交换机jj,"+
		"哥哥,"+
		"哦,"+
		"哦兜线剧目镂空设计让整体造型,"+
		"啊几百块,"+
		"啥的世界设备先进的,"+
		"啦啦,"+
		"啦啦哈哈大笑,"+
		"啦啦啦,"+
		"啦啦啦啦,"+
		"啦说在我婆婆破,"+
		"喔喔喔喔,"+
		"喵了个咪,"+
		"嘟嘟,"+
		"嘻嘻,"+
		"噢噢噢,"+
		"噩耗成功23举办,"+
		"囡囡,"+
		"国和他分手th后就6一直5以来,"+
		"圣斗士星光失DJ,"+
		"垃圾,"+
		"基金,"+
		"堕落,"+
		"墨小存,"+
		"夏雨,"+
		"夜蝶,"+
		"大傻逼,"+
		"大头鱼,"+
		"大学生电影节,"+
		"大施,"+
		"大王一口！,"+
		"大白菜,"+
		"大码男外套修身男士水洗大家入,"+
		"天使,"+
		"天使之翼,"+
		"天天看着你,"+
		"天平之女,"+
		"天蝎座小小宣,"+
		"奶奶奶奶。 哭哦看看里面呢 ii k,"+
		"好久不见 ，，一,"+
		"好好干活不知道,"+
		"好帅的鹿哥,"+
		"妈的智障,"+
		"妈说没事没事没事妈妈啦啦啦啦,"+
		"妍妍公主,"+
		"妞妞,"+
		"姐 ~天下,"+
		"姐sjsjwg h mam z m s k s l s mg,"+
		"玩家07，,"+
		"玩家08,"+
		"孤僻v,"+
		"宏毅。,"+
		"宝宝i,"+
		"宝宝在家里头有一个人在你家里,"+
		"宸北Vicyutori°,"+
		"寒冰冰雪b,"+
		"寿司,"+
		"小仙女,"+
		"小何@,"+
		"小公主,"+
		"小公主，，,"+
		"小可爱,"+
		"小可爱,"+
		"小可爱，,"+
		"小困＂,"+
		"小奈,"+
		"小学生,"+
		"小孩子,"+
		"小寿司,"+
		"小小小雨,"+
		"小张最帅,"+
		"小心虫儿巴西人￥1556,"+
		"小方块h,"+
		"小橘子,"+
		"小甜儿,"+
		"小白,"+
		"小龙,"+
		"履因此对的：⋯·一起去旅游，uh,"+
		"岳u 鳄鱼呼吁yy hh,"+
		"玩家09,"+
		"玩家10,"+
		"巧克力大王一,"+
		"巭孬嫑夯昆,"+
		"帮我换个声音,"+
		"幾,"+
		"弑神,"+
		"玩家11,"+
		"张宇哥,"+
		"张宝宝,"+
		"玩家12yh,"+
		"张爷失眠中,"+
		"彩虹独角兽,"+
		"玩家13,"+
		"微博组,"+
		"微弱*星空,"+
		"心,"+
		"心妈妈妈妈你什么时候回来i호，,"+
		"快点看快点177651,"+
		"恍恍惚惚哈哈哈gg，,"+
		"我,"+
		"我不杀你，你也别杀我,"+
		"我不跟你们玩了,"+
		"我也是醉了y,"+
		"我是SB,"+
		"我是中国人,"+
		"我自豪,"+
		"我是橘子,"+
		"我氏李，，，，，一,"+
		"我爱你,"+
		"我的人,"+
		"我的小女孩和男孩说你爱不爱我,"+
		"战神,"+
		"扁桃体发炎,"+
		"抚仙湖,"+
		"护心肉,"+
		"护肤和保养方法可以快速找到我,"+
		"接连衣裙夜店了1⃣\uFE0Fvhhhhhhhhh,"+
		"搞笑,"+
		"故意的,"+
		"新月之国,"+
		"玩家14是天才,"+
		"日,"+
		"日你妈个狗嗨,"+
		"日天丶，，，,"+
		"日日,"+
		"明那边舍得将还未开始的时候才,"+
		"星星的孩子,"+
		"春花,"+
		"昭君,"+
		"是,"+
		"是一只小小小小迷你粉呐嗯呐。,"+
		"智辉,"+
		"智障,"+
		"最可爱h g g,"+
		"最强龙，,"+
		"月半占戈,"+
		"有关规定……,"+
		"朱竹清,"+
		"机智,"+
		"杀人嫌疑饭犯，给我走一趟吧！,"+
		"杀我的人是猪猪,"+
		"杀我者最贱,"+
		"杀手之王,"+
		"玩家15,"+
		"玩家16,"+
		"玩家17,"+
		"玩家18,"+
		"玩家19,"+
		"李白,"+
		"来吧,"+
		"玩家20hhh,"+
		"玩家21,"+
		"果果,"+
		"柔柔,"+
		"柠檬,"+
		"桃花,"+
		"桃花公主少女丶,"+
		"梦中的雪原,"+
		"梦颜,"+
		"玩家22,"+
		"樱樱,"+
		"欧葩葩,"+
		"正豪,"+
		"殇,"+
		"玩家23,"+
		"汤圆,"+
		"沐熙,"+
		"没有意思,"+
		"洋,"+
		"洛宝吖,"+
		"活hzgywhw of给予规划华越q故事,"+
		"浅夏ˇ非比晴空,"+
		"浓重得雪月,"+
		"浪费了,"+
		"玩家24,"+
		"添多,"+
		"添麻烦,"+
		"滚远点,"+
		"漫宁yyy,"+
		"火焰探险者lV,"+
		"灿灿,"+
		"点快点快点开的时候你会觉得你,"+
		"烤地瓜,"+
		"熊孩子,"+
		"爱,"+
		"爱情喵,"+
		"爱新觉罗金绵绵,"+
		"爱爱,"+
		"爱的信封,"+
		"牛,"+
		"狗王对战小狗,"+
		"狮子座,"+
		"玉兔精,"+
		"玩家25,"+
		"王八,"+
		"玩家26,"+
		"王者,"+
		"王者,"+
		"玲叶芝,"+
		"甜甜圈,"+
		"田见过你产业高各家各户换个风,"+
		"由木,"+
		"电力神多大天下之大无奇不有,"+
		"界杯小组赛过的人黑米记事本里,"+
		"畜生,"+
		"疯子,"+
		"痞猫,"+
		"白羊座的女生,"+
		"百变梓里,"+
		"百里登风,"+
		"皮皮朱皮皮,"+
		"真相就在眼前,"+
		"睿睿,"+
		"磊夫人,"+
		"神棍,"+
		"神的召唤,"+
		"科技馆韩剧,"+
		"空灵公主,"+
		"玩家27大王,"+
		"笨蛋，,"+
		"简单,"+
		"精灵,"+
		"紫色蒲公英,"+
		"红卫诗君格志益涛学天练天,"+
		"红红火火过新年,"+
		"纸带王,"+
		"绝路进入买咯录取催哦,"+
		"维他命,"+
		"维达里,"+
		"美丽少女,"+
		"美美公主,"+
		"考试结束问,"+
		"耍啥子,"+
		"肖,"+
		"脉冲新星(铜),"+
		"舌兰无聊了无聊了我k s l l w w l layk,"+
		"芝士痴,"+
		"花花公主,"+
		"花花姑娘Am y,"+
		"苍老师，你好！,"+
		"玩家28,"+
		"苹果汁,"+
		"草泥马,"+
		"草莓公主,"+
		"草莓味包子,"+
		"玩家29,"+
		"萌,"+
		"萌,"+
		"萌萌,"+
		"萌萌哒,"+
		"萌萌哒,"+
		"萌萌的的长草颜团子,"+
		"玩家30,"+
		"玩家31,"+
		"蕾姐姐,"+
		"藕粉 身体,"+
		"虎兜bbb b,"+
		"虎牙,"+
		"蜜月,"+
		"蜥蜴,"+
		"蝴蝶安莉,"+
		"蝴蝶花千骨我以什么方式股市大,"+
		"衣香花满楼,"+
		"玩家32,"+
		"袋鼠班,"+
		"西瓜大帝,"+
		"该哈害我,"+
		"该死的兔子,"+
		"说看我看我,"+
		"诶比比二一S,"+
		"谁撞我就是我儿女,"+
		"象扒蚌,"+
		"超人,"+
		"超嘉宝,"+
		"跑男来了,"+
		"过女fvgb加德纳foksbxkzhzjsg汉字,"+
		"迷子h,"+
		"玩家33,"+
		"那您m结局7不哭不哭,"+
		"玩家34,"+
		"玩家35,"+
		"酷樂冰檸檬,"+
		"鑫仔,"+
		"钻石项链黄金白金钻石项链色,"+
		"铁雨,"+
		"长发公主,"+
		"阿靖,"+
		"玩家36,"+
		"玩家37奶奶,"+
		"雅灵姐姐,"+
		"雪儿,"+
		"雪花,"+
		"雪雪,"+
		"雷丘,"+
		"霖璃,"+
		"霸气筱毋,"+
		"霸气龙哥,"+
		"霸爷,"+
		"青丘帝姬白浅,"+
		"玩家38,"+
		"顾北辰,"+
		"风格,"+
		"飞翔,"+
		"飞鸿符合他会如何hhuhbvcmfihu u,"+
		"玩家39,"+
		"玩家40,"+
		"魔弹王,"+
		"魔音柔儿,"+
		"鸡Q,"+
		"鹿晗,"+
		"鹿鹿鹿你,"+
		"玩家41,"+
		"玩家42,"+
		"黄豆儿,"+
		"黄金蜗牛,"+
		"默多克,"+
		"默默无闻他爹";

    /// <summary>
    /// Later copies never replace Instance and are not destroyed, so they stay in the scene but are
    /// unreachable through Instance. Because Unity's == treats a destroyed object as null, a new
    /// copy can take over once the current one is destroyed.
    /// </summary>
    void Awake()
	{
		if (Instance == null)
        {
			Instance = this;
        }
	}

	/// <summary>
	/// The name is stored exactly as given, with no trimming or length check. Every later
	/// GetPlayerName call returns it instead of the localized default.
	/// </summary>
	public void SetPlayerName(string name)
	{
		// PlayerPrefs keeps this in memory and writes it to disk on a normal quit or on
		// PlayerPrefs.Save. A crash before either can lose the change.
		PlayerPrefs.SetString(PLAYER_PREFS_PLAYER_NAME, name);
	}

	/// <summary>
	/// Until SetPlayerName has stored a name, this returns the "PLAYER" translation for the current
	/// language. Because nothing is saved, the default follows language changes.
	/// </summary>
	public string GetPlayerName()
	{
		// The translation is looked up on every call, even when a stored name exists, because it
		// is passed as the default argument.
		return PlayerPrefs.GetString(PLAYER_PREFS_PLAYER_NAME, LeanLocalization.GetTranslationText("PLAYER"));
	}

	/// <summary>
	/// The list is chosen and split again on every call, so each call allocates a new array. A list
	/// edited at edit time takes effect without any cache to reset.
	/// </summary>
	public string GetRandomName()
	{
		string[] names = new string[0];

		// The comparison is exact and case-sensitive against LeanLocalization's language name. Any
		// other language, including one with a differently spelled Chinese entry, falls back to
		// LIST_NAME.
		if (LeanLocalization.CurrentLanguage == "Chinese")
		{
			// Split keeps each piece exactly as written. For example, "a,b" gives two names, "a"
			// and "b". "a,,b" would give three, with an empty name in the middle.
			names = LIST_NAME_CHINESE.Split(',');
		}
		else
		{
			names = LIST_NAME.Split(',');
		}

		// The integer overload of Random.Range excludes its upper bound, so the index runs from 0
		// to Length - 1. Split always returns at least one element, so the range is never empty.
		// For example, with 900 names every index from 0 to 899 has a 1 in 900 chance. A name
		// listed twice gets 2 in 900.
		return names[UnityEngine.Random.Range(0, names.Length)];
	}

	/// <summary>
	/// This is the PlayerPrefs key for the stored name. Changing its text makes names saved under
	/// the old key unreachable, and players fall back to the localized default.
	/// </summary>
	private static string PLAYER_PREFS_PLAYER_NAME = "PLAYER_PREFS_PLAYER_NAME";
}
