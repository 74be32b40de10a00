// Stand-in for the Unity engine's player loop: it calls the scripts' messages by reflection, runs
// frames and coroutines, copies objects, destroys them and loads scenes. The class Engine is the
// stand-in's own host side (scene builders, frames, reset), which the engine keeps inside.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Runs the game's scripts the way Unity's player loop would, but builds scenes from registered
	/// code instead of loading files, and keeps every object, coroutine, pending destroy and
	/// pending scene load in static lists that Reset empties.
	/// </summary>
	public static class Engine {
		private class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public double resumeAt;
			public int resumeFrame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static readonly List<Object> destroyQueue = new List<Object>();
		private static string pendingScene;
		private static bool inFrame;
		private static bool loading;
		public static int frameCount;

		private static double Now {
			get { return frameCount / 60.0; }
		}

		// The host registers what each scene file would hold, built in code.
		public static void RegisterScene(string name, Action builder) {
			scenes[name] = builder;
		}

		// Time.deltaTime = 1/60; Start, Update, coroutines, LateUpdate, OnGUI, destroys, then a scene load.
		public static void Frame() {
			inFrame = true;
			frameCount++;
			// Always 1/60 here, while Unity sets deltaTime from the real time the last frame took.
			Time.deltaTime = 1 / 60f;
			Input.BeginFrame();
			List<MonoBehaviour> behaviours = LiveBehaviours();
			foreach (MonoBehaviour behaviour in behaviours) {
				if (!behaviour.started && IsLive(behaviour)) {
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
			SendAll(behaviours, "Update");
			StepRoutines();
			SendAll(behaviours, "LateUpdate");
			// OnGUI is sent once a frame here; Unity sends it once for each GUI event, so often
			// several times in one frame.
			SendAll(behaviours, "OnGUI");
			foreach (Object obj in destroyQueue.ToArray()) {
				Remove(obj);
			}
			destroyQueue.Clear();
			objects.RemoveAll(gameObject => gameObject.destroyed);
			Input.EndFrame();
			inFrame = false;
			LoadPendingScene();
		}

		// Everything the engine holds goes: objects, assets, scenes, input, prefs and time.
		public static void Reset() {
			foreach (GameObject gameObject in objects.ToArray()) {
				Remove(gameObject);
			}
			objects.Clear();
			scenes.Clear();
			routines.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			inFrame = false;
			loading = false;
			frameCount = 0;
			Resources.Clear();
			Input.Reset();
			PlayerPrefs.Reset();
			Application.quit = false;
			Application.loadedLevelName = null;
		}

		internal static void LoadScene(string name) {
			pendingScene = name;
			LoadPendingScene();
		}

		// Outside a frame the load happens at once; a load asked for while loading follows it.
		private static void LoadPendingScene() {
			if (inFrame || loading) {
				return;
			}
			loading = true;
			while (pendingScene != null) {
				string name = pendingScene;
				pendingScene = null;
				foreach (GameObject gameObject in objects.ToArray()) {
					if (!Root(gameObject).kept && gameObject.transform.parent == null && gameObject.activeInHierarchy) {
						SendDisable(gameObject);
					}
				}
				foreach (GameObject gameObject in objects.ToArray()) {
					if (!Root(gameObject).kept) {
						Remove(gameObject);
					}
				}
				objects.RemoveAll(gameObject => gameObject.destroyed);
				Application.loadedLevelName = name;
				int first = objects.Count;
				scenes[name]();
				foreach (GameObject gameObject in objects.GetRange(first, objects.Count - first)) {
					Awaken(gameObject);
				}
				SendAll(LiveBehaviours(), "OnLevelWasLoaded");
			}
			loading = false;
		}

		internal static void MakeAsset(GameObject gameObject) {
			gameObject.asset = true;
			objects.Remove(gameObject);
			foreach (Transform child in gameObject.transform.children) {
				MakeAsset(child.gameObject);
			}
		}

		// Copies the whole hierarchy; references inside it point at the copies, others stay shared.
		internal static Object Instantiate(Object original) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> copies = new List<GameObject>();
			GameObject copy = CopyTree(source, null, map, copies);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			foreach (GameObject gameObject in copies) {
				Awaken(gameObject);
			}
			return map[original];
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> copies) {
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.active = source.active;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.Attach(parent);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copies.Add(copy);
			foreach (Component component in source.components) {
				if (!(component is Transform)) {
					Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
					componentCopy.gameObject = copy;
					copy.components.Add(componentCopy);
					map[component] = componentCopy;
				}
			}
			foreach (Transform child in source.transform.children) {
				CopyTree(child.gameObject, copy.transform, map, copies);
			}
			return copy;
		}

		// Public fields, as the engine serializes them; delegates are not serialized.
		private static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map) {
			for (Type type = source.GetType(); type != typeof(Object); type = type.BaseType) {
				// Only public fields are copied. Unity also copies private fields marked
				// SerializeField and gives the copy its own lists, which Remap leaves shared
				// because it only remaps arrays.
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
					if (!field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(field.FieldType)) {
						field.SetValue(copy, Remap(field.GetValue(source), map));
					}
				}
			}
		}

		private static object Remap(object value, Dictionary<Object, Object> map) {
			Object mapped;
			if (value is Object && map.TryGetValue((Object)value, out mapped)) {
				return mapped;
			}
			Array array = value as Array;
			if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) {
				Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) {
					arrayCopy.SetValue(Remap(array.GetValue(i), map), i);
				}
				return arrayCopy;
			}
			return value;
		}

		internal static void Destroy(Object obj) {
			GameObject gameObject = obj as GameObject;
			if (gameObject != null && gameObject.activeInHierarchy && !destroyQueue.Contains(obj)) {
				SendDisable(gameObject);
			}
			if (!destroyQueue.Contains(obj)) {
				destroyQueue.Add(obj);
			}
		}

		private static void Remove(Object obj) {
			GameObject gameObject = obj as GameObject;
			if (gameObject != null) {
				foreach (Transform child in gameObject.transform.children.ToArray()) {
					Remove(child.gameObject);
				}
				foreach (Component component in gameObject.components) {
					component.destroyed = true;
				}
				gameObject.transform.Attach(null);
			} else if (obj is Component) {
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
			// No OnDestroy message is ever sent here, while Unity calls OnDestroy on each
			// destroyed script that had been awake.
			obj.destroyed = true;
		}

		internal static void ActiveChanged(GameObject gameObject, bool wasActive) {
			if (gameObject.asset || gameObject.destroyed || wasActive == gameObject.activeInHierarchy) {
				return;
			}
			if (wasActive) {
				SendDisable(gameObject);
			} else {
				foreach (GameObject inTree in Tree(gameObject)) {
					Awaken(inTree);
				}
			}
		}

		// Awake then OnEnable for the components not yet awake; OnEnable alone for the others.
		private static void Awaken(GameObject gameObject) {
			if (gameObject.asset || gameObject.destroyed || !gameObject.activeInHierarchy) {
				return;
			}
			foreach (Component component in gameObject.components.ToArray()) {
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null) {
					if (!behaviour.awoken) {
						behaviour.awoken = true;
						Send(behaviour, "Awake");
					}
					if (behaviour.enabled) {
						Send(behaviour, "OnEnable");
					}
				}
			}
		}

		private static void SendDisable(GameObject gameObject) {
			foreach (GameObject inTree in Tree(gameObject)) {
				foreach (Component component in inTree.components.ToArray()) {
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null && behaviour.awoken && behaviour.enabled && !behaviour.destroyed) {
						Send(behaviour, "OnDisable");
					}
				}
			}
		}

		private static List<GameObject> Tree(GameObject gameObject) {
			List<GameObject> tree = new List<GameObject>();
			tree.Add(gameObject);
			for (int i = 0; i < tree.Count; i++) {
				foreach (Transform child in tree[i].transform.children) {
					if (child.gameObject.active) {
						tree.Add(child.gameObject);
					}
				}
			}
			return tree;
		}

		private static GameObject Root(GameObject gameObject) {
			Transform transform = gameObject.transform;
			while (transform.parent != null) {
				transform = transform.parent;
			}
			return transform.gameObject;
		}

		private static bool IsLive(MonoBehaviour behaviour) {
			return behaviour.awoken && behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
		}

		private static List<MonoBehaviour> LiveBehaviours() {
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject gameObject in objects) {
				foreach (Component component in gameObject.components) {
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null && IsLive(behaviour)) {
						behaviours.Add(behaviour);
					}
				}
			}
			return behaviours;
		}

		private static void SendAll(List<MonoBehaviour> behaviours, string message) {
			foreach (MonoBehaviour behaviour in behaviours) {
				if (IsLive(behaviour)) {
					Send(behaviour, message);
				}
			}
		}

		// The message is looked up by name on the class and its bases, public or not.
		private static void Send(MonoBehaviour behaviour, string message) {
			Type type = behaviour.GetType();
			string key = type.FullName + "." + message;
			MethodInfo method;
			if (!messages.TryGetValue(key, out method)) {
				for (Type declaring = type; method == null && declaring != typeof(MonoBehaviour); declaring = declaring.BaseType) {
					method = declaring.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				messages[key] = method;
			}
			if (method != null) {
				try {
					// A message such as Start that is declared to return IEnumerator is invoked
					// and its iterator dropped, so none of its body runs; Unity runs such a Start
					// as a coroutine.
					method.Invoke(behaviour, null);
				} catch (TargetInvocationException exception) {
					// As in the engine, an exception in a script is logged and the frame goes on.
					Console.WriteLine("exception in " + type.Name + "." + message + ": " + exception.InnerException);
				}
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			Routine routine = new Routine();
			routine.owner = owner;
			routine.body = body;
			if (Step(routine)) {
				routines.Add(routine);
			}
		}

		private static bool Step(Routine routine) {
			if (!routine.body.MoveNext()) {
				return false;
			}
			// Every yielded value other than WaitForSeconds waits one frame; Unity makes a routine
			// that yields a Coroutine wait until that one ends.
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.resumeAt = Now + (wait != null ? wait.seconds : 0);
			routine.resumeFrame = frameCount + 1;
			return true;
		}

		// A routine goes on in the first frame by which its wait has passed; it stops with its object.
		private static void StepRoutines() {
			foreach (Routine routine in routines.ToArray()) {
				if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy) {
					routines.Remove(routine);
				} else if (frameCount >= routine.resumeFrame && Now + 1e-6 >= routine.resumeAt && !Step(routine)) {
					routines.Remove(routine);
				}
			}
		}
	}
}
