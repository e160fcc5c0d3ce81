// Stand-in of the Unity engine: objects, components and scripts, with only the members that
// src/ calls. Written from those callers, not from the engine's own source.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// false for null or destroyed objects, as in if (obj) and !obj
		public static implicit operator bool (Object obj) {
			return (object)obj != null && !obj.destroyed && !(obj is Component c && c.gameObject.destroyed);
		}

		// a live copy of a GameObject with copies of its components; their Awake runs now, Start
		// with the next frame
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			// Anything but a GameObject throws an InvalidCastException here, whereas Unity also
			// clones from a component and returns the matching component.
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = source.transform.localScale;
			// Only this object's own components are copied and its children are not, whereas Unity
			// copies the whole hierarchy.
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					copy.Attach(c.Copy());
				}
			}
			return copy;
		}

		// takes a GameObject and its children out of the scene
		public static void Destroy (Object obj) {
			// Objects leave the scene at once here, whereas Unity destroys them at the end of the
			// frame. A component passed here throws, whereas Unity removes just that component.
			foreach (Transform t in ((GameObject)obj).transform.GetComponentsInChildren<Transform>()) {
				t.gameObject.destroyed = true;
				Engine.scene.Remove(t.gameObject);
			}
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject (string name) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.scene.Add(this);
		}

		internal void Attach (Component component) {
			component.gameObject = this;
			components.Add(component);
			MonoBehaviour script = component as MonoBehaviour;
			if (script != null) {
				script.started = false;
				Engine.Call(script, "Awake", null);
			}
		}

		public static GameObject Find (string name) {
			return Engine.scene.Find(g => g.name == name);
		}

		public static GameObject FindWithTag (string tag) {
			return Engine.scene.Find(g => g.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.scene.FindAll(g => g.tag == tag).ToArray();
		}

		public Component GetComponent (Type type) {
			return components.Find(c => type.IsInstanceOfType(c));
		}

		public T GetComponent<T> () where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T();
			Attach(component);
			return component;
		}

		// calls the method of that name on every script of this object; a method that returns
		// IEnumerator is started as a coroutine
		public void SendMessage (string methodName, object value = null) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour script && Engine.Call(script, methodName, value)) {
					received = true;
				}
			}
			if (!received) {
				Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		/// <summary>
		/// Only the getter is overridden, so setting name on a component changes the component's
		/// own inherited field, not its GameObject's name as Unity does.
		/// </summary>
		public override string name { get { return gameObject.name; } }

		internal virtual Component Copy () {
			return (Component)MemberwiseClone();
		}

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent (Type type) {
			return gameObject.GetComponent(type);
		}

		// this object's components of type T and those of all objects below it
		public T[] GetComponentsInChildren<T> () where T : Component {
			List<T> found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}

		static void Collect<T> (Transform t, List<T> found) where T : Component {
			foreach (Component c in t.gameObject.components) {
				if (c is T) {
					found.Add((T)c);
				}
			}
			foreach (Transform child in t.children) {
				Collect(child, found);
			}
		}

		public void SendMessage (string methodName, object value = null) {
			gameObject.SendMessage(methodName, value);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine (string methodName) {
			Engine.Call(this, methodName, null);
		}
	}

	public class Transform : Component {
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		// keeps the world position and rotation; the child then follows its parent
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = p;
				rotation = r;
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		// a child by its path of names, as "a/b/c"
		public Transform Find (string path) {
			Transform t = this;
			foreach (string childName in path.Split('/')) {
				t = t.children.Find(c => c.name == childName);
				if (t == null) {
					return null;
				}
			}
			return t;
		}

		public Vector3 TransformDirection (Vector3 direction) {
			return rotation * direction;
		}

		public void Translate (Vector3 translation) {
			position += rotation * translation;
		}
	}
}
