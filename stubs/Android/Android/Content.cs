// Stand-in for Mono.Android's Android.Content, Android.Content.PM, Android.Content.Res, Android.Net, Android.OS and Android.App.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		// Where intents for other apps go (dialer, mail chooser); the device sets it.
		public static Action<Intent> IntentSink { get; set; }

		Resources resources;
		Resources.Theme theme;

		// Without a package in the manifest the package name is the lower-cased assembly name.
		public virtual string PackageName { get { return GetType().Assembly.GetName().Name.ToLowerInvariant(); } }
		public virtual Resources Resources { get { return resources ?? (resources = new Resources(this)); } }
		public virtual Resources.Theme Theme { get { return theme ?? (theme = new Resources.Theme()); } }
		public virtual AssetManager Assets { get { return new AssetManager(); } }

		/// <summary>
		/// Unlike Android, which launches the matching activity, this stub only passes the intent
		/// to IntentSink. With no sink set, it does nothing.
		/// </summary>
		public virtual void StartActivity(Intent intent)
		{
			IntentSink?.Invoke(intent);
		}

		/// <summary>
		/// Android starts activities asynchronously through the system. This stub instead builds
		/// the activity at once and runs its OnCreate immediately with a null bundle.
		/// </summary>
		public void StartActivity(Type type)
		{
			((App.Activity)Activator.CreateInstance(type)).Create(null);
		}
	}

	[Flags]
	public enum ActivityFlags { NewTask = 0x10000000 }

	// A chooser keeps the intent it offers in extra ExtraIntent (GetParcelableExtra).
	public class Intent : Java.Lang.Object, IParcelable
	{
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ActionDial = "android.intent.action.DIAL";
		public const string ActionSendto = "android.intent.action.SENDTO";
		public const string ExtraEmail = "android.intent.extra.EMAIL";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		readonly Dictionary<string, object> extras = new Dictionary<string, object>();

		public Intent(string action) { Action = action; }
		public Intent(string action, Net.Uri uri) { Action = action; Data = uri; }

		public string Action { get; set; }
		public Net.Uri Data { get; private set; }
		public string Type { get; private set; }
		public ActivityFlags Flags { get; private set; }

		public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
		public Intent PutExtra(string name, string[] value) { extras[name] = value; return this; }
		public Intent PutExtra(string name, IParcelable value) { extras[name] = value; return this; }

		public string GetStringExtra(string name) { return Extra(name) as string; }
		public string[] GetStringArrayExtra(string name) { return Extra(name) as string[]; }
		public IParcelable GetParcelableExtra(string name) { return Extra(name) as IParcelable; }

		object Extra(string name) { object value; return extras.TryGetValue(name, out value) ? value : null; }

		// As on Android, setting the type clears the data and setting the data clears the type.
		public Intent SetType(string type) { Type = type; Data = null; return this; }
		public Intent SetData(Net.Uri data) { Data = data; Type = null; return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }

		public static Intent CreateChooser(Intent target, string title)
		{
			return new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);
		}
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation { Portrait = 1 }
}

namespace Android.Content.Res
{
	public sealed class AssetManager : Java.Lang.Object
	{
		internal AssetManager() { }
	}

	// Resource ids are looked up in the app's Resource class (named after its assembly), whose
	// nested classes (Drawable, …) hold the ids by name.
	public class Resources : Java.Lang.Object
	{
		readonly Type designer;
		readonly string packageName;

		internal Resources(Context context)
		{
			var app = context.GetType().Assembly;
			designer = app.GetType(app.GetName().Name + ".Resource");
			packageName = context.PackageName;
		}

		// Resource names are the lower-case file names.
		public int GetIdentifier(string name, string defType, string defPackage)
		{
			var kind = designer?.GetNestedType(char.ToUpperInvariant(defType[0]) + defType.Substring(1));
			var field = kind?.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => f.Name.ToLowerInvariant() == name);
			// Unlike Android, this stub does not accept a qualified "package:type/entry" name with
			// a null defType; it throws instead. A defPackage other than the app's own always
			// yields 0.
			return field == null || defPackage != packageName ? 0 : (int)field.GetValue(null);
		}

		public Drawable GetDrawable(int id)
		{
			var field = designer?.GetNestedType("Drawable")?.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => (int)f.GetValue(null) == id);
			if (field == null) throw new NotFoundException("Drawable resource ID #0x" + id.ToString("x"));
			return new ResourceDrawable(id, field.Name.ToLowerInvariant());
		}

		/// <summary>
		/// The theme is ignored here, whereas Android resolves themed attributes of the drawable
		/// through it.
		/// </summary>
		public Drawable GetDrawable(int id, Theme theme) { return GetDrawable(id); }

		public sealed class Theme : Java.Lang.Object
		{
			internal Theme() { }
		}

		public class NotFoundException : Java.Lang.Throwable
		{
			public NotFoundException(string message) : base(message) { }
		}
	}

	public class ColorStateList : Java.Lang.Object
	{
		readonly int[][] states;
		readonly int[] colors;

		public ColorStateList(int[][] states, int[] colors) { this.states = states; this.colors = colors; }

		public int GetColorForState(int[] stateSet, int defaultColor)
		{
			for (int i = 0; i < states.Length; i++)
				if (Util.StateSet.StateSetMatches(states[i], stateSet)) return colors[i];
			return defaultColor;
		}
	}
}

namespace Android.Net
{
	public abstract class Uri : Java.Lang.Object
	{
		public static Uri Parse(string uriString) { return new StringUri(uriString); }

		sealed class StringUri : Uri
		{
			readonly string uriString;
			public StringUri(string uriString) { this.uriString = uriString ?? throw new ArgumentNullException(nameof(uriString)); }
			public override string ToString() { return uriString; }
		}
	}
}

namespace Android.OS
{
	public sealed class Bundle : Java.Lang.Object { }

	public interface IParcelable { }

	public enum BuildVersionCodes { JellyBean = 16, Lollipop = 21, LollipopMr1 = 22, R = 30 }

	public class Build
	{
		public class VERSION
		{
			/// <summary>
			/// A settable value that defaults to R (30), whereas on Android it is read-only and
			/// reports the device's API level.
			/// </summary>
			public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.R;
		}
	}
}

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public Content.PM.ScreenOrientation ScreenOrientation { get; set; }
	}

	public class Activity : Content.Context
	{
		protected virtual void OnCreate(Bundle savedInstanceState) { }

		// What Android does when it starts the activity.
		public void Create(Bundle savedInstanceState) { OnCreate(savedInstanceState); }
	}
}
