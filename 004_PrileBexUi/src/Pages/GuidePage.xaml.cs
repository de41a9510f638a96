/*
 * Partial page class whose constructor only loads its XAML-defined layout.
 */
using PrileBex.Ui.Models;
using Xamarin.Forms;

namespace PrileBex.Ui.Pages
{
    public partial class GuidePage
    {
        /// <summary>
        /// Controls declared in markup exist only after InitializeComponent runs.
        /// </summary>
        public GuidePage() => InitializeComponent();
    }
}
