/*
 * Turns weather and location data into display values: embedded PNG image sources, moon-phase
 * labels and pictures, hex colour strings, location list items and a temperature colour scale.
 * Each image helper builds a manifest resource name under PrileBex.Images and loads it from
 * ImageAssembly. That assembly is resolved lazily from a type defined in it and cached; the class
 * keeps no other state.
 */
using System;
using System.Reflection;
using PrileBex.Core.Data;
using PrileBex.Ui.Models;
using SkiaSharp;
using Xamarin.Forms;

namespace PrileBex.Ui
{
    public static class UiHelpers
    {
        private static Assembly _imageAssembly;

        public static Assembly ImageAssembly
        {
            get
            {
                if (_imageAssembly == null)
                {
                    _imageAssembly = typeof(PrileBex.Images.Class).GetTypeInfo().Assembly;
                }
                return _imageAssembly;
            }
        }

        public static ImageSource GetWiImage(in string imageName)
        {
            // For example "moon-full" loads PrileBex.Images.wi-moon-full.png.
            return ImageSource.FromResource($"PrileBex.Images.wi-{imageName}.png", ImageAssembly);
        }

        public static ImageSource GetImage(in string imageName)
        {
            // No prefix or suffix is added, so the name must include the file extension.
            return ImageSource.FromResource($"PrileBex.Images.{imageName}", ImageAssembly);
        }

        public static ImageSource GetDirectionImage(in long direction)
        {
            // Zero and negative values both show the down arrow; only positive values show the up
            // arrow.
            if (direction <= 0)
            {
                return ImageSource.FromResource("PrileBex.Images.wi-direction-down.png", ImageAssembly);
            }
            return ImageSource.FromResource("PrileBex.Images.wi-direction-up.png", ImageAssembly);
        }

        public static string FullMoonPhase(this string phase)
        {
            // Only Full and New are expanded; any other phase, including null, is returned
            // unchanged.
            switch (phase)
            {
                case "Full":
                    return "Full Moon";
                case "New":
                    return "New Moon";
                default:
                    return phase;
            }
        }

        public static ImageSource GetMoonImage(in string phase, in long percentage)
        {
            // Gibbous phases map 50 to 100 percent and crescents 0 to 50 onto steps of 50/6
            // percent, rounded to one decimal and then ceiled: Waxing Gibbous at 75% gives
            // 25/8.333 = 3.0, image 3, while 76% gives 3.12, rounded 3.1, ceiled 4. Rounding first
            // absorbs floating-point error on exact steps. A crescent at 0% gives image 0. Other
            // phases get 1, which their cases ignore.
            var number = phase switch
            {
                "Waning Gibbous" or "Waxing Gibbous" => (int)Math.Ceiling(Math.Round((percentage - 50) / (50.0 / 6), 1, MidpointRounding.ToEven)),
                "Waxing Crescent" or "Waning Crescent" => (int)Math.Ceiling(Math.Round(percentage / (50.0 / 6), 1, MidpointRounding.ToEven)),
                _ => 1,
            };


            // Unknown phase names fall back to the full-moon image, and Last Quarter uses the
            // third-quarter picture.
            switch (phase)
            {
                case "Waning Gibbous":
                    return GetWiImage($"moon-waning-gibbous-{number}");
                case "Waxing Gibbous":
                    return GetWiImage($"moon-waxing-gibbous-{number}");
                case "Waxing Crescent":
                    return GetWiImage($"moon-waxing-crescent-{number}");
                case "Waning Crescent":
                    return GetWiImage($"moon-waning-crescent-{number}");
                case "New":
                    return GetWiImage("moon-new");
                case "First Quarter":
                    return GetWiImage("moon-first-quarter");
                case "Full":
                    return GetWiImage("moon-full");
                case "Last Quarter":
                    return GetWiImage("moon-third-quarter");
                default:
                    return GetWiImage("moon-full");
            }
        }

        public static string GetHexString(this in Color color)
        {
            // Color channels are doubles from 0 to 1; scaling by 255 and truncating gives 0 to
            // 255, so 0.5 becomes 127.
            int red = (int)(color.R * 255);
            int green = (int)(color.G * 255);
            int blue = (int)(color.B * 255);
            int alpha = (int)(color.A * 255);
            // Alpha comes first, giving #AARRGGBB; opaque pure red yields #FFFF0000.
            return $"#{alpha:X2}{red:X2}{green:X2}{blue:X2}";
        }

        public static LocationItem CreateLocationItem(Location closestLocation, bool selected)
        {
            // Fields are passed in constructor order, with the selection flag placed before
            // Distance.
            return new LocationItem(closestLocation.Id, closestLocation.Name, closestLocation.Postcode, closestLocation.State, closestLocation.TimeZone, selected, closestLocation.Distance);
        }

        public static SKColor GetTempColor(int temp)
        {
            // Clamps to the 0 to 40 range the table covers, so -5 takes the colour for 0 and 45
            // the colour for 40.
            if (temp < 0) temp = 0;
            if (temp > 40) temp = 40;

            switch (temp)
            {
                // The default label shares case 0's colour and lets every path return, though
                // after clamping each value has its own case.
                default:
                    // The scale runs from blue at 0 through yellow in the mid teens and orange to
                    // dark red at 40.
                    case 0: return SKColor.Parse("#00aeff");
                case 1: return SKColor.Parse("#09aef8");
                case 2: return SKColor.Parse("#14aeec");
                case 3: return SKColor.Parse("#20afe1");
                case 4: return SKColor.Parse("#31b2cf");
                case 5: return SKColor.Parse("#3fb5c1");
                case 6: return SKColor.Parse("#4db8b2");
                case 7: return SKColor.Parse("#63bc9c");
                case 8: return SKColor.Parse("#72c08e");
                case 9: return SKColor.Parse("#8ac477");
                case 10: return SKColor.Parse("#99c866");
                case 11: return SKColor.Parse("#afcd51");
                case 12: return SKColor.Parse("#c3d13c");
                case 13: return SKColor.Parse("#d1d42f");
                case 14: return SKColor.Parse("#e2d61e");
                case 15: return SKColor.Parse("#edd712");
                case 16: return SKColor.Parse("#f6d709");
                case 17: return SKColor.Parse("#fed501");
                case 18: return SKColor.Parse("#ffcc03");
                case 19: return SKColor.Parse("#ffb904");
                case 20: return SKColor.Parse("#feb103");
                case 21: return SKColor.Parse("#fea503");
                case 22: return SKColor.Parse("#fe9903");
                case 23: return SKColor.Parse("#ff9003");
                case 24: return SKColor.Parse("#fe8103");
                case 25: return SKColor.Parse("#ff7103");
                case 26: return SKColor.Parse("#ff5f03");
                case 27: return SKColor.Parse("#ff4202");
                case 28: return SKColor.Parse("#fe3803");
                case 29: return SKColor.Parse("#fe2c01");
                case 30: return SKColor.Parse("#ff2301");
                case 31: return SKColor.Parse("#ff1901");
                case 32: return SKColor.Parse("#fe0f00");
                case 33: return SKColor.Parse("#ff0a00");
                case 34: return SKColor.Parse("#ff0200");
                case 35: return SKColor.Parse("#f50000");
                case 36: return SKColor.Parse("#cc0100");
                case 37: return SKColor.Parse("#a20100");
                case 38: return SKColor.Parse("#8e0100");
                case 39: return SKColor.Parse("#780001");
                case 40: return SKColor.Parse("#760000");
            }
        }
    }
}
