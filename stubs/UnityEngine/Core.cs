// Stand-in for the Unity engine's object model (UnityEngine.Object, Component, Behaviour, MonoBehaviour,
// GameObject, Transform): plain objects in one scene list. Activation, Awake, OnEnable and OnDisable
// follow the engine's rules; a child's position is its parent's plus its local one, while rotation and
// scale are only stored.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static Object Instantiate(Object original)
		{
			// Resources builds a fresh object on every Load, so the original is handed on as it is.
			return original;
		}

		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				go.transform.parent = null;
				Engine.Remove(go);
			}
			Component component = obj as Component;
			if (component != null)
			{
				component.gameObject.components.Remove(component);
			}
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.scene.ToArray())
			{
				if (go.activeInHierarchy)
				{
					foreach (Component component in go.components)
					{
						if (component is T)
							found.Add((T)(object)component);
					}
				}
			}
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public void StartCoroutine(IEnumerator routine)
		{
			// Runs the routine to its end at once: whatever it waits on (a WWW) is already done.
			while (routine.MoveNext())
			{
			}
		}
	}

	public class GameObject : Object
	{
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool destroyed;
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.scene.Add(this);
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == active)
				return;
			bool wasActive = activeInHierarchy;
			active = value;
			if (wasActive != activeInHierarchy)
				Engine.Notify(this, value ? "OnEnable" : "OnDisable");
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component component in components)
			{
				T found = component as T;
				if (found != null)
					return found;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			T component = Activator.CreateInstance<T>();
			component.gameObject = this;
			components.Add(component);
			Engine.Send(component, "Awake");
			if (activeInHierarchy)
				Engine.Send(component, "OnEnable");
			return component;
		}

		/// <summary>
		/// The first active object with this name, or whose path ends with this path ("Dyno/dynoRoom").
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.scene.ToArray())
			{
				if (go.activeInHierarchy && ("/" + Engine.PathOf(go)).EndsWith("/" + name.TrimStart('/')))
					return go;
			}
			return null;
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component component in components.ToArray())
			{
				Engine.Send(component, methodName, value);
			}
		}

		public void BroadcastMessage(string methodName, object value = null)
		{
			SendMessage(methodName, value);
			foreach (Transform child in transform)
			{
				child.gameObject.BroadcastMessage(methodName, value);
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		/// <summary>
		/// Setting the parent keeps the world position, as the engine does.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation
		{
			get { return localRotation; }
			set { localRotation = value; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild(string path)
		{
			return Find(path);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
