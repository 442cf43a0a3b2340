// The start: does the host's part (Unity is not here). Builds the scene, runs frames through the
// stand-in engine, and turns typed lines into what a player's fingers would do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using CnControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Reads standard input one line at a time until it ends, when ReadLine returns null, and hands
	/// each line to Execute. Start has built, loaded and run the scene before the first line is
	/// read.
	/// </summary>
	public static void Main(string[] args)
	{
		Start(args);
		string line;
		while ((line = Console.ReadLine()) != null)
			Execute(line);
	}

	// --data DIR, --seed N, --cohort NAME, --language NAME
	public static void Start(string[] args)
	{
		// These are the defaults. Options come in name/value pairs, and the loop test i + 1 <
		// args.Length ignores a final name that has no value. An unknown name is reported and
		// still skips the word after it. For example, "--seed 7 --data" sets the seed to 7 and
		// leaves data at this folder.
		string data = Path.Combine(Path.GetTempPath(), "territory-game");
		int seed = 1;
		string cohort = null;
		string language = "English";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--data": data = args[i + 1]; break;
				case "--seed": seed = int.Parse(args[i + 1]); break;
				case "--cohort": cohort = args[i + 1]; break;
				case "--language": language = args[i + 1]; break;
				default: Console.WriteLine("unknown option " + args[i]); break;
			}
		}
		// The data folder, seed, cohort preference and language are all set before the scene is
		// registered and loaded.
		Directory.CreateDirectory(data);
		Application.persistentDataPath = data;
		// A fixed seed, 1 unless given, makes the engine's random numbers repeat from one run to
		// the next.
		UnityEngine.Random.InitState(seed);
		if (cohort != null)
			PlayerPrefs.SetString("VoodooSauce_Cohort", cohort);
		Lean.Localization.LeanLocalization.CurrentLanguage = language;
		Host.RegisterScene(Scene.Name, Scene.Build);
		Host.LoadScene(Scene.Name);
		// One frame of 1/60 second is run before any command is read.
		Host.Frame(1f / 60);
	}

	public static void Execute(string line)
	{
		// A null separator splits on any whitespace, and empty entries are dropped, so extra
		// spaces never shift argument positions. Blank lines and lines starting with # are
		// skipped.
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return;
		// A missing word throws IndexOutOfRangeException and an unparsable number throws
		// FormatException; both print "bad arguments". A method run through call that throws
		// arrives wrapped in TargetInvocationException, and the inner exception is printed. Other
		// exceptions are not caught here.
		try
		{
			switch (words[0])
			{
				case "wait": Host.Run(Number(words[1])); break;
				case "stick": Stick(Number(words[1]), Number(words[2])); break;
				case "call": Call(words[1], words.Skip(2).ToArray()); break;
				case "drag": Drag(Number(words[1])); break;
				case "show": Show(); break;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
		{
			Console.WriteLine("bad arguments: " + line);
		}
		catch (TargetInvocationException e)
		{
			Console.WriteLine("Error: " + e.InnerException);
		}
	}

	static float Number(string word)
	{
		// Invariant culture makes "0.5" parse with a dot whatever the machine's locale is.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static void Stick(float x, float y)
	{
		// Both values zero releases the stick. Any other pair holds it there, so "stick 1 0" holds
		// it at (1, 0).
		var joystick = Host.FindActive<SimpleJoystick>();
		if (x == 0 && y == 0)
			joystick.Release();
		else
			joystick.Hold(x, y);
	}

	static void Drag(float dx)
	{
		var carousel = Host.FindActive<SkinCarousel>();
		if (carousel == null)
		{
			Console.WriteLine("no skin carousel on screen");
			return;
		}
		// The gesture starts at the screen centre and moves only along x. The end event sits where
		// the move ended, so the carousel sees begin, one move and end. On a 1080-wide screen,
		// "drag -200" goes from x 540 to 340.
		var start = new Vector2(Screen.width / 2f, Screen.height / 2f);
		carousel.OnBeginDrag(new PointerEventData(null) { position = start });
		carousel.OnDrag(new PointerEventData(null) { position = start + new Vector2(dx, 0) });
		carousel.OnEndDrag(new PointerEventData(null) { position = start + new Vector2(dx, 0) });
	}

	// "Type.Method", "Type[i].Method" (the i-th active one) or "ObjectName.Method"
	static void Call(string target, string[] args)
	{
		// Splitting at the last dot keeps everything before it as the type part. For example,
		// "Name[2].Method" gives type "Name", index 2 and method "Method".
		int dot = target.LastIndexOf('.');
		if (dot < 0)
		{
			Console.WriteLine("unknown method: " + target);
			return;
		}
		string typeName = target.Substring(0, dot);
		string methodName = target.Substring(dot + 1);
		int index = 0;
		int bracket = typeName.IndexOf('[');
		// bracket > 0 needs at least one character before the '['. The index is the text after it
		// with ']' trimmed, and text that is not a number throws FormatException, which is
		// reported as bad arguments.
		if (bracket > 0)
		{
			index = int.Parse(typeName.Substring(bracket + 1).TrimEnd(']'));
			typeName = typeName.Substring(0, bracket);
		}

		// A component matches if its type's short name equals the type part, or if its GameObject
		// has that name. In the second case every component on that object is collected, and only
		// those that have the method survive below. Only objects active in the hierarchy are
		// searched.
		var components = new List<Component>();
		foreach (var o in Host.AllObjects().Where(o => o.activeInHierarchy))
		{
			foreach (var component in o.GetComponents<Component>())
			{
				if (component.GetType().Name == typeName || o.name == typeName)
					components.Add(component);
			}
		}
		if (components.Count == 0)
		{
			Console.WriteLine("unknown type: " + typeName);
			return;
		}

		// For each component, the first public instance method with that name and exactly as many
		// parameters as words given is taken, and components with none are dropped. The index then
		// picks among the rest in the order AllObjects and GetComponents returned them, so index 1
		// is the second match.
		var candidates = components.Select(c => new { c, m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length) })
			.Where(x => x.m != null).ToList();
		if (candidates.Count <= index)
		{
			Console.WriteLine("unknown method: " + target);
			return;
		}
		// This runs only once a method has been found, right before the arguments are converted
		// and the method is invoked.
		Host.StartPending();
		var chosen = candidates[index];
		var parameters = chosen.m.GetParameters();
		var values = new object[args.Length];
		// Each word is converted to its parameter's type. An unsupported type makes Convert throw
		// FormatException before Invoke is reached.
		for (int i = 0; i < args.Length; i++)
			values[i] = Convert(args[i], parameters[i].ParameterType);
		chosen.m.Invoke(chosen.c, values);
	}

	static object Convert(string word, Type type)
	{
		// A word made of two quote marks stands for the empty string, because whitespace splitting
		// can never yield an empty word.
		if (type == typeof(string))
			return word == "\"\"" ? string.Empty : word;
		if (type == typeof(int))
			return int.Parse(word, CultureInfo.InvariantCulture);
		if (type == typeof(float))
			return Number(word);
		if (type == typeof(bool))
			return bool.Parse(word);
		if (type == typeof(SkinParameter.Skin))
			return InventoryManager.instance.GetSkinList().Find(s => s.id == word);
		throw new FormatException();
	}

	/// <summary>
	/// Show reports these object names as open panels, in this order. They only match if the scene
	/// gives its objects exactly these names.
	/// </summary>
	static readonly string[] Panels = { "Home", "Game", "GameOver", "SkinMenu", "ReviveOffer", "LevelList", "MapUnlock",
		"Pokedex", "UnlockPopUp", "UnlockNotification", "HelpPopUp", "TestMode" };

	public static void Show()
	{
		// Only objects active in the hierarchy are reported. Images are listed only while enabled
		// and not full, so a bar at fillAmount 0.25 prints "0.25" and a full bar prints nothing.
		var objects = Host.AllObjects().Where(o => o.activeInHierarchy).ToList();
		Console.WriteLine("panels: " + string.Join(", ", Panels.Where(p => objects.Any(o => o.name == p))));
		foreach (var o in objects)
		{
			foreach (var text in o.GetComponents<Text>().Where(t => t.enabled && t.text != string.Empty))
				Console.WriteLine(o.name + ": " + text.text);
			foreach (var field in o.GetComponents<InputField>())
				Console.WriteLine(o.name + ": " + field.text);
			foreach (var text in o.GetComponents<TMPro.TextMeshPro>())
				Console.WriteLine(o.name + ": " + text.text);
			foreach (var image in o.GetComponents<Image>().Where(i => i.enabled && i.fillAmount != 1))
				Console.WriteLine(o.name + ": " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
		}
		// The player table is skipped when there is no ZoneManager instance. For example, a bot at
		// ZonePercent 7.5 with 2 kills, not king, at level 3 prints "player <id> <name> (bot)
		// 7.50% kills 2 level 3".
		if (ZoneManager.instance != null)
		{
			foreach (var p in ZoneManager.instance.GetSortedPlayerList())
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "player {0} {1} ({2}) {3:F2}% kills {4}{5} level {6}",
					p.OwnerID, p.PlayerName, p.IsIA ? "bot" : "human", p.ZonePercent, p.KillCount, p.IsKing ? " king" : "", p.Level));
		}
		// The last line shows coins, the best score to two decimals, the current skin id and the
		// ids of unlocked skins separated by spaces.
		var inventory = InventoryManager.instance;
		Console.WriteLine("coins " + GameManager.instance.Coins + ", best " + GameManager.instance.BestScore.ToString("F2", CultureInfo.InvariantCulture)
			+ "%, skin " + inventory.GetCurrentSkin().id + ", unlocked " + string.Join(" ", inventory.GetPlayerSkinList().Select(s => s.id)));
	}
}
