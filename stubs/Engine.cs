// Stand-in of the Unity engine: the host part that the engine itself does, for example/ and tests/
// only. It holds the live scene, plays frames (Start once, then Update, then coroutines) and sets
// the mouse and the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static List<GameObject> scene = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();
		static int frameCount;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float until;
			public int frame;
		}

		// empties the scene and sets time, mouse, random numbers and the ad service back
		public static void Clear () {
			scene.Clear();
			routines.Clear();
			frameCount = 0;
			Time.time = 0;
			Time.deltaTime = 0;
			Input.held = new bool[3];
			Input.heldBefore = new bool[3];
			Random.source = new System.Random(1);
			Advertisements.Advertisement.isInitialized = false;
			Advertisements.Advertisement.gameId = null;
		}

		// keeps an object out of the scene, as a prefab that Instantiate copies
		public static void Prefab (GameObject original) {
			scene.Remove(original);
		}

		public static void SetScreen (int width, int height) {
			Screen.width = width;
			Screen.height = height;
		}

		public static void SetMouseButton (int button, bool down) {
			Input.held[button] = down;
		}

		public static void Frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			frameCount++;
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject g in scene) {
				foreach (Component c in g.components) {
					if (c is MonoBehaviour script) {
						scripts.Add(script);
					}
				}
			}
			foreach (MonoBehaviour script in scripts) {
				if (script && script.enabled && !script.started) {
					script.started = true;
					Call(script, "Start", null);
				}
			}
			foreach (MonoBehaviour script in scripts) {
				if (script && script.enabled) {
					Call(script, "Update", null);
				}
			}
			foreach (Routine routine in routines.ToArray()) {
				if (!routine.owner || (routine.frame < frameCount && Time.time >= routine.until && !Advance(routine))) {
					routines.Remove(routine);
				}
			}
			Array.Copy(Input.held, Input.heldBefore, Input.held.Length);
		}

		// calls a script's method by name, private or public; one returning IEnumerator runs as a
		// coroutine up to its first yield
		internal static bool Call (MonoBehaviour script, string methodName, object value) {
			MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) {
				return false;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			IEnumerator body = method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
			if (body != null) {
				Routine routine = new Routine { owner = script, body = body };
				if (Advance(routine)) {
					routines.Add(routine);
				}
			}
			return true;
		}

		static bool Advance (Routine routine) {
			if (!routine.body.MoveNext()) {
				return false;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.until = wait == null ? 0 : Time.time + wait.seconds;
			routine.frame = frameCount;
			return true;
		}
	}
}
