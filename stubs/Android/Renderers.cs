// Stand-in for Xamarin.Forms.Platform.Android's TableViewRenderer and TableViewModelRenderer, and
// Android.Widget's BaseAdapter they build on. Headless, the model renderer is the list of the
// table's rows: each section's title followed by its cells.
using System.Collections.Generic;
using Android.Content;
using Android.Widget;

namespace Android.Widget
{
    public abstract class BaseAdapter
    {
        public abstract int Count { get; }

        public abstract object GetItem(int position);
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class TableViewRenderer
    {
        public TableViewRenderer(Context context)
        {
            Context = context;
        }

        protected Context Context { get; }

        /// <summary>
        /// The model renderer that builds the rows of the table view shown in the list.
        /// </summary>
        protected virtual TableViewModelRenderer GetModelRenderer(ListView listView, TableView view) =>
            new TableViewModelRenderer(Context, listView, view);
    }

    public class TableViewModelRenderer : BaseAdapter
    {
        readonly List<object> _rows = new List<object>();

        public TableViewModelRenderer(Context context, ListView listView, TableView view)
        {
            foreach (var section in view.Root)
            {
                _rows.Add(section.Title);
                _rows.AddRange(section);
            }
        }

        public override int Count => _rows.Count;

        public override object GetItem(int position) => _rows[position];
    }
}
