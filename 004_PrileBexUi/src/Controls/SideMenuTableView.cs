/*
 * Subclasses TableView without adding members or behavior.
 */
using Xamarin.Forms;

namespace PrileBex.Ui.Controls
{
    public class SideMenuTableView : TableView
    {
        public SideMenuTableView()
            : base()
        {
        }
    }
}
