/*
 * Tests the game end to end through a text-driven host. Each test boots it from a freshly written
 * prefs file, plays commands such as level, wait, tap, press, release, hit and send, and captures
 * what is printed to the console. Assertions check the printed sound, ad and URL lines as well as
 * the state of scene objects and saved prefs. Play must run before Then, because Play redirects
 * the console and boots the host; Then only appends commands to that run.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is global state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The output writer and prefs path are instance fields, so each test gets its own, and Play may be
/// called again within a test to reboot from new prefs.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Saved prefs that select the Google store.
	/// </summary>
	const string Google = "appstore=google";
	/// <summary>
	/// Sent to the manager after a win to start the following level.
	/// </summary>
	const string Next = "send GameManager startLevel 0";
	/// <summary>
	/// Receives all console output once Play has redirected it.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	/// <summary>
	/// Path of the latest prefs file, kept so a test can reread what the game saved.
	/// </summary>
	string prefsFile;

	// Boots the example with these saved prefs, plays the commands and returns what was printed.
	string Play(string prefs, params string[] commands)
	{
		// A new temp file per boot, so prefs from an earlier boot in the same test do not carry
		// over.
		prefsFile = Path.GetTempFileName();
		File.WriteAllText(prefsFile, prefs);
		Console.SetOut(output);
		// Clearing before boot makes the result hold only this boot's output and the commands
		// after it.
		output.GetStringBuilder().Clear();
		Host.Boot(prefsFile);
		// The boot output has to be read here, because Then clears the buffer before running its
		// commands.
		string booted = output.ToString();
		return booted + Then(commands);
	}

	string Then(params string[] commands)
	{
		// Then returns only the lines printed by its own commands, so counts such as ad calls are
		// per round.
		output.GetStringBuilder().Clear();
		foreach (var command in commands) Host.Run(command);
		return output.ToString();
	}

	// Starts a level, taps the tutorial away (the tap throws the hero), hits the wall `hits`
	// times half a second apart (5 points at least each), then lands on the ground.
	static string[] Round(string start, int hits) =>
		new[] { start, "wait 0.2", "tap 500 300" }
			.Concat(Enumerable.Repeat(new[] { "wait 0.5", "hit Head Wall" }, hits).SelectMany(c => c))
			.Concat(new[] { "hit Head BarGround", "wait 0.1" }).ToArray();

	static PaperManager Manager => GameObject.Find("GameManager").GetComponent<PaperManager>();
	static Rigidbody2D Head => GameObject.Find("Head").GetComponent<Rigidbody2D>();
	/// <summary>
	/// Counts occurrences by splitting on the text: "a x b x" split on "x" gives three pieces, so
	/// two matches.
	/// </summary>
	static int Count(string said, string text) => said.Split(text).Length - 1;

	[Fact]
	public void GridShowsLevelsUpToSavedProgressInTwoRowsAndALockedButtonDoesNothing()
	{
		Play("lastLevel=2", "level 3");
		// Each child of the grid is one level button with a single Text child holding its number.
		var buttons = GameObject.Find("LevelGrid").transform.Cast<RectTransform>().ToList();
		// With lastLevel=2 only levels 1 and 2 are labelled and unlocked; the locked ones show an
		// empty label.
		Assert.Equal(new[] { "1", "2", "", "" }, buttons.Select(b => b.Cast<Transform>().Single().GetComponent<Text>().text));
		Assert.Equal(new[] { true, true, false, false }, buttons.Select(b => b.GetComponent<Button>().interactable));
		// The second button sits to the right on the same row, and the third starts a lower row at
		// the first column.
		Assert.True(buttons[1].anchorMin.x > buttons[0].anchorMin.x && buttons[1].anchorMin.y == buttons[0].anchorMin.y);
		Assert.True(buttons[2].anchorMin.x == buttons[0].anchorMin.x && buttons[2].anchorMin.y < buttons[0].anchorMin.y);
		// Asking for locked level 3 leaves the manager at level 0.
		Assert.Equal(0, Manager.level);
	}

	[Fact]
	public void StartingALevelShowsItsTextsBackgroundAndTutorialAndPlayBeginsAfterAFifthOfASecond()
	{
		Play("lastLevel=2", "level 2");
		Assert.NotNull(GameObject.Find("Level2(Clone)"));
		// The screen dump starts with the active panels in brackets, then the score, target, timer
		// and level texts and the background name and colour.
		Assert.StartsWith("[InGame Tutorial TargetPopUp] score 0 target 20 timer 60 Level; 2 | bg bgNight RGBA(0.00, 0.00, 0.00, 1.00)", Host.Screen());
		Assert.False(Manager.isGame);
		// Play starts 0.2 s after the level starts.
		Then("wait 0.2");
		Assert.True(Manager.isGame);
	}

	[Fact]
	public void ScoreAndTimerStayFrozenUntilTheFirstTapRemovesTheTutorial()
	{
		Play("", "level 1", "wait 0.5", "hit Head Wall", "wait 1");
		Assert.True(Manager.score > 0);
		// The score already counts the hit, but both texts keep their starting values while the
		// tutorial is up.
		Assert.Equal(("0", "60"), (Manager.scoreUI.text, Manager.timerUI.text));
		Then("tap 500 300", "wait 1.5", "hit Head Wall");
		Assert.False(Manager.tuto);
		Assert.Equal(Manager.score + "", Manager.scoreUI.text);
		// After 1.5 s of play the timer text is expected to show 58, not 59.
		Assert.Equal("58", Manager.timerUI.text);
	}

	[Fact]
	public void HoldingAimsTheArrowAtThePointerAndReleaseThrowsTheHeroOnce()
	{
		Play("", "level 1", "wait 0.2", "press 600 400");
		var arrow = GameObject.Find("Arrow").transform;
		// Depth 10 is passed so the screen point maps to a world point in front of the camera.
		Vector3 aim = Camera.main.ScreenToWorldPoint(new Vector3(600, 400, 10)) - arrow.position;
		// Arrow length is the aim distance divided by 5, and its angle follows the aim direction.
		Assert.Equal(Vector2.Distance(aim, new Vector2(0, 0)) / 5, arrow.localScale.x, 3);
		Assert.Equal(Mathf.Atan2(aim.y, aim.x) * Mathf.Rad2Deg, arrow.eulerAngles.z, 2);
		Then("release");
		Assert.False(Head.isKinematic);
		// Launch velocity is the aim vector times 20.
		Assert.Equal(aim.x * 20, Head.velocity.x, 2);
		Assert.True(Manager.canCount);
		Then("press 100 100", "release");
		// A second press and release after the throw leaves the arrow unchanged, so the hero is
		// thrown only once.
		Assert.Equal(Vector2.Distance(aim, new Vector2(0, 0)) / 5, arrow.localScale.x, 3);
	}

	[Fact]
	public void EachTapInFlightPushesTheHeadDiagonallyWithASwoosh()
	{
		Play("", "level 1", "wait 0.2", "tap 600 400");
		Vector2 before = Head.velocity;
		Assert.Contains("sound: swoosh", Then("press 600 400"));
		// Scaling the one-step velocity change by 60 assumes a 1/60 s step; adding 9.81 cancels
		// that step's gravity.
		Vector2 push = (Head.velocity - before) * 60;
		push.y += 9.81f;
		// Both axes fall between about 1500 and 1800 in size, with either sign, so the push is
		// diagonal.
		Assert.InRange(Mathf.Abs(push.x), 1499.9f, 1799.1f);
		Assert.InRange(Mathf.Abs(push.y), 1499.9f, 1799.1f);
	}

	[Fact]
	public void AHitScoresFiveTo24WithASoundAndAGrowingBoomAndTheNextBoomWaitsHalfASecond()
	{
		Play("", "level 1", "wait 0.5");
		// The hit sound is either hit1 or hit2.
		Assert.Matches("sound: hit[12]", Then("hit Head Wall"));
		int first = Manager.score;
		Assert.InRange(first, 5, 24);
		var boom = GameObject.Find("Boom(Clone)");
		Then("hit Head Wall", "wait 0.2");
		// A second hit within half a second adds no score.
		Assert.Equal(first, Manager.score);
		Assert.True(boom.transform.localScale.x > 0.5f && boom.transform.eulerAngles.z > 2);
		Then("wait 0.5", "hit Head Wall");
		// Assert.False on a Unity object passes once it is destroyed, so the next hit removes the
		// old boom.
		Assert.False(boom);
		Assert.InRange(Manager.score - first, 5, 24);
	}

	[Fact]
	public void AWinShowsNextLevelSavesProgressAndCheersAndATimeOutLossShowsGameOverAndBoos()
	{
		// Two hits of at least 5 points each are enough to win level 1.
		string said = Play("", Round("level 1", 2));
		Assert.True(Manager.nextLevelObj.activeSelf);
		Assert.Contains("lastLevel=2", File.ReadAllText(prefsFile));
		Assert.Contains("sound: wohoo", said);
		// After a replay the tutorial is tapped away and 61 s runs the 60 s timer out with no
		// hits.
		said = Then("send Replay replayLevel", "wait 0.2", "tap 500 300", "wait 61");
		Assert.True(Manager.overObj.activeSelf);
		Assert.Contains("sound: boo", said);
	}

	[Fact]
	public void AnAdShowsOnEveryThirdWinAndOnEveryLoss()
	{
		// Wins on levels 1, 2 and 3 are the first, second and third, so only the third shows an
		// ad.
		Assert.Equal(0, Count(Play("lastLevel=4", Round("level 1", 2)), "Chartboost"));
		Assert.Equal(0, Count(Then(Round(Next, 4)), "Chartboost"));
		Assert.Equal(1, Count(Then(Round(Next, 6)), "Chartboost"));
		// No hits loses level 4, and the loss shows an ad, as does losing the replay after it.
		Assert.Equal(1, Count(Then(Round(Next, 0)), "Chartboost"));
		Assert.Equal(1, Count(Then(Round("send Replay replayLevel", 0)), "Chartboost"));
	}

	[Fact]
	public void WinningAnEarlierLevelNeverLowersSavedProgress()
	{
		// Winning level 1 would save 2, which is less than the saved 3, so the game prints this
		// instead and keeps 3.
		Assert.Contains("2 is less than 3", Play("lastLevel=3", Round("level 1", 2)));
		Assert.Equal(3, PlayerPrefs.GetInt("lastLevel"));
	}

	[Fact]
	public void NextAfterATimerWinStartsLevelTwoAndEndsNothing()
	{
		// Two hits, then the timer runs out; the score reaches the target, so the level ends as a
		// win.
		Play("", "level 1", "wait 0.2", "tap 500 300", "wait 0.5", "hit Head Wall", "wait 0.5", "hit Head Wall", "wait 61");
		Assert.True(Manager.nextLevelObj.activeSelf);
		string said = Then(Next, "wait 0.5");
		Assert.Equal((2, 2), (Manager.level, PlayerPrefs.GetInt("lastLevel")));
		// The new level's screen has no Tutorial panel, and no sound plays during the first half
		// second.
		Assert.StartsWith("[InGame TargetPopUp] score 0 target 20 timer 60 Level; 2", Host.Screen());
		Assert.DoesNotContain("sound:", said);
	}

	[Fact]
	public void ReplayRestartsALostLevelAndNextPastTheLastLevelReloadsTheGame()
	{
		Play("lastLevel=4", Round("level 4", 0));
		var lost = GameObject.Find("Level4(Clone)");
		// Replaying removes the lost level's instance, and eight hits win level 4.
		Then(Round("send Replay replayLevel", 8));
		Assert.False(lost);
		Assert.True(Manager.nextLevelObj.activeSelf);
		// Next after the last level reloads the game, so the menu grid returns with all four
		// levels unlocked and no hero in the scene.
		Then(Next, "wait 0.1");
		Assert.Equal(new[] { true, true, true, true }, GameObject.Find("LevelGrid").transform.Cast<Transform>().Select(b => b.GetComponent<Button>().interactable));
		Assert.Null(GameObject.Find("Head"));
	}

	[Fact]
	public void CameraFollowsTheHeadAndKeepsItsXWithDontFollowX()
	{
		Play("", "level 1", "wait 1");
		Vector3 camera = Camera.main.transform.position;
		// After one second the camera rests at about (-5, -1.5).
		Assert.Equal((-5f, -1.5f), ((float)Math.Round(camera.x, 1), (float)Math.Round(camera.y, 1)));
		Manager.dontFollowX = true;
		Then("wait 0.2", "tap 600 400", "wait 0.5");
		Assert.Equal(camera.x, Camera.main.transform.position.x, 2);
		// With dontFollowX set, the camera keeps its x while it still rises with the thrown head.
		Assert.True(Camera.main.transform.position.y > camera.y + 1);
	}

	[Fact]
	public void ABombBurstsPixelsThatFlyAlongTheirAxisFadeAndRemoveThemselves()
	{
		Assert.Contains("sound: explosion", Play("lastLevel=2", "level 2", "wait 0.2", "hit Head Bomb"));
		Assert.Null(GameObject.Find("Bomb"));
		var particles = GameObject.Find("Particles").transform;
		var pixel = particles.Cast<Transform>().First();
		Assert.Equal(8, particles.Cast<Transform>().Count());
		Vector3 start = pixel.position;
		Then("wait 0.1");
		Vector3 moved = pixel.position - start;
		// Rotating the displacement by the pixel's z angle gives its movement along the pixel's
		// own x and y axes.
		float turn = pixel.eulerAngles.z * Mathf.Deg2Rad, cos = (float)Math.Cos(turn), sin = (float)Math.Sin(turn);
		Assert.Equal(0, moved.x * cos + moved.y * sin, 3);
		// There is no sideways drift, and the movement is positive along the pixel's own up axis.
		Assert.True(moved.y * cos - moved.x * sin > 0);
		Assert.True(pixel.GetComponent<SpriteRenderer>().color.a < 1);
		Then("wait 0.5");
		// About 0.6 s after the burst, every pixel has removed itself.
		Assert.Empty(particles);
	}

	[Fact]
	public void AnEffectBurstsAgainEveryExploTimerWithoutBeingRemoved()
	{
		Play("lastLevel=2", "level 2");
		var explosion = GameObject.Find("Bomb").GetComponent<ParticleExplosion>();
		explosion.isEffect = true;
		// Effect mode without destroyWhenDone makes the bomb burst repeatedly and stay in the
		// scene.
		explosion.destroyWhenDone = false;
		var particles = GameObject.Find("Particles").transform;
		Then("wait 1.1");
		// Eight pixels at 1.1 s, none at 1.6 s and eight again at 2.1 s show one burst per timer
		// period.
		Assert.Equal(8, particles.Cast<Transform>().Count());
		Then("wait 0.5");
		Assert.Empty(particles);
		Then("wait 0.5");
		Assert.Equal(8, particles.Cast<Transform>().Count());
		Assert.True(explosion);
	}

	[Fact]
	public void AnimationEndEventsHideOrRemoveTheirObject()
	{
		Play("", "level 1", "wait 0.5", "hit Head Wall");
		var boom = GameObject.Find("Boom(Clone)");
		// These are the names of the animation end events: destroyMe removes the boom, while
		// disableAtEnd only deactivates the popup.
		Then("send Boom(Clone) destroyMe", "send TargetPopUp disableAtEnd");
		Assert.False(boom);
		Assert.True(Manager.textPopUpObj && !Manager.textPopUpObj.activeSelf);
	}

	[Fact]
	public void MusicKeepsOneCopyAcrossSceneLoads()
	{
		Play("");
		var music = GameObject.Find("MusicObj");
		Then("send Menu LoadScene TheGame", "wait 0.1");
		// The same music object survives the scene load instead of being duplicated.
		Assert.Same(music, GameObject.Find("MusicObj"));
		music.SetActive(false);
		// Unity's Find skips inactive objects, so this confirms the deactivated copy was the only
		// one.
		Assert.Null(GameObject.Find("MusicObj"));
	}

	[Fact]
	public void MenuButtonsOpenAddressesPromotionsAndExit()
	{
		string said = Play(Google + "\nrateGameLink_googlePlay=rate-google", "send Menu OpenURL https://example.com/x", "send Menu openPromo",
			"send Menu OpenGamePromotion talrono", "send Menu OpenGamePromotion unknown", "send Menu RemoveAds", "send Menu ExitGame");
		Assert.Contains("open URL: https://example.com/x", said);
		Assert.Contains("open URL: https://example.com/promo/google", said);
		Assert.Contains("open URL: http://ad.apps.fm/", said);
		// An unknown promotion name prints a message, then opens the saved store's rate link.
		Assert.Contains("name can't be found" + Environment.NewLine + "open URL: rate-google", said);
		Assert.Contains("remove ads", said);
		Assert.True(Engine.quit);
	}

	[Theory]
	[InlineData("google")]
	[InlineData("amazon")]
	[InlineData("ios")]
	[InlineData("")]
	public void MoreGamesAndRateOpenTheLinksOfTheSavedStore(string store)
	{
		// Prefs hold more-games and rate links for all three stores; the key "google" maps to the
		// googlePlay entries.
		string links = string.Join("\n", new[] { "googlePlay", "amazon", "ios" }.SelectMany(s => new[] { "moreGamesPage_" + s + "=more-" + s, "rateGameLink_" + s + "=rate-" + s }));
		string said = Play("appstore=" + store + "\n" + links, "send GameManager MoreGame", "send GameManager RateGame", "send Menu MoreGame", "send Menu RateGame");
		string site = store == "google" ? "googlePlay" : store;
		Assert.Equal(store == "" ? 0 : 2, Count(said, "open URL: more-" + site + Environment.NewLine));
		Assert.Equal(store == "" ? 0 : 2, Count(said, "open URL: rate-" + site + Environment.NewLine));
		// Four URLs in total means only the saved store's links open, and an empty store opens
		// none.
		Assert.Equal(store == "" ? 0 : 4, Count(said, "open URL:"));
	}

	[Fact]
	public void AdsShowOnStartAndOnExitBeforeQuittingAndTheAmazonBannerOnlyWithoutAPurchase()
	{
		Assert.Contains("AppLovin: interstitial", Play(Google));
		Assert.Contains("Chartboost: interstitial", Then("send GameManager ShowChartBoostOnExit", "wait 1.9"));
		// The exit ad plays first; quitting waits until roughly two seconds after it.
		Assert.False(Engine.quit);
		Then("wait 0.2");
		Assert.True(Engine.quit);
		Assert.Contains("Amazon ads: banner shown", Play("appstore=amazon"));
		// A saved purchase suppresses the Amazon banner.
		Assert.DoesNotContain("banner shown", Play("appstore=amazon\nplayerMadeAPurchase=1"));
	}

	[Fact]
	public void BillingStartsPerStoreAndAPurchaseAddsThePacksCashOnceOnlyWhenPaid()
	{
		// Amazon billing reports its items only after about five seconds, while Google reports
		// them at once.
		Assert.Contains("avaiable items: 4", Play("appstore=amazon", "wait 5.1"));
		Assert.Contains("total skus: 4", Play(Google, "wait 0.1"));
		Assert.Contains("purchaseFailedEvent", Then("send IAPPersistentObject TryToConsumeProduct 50000wrongwaydodge", "wait 0.1"));
		// An unpaid purchase fails and adds no cash.
		Assert.Equal(0, PlayerPrefs.GetInt("totalCash"));
		BillingStandIn.paid = true;
		string said = Then("send IAPPersistentObject TryToConsumeProduct 50000wrongwaydodge", "wait 0.1");
		// A paid purchase of this pack adds 50000 cash, records the purchase and removes the
		// banners.
		Assert.Equal((50000, 1), (PlayerPrefs.GetInt("totalCash"), PlayerPrefs.GetInt("playerMadeAPurchase")));
		Assert.Contains("Amazon ads: banner hidden", said);
		Assert.Contains("AdMob: banner destroyed", said);
	}
}
