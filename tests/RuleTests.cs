/*
 * Checks the narrower rules the jobs depend on: parsing a saved dice set, counting a die's value
 * from the face that lies highest, scoring a coin, the selector's checkmark and arrows, camera
 * zoom and pan, and when taps are ignored. It reuses JobTests' helpers through the static import.
 * TopFace reads the scene's transforms instead of the screen text, so a counted value can be
 * checked against where the die's faces actually lie.
 */
using UnityEngine;
using Xunit;
using static JobTests;

// The rules that the jobs rest on, where a fault would hide.
public class RuleTests
{
	// The face of slot N's die that is highest, as a person would read it off the table.
	static string TopFace(int slot)
	{
		string top = null;
		// Starting at float.MinValue lets the first face win; null comes back if no slot has that
		// ID.
		float highest = float.MinValue;
		foreach (Transform manager in GameObject.Find("GameDiceObjects").transform)
		{
			if (manager.GetComponent<DieManager>().ID != slot) continue;
			foreach (Transform die in manager)
			{
				// Only the child carrying DiePhysics holds the faces; the preview under the same
				// manager is skipped.
				if (die.GetComponent<DiePhysics>() == null) continue;
				foreach (Transform face in die)
				{
					// Each face child is named for its value, such as "20" or "Heads", so the
					// highest one names the face that is up.
					if (face.position.y > highest)
					{
						highest = face.position.y;
						top = face.name;
					}
				}
			}
		}
		return top;
	}

	[Fact]
	public void LoadDiceTakesMissingOrUnreadableFieldsAsFalseAndAnEmptySetAsTheDefault()
	{
		// D20Red has no flags, and yes and no are not booleans, so both load as disabled and not
		// exploding; with three entries there is no slot 3.
		string screen = Start(1, "D20Red-D12Blue&yes&no-D04Green&True&True").Do("wait 0.1");
		Assert.Equal("D20Red disabled", Slot(screen, 0)[1].Value + " " + Slot(screen, 0)[2].Value);
		Assert.Equal("D12Blue disabled", Slot(screen, 1)[1].Value + " " + Slot(screen, 1)[2].Value);
		Assert.Equal("", Slot(screen, 1)[3].Value);
		Assert.Equal("D04Green enabled explodes", Slot(screen, 2)[1].Value + " " + Slot(screen, 2)[2].Value + Slot(screen, 2)[3].Value);
		Assert.DoesNotContain("die 3:", screen);

		// An empty string is not null, so Start stores it, and loading it gives the six default
		// slots.
		screen = Start(1, "").Do("wait 0.1");
		Assert.Equal("D6DWhite enabled", Slot(screen, 1)[1].Value + " " + Slot(screen, 1)[2].Value);
		Assert.Equal("D6DWhite disabled", Slot(screen, 5)[1].Value + " " + Slot(screen, 5)[2].Value);
	}

	[Fact]
	public void NumberedDieCountsTheFaceThatIsUp()
	{
		Host host = Start(1, "D1090Black&True&False-D20Red&True&False");
		string screen = Roll(host);
		Assert.Equal(int.Parse(TopFace(0)), Value(screen, 0));
		Assert.Equal(int.Parse(TopFace(1)), Value(screen, 1));
		Assert.Contains("TotalText \"" + (Value(screen, 0) + Value(screen, 1)) + "\"", screen);
	}

	[Fact]
	public void CoinCountsHeadsOneAndTailsZeroShownAsQuestionMark()
	{
		Host host = Start(1, "ConPenny&True&False");
		string seen = string.Empty;
		// Six rolls from seed 1 are expected to show both faces; tails counts 0, and the total
		// shows "?" instead.
		for (int i = 0; i < 6; i++)
		{
			string screen = Roll(host);
			bool heads = TopFace(0) == "Heads";
			Assert.Equal(heads ? 1 : 0, Value(screen, 0));
			Assert.Contains(heads ? "TotalText \"1\"" : "TotalText \"?\"", screen);
			seen += TopFace(0);
		}
		Assert.Contains("Heads", seen);
		Assert.Contains("Tails", seen);
	}

	[Fact]
	public void OkIsGreyedUntilADieIsChosenInThisSelector()
	{
		Host host = Start();
		host.Do("tap AddDie");
		string screen = host.Do("tap checkmark");
		// Until a die is chosen the checkmark is drawn as a label, so Host finds no button to tap.
		Assert.Contains("nothing to tap: checkmark", screen);
		Assert.Contains("gui: Label checkmarkdisabled", screen);
		Assert.False(GameObject.Find("SelectMarker").renderer.enabled);
		Assert.Contains("gui: Button checkmark", host.Do("tap D6DRed"));
		// Paging away from the chosen die greys the checkmark and hides the marker again; nothing
		// is saved.
		screen = host.Do("tap rightarrow");
		Assert.Contains("selectinfo \"6 sides, numbers", screen);
		Assert.Contains("gui: Label checkmarkdisabled", screen);
		Assert.False(GameObject.Find("SelectMarker").renderer.enabled);
		Assert.Equal(DefaultSet, Saved());
	}

