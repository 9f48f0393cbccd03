// The Unity player's part: loads the scene, runs the frames and turns typed commands into input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
	static void Main()
	{
		Scene.Build();
		Host.Step();
		Console.WriteLine("commands: wait SECONDS | click ID|PATH | hover ID|PATH | key NAME | gui LABEL | type [#N] TEXT | activate ID|PATH|ROOT | drag ID|PATH X Y [SECONDS] | show [ID|PATH] | quit");
		string line;
		// The loop ends when input runs out, which makes ReadLine return null, or when the host
		// sets QuitRequested.
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// Splits into at most two parts, the command word and the rest: "drag 12 3.5 4"
			// becomes "drag" and "12 3.5 4".
			var cmd = line.Trim().Split(new[] { ' ' }, 2);
			var arg = cmd.Length > 1 ? cmd[1].Trim() : "";
			// Resolved for every command that has an argument, even commands that ignore it; it is
			// null when the argument is empty.
			var target = arg == "" ? null : Scene.Find(arg);
			// A case whose when guard fails falls through to default, which echoes the line back
			// with "? ".
			switch (cmd[0])
			{
				case "": break;
				case "quit": return;
				// The invariant culture makes "0.5" parse with a dot whatever the machine's
				// locale.
				case "wait" when float.TryParse(arg, CultureInfo.InvariantCulture, out var seconds): Host.Run(seconds); break;
				// Enum.TryParse also accepts numeric strings, so IsDefined rejects numbers that
				// match no KeyCode, such as "key 99999".
				case "key" when Enum.TryParse<KeyCode>(arg, true, out var key) && Enum.IsDefined(key): Host.Key(key); Host.Step(); break;
				case "gui": Host.PressGui(arg); Host.Step(); break;
				// "type #2 hello" types "hello" into field 2, and "type #2" alone types an empty
				// string. A "#" with no number after it matches neither type case.
				case "type" when arg.StartsWith("#") && int.TryParse(arg.Split(' ')[0].Substring(1), out var field):
					var f = arg.Split(new[] { ' ' }, 2);
					Host.TypeText(f.Length > 1 ? f[1] : "", field); Host.Step(); break;
				case "type" when !arg.StartsWith("#"): Host.TypeText(arg); Host.Step(); break;
				// If the argument resolves to nothing, this falls back to the first root with
				// exactly that name; with neither, nothing is activated but Host.Step still runs.
				case "activate":	// as the Unity editor's active box: an inactive root by name
					(target ?? Host.Roots.FirstOrDefault(r => r.name == arg))?.SetActive(true); Host.Step(); break;
				// Needs an id and two numbers, with seconds optional, e.g. "drag 12 100 -50 0.5".
				// Every token after the id must parse as a float.
				case "drag" when arg.Split(' ', StringSplitOptions.RemoveEmptyEntries) is var d && d.Length > 2 && d.Skip(1).All(v => float.TryParse(v, CultureInfo.InvariantCulture, out _)):
					var from = Scene.Find(d[0]);
					// An unresolved source is skipped silently. When seconds are omitted the
					// duration passed is 0.
					if (from != null) Host.Drag(Scene.Clickable(from), new Vector3(float.Parse(d[1], CultureInfo.InvariantCulture), float.Parse(d[2], CultureInfo.InvariantCulture)),
						d.Length > 3 ? float.Parse(d[3], CultureInfo.InvariantCulture) : 0);
					break;
				case "click" when target != null: Host.Click(Scene.Clickable(target)); break;
				case "hover" when target != null: Host.Hover(Scene.Clickable(target)); break;
				// With no argument, lists each active root as its instance ID followed by its
				// name.
				case "show" when arg == "": foreach (var r in Host.Roots.Where(r => r.activeInHierarchy)) Console.WriteLine(r.GetInstanceID() + " " + r.name); break;
				case "show" when target != null: foreach (var l in Scene.Show(target)) Console.WriteLine(l); break;
				default: Console.WriteLine("? " + line); break;
			}
		}
	}
}
