// Stand-in for Xamarin.Forms' Android platform assembly (Xamarin.Forms.Platform.Android): Forms.Init, the export
// attributes and the platform services Forms reads through Device (main thread, timers, browser, named sizes).
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Loader;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public static class Forms
	{
		public static Context Context { get; set; }

		public static void Init(Context activity, Bundle bundle)
		{
			Context = activity;
			Device.PlatformServices = new AndroidPlatformServices(SynchronizationContext.Current ?? new SynchronizationContext());
			// Always Phone here, where Xamarin.Forms picks Tablet when the screen is wide enough.
			Device.SetIdiom(TargetIdiom.Phone);
			DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
			Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute), typeof(ExportCellAttribute), typeof(ExportImageSourceHandlerAttribute) });
			Platform.Android.Platform.SubscribeToPopups();
		}
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportCellAttribute : HandlerAttribute
	{
		public ExportCellAttribute(Type handler, Type target) : base(handler, target) { }
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportImageSourceHandlerAttribute : HandlerAttribute
	{
		public ExportImageSourceHandlerAttribute(Type handler, Type target) : base(handler, target) { }
	}

	class SystemResourcesProvider : ISystemResourcesProvider
	{
		/// <summary>
		/// Returns an empty dictionary, where Xamarin.Forms supplies the device styles such as the
		/// body and title styles.
		/// </summary>
		public IResourceDictionary GetSystemResources() => new ResourceDictionary();
	}

	// The main thread is the one whose SynchronizationContext was current at Forms.Init (Android's main looper).
	class AndroidPlatformServices : IPlatformServices
	{
		readonly SynchronizationContext main;
		readonly Thread mainThread = Thread.CurrentThread;

		public AndroidPlatformServices(SynchronizationContext main) { this.main = main; }

		public bool IsInvokeRequired => Thread.CurrentThread != mainThread;
		public string RuntimePlatform => Device.Android;
		/// <summary>
		/// Always Light, where Xamarin.Forms reads the system's night mode.
		/// </summary>
		public OSAppTheme RequestedTheme => OSAppTheme.Light;

		public void BeginInvokeOnMainThread(Action action) => main.Post(_ => action(), null);

		public void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			Timer timer = null;
			timer = new Timer(_ => main.Post(__ =>
			{
				if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan);
				else timer.Dispose();
			}, null));
			timer.Change(interval, Timeout.InfiniteTimeSpan);
		}

		public Ticker CreateTicker() => new MainThreadTicker(main);
		// The app's process: the assemblies loaded alongside this platform.
		public Assembly[] GetAssemblies() => AssemblyLoadContext.GetLoadContext(typeof(Forms).Assembly).Assemblies.ToArray();
		/// <summary>
		/// Prints the address instead of starting an Android activity to open it, as Xamarin.Forms
		/// does.
		/// </summary>
		public void OpenUriAction(Uri uri) => Platform.Android.Platform.Print("OPEN " + uri);
		public void QuitApplication() => Platform.Android.Platform.Quit();

		public string GetHash(string input) => Hex(SHA256.HashData(Encoding.UTF8.GetBytes(input)));
		public string GetMD5Hash(string input) => Hex(MD5.HashData(Encoding.UTF8.GetBytes(input)));
		static string Hex(byte[] bytes) => string.Concat(bytes.Select(b => b.ToString("x2")));

		// Android's sizes in sp for Forms' named font sizes.
		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
		{
			switch (size)
			{
				case NamedSize.Micro: return 10;
				case NamedSize.Medium: return 17;
				case NamedSize.Large: return 22;
				case NamedSize.Body: case NamedSize.Subtitle: return 16;
				case NamedSize.Caption: return 12;
				case NamedSize.Header: return 96;
				case NamedSize.Title: return 24;
				default: return 14;
			}
		}

		public Color GetNamedColor(string name) => Color.Default;
		public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
		/// <summary>
		/// Always throws, where Xamarin.Forms returns the app's isolated storage.
		/// </summary>
		public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("No isolated storage on this device.");

		// A text screen has no pixels: a view measures as its requests, or nothing.
		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
			=> new SizeRequest(new Size(Math.Max(view.WidthRequest, 0), Math.Max(view.HeightRequest, 0)));

		// Frames come every 16 ms on the main thread while animations run.
		class MainThreadTicker : Ticker
		{
			readonly SynchronizationContext main;
			Timer timer;
			public MainThreadTicker(SynchronizationContext main) { this.main = main; }
			protected override void EnableTimer() => timer = new Timer(_ => main.Post(__ => SendSignals(), null), null, 16, 16);
			protected override void DisableTimer() { timer?.Dispose(); timer = null; }
		}
	}
}
