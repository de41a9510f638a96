using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PrileBex.Ui.Behaviors
{
    /// <summary>
    /// Runs SearchCommand while the user types, once the text has stayed unchanged for a moment.
    /// </summary>
    public class SearchAsYouTypeBehavior : Behavior<SearchBar>
    {
        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(
            nameof(SearchCommand), typeof(ICommand), typeof(SearchAsYouTypeBehavior), default(ICommand));

        public ICommand SearchCommand
        {
            get => (ICommand)GetValue(SearchCommandProperty);
            set => SetValue(SearchCommandProperty, value);
        }

        private SearchBar _searchBar;

        protected override void OnAttachedTo(SearchBar bindable)
        {
            base.OnAttachedTo(bindable);
            _searchBar = bindable;
            // Behaviors don't inherit the binding context, so the search bar's is used.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnSearchBarBindingContextChanged;
            bindable.TextChanged += OnSearchBarTextChanged;
        }

        protected override void OnDetachingFrom(SearchBar bindable)
        {
            bindable.BindingContextChanged -= OnSearchBarBindingContextChanged;
            bindable.TextChanged -= OnSearchBarTextChanged;
            _searchBar = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnSearchBarBindingContextChanged(object sender, System.EventArgs e) => BindingContext = _searchBar.BindingContext;

        private async void OnSearchBarTextChanged(object sender, TextChangedEventArgs e)
        {
            // The pause also lets the Text binding reach the view model before the command reads it.
            await Task.Delay(500);
            if (_searchBar?.Text == e.NewTextValue && SearchCommand?.CanExecute(null) == true)
            {
                SearchCommand.Execute(null);
            }
        }
    }
}
