/*
 * A ListView that turns item taps into a bindable command. The constructor hooks ItemTapped, and
 * each tap is forwarded to ItemTappedCommand with the tapped item as the parameter.
 */
using System.Windows.Input;

using Xamarin.Forms;

namespace PrileBex.Ui.Controls
{
    public class ListView : Xamarin.Forms.ListView
    {
        /// <summary>
        /// There is no parameterless constructor, so a caching strategy must always be supplied.
        /// </summary>
        public ListView(ListViewCachingStrategy strategy) : base(strategy)
        {
            ItemTapped += OnItemTapped;
        }

        public static readonly BindableProperty ItemTappedCommandProperty = BindableProperty.Create(
            nameof(ItemTappedCommand), typeof(ICommand), typeof(ListView), default(ICommand));

        public ICommand ItemTappedCommand
        {
            get => (ICommand)GetValue(ItemTappedCommandProperty);
            set
            {
                if (Equals(ItemTappedCommand, value))
                {
                    return;
                }

                SetValue(ItemTappedCommandProperty, value);
                OnPropertyChanged(nameof(ItemTappedCommand));
            }
        }

        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // A null item, a missing command, or CanExecute returning false each drop the tap
            // silently.
            if (e.Item == null || ItemTappedCommand == null || !ItemTappedCommand.CanExecute(e.Item))
            {
                return;
            }

            ItemTappedCommand.Execute(e.Item);
        }
    }
}
