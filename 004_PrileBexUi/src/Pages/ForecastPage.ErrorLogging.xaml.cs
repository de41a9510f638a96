/*
 * Adds to ForecastPage a helper that passes an exception, tagged with the page name and a fixed
 * message, to the page's _appInsights error logger.
 */
using System;
using System.Runtime.CompilerServices;
using Acr.UserDialogs;
using AsyncAwaitBestPractices;
using PrileBex.Core.Extensions;
using PrileBex.Core.Services;
using PrileBex.Ui.ViewModels;
using Xamarin.Forms;

namespace PrileBex.Ui.Pages
{
    public partial class ForecastPage : BasePage
    {
        #region Private Methods

        private void LogCloseModalTappedError(Exception ex)
        {
            // The in modifier passes the exception read-only, so Error cannot reassign the
            // caller's variable.
            _appInsights.Error("ForecastPage", "Calling CloseModalTappedCommand in Handle_Scrolled", in ex);
        }

        #endregion
    }
}
