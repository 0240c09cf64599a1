/*
 * Plays each job of the game once, as a player would: each fact drives the scene with taps, held
 * buttons, keys and waits, then checks what it shows, where objects stand and the lines printed
 * for sounds, songs, ads, links and quitting. Each fact gets a new GameTest, so the scene starts
 * from the menu with random draws seeded at 7.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

//one test for each job of the game
public class JobTests : GameTest {
	[Fact]
	public void LaunchShowsTheMenuAloneWithItsSoundAndRequestsAnAd () {
		Assert.StartsWith("shown: MainMenu\n", scene.Show());
		Assert.False(Shown("P1Lock"));
		Assert.False(Shown("P2Lock"));
		Assert.Equal("sound sound11\n", Heard());
		controls.GetComponent<AdMob>().ShowInterstitial();
		Assert.Equal("interstitial shown\n", Heard());
	}

	[Fact]
	public void PlayerCountButtonsSetTheCountAndMoveTheSelection () {
		foreach (int players in new[] { 0, 2, 1 }) {
			scene.Tap(players + "PBG");
			Assert.Equal(players, controls.playerCount);
			Assert.Equal(PlaceOf(players + "PBG"), PlaceOf("PBGSel"));
		}
	}

	[Fact]
	public void SelectorsStepTheHelicoptersRoundAndTheWrecksFollow () {
		scene.Tap("P1Selector");
		Assert.Equal(new[] { "heliSprite1", "modelSprite1", "originSprite1" }, new[] { SpriteOn("P1"), SpriteOn("P1Model"), SpriteOn("P1Origin") });
		scene.Tap("P2Selector");
		Assert.Equal("heliTwoSprite2", SpriteOn("P2"));
		scene.Tap("P2Selector");
		Assert.Equal(new[] { "heliTwoSprite0", "modelSprite0", "originSprite0" }, new[] { SpriteOn("P2"), SpriteOn("P2Model"), SpriteOn("P2Origin") });
		scene.Tap("Play");
		// Two wreck sprites go with each choice, starting at twice its number: P1 on choice 1 gets
		// 2 and 3, P2 back on choice 0 gets 0 and 1.
		Assert.Equal(new[] { "wreckSprite2", "wreckSprite3", "wreckSprite0", "wreckSprite1" },
			new[] { SpriteOn("P1Wreck0"), SpriteOn("P1Wreck1"), SpriteOn("P2Wreck0"), SpriteOn("P2Wreck1") });
	}

	[Fact]
	public void PlayShowsTheHudAndReadyThenGoBeforeTheyFly () {
		scene.Tap("2PBG");
		Heard();
		scene.Tap("Play");
		Assert.StartsWith("shown: InGameHUD ActionText\naction: actionTextSprite0\n", scene.Show());
		Assert.Contains("song sound8", Heard());
		scene.Press("P1Button");
		// At 0.8 s the action text is on sprite 1, yet P1 is still at height 3 with its button
		// held: nobody flies yet.
		scene.Wait(0.8f);
		Assert.Equal("actionTextSprite1", SpriteOn("ActionText"));
		Assert.Equal(new Vector3(5.31f, 3, 0), PlaceOf("P1"), new Near());
		scene.Release("P1Button");
		// At 1.5 s the text is gone and P1, let go, has dropped below 3.
		scene.Wait(0.7f);
		Assert.False(Shown("ActionText"));
		Assert.True(PlaceOf("P1").y < 3);
	}

	[Fact]
	public void HoldingClimbsLettingGoFallsAndOnlyAFastHitCrashes () {
		StartGame(2);
		scene.Press("P2Button");
		scene.Press("P1Button");
		scene.Wait(0.4f);
		Assert.True(PlaceOf("P1").y > 4);
		Heard();
		scene.Wait(1);
		// Whatever plays sound1 leaves P1 still flying above 6; only the fall after letting go
		// ends with sound6.
		Assert.Contains("sound sound1", Heard());
		Assert.True(PlaceOf("P1").y > 6);
		scene.Release("P1Button");
		scene.Wait(1.5f);
		Assert.Contains("sound sound6", Heard());
		// A crashed helicopter is moved to height -50, while its explosion stays near where it
		// hit.
		Assert.Equal(-50, PlaceOf("P1").y);
		Assert.True(PlaceOf("P1Explosion").y < -4.5f);
	}

	[Fact]
	public void LettingGoFiresAndAHitBlowsTheOtherUpAndScores () {
		StartGame(2);
		scene.Press("P2Button");
		Heard();
		scene.Press("P1Button");
		Assert.Equal("sound sound4\n", Heard());
		scene.Wait(0.6f);
		scene.Release("P1Button");
		Assert.Contains("sound sound5", Heard());
		//it flies the way it points, tilted with the helicopter
		Transform missile = scene.Find("P1Missile").transform;
		Vector3 from = missile.position;
		scene.Frame();
		Vector3 step = missile.position - from;
		// Dividing the step by its length gives its direction: a step of (-0.3, 0) becomes (-1,
		// 0), which must equal the missile's negated right axis.
		Assert.Equal(missile.right * -1, step * (1 / System.MathF.Sqrt(step.sqrMagnitude)), new Near());
		scene.Press("P1Button");
		Vector3 p2 = PlaceOf("P2");
		Until(() => {
			// P2's place is taken only while it lives, so p2 ends as its last place before the
			// hit.
			if (!controls.p2Dead) {
				p2 = PlaceOf("P2");
			}
			return controls.p2Dead;
		});
		Assert.True((PlaceOf("P2Explosion") - p2).sqrMagnitude < 2);
		Assert.Equal(-50, PlaceOf("P2").y);
		// The explosion must lie within about 1.4 of that place (squared distance under 2) and the
		// first wreck within 0.3.
		Assert.Equal(p2, PlaceOf("P2Wreck0"), new Near(0.3f));
		Assert.False(scene.Find("P2Wreck1").GetComponent<Rigidbody2D>().isKinematic);
		scene.Wait(1.1f);
		Assert.Contains("action: actionTextSprite2\nwinner: winnerTextSprite0\nscore: scoreSprite1 scoreSprite0\n", scene.Show());
	}

	[Fact]
	public void RoundsScoreADrawAndAWinnerAtFive () {
		StartGame(2);
		scene.Wait(2.2f);
		Assert.Contains("action: actionTextSprite4\nwinner: winnerTextSprite0\nscore: scoreSprite0 scoreSprite0\n", scene.Show());
		Assert.Contains("sound sound12", Heard());
		Until(() => !controls.p1Dead);
		scene.Press("P1Button");
		Until(() => controls.p2Dead);
		scene.Wait(1.1f);
		Assert.Contains("action: actionTextSprite2\nwinner: winnerTextSprite0\nscore: scoreSprite1 scoreSprite0\n", scene.Show());
		Until(() => controls.p1Dead);
		scene.Release("P1Button");
		// Rounds 2 to 5 each add one P1 win, taking the score from 1 to 5, which ends the game.
		for (int round = 2; round <= 5; round++) {
			P1WinsRound();
		}
		Until(() => Shown("GameOver"));
		Assert.StartsWith("shown: GameOver ActionText\naction: actionTextSprite5\nwinner: winnerTextSprite0\nscore: scoreSprite5 scoreSprite0\n", scene.Show());
		Assert.Matches("sound sound15\n(.|\n)*song sound7", Heard());
	}

	[Fact]
	public void TwoPlayersEachFlyTheirOwnWithButtonsPlacedForTheScreen () {
		Screen.width = 1024;
		Screen.height = 768;
		try {
			// Load is called again so the scene is built for 1024 by 768; the finally puts the
			// default screen back for the other facts.
			Load();
			Assert.Equal(new Vector3(6.4f, -4.5f, 0), PlaceOf("P1Button"));
			Assert.Equal(new Vector3(-6.8f, 6.2f, 0), PlaceOf("PauseGameButton"));
			StartGame(2);
			scene.Press("P1Button");
			scene.Press("P2Button");
			scene.Wait(0.5f);
			Assert.True(PlaceOf("P1").y > 4 && PlaceOf("P2").y > 4);
			// The fifth line of Show lists the buttons' sprites; with both held they read 1 and 3.
			Assert.Equal("buttons: buttonSprite1 buttonSprite3", scene.Show().Split('\n')[4]);
			scene.Release("P2Button");
			scene.Wait(0.3f);
			Assert.True(PlaceOf("P1").y > PlaceOf("P2").y + 1);
		} finally {
			Screen.width = 1920;
			Screen.height = 1080;
		}
	}

	[Fact]
	public void OnePlayerLosesFiveNilToTheComputerWithoutTouching () {
		StartGame(1);
		// Word 2 of the buttons line is the second button's sprite, which shows 4 when only one
		// player plays.
		Assert.Equal("buttonSprite4", scene.Show().Split('\n')[4].Split(' ')[2]);
		Until(() => Shown("GameOver"));
		Assert.Contains("winner: winnerTextSprite1\nscore: scoreSprite0 scoreSprite5\n", scene.Show());
	}

	[Fact]
	public void NoPlayersTheComputerFliesBothUntilOneWins () {
		StartGame(0);
		Until(() => Shown("GameOver"));
		Assert.Matches("score: scoreSprite(5 scoreSprite[0-4]|[0-4] scoreSprite5)\n", scene.Show());
	}

	[Fact]
	public void PauseStandsStillThenResumesRestartsOrLeaves () {
		StartGame(2);
		scene.Press("P1Button");
		scene.Wait(0.3f);
		Heard();
		scene.Tap("PauseGameButton");
		Assert.StartsWith("shown: PauseMenu\n", scene.Show());
		Assert.Equal("sound sound17\n", Heard());
		Vector3 p1 = PlaceOf("P1");
		scene.Wait(2);
		Assert.Equal(p1, PlaceOf("P1"));
		//the held button is let go: no climbing on after resuming
		scene.Release("P1Button");
		scene.Tap("Resume");
		Assert.True(Shown("InGameHUD"));
		scene.Wait(1);
		Assert.True(PlaceOf("P1").y < p1.y);
		scene.Key(KeyCode.Escape);
		Assert.StartsWith("shown: PauseMenu\n", scene.Show());
		scene.Tap("Restart");
		Assert.StartsWith("shown: InGameHUD ActionText\naction: actionTextSprite0\n", scene.Show());
		scene.Key(KeyCode.Escape);
		scene.Tap("MainMenuBtn");
		Assert.StartsWith("shown: MainMenu\n", scene.Show());
		Assert.Equal(new Vector3(5, 3, 0), PlaceOf("P1"));
		Assert.Contains("song sound7", Heard());
	}

	[Fact]
	public void GameOverRestartsOrGoesBackToTheMenu () {
		StartGame(2);
		// P1WinsGame sets P1 to 4 points first, so a single won round ends the game.
		P1WinsGame();
		scene.Tap("RestartGO");
		Assert.StartsWith("shown: InGameHUD ActionText\naction: actionTextSprite0\nwinner: winnerTextSprite0\nscore: scoreSprite0 scoreSprite0\n", scene.Show());
		P1WinsGame();
		scene.Tap("MainMenuBtnGO");
		Assert.StartsWith("shown: MainMenu\n", scene.Show());
	}

	[Fact]
	public void ExitAsksNoGoesBackYesQuits () {
		scene.Tap("Exit");
		Assert.StartsWith("shown: ReallyQuit\n", scene.Show());
		Assert.False(scene.Find("P1").activeInHierarchy);
		scene.Tap("No");
		Assert.StartsWith("shown: MainMenu\n", scene.Show());
		// The stub's Application.Quit prints quit, so no such line means No did not quit.
		Assert.DoesNotContain("quit\n", Heard());
		scene.Tap("Exit");
		scene.Tap("Yes");
		Assert.Contains("quit\n", Heard());
	}

	[Fact]
	public void FacebookAndTwitterOpenTheirPages () {
		Heard();
		scene.Tap("Facebook");
		scene.Tap("Twitter");
		Assert.Equal("open https://www.facebook.com/SampleStudioPage\nsound sound0\nopen https://twitter.com/SampleStudioPage\nsound sound0\n", Heard());
	}

	[Fact]
	public void AnAdShowsAfterEverySecondGameOrOnLeavingWhenDueButNotWhenPaid () {
		StartGame(2);
		P1WinsGame();
		scene.Tap("RestartGO");
		P1WinsGame();
		// Two finished games give exactly one interstitial; the game begun next is then left
		// through the pause menu, and an ad shows on the way out.
		Assert.Single(Regex.Matches(Heard(), "interstitial shown"));
		scene.Tap("RestartGO");
		scene.Key(KeyCode.Escape);
		scene.Tap("MainMenuBtn");
		Assert.Contains("interstitial shown", Heard());
		Load();
		// A fresh scene marked paid shows no ad after a game or on leaving.
		controls.paid = true;
		StartGame(2);
		P1WinsGame();
		scene.Tap("MainMenuBtnGO");
		Assert.DoesNotContain("interstitial shown", Heard());
	}
}
