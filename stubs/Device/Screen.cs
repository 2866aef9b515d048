// Part of the phone stand-in: what the phone shows, as text, and what on it can be tapped, typed into or selected.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneDevice
{
    /// <summary>One thing on the screen: a view, a span, a toolbar item or a cell, with its x:Name and its text.</summary>
    sealed class Target
    {
        public Element Element;
        public Label Owner;
        public string Name;
        public string Text;
        public Row Row;
    }

    /// <summary>A list on the screen: a ListView, or a view with ItemsSource and ItemTemplate.</summary>
    sealed class ListOnScreen
    {
        public View View;
        public string Name;
        public readonly List<Row> Rows = new List<Row>();
    }

    sealed class Row
    {
        public ListOnScreen List;
        public int Index, Group = -1, InGroup;
        public object Item;
        public Cell Cell;
        public View View;
        public string Text;
    }

    sealed class Screen
    {
        const int MaxRows = 50, MaxOptions = 12;

        // Views built from an ItemTemplate for lists the phone itself lays out, kept so a tap reaches the same view.
        static readonly ConditionalWeakTable<View, List<KeyValuePair<object, View>>> TemplatedViews =
            new ConditionalWeakTable<View, List<KeyValuePair<object, View>>>();

        // Cells of ListViews that recycle (RecycleElement): the list keeps none, a phone keeps one per row shown.
        static readonly ConditionalWeakTable<ListView, List<KeyValuePair<object, Cell>>> RecycledCells =
            new ConditionalWeakTable<ListView, List<KeyValuePair<object, Cell>>>();

        static readonly Dictionary<Type, FieldInfo[]> NamedFields = new Dictionary<Type, FieldInfo[]>();

        readonly Dictionary<Element, string> names = new Dictionary<Element, string>(ReferenceEqualityComparer.Instance);
        readonly HashSet<object> fieldsRead = new HashSet<object>(ReferenceEqualityComparer.Instance);
        readonly Action<VisualElement> seen;

        public readonly List<string> Lines = new List<string>();
        public readonly List<Target> Targets = new List<Target>();
        public readonly List<ListOnScreen> Lists = new List<ListOnScreen>();

        /// <summary>The page shown (a ContentPage, or the flyout when the menu is open).</summary>
        public Page Page;

        public Screen(Page top, IEnumerable<Page> chain, bool menuOpen, string note, Action<VisualElement> seen)
        {
            this.seen = seen;
            foreach (Page page in chain)
                ReadNames(page);
            Page = top;
            var toolbar = new List<ToolbarItem>();
            while (true)
            {
                toolbar.AddRange(Page.ToolbarItems);
                if (Page is FlyoutPage flyout)
                    Page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                else if (Page is IPageContainer<Page> container && container.CurrentPage != null)
                {
                    if (Page is MultiPage<Page> tabs)
                        TabsLine(tabs);
                    Page = container.CurrentPage;
                }
                else
                    break;
            }
            string title = string.IsNullOrEmpty(Page.Title) ? Page.GetType().Name : Page.Title;
            Lines.Insert(0, "=== " + (menuOpen ? "menu: " : "") + title + " === (" + Page.GetType().Name + (note ?? "") + ")");
            if (toolbar.Count > 0)
            {
                foreach (ToolbarItem item in toolbar)
                    Targets.Add(new Target { Element = item, Name = NameOf(item), Text = string.IsNullOrEmpty(item.Text) ? SourceText(item.IconImageSource) : item.Text });
                Lines.Add("[toolbar] " + string.Join(" | ", toolbar.Select(t => (string.IsNullOrEmpty(t.Text) ? NameOf(t) ?? SourceText(t.IconImageSource) ?? "(icon)" : t.Text) + (t.IsEnabled ? "" : " (disabled)"))));
            }
            if (NavigationPage.GetTitleView(Page) is View titleView)
                Visit(titleView, Lines, null, "[title] ");
            foreach (Element child in Children(Page))
                Visit(child, Lines, null, "");
        }

        void TabsLine(MultiPage<Page> tabs)
        {
            var titles = new List<string>();
            foreach (Page child in tabs.Children)
            {
                Targets.Add(new Target { Element = child, Text = child.Title, Name = NameOf(child) });
                titles.Add(child == tabs.CurrentPage ? "*" + child.Title + "*" : child.Title);
            }
            Lines.Add("[tabs] " + string.Join(" | ", titles));
        }

        public string NameOf(Element element)
        {
            if (element == null)
                return null;
            if (names.TryGetValue(element, out string name))
                return name;
            if (!string.IsNullOrEmpty(element.StyleId))
                return element.StyleId;
            if (!string.IsNullOrEmpty(element.AutomationId))
                return element.AutomationId;
            return null;
        }

        // x:Name fields of a page or of an app-made view, also fields of code-built pages.
        void ReadNames(object owner)
        {
            if (owner == null || !fieldsRead.Add(owner))
                return;
            foreach (FieldInfo field in FieldsOf(owner.GetType()))
            {
                if (field.GetValue(owner) is Element element && !names.ContainsKey(element))
                {
                    string name = field.Name;
                    if (name.StartsWith("<") && name.Contains(">k__BackingField"))
                        name = name.Substring(1, name.IndexOf('>') - 1);
                    names[element] = name;
                }
            }
        }

        static FieldInfo[] FieldsOf(Type type)
        {
            lock (NamedFields)
            {
                if (NamedFields.TryGetValue(type, out FieldInfo[] fields))
                    return fields;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && !IsForms(t); t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => typeof(Element).IsAssignableFrom(f.FieldType)));
                return NamedFields[type] = list.ToArray();
            }
        }

        static bool IsForms(Type type) => type.Assembly == typeof(Element).Assembly || type == typeof(object);

        static List<Element> Children(Element element)
        {
            return ((IElementController)element).LogicalChildren.Where(c => !(c is Page) && !(c is ToolbarItem)).ToList();
        }

        static IEnumerable<VisualElement> Descendants(Element element)
        {
            foreach (Element child in Children(element))
            {
                if (child is VisualElement visual)
                    yield return visual;
                foreach (VisualElement inner in Descendants(child))
                    yield return inner;
            }
        }

        static string Join(IEnumerable<string> parts) => string.Join(" | ", parts.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => p.Trim()));

        static string OneLine(string text) => (text ?? "").Replace("\r", "").Replace("\n", " / ");

        public static string LabelText(Label label)
        {
            if (label.FormattedText != null)
                return string.Concat(label.FormattedText.Spans.Select(s => s.Text));
            return label.Text;
        }

        // The label just before an unnamed input in its layout: the field's caption, as a user reads it.
        static string LabelBefore(View input)
        {
            if (!(input.Parent is Layout<View> layout))
                return null;
            int at = layout.Children.IndexOf(input);
            return at > 0 && layout.Children[at - 1] is Label label ? OneLine(LabelText(label)) : null;
        }

        static string SourceText(ImageSource source)
        {
            switch (source)
            {
                case null: return null;
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case FontImageSource font: return "glyph " + font.Glyph;
                default: return "(" + source.GetType().Name + ")";
            }
        }

        /// <summary>The word the screen shows a view as, e.g. "entry" or "switch"; also a way to name it in commands.</summary>
        public static string KindOf(Element element)
        {
            switch (element)
            {
                case Entry _: return "entry";
                case Editor _: return "editor";
                case SearchBar _: return "search";
                case Button _: return "button";
                case ImageButton _: return "imagebutton";
                case Switch _: return "switch";
                case CheckBox _: return "checkbox";
                case Picker _: return "picker";
                case DatePicker _: return "date";
                case TimePicker _: return "time";
                case WebView _: return "web";
                case Image _: return "image";
                case ListView _: return "list";
                default: return null;
            }
        }

        public static bool Tappable(Element element) =>
            element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        string Tag(string kind, Element element, string extra = null)
        {
            string name = NameOf(element);
            var parts = new[] { name, extra }.Where(p => !string.IsNullOrEmpty(p));
            string label = string.Join("|", parts);
            return "[" + kind + (label.Length > 0 ? " " + label : "") + "]";
        }

        static string Disabled(VisualElement element) => element.IsEnabled ? "" : " (disabled)";

        void Add(Element element, string text, Row row, Label owner = null)
        {
            Targets.Add(new Target { Element = element, Owner = owner, Name = NameOf(element), Text = text, Row = row });
        }

        void Visit(Element element, List<string> lines, Row row, string indent)
        {
            if (element is VisualElement visual)
            {
                seen?.Invoke(visual);
                if (!visual.IsVisible)
                {
                    foreach (VisualElement hidden in Descendants(visual))
                        seen?.Invoke(hidden);
                    return;
                }
            }
            if (!IsForms(element.GetType()))
                ReadNames(element);

            if (!(element is Label) && Tappable(element))
            {
                Add(element, null, row);
                var inner = new List<string>();
                VisitInner(element, inner, row, "");
                Targets[Targets.Count - 1].Text = Join(inner);
                lines.Add(indent + Tag("tap", element) + " " + Join(inner));
                return;
            }
            VisitInner(element, lines, row, indent);
        }

        void VisitInner(Element element, List<string> lines, Row row, string indent)
        {
            switch (element)
            {
                case Label label:
                {
                    string text = OneLine(LabelText(label));
                    Add(label, text, row);
                    if (label.FormattedText != null)
                        foreach (Span span in label.FormattedText.Spans)
                            Add(span, span.Text, row, label);
                    bool spanTaps = label.FormattedText?.Spans.Any(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) == true;
                    if (!string.IsNullOrEmpty(text))
                        lines.Add(indent + (Tappable(label) || spanTaps ? Tag("tap", label) + " " : "") + text);
                    return;
                }
                case Button button:
                    Add(button, button.Text, row);
                    lines.Add(indent + Tag("button", button) + " " + button.Text + Disabled(button));
                    return;
                case ImageButton imageButton:
                    Add(imageButton, SourceText(imageButton.Source), row);
                    lines.Add(indent + Tag("imagebutton", imageButton) + " " + SourceText(imageButton.Source) + Disabled(imageButton));
                    return;
                case Entry entry:
                {
                    Add(entry, entry.Placeholder ?? LabelBefore(entry), row);
                    string text = entry.IsPassword ? new string('*', (entry.Text ?? "").Length) : entry.Text;
                    lines.Add(indent + Tag("entry", entry, entry.Placeholder) + " " + OneLine(text) + Disabled(entry) + (entry.IsFocused ? " (focused)" : ""));
                    return;
                }
                case Editor editor:
                    Add(editor, editor.Placeholder, row);
                    lines.Add(indent + Tag("editor", editor, editor.Placeholder) + " " + OneLine(editor.Text) + Disabled(editor));
                    return;
                case SearchBar search:
                    Add(search, search.Placeholder, row);
                    lines.Add(indent + Tag("search", search, search.Placeholder) + " " + search.Text + Disabled(search));
                    return;
                case Switch toggle:
                    Add(toggle, null, row);
                    lines.Add(indent + Tag("switch", toggle) + (toggle.IsToggled ? " on" : " off") + Disabled(toggle));
                    return;
                case CheckBox check:
                    Add(check, null, row);
                    lines.Add(indent + Tag("checkbox", check) + (check.IsChecked ? " [x]" : " [ ]") + Disabled(check));
                    return;
                case Picker picker:
                {
                    Add(picker, picker.Title ?? LabelBefore(picker), row);
                    // Only the first MaxOptions (12) items are written, followed by the total
                    // count when there are more; a Xamarin.Forms Picker offers every entry in
                    // Items when it opens.
                    var options = picker.Items.Take(MaxOptions).ToList();
                    string more = picker.Items.Count > MaxOptions ? " / ... (" + picker.Items.Count + " in all)" : "";
                    string selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "";
                    lines.Add(indent + Tag("picker", picker, picker.Title) + " " + selected + "  (options: " + string.Join(" / ", options) + more + ")" + Disabled(picker));
                    return;
                }
                case DatePicker date:
                    Add(date, LabelBefore(date), row);
                    // A DatePicker whose Format is empty or the default "d" is shown here as
                    // yyyy-MM-dd, the same under every culture; in Xamarin.Forms, "d" formats the
                    // date with the current culture's short date pattern.
                    lines.Add(indent + Tag("date", date) + " " + date.Date.ToString(string.IsNullOrEmpty(date.Format) || date.Format == "d" ? "yyyy-MM-dd" : date.Format) + Disabled(date));
                    return;
                case TimePicker time:
                    Add(time, null, row);
                    // Here the TimePicker's Format is ignored and the time is always written as
                    // 24-hour hh:mm, taken from the TimeSpan's hours and minutes; a Xamarin.Forms
                    // TimePicker formats its time with Format, which defaults to "t", the
                    // culture's short time pattern.
                    lines.Add(indent + Tag("time", time) + " " + time.Time.ToString(@"hh\:mm") + Disabled(time));
                    return;
                case Slider slider:
                    Add(slider, null, row);
                    lines.Add(indent + Tag("slider", slider) + " " + slider.Value);
                    return;
                case Stepper stepper:
                    Add(stepper, null, row);
                    lines.Add(indent + Tag("stepper", stepper) + " " + stepper.Value);
                    return;
                case ProgressBar progress:
                    lines.Add(indent + Tag("progress", progress) + " " + Math.Round(progress.Progress * 100) + "%");
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                        lines.Add(indent + Tag("busy", busy));
                    return;
                case WebView web:
                {
                    Add(web, null, row);
                    string source = web.Source is UrlWebViewSource url ? url.Url
                        : web.Source is HtmlWebViewSource html ? "(html, " + (html.Html ?? "").Length + " characters)" : "";
                    lines.Add(indent + Tag("web", web) + " " + source);
                    return;
                }
                case Image image:
                {
                    string source = SourceText(image.Source);
                    Add(image, source, row);
                    if (source != null || NameOf(image) != null)
                        lines.Add(indent + Tag("image", image) + " " + source);
                    return;
                }
                case ListView list:
                    VisitListView(list, lines, indent);
                    return;
                case ToolbarItem _:
                    return;
            }
            if (element is View view && ItemsSourceOf(view, out IEnumerable items, out DataTemplate template))
            {
                VisitTemplatedList(view, items, template, lines, indent);
                return;
            }
            var children = Children(element);
            if (children.Count == 0 && element is View && !IsForms(element.GetType()))
            {
                Add(element, null, row);
                lines.Add(indent + Tag(element.GetType().Name, element));
                return;
            }
            foreach (Element child in children)
                Visit(child, lines, row, indent);
        }

        static bool ItemsSourceOf(View view, out IEnumerable items, out DataTemplate template)
        {
            items = null;
            template = null;
            PropertyInfo source = view.GetType().GetProperty("ItemsSource", typeof(IEnumerable));
            PropertyInfo itemTemplate = view.GetType().GetProperty("ItemTemplate", typeof(DataTemplate));
            if (source == null || itemTemplate == null)
                return false;
            items = (IEnumerable)source.GetValue(view);
            template = (DataTemplate)itemTemplate.GetValue(view);
            return true;
        }

        ListOnScreen NewList(View view, List<string> lines, string indent, string kind, int count)
        {
            var list = new ListOnScreen { View = view, Name = NameOf(view) };
            Lists.Add(list);
            Add(view, null, null);
            lines.Add(indent + Tag(kind, view) + " " + count + (count == 1 ? " row" : " rows") + Disabled(view));
            return list;
        }

        void AddRow(ListOnScreen list, Row row, Element content, List<string> lines, string indent)
        {
            row.List = list;
            row.Index = list.Rows.Count;
            list.Rows.Add(row);
            var inner = new List<string>();
            int first = Targets.Count;
            if (content is TextCell textCell)
            {
                Add(textCell, textCell.Text, row);
                inner.Add(textCell.Text);
                inner.Add(textCell.Detail);
            }
            else if (content != null)
                Visit(content, inner, row, "");
            row.Text = Join(inner);
            if (list.View is ListView listView && listView.SelectedItem != null && ReferenceEquals(listView.SelectedItem, row.Item))
                row.Text += " (selected)";
            // Only rows with an index below MaxRows (50) get their own line, and a single "..."
            // stands for all the rest; a Xamarin.Forms ListView lets the user scroll to every row.
            // Later rows still join list.Rows, so they can still be tapped by index.
            if (row.Index < MaxRows)
                lines.Add(indent + "  [" + row.Index + "] " + row.Text);
            else if (row.Index == MaxRows)
                lines.Add(indent + "  ...");
        }

        void VisitListView(ListView listView, List<string> lines, string indent)
        {
            var controller = (IListViewController)listView;
            ITemplatedItemsList<Cell> templated = ((ITemplatedItemsView<Cell>)listView).TemplatedItems;
            if (controller.HeaderElement is VisualElement header)
                Visit(header, lines, null, indent);
            int count = listView.IsGroupingEnabled
                ? Enumerable.Range(0, templated.Count).Sum(g => templated.GetGroup(g).Count)
                : templated.Count;
            ListOnScreen list = NewList(listView, lines, indent, "list", count);
            // A list given no height shows no rows, and a renderer realizes no cells for it.
            if (listView.HeightRequest == 0)
            {
                lines[lines.Count - 1] += " (height 0)";
                return;
            }
            bool recycle = (listView.CachingStrategy & ListViewCachingStrategy.RecycleElement) != 0;
            List<KeyValuePair<object, Cell>> kept = RecycledCells.GetOrCreateValue(listView);
            var keep = new List<KeyValuePair<object, Cell>>();
            Cell CellAt(ITemplatedItemsList<Cell> items, int index)
            {
                if (!recycle)
                    return items[index];
                object item = items.ListProxy[index];
                int at = kept.FindIndex(p => Equals(p.Key, item));
                Cell cell = at >= 0 ? kept[at].Value : items.ActivateContent(index, item);
                if (at >= 0)
                    kept.RemoveAt(at);
                keep.Add(new KeyValuePair<object, Cell>(item, cell));
                return cell;
            }
            if (listView.IsGroupingEnabled)
            {
                for (int g = 0; g < templated.Count; g++)
                {
                    ITemplatedItemsList<Cell> group = templated.GetGroup(g);
                    var head = new List<string>();
                    if (group.HeaderContent is TextCell headerText)
                        head.Add(headerText.Text);
                    else if (group.HeaderContent is ViewCell headerView && headerView.View != null)
                        Visit(headerView.View, head, null, "");
                    lines.Add(indent + "  -- " + Join(head) + " --");
                    for (int i = 0; i < group.Count; i++)
                    {
                        Cell cell = CellAt(group, i);
                        AddRow(list, new Row { Group = g, InGroup = i, Item = cell.BindingContext, Cell = cell }, CellContent(cell), lines, indent);
                    }
                }
            }
            else
            {
                for (int i = 0; i < templated.Count; i++)
                {
                    Cell cell = CellAt(templated, i);
                    AddRow(list, new Row { Item = cell.BindingContext, Cell = cell }, CellContent(cell), lines, indent);
                }
            }
            kept.Clear();
            kept.AddRange(keep);
            if (controller.FooterElement is VisualElement footer)
                Visit(footer, lines, null, indent);
        }

        static Element CellContent(Cell cell) => cell is ViewCell viewCell ? viewCell.View : cell;

        void VisitTemplatedList(View view, IEnumerable items, DataTemplate template, List<string> lines, string indent)
        {
            var all = items?.Cast<object>().ToList() ?? new List<object>();
            ListOnScreen list = NewList(view, lines, indent, "list", all.Count);
            List<KeyValuePair<object, View>> built = TemplatedViews.GetOrCreateValue(view);
            var now = new List<KeyValuePair<object, View>>();
            foreach (object item in all)
            {
                int at = built.FindIndex(p => ReferenceEquals(p.Key, item) || Equals(p.Key, item));
                View content;
                if (at >= 0)
                {
                    content = built[at].Value;
                    built.RemoveAt(at);
                }
                else
                    content = Build(view, item, template);
                now.Add(new KeyValuePair<object, View>(item, content));
                var row = new Row { Item = item, View = content };
                if (content == null)
                {
                    row.List = list;
                    row.Index = list.Rows.Count;
                    row.Text = item?.ToString();
                    list.Rows.Add(row);
                    lines.Add(indent + "  [" + row.Index + "] " + row.Text);
                }
                else
                    AddRow(list, row, content, lines, indent);
            }
            built.Clear();
            built.AddRange(now);
        }

        static View Build(View container, object item, DataTemplate template)
        {
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, container);
            if (template == null)
                return null;
            object content = template.CreateContent();
            View view = content is ViewCell cell ? cell.View : content as View;
            if (view == null)
                return null;
            view.Parent = container;
            view.BindingContext = item;
            return view;
        }
    }
}
