using System;
using UnityEngine;

namespace Batch.Internal
{

    /// <summary>
    /// Bridge to communicate with native code
    /// </summary>
    public class Bridge
    {

        /// <summary>
        /// Android plugin holder
        /// </summary>
        private AndroidJavaClass plugin;

        /// <summary>
        /// Initialize the bridge
        /// Setup the plugin if on Android
        /// </summary>
        public Bridge()
        {
            // The native plugin class is only loaded outside the editor; in the editor it stays
            // null.
            if (!UnityEngine.Application.isEditor)
            {
                plugin = new AndroidJavaClass("com.batch.android.unity.BatchUnityBridge");
            }
        }

        /// <summary>
        /// Handle a message from the native bridge
        /// </summary>
        /// <param name="action">The requested action</param>
        /// <param name="parameters">Parameters associated with the action</param>
        public string Call(string action, string parameters)
        {
            // Stays null in the editor, when the plugin is missing, or when the native call
            // throws.
            string result = null;

            try
            {
                if (!UnityEngine.Application.isEditor)
                {
                    if (plugin != null)
                    {
                        // Action and parameters are passed to the static Java method "call" as two
                        // strings.
                        result = plugin.CallStatic<string>("call", action, parameters);
                    }

                    Logger.Log(true, "Call result: ", result);
                }
            }
            catch (Exception e)
            {
                // A failing native call is logged here rather than thrown, so callers only see a
                // null result.
                Logger.Error(false, "Call", e);
            }

            return result;
        }
    }
}
