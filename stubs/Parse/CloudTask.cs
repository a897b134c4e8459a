// Part of the Parse stand-in, not a Parse type: the Task<T> that ParseCloud.CallFunctionAsync
// returns. It is complete when returned (faulted on a server error), and its ContinueWith runs
// the continuation at once on the caller's thread, where a plain completed task's ContinueWith
// would queue it to the thread pool.
using System;
using System.Threading;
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
			return base.ContinueWith(continuationAction, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
		}
	}
}
