// Stand-in for the Unity engine, not Unity's code: transforms and the 2D math that the game uses.
// Rotations turn about z only, as the game's do.
using System;

namespace UnityEngine {
	public class Transform : Component {
		private Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		//setting the parent keeps the world position and rotation
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				parentTransform = value;
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position {
			get {
				if (parentTransform == null) {
					return localPosition;
				}
				// Only the parent's own localScale is applied, not its ancestors'; Unity's world
				// position takes in the scale of the whole chain.
				Vector3 scale = parentTransform.localScale;
				Vector3 scaled = new Vector3(scale.x * localPosition.x, scale.y * localPosition.y, scale.z * localPosition.z);
				return parentTransform.position + parentTransform.rotation * scaled;
			}
			set {
				if (parentTransform == null) {
					localPosition = value;
				} else {
					Vector3 scale = parentTransform.localScale;
					Vector3 turned = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
					localPosition = new Vector3(turned.x / scale.x, turned.y / scale.y, turned.z / scale.z);
				}
			}
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 right {
			get { return rotation * new Vector3(1, 0, 0); }
		}

		//moves along the object's own axes
		public void Translate (Vector3 translation) {
			position = position + rotation * translation;
		}
	}

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 up { get { return new Vector2(0, 1); } }

		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator / (Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public float sqrMagnitude {
			get { return x * x + y * y + z * z; }
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	//a turn about z, in degrees
	public struct Quaternion {
		private float angle;

		public static Quaternion identity { get { return new Quaternion(); } }

		public static Quaternion Euler (Vector3 euler) {
			// Only the z angle is kept, so turns about x or y are dropped; Unity's Euler keeps all
			// three axes.
			return new Quaternion { angle = euler.z };
		}

		public static Quaternion Inverse (Quaternion rotation) {
			return new Quaternion { angle = -rotation.angle };
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion { angle = a.angle + b.angle };
		}

		public static Vector3 operator * (Quaternion rotation, Vector3 point) {
			double radians = rotation.angle * Math.PI / 180.0;
			float cos = (float)Math.Cos(radians);
			float sin = (float)Math.Sin(radians);
			return new Vector3(point.x * cos - point.y * sin, point.x * sin + point.y * cos, point.z);
		}
	}

	public static class Mathf {
		public static float Lerp (float a, float b, float t) {
			return a + (b - a) * Math.Clamp(t, 0, 1);
		}

		public static float Abs (float f) {
			return Math.Abs(f);
		}
	}

	public static class Random {
		private static System.Random generator = new System.Random();

		public static void InitState (int seed) {
			generator = new System.Random(seed);
		}

		public static float Range (float min, float max) {
			// NextDouble stays below 1, so this stub never returns max; Unity's float Range can
			// return max itself.
			return min + (float)generator.NextDouble() * (max - min);
		}
	}
}
