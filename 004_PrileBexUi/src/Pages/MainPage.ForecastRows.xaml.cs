/*
 * Builds parts of the main page in code, where each control gets its content through a binding
 * path resolved against the binding context it inherits. Day rows take paths under Forecasts built
 * from the day number, layer an overlay image on a base image, and send a tap to a per-day
 * command. The scrolling details block pairs images from Observations with text bound to
 * MainViewModel properties. Its date label binds a tap to the command that returns the scroll
 * position to now.
 */
using System.Collections.Generic;
using PrileBex.Ui.Converters;
using PrileBex.Ui.ViewModels;
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrileBex.Ui.Pages
{
    public partial class MainPage : BasePage
    {
        private View BuildDayForecastRow(int day)
        {
            // Paths are joined from the day number, so for day 3 the label binds
            // Forecasts.Day3Forecast and the minimum binds Forecasts.Day3Min.
            var prefix = "Forecasts.Day" + day;

            var forecastLabel = new Label();
            forecastLabel.SetBinding(Label.FormattedTextProperty, prefix + "Forecast");

            var image = new Image();
            // The converter turns the bound value into an image source, and each of the two image
            // bindings gets its own converter instance.
            image.SetBinding(Image.SourceProperty, new Binding(prefix + "ImageSource", converter: new ImageLibraryConverter()));

            var overlayImage = new Image();
            overlayImage.SetBinding(Image.SourceProperty, new Binding(prefix + "ImageOverlaySource", converter: new ImageLibraryConverter()));

            var minLabel = new Label();
            minLabel.SetBinding(Label.TextProperty, prefix + "Min");

            var maxLabel = new Label();
            maxLabel.SetBinding(Label.TextProperty, prefix + "Max");

            // Neither image is given a row or column, so both share one cell, and the overlay,
            // added second, draws on top of the base image.
            var imageGrid = new Grid();
            imageGrid.Children.Add(image);
            imageGrid.Children.Add(overlayImage);

            var row = new StackLayout { Orientation = StackOrientation.Horizontal };
            row.Children.Add(forecastLabel);
            row.Children.Add(imageGrid);
            row.Children.Add(minLabel);
            row.Children.Add(maxLabel);

            AttachDayTappedGesture(row, day);
            return row;
        }

        private static void AttachDayTappedGestures(IList<View> dayViews)
        {
            // Days count from 1, so the view at index 0 gets ForecastDay1TappedCommand and index 4
            // gets ForecastDay5TappedCommand.
            for (var index = 0; index < dayViews.Count; index++)
            {
                AttachDayTappedGesture(dayViews[index], index + 1);
            }
        }

        private static void AttachDayTappedGesture(View view, int day)
        {
            var tap = new TapGestureRecognizer();
            // The command is looked up by name on the binding context at run time, so if no
            // property has that name, the tap runs nothing.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "ForecastDay" + day + "TappedCommand");
            view.GestureRecognizers.Add(tap);
        }

        private static View BuildLastUpdatedLabel()
        {
            var label = new Label();
            // Using nameof keeps the path in step with renames of the view model property, unlike
            // the string paths used for the day rows.
            label.SetBinding(Label.TextProperty, nameof(MainViewModel.LastUpdatedText));
            return label;
        }

        private static View BuildScrollingForecastDetails()
        {
            var precisLabel = new Label();
            precisLabel.SetBinding(Label.TextProperty, nameof(MainViewModel.ScrollingForecastPrecis));

            var windRow = BuildDetailRow("Observations.WindyImageSource", nameof(MainViewModel.ScrollingForecastWind));
            var gustRow = BuildDetailRow("Observations.StrongWindImageSource", nameof(MainViewModel.ScrollingForecastGust));
            var humidityRow = BuildDetailRow("Observations.HumidityImageSource", nameof(MainViewModel.ScrollingForecastHumidity));
            var uvRow = BuildDetailRow("Observations.UvImageSource", nameof(MainViewModel.ScrollingForecastUv));

            var dateLabel = new Label();
            dateLabel.SetBinding(Label.FormattedTextProperty, nameof(MainViewModel.ScrollingForecastDate));

            var backToNowTap = new TapGestureRecognizer();
            // Only the date label carries this tap, so tapping elsewhere in the details block does
            // not reset the scroll position.
            backToNowTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(MainViewModel.BackToNowScrollPositionCommand));
            dateLabel.GestureRecognizers.Add(backToNowTap);

            var temperatureLabel = new Label();
            temperatureLabel.SetBinding(Label.FormattedTextProperty, nameof(MainViewModel.ScrollingForecastTemperature));

            var details = new StackLayout();
            details.Children.Add(precisLabel);
            details.Children.Add(windRow);
            details.Children.Add(gustRow);
            details.Children.Add(humidityRow);
            details.Children.Add(uvRow);
            details.Children.Add(dateLabel);
            details.Children.Add(temperatureLabel);
            return details;
        }

        /// <summary>
        /// Both arguments are binding paths, not values, and the image path may be nested, as in
        /// Observations.UvImageSource.
        /// </summary>
        private static View BuildDetailRow(string imagePath, string textPath)
        {
            var image = new Image();
            image.SetBinding(Image.SourceProperty, imagePath);

            var label = new Label();
            label.SetBinding(Label.TextProperty, textPath);

            var row = new StackLayout { Orientation = StackOrientation.Horizontal };
            row.Children.Add(image);
            row.Children.Add(label);
            return row;
        }
    }
}
