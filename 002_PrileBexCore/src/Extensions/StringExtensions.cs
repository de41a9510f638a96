namespace PrileBex.Core.Extensions
{
    using System.Globalization;
    using System.Text.RegularExpressions;

    public static class StringExtensions
    {
        /// <summary>
        /// "very high" and "VERY HIGH" both give "Very High". Null gives "".
        /// </summary>
        public static string ToTitleCase(this string text)
        {
            return CultureInfo.InvariantCulture.TextInfo.ToTitleCase((text ?? "").ToLowerInvariant());
        }

        /// <summary>
        /// A name as a web address part: lower case, each run of other characters a single
        /// hyphen, none at the ends. "Sydney (Observatory Hill)" gives "sydney-observatory-hill".
        /// </summary>
        public static string GenerateSlug(this string text)
        {
            return Regex.Replace((text ?? "").ToLowerInvariant(), "[^a-z0-9]+", "-").Trim('-');
        }
    }
}
