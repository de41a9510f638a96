/*
 * Menu page code-behind that takes its MenuViewModel from the binding context whenever the page
 * appears, and passes a tapped cell's label text to the view model's tapped command.
 */
using System;

using Xamarin.Forms;

using PrileBex.Ui.ViewModels;

using AsyncAwaitBestPractices;

namespace PrileBex.Ui.Pages
{
    public partial class MenuPage : BasePage
    {
        MenuViewModel _pageModel;

        public MenuPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Read again on each appearance, so a binding context replaced while the page was
            // hidden is used.
            _pageModel = BindingContext as MenuViewModel;
        }

        void ViewCellTapped(object sender, EventArgs e)
        {
            if (sender is ViewCell cell)
            {
                if (cell.View is Label label)
                {
                    // Runs the command without awaiting it, so the tap handler returns at once.
                    _pageModel.TappedCommand.ExecuteAsync(label.Text).SafeFireAndForget();
                }
            }
        }
    }
}
