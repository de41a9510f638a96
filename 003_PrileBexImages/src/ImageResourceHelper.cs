/*
 * Maps weather precis codes to image file names taken from one fixed list. Each method builds a
 * candidate name from the code and checks it against the list with Array.Exists. On a miss it
 * falls back to another candidate, so every returned name is an entry in the list, with
 * "empty.png" as the last resort. The forecast lookup hands off to the plain lookup when no
 * forecast variant is listed.
 */
using System;

namespace PrileBex.Images
{
    public static class ImageResourceHelper
    {
        /// <summary>
        /// Whitelist for every lookup below. A name is returned only if it matches an entry here
        /// exactly, using case-sensitive string equality, and each check scans the array from the
        /// start. An image file not named here can never be returned, so adding an image means
        /// adding its name as well. "empty.png" must stay listed, since every method returns it on
        /// a miss.
        /// </summary>
        private static readonly string[] ListOfImages =
        {
            "chance-shower-cloud.png",
            "chance-shower-fine-night.png",
            "chance-shower-fine.png",
            "chance-snow-cloud.png",
            "chance-snow-fine-night.png",
            "chance-snow-fine.png",
            "chance-thunderstorm-cloud.png",
            "chance-thunderstorm-fine-night.png",
            "chance-thunderstorm-fine.png",
            "chance-thunderstorm-showers.png",
            "cloudy.png",
            "drizzle.png",
            "dust.png",
            "empty.png",
            "few-showers.png",
            "fine-night.png",
            "fine.png",
            "fog-night.png",
            "fog.png",
            "forecast-chance-shower-cloud.png",
            "forecast-chance-shower-fine.png",
            "forecast-chance-snow-cloud.png",
            "forecast-chance-snow-fine.png",
            "forecast-chance-thunderstorm-cloud.png",
            "forecast-chance-thunderstorm-fine.png",
            "forecast-chance-thunderstorm-showers.png",
            "forecast-cloudy.png",
            "forecast-drizzle.png",
            "forecast-dust.png",
            "forecast-few-showers.png",
            "forecast-fine.png",
            "forecast-fog.png",
            "forecast-frost.png",
            "forecast-hail.png",
            "forecast-heavy-showers-rain.png",
            "forecast-heavy-snow.png",
            "forecast-high-cloud.png",
            "forecast-light-snow.png",
            "forecast-mostly-cloudy.png",
            "forecast-mostly-fine.png",
            "forecast-overcast.png",
            "forecast-overlay-fog.png",
            "forecast-overlay-frost.png",
            "forecast-overlay-hail.png",
            "forecast-overlay-wind.png",
            "forecast-partly-cloudy.png",
            "forecast-shower-or-two.png",
            "forecast-showers-rain.png",
            "forecast-snow-and-rain.png",
            "forecast-snow.png",
            "forecast-thunderstorm.png",
            "forecast-wind.png",
            "frost.png",
            "hail-night.png",
            "hail.png",
            "heavy-showers-rain.png",
            "heavy-snow.png",
            "high-cloud-night.png",
            "high-cloud.png",
            "light-snow.png",
            "mostly-cloudy-night.png",
            "mostly-cloudy.png",
            "mostly-fine-night.png",
            "mostly-fine.png",
            "overcast.png",
            "overlay-fog.png",
            "overlay-frost.png",
            "overlay-hail.png",
            "overlay-wind.png",
            "partly-cloudy-night.png",
            "partly-cloudy.png",
            "shower-or-two-night.png",
            "shower-or-two.png",
            "showers-rain.png",
            "snow-and-rain.png",
            "snow.png",
            "thunderstorm.png",
            "wi-air-pressure.png",
            "wi-delta.png",
            "wi-dew-point.png",
            "wi-direction-down-left.png",
            "wi-direction-down-right.png",
            "wi-direction-down.png",
            "wi-direction-left.png",
            "wi-direction-right.png",
            "wi-direction-up-left.png",
            "wi-direction-up-right.png",
            "wi-direction-up.png",
            "wi-hightide.png",
            "wi-humidity.png",
            "wi-lowtide.png",
            "wi-moon-first-quarter.png",
            "wi-moon-full.png",
            "wi-moon-new.png",
            "wi-moon-third-quarter.png",
            "wi-moon-waning-crescent-1.png",
            "wi-moon-waning-crescent-2.png",
            "wi-moon-waning-crescent-3.png",
            "wi-moon-waning-crescent-4.png",
            "wi-moon-waning-crescent-5.png",
            "wi-moon-waning-crescent-6.png",
            "wi-moon-waning-gibbous-1.png",
            "wi-moon-waning-gibbous-2.png",
            "wi-moon-waning-gibbous-3.png",
            "wi-moon-waning-gibbous-4.png",
            "wi-moon-waning-gibbous-5.png",
            "wi-moon-waning-gibbous-6.png",
            "wi-moon-waxing-crescent-1.png",
            "wi-moon-waxing-crescent-2.png",
            "wi-moon-waxing-crescent-3.png",
            "wi-moon-waxing-crescent-4.png",
            "wi-moon-waxing-crescent-5.png",
            "wi-moon-waxing-crescent-6.png",
            "wi-moon-waxing-gibbous-1.png",
            "wi-moon-waxing-gibbous-2.png",
            "wi-moon-waxing-gibbous-3.png",
            "wi-moon-waxing-gibbous-4.png",
            "wi-moon-waxing-gibbous-5.png",
            "wi-moon-waxing-gibbous-6.png",
            "wi-moonrise.png",
            "wi-moonset.png",
            "wi-okta0.png",
            "wi-okta1.png",
            "wi-okta2.png",
            "wi-okta3.png",
            "wi-okta4.png",
            "wi-okta5.png",
            "wi-okta6.png",
            "wi-okta7.png",
            "wi-okta8.png",
            "wi-okta9.png",
            "wi-rain-forecast.png",
            "wi-rain-since.png",
            "wi-rain-today.png",
            "wi-strong-wind.png",
            "wi-sunrise.png",
            "wi-sunset.png",
            "wi-temp-max.png",
            "wi-temp-min.png",
            "wi-uv.png",
            "wi-windy.png",
            "wind.png"
        };

