// Stand-in for Parse.ParseObject: one row of a cloud function's result, read by key.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Parse
{
	public class ParseObject
	{
		readonly Dictionary<string, object> fields;

		internal ParseObject(Dictionary<string, object> fields)
		{
			this.fields = fields;
		}

		/// <summary>The field as T; a missing key throws KeyNotFoundException.</summary>
		public T Get<T>(string key)
		{
			return As<T>(fields[key]);
		}

		// A value as the caller asks for it: as it is when it already is a T, else converted.
		internal static T As<T>(object value)
		{
			if (value is T)
				return (T)value;
			return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}
	}
}
