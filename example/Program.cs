/*
 * Drives the game from a text script. Main reads the optional --save and --seed pairs. Start sets
 * the save folder, registers the scene builders, seeds the engine and loads ShowRoom. Each stdin
 * line then goes to Execute until input ends. Execute splits a line into a lower-cased command
 * word and the rest of the line, hands it to Engine calls, and writes malformed arguments and
 * screen dumps as lines to the given writer. Start must run before Execute, because the commands
 * act on the loaded scene.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host: registers the scenes, loads the showroom, then runs the input script read from stdin.
/// </summary>
public static class Program
{
	/// <summary>
	/// Printed in the error for an unknown command, so it should keep listing the same commands as
	/// the switch in Execute.
	/// </summary>
	const string usage = "commands: frames N | press KEY | hold KEY | release KEY | click TEXT | type [MATCH =] TEXT | slide MATCH VALUE"
		+ " | mouse X Y | mouseon OBJECT | mousedown | mouseup | mouseclick | effect NAME | screen | editor | # comment";

	/// <summary>Arguments: [--save DIR] [--seed N].</summary>
	public static int Main(string[] args)
	{
		// These are the defaults when a flag is absent. If a flag is repeated, the last value
		// given wins.
		string save = "save", seed = "1";
		// The i + 1 < args.Length test ensures each flag has a value after it, and ++i consumes
		// that value so it is not read as a flag. Example: for --seed 7, i is 0 on the match, ++i
		// makes it 1, and the loop's i++ moves on to 2. Unknown words and a trailing flag without
		// a value are skipped.
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--save") save = args[++i];
			else if (args[i] == "--seed") seed = args[++i];
		}
		// int.Parse throws on a non-numeric seed, before any scene is built.
		Start(save, int.Parse(seed));

		string line;
		// ReadLine returns null at end of input, which ends the script. The exit code is 0 however
		// many error lines were printed.
		while ((line = Console.ReadLine()) != null)
			Execute(line, Console.Out);
		return 0;
	}

	/// <summary>Sets the save folder, registers the scenes, seeds Random and loads the showroom.</summary>
	public static void Start(string saveDirectory, int seed)
	{
		// GetFullPath resolves a relative --save folder against the current working directory.
		Application.persistentDataPath = Path.GetFullPath(saveDirectory);
		// Registration must come before LoadLevel, which asks for a scene by the name it was
		// registered under.
		Scenes.Register();
		Engine.Seed(seed);
		Application.LoadLevel("ShowRoom");
	}

	/// <summary>Runs one command line; output (screens, errors) goes to output.</summary>
	public static void Execute(string line, TextWriter output)
	{
		line = line.Trim();
		// Checked after Trim, so blank lines and indented # comments are skipped as well.
		if (line == "" || line.StartsWith("#"))
			return;
		// Only the first space separates the command. The rest keeps its inner spaces for
		// free-text commands such as click, type and slide.
		int space = line.IndexOf(' ');
		string command = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		// Only mouse uses words. RemoveEmptyEntries lets X and Y be separated by any number of
		// spaces: "mouse  10   20" gives ["10", "20"].
		string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float x, y;
		int n;

		switch (command)
		{
			case "frames":
				// Rejects negative counts and non-integers. A count of 0 is accepted.
				if (int.TryParse(rest, out n) && n >= 0) Engine.Run(n);
				else Error(output, "frames needs a count: " + line);
				break;
			case "press":
			case "hold":
			case "release":
				// The key name is the whole rest of the line, spaces included.
				if (rest == "") Error(output, command + " needs a key name");
				else if (command == "press") Engine.Press(rest);
				else if (command == "hold") Engine.KeyDown(rest);
				else Engine.KeyUp(rest);
				break;
			case "click":
				if (rest == "") Error(output, "click needs a text");
				else Engine.ClickGui(rest);
				break;
			case "type":
				// Only the first " = ", with spaces on both sides, splits MATCH from TEXT, and
				// TEXT is kept untrimmed. "type Name = Ann" gives match "Name" and text "Ann".
				// "type a=b" gives match "" and text "a=b".
				int eq = rest.IndexOf(" = ");
				if (eq < 0) Engine.TypeText("", rest);
				else Engine.TypeText(rest.Substring(0, eq).Trim(), rest.Substring(eq + 3));
				break;
			case "slide":
				// The value is taken from the last space, so MATCH may contain spaces. last > 0
				// requires a non-empty match. "slide Master Volume 0.5" gives "Master Volume" and
				// 0.5.
				int last = rest.LastIndexOf(' ');
				if (last > 0 && Number(rest.Substring(last + 1), out x)) Engine.Slide(rest.Substring(0, last).Trim(), x);
				else Error(output, "slide needs MATCH VALUE: " + line);
				break;
			case "mouse":
				if (words.Length == 2 && Number(words[0], out x) && Number(words[1], out y)) Engine.MouseMove(new Vector2(x, y));
				else Error(output, "mouse needs X Y: " + line);
				break;
			case "mouseon":
				// Looked up first, so an unknown name produces an error line instead of a call to
				// MouseToObject.
				if (Engine.Find(rest) == null) Error(output, "no object named '" + rest + "'");
				else Engine.MouseToObject(rest);
				break;
			case "mousedown":
				// Button 0 is used for mousedown, mouseup and, by name, the plain click.
				Engine.MouseDown(0);
				break;
			case "mouseup":
				Engine.MouseUp(0);
				break;
			case "mouseclick":
				Engine.Click();
				break;
			case "effect":
				// Finds a type in GameController's assembly whose AddComponentMenu path is "Image
				// Effects/" + NAME. It adds that type to the main camera and gives it
				// Shader.Find(NAME). The cast throws if the found type does not derive from
				// ImageEffectBase.
				Type effect = Array.Find(typeof(GameController).Assembly.GetTypes(), t => t.GetCustomAttribute<AddComponentMenu>()?.componentMenu == "Image Effects/" + rest);
				if (effect == null) Error(output, "no image effect named '" + rest + "'");
				else ((ImageEffectBase)Camera.main.gameObject.AddComponent(effect)).shader = Shader.Find(rest);
				break;
			case "screen":
				// The header carries the engine's frame count and level name, which locate each
				// dump in a transcript.
				output.WriteLine("--- screen (frame {0}, scene {1}) ---", Time.frameCount, Application.loadedLevelName);
				output.Write(Engine.Screen());
				foreach (string s in Engine.blits) output.WriteLine("[blit] " + s);
				foreach (string s in Engine.sounds) output.WriteLine("[sound] " + s);
				foreach (string s in Engine.bursts) output.WriteLine("[burst] " + s);
				// Sounds and bursts are emptied after each dump, so the next dump shows only new
				// ones. Blits are left as they are.
				Engine.sounds.Clear();
				Engine.bursts.Clear();
				output.WriteLine("---");
				break;
			case "editor":
				// Stays set for the rest of the run, since no command clears it.
				Application.isEditor = true;
				break;
			default:
				Error(output, "unknown command '" + command + "'; " + usage);
				break;
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same under any locale. NumberStyles.Float allows
	/// a sign, a decimal point, an exponent and surrounding whitespace.
	/// </summary>
	static bool Number(string s, out float value)
	{
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	/// <summary>
	/// Errors go to the same writer as screens, so a transcript keeps them in order with the
	/// output.
	/// </summary>
	static void Error(TextWriter output, string message)
	{
		output.WriteLine("error: " + message);
	}
}
