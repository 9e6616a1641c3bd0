// Stand-in for Mono.Android's Java.Lang, Java.Lang.Reflect and Java.Util bindings (plain .NET objects, no JVM).
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Java.Lang
{
	public class Object
	{
		public Object() { }
		/// <summary>
		/// Ignores both arguments, where Mono.Android wraps the given JNI reference.
		/// </summary>
		public Object(IntPtr handle, JniHandleOwnership transfer) { }

		public Class Class { get { return Class.FromType(GetType()); } }

		// A Java array travels as an Object; ToArray<T> reads it back.
		public T[] ToArray<T>()
		{
			var array = this as JavaArray;
			if (array == null) throw new InvalidCastException(GetType().FullName + " is not an array");
			return array.Items.Cast<T>().ToArray();
		}

		public static implicit operator Object(Object[] value)
		{
			return value == null ? null : new JavaArray(value);
		}

		sealed class JavaArray : Object
		{
			public readonly Object[] Items;
			public JavaArray(Object[] items) { Items = items; }
		}
	}

	public interface ICharSequence { }

	public sealed class String : Object, ICharSequence
	{
		readonly string value;
		public String(string value) { this.value = value ?? ""; }
		public override string ToString() { return value; }
	}

	public class Throwable : System.Exception
	{
		public Throwable(string message) : base(message) { }
	}

	public class NoSuchFieldException : Throwable
	{
		public NoSuchFieldException(string message) : base(message) { }
	}

	public class NoSuchMethodException : Throwable
	{
		public NoSuchMethodException(string message) : base(message) { }
	}

	// Reflection reaches only what the stand-in types really declare; Android's private internals
	// (View.mScrollCache and the like) are not there, so their lookups throw as on Android 9+.
	public sealed class Class : Object
	{
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		readonly Type type;
		Class(Type type) { this.type = type; }

		public static Class FromType(Type type) { return new Class(type); }

		public string Name { get { return type.FullName; } }

		public Reflect.Field GetDeclaredField(string name)
		{
			var field = type.GetField(name, Declared);
			if (field == null) throw new NoSuchFieldException(name);
			return new Reflect.Field(field);
		}

		public Reflect.Method GetDeclaredMethod(string name, params Class[] parameterTypes)
		{
			var method = type.GetMethod(name, Declared, null, parameterTypes.Select(c => c.type).ToArray(), null);
			if (method == null) throw new NoSuchMethodException(name);
			return new Reflect.Method(method);
		}
	}
}

namespace Java.Lang.Reflect
{
	public class AccessibleObject : Java.Lang.Object
	{
		public bool Accessible { get; set; }
	}

	public sealed class Field : AccessibleObject
	{
		readonly FieldInfo field;
		internal Field(FieldInfo field) { this.field = field; }

		/// <summary>
		/// Reads private fields whether or not Accessible was set, where Java throws
		/// IllegalAccessException unless it was set to true.
		/// </summary>
		public Java.Lang.Object Get(Java.Lang.Object obj) { return (Java.Lang.Object)field.GetValue(obj); }
	}

	public sealed class Method : AccessibleObject
	{
		readonly MethodInfo method;
		internal Method(MethodInfo method) { this.method = method; }

		public Java.Lang.Object Invoke(Java.Lang.Object obj, params Java.Lang.Object[] args)
		{
			return (Java.Lang.Object)method.Invoke(obj, args);
		}
	}
}

namespace Java.Util
{
	public class ArrayList : Java.Lang.Object
	{
		readonly System.Collections.Generic.List<Java.Lang.Object> items = new System.Collections.Generic.List<Java.Lang.Object>();

		public ArrayList(ICollection c)
		{
			foreach (var item in c) items.Add((Java.Lang.Object)item);
		}

		public Java.Lang.Object[] ToArray() { return items.ToArray(); }
	}
}
