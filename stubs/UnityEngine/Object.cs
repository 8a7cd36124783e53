// Stand-in for the Unity engine: objects, game objects and components, in a plain form.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		internal virtual bool gone => destroyed;

		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.gone, bNull = b is null || b.gone;
			return aNull || bNull ? aNull && bNull : (object)a == b;
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Copies keep the original's name, whereas Unity names a clone with "(Clone)" appended;
		/// the tests find copied screens and sounds by their plain names.
		/// </summary>
		public static Object Instantiate(Object original) {
			var copies = new Dictionary<Object, Object>();
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			Transform copy = copyHierarchy(root, copies).transform;
			foreach (Object clone in copies.Values) {
				for (System.Type type = clone.GetType(); type != null; type = type.BaseType) {
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (field.GetValue(clone) is Object value && copies.TryGetValue(value, out Object counterpart)) {
							field.SetValue(clone, counterpart);
						}
					}
				}
			}
			copy.parentTransform = null;
			return copies[original];
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object copy = Instantiate(original);
			Transform transform = (copy as GameObject ?? ((Component)copy).gameObject).transform;
			transform.position = position;
			transform.rotation = rotation;
			return copy;
		}

		static GameObject copyHierarchy(GameObject original, Dictionary<Object, Object> copies) {
			var copy = (GameObject)original.MemberwiseClone();
			copies[original] = copy;
			Host.objects.Add(copy);
			copy.components = new List<Component>();
			foreach (Component component in original.components) {
				var clone = (Component)component.MemberwiseClone();
				copies[component] = clone;
				copy.components.Add(clone);
			}
			List<Transform> children = copy.transform.children = new List<Transform>();
			foreach (Transform child in original.transform.children) {
				children.Add(copyHierarchy(child.gameObject, copies).transform);
			}
			return copy;
		}

		public static void Destroy(Object obj) {
			// Only a game object can be passed: a component fails this cast, whereas Unity's
			// Destroy removes just that component.
			Host.pendingDestroys.Add((GameObject)obj);
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];

		public T AddComponent<T>() where T : Component, new() {
			var component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component component in components) {
				if (component is T found) {
					return found;
				}
			}
			return null;
		}

		public Component GetComponent(string type) {
			return components.Find(component => component.GetType().Name == type);
		}

		public bool CompareTag(string tag) => this.tag == tag;

		public static GameObject Find(string name) {
			return Host.objects.Find(gameObject => gameObject.name == name);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		internal override bool gone => gameObject.destroyed;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public static void print(object message) {
			System.Console.WriteLine(message);
		}
	}
}