	[Fact]
	public void SelectorArrowsStopAtTheEndsAndKeepTheEditedDieMarked()
	{
		Host host = Start(1, "D04White&True&False-ConDime&True&False");
		host.Do("tap preview 0");
		string screen = host.Do("tap gear");
		// D04White sits on the first page, so there is no left arrow; coins sit on the last page,
		// so there is no right arrow.
		Assert.Contains("selectinfo \"4 sides", screen);
		Assert.DoesNotContain("leftarrow", screen);
		screen = host.Do("tap rightarrow");
		Assert.Contains("selectinfo \"6 sides, dots", screen);
		Assert.Contains("gui: Label checkmarkdisabled", screen);
		// Returning to the edited die's page makes the checkmark a button again and shows the
		// marker.
		screen = host.Do("tap leftarrow");
		Assert.Contains("gui: Button checkmark", screen);
		Assert.True(GameObject.Find("SelectMarker").renderer.enabled);

		host.Do("restart");
		host.Do("tap preview 1");
		screen = host.Do("tap gear");
		Assert.Contains("selectinfo \"coin", screen);
		Assert.Contains("gui: Button leftarrow", screen);
		Assert.DoesNotContain("rightarrow", screen);
	}

	[Fact]
	public void CameraOverADieZoomsInThreeStepsAndPansWithinItsBounds()
	{
		Host host = Start();
		host.Do("tap preview 0");
		host.Do("wait 0.5");
		Transform cam = Camera.main.transform;
		Assert.Equal(5f, cam.position.y);
		foreach (float step in new[] { 3f, 2f, 4f })
		{
			// Two taps on the board make a double tap, and each double tap steps the height, here
			// from 5 to 3, then 2, then 4.
			host.Do("tap Board");
			host.Do("tap Board");
			host.Do("wait 0.5");
			Assert.Equal(step, cam.position.y);
		}
		// a slower camera, as the scene may set it, shows the zoom and the way back moving.
		cam.GetComponent<CamControl>().speed = 1f;
		host.Do("tap Board");
		host.Do("tap Board");
		// Two taps are only four frames, so the slower camera is caught between heights on its way
		// from 4 toward 3.
		Assert.InRange(cam.position.y, 3.1f, 3.9f);
		host.Do("wait 0.5");
		host.Do("press Board");
		// The test expects eight 200-pixel drags to leave x near its bound while z stays 0, and
		// ten downward drags to move z to about 13.
		for (int i = 0; i < 8; i++) host.Do("drag 200 200");
		Assert.InRange(cam.position.x, -6.7f, -5f);
		Assert.Equal(0f, cam.position.z);
		for (int i = 0; i < 10; i++) host.Do("drag 0 -200");
		Assert.InRange(cam.position.z, 12f, 14.01f);
		host.Do("release");
		// Leaving the die options flies the camera back: just after the tap x has barely moved,
		// and a second later the camera is Idle.
		host.Do("tap bomb");
		Assert.InRange(cam.position.x, -6.7f, -4.5f);
		Assert.Contains("camera: Idle at (0.0, 10.0, -4.0)", host.Do("wait 1"));
	}

	[Fact]
	public void TapOnADieLocksItOnlyWhileTheCameraIsOverIt()
	{
		Host host = Start();
		Roll(host);
		// While the camera is idle, tapping the die does not lock it.
		Assert.Equal("Showing", Slot(host.Do("tap die 0"), 0)[4].Value);
		host.Do("tap preview 0");
		host.Do("wait 0.5");
		// Over the die, a tap locks and hides it, and the lock button undoes both.
		string screen = host.Do("tap die 0");
		Assert.Equal("Locked", Slot(screen, 0)[4].Value);
		Assert.Equal("hidden", Slot(screen, 0)[5].Value);
		screen = host.Do("tap lockimage");
		Assert.Equal("Showing", Slot(screen, 0)[4].Value);
		Assert.Equal("shown", Slot(screen, 0)[5].Value);
	}

	[Fact]
	public void ShakerAndPreviewsIgnoreTapsWhileAPanelOrSelectorIsOpen()
	{
		Host host = Start();
		host.Do("tap OptionsCrumb");
		// With the options panel open, tapping the shaker changes nothing.
		string screen = host.Do("tap shaker");
		Assert.Equal("Staging", Slot(screen, 0)[4].Value);
		Assert.Contains("shaker: can shake", screen);
		host.Do("tap OptionsCancel");
		host.Do("tap AddDie");
		// With the selector open, the shaker and the previews ignore taps: nothing is highlighted
		// and the camera stays Idle.
		Assert.Equal("Staging", Slot(host.Do("tap shaker"), 0)[4].Value);
		screen = host.Do("tap preview 0");
		Assert.Equal("", Slot(screen, 0)[8].Value);
		Assert.Contains("camera: Idle", screen);
	}
}
