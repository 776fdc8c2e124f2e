// The start: loads the game's scenes on the Unity stand-in and runs it from typed commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	const string Usage = "usage: player [--platform Android|IPhonePlayer|WindowsPlayer|WindowsEditor] [--seed N]\n" +
		"commands: tap X Y | key K... | wait S | look | quit";

	public static int Main(string[] args)
	{
		// Options come as flag, value pairs; a missing value becomes an empty string that fails to
		// parse, so an unknown flag, a bad value or a lone flag prints the usage and exits with 2.
		for (int i = 0; i < args.Length; i += 2)
		{
			RuntimePlatform platform;
			int seed;
			string value = i + 1 < args.Length ? args[i + 1] : "";
			if (args[i] == "--platform" && Enum.TryParse(value, true, out platform))
				Application.platform = platform;
			else if (args[i] == "--seed" && int.TryParse(value, out seed))
				UnityEngine.Random.InitState(seed);
			else
			{
				Console.Error.WriteLine(Usage);
				return 2;
			}
		}
		// The Windows player's layout: the INI at <folder>\<name>\<name>.ini, PlayerPrefs beside it.
		string folder = Path.Combine(AppContext.BaseDirectory, "Game");
		Directory.CreateDirectory(folder);
		// Relative paths the game opens from here on resolve inside the Game folder.
		Directory.SetCurrentDirectory(folder);
		UnityHost.PrefsFile = Path.Combine(folder, "PlayerPrefs.txt");
		Scenes.Register();
		UnityHost.Load(0);
		string line;
		// Input ends at end of stream or at a line that trims to quit; blank lines pass, as Run
		// accepts them.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			if (!Run(line))
				Console.Error.WriteLine(Usage);
		return 0;
	}

	// Runs one typed command; false when it is not one.
	public static bool Run(string line)
	{
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		float x, y, seconds;
		switch (words[0])
		{
			case "tap":
				if (words.Length != 3 || !Number(words[1], out x) || !Number(words[2], out y))
					return false;
				UnityHost.Press(x, y);
				UnityHost.Frame();
				UnityHost.Frame();
				return true;
			case "key":
				if (words.Length < 2)
					return false;
				List<KeyCode> keys = new List<KeyCode>();
				foreach (string word in words.Skip(1))
				{
					KeyCode key;
					// Enum.TryParse ignores case and also takes plain numbers, so a digit string
					// passes even if no key has that value.
					if (!Enum.TryParse(word, true, out key))
						return false;
					keys.Add(key);
				}
				UnityHost.Hold(keys.ToArray());
				UnityHost.Frame();
				return true;
			case "wait":
				if (words.Length != 2 || !Number(words[1], out seconds))
					return false;
				// Frames to run are seconds times the target frame rate, or GameManager.FrameRate
				// when none is set; Math.Round takes halves to the even side, so at 30 fps wait
				// 0.25 runs 8 frames but wait 0.75 runs 22. Zero or negative seconds run none.
				int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : GameManager.FrameRate;
				for (int i = (int)Math.Round(seconds * rate); i > 0; i--)
					UnityHost.Frame();
				return true;
			case "look":
				Console.Write(Look());
				return true;
		}
		return false;
	}

	static bool Number(string word, out float value)
	{
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	// The status line, then what can be tapped on screen, then the texts on screen.
	public static string Look()
	{
		StringWriter o = new StringWriter(CultureInfo.InvariantCulture);
		// Time is CurrentTimeGame divided by FrameRate, e.g. 900 at 30 prints 30.0; best is the
		// saved TotalScore, score the live one.
		o.WriteLine("state={0} room={1} level={2} score={3} best={4} time={5:0.0} egg={6} table={7}",
			GameManager.GameScr, GameManager.CurrentRoom, GameManager.CurrentLevel, Score.TotalScore,
			PlayerPrefs.GetInt("TotalScore"), TimeGame.CurrentTimeGame / (float)GameManager.FrameRate,
			GameManager.EggHealth, WindowMover._Table);
		Camera cam = Camera.main;
		if (cam == null)
			return o.ToString();
		GameObject[] shown = UnityHost.Objects.Where(g => g.activeInHierarchy).ToArray();
		foreach (GameObject g in shown)
		{
			Collider collider = g.GetComponent<Collider>();
			Vector3 p = cam.WorldToScreenPoint(g.transform.position);
			// Only the object's position is tested, so one centered off screen is skipped even if
			// partly visible.
			if (!OnScreen(p))
				continue;
			Button button = g.GetComponent<Button>();
			// A UI Button counts only while interactable, a ButtonSprRenderer always; other
			// objects need an enabled collider and a tag and are named by their parent, so the
			// sphere NestTouch prints as TouchBGObject Nest.
			if ((button != null && button.interactable) || g.GetComponent<ButtonSprRenderer>() != null)
				o.WriteLine("button {0} at {1:0},{2:0}", g.name, p.x, p.y);
			else if (collider != null && collider.enabled && g.tag != "Untagged")
				o.WriteLine("{0} {1} at {2:0},{3:0}", g.tag, (g.transform.parent ?? g.transform).name, p.x, p.y);
		}
		foreach (GameObject g in shown)
		{
			TextMesh mesh = g.GetComponent<TextMesh>();
			Text ui = g.GetComponent<Text>();
			string text = mesh != null ? mesh.text : ui != null ? ui.text : null;
			if (!string.IsNullOrEmpty(text) && OnScreen(cam.WorldToScreenPoint(g.transform.position)))
				o.WriteLine("text {0}: {1}", g.name, text.Replace("\n", " "));
		}
		return o.ToString();
	}

	static bool OnScreen(Vector3 p)
	{
		return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
	}
}
