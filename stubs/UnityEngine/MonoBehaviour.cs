// Stand-in for UnityEngine.MonoBehaviour: messages are found by name (Host.Send); coroutines and
// Invoke are run by Host's frames.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>Runs the routine to its first yield now; the engine refuses it on an inactive object.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var coroutine = new Coroutine(this, routine);
			coroutines.Add(coroutine);
			Host.Step(coroutine);
			return coroutine;
		}

		/// <summary>Stops the coroutine running this very enumerator; a new enumerator matches none.</summary>
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (ReferenceEquals(c.routine, routine))
					Host.EndCoroutine(c);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && coroutines.Contains(routine))
				Host.EndCoroutine(routine);
		}

		/// <summary>By name the engine stops only coroutines started by name; the game starts none so.</summary>
		public void StopCoroutine(string methodName)
		{
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
				Host.EndCoroutine(c);
		}

		/// <summary>Calls the named method of this script after time scaled seconds.</summary>
		public void Invoke(string methodName, float time)
		{
			Host.ScheduleInvoke(this, methodName, time);
		}
	}
}
