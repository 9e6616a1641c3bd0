// Stand-in for the phone itself: launches the app's MainLauncher activity as Android does, then plays the user
// through text commands (tap, type, pick, back, ...) on the one UI thread and prints the screen after each.
// Intents for other apps (dialer, mail) and opened web addresses are printed and recorded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views.InputMethods;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing;
using ZXing.Net.Mobile.Forms;
using FormsPlatform = Xamarin.Forms.Platform.Android.Platform;

namespace DeviceStandIn
{
	public partial class Phone
	{
		public static int QuietMs = 200, MaxWaitMs = 20000;

		readonly Assembly app;
		readonly TextWriter output;
		readonly HashSet<object> seenPopups = new HashSet<object>();
		Looper looper;

		public Phone(Assembly app = null, TextWriter output = null)
		{
			this.app = app ?? Assembly.Load(new AssemblyName("CrossReferenceApp.Droid"));
			this.output = output;
		}

		// Lines the phone printed besides screens: OPEN, DIAL, EMAIL, ALERT, SHEET, CRASH.
		public List<string> Printed { get; } = new List<string>();
		public List<string> Alerts { get; } = new List<string>();
		public List<string> Intents { get; } = new List<string>();
		public List<string> OpenedUris { get; } = new List<string>();
		public Exception Crash => looper?.Crash;
		public bool Running => looper != null && !looper.Stopped && !FormsPlatform.Finished;

		// The home screen's context, from which Android starts the launcher activity.
		sealed class Home : Context { }

		public string Launch(string server = null)
		{
			server = server ?? Environment.GetEnvironmentVariable("LORBEFEN_SERVER");
			if (!string.IsNullOrEmpty(server))
				PointAppAt(server.TrimEnd('/'));
			// The app's data folder always exists on a phone.
			Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create);
			FormsPlatform.Output = Print;
			Context.IntentSink = OnIntent;
			var launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			looper = new Looper(FormsPlatform.Refresh);
			looper.Invoke(() => new Home().StartActivity(launcher));
			return Settle();
		}

		// The app's addresses are static fields of its Constants class.
		void PointAppAt(string server)
		{
			var constants = app.GetReferencedAssemblies().Select(Assembly.Load).Append(app)
				.Select(a => a.GetType("CrossReferenceApp.Constants")).First(t => t != null);
			void Set(string name, string value) => (constants.GetField(name) ?? throw new MissingFieldException(constants.FullName, name)).SetValue(null, value);
			Set("BaseApiUrl", server + "/Loyalty");
			Set("BaseLinkUrl", server + "/Library/");
			Set("CatalogPdfFileUrl", server + "/pdf/catalog.pdf");
			Set("GeocodeApiUrl", server + "/maps/api/geocode/json");
		}

		void Print(string line)
		{
			lock (Printed)
			{
				Printed.Add(line);
				if (line.StartsWith("OPEN "))
					OpenedUris.Add(line.Substring(5));
				else if (line.StartsWith("DIAL ") || line.StartsWith("EMAIL ") || line.StartsWith("INTENT "))
					Intents.Add(line);
				else if (line.StartsWith("ALERT ") || line.StartsWith("SHEET "))
					Alerts.Add(line);
			}
			output?.WriteLine(line);
		}

		void OnIntent(Intent intent)
		{
			if (intent.Action == Intent.ActionChooser)
				intent = (Intent)intent.GetParcelableExtra(Intent.ExtraIntent);
			if (intent.Action == Intent.ActionDial)
				Print("DIAL " + intent.Data);
			else if (intent.Action == Intent.ActionSendto)
				Print($"EMAIL to={string.Join(",", intent.GetStringArrayExtra(Intent.ExtraEmail) ?? new string[0])} subject={intent.GetStringExtra(Intent.ExtraSubject)}");
			else
				Print($"INTENT {intent.Action} {intent.Data}");
		}

		// Runs one command line and returns the screen after the app has settled.
		public string Command(string line)
		{
			var words = line.Trim().Split(new[] { ' ' }, 2);
			var verb = words[0].ToLowerInvariant();
			var rest = words.Length > 1 ? words[1].Trim() : "";
			if (verb == "quit")
			{
				Quit();
				return "";
			}
			if (!Running)
				throw new DeviceException("the app is not running");
			if (FormsPlatform.Popups.Count > 0 && new[] { "tap", "type", "complete", "pick", "check", "item", "suggest" }.Contains(verb))
				throw new DeviceException("a dialog is open: answer it or go back");
			switch (verb)
			{
				case "show": break;
				case "tap": Ui(() => Tap(Find(rest))); break;
				case "type": Ui(() => Type(Find(First(rest)), Second(rest))); break;
				case "complete": Ui(() => Complete(Find(rest))); break;
				case "pick": Ui(() => Pick(Find(First(rest)), Second(rest))); break;
				case "check": Ui(() => Check(Find(rest))); break;
				case "item": Ui(() => Item(Find(First(rest)), Second(rest))); break;
				case "suggest": Ui(() => Suggest(Find(First(rest)), Second(rest))); break;
				case "scan": Scan(rest); break;
				case "answer": Ui(() => Answer(rest)); break;
				case "back": Ui(Back); break;
				case "sleep": Ui(() => Xamarin.Forms.Application.Current.SendSleep()); break;
				case "resume": Ui(() => Xamarin.Forms.Application.Current.SendResume()); break;
				default: throw new DeviceException("unknown command: " + verb);
			}
			return Settle();
		}

