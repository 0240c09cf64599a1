// Stand-in for the Unity engine, not Unity's code: touches and keys, the screen, the camera,
// and the 2D raycast that finds what a touch lands on.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode { Space, Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		//set by whoever runs the frames: the touches and the keys held in the next frame
		public static Touch[] touches = new Touch[0];
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static bool GetKey (KeyCode key) {
			return keys.Contains(key);
		}

		public static Touch GetTouch (int index) {
			return touches[index];
		}
	}

	public static class Screen {
		public static int width = 1920;
		public static int height = 1080;
	}

	//an orthographic view centred on the origin
	public class Camera : Behaviour {
		public float orthographicSize = 7;

		public static Camera main {
			get {
				foreach (GameObject gameObject in PlayerLoop.objects) {
					Camera camera = gameObject.GetComponent<Camera>();
					if (camera != null && gameObject.activeInHierarchy) {
						return camera;
					}
				}
				return null;
			}
		}

		private float unitsPerPixel {
			get { return 2 * orthographicSize / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint (Vector3 point) {
			return new Vector3((point.x - Screen.width / 2f) * unitsPerPixel, (point.y - Screen.height / 2f) * unitsPerPixel, 0);
		}

		public Vector3 WorldToScreenPoint (Vector3 point) {
			return new Vector3(point.x / unitsPerPixel + Screen.width / 2f, point.y / unitsPerPixel + Screen.height / 2f, 0);
		}
	}

	//a box of that size, centred on its object
	public class BoxCollider2D : Behaviour {
		public Vector2 size;
	}

	public struct RaycastHit2D {
		public Transform transform;
	}

	public static class Physics2D {
		//the game casts with a zero direction: the active object whose box holds the origin
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction) {
			foreach (GameObject gameObject in PlayerLoop.objects) {
				BoxCollider2D box = gameObject.GetComponent<BoxCollider2D>();
				if (box != null && gameObject.activeInHierarchy) {
					Vector3 centre = gameObject.transform.position;
					if (Math.Abs(origin.x - centre.x) <= box.size.x / 2 && Math.Abs(origin.y - centre.y) <= box.size.y / 2) {
						return new RaycastHit2D { transform = gameObject.transform };
					}
				}
			}
			return new RaycastHit2D();
		}
	}
}
