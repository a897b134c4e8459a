using System;
using UnityEngine;

namespace Batch.Internal
{

    /// <summary>
    /// JsonData methods extensions
    /// </summary>
    public static class JsonDataExtensions
    {

        /// <summary>
        /// Get a string value from a JsonData instance
        /// </summary>
        /// <param name="jsonData">Json data instance</param>
        /// <param name="key">Key of string</param>
        /// <param name="defaultValue">Default value to return</param>
        /// <returns>The string or defaultValue</returns>
        public static string GetString(this LitJson.JsonData jsonData, string key, string defaultValue)
        {
            try
            {
                // A missing key, or data that is not an object, throws and falls through to
                // defaultValue.
                var val = jsonData[key];
                // A null value makes this throw, which also ends in defaultValue.
                if (val.IsString)
                {
                    return (string)val;
                }
                else if (val.IsArray || val.IsObject)
                {
                    return defaultValue;
                }

                // Numbers and booleans come back as their text, for example 3 as "3".
                return val.ToString();
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Get an int value from a JsonData instance
        /// </summary>
        /// <param name="jsonData">Json data instance</param>
        /// <param name="key">Key of int</param>
        /// <param name="defaultValue">Default value to return</param>
        /// <returns>The int or defaultValue</returns>
        public static int GetInt(this LitJson.JsonData jsonData, string key, int defaultValue)
        {
            try
            {
                // The cast only succeeds for values held as int; values held as long or double
                // yield defaultValue.
                return (int)jsonData[key];
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Get a long value from a JsonData instance
        /// </summary>
        /// <param name="jsonData">Json data instance</param>
        /// <param name="key">Key of long</param>
        /// <param name="defaultValue">Default value to return</param>
        /// <returns>The long or defaultValue</returns>
        public static long GetLong(this LitJson.JsonData jsonData, string key, long defaultValue)
        {
            try
            {
                return (long)jsonData[key];
            }
            catch
            {
                // Exceptions occur if the data value is an int, because int != long
                try
                {
                    // A value held as double fails both casts and yields defaultValue.
                    int val = (int)jsonData[key];
                    return Convert.ToInt64(val);
                }
                catch
                {
                    return defaultValue;
                }
            }
        }

        /// <summary>
        /// Get a bool value from a JsonData instance
        /// </summary>
        /// <param name="jsonData">Json data instance</param>
        /// <param name="key">Key of bool</param>
        /// <param name="defaultValue">Default value to return</param>
        /// <returns>The bool or defaultValue</returns>
        public static bool GetBool(this LitJson.JsonData jsonData, string key, bool defaultValue)
        {
            try
            {
                return (bool)jsonData[key];
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Indicates if the JsonData has the requested key
        /// </summary>
        /// <param name="jsonData">Json data instance</param>
        /// <param name="key">Key of data</param>
        /// <returns>True if the key is in the json object</returns>
        public static bool HasKey(this LitJson.JsonData jsonData, string key)
        {
            try
            {
                // A key that is present but holds null counts as absent.
                return jsonData[key] != null;
            }
            catch
            {
                return false;
            }
        }
    }
}
