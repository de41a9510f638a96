/*
 * A Label subclass that adds no members; its constructor only calls the base.
 */
using Xamarin.Forms;

namespace PrileBex.Ui.Controls
{
    public class FittedLabel : Label
    {
        public FittedLabel() : base()
        {
        }
    }
}
