/*
 * Reports an exception to App Center Crashes as a handled error, with a fixed category, this
 * class's name and the exception message as properties, and swallows any failure during reporting.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Crashes;

namespace PrileBex.Ui
{
    public static class AsyncErrorHandler
    {
        public static void HandleException(Exception ex)
        {
            try
            {
                var properties = new Dictionary<string, string> {
                    { "Category", "Error" },
                    { "Tag", nameof(AsyncErrorHandler) },
                    { "Message", ex.Message }
                };
                Crashes.TrackError(ex, properties);
            }
            catch { }
        }
    }
}
