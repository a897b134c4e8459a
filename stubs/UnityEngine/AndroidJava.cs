// Stand-in for the engine's Java bridge (AndroidJavaClass). There is no Java here: CallStatic is
// handed to a stand-in Java class registered with Host.RegisterJavaClass; an unknown class is
// refused as the device refuses a class it can't find.
using System;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message)
		{
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;
		internal readonly Func<string, object[], object> javaClass;

		internal AndroidJavaObject(string className)
		{
			this.className = className;
			javaClass = Host.JavaClass(className);
			if (javaClass == null)
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return (ReturnType)javaClass(methodName, args);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			javaClass(methodName, args);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
