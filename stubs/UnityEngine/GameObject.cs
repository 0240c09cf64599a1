// Stand-in for the Unity engine, not Unity's code: game objects, components, behaviours,
// coroutines, and the player loop that runs their frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class GameObject {
		public string name;
		public Transform transform;
		private bool active = true;
		internal List<Component> components = new List<Component>();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			PlayerLoop.objects.Add(this);
		}

		/// <summary>
		/// Only adds the component; Unity calls Awake at once on a MonoBehaviour added to an active
		/// object, while here Awake waits for the next PlayerLoop.Frame.
		/// </summary>
		public T AddComponent<T> () where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T> () where T : class {
			foreach (Component component in components) {
				if (component is T found) {
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Only sets the flag; Unity also calls OnEnable or OnDisable on the object's scripts.
		/// </summary>
		public void SetActive (bool value) {
			active = value;
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		//only objects active in the hierarchy are found
		public static GameObject Find (string name) {
			foreach (GameObject found in PlayerLoop.objects) {
				if (found.name == name && found.activeInHierarchy) {
					return found;
				}
			}
			return null;
		}
	}

	public class Component {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () where T : class {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class MonoBehaviour : Behaviour {
		private const BindingFlags anyMethod = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal bool awoken;
		internal bool started;
		private List<Routine> routines = new List<Routine>();

		private class Routine {
			public IEnumerator steps;
			public float resumeAt;
		}

		//runs the IEnumerator method of that name up to its first yield
		public void StartCoroutine (string methodName) {
			Routine routine = new Routine { steps = (IEnumerator)GetType().GetMethod(methodName, anyMethod).Invoke(this, null) };
			routines.Add(routine);
			Step(routine);
		}

		public void StopAllCoroutines () {
			routines.Clear();
		}

		private void Step (Routine routine) {
			if (routine.steps.MoveNext()) {
				routine.resumeAt = Time.time + ((WaitForSeconds)routine.steps.Current).seconds;
			} else {
				routines.Remove(routine);
			}
		}

		internal void ResumeCoroutines () {
			foreach (Routine routine in routines.ToArray()) {
				if (routines.Contains(routine) && Time.time >= routine.resumeAt) {
					Step(routine);
				}
			}
		}

		//Unity calls the scripts' private messages by name
		internal void Send (string message) {
			MethodInfo method = GetType().GetMethod(message, anyMethod, Type.EmptyTypes);
			if (method != null) {
				method.Invoke(this, null);
			}
		}

		internal bool Runs {
			get { return enabled && gameObject.activeInHierarchy; }
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime;
		public static float time;
	}

	public static class PlayerLoop {
		internal static List<GameObject> objects = new List<GameObject>();

		//empties the scene, and sets time and input back as they are at launch
		public static void Clear () {
			objects.Clear();
			Time.timeScale = 1;
			Time.time = 0;
			Input.touches = new Touch[0];
			Input.keys.Clear();
		}

		//advances one frame of dt seconds
		public static void Frame (float dt) {
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject gameObject in objects.ToArray()) {
				foreach (Component component in gameObject.components) {
					if (component is MonoBehaviour behaviour) {
						behaviours.Add(behaviour);
					}
				}
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy) {
					behaviour.awoken = true;
					behaviour.Send("Awake");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				if (!behaviour.started && behaviour.Runs) {
					behaviour.started = true;
					behaviour.Send("Start");
				}
			}
			// FixedUpdate runs once per frame while time runs; Unity runs it on its own fixed
			// step, which can be zero or several times a frame.
			if (Time.timeScale != 0) {
				foreach (MonoBehaviour behaviour in behaviours) {
					if (behaviour.started && behaviour.Runs) {
						behaviour.Send("FixedUpdate");
					}
				}
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				if (behaviour.started && behaviour.Runs) {
					behaviour.Send("Update");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				behaviour.ResumeCoroutines();
			}
		}
	}
}
