/*
 * Builds the main page's observation tiles in code. Each tile is a StackLayout of images and
 * labels whose properties are bound by path to members of the context's Observations object.
 * AddObservationTiles appends four tiles to a layout the caller supplies. Two of the tiles use
 * flags on the view model to switch between normal and alternate labels, and the rain tile sends
 * taps to a view-model command. The helpers share no state, and every binding resolves against the
 * binding context the views inherit.
 */
namespace PrileBex.Ui.Pages
{
    using PrileBex.Ui.Models;
    using PrileBex.Ui.ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class MainPage : BasePage
    {
        public MainPage()
        {
            // InitializeComponent loads the XAML half of this partial class, so elements named in
            // that XAML are set only after this call.
            InitializeComponent();
        }

        /// <summary>
        /// Tiles are added after any children the container already holds, in this order: minimum
        /// temperature, humidity, rain forecast, rain.
        /// </summary>
        private static void AddObservationTiles(Layout<View> container)
        {
            container.Children.Add(CreateTempMinTile());
            container.Children.Add(CreateHumidityTile());
            container.Children.Add(CreateRainForecastTile());
            container.Children.Add(CreateRainTile());
        }

        /// <summary>
        /// Prefixes a property name with the Observations member. For example, "HumidityTopText"
        /// becomes "Observations.HumidityTopText", so the binding goes from the context to its
        /// Observations object first.
        /// </summary>
        private static string ObservationPath(string property)
        {
            return nameof(MainViewModel.Observations) + "." + property;
        }

        private static Image CreateObservationImage(string sourceProperty)
        {
            var image = new Image();
            image.SetBinding(Image.SourceProperty, ObservationPath(sourceProperty));
            return image;
        }

        private static Label CreateObservationLabel(string textProperty)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, ObservationPath(textProperty));
            return label;
        }

        /// <summary>
        /// The text path gets the Observations prefix, but the flag path does not, so the flag is
        /// read from the context itself. With showWhenAlternate true, the label is visible exactly
        /// while the flag is true. With false, a DataTrigger hides it while the flag is true. A
        /// true call and a false call on the same flag give two labels of which only one shows at a
        /// time.
        /// </summary>
        private static Label CreateToggledLabel(string textProperty, string alternateProperty, bool showWhenAlternate)
        {
            var label = new Label();
            if (showWhenAlternate)
            {
                label.SetBinding(VisualElement.IsVisibleProperty, alternateProperty);
            }
            else
            {
                // The trigger fires only on a value equal to true, so a false or null flag leaves
                // the label at its default visible state.
                var trigger = new DataTrigger(typeof(Label)) { Binding = new Binding(alternateProperty), Value = true };
                trigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                label.Triggers.Add(trigger);
            }

            label.SetBinding(Label.TextProperty, ObservationPath(textProperty));
            return label;
        }

        private static View CreateTempMinTile()
        {
            var tile = new StackLayout();
            tile.Children.Add(CreateObservationImage(nameof(ObservationsModel.TempMinImageSource)));
            // The normal texts show while TempMinAlternate is false and the alternate texts while
            // it is true. The image shows in both states.
            tile.Children.Add(CreateToggledLabel(nameof(ObservationsModel.TempMinTopText), nameof(MainViewModel.TempMinAlternate), false));
            tile.Children.Add(CreateToggledLabel(nameof(ObservationsModel.TempMinBottomText), nameof(MainViewModel.TempMinAlternate), false));
            tile.Children.Add(CreateToggledLabel(nameof(ObservationsModel.TempMinAlternateTopText), nameof(MainViewModel.TempMinAlternate), true));
            tile.Children.Add(CreateToggledLabel(nameof(ObservationsModel.TempMinAlternateBottomText), nameof(MainViewModel.TempMinAlternate), true));
            return tile;
        }

        private static View CreateHumidityTile()
        {
            var tile = new StackLayout();
            tile.Children.Add(CreateObservationImage(nameof(ObservationsModel.HumidityImageSource)));
            tile.Children.Add(CreateObservationLabel(nameof(ObservationsModel.HumidityTopText)));

            var directionImage = new Image();
            // Rotation is in degrees, so HumidityDirection turns the image about its centre, which
            // is the default anchor.
            directionImage.SetBinding(VisualElement.RotationProperty, ObservationPath(nameof(ObservationsModel.HumidityDirection)));
            directionImage.SetBinding(Image.SourceProperty, ObservationPath(nameof(ObservationsModel.HumidityDirectionImageSource)));
            tile.Children.Add(directionImage);

            tile.Children.Add(CreateObservationLabel(nameof(ObservationsModel.HumidityBottomText)));
            return tile;
        }

        private static View CreateRainForecastTile()
        {
            var tile = new StackLayout();
            tile.Children.Add(CreateObservationImage(nameof(ObservationsModel.RainForecastImageSource)));
            tile.Children.Add(CreateObservationLabel(nameof(ObservationsModel.RainForecastTopText)));
            tile.Children.Add(CreateObservationLabel(nameof(ObservationsModel.RainForecastBottomText)));
            return tile;
        }

        private static View CreateRainTile()
        {
            var tile = new StackLayout();

            var today = new StackLayout();
            today.Children.Add(CreateObservationImage(nameof(ObservationsModel.RainTodayImageSource)));
            today.Children.Add(CreateObservationLabel(nameof(ObservationsModel.RainTodayTopText)));
            today.Children.Add(CreateObservationLabel(nameof(ObservationsModel.RainTodayBottomText)));
            tile.Children.Add(today);

            // The recognizer is attached to the whole tile, so a tap on either section runs the
            // command. Its path has no Observations prefix, so the command is read from the
            // context.
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(MainViewModel.RainAlternateTappedCommand));
            tile.GestureRecognizers.Add(tapGesture);

            // The last-hour labels show only while RainAlternate is true. No labels are hidden in
            // that state, so the today section and the last-hour image stay visible throughout.
            var lastHour = new StackLayout();
            lastHour.Children.Add(CreateObservationImage(nameof(ObservationsModel.RainLastHourImageSource)));
            lastHour.Children.Add(CreateToggledLabel(nameof(ObservationsModel.RainLastHourTopText), nameof(MainViewModel.RainAlternate), true));
            lastHour.Children.Add(CreateToggledLabel(nameof(ObservationsModel.RainLastHourBottomText), nameof(MainViewModel.RainAlternate), true));
            tile.Children.Add(lastHour);

            return tile;
        }
    }
}
