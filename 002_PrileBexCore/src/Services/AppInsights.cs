using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PrileBex.Core.Models;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace PrileBex.Core.Services
{
    public class AppInsights : IAppInsights
    {
        /// <summary>
        /// Starts App Center on construction, choosing development or production keys from
        /// Constants.DevelopmentBuild. Each platform takes the key after its "ios=" or "android="
        /// label.
        /// </summary>
        public AppInsights()
        {
            if (Constants.DevelopmentBuild)
            {
                // Dev
                AppCenter.Start(
                "ios="
                + "DEV_IOS_APP_SECRET;"
                + "android="
                + "DEV_ANDROID_APP_SECRET",
                typeof(Analytics), typeof(Crashes));
            }
            else
            {
                // Prod
                AppCenter.Start(
                    "ios="
                    + "PROD_IOS_APP_SECRET;"
                    + "android="
                    + "PROD_ANDROID_APP_SECRET",
                    typeof(Analytics), typeof(Crashes));
            }
        }

        /// <summary>
        /// Interface calls forward to the public methods below, which hold the behaviour.
        /// </summary>
        void IAppInsights.Track(in string eventName)
        {
            Track(eventName);
        }

        void IAppInsights.Debug(in string tag, in string message, in Exception? exception)
        {
            Debug(tag, message, exception);
        }

        void IAppInsights.Error(in string tag, in string message, in Exception? exception)
        {
            Error(tag, message, exception);
        }

        public void Track(in string eventName)
        {
            Analytics.TrackEvent(eventName);
        }

        public void Debug(in string tag, in string message, in Exception exception = null)
        {
            // Cancelled HTTP requests return here without being reported.
            if (IsHttpTaskCancelledException(in exception))
                return;

            var properties = new Dictionary<string, string>
            {
                {"Category", "Debug"},
                {"Tag", tag},
                {"Message", message}
            };

            // TrackError needs an exception, so a placeholder stands in when none is given.
            // Category, tag and message travel as properties.
            Crashes.TrackError(exception != null ? exception : new Exception("no exception"), properties);
        }

        public void Error(in string tag, in string message, in Exception exception = null)
        {
            if (IsHttpTaskCancelledException(in exception))
                return;

            var properties = new Dictionary<string, string>
            {
                {"Category", "Error"},
                {"Tag", tag},
                {"Message", message}
            };

            Crashes.TrackError(exception != null ? exception : new Exception("no exception"), properties);
        }

        static bool IsHttpTaskCancelledException(in Exception exception = null)
        {
            // A null exception fails the type test, so it is never treated as cancelled. Only a
            // TaskCanceledException raised inside System.Net.Http matches, and other cancellations
            // are still reported.
            if (exception is TaskCanceledException && exception.StackTrace.Contains("System.Net.Http"))
                return true;

            return false;
        }
    }
}
