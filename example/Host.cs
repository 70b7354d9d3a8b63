using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// Does Unity's part: builds the scene, runs frames, turns typed commands into touches and prints
// the screen as text. `dotnet run --project example [-- --seed N]`, one command a line:
// tap NAME, press NAME, drag DX DY, release, wait SECONDS, restart, quit.
public class Host
{
	readonly int seed;
	Button uiButton;

	public Host(int seed)
	{
		this.seed = seed;
		// a new process: nothing is saved yet.
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.seed = seed;
	}

	public bool Quit { get { return Engine.quit; } }

	public static void Main(string[] args)
	{
		int seed = args.Length == 2 && args[0] == "--seed" ? int.Parse(args[1]) : Environment.TickCount;
		Host host = new Host(seed);
		Console.Write(host.Do("restart"));
		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Console.Write(host.Do(line));
		}
	}

	// Runs one command; returns what was written while it ran, then the screen.
	public string Do(string line)
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
		}
		finally
		{
			Console.SetOut(console);
		}
		return "> " + line + "\n" + output + Show();
	}

	void Run(string[] words)
	{
		if (words.Length == 0) return;
		string target = string.Join(" ", words, 1, words.Length - 1);
		switch (words[0])
		{
			case "tap":
				if (Press(target)) Release();
				break;
			case "press":
				Press(target);
				break;
			case "drag":
				Input.mousePosition += new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f);
				Engine.Frame();
				break;
			case "release":
				Release();
				break;
			case "wait":
				Wait(double.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "restart":
				Engine.Clear();
				Input.down = Input.held = Input.up = false;
				SceneBuilder.Build(seed);
				Wait(0.2);
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
		}
	}

	void Wait(double seconds)
	{
		for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !Quit; i++)
		{
			Engine.Frame();
		}
	}

	// Finger down for one frame: on a button that OnGUI drew, else a uGUI button, else a 3D object.
	bool Press(string name)
	{
		GUI.Drawn drawn = GUI.drawn.Find(d => d.kind == "Button" && d.style == name);
		GameObject go = drawn == null ? Find(name) : null;
		if (drawn == null && go == null)
		{
			Console.WriteLine("nothing to tap: " + name);
			return false;
		}
		Input.mousePosition = drawn == null ? new Vector3(Screen.width / 2, Screen.height / 2, 0f)
			: new Vector3(drawn.rect.x + drawn.rect.width / 2, Screen.height - drawn.rect.y - drawn.rect.height / 2, 0f);
		uiButton = go == null ? null : go.GetComponent<Button>();
		Engine.picked = go == null || uiButton != null ? null : go.GetComponent<Collider>();
		Input.down = Input.held = true;
		Engine.Frame();
		Input.down = false;
		return true;
	}

	void Release()
	{
		if (uiButton != null && uiButton.interactable && uiButton.gameObject.activeInHierarchy)
		{
			uiButton.onClick();
		}
		Input.held = false;
		Input.up = true;
		Engine.Frame();
		Input.up = false;
		Engine.picked = null;
		uiButton = null;
	}

	// "die N" and "preview N" are slot N's die and preview die; else any object by name.
	GameObject Find(string name)
	{
		string[] words = name.Split(' ');
		if (words.Length == 2 && (words[0] == "die" || words[0] == "preview"))
		{
			DieManager die = Dice().Find(d => d.ID.ToString() == words[1]);
			if (die == null) return null;
			return words[0] == "die" ? Part<DiePhysics>(die.transform).gameObject : Part<PreviewDie>(die.transform).gameObject;
		}
		return GameObject.Find(name);
	}

	static List<DieManager> Dice()
	{
		List<DieManager> dice = new List<DieManager>();
		GameObject parent = GameObject.Find("GameDiceObjects");
		if (parent == null) return dice;
		foreach (Transform t in parent.transform)
		{
			dice.Add(t.GetComponent<DieManager>());
		}
		return dice;
	}

	static T Part<T>(Transform t) where T : Component
	{
		foreach (Transform child in t)
		{
			T found = child.GetComponent<T>() ?? Part<T>(child);
			if (found != null) return found;
		}
		return null;
	}

	// The screen as text: uGUI objects, what OnGUI drew, each die slot, the table, camera and shaker.
	public string Show()
	{
		StringBuilder s = new StringBuilder("ui:");
		// the options panel is off the screen until its animation brings it in.
		Transform panel = GameObject.Find("OptionsPanel").transform;
		bool panelIn = panel.GetComponent<Animator>().lastTrigger == "PanelEnter";
		foreach (GameObject go in Engine.objects)
		{
			if (!panelIn && (go.transform == panel || go.transform.parent == panel)) continue;
			Text text = go.GetComponent<Text>();
			Image image = go.GetComponent<Image>();
			Button button = go.GetComponent<Button>();
			if (!go.activeInHierarchy || (text == null && image == null)) continue;
			s.Append(" | " + go.name);
			if (text != null) s.Append(" \"" + text.text + "\"");
			if (image != null && image.sprite != null) s.Append(" sprite " + image.sprite.name);
			if (button != null) s.Append(button.interactable ? " [button]" : " [greyed]");
		}
		s.AppendLine();
		foreach (GUI.Drawn d in GUI.drawn)
		{
			s.AppendLine("gui: " + d.kind + " " + d.style + (string.IsNullOrEmpty(d.text) ? "" : " \"" + d.text.Replace("\n", " / ") + "\"") + " " + d.rect);
		}
		foreach (DieManager die in Dice())
		{
			PreviewDie preview = Part<PreviewDie>(die.transform);
			s.AppendLine(string.Format("die {0}: {1} {2}{3} {4} {5} value {6} | preview{7}{8} value {9}", die.ID, die.DieType,
				die.DieEnabled ? "enabled" : "disabled", die.Explodes ? " explodes" : "", die.dieState,
				Part<DiePhysics>(die.transform).renderer.enabled ? "shown" : "hidden", die.GetDieValue(),
				preview.Locked ? " locked" : "", preview.Highlighted ? " highlighted" : "", preview.Value));
		}
		GameObject cam = GameObject.Find("Main Camera");
		s.AppendLine("board: " + GameObject.Find("Board").renderer.material.mainTexture + ", walls: " + GameObject.Find("Wall0").renderer.material.color);
		s.AppendLine("camera: " + cam.GetComponent<CamControl>().camState + " at " + cam.transform.position);
		s.AppendLine("shaker: " + (GameObject.Find("shaker").GetComponent<ShakerMover>().CanShake ? "can shake" : "put away"));
		return s.ToString();
	}
}