        /// <summary>
        /// Builds "code.png" from a precis code, preferring "code-night.png" when isNight is true and
        /// that file is listed. For example, "fine" at night gives "fine-night.png", while "cloudy"
        /// at night falls back to "cloudy.png" because no night variant exists. Unknown codes give
        /// "empty.png", so callers always get a listed name.
        /// </summary>
        public static string GetPrecisCodeImage(in string precisCode, in bool isNight)
        {
            // The night variant is tried only when asked for. A code with no night file, such as
            // "cloudy", drops through to the day lookup.
            if (isNight)
            {
                // A null or empty code gives "-night.png", which is not listed, so such input
                // still ends at "empty.png".
                var nightImageName = precisCode + "-night.png";
                if (Array.Exists(ListOfImages, e => e == nightImageName))
                {
                    return nightImageName;
                }
            }

            var imageName = precisCode + ".png";
            // For example, "rain" gives "rain.png", which is absent, so the method returns
            // "empty.png" rather than a name with no file behind it.
            if (!Array.Exists(ListOfImages, e => e == imageName))
            {
                return "empty.png";
            }

            return imageName;
        }

        /// <summary>
        /// Maps an overlay code to "overlay-" plus the code plus ".png" when that name is listed,
        /// otherwise to "empty.png". For example, "fog" gives "overlay-fog.png", while "rain" gives
        /// the unlisted "overlay-rain.png" and so "empty.png". No night or forecast variant is
        /// considered.
        /// </summary>
        public static string GetPrecisOverlayCodeImage(in string precisOverlayCode)
        {
            var imageName = "overlay-" + precisOverlayCode + ".png";
            if (!Array.Exists(ListOfImages, e => e == imageName))
            {
                return "empty.png";
            }

            return imageName;
        }

        /// <summary>
        /// Picks the forecast-style image for a code, defaulting to day. Order matters: a listed
        /// night image wins first, then "forecast-" plus the code, then the plain lookup. For
        /// example, "fine" at night gives "fine-night.png", not "forecast-fine.png", because no
        /// forecast night images are listed, while "fine" by day gives "forecast-fine.png".
        /// </summary>
        public static string GetPrecisCodeForecastImage(in string precisCode, in bool isNight = false)
        {
            if (isNight)
            {
                var nightImageName = precisCode + "-night.png";
                if (Array.Exists(ListOfImages, e => e == nightImageName))
                {
                    return nightImageName;
                }
            }

            var imageName = "forecast-" + precisCode + ".png";
            if (!Array.Exists(ListOfImages, e => e == imageName))
            {
                // For example, "wi-uv" gives the unlisted "forecast-wi-uv.png", so the plain
                // lookup returns "wi-uv.png", and an unknown code ends at "empty.png". With
                // isNight true the plain lookup repeats the night check that has already failed
                // here, so only its day name or "empty.png" can come back.
                return GetPrecisCodeImage(in precisCode, in isNight);
            }

            return imageName;
        }
    }
}
