// The typed commands: wait, click, slide (drag a slider to a value), swipe, touch, key, show, prefs, send, quit (one a line).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TennisStart
{
	/// <summary>
	/// click (when its object is found), slide and key end with one Engine.Step, and swipe and
	/// touch end with two, so a frame has handled the input before the next line runs; show, prefs
	/// and send do not advance time.
	/// </summary>
	public class Runner
	{
		readonly TextWriter output;

		/// <summary>True after the quit command or Application.Quit.</summary>
		public bool Stopped => quit || Engine.QuitRequested;
		bool quit;

		/// <summary>The engine's own printing (logs, the Android stand-in) goes to the same output.</summary>
		public Runner(TextWriter output)
		{
			this.output = output;
			// Routing Engine.Output here keeps the engine's printed lines in order with the "> "
			// echo of each command.
			Engine.Output = output.WriteLine;
		}

		public void Execute(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) return;
			output.WriteLine("> " + line);
			// The split keeps at most four fields, so send keeps the spaces in its argument: "send
			// Score Set a b" gives a[3] = "a b". A missing field throws IndexOutOfRange, which the
			// catch reports as a bad command.
			string[] a = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				switch (a[0])
				{
					case "wait": Engine.Run(float.Parse(a[1], CultureInfo.InvariantCulture)); break;
					case "click":
						// The name is taken from the raw line after the five letters of "click",
						// so names with spaces work; Find sees only active objects.
						var go = GameObject.Find(line.Substring(5).Trim());
						if (go == null) output.WriteLine("not found: " + line.Substring(5).Trim());
						else { Engine.Click(go); Engine.Step(); }
						break;
					case "slide":
						var bar = GameObject.Find(a[1])?.GetComponent<Slider>();
						if (bar == null) output.WriteLine("no slider at " + a[1]);
						else { bar.value = float.Parse(a[2], CultureInfo.InvariantCulture); Engine.Step(); }
						break;
					case "swipe":
					case "touch":
						// The values are reparsed from the whole line because a stops at four
						// fields: "swipe 10 20 30 40" gives from (10,20) and to (30,40). Fewer
						// than four numbers is a bad command, and extra ones are ignored.
						var p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
						Vector2 from = new Vector2(p[0], p[1]), to = new Vector2(p[2], p[3]);
						// Press and release happen on separate frames, so the game sees the press
						// before the release.
						if (a[0] == "swipe") Engine.PressMouse(from); else Engine.AddTouch(0, TouchPhase.Began, from);
						Engine.Step();
						if (a[0] == "swipe") Engine.ReleaseMouse(to); else Engine.AddTouch(0, TouchPhase.Ended, to);
						Engine.Step();
						break;
					case "key":
						// Enum.TryParse also accepts bare numbers such as "999". IsDefined rejects
						// those, and both failures become a bad command.
						if (!Enum.TryParse(a[1], true, out KeyCode key) || !Enum.IsDefined(key)) throw new FormatException();
						Engine.PressKey(key);
						Engine.Step();
						break;
					case "show":
						output.WriteLine("scene " + Engine.CurrentSceneName);
						foreach (GameObject root in Engine.Roots) Show(root.transform, root.name);
						break;
					case "prefs":
						foreach (var kv in PlayerPrefs.AllForDisplay()) output.WriteLine(kv.Key + " = " + kv.Value);
						break;
					case "send":
						if (!Engine.SendMessage(a[1], a[2], a.Length > 3 ? a[3] : null)) output.WriteLine("nothing took " + a[1] + " " + a[2]);
						break;
					case "quit": quit = true; break;
					default: output.WriteLine("unknown command: " + a[0]); break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
			{
				// Only index and format errors are caught; any other exception from a command
				// leaves Execute.
				output.WriteLine("bad command: " + line);
			}
			// Program's loop stops reading once Stopped sees this flag.
			if (Engine.QuitRequested) output.WriteLine("the application quit");
		}

		/// <summary>One line per active object that shows something: its path, text, sprite, toggle, slider, button, model texture, sound.</summary>
		void Show(Transform t, string path)
		{
			GameObject go = t.gameObject;
			// Returning here skips an inactive object's whole subtree.
			if (!go.activeSelf) return;
			var shown = new List<string>();
			if (go.GetComponent<Text>() is Text text) shown.Add("\"" + text.text + "\"");
			if (go.GetComponent<Image>() is Image image && image.sprite) shown.Add("sprite=" + image.sprite.name);
			if (go.GetComponent<Toggle>() is Toggle toggle) shown.Add(toggle.isOn ? "on" : "off");
			if (go.GetComponent<Slider>() is Slider slider) shown.Add("value=" + slider.value.ToString(CultureInfo.InvariantCulture));
			if (go.GetComponent<UIEventListener>() is UIEventListener l && l.onClick != null) shown.Add("button");
			if (go.GetComponent<CanvasGroup>() is CanvasGroup group) shown.Add("alpha=" + group.alpha.ToString(CultureInfo.InvariantCulture));
			if (go.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying) shown.Add("playing=" + audio.LastPlayed.name);
			if (go.GetComponent<ModelPart>() is ModelPart part) shown.Add("texture=" + (part.material.mainTexture ? part.material.mainTexture.name : "none"));
			// An Image with no sprite still gets its bare path. Objects that show nothing are not
			// printed, but their children are still visited.
			if (shown.Count > 0 || go.GetComponent<Image>() != null) output.WriteLine(path + (shown.Count > 0 ? "  " + string.Join("  ", shown) : ""));
			// Paths join names with "/", the form that GameObject.Find and click accept.
			foreach (Transform child in t) Show(child, path + "/" + child.name);
		}
	}
}
