/*
 * Forwards each Picker's new selection, as a string, to a matching async command on the page's
 * view model, which is taken from the binding context when the page appears.
 */
using System;
using AsyncAwaitBestPractices;
using PrileBex.Ui.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrileBex.Ui.Pages
{
    public partial class NotificationsPage : BasePage
    {
        /// <summary>
        /// Stays null until OnAppearing runs, or if the binding context is another type, so the
        /// handlers below need that first.
        /// </summary>
        NotificationsViewModel _pageModel;

        public NotificationsPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Read again on every appearance, so a binding context replaced while hidden is picked
            // up next time.
            _pageModel = BindingContext as NotificationsViewModel;
        }

        void Handle_WeekdaySelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection passes null to the command; SafeFireAndForget lets the handler
            // return without awaiting it.
            if (sender is Picker picker)
                _pageModel.LocationsWeekdaySelectedItemCommand.ExecuteAsync(picker.SelectedItem?.ToString()).SafeFireAndForget();
        }

        void Handle_WeekendSelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender is Picker picker)
                _pageModel.LocationsWeekendSelectedItemCommand.ExecuteAsync(picker.SelectedItem?.ToString()).SafeFireAndForget();
        }

        void Handle_MorningSelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender is Picker picker)
                _pageModel.MorningTimeChangedCommand.ExecuteAsync(picker.SelectedItem?.ToString()).SafeFireAndForget();
        }

        void Handle_EveningSelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender is Picker picker)
                _pageModel.EveningTimeChangedCommand.ExecuteAsync(picker.SelectedItem?.ToString()).SafeFireAndForget();
        }
    }
}
