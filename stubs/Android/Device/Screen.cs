// Stand-in for the phone's screen: what the user sees of the page on top, one visible element a line with its
// x:Name where it has one, then the dialogs still open; and finding an element by name or by its text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Net.Mobile.Forms;
using FormsPlatform = Xamarin.Forms.Platform.Android.Platform;

namespace DeviceStandIn
{
	public partial class Phone
	{
		public string Screen()
		{
			var text = new StringBuilder();
			looper.Invoke(() =>
			{
				var page = FormsPlatform.Shown ?? FormsPlatform.Root;
				var header = page?.GetType().GetProperty("HeaderTitle")?.GetValue(page) as string ?? page?.Title;
				text.AppendLine($"== {page?.GetType().Name} \"{header}\"");
				foreach (var element in Visible(page))
					Show(element, text);
				foreach (var popup in FormsPlatform.Popups.ToList())
				{
					var line = popup is AlertArguments alert
						? $"ALERT \"{alert.Title}\" \"{alert.Message}\"" + Buttons(alert.Accept, alert.Cancel)
						: "SHEET " + Quote(((ActionSheetArguments)popup).Title) + Buttons(new[] { ((ActionSheetArguments)popup).Destruction, ((ActionSheetArguments)popup).Cancel }.Concat(((ActionSheetArguments)popup).Buttons).ToArray());
					if (seenPopups.Add(popup))
						Print(line);
					text.AppendLine(line);
				}
			});
			return text.ToString();
		}

		static string Quote(string s) => "\"" + s?.Replace("\n", "\\n") + "\"";
		static string Buttons(params string[] buttons) => string.Concat(buttons.Where(b => b != null).Select(b => " [" + b + "]"));

		void Show(Element element, StringBuilder text)
		{
			var name = element.StyleId == null ? "" : " " + element.StyleId;
			var off = element is VisualElement v && !v.IsEnabled ? " (off)" : "";
			var tap = element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() ? " (tap)" : "";
			var isChecked = CheckedProperty(element);
			string line = null;
			if (isChecked != null)
				line = $"check{name} [{((bool)isChecked.GetValue(element) ? "x" : " ")}] {Quote(element.GetType().GetProperty("Text")?.GetValue(element) as string)}";
			else if (element is Label label)
				line = $"label{name} {Quote(label.Text ?? label.FormattedText?.ToString())}";
			else if (element is Button button)
				line = $"button{name} {Quote(button.Text)}";
			else if (element is InputView || element.GetType().GetProperty("Watermark") != null)
				line = $"entry{name} [{Placeholder(element)}] {Quote(Password(element) ? new string('*', Text(element).Length) : Text(element))}{Invalid(element)}";
			else if (element is Picker picker)
				line = $"picker{name} [{Placeholder(element)}] {Quote(picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "")}{Invalid(element)}";
			else if (element is DatePicker date)
				line = $"date{name} {Quote(date.Date.ToString(date.Format))}";
			else if (element is WebView web)
			{
				var page = Native(web) as Android.Webkit.WebView;
				line = $"web{name} {page?.Url ?? (web.Source as UrlWebViewSource)?.Url}{(page?.Title != null ? " " + Quote(page.Title) : page?.PageMissing == true ? " (page missing)" : "")}";
			}
			else if (element is ZXingScannerView scanner)
				line = $"camera{name}{(scanner.IsScanning && scanner.IsAnalyzing ? " (scanning)" : "")}{(scanner.IsTorchOn ? " (torch)" : "")}";
			else if (element is ActivityIndicator spinner && spinner.IsRunning)
				line = "spinner";
			else if (element is ListView list)
			{
				text.AppendLine($"list{name}");
				foreach (var row in Rows(list))
					text.AppendLine((row.Header ? "  -- " : $"  [{row.Number}] ") + string.Join(" | ", CellTexts(row.Cell)).Replace("\n", "\\n"));
				foreach (var footer in Visible(((IListViewController)list).FooterElement))
					Show(footer, text);
				return;
			}
			else if (element is Image image && image.Source is FileImageSource file)
				line = $"image{name} {file.File}";
			else if (tap != "")
				line = $"{element.GetType().Name.ToLowerInvariant()}{name}";
			if (line != null)
				text.AppendLine(line + off + tap);
		}

		static string Text(Element element) => element.GetType().GetProperty("Text")?.GetValue(element) as string ?? "";
		static bool Password(Element element) => element is Entry entry && entry.IsPassword;
		static string Invalid(Element element) => element.GetType().GetProperty("IsValid")?.GetValue(element) is false ? " !" : "";

