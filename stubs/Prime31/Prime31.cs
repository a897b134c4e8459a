// Stand-in for the Prime31 plug-ins' shared kit (namespace Prime31): the graph request verb, the
// error a plug-in reports, and Utils.logObject, which logs an object through Debug.Log.
using System.Collections;
using System.Text;
using UnityEngine;

namespace Prime31
{
	public enum HTTPVerb
	{
		GET,
	}

	public class P31Error
	{
		public string message;

		public override string ToString()
		{
			return message;
		}
	}

	public static class Utils
	{
		/// <summary>Logs obj; dictionaries and lists are written out with their contents.</summary>
		public static void logObject(object obj)
		{
			var text = new StringBuilder();
			Write(text, obj);
			Debug.Log(text.ToString());
		}

		static void Write(StringBuilder text, object obj)
		{
			if (obj is IDictionary)
			{
				text.Append("{");
				string separator = "";
				foreach (DictionaryEntry entry in (IDictionary)obj)
				{
					text.Append(separator).Append(entry.Key).Append(": ");
					Write(text, entry.Value);
					separator = ", ";
				}
				text.Append("}");
			}
			else if (obj is IEnumerable && !(obj is string))
			{
				text.Append("[");
				string separator = "";
				foreach (object item in (IEnumerable)obj)
				{
					text.Append(separator);
					Write(text, item);
					separator = ", ";
				}
				text.Append("]");
			}
			else
			{
				text.Append(obj == null ? "null" : obj.ToString());
			}
		}
	}
}
