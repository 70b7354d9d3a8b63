/*
 * Drives the game the way a user would, by sending typed commands through Host.Do and checking the
 * text that comes back, with one test per job. That text is the echoed command, everything printed
 * while the command ran, and then Host.Show's screen. Start builds a host with chosen preferences.
 * Roll taps the shaker and waits. Slot and Value pull one die slot's fields out of a screen, and
 * Saved reads the stored dice set directly. Each test begins with a new Host, whose constructor
 * clears preferences, and a restart, which rebuilds the scene.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine stand-in is one static scene: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of the design, through example/'s scene and host, as a user types it.
public class JobTests
{
	/// <summary>
	/// Six slots joined by '-', each written as type&amp;enabled&amp;explodes, as the bomb and
	/// selector tests below show by flipping the third and second fields; only the first two dice
	/// start enabled.
	/// </summary>
	internal const string DefaultSet = "D6DWhite&True&False-D6DWhite&True&False-D6DWhite&False&False-D6DWhite&False&False-D6DWhite&False&False-D6DWhite&False&False";

	// A new install, started, with the tip dismissed; a saved dice set if one is given.
	internal static Host Start(int seed = 1, string dice = null)
	{
		// Preferences must be set after this line, because the constructor clears them all, and
		// before the restart that reads them.
		Host host = new Host(seed);
		PlayerPrefs.SetInt("tshown", 1);
		if (dice != null) PlayerPrefs.SetString("expdieload", dice);
		host.Do("restart");
		return host;
	}

	/// <summary>
	/// A tap is one press frame and one release frame; the default three seconds is 150 frames at
	/// the fixed 0.02 s step.
	/// </summary>
	internal static string Roll(Host host, double seconds = 3)
	{
		host.Do("tap shaker");
		return host.Do("wait " + seconds);
	}

	// Groups: 1 type, 2 enabled, 3 explodes, 4 state, 5 shown, 6 value, 7 locked, 8 highlighted, 9 preview value.
	internal static GroupCollection Slot(string screen, int id)
	{
		// Optional groups 3, 7 and 8 match an empty string when absent, so tests compare them with
		// "" or with the word and its leading space; group 0 is the whole slot line.
		Match m = Regex.Match(screen, "die " + id + @": (\S+) (\w+)( explodes)? (\w+) (\w+) value (\d+) \| preview( locked)?( highlighted)? value (\d+)");
		Assert.True(m.Success, "no slot " + id + " in\n" + screen);
		return m.Groups;
	}

	internal static int Value(string screen, int id)
	{
		return int.Parse(Slot(screen, id)[6].Value);
	}

	internal static string Saved()
	{
		// Null when nothing is stored.
		return PlayerPrefs.GetString("expdieload", null);
	}

	[Fact]
	public void StartLoadsTheDefaultSetThemesTheTableShowsAdsAndTheTipOnce()
	{
		// Uses new Host instead of Start, so the tip flag is unset and no dice set is stored, as
		// on a first launch; the second restart keeps preferences, so the tip does not return.
		Host host = new Host(1);
		string screen = host.Do("restart");
		Assert.Equal(DefaultSet, Saved());
		// Group 0 holds the whole match, so this one check covers type, enabled flag and state
		// together.
		Assert.Contains("D6DWhite enabled Staging", Slot(screen, 1)[0].Value);
		Assert.Contains("D6DWhite disabled", Slot(screen, 5)[0].Value);
		Assert.Contains("board: Green Felt, walls: RGBA(0.100, 0.500, 0.200, 1.000)", screen);
		Assert.Contains("banner ad BANNER_AD_UNIT_ID: loaded, shown", screen);
		Assert.Contains("interstitial ad INTERSTITIAL_AD_UNIT_ID: loaded", screen);
		Assert.Contains("AndroidJavaObject com.dravenix.googleplugin.AdsPlayer.Init()", screen);
		Assert.Contains("analytics screen: Main Scene", screen);
		Assert.Contains("TipPanel", screen);
		Assert.DoesNotContain("TipPanel", host.Do("restart"));
	}

	[Fact]
	public void TipPanelBlocksTheShakerUntilDone()
	{
		Host host = new Host(1);
		host.Do("restart");
		// While the tip is up, the tap leaves the first die Staging and the options crumb
		// unlisted.
		string screen = host.Do("tap shaker");
		Assert.Equal("Staging", Slot(screen, 0)[4].Value);
		Assert.DoesNotContain("OptionsCrumb", screen);
		screen = host.Do("tap TipDone");
		Assert.DoesNotContain("TipPanel", screen);
		Assert.Contains("OptionsCrumb [button]", screen);
		Assert.Equal("Shaking", Slot(host.Do("tap shaker"), 0)[4].Value);
	}

	[Fact]
	public void RollThrowsTheEnabledDiceAndTotalsThem()
	{
		Host host = Start();
		// Held across a second of frames, the shaker reads as put away; values are read after
		// release and three more seconds.
		host.Do("press shaker");
		Assert.Contains("shaker: put away", host.Do("wait 1"));
		host.Do("release");
		string screen = host.Do("wait 3");
		int first = Value(screen, 0), second = Value(screen, 1);
		Assert.InRange(first, 1, 6);
		Assert.InRange(second, 1, 6);
		// The preview value, group 9, must equal the thrown die's value.
		Assert.Equal(first, int.Parse(Slot(screen, 0)[9].Value));
		Assert.Contains("TotalText \"" + (first + second) + "\"", screen);
		// Slot 2 is disabled in the default set, so it stays Staging and only slots 0 and 1 count
		// toward the total.
		Assert.Equal("Staging", Slot(screen, 2)[4].Value);
		Assert.Contains("analytics screen: 2 Dice Thrown", screen);
		Assert.Contains("sound: DieHit", screen);
		Assert.Contains("sound: RollComplete", screen);
		Assert.Contains("shaker: can shake", screen);
	}

	[Fact]
	public void ExplodingDieAddsItsMaximumAndIsRolledAgain()
	{
		// With seed 9 the first throw of die 0 shows 6, its maximum, which the assertions below
		// need.
		Host host = Start(9);
		host.Do("tap preview 0");
		host.Do("wait 0.5");
		host.Do("tap bomb");
		host.Do("wait 0.5");
		string screen = Roll(host, 1);
		Assert.Contains("explosion at", screen);
		Assert.Contains("ModTextObj \"6 !\"", screen);
		// One second in, the exploded die is already Shaking again instead of settled.
		Assert.Equal("Shaking", Slot(screen, 0)[4].Value);
		screen = host.Do("wait 5");
		int again = int.Parse(Slot(screen, 0)[9].Value);
		Assert.InRange(again, 1, 5);
		// The slot keeps the 6 and adds the re-roll shown in its preview, so a re-roll of 4 gives
		// 10, and the total adds slot 1 on top.
		Assert.Equal(6 + again, Value(screen, 0));
		Assert.Contains("TotalText \"" + (6 + again + Value(screen, 1)) + "\"", screen);
	}

	[Fact]
	public void LockedDieSitsOutTheNextRollAndKeepsItsValue()
	{
		// die 0 rolls its highest; set to explode and locked, it does not explode in the next roll.
		Host host = Start(5);
		int kept = Value(Roll(host), 0);
		Assert.Equal(6, kept);
		host.Do("tap preview 0");
		host.Do("tap bomb");
		host.Do("wait 1");
		host.Do("tap preview 0");
		string screen = host.Do("tap lockimage");
		// Locking takes effect at once: the state is Locked and group 7 is set.
		Assert.Equal("Locked", Slot(screen, 0)[4].Value);
		Assert.Equal(" locked", Slot(screen, 0)[7].Value);
		host.Do("wait 1");
		// A tap is only two frames, so these states are read as the roll starts: the locked die
		// stays Locked while slot 1 shakes.
		screen = host.Do("tap shaker");
		Assert.Equal("Locked", Slot(screen, 0)[4].Value);
		Assert.Equal("Shaking", Slot(screen, 1)[4].Value);
		screen = host.Do("wait 3");
		// Although die 0 was set to explode, being locked it neither explodes nor changes value,
		// and its die stays hidden.
		Assert.DoesNotContain("explosion", screen);
		Assert.Equal(kept, Value(screen, 0));
		Assert.Equal("hidden", Slot(screen, 0)[5].Value);
		Assert.Contains("TotalText \"" + (kept + Value(screen, 1)) + "\"", screen);
	}

	[Fact]
	public void DieOptionsFlyTheCameraOverTheDieAndShowItsButtons()
	{
		Host host = Start();
		// The highlight, the put-away shaker and the option buttons appear on the tap itself; the
		// camera needs the following 0.5 s, or 25 frames, to reach its place above the die.
		string screen = host.Do("tap preview 1");
		Assert.Equal(" highlighted", Slot(screen, 1)[8].Value);
		Assert.Contains("shaker: put away", screen);
		Assert.Contains("gui: Label dielabel \"D6D\"", screen);
		Assert.Contains("gui: Button lockimage", screen);
		Assert.Contains("gui: Button bomb", screen);
		Assert.Contains("gui: Button gear", screen);
		Assert.Contains("camera: Showing at (0.0, 5.0, 0.0)", host.Do("wait 0.5"));

		// On a disabled slot, lock and bomb are drawn as labels that cannot be tapped, while gear
		// stays a button.
		host = Start();
		screen = host.Do("tap preview 2");
		Assert.Contains("gui: Label disabledlock", screen);
		Assert.Contains("gui: Label bombdisabled", screen);
		Assert.Contains("gui: Button gear", screen);
	}

	[Fact]
	public void BombSwitchesExplodingAndSavesIt()
	{
		Host host = Start();
		host.Do("tap preview 1");
		string screen = host.Do("tap bomb");
		Assert.Equal(" explodes", Slot(screen, 1)[3].Value);
		// Only the second entry's explodes field flips.
		Assert.StartsWith("D6DWhite&True&False-D6DWhite&True&True-", Saved());
		host.Do("wait 1");
		host.Do("tap preview 1");
		// A second bomb tap flips it back, and the saved string equals the default again.
		Assert.Equal("", Slot(host.Do("tap bomb"), 1)[3].Value);
		Assert.Equal(DefaultSet, Saved());
	}

	[Fact]
	public void EditChangesTheDieAndSavesIt()
	{
		Host host = Start();
		host.Do("tap preview 0");
		string screen = host.Do("tap gear");
		Assert.Contains("analytics screen: Editor", screen);
		Assert.Contains("gui: Label selectinfo \"6 sides, dots / 1 to 6\"", screen);
		Assert.Contains("gui: Button checkmark", screen);
		// The marker is checked through the scene object itself, and its x follows whichever die
		// is chosen.
		GameObject marker = GameObject.Find("SelectMarker");
		Assert.True(marker.renderer.enabled);
		Assert.Equal(GameObject.Find("D6DWhite").transform.position.x, marker.transform.position.x);
		host.Do("tap D6DRed");
		Assert.Equal(GameObject.Find("D6DRed").transform.position.x, marker.transform.position.x);
		screen = host.Do("tap checkmark");
		Assert.Equal("D6DRed", Slot(screen, 0)[1].Value);
		Assert.DoesNotContain("selectinfo", screen);
		Assert.StartsWith("D6DRed&True&False-D6DWhite&True&False-", Saved());
		// The restart rebuilds the dice from the saved set, so the new type survives.
		Assert.Equal("D6DRed", Slot(host.Do("restart"), 0)[1].Value);
	}

	[Fact]
	public void SelectorDisablesTheDieAndSavesIt()
	{
		Host host = Start();
		host.Do("tap preview 1");
		host.Do("tap gear");
		// Disabling closes the selector and hands the shaker back.
		string screen = host.Do("tap disabledie");
		Assert.Equal("disabled", Slot(screen, 1)[2].Value);
		Assert.Contains("shaker: can shake", screen);
		Assert.StartsWith("D6DWhite&True&False-D6DWhite&False&False-", Saved());
	}

	[Fact]
	public void AddDieAddsTheChosenDieAndRemoveDieTakesOneOut()
	{
		Host host = Start();
		host.Do("tap AddDie");
		host.Do("tap D6DBlue");
		string screen = host.Do("tap checkmark");
		// The added die becomes a seventh slot, id 6.
		Assert.Equal("D6DBlue", Slot(screen, 6)[1].Value);
		Assert.Equal("enabled", Slot(screen, 6)[2].Value);
		Assert.Equal(DefaultSet + "-D6DBlue&True&False", Saved());
		host.Do("wait 0.5");
		host.Do("tap preview 1");
		host.Do("tap gear");
		host.Do("wait 0.1");
		// RemoveDie drops the slot being edited, slot 1, not the last one: one D6DWhite&True&False
		// entry is gone, the later entries move up and no slot 6 remains.
		screen = host.Do("tap RemoveDie");
		Assert.DoesNotContain("die 6:", screen);
		Assert.Equal("D6DWhite&True&False-D6DWhite&False&False-D6DWhite&False&False-D6DWhite&False&False-D6DWhite&False&False-D6DBlue&True&False", Saved());
	}

	[Fact]
	public void OptionsPanelBrowsesThemesAndSavesTheChosenTable()
	{
		Host host = Start();
		// Show leaves out the panel's objects until its animator's last trigger is PanelEnter, so
		// this tap is what makes the theme controls appear.
		string screen = host.Do("tap OptionsCrumb");
		Assert.Contains("animator OptionsPanel: PanelEnter", screen);
		Assert.Contains("OptionsTableName \"Green Felt\"", screen);
		// An arrow absent from the ui list with a bracket is hidden; Green Felt is the first
		// theme, so there is no left arrow.
		Assert.DoesNotContain("OptionsTableLeftButton [", screen);
		host.Do("tap OptionsTableRightButton");
		// Two steps right go from index 0 through index 1 to Marble at index 2, the last theme.
		screen = host.Do("tap OptionsTableRightButton");
		Assert.Contains("OptionsTableSprite sprite Marble", screen);
		Assert.DoesNotContain("OptionsTableRightButton [", screen);
		// Marble needs the Pro version, which AppManager.ProVersion never reports, so Done is
		// greyed; tapping it changes nothing, since Host.Release only calls onClick on
		// interactable buttons.
		Assert.Contains("OptionsTableDoneButton [greyed]", screen);
		Assert.Contains("ProVersOnlyText", screen);
		Assert.Contains("board: Green Felt", host.Do("tap OptionsTableDoneButton"));
		// One step left is index 1, Red Felt, which Done then applies to the board and the walls.
		screen = host.Do("tap OptionsTableLeftButton");
		Assert.Contains("OptionsTableDoneButton [button]", screen);
		Assert.DoesNotContain("ProVersOnlyText", screen);
		screen = host.Do("tap OptionsTableDoneButton");
		Assert.Contains("animator OptionsPanel: PanelLeave", screen);
		Assert.Contains("board: Red Felt, walls: RGBA(0.600, 0.100, 0.100, 1.000)", screen);
		Assert.Contains("board: Red Felt", host.Do("restart"));

		host.Do("tap OptionsCrumb");
		host.Do("tap OptionsTableLeftButton");
		// Cancel after browsing keeps the applied theme, and the stored index stays 1.
		Assert.Contains("board: Red Felt", host.Do("tap OptionsCancel"));
		Assert.Equal(1, PlayerPrefs.GetInt("theme", 0));
	}

	[Fact]
	public void SpeakersSwitchTheSoundsAndSaveThem()
	{
		Host host = Start();
		host.Do("tap OptionsCrumb");
		host.Do("tap ShakeSoundsSpeaker");
		string screen = host.Do("tap CompSoundsSpeaker");
		Assert.Contains("ShakeSoundsSpeaker sprite SpeakerOff", screen);
		Assert.Contains("CompSoundsSpeaker sprite SpeakerOff", screen);
		host.Do("tap OptionsCancel");
		screen = Roll(host);
		Assert.Contains("TotalText \"" + (Value(screen, 0) + Value(screen, 1)) + "\"", screen);
		// With both speakers off, the roll prints no sound line at all, yet it still totals.
		Assert.DoesNotContain("sound:", screen);
		host.Do("restart");
		// The shake setting is a stored preference, so it survives the restart.
		Assert.Contains("ShakeSoundsSpeaker sprite SpeakerOff", host.Do("tap OptionsCrumb"));
		host.Do("tap ShakeSoundsSpeaker");
		host.Do("tap OptionsCancel");
		screen = Roll(host);
		Assert.Contains("sound: DieHit", screen);
		// With shake sound back on and completion sound still off, only the hit sound plays.
		Assert.DoesNotContain("sound: RollComplete", screen);
	}

	[Fact]
	public void ExitShowsTheClosingInterstitialThenQuits()
	{
		Host host = Start();
		string screen = host.Do("tap Exit");
		// The order is checked as one block; \r is stripped so that platform line endings from
		// Console.WriteLine don't break the match.
		Assert.Contains("banner ad BANNER_AD_UNIT_ID: hidden\nbanner ad BANNER_AD_UNIT_ID: destroyed\ninterstitial ad INTERSTITIAL_AD_UNIT_ID: shown, closed\ninterstitial ad INTERSTITIAL_AD_UNIT_ID: destroyed\nApplication.Quit", screen.Replace("\r", ""));
		// Application.Quit sets the engine's quit flag, which also ends Host.Main's read loop.
		Assert.True(host.Quit);

		host = Start();
		Assert.Contains("banner ad BANNER_AD_UNIT_ID: destroyed", host.Do("tap CloseScene"));
	}

	[Fact]
	public void GetProOpensTheProAppsStorePage()
	{
		Host host = Start();
		host.Do("tap OptionsCrumb");
		Assert.Contains("open URL: https://play.google.com/store/apps/details?id=com.dravenix.real3ddicepro", host.Do("tap GetPro"));
	}

	[Fact]
	public void DebugTextShowsUntilTheNextRollEnds()
	{
		Host host = Start();
		// The box names the seed the scene was built with, and a finished roll removes it.
		Assert.Contains("gui: Box debugtext \"Debug build, seed 1\"", host.Do("wait 0.1"));
		Assert.DoesNotContain("debugtext", Roll(host));
	}
}
