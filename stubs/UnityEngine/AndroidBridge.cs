// Stand-in for Unity's Java bridge (AndroidJavaClass, AndroidJavaObject, AndroidJNI, AndroidJNIHelper): calls go by reflection to the C# classes in stubs/Java named as the Java classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS8981 // jvalue is Unity's (and JNI's) own lower-case name
	public struct jvalue
	{
		public IntPtr l;
	}
#pragma warning restore CS8981

	// Raw handles: a small table from numbers to the objects, types and methods they stand for.
	internal static class JavaHandles
	{
		static readonly Dictionary<int, object> s_table = new Dictionary<int, object>();
		static int s_next = 1;

		internal static IntPtr Add(object o)
		{
			if (o == null) return IntPtr.Zero;
			lock (s_table) { s_table[s_next] = o; return new IntPtr(s_next++); }
		}

		internal static object Get(IntPtr h)
		{
			lock (s_table) return h != IntPtr.Zero && s_table.TryGetValue(h.ToInt32(), out var o) ? o : null;
		}

		internal static void Release(IntPtr h)
		{
			lock (s_table) s_table.Remove(h.ToInt32());
		}

		internal static Type FindClass(string className)
		{
			Type t = typeof(JavaHandles).Assembly.GetType(className.Replace('/', '.'));
			if (t == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
			return t;
		}

		// An AndroidJavaObject argument stands for the object inside it.
		internal static object[] Unwrap(object[] args)
		{
			return (args ?? new object[0]).Select(a => a is AndroidJavaObject j ? j.m_object : a).ToArray();
		}

		static bool Fits(ParameterInfo[] ps, object[] args)
		{
			if (ps.Length != args.Length) return false;
			for (int k = 0; k < ps.Length; k++)
			{
				Type p = ps[k].ParameterType;
				if (args[k] == null) { if (p.IsValueType) return false; }
				else if (!p.IsInstanceOfType(args[k])) return false;
			}
			return true;
		}

		internal static T Pick<T>(IEnumerable<T> candidates, object[] args, string what) where T : MethodBase
		{
			// The first overload whose C# parameters accept the arguments is taken, and a null
			// fits any reference parameter; Unity instead builds a JNI signature from the argument
			// types.
			T m = candidates.FirstOrDefault(c => Fits(c.GetParameters(), args));
			if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + what + " with " + args.Length + " argument(s)");
			return m;
		}

		internal static object Invoke(MethodBase m, object target, object[] args)
		{
			try { return m is ConstructorInfo c ? c.Invoke(args) : m.Invoke(target, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		// A result for the caller: wrapped when an AndroidJavaObject is asked for, converted otherwise.
		internal static T Result<T>(object r)
		{
			if (r == null) return default(T);
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)(r as AndroidJavaObject ?? new AndroidJavaObject(r));
			if (r is T t) return t;
			return (T)Convert.ChangeType(r, typeof(T));
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		internal object m_object;
		internal Type m_class;
		IntPtr m_rawObject, m_rawClass;

		internal AndroidJavaObject() { }

		internal AndroidJavaObject(object inner) { m_object = inner; m_class = inner.GetType(); }

		public AndroidJavaObject(string className, params object[] args)
		{
			m_class = JavaHandles.FindClass(className);
			object[] a = JavaHandles.Unwrap(args);
			var ctor = JavaHandles.Pick(m_class.GetConstructors(), a, className + ".<init>");
			m_object = JavaHandles.Invoke(ctor, null, a);
		}

		public void CallStatic(string methodName, params object[] args) { CallStatic<object>(methodName, args); }

		public T CallStatic<T>(string methodName, params object[] args)
		{
			object[] a = JavaHandles.Unwrap(args);
			var m = JavaHandles.Pick(m_class.GetMethods(BindingFlags.Public | BindingFlags.Static).Where(x => x.Name == methodName), a, m_class.FullName + "." + methodName);
			return JavaHandles.Result<T>(JavaHandles.Invoke(m, null, a));
		}

		public T GetStatic<T>(string fieldName)
		{
			var f = m_class.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
			if (f != null) return JavaHandles.Result<T>(f.GetValue(null));
			// Falls back to a public static property, whereas Unity's GetStatic reads only Java
			// static fields.
			var p = m_class.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static);
			if (p != null) return JavaHandles.Result<T>(p.GetValue(null));
			throw new Exception("java.lang.NoSuchFieldError: " + m_class.FullName + "." + fieldName);
		}

		public IntPtr GetRawObject()
		{
			// The raw handle is a number in the JavaHandles table, made once per object, not a JNI
			// reference as in Unity.
			if (m_rawObject == IntPtr.Zero) m_rawObject = JavaHandles.Add(m_object);
			return m_rawObject;
		}

		public IntPtr GetRawClass()
		{
			if (m_rawClass == IntPtr.Zero) m_rawClass = JavaHandles.Add(m_class);
			return m_rawClass;
		}

		public void Dispose()
		{
			if (m_rawObject != IntPtr.Zero) JavaHandles.Release(m_rawObject);
			if (m_rawClass != IntPtr.Zero) JavaHandles.Release(m_rawClass);
			m_rawObject = m_rawClass = IntPtr.Zero;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { m_class = JavaHandles.FindClass(className); }
	}

	public static class AndroidJNIHelper
	{
		// The method of the class with that name and as many parameters as the JNI signature lists.
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
		{
			var type = (Type)JavaHandles.Get(javaClass);
			int count = CountParameters(signature);
			// Only the name and parameter count are matched, and static methods qualify too; Unity
			// resolves by the full JNI signature and finds instance methods only.
			var m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
				.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == count);
			if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + type.FullName + "." + methodName + signature);
			return JavaHandles.Add(m);
		}

		public static jvalue[] CreateJNIArgArray(object[] args)
		{
			var values = new jvalue[args.Length];
			for (int k = 0; k < args.Length; k++)
			{
				// Every argument, numbers included, becomes a table handle in l, whereas Unity
				// puts primitives in their matching jvalue field.
				values[k].l = args[k] is AndroidJavaObject o ? o.GetRawObject() : JavaHandles.Add(args[k]);
			}
			return values;
		}

		static int CountParameters(string signature)
		{
			int count = 0, k = signature.IndexOf('(') + 1;
			while (k > 0 && k < signature.Length && signature[k] != ')')
			{
				while (signature[k] == '[') k++;
				if (signature[k] == 'L') k = signature.IndexOf(';', k);
				k++;
				count++;
			}
			return count;
		}
	}

	public static class AndroidJNI
	{
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			var m = (MethodInfo)JavaHandles.Get(methodID);
			var ps = m.GetParameters();
			var a = new object[ps.Length];
			for (int k = 0; k < ps.Length; k++) a[k] = JavaHandles.Get(args[k].l);
			return JavaHandles.Add(JavaHandles.Invoke(m, m.IsStatic ? null : JavaHandles.Get(obj), a));
		}
	}
}
