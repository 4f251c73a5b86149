using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace EvsarixHost
{
	// One run of the game: the engine's part (scenes, frames, input) and the typed commands.
	public class Session
	{
		// Simulated time that runs after every command, so that its effect shows.
		public const float SettleSeconds = 0.25f;

		readonly TextWriter output;

		public Session(TextWriter output)
		{
			this.output = output;
		}

		public void Start(string dataFolder, string scene, bool debugConsole, string language = null)
		{
			// Engine state, the pending alert and ad fill are cleared before anything is
			// registered or loaded.
			HeadlessEngine.Reset();
			EtceteraAndroid.pendingAlert = null;
			Heyzap.HeyzapAds.Fill = false;
			if (language != null)
				Application.systemLanguage = Enum.TryParse(language, true, out SystemLanguage system) ? system : SystemLanguage.Unknown;
			Directory.CreateDirectory(dataFolder);
			HeadlessEngine.DataFolder = Path.GetFullPath(dataFolder);
			StandIns.EvsarixA.PlatformA.Register();
			Inspector.SellPackages();
			StandIns.EvsarixB.PlatformB.Register();
			Scenes.DebugConsole = debugConsole;
			Scenes.RegisterAll();
			// Without --scene the init scene is loaded.
			HeadlessEngine.LoadScene(scene ?? Scenes.Init);
			HeadlessEngine.RunFor(SettleSeconds);
		}

		// Runs one command line; false once the session has quit.
		public bool Execute(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				return true;
			// The line splits at its first space only, so "type Code AB 12" gives verb "type" and
			// rest "Code AB 12".
			string[] words = line.Split(new[] { ' ' }, 2);
			string verb = words[0].ToLowerInvariant();
			string rest = words.Length > 1 ? words[1].Trim() : "";
			try {
				// quit, wait and screen return early, so they skip the quit check and the settle
				// time below.
				switch (verb) {
				case "quit":
					HeadlessEngine.Quit();
					output.WriteLine("> quit");
					return false;
				case "wait":
					HeadlessEngine.RunFor(float.Parse(rest, CultureInfo.InvariantCulture));
					return true;
				case "screen":
					output.Write(Screen());
					return true;
				case "click":
					Click(rest);
					break;
				case "key":
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
					break;
				case "hold": {
					// "hold Space 0.5" keeps the key down for half a second of simulated time; the
					// usual settle time follows the release.
					string[] parts = rest.Split(' ');
					var key = (KeyCode)Enum.Parse(typeof(KeyCode), parts[0], true);
					Input.HoldKey(key);
					HeadlessEngine.RunFor(float.Parse(parts[1], CultureInfo.InvariantCulture));
					Input.ReleaseKey(key);
					break;
				}
				case "swipe":
					Swipe(rest);
					break;
				case "tilt":
					// The device's sideways tilt (acceleration x; 0.15 or more is a full lean right), kept until the next tilt.
					Input.acceleration = new Vector3(float.Parse(rest, CultureInfo.InvariantCulture), 0f, 0f);
					break;
				case "slide": {
					// The value comes after the last space, so "slide Options/Music Volume 0.4"
					// finds "Options/Music Volume" and sets 0.4.
					int cut = rest.LastIndexOf(' ');
					Find(rest.Substring(0, cut)).GetComponent<UISlider>().Set(float.Parse(rest.Substring(cut + 1), CultureInfo.InvariantCulture));
					break;
				}
				case "type": {
					// The object name ends at the first space; the text may hold spaces, and an
					// empty text is submitted when none is given.
					string[] parts = rest.Split(new[] { ' ' }, 2);
					Find(parts[0]).GetComponent<UIInput>().Submit(parts.Length > 1 ? parts[1] : "");
					break;
				}
				default:
					output.WriteLine("> unknown command: " + verb);
					return true;
				}
			} catch (HostException e) {
				output.WriteLine("> " + e.Message);
				return true;
			}
			// Once the game has asked to quit, no further time is run.
			if (HeadlessEngine.QuitRequested) {
				output.WriteLine("> the game quit");
				return false;
			}
			HeadlessEngine.RunFor(SettleSeconds);
			return true;
		}

		// The active object of that name (a path "a/b" is matched from its end), as a click would reach it.
		public static GameObject Find(string name)
		{
			GameObject found = HeadlessEngine.SceneObjects().FirstOrDefault(go => go.activeInHierarchy && PathMatches(go, name));
			if (found == null)
				throw new HostException("no active object named " + name);
			return found;
		}

		static bool PathMatches(GameObject go, string path)
		{
			string[] names = path.Split('/');
			Transform t = go.transform;
			// The names are compared from the last one upward. "a/b" matches a b whose parent is
			// named a; a lone name matches at any depth. If the path has more names than the
			// object has ancestors, t becomes null and the match fails.
			for (int i = names.Length - 1; i >= 0; i--, t = t.parent) {
				if (t == null || t.name != names[i])
					return false;
			}
			return true;
		}

		// NGUI's camera sends OnClick to the object under the touch; an OnGUI button is matched by its label.
		void Click(string name)
		{
			// An open alert's button takes the click before any scene object with the same name.
			if (EtceteraAndroidManager.clickAlertButton(name))
				return;
			GameObject target = HeadlessEngine.SceneObjects().FirstOrDefault(go => go.activeInHierarchy && PathMatches(go, name));
			if (target != null) {
				// Press down, press up, then click: the order NGUI's camera sends them.
				target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				return;
			}
			// OnGUI buttons are tried last, by their label.
			if (!GUI.ClickLabel(name))
				throw new HostException("no active object or button named " + name);
		}

		// A finger that goes down in the middle of the screen and moves a third of the screen away.
		void Swipe(string direction)
		{
			// The finger starts at the screen centre. On an 800×480 screen, "left" starts at
			// (400,240) and moves by (-266.7,0).
			Vector2 from = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
			Vector2 by;
			switch (direction) {
			case "left": by = new Vector2(-UnityEngine.Screen.width / 3f, 0); break;
			case "right": by = new Vector2(UnityEngine.Screen.width / 3f, 0); break;
			case "up": by = new Vector2(0, UnityEngine.Screen.height / 3f); break;
			case "down": by = new Vector2(0, -UnityEngine.Screen.height / 3f); break;
			default: throw new HostException("swipe left|right|up|down");
			}
			// Each phase gets its own frame. The final empty SetTouches leaves no finger down for
			// later frames.
			Input.SetTouches(new Touch { fingerId = 1, position = from, phase = TouchPhase.Began, tapCount = 1 });
			HeadlessEngine.Frame();
			Input.SetTouches(new Touch { fingerId = 1, position = from + by, deltaPosition = by, phase = TouchPhase.Moved, tapCount = 1 });
			HeadlessEngine.Frame();
			Input.SetTouches(new Touch { fingerId = 1, position = from + by, phase = TouchPhase.Ended, tapCount = 1 });
			HeadlessEngine.Frame();
			Input.SetTouches();
		}

		// What a player would see: the views that are on, then every visible label's text.
		public static string Screen()
		{
			var text = new System.Text.StringBuilder();
			var views = new List<string>();
			foreach (GameObject go in HeadlessEngine.SceneObjects()) {
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.GetComponents<Component>()) {
					// Views are found by type name and a reflected isOn field.
					if (c != null && c.GetType().Name == "UIViewComponent" && (bool)c.GetType().GetField("isOn").GetValue(c))
						views.Add(go.name);
				}
			}
			text.AppendLine("== scene " + HeadlessEngine.LoadedScene + "; views on: " + (views.Count > 0 ? string.Join(", ", views) : "none"));
			// What `click` can press: the active objects with an OnClick handler.
			var buttons = HeadlessEngine.SceneObjects().Where(go => go.activeInHierarchy &&
				go.GetComponents<Component>().Any(c => HeadlessEngine.HasMessage(c, "OnClick") && ((MonoBehaviour)c).enabled));
			text.AppendLine("buttons: " + string.Join(", ", buttons.Select(LabelPath).Concat(GUI.ButtonLabels())));
			if (EtceteraAndroid.pendingAlert != null)
				text.AppendLine("alert: " + EtceteraAndroid.pendingAlert[0] + " / " + EtceteraAndroid.pendingAlert[1] + " [" + string.Join("] [", EtceteraAndroid.pendingAlert.Skip(2)) + "]");
			foreach (GameObject go in HeadlessEngine.SceneObjects()) {
				if (!go.activeInHierarchy)
					continue;
				UILabel label = go.GetComponent<UILabel>();
				// Disabled labels and labels with empty text are left out; sliders print their
				// value with two decimals.
				if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
					text.AppendLine(LabelPath(go) + ": " + label.text);
				UISlider slider = go.GetComponent<UISlider>();
				if (slider != null)
					text.AppendLine(LabelPath(go) + ": slider " + slider.sliderValue.ToString("0.00", CultureInfo.InvariantCulture));
			}
			return text.ToString();
		}

		/// <summary>
		/// Only the parent's name and the object's own name are given, a form that Find and Click
		/// accept back.
		/// </summary>
		static string LabelPath(GameObject go)
		{
			Transform parent = go.transform.parent;
			return parent != null ? parent.name + "/" + go.name : go.name;
		}
	}

	/// <summary>
	/// Raised for command errors that the session reports and then survives.
	/// </summary>
	public class HostException : Exception
	{
		public HostException(string message) : base(message) { }
	}
}
