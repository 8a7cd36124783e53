// Stand-in for the Unity engine: the clock, input, quitting, and the frame that the host runs.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Time {
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Input {
		public static bool anyKeyDown => Host.pressed.Count > 0;

		public static bool GetButtonDown(string buttonName) => Host.pressed.Contains(buttonName);

		/// <summary>
		/// Returns the held value at once, or 0 for an axis not held, without the gradual rise and
		/// fall Unity's input manager gives keyboard axes.
		/// </summary>
		public static float GetAxis(string axisName) => Host.axes.GetValueOrDefault(axisName);
	}

	public static class Application {
		public static void Quit() {
			Host.quit = true;
		}
	}

	// The host's side: the live scene, what is pressed and held, and the frame step.
	public static class Host {
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly HashSet<string> pressed = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool quit;
		internal static readonly List<GameObject> pendingDestroys = new List<GameObject>();
		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

		// Takes an object and its children out of the scene, to be copied by Instantiate only.
		public static void prefab(GameObject root) {
			objects.Remove(root);
			foreach (Transform child in root.transform) {
				prefab(child.gameObject);
			}
		}

		public static IEnumerable<T> liveComponents<T>() where T : Component {
			return objects.ToArray().SelectMany(gameObject => gameObject.components.OfType<T>());
		}

		public static void step(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			// Newest first: a manager made before the objects it clears runs after them.
			MonoBehaviour[] scripts = liveComponents<MonoBehaviour>().Reverse().ToArray();
			foreach (MonoBehaviour script in scripts) {
				start(script);
			}
			foreach (MonoBehaviour script in scripts) {
				if (script.enabled) {
					call(script, "Update");
				}
			}
			foreach (NavMeshAgent agent in liveComponents<NavMeshAgent>()) {
				if (agent.destination != null) {
					agent.walk();
				}
			}
			sendTriggers();
			foreach (GameObject gameObject in pendingDestroys.ToArray()) {
				gameObject.transform.parent?.children.Remove(gameObject.transform);
				end(gameObject);
			}
			pendingDestroys.Clear();
			pressed.Clear();
		}

		// Ends the scene and starts the clock afresh.
		public static void reset() {
			foreach (GameObject gameObject in objects) {
				gameObject.destroyed = true;
			}
			objects.Clear();
			pendingDestroys.Clear();
			overlaps.Clear();
			pressed.Clear();
			axes.Clear();
			quit = false;
			Time.time = 0;
			Time.timeScale = 1;
		}

		static void sendTriggers() {
			Collider[] colliders = liveComponents<Collider>().ToArray();
			var now = new HashSet<(Collider, Collider)>();
			// Only the trigger's own object hears OnTriggerEnter and OnTriggerExit, only for
			// non-trigger colliders and with no Rigidbody needed; Unity also messages the other
			// collider's object.
			foreach (Collider trigger in colliders.Where(collider => collider.isTrigger)) {
				foreach (Collider other in colliders.Where(collider => !collider.isTrigger && collider.gameObject != trigger.gameObject)) {
					if ((other.transform.position - trigger.transform.position).magnitude < trigger.radius + other.radius) {
						now.Add((trigger, other));
						if (!overlaps.Contains((trigger, other))) {
							send(trigger.gameObject, "OnTriggerEnter", other);
						}
					}
				}
			}
			foreach ((Collider trigger, Collider other) in overlaps) {
				if (!now.Contains((trigger, other)) && trigger != null && other != null) {
					send(trigger.gameObject, "OnTriggerExit", other);
				}
			}
			overlaps = now;
		}

		static void send(GameObject gameObject, string message, Collider other) {
			foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToArray()) {
				start(script);
				call(script, message, other);
			}
		}

		static void start(MonoBehaviour script) {
			if (!script.started) {
				script.started = true;
				call(script, "Start");
			}
		}

		static void call(MonoBehaviour script, string method, params object[] arguments) {
			script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, arguments);
		}

		static void end(GameObject gameObject) {
			gameObject.destroyed = true;
			objects.Remove(gameObject);
			foreach (Transform child in gameObject.transform) {
				end(child.gameObject);
			}
		}
	}
}
