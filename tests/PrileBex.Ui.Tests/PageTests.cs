using System;
using System.IO;
using Android.App;
using Android.Content;
using FreshMvvm;
using PrileBex.Droid;
using PrileBex.Ui.Models;
using PrileBex.Ui.ViewModels;
using Xunit;

namespace PrileBex.Ui.Tests
{
    public class PageTests
    {
        static PageTests()
        {
            // A fresh install whose two servers are a local port nothing answers on. Starting
            // MainActivity runs Forms.Init, registers the platform classes and loads the App.
            var data = Directory.CreateTempSubdirectory("prilebex-ui-").FullName;
            Environment.SetEnvironmentVariable("HOME", data);
            Environment.SetEnvironmentVariable("ESSENTIALS_APP_DATA", data);
            Environment.SetEnvironmentVariable("PRILEBEX_BASE_API_URL", "http://127.0.0.1:9");
            Environment.SetEnvironmentVariable("PRILEBEX_BOM_API_URL", "http://127.0.0.1:9");
            Application.Context.StartActivity(new Intent(Application.Context, typeof(MainActivity)));
        }

        [Theory]
        [InlineData(typeof(AboutViewModel))]
        [InlineData(typeof(BomRadarViewModel))]
        [InlineData(typeof(ForecastViewModel))]
        [InlineData(typeof(GuideViewModel))]
        [InlineData(typeof(GuideContentViewModel))]
        [InlineData(typeof(LocationsViewModel))]
        [InlineData(typeof(LocationsAddViewModel))]
        [InlineData(typeof(LocationsNearbyAddViewModel))]
        [InlineData(typeof(MainViewModel))]
        [InlineData(typeof(MenuViewModel))]
        [InlineData(typeof(NotificationsViewModel))]
        [InlineData(typeof(SubscriptionViewModel))]
        [InlineData(typeof(WarningsViewModel))]
        [InlineData(typeof(WarningsDetailViewModel))]
        public void EveryPageResolvesWithItsViewModel(Type viewModelType)
        {
            object initData = viewModelType == typeof(GuideContentViewModel) ? "Forecast"
                : viewModelType == typeof(WarningsDetailViewModel) ? new WarningModel { ShortDescription = "Flood Warning", LongHtmlDescription = "<p>Minor flooding</p>" }
                : null;

            var page = FreshPageModelResolver.ResolvePageModel(viewModelType, initData);

            Assert.Equal(viewModelType.Name.Replace("ViewModel", "Page"), page.GetType().Name);
            Assert.IsType(viewModelType, page.BindingContext);
        }
    }
}
