// The engine's own part, which the game never calls: it runs frames, loads levels through the
// builders registered for them, delivers pause and quit, holds the device's settings and the log,
// and resets everything for a test. Not part of the engine's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		class PendingInvoke
		{
			public MonoBehaviour target;
			public string method;
			public float due;
		}

		class PendingDestroy
		{
			public Object target;
			public float due;
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
		static readonly List<Action> answers = new List<Action>();
		static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		static readonly Dictionary<string, Func<string, object[], object>> javaClasses = new Dictionary<string, Func<string, object[], object>>();
		static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();
		static AsyncOperation pendingLoad;
		static double fixedTime;
		static string tempPrefsPath;
		internal static bool building;

		/// <summary>Seconds of one frame before timeScale; a frame runs one fixed step.</summary>
		public static float FrameSeconds = 0.02f;
		public static int ScreenWidth = 1280;
		public static int ScreenHeight = 720;
		public static SystemLanguage SystemLanguage = SystemLanguage.English;
		public static NetworkReachability InternetReachability = NetworkReachability.NotReachable;
		/// <summary>False: the game runs as the Android player.</summary>
		public static bool IsEditor;
		/// <summary>Echo each log line to the console.</summary>
		public static bool EchoLog;
		public static readonly List<string> Logs = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		/// <summary>The fingers on the screen, as Input.touches reports them, until changed.</summary>
		public static Touch[] Touches = new Touch[0];
		public static Vector3 Acceleration;
		public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
		internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		static readonly Dictionary<KeyValuePair<Collider, Collider>, bool> contacts = new Dictionary<KeyValuePair<Collider, Collider>, bool>();
		static readonly Dictionary<string, Func<string, byte[]>> webRoutes = new Dictionary<string, Func<string, byte[]>>(StringComparer.OrdinalIgnoreCase);
		static readonly List<Vector2> guiClicks = new List<Vector2>();
		static readonly List<KeyValuePair<Vector2, float>> guiSlides = new List<KeyValuePair<Vector2, float>>();

		public static int LoadedLevel { get; private set; }
		public static int PendingLevel { get; private set; } = -1;
		internal static IReadOnlyList<GameObject> Objects { get { return objects; } }
		public static string PrefsPath { get { return PlayerPrefs.FilePath; } }

		/// <summary>
		/// A clean engine: no objects, time 0, default settings and an empty prefs file of its own
		/// (or the given file, read as a restarted game would).
		/// </summary>
		public static void Reset(string prefsPath = null)
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			invokes.Clear();
			destroys.Clear();
			answers.Clear();
			levels.Clear();
			javaClasses.Clear();
			pendingLoad = null;
			PendingLevel = -1;
			LoadedLevel = 0;
			building = false;
			fixedTime = 0;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			Random.generator = new System.Random(0);
			FrameSeconds = 0.02f;
			ScreenWidth = 1280;
			ScreenHeight = 720;
			SystemLanguage = SystemLanguage.English;
			InternetReachability = NetworkReachability.NotReachable;
			IsEditor = false;
			Logs.Clear();
			Errors.Clear();
			OpenedUrls.Clear();
			Touches = new Touch[0];
			Acceleration = Vector3.zero;
			Axes.Clear();
			keysHeld.Clear();
			keysDown.Clear();
			keysUp.Clear();
			guiClicks.Clear();
			guiSlides.Clear();
			GUI.skin = null;
			GUI.matrix = Matrix4x4.identity;
			GUI.depth = 0;
			AudioListener.volume = 1f;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			Application.targetFrameRate = -1;
			Physics.Reset();
			webRoutes.Clear();
			contacts.Clear();
			if (tempPrefsPath != null && File.Exists(tempPrefsPath) && tempPrefsPath != prefsPath)
				File.Delete(tempPrefsPath);
			if (prefsPath == null)
				prefsPath = tempPrefsPath = Path.Combine(Path.GetTempPath(), "game-prefs-" + Guid.NewGuid().ToString("N") + ".json");
			PlayerPrefs.Use(prefsPath);
		}

		/// <summary>The code that builds level index, as its scene would.</summary>
		public static void RegisterLevel(int index, Action build)
		{
			levels[index] = build;
		}

		/// <summary>
		/// Runs build as a scene load does: the objects it makes wake (Awake, OnEnable) only when
		/// it has finished, so the fields it sets are in place first.
		/// </summary>
		public static void Build(Action build)
		{
			bool outer = !building;
			building = true;
			try
			{
				build();
			}
			finally
			{
				if (outer)
				{
					building = false;
					foreach (GameObject go in objects.ToArray())
						Wake(go);
				}
			}
		}

		static void Wake(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour)
					((Behaviour)c).UpdateState();
		}

		/// <summary>Marks an object as a prefab: out of the running scene, copied by Instantiate.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.isAsset = true;
			Refresh(go);
			return go;
		}

		/// <summary>Loads a level now, as the end of a frame does after Application.LoadLevel.</summary>
		public static void LoadLevel(int index)
		{
			Action build;
			if (!levels.TryGetValue(index, out build))
			{
				Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
				PendingLevel = -1;
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && ReferenceEquals(go.transform.parent, null) && !go.keepOnLoad && !go.isAsset)
					DestroyNow(go);
			LoadedLevel = index;
			PendingLevel = -1;
			AsyncOperation operation = pendingLoad;
			pendingLoad = null;
			Build(build);
			if (operation != null)
				operation.isDone = true;
		}

		internal static AsyncOperation RequestLoad(int index)
		{
			PendingLevel = index;
			pendingLoad = new AsyncOperation();
			return pendingLoad;
		}

		/// <summary>One frame: Start, FixedUpdate, servers' answers, Update, coroutines and Invoke, LateUpdate, OnGUI, destroys, a level load.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			float delta = FrameSeconds * Time.timeScale;
			Time.time += delta;
			RunStarts();
			fixedTime += delta;
			while (fixedTime >= Time.fixedDeltaTime - 1e-6)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				SendToLive("FixedUpdate");
				StepPhysics();
			}
			Time.deltaTime = delta;
			RunAnswers();
			SendToLive("Update");
			RunInvokes();
			RunCoroutines();
			SendToLive("LateUpdate");
			SendToLive("OnGUI");
			RunDestroys();
			keysDown.Clear();
			keysUp.Clear();
			guiClicks.Clear();
			guiSlides.Clear();
			if (PendingLevel >= 0)
				LoadLevel(PendingLevel);
		}

		/// <summary>The key goes down; Input.GetKeyDown sees it during the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			keysHeld.Add(key);
			keysDown.Add(key);
		}

		/// <summary>
		/// An NGUI tap on the object: OnPress(true), OnPress(false) and OnClick go to every script
		/// on it, as NGUI's SendMessage does. An inactive object, or one whose collider is
		/// disabled, is not hit: false.
		/// </summary>
		public static bool Click(GameObject go)
		{
			if (!Hit(go))
				return false;
			SendToAll(go, "OnPress", true);
			SendToAll(go, "OnPress", false);
			SendToAll(go, "OnClick");
			return true;
		}

		/// <summary>The mouse goes down over the object's collider: OnMouseDown to its scripts.</summary>
		public static bool MouseDown(GameObject go)
		{
			if (!Hit(go))
				return false;
			SendToAll(go, "OnMouseDown");
			return true;
		}

		/// <summary>The mouse comes up after pressing the object: OnMouseUp to its scripts.</summary>
		public static bool MouseUp(GameObject go)
		{
			if (!Hit(go))
				return false;
			SendToAll(go, "OnMouseUp");
			return true;
		}

		static bool Hit(GameObject go)
		{
			if (!go || !go.activeInHierarchy)
				return false;
			Collider collider = go.GetComponent<Collider>();
			return collider == null || collider.enabled;
		}

		static void SendToAll(GameObject go, string message, params object[] args)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && go.activeInHierarchy)
					Send((MonoBehaviour)c, message, args);
		}

		/// <summary>
		/// A message from native code to a script, as the engine's UnitySendMessage delivers it:
		/// to every script of the active object of that name. False if there is none.
		/// </summary>
		public static bool UnitySendMessage(string objectName, string methodName, string message)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.name == objectName && go.activeInHierarchy)
				{
					SendToAll(go, methodName, message);
					return true;
				}
			return false;
		}

		/// <summary>A tap at a point of the GUI (pixels, y down): the GUI.Button drawn under it during the next frame is pressed.</summary>
		public static void ClickGUI(Vector2 point)
		{
			guiClicks.Add(point);
		}

		/// <summary>A drag on the GUI.HorizontalSlider drawn under the point (pixels, y down) during the next frame, to value.</summary>
		public static void SlideGUI(Vector2 point, float value)
		{
			guiSlides.Add(new KeyValuePair<Vector2, float>(point, value));
		}

		internal static bool TakeGUIClick(Rect position)
		{
			foreach (Vector2 point in guiClicks)
				if (position.Contains(point))
				{
					guiClicks.Remove(point);
					return true;
				}
			return false;
		}

		internal static bool GUISlide(Rect position, out float value)
		{
			foreach (KeyValuePair<Vector2, float> slide in guiSlides)
				if (position.Contains(slide.Key))
				{
					value = slide.Value;
					return true;
				}
			value = 0f;
			return false;
		}

		/// <summary>Enabled colliders on active objects.</summary>
		internal static List<Collider> Colliders()
		{
			var list = new List<Collider>();
			foreach (GameObject go in objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider && !c.destroyed && ((Collider)c).enabled)
							list.Add((Collider)c);
			return list;
		}

		/// <summary>
		/// One physics step: each rigidbody that is not kinematic moves by its velocity (frozen axes
		/// held); then every pair of overlapping colliders, one of them with a rigidbody, gets
		/// OnTriggerEnter/Stay/Exit (when either is a trigger) or OnCollisionEnter/Stay/Exit, on both
		/// sides, as the engine sends them.
		/// </summary>
		static void StepPhysics()
		{
			float dt = Time.fixedDeltaTime;
			foreach (GameObject go in objects.ToArray())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body == null || body.isKinematic || !go.activeInHierarchy)
					continue;
				Vector3 v = body.velocity;
				if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
				if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
				if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
				go.transform.position += v * dt;
			}
			List<Collider> colliders = Colliders();
			// Each collider's box and rigidbody, found once for the step.
			var boxes = new Bounds[colliders.Count];
			var bodies = new Rigidbody[colliders.Count];
			for (int i = 0; i < colliders.Count; i++)
			{
				boxes[i] = colliders[i].bounds;
				bodies[i] = colliders[i].attachedRigidbody;
			}
			var now = new Dictionary<KeyValuePair<Collider, Collider>, bool>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((bodies[i] == null && bodies[j] == null) || ReferenceEquals(bodies[i], bodies[j]) || !boxes[i].Intersects(boxes[j]) || Physics.Ignored(a.gameObject.layer, b.gameObject.layer))
						continue;
					now[new KeyValuePair<Collider, Collider>(a, b)] = a.isTrigger || b.isTrigger;
				}
			foreach (KeyValuePair<KeyValuePair<Collider, Collider>, bool> pair in now)
				Contact(pair.Key.Key, pair.Key.Value, pair.Value, contacts.ContainsKey(pair.Key) ? "Stay" : "Enter");
			foreach (KeyValuePair<KeyValuePair<Collider, Collider>, bool> pair in contacts)
				if (!now.ContainsKey(pair.Key) && pair.Key.Key && pair.Key.Value && pair.Key.Key.gameObject.activeInHierarchy && pair.Key.Value.gameObject.activeInHierarchy)
					Contact(pair.Key.Key, pair.Key.Value, pair.Value, "Exit");
			contacts.Clear();
			foreach (KeyValuePair<KeyValuePair<Collider, Collider>, bool> pair in now)
				contacts[pair.Key] = pair.Value;
		}

		static void Contact(Collider a, Collider b, bool trigger, string phase)
		{
			if (trigger)
			{
				TellTrigger(a, b, "OnTrigger" + phase);
				TellTrigger(b, a, "OnTrigger" + phase);
				return;
			}
			Bounds ba = a.bounds, bb = b.bounds;
			Vector3 low = ba.min, high = ba.max, otherLow = bb.min, otherHigh = bb.max;
			for (int i = 0; i < 3; i++)
			{
				low[i] = Mathf.Max(low[i], otherLow[i]);
				high[i] = Mathf.Min(high[i], otherHigh[i]);
			}
			var point = new ContactPoint[] { new ContactPoint { point = (low + high) * 0.5f } };
			TellCollision(a, b, "OnCollision" + phase, point);
			TellCollision(b, a, "OnCollision" + phase, point);
		}

		// A trigger message goes to the collider's object and to its rigidbody's object, disabled
		// scripts included, as the engine sends it.
		static void TellTrigger(Collider self, Collider other, string message)
		{
			SendToAll(self.gameObject, message, other);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject)
				SendToAll(body.gameObject, message, other);
		}

		// A collision message goes to the rigidbody's object, else the collider's.
		static void TellCollision(Collider self, Collider other, string message, ContactPoint[] points)
		{
			Rigidbody body = self.attachedRigidbody;
			GameObject target = body != null ? body.gameObject : self.gameObject;
			SendToAll(target, message, new Collision { collider = other, contacts = points });
		}

		/// <summary>
		/// WWW requests to this host name are answered in-process by the stand-in: it gets the
		/// address and gives the answer's bytes, or null for "404 Not Found". Routes last until
		/// Reset.
		/// </summary>
		public static void RouteWeb(string hostName, Func<string, byte[]> answer)
		{
			webRoutes[hostName] = answer;
		}

		internal static Func<string, byte[]> Route(Uri address)
		{
			Func<string, byte[]> answer;
			return webRoutes.TryGetValue(address.Host, out answer) ? answer : null;
		}

		/// <summary>The key comes up; Input.GetKeyUp sees it during the next frame.</summary>
		public static void ReleaseKey(KeyCode key)
		{
			keysHeld.Remove(key);
			keysUp.Add(key);
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
				Frame();
		}

		/// <summary>Runs frames until the condition holds; false if it did not within maxFrames.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition())
					return true;
				Frame();
			}
			return condition();
		}

		/// <summary>The app goes to the background (true) or comes back (false).</summary>
		public static void Pause(bool paused)
		{
			foreach (Behaviour b in Behaviours())
				if (b.gameObject.activeInHierarchy)
					Send(b, "OnApplicationPause", paused);
		}

		/// <summary>The app quits: OnApplicationQuit, then every object is destroyed.</summary>
		public static void Quit()
		{
			foreach (Behaviour b in Behaviours())
				if (b.gameObject.activeInHierarchy)
					Send(b, "OnApplicationQuit");
			foreach (GameObject go in objects.ToArray())
				if (ReferenceEquals(go.transform.parent, null))
					DestroyNow(go);
		}

		/// <summary>A stand-in Java class for AndroidJavaClass: it gets the method name and arguments.</summary>
		public static void RegisterJavaClass(string className, Func<string, object[], object> javaClass)
		{
			javaClasses[className] = javaClass;
		}

		internal static Func<string, object[], object> JavaClass(string className)
		{
			Func<string, object[], object> javaClass;
			return javaClasses.TryGetValue(className, out javaClass) ? javaClass : null;
		}

		internal static void WriteLog(string message, bool error)
		{
			Logs.Add(message);
			if (error)
				Errors.Add(message);
			if (EchoLog)
				Console.WriteLine((error ? "[error] " : "[log] ") + message);
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		/// <summary>Brings every behaviour under go in line with its active and enabled state.</summary>
		internal static void Refresh(GameObject go)
		{
			if (building)
				return;
			foreach (GameObject g in go.Subtree())
				Wake(g);
		}

		static List<Behaviour> Behaviours()
		{
			var list = new List<Behaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is Behaviour)
						list.Add((Behaviour)c);
			return list;
		}

		static void RunStarts()
		{
			foreach (Behaviour b in Behaviours())
			{
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb != null && mb.live && !mb.destroyed && !mb.started)
				{
					mb.started = true;
					Send(mb, "Start");
				}
			}
		}

		static void SendToLive(string message)
		{
			foreach (Behaviour b in Behaviours())
			{
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb != null && mb.live && mb.started && !mb.destroyed)
					Send(mb, message);
			}
		}

		/// <summary>
		/// Calls the named message on b if its class (or a base class) declares it, private or not.
		/// A message that returns IEnumerator runs as a coroutine; an exception is logged, as the
		/// engine does, and the frame goes on.
		/// </summary>
		internal static object Send(Behaviour b, string message, params object[] args)
		{
			MethodInfo method = FindMessage(b.GetType(), message, args.Length);
			if (method == null)
				return null;
			object result;
			try
			{
				result = method.Invoke(b, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			if (method.ReturnType == typeof(IEnumerator) && result != null && b is MonoBehaviour)
				((MonoBehaviour)b).StartCoroutine((IEnumerator)result);
			return result;
		}

		static MethodInfo FindMessage(Type type, string message, int argumentCount)
		{
			var key = (type, message, argumentCount);
			MethodInfo found;
			if (messageCache.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != message || m.IsGenericMethod)
						continue;
					int count = m.GetParameters().Length;
					if (count == argumentCount)
					{
						found = m;
						break;
					}
					if (count == 0 && found == null)
						found = m;
				}
				if (found != null)
					break;
			}
			messageCache[key] = found;
			return found;
		}

		/// <summary>
		/// A stand-in server's answer reaches the game during the next frame, on the main thread,
		/// before Update: never inside the call that asked for it.
		/// </summary>
		internal static void Answer(Action answer)
		{
			answers.Add(answer);
		}

		static void RunAnswers()
		{
			Action[] due = answers.ToArray();
			answers.Clear();
			foreach (Action answer in due)
				answer();
		}

		internal static void ScheduleInvoke(MonoBehaviour target, string method, float time)
		{
			if (FindMessage(target.GetType(), method, 0) == null)
			{
				Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
				return;
			}
			invokes.Add(new PendingInvoke { target = target, method = method, due = Time.time + time });
		}

		static void RunInvokes()
		{
			foreach (PendingInvoke invoke in invokes.ToArray())
			{
				if (invoke.target.destroyed)
				{
					invokes.Remove(invoke);
					continue;
				}
				if (invoke.due > Time.time + 1e-5f)
					continue;
				invokes.Remove(invoke);
				Send(invoke.target, invoke.method);
			}
		}

		/// <summary>Runs a coroutine to its next yield and notes what it waits for.</summary>
		internal static void Step(Coroutine c)
		{
			c.steppedFrame = Time.frameCount;
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				EndCoroutine(c);
				return;
			}
			c.waitingFor = c.routine.Current;
			if (c.waitingFor is WaitForSeconds)
				c.resumeTime = Time.time + ((WaitForSeconds)c.waitingFor).seconds;
		}

		internal static void EndCoroutine(Coroutine c)
		{
			c.done = true;
			c.owner.coroutines.Remove(c);
		}

		static bool Ready(Coroutine c)
		{
			if (c.steppedFrame >= Time.frameCount)
				return false;
			object waiting = c.waitingFor;
			if (waiting is WaitForSeconds)
				return Time.time + 1e-5f >= c.resumeTime;
			if (waiting is Coroutine)
				return ((Coroutine)waiting).done;
			if (waiting is AsyncOperation)
				return ((AsyncOperation)waiting).isDone;
			if (waiting is CustomYieldInstruction)
				return !((CustomYieldInstruction)waiting).keepWaiting;
			// null, a number, a bool: one frame.
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Behaviour b in Behaviours())
			{
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb == null || mb.destroyed)
					continue;
				foreach (Coroutine c in mb.coroutines.ToArray())
					if (!c.done && Ready(c))
						Step(c);
			}
		}

		internal static void ScheduleDestroy(Object target, float delay)
		{
			if (!ReferenceEquals(target, null))
				destroys.Add(new PendingDestroy { target = target, due = Time.time + delay });
		}

		static void RunDestroys()
		{
			foreach (PendingDestroy d in destroys.ToArray())
			{
				if (d.due > Time.time + 1e-5f)
					continue;
				destroys.Remove(d);
				DestroyNow(d.target);
			}
		}

		/// <summary>Destroys at once: OnDisable, then OnDestroy, then the object reads as null.</summary>
		internal static void DestroyNow(Object target)
		{
			if (ReferenceEquals(target, null) || target.destroyed)
				return;
			if (target is GameObject)
			{
				GameObject go = (GameObject)target;
				List<GameObject> subtree = go.Subtree();
				// As in the engine, the hierarchy goes inactive first: every script gets its
				// OnDisable while all the components are still there.
				foreach (GameObject g in subtree)
					foreach (Component c in g.components.ToArray())
						Disable(c);
				foreach (GameObject g in subtree)
				{
					foreach (Component c in g.components.ToArray())
						Retire(c);
					g.destroyed = true;
					objects.Remove(g);
				}
				Transform parent = go.transform.parent;
				if (!ReferenceEquals(parent, null))
					parent.children.Remove(go.transform);
			}
			else if (target is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + target.name + "'.");
			}
			else if (target is Component)
			{
				Component c = (Component)target;
				Retire(c);
				c.owner.components.Remove(c);
			}
			else
			{
				target.destroyed = true;
			}
		}

		// OnDisable to a live script that is going.
		static void Disable(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.live)
			{
				b.live = false;
				Send(b, "OnDisable");
			}
		}

		// A component's last messages (OnDisable if live, OnDestroy if awoken); then it reads as null.
		static void Retire(Component c)
		{
			Disable(c);
			Behaviour b = c as Behaviour;
			if (b != null && b.awoken)
				Send(b, "OnDestroy");
			if (c is MonoBehaviour)
				((MonoBehaviour)c).StopAllCoroutines();
			c.destroyed = true;
		}

		/// <summary>
		/// Instantiate: a copy of a game object (and everything under it) or of a component's game
		/// object. As in the engine, a script's public and [SerializeField] fields are copied, and
		/// references into the copied hierarchy point at the copies; the copy wakes once complete.
		/// </summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (ReferenceEquals(original, null) || original.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (ReferenceEquals(sourceRoot, null))
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			bool wasBuilding = building;
			building = true;
			GameObject root;
			try
			{
				root = CopyHierarchy(sourceRoot, null, map);
				root.name = sourceRoot.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields((Component)pair.Key, (Component)pair.Value, map);
				root.transform.position = position ?? sourceRoot.transform.position;
				root.transform.rotation = rotation ?? sourceRoot.transform.rotation;
			}
			finally
			{
				building = wasBuilding;
			}
			Refresh(root);
			return map[original];
		}

		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelfFlag = source.activeSelfFlag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null)
				copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children.ToArray())
				CopyHierarchy(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			if (source is Behaviour)
				((Behaviour)copy).enabledFlag = ((Behaviour)source).enabledFlag;
			Assembly engine = typeof(Object).Assembly;
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = t.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
					if (!serialized || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly)
						continue;
					f.SetValue(copy, Remap(f.GetValue(source), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (!ReferenceEquals(o, null))
				return map.TryGetValue(o, out mapped) ? mapped : o;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}
