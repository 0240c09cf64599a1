using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

//the engine's state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

//plays the game as a player would, in the scene that the start builds
public abstract class GameTest : IDisposable {
	private TextWriter console = Console.Out;
	private StringWriter heard = new StringWriter();
	protected Scene scene;
	protected Controls controls;

	protected GameTest () {
		// The test reads everything the game writes to the console through Heard(), and Dispose
		// puts the console back.
		Console.SetOut(heard);
		// A fixed seed makes every Random.Range call, and so the computer's play, repeat from run
		// to run.
		UnityEngine.Random.InitState(7);
		Load();
	}

	protected void Load () {
		scene = Scene.Load();
		controls = scene.controls;
	}

	public void Dispose () {
		Console.SetOut(console);
	}

	//what was heard since the last call
	protected string Heard () {
		string said = heard.ToString();
		heard.GetStringBuilder().Clear();
		return said;
	}

	protected bool Shown (string name) {
		return scene.Find(name).activeSelf;
	}

	protected string SpriteOn (string name) {
		return scene.Find(name).GetComponent<SpriteRenderer>().sprite.name;
	}

	protected Vector3 PlaceOf (string name) {
		return scene.Find(name).transform.position;
	}

	protected void Until (Func<bool> done) {
		// The loop stops after at most 60 × 300 = 18000 frames, and the assert after it fails the
		// test if done never came true.
		for (int frame = 0; frame < 60 * 300 && !done(); frame++) {
			scene.Frame();
		}
		Assert.True(done());
	}

	//a new game, played up to the moment the players get control
	protected void StartGame (int players) {
		scene.Tap(players + "PBG");
		scene.Key(KeyCode.Space);
		Until(() => !controls.p1Dead);
	}

	//P1 stays up while P2, left alone, falls and crashes; held until the next round or game over
	protected void P1WinsRound () {
		Until(() => !controls.p1Dead);
		scene.Press("P1Button");
		Until(() => controls.p2Dead);
		Until(() => controls.p1Dead);
		scene.Release("P1Button");
	}

	protected void P1WinsGame () {
		// One more won round makes five, the score at which the game ends.
		controls.p1Score = 4;
		P1WinsRound();
		Until(() => Shown("GameOver"));
	}
}

//places alike to within a tolerance
public class Near : IEqualityComparer<Vector3> {
	private float tolerance;

	public Near (float tolerance = 0.01f) {
		this.tolerance = tolerance;
	}

	public bool Equals (Vector3 a, Vector3 b) {
		return (a - b).sqrMagnitude <= tolerance * tolerance;
	}

	public int GetHashCode (Vector3 place) {
		// Nearness is not transitive, so only a constant hash agrees with Equals.
		return 0;
	}
}
