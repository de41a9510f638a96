// The phone's screen for the launcher: the page shown, that is the top modal page or else the main
// page, descending into a master-detail page's detail (its master while presented) and a
// navigation or tabbed page's current page. It prints the page's title, its toolbar items and the
// texts of its visible views, list rows included, with the names of tappable pictures, and taps
// what shows a given text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;

namespace Launcher
{
    class Screen
    {
        readonly TextWriter _output;
        string _pending, _printed;

        public Screen(TextWriter output)
        {
            _output = output;
        }

        /// <summary>
        /// Prints the page once it has stayed the same since the last refresh, or at once when
        /// forced, unless it is already printed.
        /// </summary>
        public void Refresh(bool force)
        {
            string text;
            try
            {
                text = Render();
            }
            catch (Exception e)
            {
                text = $"(the page could not be read: {e.Message})";
            }
            if ((force || text == _pending) && text != _printed && text != null)
            {
                _output.WriteLine(text);
                _output.Flush();
                _printed = text;
            }
            _pending = text;
        }

        /// <summary>
        /// Taps the toolbar item or the first view showing the text, as a finger would: the button,
        /// the list row or table cell, or the view with a tap gesture that it is in or that lies
        /// over it in the same grid cell.
        /// </summary>
        public void Tap(string text)
        {
            var page = ShownPage();
            var item = page?.ToolbarItems.FirstOrDefault(i => string.Equals(i.Text, text.Trim(), StringComparison.OrdinalIgnoreCase));
            if (item != null)
            {
                ((IMenuItemController)item).Activate();
                return;
            }
            // The bar's button that opens the side menu.
            var masterDetailPage = MenuButtonOf(page);
            if (masterDetailPage != null && string.Equals(masterDetailPage.Master.Title, text.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                masterDetailPage.IsPresented = true;
                return;
            }
            // A view showing exactly the text, or else one whose text holds it.
            Element exact = null, holding = null;
            if (page != null)
            {
                Action<string, object> found = (shown, element) =>
                {
                    // A view showing several lines matches exactly when one of them is the text.
                    exact ??= shown?.Split('\n').Any(line => string.Equals(line.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase)) == true ? element as Element : null;
                    holding ??= shown?.Contains(text.Trim(), StringComparison.OrdinalIgnoreCase) == true ? element as Element : null;
                };
                Walk(NavigationPage.GetTitleView(page), found);
                Walk(page, found);
            }
            var target = exact ?? holding;
            for (var element = target; element != null && !(element is Page); element = element.Parent)
            {
                if (TapOn(element))
                {
                    return;
                }
            }
            _output.WriteLine($"(nothing to tap shows \"{text}\")");
        }

        static bool TapOn(Element element)
        {
            switch (element)
            {
                case Button button:
                    ((IButtonController)button).SendClicked();
                    return true;
                case Cell cell when cell.Parent is ListView listView:
                    listView.NotifyRowTapped(listView.TemplatedItems.IndexOf(cell), cell);
                    return true;
                case Cell cell when cell.Parent is TableView tableView:
                    ((ITableViewController)tableView).Model.RowSelected(cell);
                    return true;
            }
            var views = new List<View>();
            if (element is View view)
            {
                // Views placed after it in the same grid cell lie over it, the last on top.
                if (view.Parent is Grid grid)
                {
                    views.AddRange(grid.Children.SkipWhile(child => child != view).Skip(1).Where(child => Overlap(child, view)).Reverse());
                }
                views.Add(view);
            }
            foreach (var candidate in views)
            {
                var tap = candidate.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null && candidate.IsVisible)
                {
                    tap.SendTapped(candidate);
                    return true;
                }
            }
            return false;
        }

        static bool Overlap(View a, View b) =>
            Grid.GetRow(a) < Grid.GetRow(b) + Grid.GetRowSpan(b) && Grid.GetRow(b) < Grid.GetRow(a) + Grid.GetRowSpan(a)
            && Grid.GetColumn(a) < Grid.GetColumn(b) + Grid.GetColumnSpan(b) && Grid.GetColumn(b) < Grid.GetColumn(a) + Grid.GetColumnSpan(a);

