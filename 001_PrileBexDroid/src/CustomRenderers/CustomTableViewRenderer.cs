/*
 * Supplies an Android TableView renderer that swaps in its own model renderer type, which adds
 * nothing beyond passing its arguments to the base constructor.
 */
using Android.Runtime;
using Android.Content;
using Android.Widget;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace PrileBex.Droid.CustomRenderers
{
    public class CustomTableViewRenderer : TableViewRenderer
    {
        public CustomTableViewRenderer(Context context): base(context)
        {
        }

        /// <summary>
        /// The base renderer calls this override to obtain its model renderer, so returning the
        /// subclass here is what puts it into use.
        /// </summary>
        protected override TableViewModelRenderer GetModelRenderer (ListView listView, TableView view)
        {
            return new CustomTableViewModelRenderer (Context, listView, view);
        }
    }

    public class CustomTableViewModelRenderer : TableViewModelRenderer
    {
        public CustomTableViewModelRenderer (Context context, ListView listView, TableView view) : base (context, listView, view)
        {
        }
    }
}
