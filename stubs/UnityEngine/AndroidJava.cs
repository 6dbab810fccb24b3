// Stand-in for Unity 4's Android bridge (UnityEngine.AndroidJavaObject / AndroidJavaClass): calls, by reflection, the C# class whose full name is the Java class name (stubs/Android).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	// A Java object: here a C# object of a class named like the Java one. Methods are found by
	// name and argument count; AndroidJavaObject arguments are passed as the objects they wrap.
	public class AndroidJavaObject : IDisposable
	{
		static readonly Dictionary<string, Type> _classes = new Dictionary<string, Type>();

		readonly Type _type;
		readonly string _className;
		object _object;
		bool _disposed;

		// Wraps obj (null for a class alone) of the given type.
		internal AndroidJavaObject(Type type, object obj)
		{
			_type = type;
			_className = type.FullName;
			_object = obj;
		}

		// Calls an instance method and returns its result as T.
		public T Call<T>(string methodName, params object[] args)
		{
			return ConvertResult<T>(Invoke(methodName, args, false));
		}

		// Calls an instance method, ignoring any result.
		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args, false);
		}

		// Calls a static method of this object's class and returns its result as T.
		public T CallStatic<T>(string methodName, params object[] args)
		{
			return ConvertResult<T>(Invoke(methodName, args, true));
		}

		// Calls a static method of this object's class, ignoring any result.
		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(methodName, args, true);
		}

		// Drops the reference to the wrapped object; later calls fail.
		public void Dispose()
		{
			_disposed = true;
			_object = null;
			GC.SuppressFinalize(this);
		}

		// The C# class with exactly this full name in any loaded assembly; throws if there is none.
		internal static Type FindClass(string className)
		{
			if (string.IsNullOrEmpty(className))
			{
				throw new Exception("AndroidJavaClass: no class name given");
			}
			lock (_classes)
			{
				Type found;
				if (_classes.TryGetValue(className, out found))
				{
					return found;
				}
				foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type t = asm.GetType(className, false);
					if (t != null)
					{
						_classes[className] = t;
						return t;
					}
				}
			}
			throw new Exception("java.lang.ClassNotFoundException: " + className
				+ " (no stand-in class with that full name is loaded)");
		}

		object Invoke(string methodName, object[] args, bool isStatic)
		{
			if (_disposed)
			{
				throw new ObjectDisposedException(_className, "AndroidJavaObject used after Dispose");
			}
			if (args == null)
			{
				args = new object[0];
			}
			if (!isStatic && _object == null)
			{
				throw new Exception("AndroidJavaObject: cannot call instance method " + methodName
					+ " on class " + _className + " without an object");
			}

			object[] plain = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				AndroidJavaObject wrapped = args[i] as AndroidJavaObject;
				plain[i] = wrapped != null ? wrapped._object : args[i];
			}

			BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance);
			MethodInfo exact = null;
			MethodInfo loose = null;
			foreach (MethodInfo m in _type.GetMethods(flags))
			{
				if (m.Name != methodName || m.GetParameters().Length != plain.Length)
				{
					continue;
				}
				int fit = Fit(m.GetParameters(), plain);
				if (fit == 2)
				{
					exact = m;
					break;
				}
				if (fit == 1 && loose == null)
				{
					loose = m;
				}
			}
			MethodInfo method = exact ?? loose;
			if (method == null)
			{
				throw new Exception("java.lang.NoSuchMethodError: no " + (isStatic ? "static " : "") + "method "
					+ methodName + " with " + plain.Length + " argument(s) in class " + _className);
			}

			object[] callArgs = ConvertArgs(method.GetParameters(), plain);
			try
			{
				return method.Invoke(isStatic ? null : _object, callArgs);
			}
			catch (TargetInvocationException e) when (e.InnerException != null)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		// 2 when every argument fits its parameter as it is, 1 when some need a number
		// conversion (as Java widens int to long), 0 when it does not fit.
		static int Fit(ParameterInfo[] ps, object[] args)
		{
			int result = 2;
			for (int i = 0; i < ps.Length; i++)
			{
				Type p = ps[i].ParameterType;
				object a = args[i];
				if (a == null)
				{
					if (p.IsValueType && Nullable.GetUnderlyingType(p) == null)
					{
						return 0;
					}
					continue;
				}
				if (p.IsInstanceOfType(a))
				{
					continue;
				}
				if (IsNumber(p) && IsNumber(a.GetType()))
				{
					result = 1;
					continue;
				}
				return 0;
			}
			return result;
		}

		static object[] ConvertArgs(ParameterInfo[] ps, object[] args)
		{
			object[] result = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				Type p = ps[i].ParameterType;
				object a = args[i];
				if (a != null && !p.IsInstanceOfType(a))
				{
					a = Convert.ChangeType(a, p, CultureInfo.InvariantCulture);
				}
				result[i] = a;
			}
			return result;
		}

		static bool IsNumber(Type t)
		{
			switch (Type.GetTypeCode(t))
			{
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Char:
					return true;
				default:
					return false;
			}
		}

		// An object result asked for as AndroidJavaObject is wrapped; null stays null (default
		// for value types); numbers convert between their types.
		static T ConvertResult<T>(object result)
		{
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
			{
				if (result == null || result is T)
				{
					return (T)result;
				}
				if (typeof(T) != typeof(AndroidJavaObject))
				{
					throw new Exception("AndroidJavaObject: cannot return a " + result.GetType().FullName + " as " + typeof(T).Name);
				}
				return (T)(object)new AndroidJavaObject(result.GetType(), result);
			}
			if (result == null)
			{
				return default(T);
			}
			if (result is T)
			{
				return (T)result;
			}
			if (result is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)))
			{
				return (T)Convert.ChangeType(result, typeof(T), CultureInfo.InvariantCulture);
			}
			throw new Exception("AndroidJavaObject: cannot return a " + result.GetType().FullName + " as " + typeof(T).FullName);
		}
	}

	// A Java class: its static methods are called through CallStatic.
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
			: base(FindClass(className), null)
		{
		}
	}
}