        static Page ShownPage()
        {
            var page = Xamarin.Forms.Application.Current?.MainPage;
            if (page == null)
            {
                return null;
            }
            var modals = page.Navigation.ModalStack;
            if (modals.Count > 0)
            {
                page = modals[modals.Count - 1];
            }
            while (true)
            {
                var inner = page switch
                {
                    MasterDetailPage masterDetailPage => masterDetailPage.IsPresented ? masterDetailPage.Master : masterDetailPage.Detail,
                    IPageContainer<Page> container => container.CurrentPage,
                    _ => null
                };
                if (inner == null)
                {
                    return page;
                }
                page = inner;
            }
        }

        /// <summary>
        /// The master-detail page whose menu button shows in the bar of the page: the main page,
        /// when the page is its detail's and no modal page is shown.
        /// </summary>
        static MasterDetailPage MenuButtonOf(Page page) =>
            Xamarin.Forms.Application.Current?.MainPage is MasterDetailPage masterDetailPage && masterDetailPage.Navigation.ModalStack.Count == 0
                && !masterDetailPage.IsPresented && masterDetailPage.Master != null ? masterDetailPage : null;

        static string Render()
        {
            var page = ShownPage();
            if (page == null)
            {
                return null;
            }
            // A page may show a view of its own in the navigation bar in place of its title; its
            // tappable pictures go with the bar's buttons.
            var title = page.Title;
            var titleTexts = new List<string>();
            var pictures = new List<string>();
            Walk(NavigationPage.GetTitleView(page), (text, element) => (element is Image ? pictures : titleTexts).Add(text));
            if (string.IsNullOrEmpty(title))
            {
                title = string.Join(" ", titleTexts.Where(text => !string.IsNullOrWhiteSpace(text)));
            }
            var lines = new List<string> { $"---- {title} ----" };
            var buttons = page.ToolbarItems.Select(item => item.Text).Prepend(MenuButtonOf(page)?.Master.Title).Where(text => text != null);
            if (buttons.Any() || pictures.Any())
            {
                lines.Add(string.Join(" ", buttons.Select(text => $"[{text}]").Concat(pictures)));
            }
            Walk(page, (text, element) => lines.Add(element is Button || element is InputView ? $"[{text}]" : text));
            return string.Join(Environment.NewLine, lines.Where(line => !string.IsNullOrWhiteSpace(line)));
        }

        /// <summary>
        /// Hands each text shown by the node's visible views to found, with the view showing it.
        /// </summary>
        static void Walk(object node, Action<string, object> found)
        {
            if (node is VisualElement visualElement && !visualElement.IsVisible)
            {
                return;
            }
            switch (node)
            {
                case Label label:
                    found(label.FormattedText?.ToString() ?? label.Text, label);
                    break;
                case Button button:
                    found(button.Text, button);
                    break;
                case InputView inputView:
                    var text = (inputView as SearchBar)?.Text ?? (inputView as Entry)?.Text ?? (inputView as Editor)?.Text;
                    found(string.IsNullOrEmpty(text) ? inputView.Placeholder : text, inputView);
                    break;
                case WebView webView:
                    found((webView.Source as UrlWebViewSource)?.Url, webView);
                    break;
                case Image image when image.GestureRecognizers.Count > 0 && image.Source is FileImageSource file:
                    // A tappable picture shows its file's name, so that it can be tapped.
                    found($"[{Path.GetFileNameWithoutExtension(file.File)}]", image);
                    break;
                case TextCell textCell:
                    found(textCell.Text, textCell);
                    found(textCell.Detail, textCell);
                    break;
                case ViewCell viewCell:
                    Walk(viewCell.View, found);
                    return;
                case TableView tableView:
                    foreach (var section in tableView.Root)
                    {
                        found(section.Title, tableView);
                        foreach (var cell in section)
                        {
                            Walk(cell, found);
                        }
                    }
                    return;
                case ListView listView:
                    // The rows are the list's own cells, each bound to its item.
                    Walk(listView.Header, found);
                    for (var i = 0; i < listView.TemplatedItems.Count; i++)
                    {
                        Walk(listView.TemplatedItems[i], found);
                    }
                    Walk(listView.Footer, found);
                    return;
            }
            if (node is IElementController element)
            {
                foreach (var child in element.LogicalChildren)
                {
                    Walk(child, found);
                }
            }
        }
    }
}
