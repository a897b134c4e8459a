// Stand-in for the engine's yield instructions: WaitForSeconds (scaled time), the Coroutine
// handle, AsyncOperation (a level load) and CustomYieldInstruction (waits while keepWaiting).
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Waits that Host's coroutine runner reads; progress here is only 0 or 1, unlike Unity's,
	/// which climbs during a load.
	/// </summary>
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly IEnumerator routine;
		internal readonly MonoBehaviour owner;
		internal bool done;
		internal object waitingFor;
		internal float resumeTime;
		internal int steppedFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
}
