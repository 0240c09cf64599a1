/*
 * Checks the rules under the jobs: when a missile is cancelled, comes back or is fired by a crash,
 * and that Escape leaves the game-over screen alone. Each fact starts a two-player game first.
 */
using UnityEngine;
using Xunit;

//the rules that the jobs rest on
public class RuleTests : GameTest {
	//missiles
	[Fact]
	public void AFingerSlidingOffItsButtonCancelsTheMissile () {
		StartGame(2);
		scene.Press("P1Button");
		Assert.Equal("buttonSprite1", SpriteOn("P1Button"));
		foreach (TouchPhase phase in new[] { TouchPhase.Moved, TouchPhase.Ended }) {
			// The finger slides to the screen's corner at pixel (0, 0) and lifts there, which lets
			// the button go without firing.
			Input.touches = new[] { new Touch { fingerId = 0, position = Vector2.zero, phase = phase } };
			PlayerLoop.Frame(Scene.frameTime);
		}
		Assert.Equal("buttonSprite0", SpriteOn("P1Button"));
		Until(() => controls.p1Dead);
		Assert.DoesNotContain("sound sound5", Heard());
	}

	[Fact]
	public void AMissileThatMissesBurstsAndComesBack () {
		StartGame(2);
		scene.Tap("P1Button");
		Assert.Null(scene.Find("P1Missile").transform.parent);
		scene.Wait(0.2f);
		scene.Press("P1Button");
		Heard();
		scene.Wait(2);
		Assert.Contains("sound sound3", Heard());
		Assert.Same(scene.Find("P1").transform, scene.Find("P1Missile").transform.parent);
	}

	[Fact]
	public void AHelicopterThatCrashesWithItsMissileReadyFiresIt () {
		StartGame(2);
		scene.Wait(0.8f);
		scene.Press("P1Button");
		Heard();
		Until(() => controls.p1Dead);
		// The crash, sound6, comes before the shot, sound5, and the explosion is high above 6.
		Assert.Contains("sound sound6\nsound sound5\n", Heard());
		Assert.True(PlaceOf("P1Explosion").y > 6);
		Assert.Null(scene.Find("P1Missile").transform.parent);
	}

	//pausing
	[Fact]
	public void EscapeDoesNotPauseTheGameOverScreen () {
		StartGame(2);
		P1WinsGame();
		scene.Key(KeyCode.Escape);
		Assert.StartsWith("shown: GameOver ActionText\n", scene.Show());
	}
}
