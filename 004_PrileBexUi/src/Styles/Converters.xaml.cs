using Xamarin.Forms.Xaml;

namespace PrileBex.Ui.Styles
{
  [XamlFilePath("Styles/Converters.xaml")]
  public partial class Converters
  {
    public Converters()
    {
      // Creates the keyed converters from Converters.xaml; without this call screens find none.
      InitializeComponent();
    }
  }
}
