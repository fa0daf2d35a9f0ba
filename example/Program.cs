/*
 * Drives the game from text. Main reads optional --data and --levels pairs, calls Start to
 * register the scenes and load scene 0, then passes each standard-input line to Run until input
 * ends or Engine.QuitRequested is true. Run checks each line against the forms table, the word
 * count and the kind of each word before dispatching, so the handlers only parse words that are
 * already known to be valid. Handlers find their target among Engine.LiveObjects or by component
 * type, then invoke the matching button, mouse press, gesture or key, stepping the engine where an
 * input spans frames. Show builds a text snapshot of the active hierarchy, the tile board, audio,
 * game state and service counters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The start: does Unity's part. Builds the scenes, plays frames and turns typed commands (one a line on
	/// standard input) into the touches, clicks and keys a player would give.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
			string levels = Path.Combine(AppContext.BaseDirectory, "levels.json");
			// Arguments are read in pairs, so an unrecognised flag also skips its value. A
			// trailing flag with no value is ignored because i + 1 must stay inside the array:
			// with "--data x --levels", i=0 sets data, then at i=2 the test 3 < 3 fails and the
			// loop ends.
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--data") data = args[i + 1];
				else if (args[i] == "--levels") levels = args[i + 1];
			}
			Start(data, levels);
			string line;
			// Quit is checked before each read, so a command that sets QuitRequested ends the loop
			// without consuming another line. End of input, when ReadLine returns null, also ends
			// it.
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
				Console.Write(Run(line));
			return 0;
		}

		/// <summary>Sets the engine up and loads the Intro scene, as the player opening the game.</summary>
		public static void Start(string dataPath, string levelsFile)
		{
			Scenes.Setup(dataPath, levelsFile);
			Engine.LoadScene(0);
		}

		/// <summary>Each command's words after its name: n a number, k a key, d a swipe direction, w any word.</summary>
		static readonly Dictionary<string, string> forms = new Dictionary<string, string> { { "wait", "n" }, { "fps", "n" }, { "click", "w" }, { "press", "w" },
			{ "swipe", "nnd" }, { "key", "k" }, { "scroll", "n" }, { "rotate", "n" }, { "drag", "nn" }, { "focus", "w" }, { "show", "" } };
		/// <summary>
		/// Only the 'd' word kind checks against this list, and the match is case-sensitive, so
		/// "Left" is rejected.
		/// </summary>
		static readonly string[] directions = { "left", "right", "up", "down" };

		/// <summary>Runs one command line and returns what it prints.</summary>
		public static string Run(string line)
		{
			// Only spaces split words, and empty entries are dropped, so repeated spaces are
			// harmless but a tab stays inside a word. A blank line or one starting with '#' prints
			// nothing.
			string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return "";
			string form;
			if (!forms.TryGetValue(w[0], out form)) return "unknown command: " + w[0] + "\n";
			// The word count must equal the form's length plus one for the name: "swipe 2 1 left"
			// has form "nnd", three letters, so it needs four words. Each argument is then checked
			// by Valid against its letter. "show" has an empty form and takes no arguments.
			if (w.Length != form.Length + 1 || !Enumerable.Range(0, form.Length).All(i => Valid(form[i], w[i + 1])))
				return "bad command: " + line.Trim() + "\n";
			// An exception from a handler, or from game code it triggers, goes to
			// Engine.LogException and the command prints nothing, so one failing command does not
			// stop the read loop.
			try
			{
				switch (w[0])
				{
					case "wait": Engine.Run(Number(w[1])); return "";
					// Frame time is the reciprocal of the number: "fps 30" sets about 0.0333.
					case "fps": Engine.FrameTime = 1f / Number(w[1]); return "";
					case "click": return Click(w[1]);
					case "press": return Press(w[1]);
					// The int casts truncate toward zero, so "swipe 2.7 1 up" selects cell 2,1.
					case "swipe": return Swipe((int)Number(w[1]), (int)Number(w[2]), w[3]);
					// Key names parse ignoring case, so "space" and "Space" both give
					// KeyCode.Space. One Step runs after the press is queued.
					case "key": Engine.PressKey(Enum.Parse<KeyCode>(w[1], true)); Engine.Step(); return "";
					case "scroll": return Scroll((int)Number(w[1]));
					case "rotate": return Rotate(Number(w[1]));
					case "drag": return Drag(Number(w[1]), Number(w[2]));
					// Any word other than "on" turns focus off.
					case "focus": Engine.Focus(w[1] == "on"); return "";
					// Only "show" reaches this branch, because it is the one form-table command
					// not matched above.
					default: return Show();
				}
			}
			catch (Exception e)
			{
				Engine.LogException(e);
				return "";
			}
		}

		/// <summary>
		/// 'n' words must parse as floats in the invariant culture, so "1.5" passes and "1,5"
		/// fails. 'k' words must name a KeyCode, ignoring case. 'd' words must be one of the four
		/// directions. 'w' accepts any word.
		/// </summary>
		static bool Valid(char kind, string word)
		{
			float f;
			KeyCode k;
			return kind == 'n' ? float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out f)
				: kind == 'k' ? Enum.TryParse(word, true, out k) : kind != 'd' || directions.Contains(word);
		}

		/// <summary>
		/// Called only on words that Valid has already accepted as 'n'.
		/// </summary>
		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>
		/// Returns the first live object that is active in the hierarchy and has exactly this name,
		/// or null. When names are duplicated, the one LiveObjects yields first wins.
		/// </summary>
		static GameObject Active(string name) { return Engine.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name); }

		/// <summary>
		/// Skips same-named objects that have no Button and takes the first that does. A button
		/// that is found but disabled or not interactable is reported instead of clicked.
		/// onClick.Invoke runs the listeners directly, without pointer events.
		/// </summary>
		static string Click(string name)
		{
			Button button = Engine.LiveObjects().Where(g => g.activeInHierarchy && g.name == name)
				.Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
			if (button == null) return "no active button: " + name + "\n";
			if (!button.enabled || !button.interactable) return "button is disabled: " + name + "\n";
			button.onClick.Invoke();
			return "";
		}

		/// <summary>Mouse down and up over a 3D object, through the main camera.</summary>
		static string Press(string name)
		{
			GameObject target = Active(name);
			// The press point is the target's position projected through the main camera, so both
			// the target and a main camera are needed.
			if (target == null || UnityEngine.Camera.main == null) return "nothing to press: " + name + "\n";
			Vector3 p = UnityEngine.Camera.main.WorldToScreenPoint(target.transform.position);
			// A Step separates mouse down from mouse up, and another follows the release.
			Engine.Mouse(true, p);
			Engine.Step();
			Engine.Mouse(false, p);
			Engine.Step();
			return "";
		}

		/// <summary>Flicks the tile at board cell x,z toward the screen image of the board direction; a touch only lands on a tile whose collider is on.</summary>
		static string Swipe(int x, int z, string dir)
		{
			// Tiles are matched by rounding local position to the grid: a tile at local (2.04, 0,
			// 0.97) is cell 2,1. A tile whose collider is disabled is passed over. A match without
			// a FlickGesture gives the same "no tile" reply.
			GameObject tile = Engine.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<NextTileManager>() != null && g.GetComponent<Collider>().enabled
				&& Mathf.RoundToInt(g.transform.localPosition.x) == x && Mathf.RoundToInt(g.transform.localPosition.z) == z);
			FlickGesture flick = tile == null ? null : tile.GetComponent<FlickGesture>();
			if (flick == null) return "no tile to swipe at " + x + "," + z + "\n";
			Transform board = tile.transform.parent;
			// Directions come from the tile's parent transform, so they follow that transform's
			// rotation: up is its forward, down its negated forward.
			Vector3 d = dir == "left" ? -board.right : dir == "right" ? board.right : dir == "up" ? board.forward : -board.forward;
			UnityEngine.Camera cam = UnityEngine.Camera.main;
			// Projects a one-unit step along the board direction and takes the screen difference,
			// so the flick matches how the board looks now. Normalising and scaling keep only the
			// direction: a 30 px right, 40 px up step becomes (120, 160).
			Vector3 screen = cam.WorldToScreenPoint(tile.transform.position + d) - cam.WorldToScreenPoint(tile.transform.position);
			flick.RaiseFlick(((Vector2)screen).normalized * 200f);
			return "";
		}

		static string Scroll(int index)
		{
			// Uses the first PickerScrollRect found by type and passes the index to ScrollToItem
			// as it is.
			Picker.PickerScrollRect picker = UnityEngine.Object.FindObjectOfType<Picker.PickerScrollRect>();
			if (picker == null) return "no picker here\n";
			picker.ScrollToItem(index);
			return "";
		}

		static string Rotate(float degrees)
		{
			TransformGesture gesture = UnityEngine.Object.FindObjectOfType<TransformGesture>();
			if (gesture == null) return "no board to turn here\n";
			// The turn arrives as one transform of the given degrees with zero translation,
			// completed at once.
			gesture.RaiseTransform(degrees, Vector3.zero);
			gesture.RaiseTransformCompleted();
			return "";
		}

		static string Drag(float dx, float dy)
		{
			ScreenTransformGesture gesture = UnityEngine.Object.FindObjectOfType<ScreenTransformGesture>();
			if (gesture == null) return "no board to tilt here\n";
			// The drag is raised as a screen-space translation of (dx, dy) with zero rotation.
			// Unlike Rotate, no completion is raised.
			gesture.RaiseTransform(new Vector3(dx, dy, 0f), 0f);
			return "";
		}

		/// <summary>The screen: scene, active objects with their texts, sprites and buttons, the board, characters, music, fade and counters.</summary>
		public static string Show()
		{
			var s = new StringBuilder();
			s.AppendLine("== scene " + SceneManager.GetActiveScene().name + " (frame " + Time.frameCount + ", " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s)");
			// Only active root objects are printed, each walked recursively by Print.
			foreach (GameObject root in Engine.Roots().Where(g => g.activeInHierarchy)) Print(root.transform, 0, s);
			Board(s);
			// Music is the AudioSource on the first object that has an AudioManager. "none" covers
			// a missing source, a stopped one, or one with no clip.
			AudioSource music = Engine.LiveObjects().Select(g => g.GetComponent<AudioManager>()).Where(a => a != null)
				.Select(a => a.GetComponent<AudioSource>()).FirstOrDefault();
			s.AppendLine("music: " + (music != null && music.isPlaying && music.clip != null ? music.clip.name : "none") + (AudioListener.volume == 0f ? " (muted)" : "")
				+ "   fade: " + iTween.CameraFadeAmount.ToString("0.00", CultureInfo.InvariantCulture)
				+ (music != null && music.OneShots.Count > 0 ? "   last effect: " + music.OneShots[music.OneShots.Count - 1].name : "")
				+ (Cursor.CurrentTexture != null ? "   cursor: " + Cursor.CurrentTexture.name : ""));
			GameAA aa = GameManager.State;
			s.AppendLine("state: hints " + aa.AvailableHints + ", moves " + aa.Moves + ", stars " + aa.TotalStars + ", medals " + aa.TotalMedals
				+ ", levels " + aa.TotalLevels + ", language " + aa.Language + ", level " + aa.CurrentLevelName
				+ (aa.IsPaused ? ", paused" : "") + (aa.IsHintMode ? ", hint mode" : "") + (aa.IsGameOver ? ", game over" : "") + (aa.IsPathComplete ? ", path complete" : ""));
			s.AppendLine("services: " + (Prime31.PlayGameServices.isSignedIn() ? "signed in" : "signed out") + "; scores " + string.Join(" ", Prime31.PlayGameServices.SubmittedScores.Select(p => p.Key + "=" + p.Value))
				+ "; achievements " + string.Join(" ", Prime31.PlayGameServices.UnlockedAchievements) + "; ads shown: admob " + GoogleMobileAds.Api.InterstitialAd.Shown.Count + ", chartboost " + ChartboostSDK.Chartboost.Shown.Count + ", video " + UnityEngine.Advertisements.Advertisement.ShowCount);
			// Each level prints its name without "Level-". A completed level adds '*', its stars,
			// 'm' for a medal, then '/' and its best moves: completed "Level-0-3" with 2 stars, a
			// medal and best 9 prints "0-3*2m/9". Otherwise it prints '+' if unlocked and '-' if
			// not.
			if (aa.LevelProps.Count > 0)
				s.AppendLine("levels: " + string.Join(" ", aa.LevelProps.Select(p => p.Name.Replace("Level-", "") + (p.LevelComplete ? "*" + p.Stars + (p.LevelCompleteWithMedal ? "m" : "") + "/" + p.BestMoves : p.LevelUnlock ? "+" : "-"))));
			return s.ToString();
		}

		/// <summary>
		/// Objects with these names get their own line, but their children are not printed. The
		/// board is summarised separately by Board.
		/// </summary>
		static readonly string[] skipped = { "TileManager", "Pool-Tiles", "Pool-Extra", "Pool-FX", "Pool-Characters", "AudioManager" };

		static void Print(Transform t, int depth, StringBuilder s)
		{
			GameObject g = t.gameObject;
			// Hidden objects and objects carrying a TileEditor are left out together with their
			// whole subtree.
			if (g.hideFlags != HideFlags.None || g.GetComponent<TileEditor>() != null) return;
			var parts = new List<string>();
			Text text = g.GetComponent<Text>();
			if (text != null && text.text != "") parts.Add("\"" + text.text.Replace("\n", " / ") + "\"");
			Image image = g.GetComponent<Image>();
			if (image != null && image.sprite != null) parts.Add("sprite " + image.sprite.name);
			Renderer rend = g.GetComponent<Renderer>();
			// Colour comes from the Image first, then the Text, then the renderer's shared
			// material. A renderer without a material counts as white, and only colours other than
			// white are printed.
			Color colour = image != null ? image.color : text != null ? text.color : rend != null && rend.sharedMaterial != null ? rend.sharedMaterial.color : Color.white;
			if (colour != Color.white) parts.Add("colour " + colour);
			Button button = g.GetComponent<Button>();
			if (button != null && !button.enabled) parts.Add("(off)");
			GAui gaui = g.GetComponent<GAui>();
			// The GAui state is shown only when it differs from "In".
			if (gaui != null && gaui.State != "In") parts.Add("[" + gaui.State + "]");
			Animator animator = g.GetComponent<Animator>();
			if (animator != null && Anim(animator) != "") parts.Add("anim " + Anim(animator));
			// An object named "Text" with nothing to show is dropped, and so are its children,
			// because this return comes before the recursion.
			if (g.name == "Text" && parts.Count == 0) return;
			s.AppendLine(new string(' ', depth * 2) + g.name + (parts.Count > 0 ? " " + string.Join(" ", parts) : ""));
			if (skipped.Contains(g.name)) return;
			// A child is visited only if it is active itself. Its ancestors' activity was already
			// required on the way down.
			foreach (Transform child in t)
				if (child.gameObject.activeSelf) Print(child, depth + 1, s);
		}

		/// <summary>An animator's last trigger and its set parameters.</summary>
		static string Anim(Animator a)
		{
			// Lists the last fired trigger, the played state, a speed other than 1, true bools,
			// non-zero integers and non-zero floats, joined by commas. An animator with none of
			// these returns "", which Print treats as nothing to show.
			var parts = new List<string>();
			if (a.FiredTriggers.Count > 0) parts.Add(a.FiredTriggers[a.FiredTriggers.Count - 1]);
			if (a.PlayedState != null) parts.Add("state " + a.PlayedState);
			if (a.speed != 1f) parts.Add("speed=" + a.speed.ToString("0.0", CultureInfo.InvariantCulture));
			parts.AddRange(a.Bools.Where(p => p.Value).Select(p => p.Key));
			parts.AddRange(a.Integers.Where(p => p.Value != 0).Select(p => p.Key + "=" + p.Value));
			parts.AddRange(a.Floats.Where(p => p.Value != 0f).Select(p => p.Key + "=" + p.Value.ToString("0.0", CultureInfo.InvariantCulture)));
			return string.Join(",", parts);
		}

		static void Board(StringBuilder s)
		{
			// Only a scene with an object tagged TileManager has a board. Tiles are its direct
			// children that carry NextTileManager, keyed by their rounded local x and z.
			GameObject manager = GameObject.FindWithTag("TileManager");
			if (manager == null) return;
			var cells = new Dictionary<(int, int), string>();
			foreach (Transform child in manager.transform)
			{
				int x = Mathf.RoundToInt(child.localPosition.x), z = Mathf.RoundToInt(child.localPosition.z);
				if (child.GetComponent<NextTileManager>() != null)
				{
					NextTileManager tile = child.GetComponent<NextTileManager>();
					// '(n)' adds toFreezeMoves when isToFreeze is set, '(n/2)' adds
					// movesToAssemble when assemble is set, and '*' marks a StarManager anywhere
					// under the tile.
					string name = child.name + (tile.isToFreeze ? "(" + tile.toFreezeMoves + ")" : "") + (tile.assemble ? "(" + tile.movesToAssemble + "/2)" : "")
						+ (child.GetComponentInChildren<StarManager>() != null ? "*" : "");
					// Two tiles rounding to the same cell leave only the later one in the
					// dictionary.
					cells[(x, z)] = name;
				}
			}
			if (cells.Count == 0) return;
			s.AppendLine("board (rows by z, high to low):");
			// Columns run from the smallest to the largest x seen, each padded to 22 characters to
			// line up with the row cells: x from -1 to 1 heads the columns "x=-1", "x=0" and
			// "x=1".
			s.AppendLine("        " + string.Concat(Enumerable.Range(cells.Keys.Min(k => k.Item1), cells.Keys.Max(k => k.Item1) - cells.Keys.Min(k => k.Item1) + 1).Select(x => ("x=" + x).PadRight(22))).TrimEnd());
			// Rows run from the highest z down to the lowest. Cells inside that range with no tile
			// print '.'.
			for (int z = cells.Keys.Max(k => k.Item2); z >= cells.Keys.Min(k => k.Item2); z--)
			{
				var row = new List<string>();
				for (int x = cells.Keys.Min(k => k.Item1); x <= cells.Keys.Max(k => k.Item1); x++)
				{
					string n;
					row.Add((cells.TryGetValue((x, z), out n) ? n : ".").PadRight(22));
				}
				s.AppendLine("  z=" + z.ToString().PadLeft(2) + "  " + string.Join("", row).TrimEnd());
			}
			BoardManager turn = UnityEngine.Object.FindObjectOfType<BoardManager>();
			BoardManager1 tilt = UnityEngine.Object.FindObjectOfType<BoardManager1>();
			// Both board managers must exist for the view and tilt line to print.
			if (turn != null && tilt != null) s.AppendLine("  view turned " + turn.camPivot.localEulerAngles + ", board tilted " + tilt.transform.localEulerAngles);
			foreach (HandManager hand in UnityEngine.Object.FindObjectsOfType<HandManager>())
				s.AppendLine("  hand near (" + hand.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture) + ", " + hand.transform.position.z.ToString("0.0", CultureInfo.InvariantCulture) + ")");
			// Each character transform that exists prints its x and z to one decimal, plus its
			// animator summary if it has an Animator.
			foreach (Transform who in new[] { TileManager.nino, TileManager.nina })
				if (who != null)
				{
					Animator a = who.GetComponent<Animator>();
					s.AppendLine("  " + who.name + " at (" + who.position.x.ToString("0.0", CultureInfo.InvariantCulture) + ", " + who.position.z.ToString("0.0", CultureInfo.InvariantCulture) + ")"
						+ (a != null ? " anim " + Anim(a) : ""));
				}
		}
	}
}
