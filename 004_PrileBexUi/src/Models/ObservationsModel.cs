using System.ComponentModel;
using Xamarin.Forms;

namespace PrileBex.Ui.Models
{
	public partial class ObservationsModel : INotifyPropertyChanged
	{
		protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
		{
			var handler = this.PropertyChanged;
			if (handler != null)
			{
				handler(this, eventArgs);
			}
		}
		[field: System.NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public ObservationsModel()
		{
			RainForecastImageSource = UiHelpers.GetWiImage("rain-forecast");
			RainTodayImageSource = UiHelpers.GetWiImage("rain-today");
			HumidityImageSource = UiHelpers.GetWiImage("humidity");
			RainLastHourImageSource = UiHelpers.GetWiImage("rain-since");
			TempMaxImageSource = UiHelpers.GetWiImage("temp-max");
			TempMinImageSource = UiHelpers.GetWiImage("temp-min");
			SunriseImageSource = UiHelpers.GetWiImage("sunrise");
			SunsetImageSource = UiHelpers.GetWiImage("sunset");
			WindyImageSource = UiHelpers.GetWiImage("windy");
			StrongWindImageSource = UiHelpers.GetWiImage("strong-wind");
			OktaImageSource = UiHelpers.GetWiImage("okta0");
			AirPressureImageSource = UiHelpers.GetWiImage("air-pressure");
			DewPointImageSource = UiHelpers.GetWiImage("dew-point");
			UvImageSource = UiHelpers.GetWiImage("uv");
			DeltaImageSource = UiHelpers.GetWiImage("delta");
			HighTideImageSource = UiHelpers.GetWiImage("hightide");
			LowTideImageSource = UiHelpers.GetWiImage("lowtide");

			RainForecastTopText = "-";
			RainTodayTopText = "-";
			HumidityTopText = "-";
			RainLastHourTopText = "-";
			RainSince9amTopText = "-";
			TempMaxTopText = "-";
			TempMinTopText = "-";
			TempMaxAlternateTopText = "-";
			TempMinAlternateTopText = "-";
			SunriseTopText = "-";
			SunsetTopText = "-";
			WindyTopText = "-";
			StrongWindTopText = "-";
			OktaTopText = "-";
			AirPressureTopText = "-";
			DewPointTopText = "-";
			UvTopText = "-";
			DeltaTopText = "-";

			RainForecastBottomText = "Rain Forecast";
			RainTodayBottomText = "Rain Today";
			HumidityBottomText = "Humidity";
			RainLastHourBottomText = "Rain Last Hour";
			RainSince9amBottomText = "Rain Since 9am";
			TempMaxBottomText = "Temperature Max";
			TempMinBottomText = "Temperature Min";
			TempMaxAlternateBottomText = "Todays Max";
			TempMinAlternateBottomText = "Todays Min";
			SunriseBottomText = "Sunrise";
			SunsetBottomText = "Sunset";
			WindyBottomText = "Wind";
			StrongWindBottomText = "Gust";
			OktaBottomText = "Cloud Cover";
			AirPressureBottomText = "Air Pressure";
			DewPointBottomText = "Dew Point";
			UvBottomText = "UV";
			DeltaBottomText = "Delta T";

			HumidityDirectionImageSource = UiHelpers.GetDirectionImage(0);
			WindyDirectionImageSource = UiHelpers.GetDirectionImage(0);
			StrongWindDirectionImageSource = UiHelpers.GetDirectionImage(0);
			OktaDirectionImageSource = UiHelpers.GetDirectionImage(0);
			AirPressureDirectionImageSource = UiHelpers.GetDirectionImage(0);
			DewPointDirectionImageSource = UiHelpers.GetDirectionImage(0);
			DeltaDirectionImageSource = UiHelpers.GetDirectionImage(0);
			DirectionUpImageSource = UiHelpers.GetDirectionImage(1);
			DirectionDownImageSource = UiHelpers.GetDirectionImage(-1);
		}
		public ImageSource RainForecastImageSource { get; set; }
		public ImageSource RainTodayImageSource { get; set; }
		public ImageSource HumidityImageSource { get; set; }
		public ImageSource RainLastHourImageSource { get; set; }
		public ImageSource TempMaxImageSource { get; set; }
		public ImageSource TempMinImageSource { get; set; }
		public ImageSource SunriseImageSource { get; set; }
		public ImageSource SunsetImageSource { get; set; }
		public ImageSource WindyImageSource { get; set; }
		public ImageSource StrongWindImageSource { get; set; }
		public ImageSource OktaImageSource { get; set; }
		public ImageSource AirPressureImageSource { get; set; }
		public ImageSource DewPointImageSource { get; set; }
		public ImageSource UvImageSource { get; set; }
		public ImageSource DeltaImageSource { get; set; }
		public ImageSource HighTideImageSource { get; set; }
		public ImageSource LowTideImageSource { get; set; }
		public string RainForecastTopText { get; set; }
		public string RainTodayTopText { get; set; }
		public string HumidityTopText { get; set; }
		public string RainLastHourTopText { get; set; }
		public string RainSince9amTopText { get; set; }
		public string TempMaxTopText { get; set; }
		public string TempMinTopText { get; set; }
		public string TempMaxAlternateTopText { get; set; }
		public string TempMinAlternateTopText { get; set; }
		public string SunriseTopText { get; set; }
		public string SunsetTopText { get; set; }
		public string WindyTopText { get; set; }
		public string StrongWindTopText { get; set; }
		public string OktaTopText { get; set; }
		public string AirPressureTopText { get; set; }
		public string DewPointTopText { get; set; }
		public string UvTopText { get; set; }
		public string DeltaTopText { get; set; }
		public string RainForecastBottomText { get; set; }
		public string RainTodayBottomText { get; set; }
		public string HumidityBottomText { get; set; }
		public string RainLastHourBottomText { get; set; }
		public string RainSince9amBottomText { get; set; }
		public string TempMaxBottomText { get; set; }
		public string TempMinBottomText { get; set; }
		public string TempMaxAlternateBottomText { get; set; }
		public string TempMinAlternateBottomText { get; set; }
		public string SunriseBottomText { get; set; }
		public string SunsetBottomText { get; set; }
		public string WindyBottomText { get; set; }
		public string StrongWindBottomText { get; set; }
		public string OktaBottomText { get; set; }
		public string AirPressureBottomText { get; set; }
		public string DewPointBottomText { get; set; }
		public string UvBottomText { get; set; }
		public string DeltaBottomText { get; set; }
		public long HumidityDirection { get; set; }
		public long WindyDirection { get; set; }
		public long StrongWindDirection { get; set; }
		public long OktaDirection { get; set; }
		public long AirPressureDirection { get; set; }
		public long DewPointDirection { get; set; }
		public long DeltaDirection { get; set; }
		public ImageSource HumidityDirectionImageSource { get; set; }
		public ImageSource WindyDirectionImageSource { get; set; }
		public ImageSource StrongWindDirectionImageSource { get; set; }
		public ImageSource OktaDirectionImageSource { get; set; }
		public ImageSource AirPressureDirectionImageSource { get; set; }
		public ImageSource DewPointDirectionImageSource { get; set; }
		public ImageSource DeltaDirectionImageSource { get; set; }
		public ImageSource DirectionUpImageSource { get; set; }
		public ImageSource DirectionDownImageSource { get; set; }
	}
}