		// NAME is one word, or "quoted" when it has spaces (a placeholder, a button's text).
		static string[] Split(string s)
		{
			var end = s.StartsWith("\"") ? s.IndexOf('"', 1) : -1;
			return end > 0 ? new[] { s.Substring(1, end - 1), s.Substring(end + 1).Trim() } : s.Split(new[] { ' ' }, 2).Append("").Take(2).ToArray();
		}

		static string First(string s) => Split(s)[0];
		static string Second(string s) => Split(s)[1];

		void Ui(Action action) => looper.Invoke(action);

		string Settle()
		{
			var settled = looper.WaitIdle(QuietMs, MaxWaitMs, () => FormsPlatform.Popups.Count > 0);
			if (looper.Crash != null && !Printed.Contains("CRASH " + looper.Crash.GetType().Name + ": " + looper.Crash.Message))
			{
				Print("CRASH " + looper.Crash.GetType().Name + ": " + looper.Crash.Message);
				Console.Error.WriteLine(looper.Crash);
			}
			if (!Running)
				return "(the app has stopped)";
			var screen = Screen();
			return settled ? screen : screen + "(still busy after " + MaxWaitMs / 1000 + " s)\n";
		}

		public void Quit()
		{
			looper?.Quit();
		}

		// Runs commands from the console until its end or quit, printing each screen.
		public void Run(TextReader input)
		{
			output?.Write(Launch());
			string line;
			while (Running && (line = input.ReadLine()) != null)
			{
				if (line.Trim().Length == 0)
					continue;
				output?.WriteLine("> " + line.Trim());
				try { output?.Write(Command(line)); }
				catch (DeviceException e) { output?.WriteLine("?? " + e.Message); }
			}
			Quit();
		}

