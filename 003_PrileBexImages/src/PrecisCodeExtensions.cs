namespace PrileBex.Images
{
    /// <summary>
    /// The extension form of the ImageResourceHelper look-ups, called on a precis code. An extension
    /// method cannot take a string by "in", so these pass the code on.
    /// </summary>
    public static class PrecisCodeExtensions
    {
        public static string GetPrecisCodeForecastImage(this string precisCode)
        {
            return ImageResourceHelper.GetPrecisCodeForecastImage(in precisCode);
        }

        public static string GetPrecisOverlayCodeImage(this string precisOverlayCode)
        {
            return ImageResourceHelper.GetPrecisOverlayCodeImage(in precisOverlayCode);
        }
    }
}
