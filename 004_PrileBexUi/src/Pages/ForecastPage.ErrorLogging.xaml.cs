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

        /// <summary>
        /// Logs a failure of CloseModalTappedCommand raised from the scroll handler, so the error
        /// goes to diagnostics instead of surfacing to the user.
        /// </summary>
        private void LogCloseModalTappedError(Exception ex)
        {
            string className = "ForecastPage";
            string message = "Calling CloseModalTappedCommand in Handle_Scrolled";
            // Error takes ref parameters, so the strings are held in locals first; literals cannot
            // be passed by ref.
            _appInsights.Error(ref className, ref message, ref ex);
        }

        #endregion
    }
}
