// Part of the Parse stand-in, not a Parse type: the Task<T> that ParseCloud.CallFunctionAsync
// returns. It is complete when returned (faulted on a server error), but its ContinueWith runs the
// continuation as the server's answer comes back: after the call, during the next frame, on the
// main thread (where the real SDK runs it on a worker thread whenever the answer arrives). An
// exception in the continuation goes into the task ContinueWith returns, as in the real SDK.
using System;
using System.Threading.Tasks;

namespace Parse
{
	public class CloudTask<T> : Task<T>
	{
		internal CloudTask(Func<T> call) : base(call)
		{
			RunSynchronously(TaskScheduler.Default);
		}

		public new Task ContinueWith(Action<Task<T>> continuationAction)
		{
			var continuation = new Task(() => continuationAction(this));
			UnityEngine.Host.Answer(() => continuation.RunSynchronously(TaskScheduler.Default));
			return continuation;
		}
	}
}
