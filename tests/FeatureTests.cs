/*
 * Plays scripted games under A/B cohorts and checks what each feature shows or changes. Start.Game
 * begins a game for a cohort, optionally on a data folder kept from an earlier start, and returns
 * that folder. Start.Type then runs script lines (call, stick, wait, show) in order against the
 * current game, and a show line makes it return screen text that the asserts search. Tests that
 * need state across starts pass the returned folder back into the next Start.Game. Capture and
 * SelfKill are chained so that a game ends after a counted capture with the player dead and back
 * home.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The A/B features (maps, pokedex, levels, feedback texts, speed/zoom/frame rate).
public class FeatureTests
{
	// From a fresh start with the default seed: out of the zone and back, capturing land
	static readonly string[] Capture = new[] { "call GameManager.Play" }.Concat(Start.CaptureLoop).ToArray();
	// Then out again and across its own trail: dead; the revive refused; the game over; home
	static readonly string[] SelfKill = { "stick 0 -1", "wait 0.9", "stick 1 0", "wait 0.3", "stick 0 1", "wait 0.3",
		"stick -1 0", "wait 2.5", "call GameManager.DismissRewardedVideo", "wait 1", "call UIManager.ReturnHome", "wait 1" };

	/// <summary>
	/// Looked up on each read, so it follows whichever game is current; it can be null, which the
	/// maps test checks before relying on it.
	/// </summary>
	static Player Human { get { return ZoneManager.instance.GetPlayerByID(1); } }

	/// <summary>
	/// One whole game, capture then death and return home, so that game's end leaves its effects in
	/// the data folder, which is returned for the next start.
	/// </summary>
	static string PlayOneGame(string cohort, string data = null)
	{
		data = Start.Game(cohort: cohort, data: data);
		Start.Type(Capture);
		Start.Type(SelfKill);
		return data;
	}

	[Fact]
	public void MapsListLockedLevelsUntilUnlockPopUpMovesToTheNext()
	{
		Start.Game(cohort: "Maps");
		// Slot 1 is selected while locked, which is why the list stays open and the playground
		// keeps the first level's radius of 40.
		string list = Start.Type("wait 0.5", "call UIManager.ShowLevelList", "call LevelListSlot[1].Select", "show");
		Assert.Contains("panels: Home, LevelList", list);
		Assert.Contains("LevelNumber: 3", list);
		// With only the first level open, exactly two slot lines read as locked.
		Assert.Equal(2, list.Split('\n').Count(l => l.StartsWith("LevelLock: LOCKED")));
		Assert.Equal(40, Playground.Instance.Radius);

		// a game reaching 25% on level 1 (the start's call stands in for a big capture)
		string home = Start.Type("call UIManager.HideLevelList", "call GameManager.SetBestScore 25", "call UIManager.ReturnHome", "wait 1", "show");
		// A best of 25% reached on the current level makes the return home offer the unlock panel.
		Assert.Contains("panels: Home, MapUnlock", home);

		// Closing the unlock panel moves play to the next level: its own best starts at 0.00%, the
		// playground grows from 40 to 60 and nine players are placed.
		string next = Start.Type("call UIManager.HideMapUnlock", "wait 1", "show");
		Assert.Contains("panels: Home\n", next);
		Assert.Contains("BestScore: 0.00%", next);
		Assert.Equal(60, Playground.Instance.Radius);
		Assert.Equal(9, ZoneManager.instance.GetNbPlayers());

		// Right after Play the camera is at size 25; a second later the human exists and the
		// camera has settled to CameraMinSize, compared to one decimal place.
		Start.Type("call GameManager.Play", "wait 0.5");
		Assert.Equal(25, Camera.main.orthographicSize);
		Start.Type("wait 1");
		Assert.NotNull(Human);
		Assert.Equal(GameManager.instance.CameraMinSize, Camera.main.orthographicSize, 1);
	}

	[Fact]
	public void MapsLevelUnlocksAtTwentyFivePercentAndKeepsItsOwnBest()
	{
		string data = Start.Game(cohort: "Maps");
		// 24.9 is just under the 25% threshold, so no unlock panel appears and selecting slot 1
		// still leaves radius 40.
		Start.Type("wait 0.5", "call GameManager.SetBestScore 24.9", "call UIManager.ReturnHome", "wait 1", "call UIManager.ShowLevelList");
		Assert.False(UIManager.Instance.references.MapUnlockPanel.activeSelf);
		Start.Type("call LevelListSlot[1].Select");
		Assert.Equal(40, Playground.Instance.Radius);

		// At exactly 25 the threshold is met, so one fewer slot is locked than the two seen at the
		// start.
		string list = Start.Type("call GameManager.SetBestScore 25", "call UIManager.ShowLevelList", "show");
		Assert.Single(list.Split('\n'), l => l.StartsWith("LevelLock: LOCKED"));
		string second = Start.Type("call LevelListSlot[1].Select", "wait 1", "show");
		Assert.Contains("BestScore: 0.00%", second);
		Assert.Equal(60, Playground.Instance.Radius);

		// the selected level and each level's best are kept across starts
		Start.Game(cohort: "Maps", data: data);
		// The new start on the same folder opens on the second level (radius 60); going back to
		// slot 0 shows its 25.00% and radius 40.
		Assert.Equal(60, Playground.Instance.Radius);
		string first = Start.Type("wait 0.5", "call UIManager.ShowLevelList", "call LevelListSlot[0].Select", "wait 1", "show");
		Assert.Contains("BestScore: 25.00%", first);
		Assert.Equal(40, Playground.Instance.Radius);
	}

	[Fact]
	public void PokedexListsTheEndShapeOfAGameWithACaptureAcrossStarts()
	{
		// A new start on the played game's folder, so the Pokedex reads only what that game saved.
		string data = PlayOneGame("Pokedex");
		Start.Game(cohort: "Pokedex", data: data);
		string screen = Start.Type("wait 0.5", "call UIManager.ShowPokedex", "wait 0.1", "show");
		Assert.Contains("panels: Home, Pokedex", screen);
		// Exactly one picture, sized half the screen width.
		Image picture = Assert.Single(Pictures());
		Assert.Equal(Screen.width / 2, picture.sprite.texture.width);

		// reopening and hiding free the pictures' sprites and textures
		Sprite first = picture.sprite;
		Start.Type("call UIManager.ShowPokedex", "wait 0.1");
		Sprite second = Assert.Single(Pictures()).sprite;
		Start.Type("call UIManager.HidePokedex", "wait 0.1");
		// Each == null holds only once that object has been destroyed, so this checks that both
		// the first and the reopened sprites and their textures were freed.
		Assert.True(first == null && first.texture == null && second == null && second.texture == null);
	}

	[Fact]
	public void PokedexShowsNewestFirstAndKeepsOnlyTheNewest()
	{
		string data = PlayOneGame("Pokedex");
		// The first game left exactly one screenshot; overwriting it with a 2×2 PNG makes it
		// recognisable by its width of 2 against the new ones, which are half the screen wide.
		string oldest = Directory.GetFiles(Path.Combine(data, "screenshots")).Single();
		var mark = new Texture2D(2, 2);
		File.WriteAllBytes(oldest, mark.EncodeToPNG());

		// Lets the clock reach a new second so the second game's screenshot gets its own name
		// instead of replacing the marked file.
		NextSecond();
		PlayOneGame("Pokedex", data);
		Start.Type("call UIManager.ShowPokedex", "wait 0.1");
		// Newest first: the new game's picture (Screen.width / 2) comes before the marked 2-pixel
		// one.
		Assert.Equal(new[] { Screen.width / 2, 2 }, Pictures().Select(p => p.sprite.texture.width));

		NextSecond();
		Start.Game(cohort: "Pokedex", data: data);
		// Lowered to 2 after the start, so the third game's screenshot makes three and the oldest,
		// the marked file, is deleted.
		UIManager.Instance.MaxScreenshotNumber = 2;
		Start.Type(Capture);
		Start.Type(SelfKill);
		Assert.False(File.Exists(oldest));
		Start.Type("call UIManager.ShowPokedex", "wait 0.1");
		Assert.Equal(2, Pictures().Length);
	}

	[Fact]
	public void LevelsByLandGiveExperienceLevelBarsAndSize()
	{
		Start.Game(cohort: "LevelZone");
		Start.Type(Capture);
		string screen = Start.Type("show");
		// After one capture the human is still level 1 with its bar part filled (between 5% and
		// 50%).
		Assert.Equal(1, Human.Level);
		Assert.InRange(HumanBar().LevelBar.fillAmount, 0.05f, 0.5f);
		Assert.Contains("LevelBar: ", screen);
		// Some other player has levelled up; scale grows 0.2 per level above 1, so level 3 gives
		// 1.4.
		Player grown = ZoneManager.instance.Players.First(p => p.Level > 1);
		Assert.Equal(1f + (grown.Level - 1) * 0.2f, grown.transform.localScale.x, 2);
	}

	[Fact]
	public void KillsGiveExperienceThatLevelsUpAndGrowsTheCamera()
	{
		Start.Game(cohort: "LevelKill");
		Start.Type("call GameManager.Play", "wait 1.5");
		// Raising KillCount directly stands in for a kill: one kill shows Kill! and fills the bar
		// to half.
		Human.KillCount++;
		Assert.Contains("FeedbackText: Kill!", Start.Type("wait 0.5", "show"));
		Assert.Equal(1, Human.Level);
		Assert.Equal(0.5f, HumanBar().LevelBar.fillAmount, 2);

		// The second kill reaches level 2: scale 1 + 0.2 = 1.2, the bar restarts at 0 and the
		// camera grows 1.5 above CameraMinSize.
		Human.KillCount++;
		Assert.Contains("FeedbackText: Size Up!", Start.Type("wait 1", "show"));
		Assert.Equal(2, Human.Level);
		Assert.Equal(1.2f, Human.transform.localScale.x, 2);
		Assert.Equal(0f, HumanBar().LevelBar.fillAmount, 2);
		Assert.Equal(GameManager.instance.CameraMinSize + 1.5f, Camera.main.orthographicSize, 1);
	}

	[Fact]
	public void FeedbackTextsRiseAndFadeOnCapturesAndKills()
	{
		Start.Game(cohort: "Feedbacks");
		string screen = Start.Type(Capture);
		screen = Start.Type("wait 0.1", "show");
		// A capture shows its gain as a percentage with two decimals, such as +1.23%; 0.1 s later
		// the text has risen and started to fade, and 1.5 s after that it is gone.
		Assert.Matches(@"FeedbackText: \+\d\.\d\d%", screen);
		var feedback = UIManager.Instance.references.Game.GetComponentInChildren<VisualFeedback>();
		Assert.True(feedback.GetComponent<RectTransform>().anchoredPosition.y > 0);
		Assert.True(feedback.text.color.a < 1);
		Assert.DoesNotContain("FeedbackText", Start.Type("wait 1.5", "show"));

		// Two kills in a row show both Kill! and Double kill! at once.
		Human.KillCount++;
		Human.KillCount++;
		screen = Start.Type("show");
		Assert.Contains("FeedbackText: Kill!", screen);
		Assert.Contains("FeedbackText: Double kill!", screen);
		// one pushed up still goes
		var pushed = UIManager.Instance.references.Game.GetComponentInChildren<VisualFeedback>();
		pushed.MoveUp();
		Start.Type("wait 0.5");
		// True only once the pushed feedback has been destroyed, within 0.5 s of being moved up.
		Assert.True(pushed == null);
	}

	[Fact]
	public void SpeedCohortMovesThePlayersFaster()
	{
		Start.Game(cohort: "Speed");
		// After 1.5 s to get going, another 0.5 s moving right at the Speed cohort's 15 units a
		// second covers 7.5 units.
		Start.Type("call GameManager.Play", "stick 1 0", "wait 1.5");
		float x = Human.transform.position.x;
		Start.Type("wait 0.5");
		Assert.Equal(7.5f, Human.transform.position.x - x, 1);
	}

	[Fact]
	public void CohortsSetSpeedZoomFrameRateAndTailBurn()
	{
		var expected = new[]
		{
			// cohort, player and bot speed, camera sizes, frame rate, slow tail burn
			Tuple.Create("Control", 10f, 10f, 20f, 30f, 60, false),
			Tuple.Create("Speed", 15f, 15f, 20f, 30f, 60, false),
			Tuple.Create("MediumSpeed", 12.5f, 12.5f, 20f, 30f, 60, false),
			Tuple.Create("NewZoom", 10f, 10f, 15f, 20f, 60, false),
			Tuple.Create("LowFPS", 10f, 10f, 20f, 30f, 30, false),
			Tuple.Create("SlowTailBurn", 10f, 10f, 20f, 30f, 60, true),
		};
		foreach (var e in expected)
		{
			Start.Game(cohort: e.Item1);
			Start.Type("call GameManager.Play", "wait 0.5");
			var gm = GameManager.instance;
			// GameManager holds each cohort's speeds and camera sizes, and the camera opens at the
			// minimum size.
			Assert.Equal((e.Item2, e.Item3, e.Item4, e.Item5), (gm.PlayerSpeed, gm.IASpeed, gm.CameraMinSize, gm.CameraMaxSize));
			Assert.Equal(e.Item4, Camera.main.orthographicSize);
			Assert.Equal(e.Item6, Application.targetFrameRate);
			// One frame must last exactly one period of the target rate, such as 1/30 s for
			// LowFPS.
			Assert.Equal(1f / e.Item6, Time.deltaTime, 4);
			Assert.Equal(e.Item7, gm.EnableSlowTailBurn);
		}
	}

	static Image[] Pictures()
	{
		return UIManager.Instance.references.PokedexContent.GetComponentsInChildren<Image>();
	}

	static ProgressCanvas HumanBar()
	{
		// Picks the one progress bar whose FollowTarget follows the human; Single throws if none
		// or several match.
		return Host.AllObjects().Select(o => o.GetComponent<ProgressCanvas>())
			.Single(c => c != null && c.GetComponent<FollowTarget>().Target == Human.transform);
	}

	// Screenshots are named by the clock's second
	static void NextSecond()
	{
		// Polls every 50 ms until the second changes, so this returns at most about a second
		// later.
		int second = DateTime.Now.Second;
		while (DateTime.Now.Second == second)
			Thread.Sleep(50);
	}
}
