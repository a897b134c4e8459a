// Stand-in for UnityEngine.GameObject: holds its components and its active flag. Activation runs
// Awake (first time) and OnEnable at once, down the hierarchy; deactivation runs OnDisable.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps a game object's components, tag and active flag, and registers it with Host as it is
	/// built; activeInHierarchy walks up the parents, and SetActive hands the change to Host, which
	/// brings the behaviours below in line.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keepOnLoad;
		// A prefab: kept out of the running scene; Instantiate makes live copies of it.
		internal bool isAsset;
		readonly Transform transformComponent;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transformComponent = new Transform();
			Attach(transformComponent);
			Host.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type type in components)
				AddComponent(type);
		}

		public Transform transform { get { return transformComponent; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || isAsset || !activeSelfFlag)
					return false;
				Transform parent = transformComponent.parent;
				return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value)
				return;
			activeSelfFlag = value;
			Host.Refresh(this);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		internal void Attach(Component component)
		{
			component.owner = this;
			components.Add(component);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType, true);
			Attach(component);
			if (component is Behaviour)
				((Behaviour)component).UpdateState();
			return component;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T)
					return (T)(object)c;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var found = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T)
					found.Add((T)(object)c);
			return found.ToArray();
		}

		/// <summary>Itself, then its children depth first; objects inactive in the hierarchy only when asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			foreach (GameObject go in Subtree())
			{
				if (!includeInactive && !go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
					if (!c.destroyed && c is T)
						found.Add((T)(object)c);
			}
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}

		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		/// <summary>Active objects with the tag.</summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var found = new List<GameObject>();
			foreach (GameObject go in Host.Objects)
				if (go.activeInHierarchy && go.tag == tag)
					found.Add(go);
			return found.ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>This object and everything below it, parents before children.</summary>
		internal List<GameObject> Subtree()
		{
			var list = new List<GameObject>();
			AddSubtree(list);
			return list;
		}

		void AddSubtree(List<GameObject> list)
		{
			list.Add(this);
			foreach (Transform child in transformComponent.children.ToArray())
				child.gameObject.AddSubtree(list);
		}
	}
}
