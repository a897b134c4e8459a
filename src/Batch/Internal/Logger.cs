using System;
using UnityEngine;

namespace Batch.Internal
{

    /// <summary>
    /// A simple logger
    /// </summary>
    public static class Logger
    {

        private const bool DEV_MODE = false;

        /// <summary>
        /// Log an error
        /// </summary>
        /// <param name="debug">Specify if the app is on debug mode</param>
        /// <param name="method">The method the errored occured in</param>
        /// <param name="message">Error message</param>
        public static void Error(bool debug, string method, string message)
        {
            if (debug) return;
            // Output has the form "[Batch][method] message", for example "[Batch][Call] timeout".
            Debug.LogError(string.Format("[Batch][{0}] {1}", method, message));
        }

        /// <summary>
        /// Log an error
        /// </summary>
        /// <param name="debug">Specify if the app is on debug mode</param>
        /// <param name="method">The method the errored occured in</param>
        /// <param name="exception">An exception's error and stack trace</param>
        public static void Error(bool debug, string method, Exception exception)
        {
            // The message and the stack trace are written on separate lines of one log entry.
            Error(debug, method, string.Format("{0}\n{1}", exception.Message, exception.StackTrace));
        }

        /// <summary>
        /// Log a message
        /// </summary>
        /// <param name="debug">Specify if the app is on debug mode</param>
        /// <param name="method">The method the errored occured in</param>
        /// <param name="message">String to log</param>
        public static void Log(bool debug, string method, string message)
        {
            // Same "[Batch][method] message" form as Error, written at normal log level.
            if (debug) return;
            Debug.Log(string.Format("[Batch][{0}] {1}", method, message));
        }

        /// <summary>
        /// Log a message
        /// </summary>
        /// <param name="debug">Specify if the app is on debug mode</param>
        /// <param name="method">The method the logging occured in</param>
        /// <param name="exception">An exception's error and stack trace</param>
        public static void Log(bool debug, string method, Exception exception)
        {
            Log(debug, method, string.Format("{0}\n{1}", exception.Message, exception.StackTrace));
        }
    }
}
