/*
 * Builds the whole scene in code on an empty scene, as after Engine.Clear: the GUI object and its
 * scripts, camera, shaker, board, walls and themes, a uGUI canvas whose buttons call GUIManager
 * and DiceManager methods, and the prefabs and die selectors that DiceManager copies from. Objects
 * get the exact names that scripts pass to GameObject.Find, and fields are wired by plain
 * assignment. Prefabs leave the scene through Engine.MakePrefab and selectors start inactive, so
 * neither gets frames nor is found until copied or switched on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// What Unity's scene and prefabs would hold, built in code: the objects by the names that the
// scripts look up, their fields wired as in the inspector. Art and sounds are blank placeholders.
public static class SceneBuilder
{
	/// <summary>
	/// Appended to a selector's type code to name each choice model, such as D04Red or ConDime.
	/// </summary>
	static readonly string[] Colours = { "White", "Yellow", "Green", "Red", "Blue", "Black" };
	static readonly string[] Coins = { "Penny", "Nickle", "Dime", "Quarter" };
	/// <summary>
	/// One row per selector: type code, then the sides and values texts for DieSelectManager. Row
	/// order must match the selector fields set at the end of Build, row 0 going to
	/// D4SelectorObject and row 10 to ConSelectorObject.
	/// </summary>
	static readonly string[,] Selectors =
	{
		{ "D04", "4 sides", "1 to 4" }, { "D6D", "6 sides, dots", "1 to 6" }, { "D6N", "6 sides, numbers", "1 to 6" },
		{ "D08", "8 sides", "1 to 8" }, { "D10", "10 sides", "0 to 9" }, { "D11", "10 sides", "1 to 10" },
		{ "DT9", "10 sides, tens", "00 to 90" }, { "DT1", "10 sides, tens", "10 to 100" }, { "D12", "12 sides", "1 to 12" },
		{ "D20", "20 sides", "1 to 20" }, { "Con", "coin", "heads 1, tails 0" }
	};

	public static void Build(int seed)
	{
		// One skin is shared by GUIStuff and every DieSelectManager.
		GUISkin skin = new GUISkin();
		GameObject gui = new GameObject("GUIObject");
		GUIStuff stuff = gui.AddComponent<GUIStuff>();
		GUIManager manager = gui.AddComponent<GUIManager>();
		GameObject dice = new GameObject("DiceManager");
		DiceManager diceMgr = dice.AddComponent<DiceManager>();
		stuff.skin = skin;
		stuff.DiceMgr = dice;
		stuff.DebugText = "Debug build, seed " + seed;
		gui.AddComponent<GoogleServicesController>().guiObject = gui;

		GameObject cam = Place(new GameObject("Main Camera"), new Vector3(0f, 10f, -4f));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CamControl>().GuiObject = gui;
		// ClickScript sits on the camera because it takes CamControl and Camera from its own
		// object.
		cam.AddComponent<ClickScript>();
		GameObject shaker = Place(new GameObject("shaker"), new Vector3(0f, 2f, -3f));
		// The Collider is what Host's Press picks as the touched object when the shaker is tapped.
		shaker.AddComponent<Collider>();
		shaker.AddComponent<ShakerMover>();
		new GameObject("Board").AddComponent<Renderer>();
		for (int i = 0; i < 4; i++)
		{
			GameObject wall = new GameObject("Wall" + i);
			wall.tag = "wall";
			wall.AddComponent<Renderer>();
		}
		new GameObject("SelectMarker").AddComponent<Renderer>().enabled = false;
		// Each ThemeIndex equals its array position, since GetTheme indexes the array directly.
		new GameObject("ThemeManager").AddComponent<ThemeManager>().Themes = new[]
		{
			Theme(0, "Green Felt", new Color(0.1f, 0.5f, 0.2f), false),
			Theme(1, "Red Felt", new Color(0.6f, 0.1f, 0.1f), false),
			Theme(2, "Marble", new Color(0.9f, 0.9f, 0.9f), true)
		};
		new GameObject("GoogleAnalytics").AddComponent<GoogleAnalytics>();

		GameObject canvas = new GameObject("Canvas");
		manager.TipPanel = Ui("TipPanel", canvas, null, "Hold the shaker, shake, and let go to throw.");
		Ui("TipDone", manager.TipPanel, manager.TipPanelDoneClick);
		// Switched off only after its child TipDone exists, which then goes inactive with it
		// through activeInHierarchy.
		manager.TipPanel.SetActive(false);
		manager.OptionsCrumb = Ui("OptionsCrumb", canvas, manager.OptionsCrumbClick);
		GameObject panel = Ui("OptionsPanel", canvas);
		panel.AddComponent<Animator>();
		manager.OptionsPanelObj = panel;
		manager.OptionsTableSpriteObj = Ui("OptionsTableSprite", panel);
		// An empty string rather than null, so the object gets a Text and not an Image.
		manager.OptionsTableName = Ui("OptionsTableName", panel, null, string.Empty);
		manager.OptionsTableLeftButton = Ui("OptionsTableLeftButton", panel, manager.OptionsTableLeftButtonClick);
		manager.OptionsTableRightButton = Ui("OptionsTableRightButton", panel, manager.OptionsTableRightButtonClick);
		manager.OptionsTableDoneButton = Ui("OptionsTableDoneButton", panel, manager.OptionsDoneButtonClick);
		manager.ProVersOnlyText = Ui("ProVersOnlyText", panel, null, "This table is in the Pro version only");
		manager.ProVersOnlyText.SetActive(false);
		manager.ShakeSoundsSpeaker = Ui("ShakeSoundsSpeaker", panel, manager.ShakeSoundsClick);
		manager.CompSoundsSpeaker = Ui("CompSoundsSpeaker", panel, manager.CompleteSoundsClick);
		manager.SoundEnabledSprite = new Sprite { name = "SpeakerOn" };
		manager.SoundDisabledSprite = new Sprite { name = "SpeakerOff" };
		Ui("OptionsCancel", panel, manager.OptionsCancel);
		Ui("GetPro", panel, manager.LaunchProLink);
		Ui("Exit", canvas, manager.ShowClosingInterstitial);
		Ui("CloseScene", canvas, manager.ClosingScene);
		Ui("AddDie", canvas, diceMgr.StartNewEdit);
		manager.ModTextPanel = Ui("ModTextPanel", canvas);
		manager.ModTextObj = Ui("ModTextObj", manager.ModTextPanel, null, string.Empty);
		manager.ModTextObj.AddComponent<Animator>();
		manager.ModTextPanel.SetActive(false);
		manager.TotalText = Ui("TotalText", canvas, null, "?");
		manager.TotalText.AddComponent<Animator>();

		diceMgr.guiObject = gui;
		diceMgr.CompleteSound = new AudioClip { name = "RollComplete" };
		diceMgr.PreviewObjectsPosition = new Vector3(-3f, -10f, 0f);
		diceMgr.PreviewObjectsSpacing = 1f;
		// Exploder, DiePreview and GameDie become prefabs: they leave the scene and only their
		// copies run.
		diceMgr.ExploderObject = new GameObject("Exploder");
		diceMgr.ExploderObject.AddComponent<Detonator>();
		Engine.MakePrefab(diceMgr.ExploderObject);
		diceMgr.DiePreviewObject = new GameObject("DiePreview");
		// Parented before MakePrefab, so the camera leaves the scene with its parent and is copied
		// with it.
		new GameObject("Camera").AddComponent<Camera>().transform.parent = diceMgr.DiePreviewObject.transform;
		Engine.MakePrefab(diceMgr.DiePreviewObject);

		diceMgr.GameDieObject = new GameObject("GameDie");
		DieManager die = diceMgr.GameDieObject.AddComponent<DieManager>();
		// GameDie becomes a prefab before its die fields are set; those dice and previews are
		// separate prefabs, not its children, so every copy of GameDie points to the same ones.
		Engine.MakePrefab(diceMgr.GameDieObject);
		die.D4Die = Die("D4Die", 4, Faces(1, 4));
		die.D6DDie = Die("D6DDie", 6, Faces(1, 6));
		die.D6NDie = Die("D6NDie", 6, Faces(1, 6));
		die.D8Die = Die("D8Die", 8, Faces(1, 8));
		// The ten-sided dice differ in faces and maximum: D10Die has faces 0 to 9 and maximum 9,
		// D11Die 1 to 10, D1090Die 00 to 90 with maximum 90, and D10100Die 10 to 100.
		die.D10Die = Die("D10Die", 9, Faces(0, 9));
		die.D11Die = Die("D11Die", 10, Faces(1, 10));
		die.D1090Die = Die("D1090Die", 90, Faces(0, 9, 10, "00"));
		die.D10100Die = Die("D10100Die", 100, Faces(1, 10, 10));
		die.D12Die = Die("D12Die", 12, Faces(1, 12));
		die.D20Die = Die("D20Die", 20, Faces(1, 20));
		// The coin's faces are named Heads and Tails instead of numbers, with a maximum of 1.
		die.Coin = Die("Coin", 1, "Heads", "Tails");
		die.D4PreviewDie = Preview("D4PreviewDie");
		die.D6DPreviewDie = Preview("D6DPreviewDie");
		die.D6NPreviewDie = Preview("D6NPreviewDie");
		die.D8PreviewDie = Preview("D8PreviewDie");
		die.D10PreviewDie = Preview("D10PreviewDie");
		die.D11PreviewDie = Preview("D11PreviewDie");
		die.D1090PreviewDie = Preview("D1090PreviewDie");
		die.D10100PreviewDie = Preview("D10100PreviewDie");
		die.D12PreviewDie = Preview("D12PreviewDie");
		die.D20PreviewDie = Preview("D20PreviewDie");
		die.CoinPreview = Preview("CoinPreview");

		// Each selector after the first points back to the one before, which points forward to it;
		// the first has no PreviousSelector and the last no NextSelector.
		GameObject[] selectors = new GameObject[Selectors.GetLength(0)];
		for (int s = 0; s < selectors.Length; s++)
		{
			string type = Selectors[s, 0];
			selectors[s] = Place(new GameObject(type + "Selector"), new Vector3(0f, 1f, 2f));
			DieSelectManager select = selectors[s].AddComponent<DieSelectManager>();
			select.DiceManagerObject = dice;
			select.skin = skin;
			select.DieSides = Selectors[s, 1];
			select.DieValues = Selectors[s, 2];
			string[] kinds = type == "Con" ? Coins : Colours;
			for (int k = 0; k < kinds.Length; k++)
			{
				GameObject choice = Model(type + kinds[k]);
				choice.AddComponent<DieSelector>();
				choice.transform.parent = selectors[s].transform;
				// A grid three wide: x is k % 3 - 1 and z is k / 3 by integer division, so k = 0
				// sits at (-1, 0, 0), k = 4 at (0, 0, 1).
				choice.transform.localPosition = new Vector3(k % 3 - 1f, 0f, k / 3);
			}
			Ui("RemoveDie", selectors[s], diceMgr.RemoveDie);
			// Switched off after its children are added, so GameObject.Find skips it and its
			// scripts get no frames until it is activated.
			selectors[s].SetActive(false);
			if (s > 0)
			{
				select.PreviousSelector = selectors[s - 1];
				selectors[s - 1].GetComponent<DieSelectManager>().NextSelector = selectors[s];
			}
		}
		diceMgr.D4SelectorObject = selectors[0];
		diceMgr.D6DSelectorObject = selectors[1];
		diceMgr.D6NSelectorObject = selectors[2];
		diceMgr.D8SelectorObject = selectors[3];
		diceMgr.D10_0SelectorObject = selectors[4];
		diceMgr.D10_1SelectorObject = selectors[5];
		diceMgr.D10_90SelectorObject = selectors[6];
		diceMgr.D10_100SelectorObject = selectors[7];
		diceMgr.D12SelectorObject = selectors[8];
		diceMgr.D20SelectorObject = selectors[9];
		diceMgr.ConSelectorObject = selectors[10];
	}

	static GameObject Place(GameObject go, Vector3 position)
	{
		go.transform.position = position;
		return go;
	}

	static clsTheme Theme(int index, string name, Color color, bool proOnly)
	{
		return new clsTheme { ThemeIndex = index, ThemeName = name, ThemeTexture = new Texture2D(256, 256) { name = name }, ThemeColor = color, ProOnly = proOnly };
	}

	// A uGUI object: a button when it has a click, a text when it has one, else an image.
	static GameObject Ui(string name, GameObject parent, Action click = null, string text = null)
	{
		GameObject go = new GameObject(name);
		// Setting transform.parent keeps the world place, here the origin.
		go.transform.parent = parent.transform;
		// A click together with a text gives a Button and a Text but no Image.
		if (click != null)
		{
			go.AddComponent<Button>().onClick = click;
		}
		if (text != null)
		{
			go.AddComponent<Text>().text = text;
		}
		else
		{
			go.AddComponent<Image>();
		}
		return go;
	}

	static GameObject Model(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<Collider>();
		// Every model gets a Collider so it can be tapped, and its own texture.
		go.AddComponent<Renderer>().material.mainTexture = new Texture2D(512, 512) { name = "DiceTexture" };
		return go;
	}

	static GameObject Preview(string name)
	{
		GameObject go = Model(name);
		go.AddComponent<PreviewDie>();
		Engine.MakePrefab(go);
		return go;
	}

	static string[] Faces(int first, int last, int step = 1, string format = "0")
	{
		// Holds last - first + 1 values, each (first + i) * step formatted: Faces(1, 10, 10) gives
		// 10 to 100, and Faces(0, 9, 10, "00") starts with 00.
		string[] faces = new string[last - first + 1];
		for (int i = 0; i < faces.Length; i++)
		{
			faces[i] = ((first + i) * step).ToString(format);
		}
		return faces;
	}

	// A die: its faces, named by their values, placed evenly on a sphere round it.
	static GameObject Die(string name, int max, params string[] faces)
	{
		GameObject die = Model(name);
		// Kinematic bodies get no landing collision from the engine.
		die.AddComponent<Rigidbody>().isKinematic = true;
		DiePhysics physics = die.AddComponent<DiePhysics>();
		physics.MaxDieValue = max;
		physics.HitSound = new AudioClip { name = "DieHit" };
		for (int i = 0; i < faces.Length; i++)
		{
			// Heights step evenly from near 1 down to near -1, r is the circle radius at that
			// height, and each face turns a further fixed angle about the vertical axis. For six
			// faces, face 0 has y = 1 - 1/6 ≈ 0.83 and r ≈ 0.55; the final * 0.5 puts every face
			// 0.5 from the centre.
			float y = 1f - (2f * i + 1f) / faces.Length, r = (float)Math.Sqrt(1f - y * y), angle = i * 2.39996f;
			GameObject face = new GameObject(faces[i]);
			face.transform.parent = die.transform;
			face.transform.localPosition = new Vector3(r * (float)Math.Cos(angle), y, r * (float)Math.Sin(angle)) * 0.5f;
		}
		// The recursion also takes the face children out of the scene.
		Engine.MakePrefab(die);
		return die;
	}
}
