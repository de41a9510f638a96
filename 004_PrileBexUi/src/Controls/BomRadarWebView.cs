/*
 * A WebView subclass that adds no members; its constructor only calls the base.
 */
using Xamarin.Forms;

namespace PrileBex.Ui.Controls
{
    public class BomRadarWebView : WebView
    {
        public BomRadarWebView() : base()
        {
        }
    }
}
