/*
 * Drives whole games through Start.Game and Start.Type scripts, then checks naming, capture, bots,
 * kills, revive, game over, victory and the crown. It reads both the "show" screen dump and the
 * live manager singletons. In the scripts, "stick" lines steer, "wait" lines let time pass and
 * "call" lines invoke game methods, and the game sees them in the order given. PlayAlone turns
 * enemies off before Play so only the human moves, while other tests leave the bots running.
 * Passing saved data back to Start.Game reloads a game, which is how persistence is checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Name, play and capture, bots, kills, revive, game over, victory, crown
public class GameTests
{
	// Out, round and across its own trail
	static readonly string[] SelfCross = { "stick 0 1", "wait 2", "stick 1 0", "wait 0.5", "stick 0 -1", "wait 0.3", "stick -1 0", "wait 2" };

	/// <summary>
	/// Looked up again on every access, so after a death or revive the tests see the current player
	/// with ID 1, or null once it is gone.
	/// </summary>
	static Player Human => ZoneManager.instance.GetPlayerByID(1);

	/// <summary>
	/// Enemies are disabled before GameManager.Play, so the round starts with the human alone. The
	/// returned save data lets a test restart from this state.
	/// </summary>
	static string PlayAlone()
	{
		string data = Start.Game();
		Start.Type("wait 1", "call DebugManager.CALLBACK_TOGGLE_ToggleDisableEnemies true", "wait 0.1", "call GameManager.Play");
		return data;
	}

	/// <summary>
	/// Turns an angle in degrees into a unit joystick line: 0 gives "stick 1 0", and 90 gives about
	/// "stick 0 1", since the cosine is a tiny nonzero value. Invariant formatting keeps a dot as
	/// the decimal point whatever the machine's culture.
	/// </summary>
	static string Stick(double degrees)
	{
		return FormattableString.Invariant($"stick {System.Math.Cos(degrees * System.Math.PI / 180)} {System.Math.Sin(degrees * System.Math.PI / 180)}");
	}

	static List<Vector2> Circle(Vector2 center, float radius)
	{
		// Forty points spaced 0.157 rad apart cover 39 × 0.157 ≈ 6.12 rad, just short of 2π, so
		// the last point never repeats the first. Later asserts rely on the count of 40.
		return Enumerable.Range(0, 40).Select(i => center + radius * new Vector2(Mathf.Cos(i * 0.157f), Mathf.Sin(i * 0.157f))).ToList();
	}

	[Fact]
	public void PlayerNameIsSavedAndFallsBackToThePhrase()
	{
		string data = Start.Game();
		Start.Type("call UIManager.SetPlayerName Bob");
		// Reloading from the saved data shows that the name was kept.
		Start.Game(data: data);
		Assert.Contains("NameField: Bob", Start.Type("show"));

		// An empty edit falls back to the default phrase, which is "Player" in English.
		Start.Type("call UIManager.EndEditPlayerName \"\"");
		Assert.Equal("Player", NameManager.Instance.GetPlayerName());

		// In Chinese, every player name comes from the Chinese list and the fallback phrase is the
		// Chinese one.
		Start.Game(language: "Chinese");
		Start.Type("wait 0.5");
		var chinese = NameManager.LIST_NAME_CHINESE.Split(',');
		Assert.All(ZoneManager.instance.Players, p => Assert.Contains(p.PlayerName, chinese));
		Assert.Equal("玩家", NameManager.Instance.GetPlayerName());
	}

	[Fact]
	public void CaptureGrowsTheZoneScoreRankingAndCamera()
	{
		PlayAlone();
		// A fresh round starts with 1.00% of the map.
		Assert.Contains("GameScore: 1.00%", Start.Type("wait 0.1", "show"));
		// CaptureLoop leaves the zone and comes back, enclosing land. The score, the first rank
		// line and the dump must then all agree on the new percent to two decimals.
		string screen = Start.Type(Start.CaptureLoop.Concat(new[] { "wait 0.6", "show" }).ToArray());

		Assert.True(Human.ZonePercent > 1.2f);
		Assert.Contains("GameScore: " + Human.ZonePercent.ToString("F2") + "%", screen);
		Assert.Contains("Rank1Text: 1- " + Human.ZonePercent.ToString("F2") + "% Player", screen);
		// The camera zooms out past its minimum size as the zone grows.
		Assert.True(Camera.main.orthographicSize > GameManager.instance.CameraMinSize);
		Assert.True(Human.PlayerZone.IsPointInside(new Vector3(Human.PlayerZone.Offset.x, Human.PlayerZone.Offset.y + 5, 0)));
	}

	[Fact]
	public void BotsCaptureLandAndDeadBotsAreReplaced()
	{
		Start.Game();
		Start.Type("wait 10");

		Assert.Contains(ZoneManager.instance.Players, p => p.ZonePercent > 1.5f);
		// An OwnerID above NbPlayers marks a bot spawned after the first set, which is how a
		// replacement is detected.
		Assert.Contains(ZoneManager.instance.Players, p => p.OwnerID > GameManager.instance.NbPlayers);
		// The human is not playing, so one fewer than NbPlayers are alive, even after
		// replacements.
		Assert.Equal(GameManager.instance.NbPlayers - 1, ZoneManager.instance.GetNbPlayers());
	}

	[Fact]
	public void BotsKeepLeavingTheirZonesAndComingBack()
	{
		Start.Game();
		// Each trip out of the zone and back captures land
		var since = new Dictionary<Player, (float percent, float time)>();
		// Samples every 0.5 s for 70 s. For each bot, since keeps its percent and the time it last
		// changed.
		for (float time = 0; time < 70; time += 0.5f)
		{
			Start.Type("wait 0.5");
			foreach (var bot in ZoneManager.instance.Players.Where(p => p.IsIA))
			{
				// A bot seen for the first time, or one whose percent moved, restarts its clock,
				// so a fresh replacement is never blamed for time before it existed.
				if (!since.TryGetValue(bot, out var state) || state.percent != bot.ZonePercent)
					since[bot] = (bot.ZonePercent, time);
				Assert.True(time - since[bot].time < 12, bot.PlayerName + " captured nothing for 12 s");
			}
		}
	}

	[Fact]
	public void CrossingTheKingsTrailKillsItAndCountsForTheKiller()
	{
		Start.Game();
		Start.Type("call GameManager.Play", "wait 3");
		// Re-read on each pass because the crown can move to another player while the test waits.
		var king = ZoneManager.instance.Players.First(p => p.IsKing);
		// Waits until the king's trail has at least 8 points, so there is a trail out in the open
		// to cross.
		while (king.LineRenderer.positionCount < 8)
		{
			Start.Type("wait 0.05");
			king = ZoneManager.instance.Players.First(p => p.IsKing);
		}
		// Finds the active TrailCollider owned by the king. Moving the human onto it counts as
		// crossing that trail.
		var trail = Host.AllObjects().Select(o => o.GetComponent<TrailCollider>())
			.First(t => t != null && t.OwnerID == king.OwnerID && t.gameObject.activeInHierarchy);
		Human.transform.position = trail.transform.position;
		string screen = Start.Type("wait 1", "show");

		// Unity's overloaded == makes a destroyed object compare equal to null, so this checks
		// that the king was destroyed.
		Assert.True(king == null);
		Assert.True(Human.KillCount > 0);
		Assert.Contains("Kills: x" + Human.KillCount, screen);
		// Killing the king unlocks the KING skin.
		Assert.True(InventoryManager.instance.HasSkin("KING"));
	}

	[Fact]
	public void EnclosedZonesAndBotsOfThePlayersColourDie()
	{
		PlayAlone();
		Start.Type("wait 0.1");
		var enclosed = ZoneManager.instance.SpawnPlayer(true);
		// Runs every step of the loop but the last, so the human is still out when the new bot's
		// zone is reshaped.
		Start.Type(Start.CaptureLoop.SkipLast(1).ToArray());
		// Touched on the way home and covered whole by the capture, whose cut leaves it no points
		enclosed.PlayerZone.GenerateZoneMesh(Circle(Human.PlayerZone.Offset + new Vector2(4, 1.75f), 0.4f).ToArray());
		// The final step closes the capture.
		Start.Type(Start.CaptureLoop.Last());
		Assert.True(enclosed == null);

		Start.Game();
		Start.Type("call GameManager.Play", "wait 1.5");
		var bots = ZoneManager.instance.Players.Where(p => p.IsIA).ToList();
		// Giving the human bots[1]'s colour index removes that bot, while bots[2], with another
		// colour, survives.
		Start.Type("call DebugManager.CALLBACK_EVENT_OnPlayerColorChanged " + bots[1].PlayerZone.IndexColor, "wait 0.5");

		Assert.True(bots[1] == null);
		Assert.True(bots[2] != null);
	}

	[Fact]
	public void CaptureOverAnotherZoneCutsIt()
	{
		PlayAlone();
		Start.Type("wait 1.5");
		var bot = ZoneManager.instance.SpawnPlayer(true);
		Start.Type("wait 0.1");
		Zone home = Human.PlayerZone;
		// A radius-3 circle centred 4 units right of home overlaps the home zone, so cutting by
		// home must take area away.
		bot.PlayerZone.GenerateZoneMesh(Circle(home.Offset + new Vector2(4, 0), 3).ToArray());
		float before = bot.PlayerZone.GetMeshArea();

		bot.PlayerZone.CutZone(home);

		Assert.True(bot.PlayerZone.GetMeshArea() < before);
		// No point left may be inside home within 3.5 units of its offset.
		Assert.DoesNotContain(bot.PlayerZone.GetPoints(), point => home.IsPointInside(point) && Vector2.Distance(point, home.Offset) < 3.5f);

		// A zone outlives its removed player; an empty short outline keeps the long one
		var other = ZoneManager.instance.SpawnPlayer(true);
		Start.Type("wait 0.1");
		Zone zone = other.PlayerZone;
		// The destroyed player's Zone stays reachable through the saved reference, and cutting and
		// remeshing it must still work.
		UnityEngine.Object.Destroy(other.gameObject);
		Start.Type("wait 0.1");
		zone.CutZone(home);
		// The first outline is empty and the second has 40 points, so the 40-point outline is the
		// one kept.
		zone.GenerateZoneMesh(new Vector2[0], Circle(home.Offset + new Vector2(4, 0), 2).ToArray());
		Assert.Equal(40, zone.GetPoints().Count);

		// A four-armed zone cuts a disc in four: the piece kept is the one at the exit, not joined to one across it
		var star = Enumerable.Range(0, 12).Select(i => new Vector2(0.5f, 0) + (2.5f + 2 * Mathf.Sin(4 * i * Mathf.PI / 6)) * new Vector2(Mathf.Cos(i * Mathf.PI / 6), Mathf.Sin(i * Mathf.PI / 6)));
		bot.PlayerZone.GenerateZoneMesh(star.ToArray());
		List<Vector2> disc = Circle(Vector2.zero, 3);
		zone.GenerateZoneMesh(disc.ToArray());
		// disc[12] sits at 12 × 0.157 ≈ 1.88 rad, about 108° round the rim.
		zone.SetPlayerExitPosition(disc[12]);
		zone.CutZone(bot.PlayerZone);
		// The disc is 6 across, so any point more than 5 from the exit lies across the disc, and
		// none may remain.
		Assert.DoesNotContain(zone.GetPoints(), point => Vector2.Distance(point, disc[12]) > 5);
	}

	[Fact]
	public void SelfCrossKillsAndTheReviveOfferComesOnceAGame()
	{
		PlayAlone();
		// The first death in a game opens the revive offer.
		Assert.Contains("panels: Game, ReviveOffer", Start.Type(SelfCross.Concat(new[] { "show" }).ToArray()));
		// A bot's capture encloses the dead human's zone while the offer waits: the offer still decides
		var bot = ZoneManager.instance.SpawnPlayer(true);
		Start.Type("wait 0.1");
		bot.PlayerZone.GenerateZoneMesh(Circle(Human.PlayerZone.Offset, 6).ToArray());
		// Called directly so the enclosure is judged at once rather than on a later frame.
		ZoneManager.instance.CheckEncompass(bot.PlayerZone);
		Assert.Contains("panels: Game, ReviveOffer", Start.Type("show"));

		// Accepting the rewarded video brings the human back inside its own zone.
		Start.Type("call GameManager.ShowRewardedVideo");
		Assert.True(Human.gameObject.activeSelf);
		Assert.True(Human.PlayerZone.IsPointInside(Human.transform.position));
		Assert.Contains("panels: Game", Start.Type("wait 1", "show"));
		Assert.Equal(1, PlayerPrefs.GetInt("Revive"));

		// A second self-cross in the same game goes straight to game over, with no second offer,
		// and the human is gone.
		string screen = Start.Type(SelfCross.Concat(new[] { "wait 1", "show" }).ToArray());
		Assert.Contains("panels: GameOver", screen);
		Assert.Null(Human);
	}

	[Fact]
	public void ReviveOfferEndsTheGameWhenRefusedOrRunningOut()
	{
		PlayAlone();
		Start.Type(SelfCross);
		Assert.Contains("panels: GameOver", Start.Type("call GameManager.DismissRewardedVideo", "wait 1", "show"));

		PlayAlone();
		Start.Type(SelfCross);
		// After 2.3 s the countdown reads 3, and 4 s more lets it run out and end the game.
		Assert.Contains("ReviveTimer: 3", Start.Type("wait 2.3", "show"));
		Assert.Contains("panels: GameOver", Start.Type("wait 4", "show"));
	}

	[Fact]
	public void GameOverShowsTheScoreSavesTheBestAndGoesHome()
	{
		string data = PlayAlone();
		Start.Type(Start.CaptureLoop);
		// Read while the human still exists, because after game over Human is null.
		float score = Human.ZonePercent;
		Start.Type(SelfCross);
		string screen = Start.Type("call GameManager.DismissRewardedVideo", "wait 1", "show");

		// In a first game the best score equals this score, and no kills were made.
		Assert.Contains("Score: " + score.ToString("F2") + "%", screen);
		Assert.Contains("GameOverBest: " + score.ToString("F2") + "%", screen);
		Assert.Contains("GameOverKills: x0", screen);
		// Five seconds later the game over screen shows an interstitial and goes back to Home.
		string output = Start.Type("wait 5", "show");
		Assert.Contains("ShowInterstitial", output);
		Assert.Contains("panels: Home", output);

		Start.Game(data: data);
		Assert.Contains("BestScore: " + score.ToString("F2") + "%", Start.Type("show"));
	}

	[Fact]
	public void GoingHomeInTheFrameOfABotsSpawnKeepsTheHumansColourItsOwn()
	{
		PlayAlone();
		Start.Type(SelfCross);
		Start.Type("call GameManager.DismissRewardedVideo", "wait 1");
		// The return home and a colour pick land in the frame a bot is spawned with that colour
		var bot = ZoneManager.instance.SpawnPlayer(true);
		UIManager.Instance.Home();
		// The colour index lives on the Zone component of the bot's zone object. Home, this pick
		// and the spawn all happen with no wait between them.
		ColorManager.Instance.SetPlayerSpecificColor(bot.Zone.GetComponent<Zone>().IndexColor);

		Assert.Contains("panels: Home", Start.Type("wait 0.1", "show"));
		// The bot that shares the picked colour is removed.
		Assert.True(bot == null);
	}

	[Fact]
	public void FullZoneIsAVictory()
	{
		Start.Game();
		// Same setup as PlayAlone, minus its first wait.
		Start.Type("call DebugManager.CALLBACK_TOGGLE_ToggleDisableEnemies true", "wait 0.1", "call GameManager.Play");
		// Out to the rim, once round it clockwise, back in, then out again across the notch left between the lap's legs
		var lines = new List<string> { Stick(231.3), "wait 4.2" };
		// Headings run from 163.6° down in 15° steps. Step 24 gives 163.6 − 360 = −196.4°, the
		// same direction as the first, so the lap is one full clockwise turn. Each leg lasts 1.098
		// s except the last, which lasts 0.6 s.
		for (int step = 0; step <= 24; step++)
			lines.AddRange(new[] { Stick(163.6 - 15 * step), step < 24 ? "wait 1.098" : "wait 0.6" });
		lines.AddRange(new[] { Stick(54), "wait 4", Stick(205.5), "wait 3.6" });
		// Headings of 270°, 280° and so on up to 310°, 0.78 s each, cross the notch.
		for (int step = 0; step <= 4; step++)
			lines.AddRange(new[] { Stick(270 + 10 * step), "wait 0.78" });
		Start.Type(lines.Concat(new[] { Stick(60), "wait 1.5" }).ToArray());

		// The victory effect is on at once, and the game over panel with 100% follows after three
		// more seconds.
		Assert.True(UIManager.Instance.references.VictoryFX.activeSelf);
		string screen = Start.Type("wait 3", "show");
		Assert.Contains("panels: GameOver", screen);
		Assert.Contains("Score: 100.00%", screen);
	}

	[Fact]
	public void CrownGoesToTheLeaderUnlessTheTestModeSaysOtherwise()
	{
		Start.Game();
		// Bots play alone until a leader exists.
		Start.Type("wait 6");
		var leader = ZoneManager.instance.GetSortedPlayerList()[0];
		Assert.True(leader.IsKing && leader.Crown.activeSelf);
		// Exactly one player holds the crown.
		Assert.Single(ZoneManager.instance.Players, p => p.IsKing);

		// Forcing the crown gives it to the human whether or not it leads.
		Start.Type("call GameManager.Play", "wait 1.2", "call DebugManager.CALLBACK_TOGGLE_ToggleForceCrownOnPlayer true", "wait 0.1");
		Assert.True(Human.IsKing);
		Start.Type("call DebugManager.CALLBACK_TOGGLE_ToggleDisableCrown true", "wait 0.1");
		// Disabling the crown clears every king flag and hides every crown that exists.
		Assert.DoesNotContain(ZoneManager.instance.Players, p => p.IsKing || (p.Crown != null && p.Crown.activeSelf));
	}
}