		// The tap lands on what is drawn on top at that spot: the element, else what covers it, else what it holds.
		void Tap(Element element)
		{
			element = Above(element) ?? element;
			if (element is VisualElement visual && !visual.IsEnabled)
				return;
			if (element is Xamarin.Forms.Button button)
			{
				if (Native(button) is Android.Views.View control)
					control.PerformClick();
				else
					((IButtonController)button).SendClicked();
				return;
			}
			var tap = (element as Xamarin.Forms.View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
			if (tap != null)
			{
				tap.SendTapped((Xamarin.Forms.View)element);
				return;
			}
			var inner = Visible(element).Skip(1).FirstOrDefault(Tappable) ?? throw new DeviceException("nothing to tap at " + Describe(element));
			Tap(inner);
		}

		// A tappable element drawn over the element: later in the same grid cell or absolute layout (or over one
		// of its containers).
		static Element Above(Element element)
		{
			for (var e = element; e.Parent is Layout parent; e = parent)
			{
				if (!(parent is Grid) && !(parent is AbsoluteLayout))
					continue;
				var over = parent.LogicalChildren.SkipWhile(c => c != e).Skip(1).Where(c => !(parent is Grid)
					|| Grid.GetRow(c) == Grid.GetRow(e) && Grid.GetColumn(c) == Grid.GetColumn(e)).SelectMany(Visible).FirstOrDefault(Tappable);
				if (over != null)
					return over;
			}
			return null;
		}

		void Type(Element element, string text)
		{
			if (Native(element) is TextView field)
				field.Text = text;
			else
				(element.GetType().GetProperty("Text") ?? throw new DeviceException("cannot type into " + Describe(element))).SetValue(element, text);
		}

		void Complete(Element element)
		{
			if (Native(element) is TextView field)
				field.OnEditorAction(field.ImeOptions == ImeAction.ImeNull ? ImeAction.Done : field.ImeOptions);
			else if (element is IEntryController entry)
				entry.SendCompleted();
			else if (element is IEditorController editor)
				editor.SendCompleted();
			else
				throw new DeviceException("no keyboard for " + Describe(element));
		}

		void Pick(Element element, string choice)
		{
			// A picker in a list row has no name of its own: the row's text names it.
			var row = element;
			while (!(element is Picker) && row.Parent != null && !(row.Parent is ViewCell))
				row = row.Parent;
			if (row.Parent is ViewCell)
				element = Visible(row).OfType<Picker>().FirstOrDefault() ?? element;
			if (element is Picker picker)
			{
				var index = picker.Items.ToList().FindIndex(i => Same(i, choice));
				if (index < 0)
					throw new DeviceException($"no item {choice} in {Describe(element)}: {string.Join(", ", picker.Items)}");
				((IElementController)picker).SetValueFromRenderer(Picker.SelectedIndexProperty, index);
			}
			else if (element is DatePicker date)
				((IElementController)date).SetValueFromRenderer(DatePicker.DateProperty, DateTime.Parse(choice, CultureInfo.InvariantCulture));
			else
				throw new DeviceException("cannot pick in " + Describe(element));
		}

		void Check(Element element)
		{
			var property = CheckedProperty(element) ?? throw new DeviceException("not a check box: " + Describe(element));
			property.SetValue(element, !(bool)property.GetValue(element));
		}

		void Item(Element element, string which)
		{
			var list = element as Xamarin.Forms.ListView ?? throw new DeviceException("not a list: " + Describe(element));
			var rows = Rows(list).Where(r => !r.Header).ToList();
			var row = int.TryParse(which, out var n) ? rows.ElementAtOrDefault(n)
				: rows.FirstOrDefault(r => CellTexts(r.Cell).Any(t => Same(t, which))) ?? rows.FirstOrDefault(r => CellTexts(r.Cell).Any(t => t.IndexOf(which, StringComparison.OrdinalIgnoreCase) >= 0));
			if (row == null)
				throw new DeviceException($"no row {which} in {Describe(element)}");
			list.NotifyRowTapped(row.Index, row.Cell);
		}

		// The user types the text, the drop-down shows the filtered suggestions, and the user picks the one shown
		// as the text (or else the first shown containing it).
		void Suggest(Element element, string text)
		{
			var field = Native(element) as AutoCompleteTextView ?? throw new DeviceException("not an auto-complete field: " + Describe(element));
			field.Text = text;
			var adapter = field.Adapter;
			if (adapter == null || text.Length < field.Threshold)
				throw new DeviceException("no suggestions for " + text);
			(adapter as IFilterable)?.Filter.InvokeFilter(new Java.Lang.String(text));
			var shown = Enumerable.Range(0, adapter.Count).Select(i => adapter.GetView(i, null, null)?.FindViewById<TextView>(Android.Resource.Id.Text1)?.Text ?? "").ToList();
			var index = shown.FindIndex(s => Same(s, text));
			if (index < 0)
				index = shown.FindIndex(s => s.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
			if (index < 0)
				throw new DeviceException($"no suggestion {text}: {string.Join(", ", shown)}");
			field.ClickSuggestion(index);
		}

		// The camera sees the barcode: the scanner reports it from its own thread, as ZXing does.
		void Scan(string code)
		{
			ZXingScannerView scanner = null;
			Ui(() => scanner = Visible(FormsPlatform.Shown).OfType<ZXingScannerView>().FirstOrDefault() ?? throw new DeviceException("no camera view on screen"));
			Task.Run(() => scanner.RaiseScanResult(new Result(code, null, null, BarcodeFormat.CODE_128))).Wait();
		}

		void Answer(string choice)
		{
			var popup = FormsPlatform.Popups.LastOrDefault() ?? throw new DeviceException("no dialog open");
			if (popup is AlertArguments alert && (Same(alert.Accept, choice) || Same(alert.Cancel, choice)))
				Close(popup, Same(alert.Accept, choice));
			else if (popup is ActionSheetArguments sheet && new[] { sheet.Cancel, sheet.Destruction }.Concat(sheet.Buttons).Any(b => Same(b, choice)))
				Close(popup, new[] { sheet.Cancel, sheet.Destruction }.Concat(sheet.Buttons).First(b => Same(b, choice)));
			else
				throw new DeviceException("the dialog has no button " + choice);
		}

		static void Close(object popup, object result)
		{
			FormsPlatform.Popups.Remove(popup);
			if (popup is AlertArguments alert)
				alert.SetResult((bool)result);
			else
				((ActionSheetArguments)popup).SetResult((string)result);
		}

		// The back key cancels an open dialog, else goes back a page; on the first page the app closes.
		void Back()
		{
			var popup = FormsPlatform.Popups.LastOrDefault();
			if (popup != null)
			{
				Close(popup, popup is AlertArguments ? (object)false : null);
				return;
			}
			if (!FormsPlatform.Root.SendBackButtonPressed())
			{
				Xamarin.Forms.Application.Current.SendSleep();
				FormsPlatform.Quit();
			}
		}

		static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

		static Android.Views.View Native(Element element)
			=> (FormsPlatform.GetRenderer(element as VisualElement) as Xamarin.Forms.Platform.Android.INativeControlRenderer)?.Control;
	}
}
