/*
 * Scrolls the forecast and tides views sideways to a command's X offset, with animation and
 * without awaiting the scroll.
 */
namespace PrileBex.Ui.Pages
{
    using AsyncAwaitBestPractices;
    using PrileBex.Core.Commands;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class MainPage : BasePage
    {
        #region Event Handling

        /// <summary>
        /// Y stays 0, so only horizontal position changes; SafeFireAndForget lets the handler
        /// return while the scroll runs.
        /// </summary>
        void OnScrollToForecastNow(object sender, ScrollToForecastNowCommand command) =>
            ForecastScroll.ScrollToAsync(command.X, 0, true).SafeFireAndForget();

        /// <summary>
        /// Moves only the tides view, so the forecast view's position is left as it was.
        /// </summary>
        void OnScrollToTidesNow(object sender, ScrollToTidesNowCommand command) =>
            TidesScroll.ScrollToAsync(command.X, 0, true).SafeFireAndForget();

        #endregion
    }
}
