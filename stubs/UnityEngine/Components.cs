// Stand-in for the Unity engine, not Unity's code: sprites, sound, bodies and the application.
// Nothing is drawn and no physics runs; what a player would hear, or see leave the game,
// is one line on standard output.
using System;

namespace UnityEngine {
	public class Sprite {
		public string name;
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public class Animator : Behaviour {
		public void Play (int stateNameHash) {
		}
	}

	public class Rigidbody2D : Component {
		public bool isKinematic;

		public void AddForce (Vector2 force) {
		}

		public void AddTorque (float torque) {
		}
	}

	public class AudioClip {
		public string name;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;

		public void Play () {
			Console.WriteLine("song " + clip.name);
		}

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) {
			Console.WriteLine("sound " + clip.name);
		}
	}

	public static class Application {
		public static event Action quitting;

		public static void Quit () {
			Console.WriteLine("quit");
			if (quitting != null) {
				quitting();
			}
		}

		public static void OpenURL (string url) {
			Console.WriteLine("open " + url);
		}
	}
}
