// The phone's screen for the launcher: the page shown, that is the top modal page or else the main
// page, descending into a master-detail page's detail (its master while presented) and a
// navigation or tabbed page's current page. It prints the page's title, its toolbar items and the
// texts of its visible views, list rows included, with the names of tappable pictures and the
// spinner of a page refreshing. It taps what shows a given text, holds a row to show its context
// actions in place of the bar's buttons, presses back and pulls a page to refresh. An open confirm
// covers the page until one of its buttons is tapped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace Launcher
{
    class Screen
    {
        readonly TextWriter _output;
        string _pending, _printed;
        ConfirmConfig _confirm;
        TaskCompletionSource<bool> _answer;
        Cell _held;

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
            if (_confirm != null)
            {
                // The confirm takes the tap: one of its buttons answers it.
                var ok = Same(_confirm.OkText, text);
                if (ok || Same(_confirm.CancelText, text))
                {
                    _confirm = null;
                    _answer.SetResult(ok);
                }
                else
                {
                    _output.WriteLine($"(the confirm has no button \"{text}\")");
                }
                return;
            }
            var page = ShownPage();
            // A tap ends the held row's actions, running the one tapped.
            var items = Held(page)?.ContextActions ?? (IEnumerable<MenuItem>)page?.ToolbarItems;
            _held = null;
            var item = items?.FirstOrDefault(i => Same(i.Text, text));
            if (item != null)
            {
                ((IMenuItemController)item).Activate();
                return;
            }
            // The bar's button that opens the side menu.
            var masterDetailPage = MenuButtonOf(page);
            if (masterDetailPage != null && Same(masterDetailPage.Master.Title, text))
            {
                masterDetailPage.IsPresented = true;
                return;
            }
            for (var element = Find(page, text); element != null && !(element is Page); element = element.Parent)
            {
                if (TapOn(element))
                {
                    return;
                }
            }
            _output.WriteLine($"(nothing to tap shows \"{text}\")");
        }

        /// <summary>
        /// Holds the list row showing the text, as a finger does, which shows its context actions.
        /// </summary>
        public void Hold(string text)
        {
            var page = ShownPage();
            for (var element = _confirm == null ? Find(page, text) : null; element != null && !(element is Page); element = element.Parent)
            {
                if (element is Cell cell && cell.HasContextActions)
                {
                    _held = cell;
                    return;
                }
            }
            _output.WriteLine($"(no row with actions shows \"{text}\")");
        }

        /// <summary>
        /// The back button: it ends the held row's actions, or else the shown page handles it, a
        /// navigation page popping its page and an open side menu closing. An open confirm stays.
        /// </summary>
        public void Back()
        {
            var root = Xamarin.Forms.Application.Current?.MainPage;
            if (_held != null || _confirm != null || root == null)
            {
                _held = null;
                return;
            }
            var modals = root.Navigation.ModalStack;
            if (modals.Count == 0 && root is MasterDetailPage { IsPresented: true } masterDetailPage)
            {
                masterDetailPage.IsPresented = false;
                return;
            }
            (modals.Count > 0 ? modals[modals.Count - 1] : root).SendBackButtonPressed();
        }

        /// <summary>
        /// Pulls the page down, as a finger does, refreshing its first refresh view or list with
        /// pull to refresh, and shows its spinner at once.
        /// </summary>
        public void Pull()
        {
            object pulled = null;
            if (_confirm == null)
            {
                Walk(ShownPage(), (text, element) => pulled ??= element is RefreshView || element is ListView { IsPullToRefreshEnabled: true } ? element : null);
            }
            switch (pulled)
            {
                case RefreshView refreshView when refreshView.IsEnabled:
                    ((IElementController)refreshView).SetValueFromRenderer(RefreshView.IsRefreshingProperty, true);
                    break;
                case ListView listView:
                    ((IListViewController)listView).SendRefreshing();
                    break;
                default:
                    _output.WriteLine("(nothing on the page refreshes)");
                    return;
            }
            Refresh(true);
        }

        /// <summary>
        /// Shows the confirm over the page until one of its buttons answers it.
        /// </summary>
        public void Confirm(ConfirmConfig config, TaskCompletionSource<bool> answer)
        {
            _confirm = config;
            _answer = answer;
        }

        static bool Same(string shown, string text) => string.Equals(shown, text.Trim(), StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The held row while the page showing it is shown.
        /// </summary>
        Cell Held(Page page)
        {
            Element element = _held;
            while (element != null && !(element is Page))
            {
                element = element.Parent;
            }
            return element != null && element == page ? _held : null;
        }

        /// <summary>
        /// The first view showing exactly the text, or else the first whose text holds it.
        /// </summary>
        static Element Find(Page page, string text)
        {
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
            return exact ?? holding;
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

        string Render()
        {
            if (_confirm != null)
            {
                return string.Join(Environment.NewLine, $"---- {_confirm.Title} ----", _confirm.Message, $"[{_confirm.OkText}] [{_confirm.CancelText}]");
            }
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
            var buttons = (Held(page)?.ContextActions.Select(item => item.Text)
                ?? page.ToolbarItems.Select(item => item.Text).Prepend(MenuButtonOf(page)?.Master.Title)).Where(text => text != null);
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
                    found((webView.Source as UrlWebViewSource)?.Url ?? (webView.Source as HtmlWebViewSource)?.Html, webView);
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
                case RefreshView refreshView:
                    found(refreshView.IsRefreshing ? "(refreshing)" : null, refreshView);
                    break;
                case ListView listView:
                    found(listView.IsRefreshing ? "(refreshing)" : null, listView);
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
