// The start: plays the engine's part for a player in a console. Builds "Boot", runs frames, turns typed commands into touches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Lanretor.UI;

public static class Program
{
	/// <summary>
	/// Objects listed by the last Show; Find maps number n to entry n-1.
	/// </summary>
	static List<GameObject> numbered = new List<GameObject>();

	public static void Main(string[] args)
	{
		// The invariant culture keeps float parsing and printing on a dot separator whatever the
		// machine's locale.
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Boot");
		Engine.Run(8f);
		Console.WriteLine(Show());
		string line;
		while (!Engine.Quitting && (line = Console.ReadLine()) != null) {
			line = line.Trim();
			// Blank lines and lines starting with # are skipped without being echoed.
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			try {
				string output = Command(line);
				if (output != null)
					Console.WriteLine(output);
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	public static string Command(string line)
	{
		// At most two parts: the command word, and the rest as its argument.
		string[] parts = line.Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0]) {
		case "show":
			return Show();
		case "tap":
			string[] times = arg.Split(' ');
			int count = 1;
			// A trailing number after a path is a repeat count, so "tap Menu/Play 3" taps three
			// times. A failed TryParse sets count to 0, which Math.Max turns into one tap. A lone
			// token such as "tap 3" is left as a listing number.
			if (times.Length > 1 && int.TryParse(times[times.Length - 1], out count))
				arg = arg.Substring(0, arg.LastIndexOf(' '));
			for (int i = 0; i < Math.Max(count, 1); i++) {
				if (i > 0)
					Engine.Step(1f / 30f);
				Tap(Find(arg));
			}
			break;
		case "drag":
			// The first two space-separated tokens are the source and the target, each resolved by
			// Find.
			string[] ends = arg.Split(' ');
			Drag(Find(ends[0]).transform.position, Find(ends[1]).transform.position);
			break;
		case "slide":
			// The value is the last token; a dropdown takes it as an index, and any other control
			// must have a Slider.
			int space = arg.LastIndexOf(' ');
			GameObject control = Find(arg.Substring(0, space));
			if (control.GetComponent<Dropdown>() != null)
				control.GetComponent<Dropdown>().value = int.Parse(arg.Substring(space + 1));
			else
				control.GetComponent<Slider>().value = float.Parse(arg.Substring(space + 1));
			break;
		case "key":
			Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
			break;
		case "wait":
			// Wait returns before the half-second run that follows the other commands.
			Engine.Run(float.Parse(arg));
			return null;
		case "pause":
			Engine.Pause(true);
			break;
		case "resume":
			Engine.Pause(false);
			break;
		case "quit":
			Engine.Quit();
			return null;
		default:
			return "commands: show, tap PATH, drag PATH PATH, slide PATH VALUE, key NAME, wait SECONDS, pause, resume, quit";
		}
		// Half a second of frames lets the command's effects play out before the next line.
		Engine.Run(0.5f);
		return null;
	}

	public static void Tap(GameObject obj)
	{
		// Buttons are clicked directly, and only when active, enabled and interactable.
		Button button = obj.GetComponent<Button>();
		if (button != null) {
			if (button.isActiveAndEnabled && button.IsInteractable())
				button.onClick.Invoke();
			return;
		}
		// Without a 2D collider, every pointer-click handler on the object gets a click event
		// built with no event system.
		if (obj.GetComponent<Collider2D>() == null) {
			foreach (UnityEngine.EventSystems.IPointerClickHandler handler in obj.GetComponents<UnityEngine.EventSystems.IPointerClickHandler>())
				handler.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			return;
		}
		// Objects with a collider get a pointer press and a release at their position, one frame
		// apart.
		Vector3 at = obj.transform.position;
		Engine.PointerDown(at);
		Engine.Step(1f / 30f);
		Engine.PointerUp(at);
	}

	public static void Drag(Vector3 from, Vector3 to)
	{
		Engine.PointerDown(from);
		Engine.Step(1f / 30f);
		// Five moves of a fifth of the way each, one frame apart: from (0,0) to (10,0) the pointer
		// visits x = 2, 4, 6, 8 and 10.
		for (int i = 1; i <= 5; i++) {
			Engine.PointerMove(Vector3.Lerp(from, to, i / 5f));
			Engine.Step(1f / 30f);
		}
		Engine.PointerUp(to);
	}

	static string ColorUtility(Color c)
	{
		// Channels are scaled to 0-255 and truncated, and alpha is dropped: (1, 0.5, 0) gives
		// #FF7F00, since 127.5 truncates to 127.
		return string.Format("#{0:X2}{1:X2}{2:X2}", (int)(c.r * 255), (int)(c.g * 255), (int)(c.b * 255));
	}

	public static string PathOf(Transform t)
	{
		// Each name loses "(Clone)", and the path runs from the root down, joined by slashes.
		string path = t.gameObject.name.Replace("(Clone)", "");
		for (Transform p = t.parent; p != null; p = p.parent)
			path = p.gameObject.name.Replace("(Clone)", "") + "/" + path;
		return path;
	}

	public static GameObject Find(string path)
	{
		int number;
		// A number from the last listing wins, even if that object has since gone inactive.
		if (int.TryParse(path, out number) && number > 0 && number <= numbered.Count)
			return numbered[number - 1];
		List<GameObject> live = Engine.AllObjects.Where(o => o != null && o.activeInHierarchy).ToList();
		// An exact full path is tried first, then a path ending in a slash plus the argument;
		// among several matches, the last in AllObjects is taken.
		GameObject found = live.LastOrDefault(o => PathOf(o.transform) == path)
			?? live.LastOrDefault(o => PathOf(o.transform).EndsWith("/" + path));
		if (found == null)
			throw new ArgumentException("nothing active at " + path);
		return found;
	}

	public static string Show()
	{
		// Numbering restarts with each listing, so numbers refer to the latest one.
		numbered.Clear();
		List<string> lines = new List<string>();
		foreach (FrameManager manager in UnityEngine.Object.FindObjectsOfType<FrameManager>()) {
			List<string> frames = new List<string>();
			// The current frame is listed first only when it is not the top of the stack; the
			// stack follows from the top down, joined by " < ".
			if (manager.CurrentFrame != null && manager.CurrentFrame != manager.FrameFromTop(0))
				frames.Add(manager.CurrentFrame.name.Replace("(Clone)", ""));
			for (int i = 0; manager.FrameFromTop(i) != null; i++)
				frames.Add(manager.FrameFromTop(i).name.Replace("(Clone)", ""));
			lines.Add("frames (" + manager.name + "): " + string.Join(" < ", frames));
		}
		foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying && s.clip != null))
			lines.Add("audio (" + PathOf(source.transform) + "): " + source.clip.name + ", volume " + source.volume.ToString("0.##"));
		foreach (GameObject obj in Engine.AllObjects.Where(o => o != null && o.activeInHierarchy).ToList()) {
			string item = null;
			Text text = obj.GetComponent<Text>();
			Button button = obj.GetComponent<Button>();
			Slider slider = obj.GetComponent<Slider>();
			Dropdown dropdown = obj.GetComponent<Dropdown>();
			Collider2D collider = obj.GetComponent<Collider2D>();
			if (button != null)
				item = "[button" + (button.IsInteractable() ? "" : ", off") + "]";
			else if (slider != null)
				item = "[slider " + slider.value.ToString("0.##") + "]";
			else if (dropdown != null)
				item = "[dropdown " + dropdown.value + ": " + string.Join(", ", dropdown.options.Select(o => o.text)) + "]";
			else if (collider != null && collider.enabled)
				item = "[tap/drag]";
			Image image = obj.GetComponent<Image>();
			// A thumbnail is a sprite image on a SnackDisplay or under a DisplayCup. A plain image
			// is listed only if it is tinted, partly filled or a thumbnail, and only when the
			// object has no control.
			bool thumbnail = image != null && image.sprite != null && (obj.GetComponent<SnackDisplay>() != null || obj.GetComponentInParent<DisplayCup>() != null);
			if (item == null && image != null && image.enabled && (image.color != Color.white || image.fillAmount < 1f || thumbnail))
				item = "[image" + (image.color != Color.white ? " colour " + ColorUtility(image.color) : "") + (image.fillAmount < 1f ? " fill " + image.fillAmount.ToString("0.##") : "")
					+ (thumbnail ? " " + image.sprite.name : "") + "]";
			if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
				item = (item == null ? "" : item + " ") + "\"" + text.text.Replace("\n", " / ") + "\"";
			// Objects with nothing to show get no number.
			if (item == null)
				continue;
			numbered.Add(obj);
			lines.Add(numbered.Count + ". " + PathOf(obj.transform) + ": " + item);
		}
		return string.Join("\n", lines);
	}
}
