/*
 * Code-behind that fills a Xamarin.Forms resource dictionary from its paired XAML.
 */
using Xamarin.Forms;

namespace PrileBex.Ui.Styles
{
    public partial class Fonts : ResourceDictionary
    {
        public Fonts()
        {
            // Loads the resources declared in XAML into this dictionary.
            InitializeComponent();
        }
    }
}
