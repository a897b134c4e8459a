// Stand-in for UnityEngine.Debug: log lines are kept in Host.Logs (errors also in Host.Errors)
// and echoed to the console while Host.EchoLog is set.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Host.WriteLog(Convert.ToString(message), false);
		}

		public static void LogError(object message)
		{
			Host.WriteLog(Convert.ToString(message), true);
		}

		public static void LogException(Exception exception)
		{
			Host.WriteLog(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace, true);
		}
	}
}
