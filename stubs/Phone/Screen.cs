// Part of the phone stand-in: the renderer's part as plain text. Walks the current page and
// prints one visible element a line, in layout order (format in README).
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Phone
{
    static class Screen
    {
        /// <summary>The visible elements of a page in layout order, list rows as their cells' views.</summary>
        public static IEnumerable<Element> Visible(Page page, Func<ListView, IList<Cell>> rows)
        {
            var found = new List<Element>();
            void Walk(Element e)
            {
                if (e == null || (e is VisualElement v && !v.IsVisible))
                    return;
                found.Add(e);
                // Other containers, such as CollectionView or CarouselView, are not entered, so
                // their items are never listed.
                switch (e)
                {
                    case ContentPage p: Walk(p.Content); break;
                    case ScrollView s: Walk(s.Content); break;
                    case ContentView c: Walk(c.Content); break;
                    case Grid g:
                        // Children are listed by row, then column, whatever their order in
                        // Children; spans are ignored.
                        foreach (var child in g.Children.OrderBy(Grid.GetRow).ThenBy(Grid.GetColumn)) Walk(child);
                        break;
                    case Layout<View> l:
                        foreach (var child in l.Children) Walk(child);
                        break;
                    case ListView list:
                        Walk(list.Header as View);
                        foreach (var cell in rows(list)) Walk(cell);
                        Walk(list.Footer as View);
                        break;
                    case ViewCell cell: Walk(cell.View); break;
                }
            }
            Walk(page);
            return found;
        }

        public static string Line(Element e, Func<ListView, IList<Cell>> rows, Func<WebView, string> webText)
        {
            var name = e.StyleId;
            switch (e)
            {
                case Label label:
                    return "Label: " + LabelText(label);
                case Entry entry:
                    // A password shows one star per character.
                    return $"Entry {name} \"{entry.Placeholder}\": {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}";
                case Editor editor:
                    return $"Editor {name} \"{editor.Placeholder}\": {editor.Text}";
                case SearchBar search:
                    return $"SearchBar {name} \"{search.Placeholder}\": {search.Text}";
                case Button button:
                    return $"Button {name}: {button.Text}";
                case Picker picker:
                    return $"Picker {name} \"{picker.Title}\": {(picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "")} [{string.Join(" | ", picker.Items)}]";
                case DatePicker date:
                    return $"DatePicker {name}: {date.Date:yyyy-MM-dd}";
                case CheckBox check:
                    return $"CheckBox {name}: {(check.IsChecked ? "on" : "off")}";
                case RadioButton radio:
                    return $"RadioButton {name} \"{radio.Content}\": {(radio.IsChecked ? "on" : "off")}";
                case ListView list:
                    var cells = rows(list);
                    var sb = new StringBuilder($"List {name} ({cells.Count} rows)");
                    for (int i = 0; i < cells.Count; i++)
                        sb.Append($"\n  row {i}: ").Append(string.Join(" | ", CellTexts(cells[i], rows)));
                    return sb.ToString();
                case WebView web:
                    var text = webText(web);
                    return $"Web {name}: {Url(web)}" + (string.IsNullOrEmpty(text) ? "" : "\n" + string.Join("\n", text.Split('\n').Select(l => "  | " + l)));
                // Any other view prints no line, even where the phone would draw it, such as an
                // Image.
                default:
                    return null;
            }
        }

        static IEnumerable<string> CellTexts(Cell cell, Func<ListView, IList<Cell>> rows)
        {
            if (cell is TextCell text)
                return new[] { text.Text, text.Detail }.Where(t => !string.IsNullOrEmpty(t));
            var texts = new List<string>();
            void Walk(Element e)
            {
                if (e == null || (e is VisualElement v && !v.IsVisible))
                    return;
                if (e is Label label && !string.IsNullOrEmpty(LabelText(label)))
                    texts.Add(LabelText(label));
                foreach (var child in ((IElementController)e).LogicalChildren)
                    Walk(child);
            }
            Walk((cell as ViewCell)?.View);
            return texts;
        }

        public static string LabelText(Label label)
        {
            if (label.FormattedText != null)
                return string.Concat(label.FormattedText.Spans.Select(s => s.Text));
            return label.TextType == TextType.Html ? HtmlToText(label.Text) : label.Text;
        }

        /// <summary>The text a person reads on a label, button or list row.</summary>
        public static string Shown(Element e) => e switch
        {
            Label l => LabelText(l),
            Button b => b.Text,
            RadioButton r => r.Content?.ToString(),
            ToolbarItem t => t.Text,
            _ => null
        };

        public static string Url(WebView web) => web.Source switch
        {
            UrlWebViewSource u => u.Url,
            HtmlWebViewSource h => h.BaseUrl ?? "(html)",
            _ => ""
        };

        public static string HtmlToText(string html)
        {
            if (string.IsNullOrEmpty(html))
                return html;
            var s = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"</t[dh]>", " | ", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<br\s*/?>|</(p|div|tr|h\d|li|table|form|option)>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<[^>]+>", "");
            s = WebUtility.HtmlDecode(s);
            var lines = s.Split('\n').Select(l => Regex.Replace(l, @"\s+", " ").Trim().TrimEnd('|').Trim()).Where(l => l.Length > 0);
            return string.Join("\n", lines);
        }
    }
}
