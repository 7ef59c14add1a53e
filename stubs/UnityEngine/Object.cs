// Stand-in of the Unity engine: objects, components and transforms. Nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {

		public virtual string name { get; set; }

		internal bool destroyed;

		/// <summary>
		/// Copies the whole object with its children and components. A field that pointed into the
		/// original points to the copy's counterpart.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			var root = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = _Clone(root, null, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform)) _CopyFields(pair.Key, pair.Value, map);
			}
			Engine.AwakePending();
			return (T)map[original];
		}

		public static void Destroy(Object obj) {
			Engine.toDestroy.Add(obj);
		}

		private static GameObject _Clone(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			// The copy keeps the original's name; Unity names a clone after its original with
			// "(Clone)" appended, so a Find by the plain name here can hit the copy.
			var copy = new GameObject(source.name) { tag = source.tag };
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetParentLocal(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (var component in source.components) {
				if (component is Transform) continue;
				map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
			}
			foreach (var child in source.transform.children) _Clone(child.gameObject, copy.transform, map);
			return copy;
		}

		private static void _CopyFields(Object source, Object copy, Dictionary<Object, Object> map) {
			if (source is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)source).enabled;
			for (var type = source.GetType(); type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType) {
				// Copies every instance field, private and non-serialized ones included, down to
				// the first engine base class; Unity's Instantiate copies only serialized fields
				// and leaves the rest at their initial values.
				foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)) {
					var value = field.GetValue(source);
					if (value is Object && map.ContainsKey((Object)value)) value = map[(Object)value];
					if (value is Object[]) {
						var items = (Array)((Array)value).Clone();
						for (int i = 0; i < items.Length; i++) {
							var item = items.GetValue(i) as Object;
							if (item != null && map.ContainsKey(item)) items.SetValue(map[item], i);
						}
						value = items;
					}
					field.SetValue(copy, value);
				}
			}
		}
	}

	public class GameObject : Object {

		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }

		internal readonly List<Component> components = new List<Component>();
		internal bool inScene = true;

		public GameObject(string name) {
			this.name = name;
			transform = (Transform)Attach(new Transform());
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			activeSelf = value;
			if (value) Engine.AwakePending();
		}

		public T GetComponent<T>() {
			foreach (var component in components) {
				if (component is T) return (T)(object)component;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component, new() {
			var component = (T)Attach(new T());
			Engine.AwakePending();
			return component;
		}

		/// <summary>
		/// An active object of the scene with this name, or null.
		/// </summary>
		public static GameObject Find(string name) {
			return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject FindWithTag(string tag) {
			// A tag that was never declared gives null here, unlike Unity, which throws for an
			// undefined tag.
			return Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return FindWithTag(tag);
		}

		internal Component Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour) Engine.created.Add((MonoBehaviour)component);
			return component;
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {

		/// <summary>
		/// A plain field: setting it runs no code, whereas Unity's enabled property calls OnEnable
		/// or OnDisable on the component.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {

		internal bool awoken, started;

		public void Invoke(string methodName, float time) {
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, at = Time.time + time, rate = -1 });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, at = Time.time + time, rate = repeatRate });
		}
	}

	/// <summary>
	/// Position, rotation and scale in a parent hierarchy: children follow their parent's moves and
	/// turns.
	/// </summary>
	public class Transform : Component {

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		internal readonly List<Transform> children = new List<Transform>();
		private Transform _parent;

		public Transform parent {
			get { return _parent; }
			set {
				var keptPosition = position;
				var keptRotation = rotation;
				SetParentLocal(value);
				position = keptPosition;
				rotation = keptRotation;
			}
		}

		public Vector3 lossyScale {
			get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
			set {
				if (_parent == null) {
					localPosition = value;
					return;
				}
				var scale = _parent.lossyScale;
				var local = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
				localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
			}
		}

		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
		}

		public void Rotate(Vector3 eulers) {
			localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
		}

		internal void SetParentLocal(Transform value) {
			if (_parent != null) _parent.children.Remove(this);
			_parent = value;
			if (_parent != null) _parent.children.Add(this);
		}
	}
}
