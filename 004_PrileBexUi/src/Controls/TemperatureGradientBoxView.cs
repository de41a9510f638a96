/*
 * Subclasses BoxView without adding members or behavior.
 */
using Xamarin.Forms;

namespace PrileBex.Ui.Controls
{
    public class TemperatureGradientBoxView : BoxView
    {
        public TemperatureGradientBoxView()
            : base()
        {
        }
    }
}
