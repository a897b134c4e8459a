// Stand-in for UnityEngine.Object, the base of every engine object. A destroyed object compares
// equal to null and converts to false ("fake null") while the C# reference stays.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		/// <summary>Destroyed at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			Host.ScheduleDestroy(obj, 0f);
		}

		/// <summary>Destroyed after t scaled seconds, at the end of that frame.</summary>
		public static void Destroy(Object obj, float t)
		{
			Host.ScheduleDestroy(obj, t);
		}

		public static void DestroyObject(Object obj)
		{
			Host.ScheduleDestroy(obj, 0f);
		}

		public static void DestroyObject(Object obj, float t)
		{
			Host.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			Host.DestroyNow(obj);
		}

		public static Object Instantiate(Object original)
		{
			return Host.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Host.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Host.Clone(original, null, null);
		}

		/// <summary>Keeps the object's root through level loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null) && target is Component)
				go = ((Component)target).gameObject;
			if (go)
				go.transform.root.gameObject.keepOnLoad = true;
		}

		/// <summary>The first live object of the type on an active game object, else null.</summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Host.Objects)
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					return go;
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c))
						return c;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		internal Object ShallowCopy()
		{
			return (Object)MemberwiseClone();
		}
	}
}
