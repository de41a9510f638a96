/*
 * Turns a tapped warning into a detail page. Init takes the WarningModel passed during navigation,
 * sets the title from its short description, and wraps its HTML body in a fixed styled page that
 * is exposed as a web view source for binding.
 */
namespace PrileBex.Ui.ViewModels
{
    using PrileBex.Core.Services;
    using PrileBex.Ui.Models;
    using Xamarin.Forms;

    public class WarningsDetailViewModel : BasePageModel
    {
        private readonly IAppInsights _appInsights;

        private HtmlWebViewSource _longHtmlDescription;

        public WarningsDetailViewModel(IAppInsights appInsights)
            : base(appInsights)
        {
            this._appInsights = appInsights;
        }

        public HtmlWebViewSource LongHtmlDescription
        {
            get => this._longHtmlDescription;

            set
            {
                // Skipping an equal value avoids a redundant change notification and web view
                // reload.
                if (Equals(this._longHtmlDescription, value))
                {
                    return;
                }

                this._longHtmlDescription = value;
                this.RaisePropertyChanged();
            }
        }

        public override void Init(object initData)
        {
            // Any other init data leaves the title and HTML source untouched.
            if (initData is WarningModel warning)
            {
                this.Title = warning.ShortDescription;
                this._appInsights.Track("Warning Details");
                this.LongHtmlDescription = new HtmlWebViewSource
                {
                     Html = StyleHtml(warning.LongHtmlDescription)
                };
            }
        }

        /// <summary>
        /// Wraps the warning body in a page that sets the font, removes body margins and scales
        /// images down to fit the width.
        /// </summary>
        private static string StyleHtml(string content)
        {
            var template = @"<html>
  <head>
    <link href='https://fonts.googleapis.com/css?family=Lato' rel='stylesheet'> 
    <style>
      body {
        font-family: 'Lato', sans-serif;
        font-size: 16px;
        padding: 0; margin: 0;
        word-wrap: break-word;
        background-color: #ffffff;
      }
      .main-content {
        padding: 5 20 20 20;
        margin: 0;
      }
      img {
        max-width: 100%;
        max-height: 100%;
        display: block;
        margin: auto;
      }
    </style>
  </head>
  <body>
    <div class='main-content'>
    {Content}
    </div>
  </body>
</html>";

            // The body is spliced in as is, with no escaping; a null description just removes the
            // placeholder and leaves an empty content block.
            return template.Replace("{Content}", content);
        }
    }
}
