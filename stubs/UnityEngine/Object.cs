// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Models the object graph: each GameObject adds itself to Engine.objects when made and keeps
	/// its Transform as component 0, and an object flagged destroyed compares equal to null.
	/// </summary>
	public class Object {
		internal bool destroyed;
		private string objectName;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		// As in the engine, a destroyed object equals null.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other is Object ? this == (Object)other : other == null && destroyed;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static Object Instantiate(Object original) {
			return Engine.Instantiate(original);
		}

		public static void Destroy(Object obj) {
			Engine.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
			gameObject.kept = true;
		}

		public static Object FindObjectOfType(Type type) {
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		// Components of that type on active scene objects, in creation order, in an array of that type.
		public static Object[] FindObjectsOfType(Type type) {
			List<Component> found = new List<Component>();
			foreach (GameObject gameObject in Engine.objects) {
				if (!gameObject.destroyed && gameObject.activeInHierarchy) {
					foreach (Component component in gameObject.components) {
						if (type.IsInstanceOfType(component) && !component.destroyed) {
							found.Add(component);
						}
					}
				}
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo((Component[])result);
			return result;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool kept;
		internal bool asset;
		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			Transform newTransform = new Transform();
			newTransform.gameObject = this;
			components.Add(newTransform);
			Engine.objects.Add(this);
		}

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (active != value) {
				bool wasActive = activeInHierarchy;
				active = value;
				Engine.ActiveChanged(this, wasActive);
			}
		}

		public T AddComponent<T>() where T : Component {
			// Unity runs Awake and OnEnable at once on an active object. Here the component stays
			// unawoken, so the engine sends it nothing until its object is next activated, unless
			// it was added while a scene builder ran.
			T component = (T)Activator.CreateInstance(typeof(T), true);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() {
			foreach (Component component in components) {
				if (component is T && !component.destroyed) {
					return (T)(object)component;
				}
			}
			return default(T);
		}

		// Itself included; children that are inactive are left out.
		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			CollectInChildren(found);
			return found.ToArray();
		}

		private void CollectInChildren<T>(List<T> found) {
			foreach (Component component in components) {
				if (component is T && !component.destroyed) {
					found.Add((T)(object)component);
				}
			}
			foreach (Transform child in transform.children) {
				if (child.gameObject.active) {
					child.gameObject.CollectInChildren(found);
				}
			}
		}

		public static GameObject FindWithTag(string tag) {
			foreach (GameObject gameObject in Engine.objects) {
				if (gameObject.tag == tag && !gameObject.destroyed && gameObject.activeInHierarchy) {
					return gameObject;
				}
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() {
			return gameObject.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain field here: setting it sends no OnEnable or OnDisable, which Unity sends.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.StartCoroutine(this, routine);
		}
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
		}

		public Vector3 position {
			// Only parent offsets are added; Unity also applies the parents' rotation and scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// The world position stays, as in the engine.
		public void SetParent(Transform newParent) {
			Vector3 worldPosition = position;
			Attach(newParent);
			position = worldPosition;
		}

		internal void Attach(Transform newParent) {
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null) {
				newParent.children.Add(this);
			}
		}
	}
}
