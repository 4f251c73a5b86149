// Stands in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy): calls go by name to C# stand-ins
// registered for the Java class names; an unknown class or member logs one line and answers the default.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		static readonly Dictionary<string, object> s_StandIns = new Dictionary<string, object>();

		// Host hook: standIn answers for the Java class javaClassName. An object answers with its public
		// members (instance or static); a System.Type answers with its static members, and
		// new AndroidJavaObject(javaClassName, args) then makes an instance of it with those args.
		public static void Register(string javaClassName, object standIn) {
			s_StandIns[javaClassName] = standIn;
		}

		readonly string m_ClassName;
		readonly Type m_Type;
		readonly object m_Target;

		public AndroidJavaObject(string className, params object[] args) {
			m_ClassName = className;
			object standIn;
			if (!s_StandIns.TryGetValue(className, out standIn))
				return;
			if (standIn is Type) {
				m_Type = (Type)standIn;
				if (this is AndroidJavaClass)
					return;
				try {
					m_Target = Activator.CreateInstance(m_Type, Unwrap(args ?? new object[0]));
				} catch (MissingMethodException) {
					Debug.LogWarning("AndroidJavaObject: " + className + " has no constructor with " + (args ?? new object[0]).Length + " arguments");
				}
			} else {
				m_Type = standIn.GetType();
				m_Target = standIn;
			}
		}

		// Wraps an object that a stand-in handed back.
		AndroidJavaObject(object target) {
			m_Target = target;
			m_Type = target.GetType();
			m_ClassName = m_Type.Name;
		}

		public void Call(string methodName, params object[] args) { Invoke<object>(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Invoke<T>(methodName, args); }
		public void CallStatic(string methodName, params object[] args) { Invoke<object>(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Invoke<T>(methodName, args); }
		public T Get<T>(string fieldName) { return Read<T>(fieldName); }
		public T GetStatic<T>(string fieldName) { return Read<T>(fieldName); }

		public void Dispose() { }

		// CallStatic and Call both reach static and (on an object stand-in) instance members.
		BindingFlags Flags() {
			BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
			if (m_Target != null)
				flags |= BindingFlags.Instance;
			return flags;
		}

		T Invoke<T>(string methodName, object[] args) {
			if (args == null)
				args = new object[0];
			if (m_Type == null) {
				Missing("no stand-in registered (" + methodName + ")");
				return default(T);
			}
			MethodInfo method = null;
			foreach (MethodInfo m in m_Type.GetMethods(Flags())) {
				if (m.Name != methodName || m.GetParameters().Length != args.Length)
					continue;
				if (method == null || Fits(m, args))
					method = m;
				if (Fits(m, args))
					break;
			}
			if (method == null) {
				Missing("no method " + methodName + " with " + args.Length + " arguments");
				return default(T);
			}
			object[] converted = new object[args.Length];
			ParameterInfo[] parameters = method.GetParameters();
			try {
				for (int i = 0; i < args.Length; i++)
					converted[i] = ConvertTo(args[i], parameters[i].ParameterType);
			} catch (Exception e) {
				Missing("arguments do not fit " + methodName + " (" + e.Message + ")");
				return default(T);
			}
			object result;
			try {
				result = method.Invoke(method.IsStatic ? null : m_Target, converted);
			} catch (TargetInvocationException e) {
				// The stand-in's own exception reaches the caller, as a Java exception would.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			return Result<T>(result);
		}

		T Read<T>(string name) {
			if (m_Type == null) {
				Missing("no stand-in registered (" + name + ")");
				return default(T);
			}
			PropertyInfo property = m_Type.GetProperty(name, Flags());
			if (property != null)
				return Result<T>(property.GetValue(property.GetGetMethod().IsStatic ? null : m_Target));
			FieldInfo field = m_Type.GetField(name, Flags());
			if (field != null)
				return Result<T>(field.GetValue(field.IsStatic ? null : m_Target));
			Missing("no field or property " + name);
			return default(T);
		}

		void Missing(string what) {
			Debug.LogWarning("AndroidJava " + m_ClassName + ": " + what);
		}

		static bool Fits(MethodInfo m, object[] args) {
			ParameterInfo[] parameters = m.GetParameters();
			for (int i = 0; i < args.Length; i++) {
				object a = args[i] is AndroidJavaObject ? ((AndroidJavaObject)args[i]).m_Target : args[i];
				if (a == null ? parameters[i].ParameterType.IsValueType : !parameters[i].ParameterType.IsInstanceOfType(a))
					return false;
			}
			return true;
		}

		static object[] Unwrap(object[] args) {
			object[] result = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
				result[i] = args[i] is AndroidJavaObject ? ((AndroidJavaObject)args[i]).m_Target : args[i];
			return result;
		}

		static object ConvertTo(object value, Type type) {
			if (value == null || type.IsInstanceOfType(value))
				return value;
			AndroidJavaObject wrapped = value as AndroidJavaObject;
			if (wrapped != null)
				return ConvertTo(wrapped.m_Target, type);
			if (type == typeof(string))
				return value.ToString();
			if (type.IsEnum)
				return value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, value);
			return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		T Result<T>(object result) {
			if (result == null)
				return default(T);
			if (result is T)
				return (T)result;
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(result);
			try {
				return (T)ConvertTo(result, typeof(T));
			} catch (Exception e) {
				Missing("cannot convert " + result.GetType().Name + " to " + typeof(T).Name + " (" + e.Message + ")");
				return default(T);
			}
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class AndroidJavaProxy
	{
		public readonly AndroidJavaClass javaInterface;

		public AndroidJavaProxy(string javaInterface) {
			this.javaInterface = new AndroidJavaClass(javaInterface);
		}

		// A stand-in calls back through here; the SDK's proxies override it.
		public virtual AndroidJavaObject Invoke(string methodName, object[] args) {
			Debug.LogWarning("AndroidJavaProxy: no method " + methodName);
			return null;
		}
	}
}