		static string Placeholder(Element element)
			=> (element.GetType().GetProperty("Placeholder") ?? element.GetType().GetProperty("Watermark"))?.GetValue(element) as string ?? (element as Picker)?.Title;

		static PropertyInfo CheckedProperty(Element element)
			=> new[] { "IsChecked", "Checked" }.Select(n => element.GetType().GetProperty(n)).FirstOrDefault(p => p?.PropertyType == typeof(bool) && p.CanWrite);

		// The visible elements under an element, in order; check boxes, inputs and lists are seen whole.
		static IEnumerable<Element> Visible(Element element)
		{
			// Only IsVisible decides what is listed, so elements scrolled out of view or clipped
			// are listed too, unlike a real screen.
			if (element == null || element is VisualElement visual && !visual.IsVisible)
				yield break;
			yield return element;
			if (CheckedProperty(element) != null || element is ListView || element is Button || element is InputView || element.GetType().GetProperty("Watermark") != null)
				yield break;
			foreach (var child in element.LogicalChildren.ToList())
				foreach (var descendant in Visible(child))
					yield return descendant;
		}

		class Row
		{
			public int Index, Number;
			public Cell Cell;
			public bool Header;
		}

		// The list's rows as its adapter has them (group headers count), each cell made from the item template and
		// drawn by the renderers like any other element. Number counts the item rows only.
		static IEnumerable<Row> Rows(ListView list)
		{
			var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
			var groups = list.IsGroupingEnabled ? Enumerable.Range(0, items.Count).Select(items.GetGroup).ToList() : new List<ITemplatedItemsList<Cell>> { items };
			int index = 0, number = 0;
			foreach (var group in groups)
			{
				if (list.IsGroupingEnabled)
					yield return new Row { Index = index++, Cell = Realized(group.HeaderContent), Header = true };
				// Every row's cell is rendered here, while a real Android list view renders only
				// the rows scrolled into view.
				foreach (var cell in group.ToList())
					yield return new Row { Index = index++, Number = number++, Cell = Realized(cell) };
			}
		}

		static Cell Realized(Cell cell)
		{
			if (cell is ViewCell viewCell)
				FormsPlatform.Render(viewCell.View);
			return cell;
		}

		static IEnumerable<string> CellTexts(Cell cell)
		{
			if (cell is TextCell textCell)
				return new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrEmpty(t));
			if (cell is ViewCell viewCell)
				return Visible(viewCell.View).Select(e => e is Label l ? l.Text ?? l.FormattedText?.ToString() : e is Button b ? b.Text : e is Picker p && p.SelectedIndex >= 0 ? p.Items[p.SelectedIndex] : null).Where(t => !string.IsNullOrEmpty(t));
			return new[] { cell?.BindingContext?.ToString() };
		}

		static bool Tappable(Element element)
			=> element is Button || element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

		// By x:Name first, then by the text a tappable element shows, an input's placeholder, a label's text or an image's file; rows'
		// contents are searched too.
		Element Find(string key)
		{
			if (key.Length > 1 && key.StartsWith("\"") && key.EndsWith("\""))
				key = key.Substring(1, key.Length - 2);
			// NAME#N is the Nth element so called, when the same name is on screen more than once.
			var at = key.LastIndexOf('#');
			var n = at > 0 && int.TryParse(key.Substring(at + 1), out var nth) && nth > 0 ? nth - 1 : -1;
			if (n >= 0)
				key = key.Substring(0, at);
			else
				n = 0;
			var page = FormsPlatform.Shown ?? FormsPlatform.Root;
			var all = Visible(page).SelectMany(e => e is ListView list ? new[] { e }.Concat(Rows(list).SelectMany(r => r.Cell is ViewCell c ? Visible(c.View) : Enumerable.Empty<Element>())) : new[] { e }).ToList();
			return all.Where(e => e.StyleId == key).ElementAtOrDefault(n)
				?? all.Where(e => (Tappable(e) || CheckedProperty(e) != null) && Same(Text(e), key)).ElementAtOrDefault(n)
				?? all.Where(e => !(e is Label) && Same(Placeholder(e), key)).ElementAtOrDefault(n)
				?? all.Where(e => e is Label l && Same(l.Text, key) || e is Image i && Same((i.Source as FileImageSource)?.File, key)).ElementAtOrDefault(n)
				?? throw new DeviceException("nothing on screen is called " + key);
		}

		static string Describe(Element element) => element.StyleId ?? element.GetType().Name;
	}
}
