// Stand-in for UnityEngine.Component and Behaviour. A Behaviour follows the engine's life cycle:
// Awake once when its object is first active, OnEnable/OnDisable as "active and enabled" changes.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public bool CompareTag(string tag) { return owner.CompareTag(tag); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(System.Type type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		internal bool awoken;
		// OnEnable has run and OnDisable has not since.
		internal bool live;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value)
					return;
				enabledFlag = value;
				UpdateState();
			}
		}


		/// <summary>Sends Awake, OnEnable or OnDisable where the object's state calls for it.</summary>
		internal void UpdateState()
		{
			if (destroyed || Host.building)
				return;
			bool active = owner.activeInHierarchy;
			if (active && !awoken)
			{
				awoken = true;
				Host.Send(this, "Awake");
				if (destroyed)
					return;
				active = owner.activeInHierarchy;
			}
			bool shouldBeLive = active && enabledFlag;
			if (shouldBeLive && !live)
			{
				live = true;
				Host.Send(this, "OnEnable");
			}
			else if (!shouldBeLive && live)
			{
				live = false;
				Host.Send(this, "OnDisable");
			}
			// Coroutines end with their object's activity, not with enabled.
			if (!owner.activeInHierarchy && this is MonoBehaviour)
				((MonoBehaviour)this).StopAllCoroutines();
		}
	}
}
