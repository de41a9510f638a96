// The phone's screen for the launcher: the text of the page shown, that is the top modal page or
// else the main page, descending into a master-detail page's detail (its master while presented)
// and a navigation or tabbed page's current page. It prints the page's title, its toolbar items
// and the texts of its visible views, list rows included.
using System;
using System.Collections;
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
            var text = Render();
            if ((force || text == _pending) && text != _printed && text != null)
            {
                _output.WriteLine(text);
                _output.Flush();
                _printed = text;
            }
            _pending = text;
        }

        static string Render()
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
                    break;
                }
                page = inner;
            }

            var lines = new List<string> { $"---- {page.Title} ----" };
            if (page.ToolbarItems.Count > 0)
            {
                lines.Add(string.Join(" ", page.ToolbarItems.Select(item => $"[{item.Text}]")));
            }
            try
            {
                AddTexts(page, lines);
            }
            catch (Exception e)
            {
                lines.Add($"(the page could not be read: {e.Message})");
            }
            return string.Join(Environment.NewLine, lines.Where(line => !string.IsNullOrWhiteSpace(line)));
        }

        static void AddTexts(object node, List<string> lines)
        {
            if (node is VisualElement visualElement && !visualElement.IsVisible)
            {
                return;
            }
            switch (node)
            {
                case Label label:
                    lines.Add(label.FormattedText?.ToString() ?? label.Text);
                    break;
                case Button button:
                    lines.Add($"[{button.Text}]");
                    break;
                case InputView inputView:
                    var text = (inputView as SearchBar)?.Text ?? (inputView as Entry)?.Text ?? (inputView as Editor)?.Text;
                    lines.Add($"[{(string.IsNullOrEmpty(text) ? inputView.Placeholder : text)}]");
                    break;
                case TextCell textCell:
                    lines.Add(textCell.Text);
                    lines.Add(textCell.Detail);
                    break;
                case ViewCell viewCell:
                    AddTexts(viewCell.View, lines);
                    break;
                case TableView tableView:
                    foreach (var section in tableView.Root)
                    {
                        lines.Add(section.Title);
                        foreach (var cell in section)
                        {
                            AddTexts(cell, lines);
                        }
                    }
                    return;
                case ListView listView:
                    AddRows(listView, lines);
                    return;
            }
            if (node is IElementController element)
            {
                foreach (var child in element.LogicalChildren)
                {
                    AddTexts(child, lines);
                }
            }
        }

        /// <summary>
        /// Each item as its template shows it, bound to the item.
        /// </summary>
        static void AddRows(ListView listView, List<string> lines)
        {
            AddTexts(listView.Header as Element, lines);
            foreach (var item in listView.ItemsSource ?? Array.Empty<object>())
            {
                var template = listView.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, listView) : listView.ItemTemplate;
                if (template == null)
                {
                    lines.Add(item?.ToString());
                    continue;
                }
                var row = template.CreateContent();
                if (row is BindableObject bindable)
                {
                    bindable.BindingContext = item;
                }
                AddTexts(row, lines);
            }
            AddTexts(listView.Footer as Element, lines);
        }
    }
}
