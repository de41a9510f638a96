/*
 * Sends web links tapped in the page's web view to the device browser, while any other URL keeps
 * loading inside the view.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static AsyncAwaitBestPractices.SafeFireAndForgetExtensions;

namespace PrileBex.Ui.Pages
{
    public partial class WarningsDetailPage : BasePage
    {
        public WarningsDetailPage()
        {
            InitializeComponent();
            WebViewControl.Navigating += WebViewControlOnNavigating;
        }

        private void WebViewControlOnNavigating(object sender, WebNavigatingEventArgs e)
        {
            if (!e.Url.StartsWith("http", StringComparison.Ordinal))
            {
                return;
            }

            try
            {
                // The browser opens without awaiting, so the handler returns at once.
                Browser.OpenAsync(e.Url).SafeFireAndForget();
            }
            catch (Exception ex)
            {
            }

            // Cancelling keeps the web view on its current content.
            e.Cancel = true;
        }
    }
}
